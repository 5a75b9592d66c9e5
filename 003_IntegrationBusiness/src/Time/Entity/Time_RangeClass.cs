/*
 * Holds one per-person, per-day shift assignment: a PersonnelID, an int DayID and a ClassID, each
 * mapped through a MADTL.ORM Field attribute to a same-named column. DayID is an int index rather
 * than a DateTime, so it cannot be compared with Time_RangeRecord.RangeDate without a conversion.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 当日指定
    /// </summary>
    [Serializable()]
    public class Time_RangeClass
    {
        #region Model
        private int _personnelid = 0;
        private int _dayid;
        private int _classid;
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
        /// 日期索引
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DayID")]
        public int DayID
        {
            set { _dayid = value; }
            get { return _dayid; }
        }
        /// <summary>
        /// 班次ID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassID")]
        public int ClassID
        {
            set { _classid = value; }
            get { return _classid; }
        }
        #endregion Model
    }
}
