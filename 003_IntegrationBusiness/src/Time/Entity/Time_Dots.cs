/*
 * Holds one association of a line index with a DPUID and a DotID, as three plain ints. Each maps
 * through a MADTL.ORM Field attribute to a column of the same name. All three default to 0, and
 * nothing checks for duplicates or unset values.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 线路节点对应信息表
    /// </summary>
    [Serializable()]
    public class Time_Dots
    {
        #region Model
        private int _lineid;
        private int _dpuid;
        private int _dotid;
        /// <summary>
        /// 线路索引
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "LineID")]
        public int LineID
        {
            set { _lineid = value; }
            get { return _lineid; }
        }
        /// <summary>
        /// DPUID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DPUID")]
        public int DPUID
        {
            set { _dpuid = value; }
            get { return _dpuid; }
        }
        /// <summary>
        /// DOTID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DotID")]
        public int DotID
        {
            set { _dotid = value; }
            get { return _dotid; }
        }
        #endregion Model
    }
}
