/*
 * Holds the rules of one sub-shift period: scheduled start and end times, late and early-leave
 * tolerances, overtime windows and caps on each side, hour deductions and calculation switches. As
 * in Time_Class, each property is an unchecked get/set over a private field. Each is tagged with a
 * MADTL.ORM Field attribute whose FieldName matches the property name and whose update and add
 * flags are both true. A row relates to its shift through ClassID. The start-side (GotoWork) and
 * end-side (OffDuty) groups mirror each other member for member: brush card, overtime switch,
 * overtime start minute, include, cap switch and cap minutes.
 */
using System;

namespace Integration.Business.Time.Entity
{
     /// <summary>
    /// 班次释义类 子表
    /// </summary>
    [Serializable()]
    public class Time_ClassSub
    {
        #region Model
        private int _type;
        private int _classsubid;
        private int _classid;
        private string _classsubcode;
        private string _classsubname;
        /// <summary>
        /// GotoWorkTime and OffDutyTime have no initializer, so a sub-shift built without them
        /// reads DateTime.MinValue for both. The full DateTime, including its date part, is stored.
        /// </summary>
        private DateTime _gotoworktime;
        /// <summary>
        /// The minute tolerances are ints that start at 0 with no range check, so a negative or
        /// very large value is stored unchanged.
        /// </summary>
        private int _lateminute = 0;
        /// <summary>
        /// BestLateMinute pairs with LateMinute the way BestBackMinute pairs with BackMinute. The
        /// class does not require the free-minute value to be below its partner: a pair such as 10
        /// and 5 is stored as given.
        /// </summary>
        private int _bestlateminute = 0;
        private int _aheadminute = 0;
        private bool _gotoworkbrushcard = false;
        private bool _gotoworkovertime = false;
        /// <summary>
        /// The overtime start minute is independent of the GotoWorkOvertime switch. Setting a
        /// minute value does not turn the switch on, and turning the switch off does not clear the
        /// minutes.
        /// </summary>
        private int _gotoworkovertimeminute = 0;
        private bool _gotoworkinclude = false;
        /// <summary>
        /// The start-side cap takes two members: GotoWorkOvertimeMax says whether a cap applies and
        /// GotoWorkOvertimeMaxMinute holds its size. With the switch false, the minute value is
        /// still stored and kept.
        /// </summary>
        private bool _gotoworkovertimemax = false;
        private int _gotoworkovertimemaxminute = 0;
        private DateTime _offdutytime;
        private int _backminute = 0;
        private int _bestbackminute = 0;
        private int _delayminute = 0;
        private bool _offdutybrushcard = false;
        private bool _offdutyovertime = false;
        /// <summary>
        /// The end-side overtime minute and cap follow the same split as the start side. Switch and
        /// minute values are set separately, and neither changes the other.
        /// </summary>
        private int _offdutyovertimeminute = 0;
        private bool _offdutyinclude = false;
        private bool _offdutyovertimemax = false;
        private int _offdutyovertimemaxminute = 0;
        /// <summary>
        /// DeductMinute is in minutes while CountHours is in decimal hours, so combining them needs
        /// a factor of 60: for example, 8 hours less 30 minutes is 8 - 30/60 = 7.5 hours.
        /// </summary>
        private int _deductminute = 0;
        private decimal _counthours = 0;
        /// <summary>
        /// TotalHourFunc and OverTimeFunc are int codes that default to 0. The class defines no
        /// named values for them and accepts any integer.
        /// </summary>
        private int _totalhourfunc = 0;
        private bool _onecardnoabsent = false;
        private int _overtimefunc = 0;
        private bool _classsubflag = false;
        private bool _classsubnoabsent = false;
        private string _opname;
        /// <summary>
        /// As in Time_Class, the initializer stamps each new instance with the local time of
        /// construction. Later property changes do not refresh it.
        /// </summary>
        private DateTime _updatedate = DateTime.Now;
        private string _remark;
        /// <summary>
        /// GotoWorkLastCard and OffDutyFirstCard are independent switches, both false by default,
        /// and nothing prevents both from being true at once.
        /// </summary>
        private bool _gotoworklastcard = false;
        private bool _offdutyfirstcard = false;
        /// <summary>
        /// These two correspond to OvertimeNeedManual and OvertimeMinimum on Time_Class but are
        /// separate fields. The class keeps no link between a sub-shift's value and its shift's
        /// value.
        /// </summary>
        private bool _classsubneedmanual = false;
        private bool _classsubminimum = false;
        /// <summary>
        /// 信息类型(只读)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "Type")]
        public int Type
        {
            set { _type = value; }
            get { return _type; }
        }
        /// <summary>
        /// 子班次排序
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubID")]
        public int ClassSubID
        {
            set { _classsubid = value; }
            get { return _classsubid; }
        }
        /// <summary>
        /// 班次ID
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassID")]
        public int ClassID
        {
            // Holds the value that matches a Time_Class.ClassID. Nothing here checks that a shift
            // with that value exists.
            set { _classid = value; }
            get { return _classid; }
        }
        /// <summary>
        /// 子班次代码
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubCode")]
        public string ClassSubCode
        {
            set { _classsubcode = value; }
            get { return _classsubcode; }
        }
        /// <summary>
        /// 子班次名称
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubName")]
        public string ClassSubName
        {
            set { _classsubname = value; }
            get { return _classsubname; }
        }
        /// <summary>
        /// 上班时间
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkTime")]
        public DateTime GotoWorkTime
        {
            set { _gotoworktime = value; }
            get { return _gotoworktime; }
        }
        /// <summary>
        /// 迟到分钟数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "LateMinute")]
        public int LateMinute
        {
            set { _lateminute = value; }
            get { return _lateminute; }
        }
        /// <summary>
        /// 迟到分钟免费分钟数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "BestLateMinute")]
        public int BestLateMinute
        {
            set { _bestlateminute = value; }
            get { return _bestlateminute; }
        }
        /// <summary>
        /// 早走分钟数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "AheadMinute")]
        public int AheadMinute
        {
            set { _aheadminute = value; }
            get { return _aheadminute; }
        }
        /// <summary>
        /// 上班打卡
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkBrushCard")]
        public bool GotoWorkBrushCard
        {
            set { _gotoworkbrushcard = value; }
            get { return _gotoworkbrushcard; }
        }
        /// <summary>
        /// 上班允许加班
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertime")]
        public bool GotoWorkOvertime
        {
            set { _gotoworkovertime = value; }
            get { return _gotoworkovertime; }
        }
        /// <summary>
        /// 上班开始加班时间(分钟)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMinute")]
        public int GotoWorkOvertimeMinute
        {
            set { _gotoworkovertimeminute = value; }
            get { return _gotoworkovertimeminute; }
        }
        /// <summary>
        /// 上班加班时间包含在工时时长内
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkInclude")]
        public bool GotoWorkInclude
        {
            set { _gotoworkinclude = value; }
            get { return _gotoworkinclude; }
        }
        /// <summary>
        /// 有上班最大加班限制
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMax")]
        public bool GotoWorkOvertimeMax
        {
            set { _gotoworkovertimemax = value; }
            get { return _gotoworkovertimemax; }
        }
        /// <summary>
        /// 上班最大加班时间(分钟)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMaxMinute")]
        public int GotoWorkOvertimeMaxMinute
        {
            set { _gotoworkovertimemaxminute = value; }
            get { return _gotoworkovertimemaxminute; }
        }
        /// <summary>
        /// 下班时间
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyTime")]
        public DateTime OffDutyTime
        {
            set { _offdutytime = value; }
            get { return _offdutytime; }
        }
        /// <summary>
        /// 早退分钟数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "BackMinute")]
        public int BackMinute
        {
            set { _backminute = value; }
            get { return _backminute; }
        }
        /// <summary>
        /// 早退分钟免费分钟数
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "BestBackMinute")]
        public int BestBackMinute
        {
            set { _bestbackminute = value; }
            get { return _bestbackminute; }
        }
        /// <summary>
        /// 加班延时分钟
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DelayMinute")]
        public int DelayMinute
        {
            set { _delayminute = value; }
            get { return _delayminute; }
        }
        /// <summary>
        /// 下班打卡
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyBrushCard")]
        public bool OffDutyBrushCard
        {
            set { _offdutybrushcard = value; }
            get { return _offdutybrushcard; }
        }
        /// <summary>
        /// 下班允许加班
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertime")]
        public bool OffDutyOvertime
        {
            set { _offdutyovertime = value; }
            get { return _offdutyovertime; }
        }
        /// <summary>
        /// 下班开始加班时间(分钟)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMinute")]
        public int OffDutyOvertimeMinute
        {
            set { _offdutyovertimeminute = value; }
            get { return _offdutyovertimeminute; }
        }
        /// <summary>
        /// 下班加班时间包含在工时时长内
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyInclude")]
        public bool OffDutyInclude
        {
            set { _offdutyinclude = value; }
            get { return _offdutyinclude; }
        }
        /// <summary>
        /// 有下班最大加班限制
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMax")]
        public bool OffDutyOvertimeMax
        {
            set { _offdutyovertimemax = value; }
            get { return _offdutyovertimemax; }
        }
        /// <summary>
        /// 下班最大加班时间(分钟)
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMaxMinute")]
        public int OffDutyOvertimeMaxMinute
        {
            set { _offdutyovertimemaxminute = value; }
            get { return _offdutyovertimemaxminute; }
        }
        /// <summary>
        /// 工作时长扣除分钟
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DeductMinute")]
        public int DeductMinute
        {
            set { _deductminute = value; }
            get { return _deductminute; }
        }
        /// <summary>
        /// 当日工时
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "CountHours")]
        public decimal CountHours
        {
            set { _counthours = value; }
            get { return _counthours; }
        }
        /// <summary>
        /// 工时扣除空白为 1
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "TotalHourFunc")]
        public int TotalHourFunc
        {
            set { _totalhourfunc = value; }
            get { return _totalhourfunc; }
        }
        /// <summary>
        /// 一卡缺勤设置
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OneCardNoAbsent")]
        public bool OneCardNoAbsent
        {
            set { _onecardnoabsent = value; }
            get { return _onecardnoabsent; }
        }
        /// <summary>
        /// 加班计算方式
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OverTimeFunc")]
        public int OverTimeFunc
        {
            set { _overtimefunc = value; }
            get { return _overtimefunc; }
        }
        /// <summary>
        /// 班次中存在班中班，不需要实际同步打卡记录的时间到班次，而是额外 增加一段工时。
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubFlag")]
        public bool ClassSubFlag
        {
            set { _classsubflag = value; }
            get { return _classsubflag; }
        }
        /// <summary>
        /// 没有规定时间上/下班时，无迟到/半小时计算设置
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubNoAbsent")]
        public bool ClassSubNoAbsent
        {
            set { _classsubnoabsent = value; }
            get { return _classsubnoabsent; }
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
        /// 系统维护
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "UpdateDate")]
        public DateTime UpdateDate
        {
            set { _updatedate = value; }
            get { return _updatedate; }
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
        /// 上班最后一次卡
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkLastCard")]
        public bool GotoWorkLastCard
        {
            set { _gotoworklastcard = value; }
            get { return _gotoworklastcard; }
        }
        /// <summary>
        /// 下班第一次卡
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyFirstCard")]
        public bool OffDutyFirstCard
        {
            set { _offdutyfirstcard = value; }
            get { return _offdutyfirstcard; }
        }
        /// <summary>
        /// 加班时长超过时长上限由人工审核
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubNeedManual")]
        public bool ClassSubNeedManual
        {
            set { _classsubneedmanual = value; }
            get { return _classsubneedmanual; }
        }
        /// <summary>
        /// 加班时长最低限度
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubMinimum")]
        public bool ClassSubMinimum
        {
            set { _classsubminimum = value; }
            get { return _classsubminimum; }
        }
        #endregion Model
    }
}
