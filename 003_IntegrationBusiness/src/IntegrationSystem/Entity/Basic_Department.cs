/*
 * Carries the columns of the Basic_Department table, named in BaseAttribute, as properties for
 * MADTL.ORM. The columns are an identifier, code, name and remark, In/Out DateTime pairs for each
 * weekday and for holidays, several integer settings, rounding flags, per-day Off and Break flags,
 * a parent department name and an order number. Each property is a virtual get/set pair over a
 * private field, with no validation or side effects, so a value reads back exactly as it was
 * assigned. Every property has a Field attribute whose FieldName equals the property name and
 * which sets UpdateFlag and AddFlag. The class enforces no rule that links one value to another.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
	//The object mapping table name.
	[BaseAttribute("Basic_Department")]
	public class Basic_Department
	{
		#region Constructors

		/// <summary>
		/// The parameterless constructor leaves every field at its language default: strings are
		/// null, DateTime fields are DateTime.MinValue, ints are 0 and bools are false. Callers
		/// must set each property they rely on.
		/// </summary>
		public Basic_Department()
		{
		}

		/// <summary>
		/// Sets only the identifier, and everything else keeps its default. For example, new
		/// Basic_Department(7) gives DeptID 7, DeptCode null, InMon DateTime.MinValue,
		/// TotalHourFunc 0 and IsDelete false.
		/// </summary>
		public Basic_Department(long dicid)
		{
            _deptID = dicid;
		}
	
		#endregion

		#region Members

       
		/// <summary>
		/// Backing field for DeptID, a 64-bit value, and the only field the second constructor
		/// fills.
		/// </summary>
		private long _deptID;

		/// <summary>
		/// 部门 ID
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="DeptID", PK=true)]
		public virtual long DeptID
		{
			get
			{
				return _deptID;
			}
			set
			{
                _deptID = value;
			}
		}
		
       
		/// <summary>
		/// The string fields here may be null, including right after construction. Setters store
		/// null or empty text unchanged, so code that formats or compares DeptCode must handle
		/// both.
		/// </summary>
		private string _deptCode;

		/// <summary>
		/// 部门编号
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="DeptCode", PK=true)]
		public virtual string DeptCode
		{
			get
			{
				return _deptCode;
			}
			set
			{
				_deptCode = value;
			}
		}
		
       
		/// <summary>
		/// FieldName is a string literal, so renaming this property in code leaves the mapped
		/// column name DeptName as it is. The literal must be edited separately to keep the two in
		/// step.
		/// </summary>
		private string _deptName;

		/// <summary>
		/// 部门名称
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="DeptName", PK=true)]
		public virtual string DeptName
		{
			get
			{
				return _deptName;
			}
			set
			{
				_deptName = value;
			}
		}
		
       
		private string _director;

		/// <summary>
		/// 负责人
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="Director", PK=true)]
		public virtual string Director
		{
			get
			{
				return _director;
			}
			set
			{
				_director = value;
			}
		}
		
       
		private string _remark;

		/// <summary>
		/// 备注
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="Remark", PK=true)]
		public virtual string Remark
		{
			get
			{
				return _remark;
			}
			set
			{
				_remark = value;
			}
		}
		
       
		/// <summary>
		/// Defaults to false, so a newly built object has IsDelete false until the setter is
		/// called.
		/// </summary>
		private bool _isDelete;

		/// <summary>
		/// 是否已删除
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="IsDelete", PK=true)]
		public virtual bool IsDelete
		{
			get
			{
				return _isDelete;
			}
			set
			{
				_isDelete = value;
			}
		}
		
       
		/// <summary>
		/// This is the first of seven weekday In/Out pairs, Mon through Sun, plus one holiday pair.
		/// Each is a full DateTime, so the date part is stored along with the time of day. An unset
		/// value is DateTime.MinValue, 0001-01-01 00:00:00.
		/// </summary>
		private DateTime _inMon;

		/// <summary>
		/// 周一上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InMon", PK=true)]
		public virtual DateTime InMon
		{
			get
			{
				return _inMon;
			}
			set
			{
				_inMon = value;
			}
		}
		
       
		/// <summary>
		/// Nothing ties OutMon to InMon: an Out value earlier than its In value is accepted as
		/// given, and the same holds for every other pair.
		/// </summary>
		private DateTime _outMon;

		/// <summary>
		/// 周一下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutMon", PK=true)]
		public virtual DateTime OutMon
		{
			get
			{
				return _outMon;
			}
			set
			{
				_outMon = value;
			}
		}
		
       
		private DateTime _inTue;

		/// <summary>
		/// 周二上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InTue", PK=true)]
		public virtual DateTime InTue
		{
			get
			{
				return _inTue;
			}
			set
			{
				_inTue = value;
			}
		}
		
       
		private DateTime _outTue;

		/// <summary>
		/// 周二下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutTue", PK=true)]
		public virtual DateTime OutTue
		{
			get
			{
				return _outTue;
			}
			set
			{
				_outTue = value;
			}
		}
		
       
		private DateTime _inWed;

		/// <summary>
		/// 周三上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InWed", PK=true)]
		public virtual DateTime InWed
		{
			get
			{
				return _inWed;
			}
			set
			{
				_inWed = value;
			}
		}
		
       
		private DateTime _outWed;

		/// <summary>
		/// 周三下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutWed", PK=true)]
		public virtual DateTime OutWed
		{
			get
			{
				return _outWed;
			}
			set
			{
				_outWed = value;
			}
		}
		
       
		private DateTime _inThu;

		/// <summary>
		/// 周四上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InThu", PK=true)]
		public virtual DateTime InThu
		{
			get
			{
				return _inThu;
			}
			set
			{
				_inThu = value;
			}
		}
		
       
		private DateTime _outThu;

		/// <summary>
		/// 周四下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutThu", PK=true)]
		public virtual DateTime OutThu
		{
			get
			{
				return _outThu;
			}
			set
			{
				_outThu = value;
			}
		}
		
       
		private DateTime _inFri;

		/// <summary>
		/// 周五上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InFri", PK=true)]
		public virtual DateTime InFri
		{
			get
			{
				return _inFri;
			}
			set
			{
				_inFri = value;
			}
		}
		
       
		private DateTime _outFri;

		/// <summary>
		/// 周五下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutFri", PK=true)]
		public virtual DateTime OutFri
		{
			get
			{
				return _outFri;
			}
			set
			{
				_outFri = value;
			}
		}
		
       
		private DateTime _inSat;

		/// <summary>
		/// 周六上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InSat", PK=true)]
		public virtual DateTime InSat
		{
			get
			{
				return _inSat;
			}
			set
			{
				_inSat = value;
			}
		}
		
       
		private DateTime _outSat;

		/// <summary>
		/// 周六下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutSat", PK=true)]
		public virtual DateTime OutSat
		{
			get
			{
				return _outSat;
			}
			set
			{
				_outSat = value;
			}
		}
		
       
		private DateTime _inSun;

		/// <summary>
		/// 周日上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InSun", PK=true)]
		public virtual DateTime InSun
		{
			get
			{
				return _inSun;
			}
			set
			{
				_inSun = value;
			}
		}
		
       
		private DateTime _outSun;

		/// <summary>
		/// 周日下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutSun", PK=true)]
		public virtual DateTime OutSun
		{
			get
			{
				return _outSun;
			}
			set
			{
				_outSun = value;
			}
		}
		
       
		/// <summary>
		/// The holiday pair follows the same pattern as the weekday pairs and is stored in its own
		/// columns. No setter copies weekday values into it.
		/// </summary>
		private DateTime _inHol;

		/// <summary>
		/// 节假日上班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InHol", PK=true)]
		public virtual DateTime InHol
		{
			get
			{
				return _inHol;
			}
			set
			{
				_inHol = value;
			}
		}
		
       
		private DateTime _outHol;

		/// <summary>
		/// 节假日下班时间
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutHol", PK=true)]
		public virtual DateTime OutHol
		{
			get
			{
				return _outHol;
			}
			set
			{
				_outHol = value;
			}
		}
		
       
		/// <summary>
		/// A plain int with no range check: zero and negative values are stored as given, and the
		/// default is 0.
		/// </summary>
		private int _totalHourFunc;

		/// <summary>
		/// 总工时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="TotalHourFunc", PK=true)]
		public virtual int TotalHourFunc
		{
			get
			{
				return _totalHourFunc;
			}
			set
			{
				_totalHourFunc = value;
			}
		}
		
       
		/// <summary>
		/// The class defines no unit or bound for CutOff. It is stored and returned unchanged.
		/// </summary>
		private int _cutOff;

		/// <summary>
		/// 偏移依据
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="CutOff", PK=true)]
		public virtual int CutOff
		{
			get
			{
				return _cutOff;
			}
			set
			{
				_cutOff = value;
			}
		}
		
       
		/// <summary>
		/// OverTime and OverTimeFunc are two independent ints. Setting one never changes the other,
		/// and both default to 0.
		/// </summary>
		private int _overTime;

		/// <summary>
		/// 加班判定工时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OverTime", PK=true)]
		public virtual int OverTime
		{
			get
			{
				return _overTime;
			}
			set
			{
				_overTime = value;
			}
		}
		
       
		private int _overTimeFunc;

		/// <summary>
		/// 加班可兑工时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OverTimeFunc", PK=true)]
		public virtual int OverTimeFunc
		{
			get
			{
				return _overTimeFunc;
			}
			set
			{
				_overTimeFunc = value;
			}
		}
		
       
		/// <summary>
		/// InSatS and OutSatS are a pair separate from InSat and OutSat, mapped to their own
		/// columns, so changing one pair leaves the other untouched.
		/// </summary>
		private DateTime _inSatS;

		/// <summary>
		/// 加班再判定时点
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="InSatS", PK=true)]
		public virtual DateTime InSatS
		{
			get
			{
				return _inSatS;
			}
			set
			{
				_inSatS = value;
			}
		}
		
       
		private DateTime _outSatS;

		/// <summary>
		/// 加班再判定开始
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OutSatS", PK=true)]
		public virtual DateTime OutSatS
		{
			get
			{
				return _outSatS;
			}
			set
			{
				_outSatS = value;
			}
		}
		
       
		/// <summary>
		/// LateAllow defaults to 0, and the class sets no unit or limit for it.
		/// </summary>
		private int _lateAllow;

		/// <summary>
		/// 迟到范围
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="LateAllow", PK=true)]
		public virtual int LateAllow
		{
			get
			{
				return _lateAllow;
			}
			set
			{
				_lateAllow = value;
			}
		}
		
       
		/// <summary>
		/// EarlyAllow is set independently of LateAllow, so the two can hold different values.
		/// </summary>
		private int _earlyAllow;

		/// <summary>
		/// 早退范围
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="EarlyAllow", PK=true)]
		public virtual int EarlyAllow
		{
			get
			{
				return _earlyAllow;
			}
			set
			{
				_earlyAllow = value;
			}
		}
		
       
		/// <summary>
		/// LateRound and EarlyRound are separate bools that both default to false, so either can be
		/// on while the other is off.
		/// </summary>
		private bool _lateRound;

		/// <summary>
		/// 迟到以进位单位进位
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="LateRound", PK=true)]
		public virtual bool LateRound
		{
			get
			{
				return _lateRound;
			}
			set
			{
				_lateRound = value;
			}
		}
		
       
		private bool _earlyRound;

		/// <summary>
		/// 早退以进位单位进位
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="EarlyRound", PK=true)]
		public virtual bool EarlyRound
		{
			get
			{
				return _earlyRound;
			}
			set
			{
				_earlyRound = value;
			}
		}
		
       
		/// <summary>
		/// This is the first of seven Off flags, one per weekday from Mon to Sun. Unlike the In/Out
		/// pairs, there is no holiday entry.
		/// </summary>
		private bool _monOff;

		/// <summary>
		/// 周一可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="MonOff", PK=true)]
		public virtual bool MonOff
		{
			get
			{
				return _monOff;
			}
			set
			{
				_monOff = value;
			}
		}
		
       
		private bool _tueOff;

		/// <summary>
		/// 周二可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="TueOff", PK=true)]
		public virtual bool TueOff
		{
			get
			{
				return _tueOff;
			}
			set
			{
				_tueOff = value;
			}
		}
		
       
		private bool _wedOff;

		/// <summary>
		/// 周三可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="WedOff", PK=true)]
		public virtual bool WedOff
		{
			get
			{
				return _wedOff;
			}
			set
			{
				_wedOff = value;
			}
		}
		
       
		private bool _thuOff;

		/// <summary>
		/// 周四可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="ThuOff", PK=true)]
		public virtual bool ThuOff
		{
			get
			{
				return _thuOff;
			}
			set
			{
				_thuOff = value;
			}
		}
		
       
		private bool _friOff;

		/// <summary>
		/// 周五可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="FriOff", PK=true)]
		public virtual bool FriOff
		{
			get
			{
				return _friOff;
			}
			set
			{
				_friOff = value;
			}
		}
		
       
		private bool _satOff;

		/// <summary>
		/// 周六可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="SatOff", PK=true)]
		public virtual bool SatOff
		{
			get
			{
				return _satOff;
			}
			set
			{
				_satOff = value;
			}
		}
		
       
		private bool _sunOff;

		/// <summary>
		/// 周日可放假
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="SunOff", PK=true)]
		public virtual bool SunOff
		{
			get
			{
				return _sunOff;
			}
			set
			{
				_sunOff = value;
			}
		}
		
       
		/// <summary>
		/// The Break flags repeat the Off layout: one bool per weekday, no holiday entry, and all
		/// seven default to false.
		/// </summary>
		private bool _monBreak;

		/// <summary>
		/// 周一可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="MonBreak", PK=true)]
		public virtual bool MonBreak
		{
			get
			{
				return _monBreak;
			}
			set
			{
				_monBreak = value;
			}
		}
		
       
		private bool _tueBreak;

		/// <summary>
		/// 周二可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="TueBreak", PK=true)]
		public virtual bool TueBreak
		{
			get
			{
				return _tueBreak;
			}
			set
			{
				_tueBreak = value;
			}
		}
		
       
		private bool _wedBreak;

		/// <summary>
		/// 周三可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="WedBreak", PK=true)]
		public virtual bool WedBreak
		{
			get
			{
				return _wedBreak;
			}
			set
			{
				_wedBreak = value;
			}
		}
		
       
		private bool _thuBreak;

		/// <summary>
		/// 周四可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="ThuBreak", PK=true)]
		public virtual bool ThuBreak
		{
			get
			{
				return _thuBreak;
			}
			set
			{
				_thuBreak = value;
			}
		}
		
       
		private bool _friBreak;

		/// <summary>
		/// 周五可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="FriBreak", PK=true)]
		public virtual bool FriBreak
		{
			get
			{
				return _friBreak;
			}
			set
			{
				_friBreak = value;
			}
		}
		
       
		private bool _satBreak;

		/// <summary>
		/// 周六可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="SatBreak", PK=true)]
		public virtual bool SatBreak
		{
			get
			{
				return _satBreak;
			}
			set
			{
				_satBreak = value;
			}
		}
		
       
		private bool _sunBreak;

		/// <summary>
		/// 周日可停一小时
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="SunBreak", PK=true)]
		public virtual bool SunBreak
		{
			get
			{
				return _sunBreak;
			}
			set
			{
				_sunBreak = value;
			}
		}
		
       
		/// <summary>
		/// The parent is referenced by name text rather than by a DeptID value, and it defaults to
		/// null.
		/// </summary>
		private string _parentDeptName;

		/// <summary>
		/// 父组
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="ParentDeptName", PK=true)]
		public virtual string ParentDeptName
		{
			get
			{
				return _parentDeptName;
			}
			set
			{
				_parentDeptName = value;
			}
		}
		
       
		/// <summary>
		/// Defaults to 0, so every object that is never given an order shares the value 0.
		/// </summary>
		private int _orderID;

		/// <summary>
		/// 排序号
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="OrderID", PK=true)]
		public virtual int OrderID
		{
			get
			{
				return _orderID;
			}
			set
			{
				_orderID = value;
			}
		}
		
		#endregion
	}
}
