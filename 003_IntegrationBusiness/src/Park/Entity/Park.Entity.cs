/*
 * Declares plain data holders for the Park records, one class per name given to its
 * MADTL.ORM.BaseAttribute: controllers, department security groups, dots, DVRs, event codes, event
 * hints, hint-linked actions, and cash records with their detail lines. Each class is a set of
 * private fields behind get/set properties that store and return values unchanged, with no
 * validation, events or cross-field checks. No class references another. Shared keys such as
 * LineID, DeviceID, DotID and HintID are plain ints, so any matching between records happens in
 * code that reads them. Every class is marked [Serializable], so binary serialization captures all
 * private fields, byte arrays included.
 */
using System;
namespace Integration.Business.Park.Entity
{
    #region InfoPark_Controllers
    /// <summary>
    /// 模型区域控制器信息表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_Controllers")]
    public class InfoPark_Controllers
    {
        /// <summary>
        /// Empty body: the field initializers below run before it. A new instance therefore starts
        /// with Model = "", Connected = false and CommState = 0. Fields without an initializer keep
        /// CLR defaults: null for strings and arrays, 0 for ints, DateTime.MinValue for dates.
        /// </summary>
        public InfoPark_Controllers()
        { }
        #region Model
		/// <summary>
		/// LineID, DeviceID and AddressID have no initializer, so they read 0 until assigned, the
		/// same as the explicitly zeroed ints further down.
		/// </summary>
		private int _lineid;
		private int _deviceid;
		private string _devicename;
		private int _addressid;
		/// <summary>
		/// Model starts as "" while DeviceName and Version start as null. Code that compares or
		/// concatenates these strings cannot assume they share the same empty value on a fresh
		/// instance.
		/// </summary>
		private string _model="";
		private string _version;
		private bool _connected=false;
		private int _commstate=0;
		/// <summary>
		/// Every byte[] field is null until assigned. The properties store and return the same
		/// array instance, never a copy. Changing bytes in an array read from ParkCFG, for example,
		/// changes this object's content. Changing a source array after assigning it does the same.
		/// </summary>
		private byte[] _parkcfg;
		private byte[] _parkatg;
		private byte[] _cardlevel;
		private byte[] _eventdriver;
		private byte[] _tempzone;
		private byte[] _spczone;
		private byte[] _dotlink;
		private byte[] _wiegandformat;
		private byte[] _saveeventsflag;
		private byte[] _ledcontrol;
		private byte[] _summerwinter;
		/// <summary>
		/// These ints are explicitly set to 0, which matches the CLR default. LEDString has no
		/// initializer and stays null.
		/// </summary>
		private int _ledtype=0;
		private string _ledstring;
		private int _tempdatesfrom=0;
		private int _specialdatesyear=0;
		private int _vcardid=0;
		private int _videoport=0;
		private byte[] _video;
		/// <summary>
		/// No initializer, so connectedtime reads DateTime.MinValue until set. Nothing in this
		/// class ties it to Connected, so Connected can be true while this is still MinValue.
		/// </summary>
		private DateTime _connectedtime;
        public int LineID
        {
            set { _lineid = value; }
            get { return _lineid; }
        }
        public int DeviceID
        {
            set { _deviceid = value; }
            get { return _deviceid; }
        }
        public string DeviceName
        {
            set { _devicename = value; }
            get { return _devicename; }
        }
        public int AddressID
        {
            set { _addressid = value; }
            get { return _addressid; }
        }
        public string Model
        {
            set { _model = value; }
            get { return _model; }
        }
        public string Version
        {
            set { _version = value; }
            get { return _version; }
        }
        public bool Connected
        {
            set { _connected = value; }
            get { return _connected; }
        }
        public int CommState
        {
            set { _commstate = value; }
            get { return _commstate; }
        }
        public byte[] ParkCFG
        {
            set { _parkcfg = value; }
            get { return _parkcfg; }
        }
        public byte[] ParkATG
        {
            set { _parkatg = value; }
            get { return _parkatg; }
        }
        public byte[] CardLevel
        {
            set { _cardlevel = value; }
            get { return _cardlevel; }
        }
        public byte[] EventDriver
        {
            set { _eventdriver = value; }
            get { return _eventdriver; }
        }
        public byte[] TempZone
        {
            set { _tempzone = value; }
            get { return _tempzone; }
        }
        public byte[] SpcZone
        {
            set { _spczone = value; }
            get { return _spczone; }
        }
        public byte[] DotLink
        {
            set { _dotlink = value; }
            get { return _dotlink; }
        }
        public byte[] WiegandFormat
        {
            set { _wiegandformat = value; }
            get { return _wiegandformat; }
        }
        public byte[] SaveEventsFlag
        {
            set { _saveeventsflag = value; }
            get { return _saveeventsflag; }
        }
        public byte[] LEDControl
        {
            set { _ledcontrol = value; }
            get { return _ledcontrol; }
        }
        public byte[] SummerWinter
        {
            set { _summerwinter = value; }
            get { return _summerwinter; }
        }
        public int LEDType
        {
            set { _ledtype = value; }
            get { return _ledtype; }
        }
        public string LEDString
        {
            set { _ledstring = value; }
            get { return _ledstring; }
        }
        public int TempDatesFrom
        {
            set { _tempdatesfrom = value; }
            get { return _tempdatesfrom; }
        }
        public int SpecialDatesYear
        {
            set { _specialdatesyear = value; }
            get { return _specialdatesyear; }
        }
        /// <summary>
        /// vcardid, videoport and connectedtime keep lowercase names. Name lookups that are
        /// case-sensitive, such as the default Type.GetProperty, must use this exact casing.
        /// </summary>
        public int vcardid
        {
            set { _vcardid = value; }
            get { return _vcardid; }
        }
        public int videoport
        {
            set { _videoport = value; }
            get { return _videoport; }
        }
        /// <summary>
        /// Video follows the same reference rule as the other byte[] properties: the getter returns
        /// the stored array itself.
        /// </summary>
        public byte[] Video
        {
            set { _video = value; }
            get { return _video; }
        }
        public DateTime connectedtime
        {
            set { _connectedtime = value; }
            get { return _connectedtime; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_DepartmentSecurityGroup
    /// <summary>
    /// 模型部门授权信息表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_DepartmentSecurityGroup")]
    public class InfoPark_DepartmentSecurityGroup
    {
        /// <summary>
        /// Empty body; both ids start at 0.
        /// </summary>
        public InfoPark_DepartmentSecurityGroup()
        { }
        #region Model
		/// <summary>
		/// The class does not override Equals or GetHashCode, so equality is by reference. Two
		/// instances with the same DeptID and SecurityGroupID are still distinct in a HashSet or a
		/// List.Contains check. The same holds for every class here.
		/// </summary>
		private int _deptid;
		private int _securitygroupid;
        public int DeptID
        {
            set { _deptid = value; }
            get { return _deptid; }
        }
        public int SecurityGroupID
        {
            set { _securitygroupid = value; }
            get { return _securitygroupid; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_Dots
    /// <summary>
    /// 模型门会话表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_Dots")]
    public class InfoPark_Dots
    {
        /// <summary>
        /// Empty body; the initializers below give a fresh dot zero ids, an empty name and all
        /// flags false.
        /// </summary>
        public InfoPark_Dots()
        { }
        #region Model
		/// <summary>
		/// All ints here are explicitly 0 and DotName is "" rather than null. String reads on a
		/// fresh instance therefore do not need a null check for this field.
		/// </summary>
		private int _lineid=0;
		private int _deviceid=0;
		private int _dotid=0;
		private string _dotname="";
		private int _dottype=0;
		private int _dotst=0;
		private bool _sthand=false;
		private bool _dotin=false;
		private bool _stalarm=false;
		/// <summary>
		/// No initializer, so sttime is DateTime.MinValue until assigned.
		/// </summary>
		private DateTime _sttime;
        public int LineID
        {
            set { _lineid = value; }
            get { return _lineid; }
        }
        public int DeviceID
        {
            set { _deviceid = value; }
            get { return _deviceid; }
        }
        public int DotID
        {
            set { _dotid = value; }
            get { return _dotid; }
        }
        public string DotName
        {
            set { _dotname = value; }
            get { return _dotname; }
        }
        /// <summary>
        /// dottype through sttime use lowercase names, unlike LineID, DeviceID, DotID and DotName.
        /// Any case-sensitive name mapping must match each casing.
        /// </summary>
        public int dottype
        {
            set { _dottype = value; }
            get { return _dottype; }
        }
        public int dotst
        {
            set { _dotst = value; }
            get { return _dotst; }
        }
        public bool sthand
        {
            set { _sthand = value; }
            get { return _sthand; }
        }
        public bool dotin
        {
            set { _dotin = value; }
            get { return _dotin; }
        }
        public bool stalarm
        {
            set { _stalarm = value; }
            get { return _stalarm; }
        }
        public DateTime sttime
        {
            set { _sttime = value; }
            get { return _sttime; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_DVRs
    /// <summary>
    /// 模型DVR数据表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_DVRs")]
    public class InfoPark_DVRs
    {
        /// <summary>
        /// Empty body; the defaults come from the field initializers below.
        /// </summary>
        public InfoPark_DVRs()
        { }
        #region Model
		/// <summary>
		/// DVRID and AddressID have no initializer and read 0. DVRName, LocalName, IPAddress,
		/// UserName, UserPassword and SerialNo read null until set.
		/// </summary>
		private int _dvrid;
		private string _dvrname;
		private string _localname;
		private int _addressid;
		/// <summary>
		/// IPAddress is an unparsed string. Port is an int with no range check, so values outside
		/// 0–65535, including negatives, are stored as given.
		/// </summary>
		private string _ipaddress;
		private int _port=0;
		private string _username;
		private string _userpassword;
		private string _serialno;
		/// <summary>
		/// DVRType, ChanNum and StartChan are explicitly 0. Nothing here checks them against each
		/// other.
		/// </summary>
		private int _dvrtype=0;
		private int _channum=0;
		private int _startchan=0;
		/// <summary>
		/// Connected and Shared start false.
		/// </summary>
		private bool _connected=false;
		private bool _shared=false;
        public int DVRID
        {
            set { _dvrid = value; }
            get { return _dvrid; }
        }
        public string DVRName
        {
            set { _dvrname = value; }
            get { return _dvrname; }
        }
        public string LocalName
        {
            set { _localname = value; }
            get { return _localname; }
        }
        public int AddressID
        {
            set { _addressid = value; }
            get { return _addressid; }
        }
        public string IPAddress
        {
            set { _ipaddress = value; }
            get { return _ipaddress; }
        }
        public int Port
        {
            set { _port = value; }
            get { return _port; }
        }
        public string UserName
        {
            set { _username = value; }
            get { return _username; }
        }
        public string UserPassword
        {
            set { _userpassword = value; }
            get { return _userpassword; }
        }
        public string SerialNo
        {
            set { _serialno = value; }
            get { return _serialno; }
        }
        public int DVRType
        {
            set { _dvrtype = value; }
            get { return _dvrtype; }
        }
        public int ChanNum
        {
            set { _channum = value; }
            get { return _channum; }
        }
        public int StartChan
        {
            set { _startchan = value; }
            get { return _startchan; }
        }
        public bool Connected
        {
            set { _connected = value; }
            get { return _connected; }
        }
        public bool Shared
        {
            set { _shared = value; }
            get { return _shared; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_EventCode
    /// <summary>
    /// 模型事件类型表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_EventCode")]
    public class InfoPark_EventCode
    {
        /// <summary>
        /// Empty body; EVSaved comes out true and the English and Simplified Chinese names come out
        /// "", all from the initializers below.
        /// </summary>
        public InfoPark_EventCode()
        { }
        #region Model
		/// <summary>
		/// The three ints are explicitly 0.
		/// </summary>
		private int _evcode=0;
		private int _evtype=0;
		private int _evhandle=0;
		/// <summary>
		/// EVSaved is the only bool field in this file that starts true. Every other bool field
		/// starts false.
		/// </summary>
		private bool _evsaved=true;
		/// <summary>
		/// EVENGName and EVCHSName start as "", while the fifteen other name fields, from EVCHTName
		/// through EVINDName, start as null. A fallback that tests for null fires only for those
		/// fifteen, not for the first two.
		/// </summary>
		private string _evengname="";
		private string _evchsname="";
		private string _evchtname;
		private string _evfrename;
		private string _evgrename;
		private string _evhebname;
		private string _evhunname;
		private string _evitaname;
		private string _evnobname;
		private string _evrusname;
		private string _evspaname;
		private string _evturname;
		private string _evporname;
		private string _evpolname;
		private string _evselname;
		private string _evlatname;
		private string _evindname;
        public int EVCode
        {
            set { _evcode = value; }
            get { return _evcode; }
        }
        public int EVType
        {
            set { _evtype = value; }
            get { return _evtype; }
        }
        public int EVHandle
        {
            set { _evhandle = value; }
            get { return _evhandle; }
        }
        public bool EVSaved
        {
            set { _evsaved = value; }
            get { return _evsaved; }
        }
        public string EVENGName
        {
            set { _evengname = value; }
            get { return _evengname; }
        }
        public string EVCHSName
        {
            set { _evchsname = value; }
            get { return _evchsname; }
        }
        public string EVCHTName
        {
            set { _evchtname = value; }
            get { return _evchtname; }
        }
        public string EVFREName
        {
            set { _evfrename = value; }
            get { return _evfrename; }
        }
        public string EVGREName
        {
            set { _evgrename = value; }
            get { return _evgrename; }
        }
        public string EVHEBName
        {
            set { _evhebname = value; }
            get { return _evhebname; }
        }
        public string EVHUNName
        {
            set { _evhunname = value; }
            get { return _evhunname; }
        }
        public string EVITAName
        {
            set { _evitaname = value; }
            get { return _evitaname; }
        }
        public string EVNOBName
        {
            set { _evnobname = value; }
            get { return _evnobname; }
        }
        public string EVRUSName
        {
            set { _evrusname = value; }
            get { return _evrusname; }
        }
        public string EVSPAName
        {
            set { _evspaname = value; }
            get { return _evspaname; }
        }
        public string EVTURName
        {
            set { _evturname = value; }
            get { return _evturname; }
        }
        public string EVPORName
        {
            set { _evporname = value; }
            get { return _evporname; }
        }
        public string EVPOLName
        {
            set { _evpolname = value; }
            get { return _evpolname; }
        }
        public string EVSELName
        {
            set { _evselname = value; }
            get { return _evselname; }
        }
        public string EVLATName
        {
            set { _evlatname = value; }
            get { return _evlatname; }
        }
        public string EVINDName
        {
            set { _evindname = value; }
            get { return _evindname; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_EventHints
    /// <summary>
    /// 模型事件提示表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_EventHints")]
    public class InfoPark_EventHints
    {
        /// <summary>
        /// Empty body; the many initializers below set the starting colors, port and flags.
        /// </summary>
        public InfoPark_EventHints()
        { }
        #region Model
		/// <summary>
		/// HintID, HintName and Evcode have no initializer: 0, null and 0 on a new instance.
		/// </summary>
		private int _hintid;
		private string _hintname;
		private int _evcode;
		private int _lineid=0;
		private int _deviceid=0;
		private int _dotid=0;
		/// <summary>
		/// The start and end card are each held as four independent strings, all null by default.
		/// Nothing here checks that the four forms agree or that the start lies before the end.
		/// </summary>
		private string _startcardzn;
		private string _startcardid;
		private string _startcardno;
		private string _startcardhex;
		private string _endcardzn;
		private string _endcardid;
		private string _endcardno;
		private string _endcardhex;
		/// <summary>
		/// All four DateTime fields have no initializer and read DateTime.MinValue until set. Date
		/// and time are separate full DateTime values, and no check relates StartDate to EndDate or
		/// StartTime to EndTime.
		/// </summary>
		private DateTime _startdate;
		private DateTime _enddate;
		private DateTime _starttime;
		private DateTime _endtime;
		/// <summary>
		/// 16777215 is 0xFFFFFF, all 24 low bits set. DefaultBKColor, AcknowledgeBKColor and
		/// NormalBKColor use the same default. The three font colors start at 0.
		/// </summary>
		private int _color=16777215;
		private string _soundfile;
		/// <summary>
		/// msgboxpos and msgboxicon are explicitly 0.
		/// </summary>
		private int _msgboxpos=0;
		private int _msgboxicon=0;
		/// <summary>
		/// MapPopup, KeepArming, Acknowledge and Description all start false.
		/// </summary>
		private bool _mappopup=false;
		private bool _keeparming=false;
		private bool _acknowledge=false;
		private bool _description=false;
		private int _defaultfontcolor=0;
		private int _defaultbkcolor=16777215;
		private int _acknowledgefontcolor=0;
		private int _acknowledgebkcolor=16777215;
		private int _normalfontcolor=0;
		private int _normalbkcolor=16777215;
		/// <summary>
		/// SendEmail starts false. Priority has no initializer and reads 0, and the address, title
		/// and content strings read null until set.
		/// </summary>
		private bool _sendemail=false;
		private int _priority;
		private string _toaddress;
		private string _ccaddress;
		private string _bccaddress;
		private string _emailtitle;
		private string _emailcontent;
		/// <summary>
		/// The SMS, printer and event outputs each pair a false flag with a null text field.
		/// Enabling a flag does not fill the matching text.
		/// </summary>
		private bool _sendsms=false;
		private string _phonenumber;
		private string _smscontent;
		private bool _sendprinter=false;
		private string _printcontent;
		private bool _sendevent=false;
		private string _eventservername;
		/// <summary>
		/// 12201 is the only non-zero port default in this file. InfoPark_DVRs.Port starts at 0.
		/// </summary>
		private int _eventserverport=12201;
		/// <summary>
		/// EventClientType and EventEncoding are plain ints with explicit 0 defaults and no range
		/// checks.
		/// </summary>
		private int _eventclienttype=0;
		private string _eventcontent;
		private int _eventencoding=0;
        public int HintID
        {
            set { _hintid = value; }
            get { return _hintid; }
        }
        public string HintName
        {
            set { _hintname = value; }
            get { return _hintname; }
        }
        /// <summary>
        /// Named Evcode here but EVCode in InfoPark_EventCode. Case-sensitive name mapping between
        /// the two classes needs both spellings.
        /// </summary>
        public int Evcode
        {
            set { _evcode = value; }
            get { return _evcode; }
        }
        public int LineID
        {
            set { _lineid = value; }
            get { return _lineid; }
        }
        public int DeviceID
        {
            set { _deviceid = value; }
            get { return _deviceid; }
        }
        public int DotID
        {
            set { _dotid = value; }
            get { return _dotid; }
        }
        public string StartCardZN
        {
            set { _startcardzn = value; }
            get { return _startcardzn; }
        }
        public string StartCardID
        {
            set { _startcardid = value; }
            get { return _startcardid; }
        }
        public string StartCardNo
        {
            set { _startcardno = value; }
            get { return _startcardno; }
        }
        public string StartCardHEX
        {
            set { _startcardhex = value; }
            get { return _startcardhex; }
        }
        public string EndCardZN
        {
            set { _endcardzn = value; }
            get { return _endcardzn; }
        }
        public string EndCardID
        {
            set { _endcardid = value; }
            get { return _endcardid; }
        }
        public string EndCardNo
        {
            set { _endcardno = value; }
            get { return _endcardno; }
        }
        public string EndCardHEX
        {
            set { _endcardhex = value; }
            get { return _endcardhex; }
        }
        public DateTime StartDate
        {
            set { _startdate = value; }
            get { return _startdate; }
        }
        public DateTime EndDate
        {
            set { _enddate = value; }
            get { return _enddate; }
        }
        public DateTime StartTime
        {
            set { _starttime = value; }
            get { return _starttime; }
        }
        public DateTime EndTime
        {
            set { _endtime = value; }
            get { return _endtime; }
        }
        public int Color
        {
            set { _color = value; }
            get { return _color; }
        }
        public string SoundFile
        {
            set { _soundfile = value; }
            get { return _soundfile; }
        }
        /// <summary>
        /// msgboxpos and msgboxicon use lowercase names, unlike the PascalCase properties around
        /// them.
        /// </summary>
        public int msgboxpos
        {
            set { _msgboxpos = value; }
            get { return _msgboxpos; }
        }
        public int msgboxicon
        {
            set { _msgboxicon = value; }
            get { return _msgboxicon; }
        }
        public bool MapPopup
        {
            set { _mappopup = value; }
            get { return _mappopup; }
        }
        public bool KeepArming
        {
            set { _keeparming = value; }
            get { return _keeparming; }
        }
        public bool Acknowledge
        {
            set { _acknowledge = value; }
            get { return _acknowledge; }
        }
        public bool Description
        {
            set { _description = value; }
            get { return _description; }
        }
        public int DefaultFontColor
        {
            set { _defaultfontcolor = value; }
            get { return _defaultfontcolor; }
        }
        public int DefaultBKColor
        {
            set { _defaultbkcolor = value; }
            get { return _defaultbkcolor; }
        }
        public int AcknowledgeFontColor
        {
            set { _acknowledgefontcolor = value; }
            get { return _acknowledgefontcolor; }
        }
        public int AcknowledgeBKColor
        {
            set { _acknowledgebkcolor = value; }
            get { return _acknowledgebkcolor; }
        }
        public int NormalFontColor
        {
            set { _normalfontcolor = value; }
            get { return _normalfontcolor; }
        }
        public int NormalBKColor
        {
            set { _normalbkcolor = value; }
            get { return _normalbkcolor; }
        }
        public bool SendEmail
        {
            set { _sendemail = value; }
            get { return _sendemail; }
        }
        public int Priority
        {
            set { _priority = value; }
            get { return _priority; }
        }
        public string ToAddress
        {
            set { _toaddress = value; }
            get { return _toaddress; }
        }
        public string CCAddress
        {
            set { _ccaddress = value; }
            get { return _ccaddress; }
        }
        public string BCCAddress
        {
            set { _bccaddress = value; }
            get { return _bccaddress; }
        }
        public string EmailTitle
        {
            set { _emailtitle = value; }
            get { return _emailtitle; }
        }
        public string EmailContent
        {
            set { _emailcontent = value; }
            get { return _emailcontent; }
        }
        public bool SendSMS
        {
            set { _sendsms = value; }
            get { return _sendsms; }
        }
        public string PhoneNumber
        {
            set { _phonenumber = value; }
            get { return _phonenumber; }
        }
        public string SMSContent
        {
            set { _smscontent = value; }
            get { return _smscontent; }
        }
        public bool SendPrinter
        {
            set { _sendprinter = value; }
            get { return _sendprinter; }
        }
        public string PrintContent
        {
            set { _printcontent = value; }
            get { return _printcontent; }
        }
        public bool SendEvent
        {
            set { _sendevent = value; }
            get { return _sendevent; }
        }
        public string EventServerName
        {
            set { _eventservername = value; }
            get { return _eventservername; }
        }
        public int EventServerPort
        {
            set { _eventserverport = value; }
            get { return _eventserverport; }
        }
        public int EventClientType
        {
            set { _eventclienttype = value; }
            get { return _eventclienttype; }
        }
        public string EventContent
        {
            set { _eventcontent = value; }
            get { return _eventcontent; }
        }
        public int EventEncoding
        {
            set { _eventencoding = value; }
            get { return _eventencoding; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_EventHintsOutputPark
    /// <summary>
    /// 模型事件提示门会关联动作
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_EventHintsOutputPark")]
    public class InfoPark_EventHintsOutputPark
    {
        /// <summary>
        /// Empty body; with the initializers below, a fresh instance is all zeros.
        /// </summary>
        public InfoPark_EventHintsOutputPark()
        { }
        #region Model
		/// <summary>
		/// HintID and ActionID have no initializer, and LineID, DeviceID and DotID are explicitly
		/// 0. All five ints therefore read 0 on a new instance.
		/// </summary>
		private int _hintid;
		private int _lineid=0;
		private int _deviceid=0;
		private int _dotid=0;
		private int _actionid;
        public int HintID
        {
            set { _hintid = value; }
            get { return _hintid; }
        }
        public int LineID
        {
            set { _lineid = value; }
            get { return _lineid; }
        }
        public int DeviceID
        {
            set { _deviceid = value; }
            get { return _deviceid; }
        }
        public int DotID
        {
            set { _dotid = value; }
            get { return _dotid; }
        }
        public int ActionID
        {
            set { _actionid = value; }
            get { return _actionid; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_Fcash
    /// <summary>
    /// 模型区域充值流水表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_Fcash")]
    public class InfoPark_Fcash
    {
        /// <summary>
        /// Empty body, but the field initializers call DateTime.Now for each new object. Two
        /// instances created at different moments get different EVTime, buydatefrom and buydateto
        /// values.
        /// </summary>
        public InfoPark_Fcash()
        { }
        #region Model
		private int _autoid;
		/// <summary>
		/// DateTime.Now returns local time with Kind = Local, not UTC. EVTime, buydatefrom and
		/// buydateto each call it separately. They can come out equal, or a few ticks apart, with
		/// buydateto the later.
		/// </summary>
		private DateTime _evtime=DateTime.Now;
		private int _personnelid;
		private string _cardzn;
		private string _cardid;
		private string _cardno;
		private string _cardhex;
		/// <summary>
		/// Held as decimal, so amounts add without binary rounding: 0.1m + 0.2m equals 0.3m
		/// exactly, where the double sum is 0.30000000000000004. The explicit 0 matches the
		/// default.
		/// </summary>
		private decimal _cash=0;
		private DateTime _buydatefrom=DateTime.Now;
		private DateTime _buydateto=DateTime.Now;
		/// <summary>
		/// notes and opname read null until set. AutoID, PersonnelID and OPWorkID have no
		/// initializer and read 0.
		/// </summary>
		private string _notes;
		private string _opname;
		private int _opworkid;
        public int AutoID
        {
            set { _autoid = value; }
            get { return _autoid; }
        }
        public DateTime EVTime
        {
            set { _evtime = value; }
            get { return _evtime; }
        }
        public int PersonnelID
        {
            set { _personnelid = value; }
            get { return _personnelid; }
        }
        public string CardZN
        {
            set { _cardzn = value; }
            get { return _cardzn; }
        }
        public string CardID
        {
            set { _cardid = value; }
            get { return _cardid; }
        }
        /// <summary>
        /// Casing is mixed across this class: CardNO beside CardHex, and lowercase cash,
        /// buydatefrom, buydateto, notes and opname. Case-sensitive name lookups must use each
        /// spelling as written.
        /// </summary>
        public string CardNO
        {
            set { _cardno = value; }
            get { return _cardno; }
        }
        public string CardHex
        {
            set { _cardhex = value; }
            get { return _cardhex; }
        }
        public decimal cash
        {
            set { _cash = value; }
            get { return _cash; }
        }
        public DateTime buydatefrom
        {
            set { _buydatefrom = value; }
            get { return _buydatefrom; }
        }
        public DateTime buydateto
        {
            set { _buydateto = value; }
            get { return _buydateto; }
        }
        public string notes
        {
            set { _notes = value; }
            get { return _notes; }
        }
        public string opname
        {
            set { _opname = value; }
            get { return _opname; }
        }
        public int OPWorkID
        {
            set { _opworkid = value; }
            get { return _opworkid; }
        }
        #endregion Model
	}
	#endregion

    #region InfoPark_Fcashlist
    /// <summary>
    /// 模型区域充值明细表
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_Fcashlist")]
    public class InfoPark_Fcashlist
    {
        /// <summary>
        /// Empty body; both fields start at zero.
        /// </summary>
        public InfoPark_Fcashlist()
        { }
        #region Model
		/// <summary>
		/// outautoid is explicitly 0 and fcash has no initializer, so it reads 0m. No field links
		/// this class to InfoPark_Fcash beyond what callers put into outautoid.
		/// </summary>
		private int _outautoid=0;
		private decimal _fcash;
        public int outautoid
        {
            set { _outautoid = value; }
            get { return _outautoid; }
        }
        /// <summary>
        /// Decimal, like InfoPark_Fcash.cash, so sums of fcash values keep exact cents with no
        /// binary rounding.
        /// </summary>
        public decimal fcash
        {
            set { _fcash = value; }
            get { return _fcash; }
        }
        #endregion Model
	}
	#endregion
}
