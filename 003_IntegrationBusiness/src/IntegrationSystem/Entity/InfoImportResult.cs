/*
 * Carries four strings per imported record: PersonnelCode, Name, SecurityGroupName and Result.
 * Each is mapped by a MADTL.ORM Field attribute that sets PK = true, with no UpdateFlag or
 * AddFlag, and the class has no behaviour beyond get and set.
 */
using System;
using MADTL.ORM;


namespace Integration.Business.IntegrationSystem.Entity
{
    [Base("tb_TempImport")]
    public class InfoImportResult
    {
        public InfoImportResult()
        {
        }

        /// <summary>
        /// Each backing field starts as an empty string, so a new instance reads "" rather than
        /// null. The setters store whatever they receive, including null.
        /// </summary>
        System.String personnelcode = "";
        System.String _Name = "";
        System.String _SecurityGroupName = "";
        System.String _Result = "";

        /// <summary>
        /// PersonnelCode
        /// </summary>
        [Field(PK = true, FieldName = "PersonnelCode")]
        public System.String PersonnelCode
        {
            get { return personnelcode; }
            set { personnelcode = value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        [Field(PK = true, FieldName = "Name")]
        public System.String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// SecurityGroupName
        /// </summary>
        [Field(PK = true, FieldName = "SecurityGroupName")]
        public System.String SecurityGroupName
        {
            get { return _SecurityGroupName; }
            set { _SecurityGroupName = value; }
        }

        /// <summary>
        /// Result
        /// </summary>
        [Field(PK = true, FieldName = "Result")]
        public System.String Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
    }
}
