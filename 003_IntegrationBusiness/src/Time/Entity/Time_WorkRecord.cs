/*
 * Holds one attendance work record for a personnel ID on a given date. It covers the shift class
 * and sub-class, scheduled and actual clock-in and clock-off times, per-end tolerance and overtime
 * settings, and counted minutes and hours. Properties are plain get/set wrappers over private
 * fields, each tagged with a Field attribute naming itself and setting both UpdateFlag and
 * AddFlag. The clock-in (GotoWork) and clock-off (OffDuty) settings form two parallel groups of
 * thirteen members each, in the same order. No property validates or derives anything: each value
 * is whatever was last assigned, or the field's default.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// Serializable marks every private field, including the DateTime and Decimal values, for
    /// runtime serialization.
    /// </summary>
    [Serializable]
    public class Time_WorkRecord
    {
        public Time_WorkRecord() { }
        /// <summary>
        /// AutoID has no initializer and is 0 on a new instance; nothing in this class assigns it.
        /// </summary>
        private Int32 _AutoID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoID")]
        public Int32 AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }

        /// <summary>
        /// PersonnelID and RangeDate identify whose day the record covers. RangeDate reads
        /// DateTime.MinValue until set, because DateTime fields without initializers take the
        /// type's default.
        /// </summary>
        private Int32 _PersonnelID = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelID")]
        public Int32 PersonnelID
        {
            get { return _PersonnelID; }
            set { _PersonnelID = value; }
        }

        private DateTime _RangeDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "RangeDate")]
        public DateTime RangeDate
        {
            get { return _RangeDate; }
            set { _RangeDate = value; }
        }
						
        /// <summary>
        /// WeekCode is stored as given rather than derived from RangeDate, so the two can disagree
        /// if only one is updated.
        /// </summary>
        private Int32 _WeekCode;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "WeekCode")]
        public Int32 WeekCode
        {
            get { return _WeekCode; }
            set { _WeekCode = value; }
        }
						
        /// <summary>
        /// Holiday and DayOff are separate flags, both false by default, and nothing here keeps
        /// them consistent with each other.
        /// </summary>
        private Boolean _Holiday = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Holiday")]
        public Boolean Holiday
        {
            get { return _Holiday; }
            set { _Holiday = value; }
        }
						
        /// <summary>
        /// ClassID, ClassName and ClassType describe the shift class on this record; ClassName is
        /// null until set and the two numbers read 0.
        /// </summary>
        private Int32 _ClassID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassID")]
        public Int32 ClassID
        {
            get { return _ClassID; }
            set { _ClassID = value; }
        }
						
        private String _ClassName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassName")]
        public String ClassName
        {
            get { return _ClassName; }
            set { _ClassName = value; }
        }
						
        private Int32 _ClassType;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassType")]
        public Int32 ClassType
        {
            get { return _ClassType; }
            set { _ClassType = value; }
        }
						
        /// <summary>
        /// Booleans without an initializer, such as those further down, start false just like the
        /// ones set to false explicitly.
        /// </summary>
        private Boolean _AutoApply = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoApply")]
        public Boolean AutoApply
        {
            get { return _AutoApply; }
            set { _AutoApply = value; }
        }
						
        private Boolean _OvertimeNoAbsent = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeNoAbsent")]
        public Boolean OvertimeNoAbsent
        {
            get { return _OvertimeNoAbsent; }
            set { _OvertimeNoAbsent = value; }
        }
						
        /// <summary>
        /// PayMultiple is the only numeric field here that defaults to 1 instead of 0. Being a
        /// Decimal, a fractional multiple such as 1.5 is held exactly.
        /// </summary>
        private Decimal _PayMultiple = 1;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PayMultiple")]
        public Decimal PayMultiple
        {
            get { return _PayMultiple; }
            set { _PayMultiple = value; }
        }
						
        /// <summary>
        /// ClassSubID and ClassSubName describe the sub-class; ClassSubFlag, ClassSubNoAbsent,
        /// ClassSubNeedManual and ClassSubMinimum further down belong with them.
        /// </summary>
        private Int32 _ClassSubID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubID")]
        public Int32 ClassSubID
        {
            get { return _ClassSubID; }
            set { _ClassSubID = value; }
        }

        private String _ClassSubName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubName")]
        public String ClassSubName
        {
            get { return _ClassSubName; }
            set { _ClassSubName = value; }
        }
						
        /// <summary>
        /// Start of the clock-in group: scheduled time, minute settings, overtime options, then the
        /// actual time GotoWorkTimeFact, a state code and LaterMinuteFact.
        /// </summary>
        private DateTime _GotoWorkTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkTime")]
        public DateTime GotoWorkTime
        {
            get { return _GotoWorkTime; }
            set { _GotoWorkTime = value; }
        }
						
        /// <summary>
        /// LateMinute has no initializer while BestLateMinute and AheadMinute are explicitly 0; all
        /// three read 0 on a new instance.
        /// </summary>
        private Int32 _LateMinute;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LateMinute")]
        public Int32 LateMinute
        {
            get { return _LateMinute; }
            set { _LateMinute = value; }
        }
						
        private Int32 _BestLateMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "BestLateMinute")]
        public Int32 BestLateMinute
        {
            get { return _BestLateMinute; }
            set { _BestLateMinute = value; }
        }
						
        private Int32 _AheadMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AheadMinute")]
        public Int32 AheadMinute
        {
            get { return _AheadMinute; }
            set { _AheadMinute = value; }
        }
						
        /// <summary>
        /// The brush-card and overtime flags for clock-in are independent of their clock-off
        /// counterparts, so each end of the shift carries its own setting.
        /// </summary>
        private Boolean _GotoWorkBrushCard = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkBrushCard")]
        public Boolean GotoWorkBrushCard
        {
            get { return _GotoWorkBrushCard; }
            set { _GotoWorkBrushCard = value; }
        }
						
        private Boolean _GotoWorkOvertime = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertime")]
        public Boolean GotoWorkOvertime
        {
            get { return _GotoWorkOvertime; }
            set { _GotoWorkOvertime = value; }
        }
						
        /// <summary>
        /// GotoWorkOvertimeMinute and GotoWorkOvertimeMaxMinute are separate values. This class
        /// does not check that one stays within the other, or that GotoWorkOvertimeMax is set when
        /// a maximum is given.
        /// </summary>
        private Int32 _GotoWorkOvertimeMinute;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMinute")]
        public Int32 GotoWorkOvertimeMinute
        {
            get { return _GotoWorkOvertimeMinute; }
            set { _GotoWorkOvertimeMinute = value; }
        }
						
        private Boolean _GotoWorkInclude = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkInclude")]
        public Boolean GotoWorkInclude
        {
            get { return _GotoWorkInclude; }
            set { _GotoWorkInclude = value; }
        }
						
        private Boolean _GotoWorkOvertimeMax = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMax")]
        public Boolean GotoWorkOvertimeMax
        {
            get { return _GotoWorkOvertimeMax; }
            set { _GotoWorkOvertimeMax = value; }
        }
						
        private Int32 _GotoWorkOvertimeMaxMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkOvertimeMaxMinute")]
        public Int32 GotoWorkOvertimeMaxMinute
        {
            get { return _GotoWorkOvertimeMaxMinute; }
            set { _GotoWorkOvertimeMaxMinute = value; }
        }
						
        /// <summary>
        /// The actual clock-in time is kept apart from the scheduled GotoWorkTime; an unset value
        /// reads DateTime.MinValue, which readers must tell apart from a real time.
        /// </summary>
        private DateTime _GotoWorkTimeFact;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkTimeFact")]
        public DateTime GotoWorkTimeFact
        {
            get { return _GotoWorkTimeFact; }
            set { _GotoWorkTimeFact = value; }
        }
						
        /// <summary>
        /// GotoWorkState is a bare Int32 code with no enum or range check in this class.
        /// </summary>
        private Int32 _GotoWorkState;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkState")]
        public Int32 GotoWorkState
        {
            get { return _GotoWorkState; }
            set { _GotoWorkState = value; }
        }
						
        /// <summary>
        /// LaterMinuteFact is stored, not computed from GotoWorkTime and GotoWorkTimeFact, and
        /// changes only when assigned.
        /// </summary>
        private Int32 _LaterMinuteFact;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LaterMinuteFact")]
        public Int32 LaterMinuteFact
        {
            get { return _LaterMinuteFact; }
            set { _LaterMinuteFact = value; }
        }
						
        /// <summary>
        /// Start of the clock-off group, which mirrors clock-in member for member: BackMinute,
        /// BestBackMinute and DelayMinute sit where LateMinute, BestLateMinute and AheadMinute sit.
        /// </summary>
        private DateTime _OffDutyTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyTime")]
        public DateTime OffDutyTime
        {
            get { return _OffDutyTime; }
            set { _OffDutyTime = value; }
        }
						
        private Int32 _BackMinute;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "BackMinute")]
        public Int32 BackMinute
        {
            get { return _BackMinute; }
            set { _BackMinute = value; }
        }
						
        private Int32 _BestBackMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "BestBackMinute")]
        public Int32 BestBackMinute
        {
            get { return _BestBackMinute; }
            set { _BestBackMinute = value; }
        }
						
        private Int32 _DelayMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DelayMinute")]
        public Int32 DelayMinute
        {
            get { return _DelayMinute; }
            set { _DelayMinute = value; }
        }
						
        private Boolean _OffDutyBrushCard = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyBrushCard")]
        public Boolean OffDutyBrushCard
        {
            get { return _OffDutyBrushCard; }
            set { _OffDutyBrushCard = value; }
        }
						
        private Boolean _OffDutyOvertime = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertime")]
        public Boolean OffDutyOvertime
        {
            get { return _OffDutyOvertime; }
            set { _OffDutyOvertime = value; }
        }
						
        /// <summary>
        /// OffDutyOvertimeMinute has no initializer and OffDutyOvertimeMaxMinute defaults to 0, so
        /// both read 0 on a new instance and are not checked against each other.
        /// </summary>
        private Int32 _OffDutyOvertimeMinute;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMinute")]
        public Int32 OffDutyOvertimeMinute
        {
            get { return _OffDutyOvertimeMinute; }
            set { _OffDutyOvertimeMinute = value; }
        }
						
        private Boolean _OffDutyInclude = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyInclude")]
        public Boolean OffDutyInclude
        {
            get { return _OffDutyInclude; }
            set { _OffDutyInclude = value; }
        }
						
        private Boolean _OffDutyOvertimeMax = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMax")]
        public Boolean OffDutyOvertimeMax
        {
            get { return _OffDutyOvertimeMax; }
            set { _OffDutyOvertimeMax = value; }
        }
						
        private Int32 _OffDutyOvertimeMaxMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyOvertimeMaxMinute")]
        public Int32 OffDutyOvertimeMaxMinute
        {
            get { return _OffDutyOvertimeMaxMinute; }
            set { _OffDutyOvertimeMaxMinute = value; }
        }
						
        /// <summary>
        /// As with clock-in, an unset OffDutyTimeFact reads DateTime.MinValue.
        /// </summary>
        private DateTime _OffDutyTimeFact;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyTimeFact")]
        public DateTime OffDutyTimeFact
        {
            get { return _OffDutyTimeFact; }
            set { _OffDutyTimeFact = value; }
        }
						
        private Int32 _OffDutyState;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyState")]
        public Int32 OffDutyState
        {
            get { return _OffDutyState; }
            set { _OffDutyState = value; }
        }
						
        /// <summary>
        /// Like LaterMinuteFact, BackMinuteFact is only stored; nothing recomputes it when
        /// OffDutyTimeFact changes.
        /// </summary>
        private Int32 _BackMinuteFact;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "BackMinuteFact")]
        public Int32 BackMinuteFact
        {
            get { return _BackMinuteFact; }
            set { _BackMinuteFact = value; }
        }
						
        /// <summary>
        /// DeductMinute defaults to 0, and this class does not apply it to WorkMinute or
        /// CountHours.
        /// </summary>
        private Int32 _DeductMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeductMinute")]
        public Int32 DeductMinute
        {
            get { return _DeductMinute; }
            set { _DeductMinute = value; }
        }
						
        /// <summary>
        /// CountHours is a Decimal, so a fractional value such as 7.5 is held exactly. WorkMinute
        /// below holds whole minutes as an Int32, and this class does not keep the two in step.
        /// </summary>
        private Decimal _CountHours = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CountHours")]
        public Decimal CountHours
        {
            get { return _CountHours; }
            set { _CountHours = value; }
        }
						
        /// <summary>
        /// TotalHourFunc and OverTimeFunc are plain Int32 codes whose values get no meaning or
        /// range check in this class.
        /// </summary>
        private Int32 _TotalHourFunc;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TotalHourFunc")]
        public Int32 TotalHourFunc
        {
            get { return _TotalHourFunc; }
            set { _TotalHourFunc = value; }
        }
						
        private Boolean _OneCardNoAbsent = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OneCardNoAbsent")]
        public Boolean OneCardNoAbsent
        {
            get { return _OneCardNoAbsent; }
            set { _OneCardNoAbsent = value; }
        }
						
        private Int32 _OverTimeFunc;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OverTimeFunc")]
        public Int32 OverTimeFunc
        {
            get { return _OverTimeFunc; }
            set { _OverTimeFunc = value; }
        }
						
        /// <summary>
        /// ClassSubFlag and the ClassSub booleans that follow all default to false.
        /// </summary>
        private Boolean _ClassSubFlag = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubFlag")]
        public Boolean ClassSubFlag
        {
            get { return _ClassSubFlag; }
            set { _ClassSubFlag = value; }
        }
						
        private Boolean _ClassSubNoAbsent = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubNoAbsent")]
        public Boolean ClassSubNoAbsent
        {
            get { return _ClassSubNoAbsent; }
            set { _ClassSubNoAbsent = value; }
        }
						
        /// <summary>
        /// WorkMinute is explicitly 0 and OverTimeMinute has no initializer; both read 0 until
        /// assigned.
        /// </summary>
        private Int32 _WorkMinute = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "WorkMinute")]
        public Int32 WorkMinute
        {
            get { return _WorkMinute; }
            set { _WorkMinute = value; }
        }
						
        private Int32 _OverTimeMinute;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OverTimeMinute")]
        public Int32 OverTimeMinute
        {
            get { return _OverTimeMinute; }
            set { _OverTimeMinute = value; }
        }
						
        /// <summary>
        /// GotoWorkLastCard and OffDutyFirstCard have no initializers and start false, pairing one
        /// flag with each end of the shift.
        /// </summary>
        private Boolean _GotoWorkLastCard;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GotoWorkLastCard")]
        public Boolean GotoWorkLastCard
        {
            get { return _GotoWorkLastCard; }
            set { _GotoWorkLastCard = value; }
        }
						
        private Boolean _OffDutyFirstCard;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OffDutyFirstCard")]
        public Boolean OffDutyFirstCard
        {
            get { return _OffDutyFirstCard; }
            set { _OffDutyFirstCard = value; }
        }
						
        private Boolean _DayOff = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DayOff")]
        public Boolean DayOff
        {
            get { return _DayOff; }
            set { _DayOff = value; }
        }
						
        /// <summary>
        /// OvertimeNeedManual and OvertimeMinimum pair with ClassSubNeedManual and ClassSubMinimum
        /// below, one pair for overtime and one for the sub-class, and all four are false on a new
        /// instance.
        /// </summary>
        private Boolean _OvertimeNeedManual;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeNeedManual")]
        public Boolean OvertimeNeedManual
        {
            get { return _OvertimeNeedManual; }
            set { _OvertimeNeedManual = value; }
        }
						
        private Boolean _OvertimeMinimum = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OvertimeMinimum")]
        public Boolean OvertimeMinimum
        {
            get { return _OvertimeMinimum; }
            set { _OvertimeMinimum = value; }
        }
						
        private Boolean _ClassSubNeedManual = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubNeedManual")]
        public Boolean ClassSubNeedManual
        {
            get { return _ClassSubNeedManual; }
            set { _ClassSubNeedManual = value; }
        }
						
        private Boolean _ClassSubMinimum = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ClassSubMinimum")]
        public Boolean ClassSubMinimum
        {
            get { return _ClassSubMinimum; }
            set { _ClassSubMinimum = value; }
        }
    }
}
