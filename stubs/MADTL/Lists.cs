// Stand-in for the maker's data framework MADTL (not available): procedure calls, their results
// and query conditions.
using System.Collections.Generic;
using System.Data;

namespace MADTL.ORM
{
    /// <summary>
    /// Every result set of a procedure, in order.
    /// </summary>
    public class TabList
    {
        public TabList(DataTable[] tables)
        {
            TableArray = tables;
        }

        public DataTable[] TableArray { get; private set; }

        public int Count
        {
            get { return TableArray.Length; }
        }
    }

    /// <summary>
    /// A stored procedure and its parameters, bound by name. The flag and the comparison belong to
    /// the procedure's own logic and do not change the call.
    /// </summary>
    public class ParamsList
    {
        internal readonly string ProcName;
        internal readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();

        public ParamsList(string procName)
        {
            ProcName = procName;
        }

        public void Add(string name, object value)
        {
            Items.Add(new KeyValuePair<string, object>(name, value));
        }

        public void Add(string name, object value, bool flag)
        {
            Add(name, value);
        }

        public void Add(string name, object value, QueryType type)
        {
            Add(name, value);
        }

        public void Add(string name, object value, bool flag, QueryType type)
        {
            Add(name, value);
        }
    }
}

namespace MADTL.UI
{
    /// <summary>
    /// A SELECT on one table or view: fields as written, conditions joined with AND, one direction
    /// for the whole order list.
    /// </summary>
    public class QueryModel
    {
        internal readonly string TableName;
        internal readonly string SelectFields;
        internal readonly List<Condition> Conditions = new List<Condition>();

        public QueryModel(string tableName)
            : this(tableName, "*", null, OrderType.Asc)
        {
        }

        public QueryModel(string tableName, string selectFields, string orderField, OrderType orderType)
        {
            TableName = tableName;
            SelectFields = selectFields;
            OrderField = orderField;
            OrderType = orderType;
        }

        public string OrderField { get; set; }

        public OrderType OrderType { get; set; }

        public void Add(string field, object value)
        {
            Add(field, value, QueryType.Equal);
        }

        public void Add(string field, object value, QueryType type)
        {
            Conditions.Add(new Condition { Field = field, Value = value, Type = type });
        }

        internal class Condition
        {
            public string Field;
            public object Value;
            public QueryType Type;
        }
    }
}
