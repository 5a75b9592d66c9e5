/*
 * Holds the settings of one shift definition: its identity, type, work and overtime hours,
 * overtime switches, pay multiple and audit fields. Every property is a plain get/set pair over a
 * private field with no checks. Each property carries a MADTL.ORM Field attribute whose FieldName
 * equals the property name, with UpdateFlag and AddFlag both true. The Serializable attribute lets
 * .NET serializers write out the whole object, private fields included. Time_ClassSub also has a
 * ClassID property, so sub-shift rows can be matched to a shift by that value.
 */
using System;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// 班次释义类
    /// </summary>
    [Serializable()]
    public class Time_Class
    {
        #region Model
        private int _type;
        private int _classID;
        private string _classCode;
        private string _className;
        private int _classType;
        /// <summary>
        /// Hour amounts are decimal, so fractions such as 0.1 hours stay exact. They start at 0,
        /// and nothing stops negative or oversized values.
        /// </summary>
        private decimal _workhours = 0;
        private decimal _overtimehours = 0;
        private bool _autoapply = false;
        private bool _overtimenoabsent = false;
        /// <summary>
        /// Starts at 1 rather than 0, so an unset multiple still acts as a one-times factor: 100 ×
        /// 1 stays 100, whereas 0 would zero any product it enters.
        /// </summary>
        private decimal _paymultiple = 1;
        /// <summary>
        /// The initializer runs for each new instance, so UpdateDate holds the local time of
        /// construction until it is overwritten. Changing other properties later does not refresh
        /// it.
        /// </summary>
        private DateTime _updatedate = DateTime.Now;
        private string _opname;
        private string _remark;
        private bool _overtimeneedmanual = false;
        private bool _overtimeminimum = false;
        /// <summary>
        /// 信息类型(只读)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "Type")]
        public int Type
        {
            // The setter is public like every other one here; the class itself places no read-only
            // restriction on Type.
            set { _type = value; }
            get { return _type; }
        }
        /// <summary>
        /// 班次ID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassID")]
        public int ClassID
        {
            set { _classID = value; }
            get { return _classID; }
        }
        /// <summary>
        /// 班次代码
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassCode")]
        public string ClassCode
        {
            set { _classCode = value; }
            get { return _classCode; }
        }
        /// <summary>
        /// 班次名称
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassName")]
        public string ClassName
        {
            set { _className = value; }
            get { return _className; }
        }
        /// <summary>
        /// 班次类型(0.指定班次,1.固定班次)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassType")]
        public int ClassType
        {
            // ClassType is a plain int: the 0/1 meanings in the summary are not enforced, and any
            // other integer is stored as given.
            set { _classType = value; }
            get { return _classType; }
        }
        /// <summary>
        /// 工作时长
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "WorkHours")]
        public decimal WorkHours
        {
            set { _workhours = value; }
            get { return _workhours; }
        }
        /// <summary>
        /// 最大加班时长
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeHours")]
        public decimal OvertimeHours
        {
            set { _overtimehours = value; }
            get { return _overtimehours; }
        }
        /// <summary>
        /// 加班是否自动计算
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoApply")]
        public bool AutoApply
        {
            set { _autoapply = value; }
            get { return _autoapply; }
        }
        /// <summary>
        /// 加班无迟到/半小时计算
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeNoAbsent")]
        public bool OvertimeNoAbsent
        {
            set { _overtimenoabsent = value; }
            get { return _overtimenoabsent; }
        }
        /// <summary>
        /// 加班工资倍数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "PayMultiple")]
        public decimal PayMultiple
        {
            set { _paymultiple = value; }
            get { return _paymultiple; }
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
        /// <summary>
        /// 超过最大加班时长是否需要审批
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeNeedManual")]
        public bool OvertimeNeedManual
        {
            set { _overtimeneedmanual = value; }
            get { return _overtimeneedmanual; }
        }
        /// <summary>
        /// 加班时长最低限度 0:实际大于[超时低于此分钟值均无效] 1:实际加班达到[有加班,少于此分钟值为此分钟数]
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeMinimum")]
        public bool OvertimeMinimum
        {
            // Only a true/false switch is stored here; the class has no field for the minute
            // threshold its summary refers to.
            set { _overtimeminimum = value; }
            get { return _overtimeminimum; }
        }
        #endregion Model
    }
}
