/*
 * Holds one holiday entry: code and name, a start and end day, a purpose code, an added pay
 * multiple, a type code and audit fields. As in Time_Holiday, each property is an unchecked
 * get/set over a private field. Each carries a MADTL.ORM Field attribute whose FieldName equals
 * the property name, with update and add flags set to true. Unlike Time_Holiday, it keeps no
 * continuity switch, and it adds HolidayType.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 节假日类
    /// </summary>
    [Serializable()]
    public class Time_Holidays
    {
        #region Model
        private int _holidayid;
        private string _holidaycode;
        private string _holidayname;
        /// <summary>
        /// Both days have no initializer and read DateTime.MinValue until set. The class does not
        /// check that HolidayDateEnd falls on or after HolidayDate.
        /// </summary>
        private DateTime _holidaydate;
        private DateTime _holidaydateend;
        /// <summary>
        /// HolidayFor starts at 0 and accepts any integer; no named values exist for it here.
        /// </summary>
        private int _holidayfor = 0;
        /// <summary>
        /// Starts at 1, so an unset multiple still behaves as a one-times factor if multiplied in,
        /// e.g. 150 × 1 = 150.
        /// </summary>
        private decimal _holidaymultiple = 1;
        /// <summary>
        /// HolidayType starts at 2, unlike the other int codes in these entities, which start at 0.
        /// A freshly built object therefore already carries type 2 before anything is assigned.
        /// </summary>
        private int _holidaytype = 2;
        /// <summary>
        /// Stamped with local construction time for each instance and not refreshed by later
        /// changes.
        /// </summary>
        private DateTime _updatedate = DateTime.Now;
        private string _opname;
        private string _remark;
        /// <summary>
        /// 假期ID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayID")]
        public int HolidayID
        {
            set { _holidayid = value; }
            get { return _holidayid; }
        }
        /// <summary>
        /// 假期代码
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayCode")]
        public string HolidayCode
        {
            set { _holidaycode = value; }
            get { return _holidaycode; }
        }
        /// <summary>
        /// 假期名称
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayName")]
        public string HolidayName
        {
            set { _holidayname = value; }
            get { return _holidayname; }
        }
        /// <summary>
        /// 假期开始日
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayDate")]
        public DateTime HolidayDate
        {
            set { _holidaydate = value; }
            get { return _holidaydate; }
        }
        /// <summary>
        /// 假期结束日
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayDateEnd")]
        public DateTime HolidayDateEnd
        {
            set { _holidaydateend = value; }
            get { return _holidaydateend; }
        }
        /// <summary>
        /// 假期作用
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayFor")]
        public int HolidayFor
        {
            set { _holidayfor = value; }
            get { return _holidayfor; }
        }
        /// <summary>
        /// 出勤工资-付加倍数值
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayMultiple")]
        public decimal HolidayMultiple
        {
            set { _holidaymultiple = value; }
            get { return _holidaymultiple; }
        }
        /// <summary>
        /// 假期类型
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayType")]
        public int HolidayType
        {
            set { _holidaytype = value; }
            get { return _holidaytype; }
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
