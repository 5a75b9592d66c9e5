/*
 * Holds one holiday period setting: code and name, the start and end of its cycle, a continuity
 * switch, a type code, a pay multiple and audit fields. Properties are unchecked get/set pairs,
 * each tagged with a MADTL.ORM Field attribute whose FieldName equals the property name.
 * Time_Holidays carries similar data but uses HolidayDate/HolidayDateEnd and a HolidayType in
 * place of HolidayStart/HolidayEnd and HolidayContinue.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 假期设置类
    /// </summary>
    [Serializable()]
    public class Time_Holiday
    {
        #region Model
        private int _holidayid;
        private string _holidaycode;
        private string _holidayname;
        /// <summary>
        /// Start and end have no initializer, so they read DateTime.MinValue until set. Nothing
        /// checks that HolidayEnd is on or after HolidayStart.
        /// </summary>
        private DateTime _holidaystart;
        private DateTime _holidayend;
        private bool _holidaycontinue = false;
        /// <summary>
        /// HolidayFor is an int code that defaults to 0; no named values are defined for it here.
        /// </summary>
        private int _holidayfor = 0;
        /// <summary>
        /// Defaults to 1, so an unset multiple leaves any amount it multiplies unchanged (200 × 1 =
        /// 200), whereas 0 would zero the product.
        /// </summary>
        private decimal _holidaymultiple = 1;
        /// <summary>
        /// Each new instance gets the local time of construction; other property changes do not
        /// refresh it.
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
        /// 周期开始时间
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayStart")]
        public DateTime HolidayStart
        {
            set { _holidaystart = value; }
            get { return _holidaystart; }
        }
        /// <summary>
        /// 周期结束时间
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayEnd")]
        public DateTime HolidayEnd
        {
            set { _holidayend = value; }
            get { return _holidayend; }
        }
        /// <summary>
        /// 是否连续
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayContinue")]
        public bool HolidayContinue
        {
            set { _holidaycontinue = value; }
            get { return _holidaycontinue; }
        }
        /// <summary>
        /// 休假类型
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayFor")]
        public int HolidayFor
        {
            set { _holidayfor = value; }
            get { return _holidayfor; }
        }
        /// <summary>
        /// 出勤工资倍数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "HolidayMultiple")]
        public decimal HolidayMultiple
        {
            set { _holidaymultiple = value; }
            get { return _holidaymultiple; }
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
