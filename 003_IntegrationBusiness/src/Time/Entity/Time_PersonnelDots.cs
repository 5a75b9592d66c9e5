/*
 * Holds one per-person record of a line index, DPUID and DotID, the same three values Time_Dots
 * holds plus a PersonnelID. Each property is an unchecked int get/set mapped through a MADTL.ORM
 * Field attribute to a same-named column.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 同步人员节点记忆表
    /// </summary>
    [Serializable()]
    public class Time_PersonnelDots
    {
        #region Model
        /// <summary>
        /// The explicit = 0 equals the int default, so a new object's value is the same with or
        /// without it.
        /// </summary>
        private int _personnelid = 0;
        private int _lineid;
        private int _dpuid;
        private int _dotid;
        /// <summary>
        /// 人员ID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelID")]
        public int PersonnelID
        {
            set { _personnelid = value; }
            get { return _personnelid; }
        }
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
