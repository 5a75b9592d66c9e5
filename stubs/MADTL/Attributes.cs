// Stand-in for the maker's data framework MADTL (not available): the mapping attributes.
using System;

namespace MADTL.ORM
{
    /// <summary>
    /// Maps a property to a column. AddFlag puts it into INSERT, UpdateFlag into UPDATE's SET list,
    /// PK into the WHERE of UPDATE and DELETE.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public string FieldName { get; set; }
        public bool AddFlag { get; set; }
        public bool UpdateFlag { get; set; }
        public bool PK { get; set; }
    }

    /// <summary>
    /// Names the table an entity class is stored in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BaseAttribute : Attribute
    {
        public BaseAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }
    }
}
