/*
 * Describes how an alert for one event code is shown: a hint id and name, a date range and a time
 * range, a window colour, a sound file, and dialog position and icon. It also holds four behaviour
 * flags and separate text and background colours for the default, acknowledged and restored
 * states. Colours are plain ints, dates and times start as DateTime.MinValue, and strings start as
 * null. No property checks or converts its value.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// All fields are int, bool, string or DateTime, so the whole object is serializable. A field
    /// of another type would need to be serializable too.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_EventHint
    {
        private int _HintID = 0;//提示编号
        private string _HintName;//提示名称
        /// <summary>
        /// EVCode is spelled in capitals here, while InfoCCTV_EventHints names the same kind of
        /// field Evcode. Code that maps fields by name must use each class's own spelling.
        /// </summary>
        private int _EVCode = 0;//事件号
        /// <summary>
        /// StartDate and EndDate are stored independently; nothing here ensures the start is not
        /// after the end.
        /// </summary>
        private DateTime _StartDate;//开始日期
        private DateTime _EndDate;//截止日期
        /// <summary>
        /// These are full DateTime values, although the comments describe times. This class keeps
        /// the date part as given and does no comparison, so a reader wanting only the time of day
        /// must extract it itself.
        /// </summary>
        private DateTime _StartTime;//启动时间
        private DateTime _EndTime;//截止结束时间
        /// <summary>
        /// 0X00FFFFFF is the int 16777215 and 0x00000000 is 0. The comments name them white and
        /// black, and every colour field here starts at one of the two.
        /// </summary>
        private int _Color = 0X00FFFFFF;//窗口颜色
        private string _SoundFile;//声音文件
        /// <summary>
        /// msgboxpos and msgboxicon are bare numbers starting at 0, with no enumeration here.
        /// </summary>
        private int _msgboxpos = 0;//对话框组件
        private int _msgboxicon = 0;//对话框图标
        private bool _MapPopup = false;//自动弹出地图                 
        private bool _KeepArming = false;//保持警报               
        private bool _Acknowledge = false;//警报时需要确认            
        private bool _Description = false;//存储详细描述的     
        /// <summary>
        /// Each of the three states has its own text and background pair, all starting black on
        /// white. Changing one pair leaves the other two unchanged.
        /// </summary>
        private int _DefaultFontColor = 0x00000000;//默认字体颜色 黑         
        private int _DefaultBKColor = 0X00FFFFFF;//默认字体背景白    
        private int _AcknowledgeFontColor = 0x00000000;//确认后文本颜色  黑     
        private int _AcknowledgeBKColor = 0X00FFFFFF;//确认后背景色   白    
        private int _NormalFontColor = 0x00000000;//恢复后文本颜色 黑     
        private int _NormalBKColor = 0X00FFFFFF;//恢复后背景色  白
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
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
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
    }
}
