/*
 * Holds one mapping row that pairs a source table with its history table, its key field name and
 * two auto-ID counters, tagged Basic_HistoryTables through MADTL.ORM's BaseAttribute. Table and
 * field names are plain strings stored as given; the class neither checks nor builds them.
 */
using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    [Serializable]
    [BaseAttribute("Basic_HistoryTables")]
    public class InfoBasic_HistoryTables
    {
        /// <summary>
        /// 原始数据表
        /// </summary>	
          string __TableName;
        /// <summary>
        /// 历史数据表名
        /// </summary>	
        string __HisTableName;
        /// <summary>
        /// 主键字段名
        /// </summary>	
        string __KeyFieldName;
        /// <summary>
        /// 最后的自动编号
        /// </summary>	
        int __LastAutoID;
        /// <summary>
        /// Has no summary; like LastAutoID it is a plain int that starts at 0 and changes only
        /// through its property.
        /// </summary>
        int __DeleteAutoID;

        /// <summary>
        /// 原始数据表
        /// </summary>	
        public string TableName
        {
            set { this.__TableName = value; }
            get { return this.__TableName; }
        }
        /// <summary>
        /// 历史数据表名
        /// </summary>	
        public string HisTableName
        {
            set { this.__HisTableName = value; }
            get { return this.__HisTableName; }
        }
        /// <summary>
        /// 主键字段名
        /// </summary>	
        public string KeyFieldName
        {
            set { this.__KeyFieldName = value; }
            get { return this.__KeyFieldName; }
        }
        /// <summary>
        /// 最后的自动编号
        /// </summary>	
        public int LastAutoID
        {
            set { this.__LastAutoID = value; }
            get { return this.__LastAutoID; }
        }
        public int DeleteAutoID
        {
            set { this.__DeleteAutoID = value; }
            get { return this.__DeleteAutoID; }
        }
    }


}
