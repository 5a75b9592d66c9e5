/*
 * Carries the same presentation fields as InfoCCTV_EventHint, declared again as its own fields
 * with no base class. It adds a LineID, DVRID and ChannelID binding and settings for four outgoing
 * notices: email, SMS, print and a message to an event server. Each notice has an on/off flag that
 * starts false and a content string that, per the field comments, may hold substitutions. Every
 * property is a plain pass-through, so no substitution, address check or sending happens here.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// Every field is an int, bool, string or DateTime, so the whole object, including addresses
    /// and message texts, is serializable as it stands.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_EventHints
    {
        /// <summary>
        /// HintID and HintName start at 0 and null. Nothing links them to an InfoCCTV_EventHint
        /// with the same id.
        /// </summary>
        private int _HintID = 0;
        private string _HintName;
        /// <summary>
        /// Named Evcode here but EVCode in InfoCCTV_EventHint and InfoCCTV_EventCode. Any mapping
        /// by property name, such as a column lookup or reflection, must use this spelling.
        /// </summary>
        private int _Evcode = 0;
        /// <summary>
        /// The three binding ids start at 0, so an instance that was never bound cannot be told
        /// apart from one bound to id 0.
        /// </summary>
        private int _LineID = 0;
        private int _DVRID = 0;
        private int _ChannelID = 0;
        /// <summary>
        /// The four DateTime fields have no initializer and start as DateTime.MinValue. Start and
        /// end are not compared with each other anywhere in this class.
        /// </summary>
        private DateTime _StartDate;//开始日期
        private DateTime _EndDate;//截止日期
        private DateTime _StartTime;//启动时间
        private DateTime _EndTime;//截止结束时间
        /// <summary>
        /// The colour defaults match InfoCCTV_EventHint value for value, black text on white. The
        /// two classes hold separate fields, so a change to one class's defaults does not reach the
        /// other.
        /// </summary>
        private int _Color = 0X00FFFFFF;//窗口颜色
        private string _SoundFile;//声音文件
        /// <summary>
        /// msgboxpos and msgboxicon are bare numbers at 0 here, as in InfoCCTV_EventHint.
        /// </summary>
        private int _msgboxpos = 0;//对话框组件
        private int _msgboxicon = 0;//对话框图标
        /// <summary>
        /// MapPopup, KeepArming, Acknowledge and Description all start false and are independent;
        /// setting one does not set another.
        /// </summary>
        private bool _MapPopup = false;//自动弹出地图                 
        private bool _KeepArming = false;//保持警报               
        private bool _Acknowledge = false;//警报时需要确认            
        private bool _Description = false;//存储详细描述的     
        private int _DefaultFontColor = 0x00000000;//默认字体颜色 黑         
        private int _DefaultBKColor = 0X00FFFFFF;//默认字体背景白    
        private int _AcknowledgeFontColor = 0x00000000;//确认后文本颜色  黑     
        private int _AcknowledgeBKColor = 0X00FFFFFF;//确认后背景色   白    
        private int _NormalFontColor = 0x00000000;//恢复后文本颜色 黑     
        private int _NormalBKColor = 0X00FFFFFF;//恢复后背景色  白
        /// <summary>
        /// Each Send flag only records a choice. The address, title and content fields stay null
        /// even when the flag is true, so a reader has to check both.
        /// </summary>
        private bool _SendEmail = false;//是否发送邮件
        /// <summary>
        /// There is no initializer, so it starts at 0. No range or mapping to mail priority levels
        /// is defined here.
        /// </summary>
        private int _Priority;//邮件优先级
        /// <summary>
        /// The To, CC and BCC addresses are single strings. How several recipients are separated
        /// inside one is not decided in this class.
        /// </summary>
        private string _ToAddress;//收件箱
        private string _CCAddress;//抄送地址
        private string _BCCAddress;//密送地址
        private string _EmailTitle;//邮件消息标题
        /// <summary>
        /// This class does not expand substitution markers, so the text comes back exactly as it
        /// was set.
        /// </summary>
        private string _EmailContent;//邮件消息体，可包含SubStitution
        private bool _SendSMS = false;// 是否发送手机短信
        /// <summary>
        /// One string with no format check; its content is not parsed or split here.
        /// </summary>
        private string _PhoneNumber;// 手机号码
        private string _SMSContent;//短信消息体，可包含SubStitution
        /// <summary>
        /// Printing has a flag and a body but, unlike email, no title or address field.
        /// </summary>
        private bool _SendPrinter = false;//是否发送打印
        private string _PrintContent;//打印消息体，可包含SubStitution
        /// <summary>
        /// The event notice uses a server name, a port, a client type, a content string and an
        /// encoding code; only the port has a non-zero start.
        /// </summary>
        private bool _SendEvent = false;//发送事件
        private string _EventServerName;//事件服务器名称
        /// <summary>
        /// The only plain int here with a start other than 0 or a colour: a new instance carries
        /// 12201. EventServerName starts null, so the name must still be set before the pair is
        /// usable.
        /// </summary>
        private int _EventServerPort = 12201;//事件服务器端口
        /// <summary>
        /// EventClientType and EventEncoding are bare numbers starting at 0. No enumeration or text
        /// encoding is chosen from them in this class.
        /// </summary>
        private int _EventClientType = 0;//终端上机类型
        private string _EventContent;//发送事件消息体，可包含SubStitution
        private int _EventEncoding = 0;//编码格式
        /// <summary>
        /// 提示ID
        /// </summary>
        public int HintID
        {
            get { return _HintID; }
            set { _HintID = value; }
        }
        /// <summary>
        /// 提示名称
        /// </summary>
        public string HintName
        {
            get { return _HintName; }
            set { _HintName = value; }
        }
        /// <summary>
        /// 事件号
        /// </summary>
        public int Evcode
        {
            get { return _Evcode; }
            set { _Evcode = value; }
        }
        /// <summary>
        /// 本行号
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        /// <summary>
        /// dvr编号
        /// </summary>
        public int DVRID
        {
            get { return _DVRID; }
            set { _DVRID = value; }
        }
        /// <summary>
        /// channel编号
        /// </summary>
        public int ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }
        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }
        /// <summary>
        /// 开始启动时间
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        /// <summary>
        /// 截止启动时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        /// <summary>
        /// 窗口颜色
        /// </summary>
        public int Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        /// <summary>
        /// 声音文件名称
        /// </summary>
        public string SoundFile
        {
            get { return _SoundFile; }
            set { _SoundFile = value; }
        }
        /// <summary>
        /// 对话框位置
        /// </summary>
        public int msgboxpos
        {
            get { return _msgboxpos; }
            set { _msgboxpos = value; }
        }
        /// <summary>
        /// 对话框图标
        /// </summary>
        public int msgboxicon
        {
            get { return _msgboxicon; }
            set { _msgboxicon = value; }
        }
        /// <summary>
        /// 自动弹出地图
        /// </summary>
        public bool MapPopup
        {
            get { return _MapPopup; }
            set { _MapPopup = value; }
        }
        /// <summary>
        /// 保持警报
        /// </summary>
        public bool KeepArming
        {
            get { return _KeepArming; }
            set { _KeepArming = value; }
        }
        /// <summary>
        /// 警报时需要确认
        /// </summary>
        public bool Acknowledge
        {
            get { return _Acknowledge; }
            set { _Acknowledge = value; }
        }
        /// <summary>
        /// 存储详细描述的表单
        /// </summary>
        public bool Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        /// <summary>
        /// 默认字体颜色
        /// </summary>
        public int DefaultFontColor
        {
            get { return _DefaultFontColor; }
            set { _DefaultFontColor = value; }
        }
        /// <summary>
        /// 默认字体背景颜色
        /// </summary>
        public int DefaultBKColor
        {
            get { return _DefaultBKColor; }
            set { _DefaultBKColor = value; }
        }
        /// <summary>
        /// 确认后文本颜色
        /// </summary>
        public int AcknowledgeFontColor
        {
            get { return _AcknowledgeFontColor; }
            set { _AcknowledgeFontColor = value; }
        }
        /// <summary>
        /// 确认后背景色
        /// </summary>
        public int AcknowledgeBKColor
        {
            get { return _AcknowledgeBKColor; }
            set { _AcknowledgeBKColor = value; }
        }
        /// <summary>
        /// 恢复后文本颜色
        /// </summary>
        public int NormalFontColor
        {
            get { return _NormalFontColor; }
            set { _NormalFontColor = value; }
        }
        /// <summary>
        /// 恢复后背景色
        /// </summary>
        public int NormalBKColor
        {
            get { return _NormalBKColor; }
            set { _NormalBKColor = value; }
        }
        /// <summary>
        /// 是否发送邮件
        /// </summary>
        public bool SendEmail
        {
            get { return _SendEmail; }
            set { _SendEmail = value; }
        }
        /// <summary>
        /// 邮件的优先级
        /// </summary>
        public int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }
        /// <summary>
        /// 收件箱
        /// </summary>
        public string ToAddress
        {
            get { return _ToAddress; }
            set { _ToAddress = value; }
        }
        /// <summary>
        /// 抄送箱
        /// </summary>
        public string CCAddress
        {
            get { return _CCAddress; }
            set { _CCAddress = value; }
        }
        /// <summary>
        /// 密送箱
        /// </summary>
        public string BCCAddress
        {
            get { return _BCCAddress; }
            set { _BCCAddress = value; }
        }
        /// <summary>
        /// 邮件消息标题
        /// </summary>
        public string EmailTitle
        {
            get { return _EmailTitle; }
            set { _EmailTitle = value; }
        }
        /// <summary>
        /// 邮件消息体，可包含SubStitution
        /// </summary>
        public string EmailContent
        {
            get { return _EmailContent; }
            set { _EmailContent = value; }
        }
        /// <summary>
        /// 是否发送手机短信
        /// </summary>
        public bool SendSMS
        {
            get { return _SendSMS; }
            set { _SendSMS = value; }
        }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }
        /// <summary>
        /// 手机短信消息体，可包含SubStitution
        /// </summary>
        public string SMSContent
        {
            get { return _SMSContent; }
            set { _SMSContent = value; }
        }
        /// <summary>
        /// 是否发送打印
        /// </summary>
        public bool SendPrinter
        {
            get { return _SendPrinter; }
            set { _SendPrinter = value; }
        }
        /// <summary>
        /// 是否发送事件
        /// </summary>
        public bool SendEvent
        {
            get { return _SendEvent; }
            set { _SendEvent = value; }
        }
        /// <summary>
        /// 打印消息体
        /// </summary>
        public string PrintContent
        {
            get { return _PrintContent; }
            set { _PrintContent = value; }
        }
        /// <summary>
        /// 事件服务器名称
        /// </summary>
        public string EventServerName
        {
            get { return _EventServerName; }
            set { _EventServerName = value; }
        }
        /// <summary>
        /// 事件服务器端口
        /// </summary>
        public int EventServerPort
        {
            get { return _EventServerPort; }
            set { _EventServerPort = value; }
        }
        /// <summary>
        /// 终端上机类别
        /// </summary>
        public int EventClientType
        {
            get { return _EventClientType; }
            set { _EventClientType = value; }
        }
        /// <summary>
        /// 事件消息体
        /// </summary>
        public string EventContent
        {
            get { return _EventContent; }
            set { _EventContent = value; }
        }
        /// <summary>
        /// 事件消息体编码格式
        /// </summary>
        public int EventEncoding
        {
            get { return _EventEncoding; }
            set { _EventEncoding = value; }
        }
    }
}
