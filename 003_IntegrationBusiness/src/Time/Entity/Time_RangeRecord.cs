/*
 * Holds one scheduling record: an AutoID, the person, a date, a week code and the shift's ClassID,
 * plus type and audit fields. Properties are unchecked get/set pairs over private fields. Each is
 * tagged with a MADTL.ORM Field attribute whose FieldName equals the property name, with
 * UpdateFlag and AddFlag both true.
 */
using System;

namespace Integration.Business.Time.Entity
{
     /// <summary>
    /// 排班记录
    /// </summary>
    [Serializable()]
    public class Time_RangeRecord
    {
        #region Model
        private int _type;
        private int _autoid;
        private int _personnelid = 0;
        /// <summary>
        /// RangeDate has no initializer and reads DateTime.MinValue until set. WeekCode is stored
        /// on its own and not derived from RangeDate, so the two can disagree if only one is
        /// assigned.
        /// </summary>
        private DateTime _rangedate;
        private int _weekcode;
        /// <summary>
        /// Holds a value matching Time_Class.ClassID; nothing here checks that such a shift exists.
        /// </summary>
        private int _classid;
        /// <summary>
        /// Each new instance gets the local time of construction, and later property changes do not
        /// refresh it.
        /// </summary>
        private DateTime _updatedate = DateTime.Now;
        private string _opname;
        private string _remark;
        /// <summary>
        /// 信息类型(只读)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "Type")]
        public int Type
        {
            // The setter is public and unguarded like the others, so the class itself does not
            // keep Type read-only.
            set { _type = value; }
            get { return _type; }
        }
        /// <summary>
        /// 索引号
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoID")]
        public int AutoID
        {
            set { _autoid = value; }
            get { return _autoid; }
        }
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
        /// 日期
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "RangeDate")]
        public DateTime RangeDate
        {
            set { _rangedate = value; }
            get { return _rangedate; }
        }
        /// <summary>
        /// 周次
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "WeekCode")]
        public int WeekCode
        {
            set { _weekcode = value; }
            get { return _weekcode; }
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
        /// <summary>
        /// 系统维护
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "UpdateDate")]
        public DateTime UpdateDate
        {
            set { _updatedate = value; }
            get { return _updatedate; }
        }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OPName")]
        public string OPName
        {
            set { _opname = value; }
            get { return _opname; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "Remark")]
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        #endregion Model
    }
}
