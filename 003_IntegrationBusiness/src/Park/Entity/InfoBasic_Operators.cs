using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Operator record for the Basic_Operators table, keyed by OPName, which the card and log
    /// records store as text.
    /// </summary>
    [Serializable]
    [BaseAttribute("Basic_Operators")]
    public class InfoBasic_Operators
    {
        /// <summary>
        /// 操作员代码
        /// </summary>	
          string __OPName;
        /// <summary>
        /// 操作员名称
        /// </summary>	
        string __OPLongName;
        /// <summary>
        /// 说明
        /// </summary>	
        string __Description;
        /// <summary>
        /// 密码
        /// </summary>	
        string __Password;
        /// <summary>
        /// 终止?
        /// </summary>	
        bool __IsStop = false;
        /// <summary>
        /// 删除否
        /// </summary>	
        bool __IsDelete = false;

        /// <summary>
        /// 操作员代码
        /// </summary>	
        public string OPName
        {
            set { this.__OPName = value; }
            get { return this.__OPName; }
        }
        /// <summary>
        /// 操作员名称
        /// </summary>	
        public string OPLongName
        {
            set { this.__OPLongName = value; }
            get { return this.__OPLongName; }
        }
        /// <summary>
        /// 说明
        /// </summary>	
        public string Description
        {
            set { this.__Description = value; }
            get { return this.__Description; }
        }
        /// <summary>
        /// 密码
        /// </summary>	
        public string Password
        {
            // Password is held as whatever string is assigned; this class does no hashing or
            // checking of its own.
            set { this.__Password = value; }
            get { return this.__Password; }
        }
        /// <summary>
        /// 终止?
        /// </summary>	
        public bool IsStop
        {
            // IsStop and IsDelete both default to false and are kept separately, so a stopped
            // operator is still in the table and is not treated as deleted.
            set { this.__IsStop = value; }
            get { return this.__IsStop; }
        }
        /// <summary>
        /// 删除否
        /// </summary>	
        public bool IsDelete
        {
            set { this.__IsDelete = value; }
            get { return this.__IsDelete; }
        }
    }

}
