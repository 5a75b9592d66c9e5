/*
 * Holds the settings of one video channel as a serializable object. These cover identity numbers,
 * picture adjustments, placement of on-screen name and title text, motion-detection photo and
 * recording options, and a few display and connection flags. Each property reads or writes its
 * backing field directly with no checks, so negative numbers, out-of-range values and null strings
 * are kept exactly as given. Fields start at 0, false or null, except the recording period, which
 * starts at 10.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// Marks the type for runtime serialization. Every field is an int, bool or string, so the
    /// whole object can be serialized. A field of a non-serializable type added here would make
    /// serializing an instance fail.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_Channels
    {
        /// <summary>
        /// LineID, DVRID and ChannelID are plain ints. The same three names recur in
        /// InfoCCTV_DoorChannels, InfoCCTV_DownloadTable and InfoCCTV_EventHints, but no code here
        /// checks them against each other or against any recorder.
        /// </summary>
        private int _LineID = 0;//本行号
        private int _DVRID = 0;//编号
        private int _ChannelID = 0;//编号
        private int _Num = 0;
        /// <summary>
        /// There is no initializer, so the name is null rather than an empty string until set. Code
        /// that shows it when ShowChannelName is true must cope with null.
        /// </summary>
        private string _ChannelName;//名称
        private int _VideoFormat = 0;
        /// <summary>
        /// The four picture values start at 0 and no range is enforced. Any limit the device needs
        /// has to be applied by the caller.
        /// </summary>
        private int _Brightness = 0;//亮度
        private int _Contrast = 0;//对比度
        private int _Saturation = 0;//色度
        private int _Hue = 0;//饱和度
        private bool _ShowChannelName = false;//显示通道名
        /// <summary>
        /// Each position is two separate ints defaulting to 0, so an unset position cannot be told
        /// apart from one deliberately placed at the 0,0 corner.
        /// </summary>
        private int _ShowNameTopLeftX = 0;//显示通道名坐标
        private int _ShowNameTopLeftY = 0;//显示通道名坐标
        private bool _EnableHide = false;//该镜头有遮挡警报
        private bool _ShowOSD = false;// 显示标题
        private int _OSDTopLeftX = 0;// 标题显示坐标
        private int _OSDTopLeftY = 0;// 标题显示坐标
        /// <summary>
        /// OSDType and OSDAttrib are bare numbers with no enumeration in this class. They start at
        /// 0, and the meaning of each number lies with the code that reads it.
        /// </summary>
        private int _OSDType = 0;// 标题格式
        private bool _DispWeek = false;
        private int _OSDAttrib = 0;// 标题属性
        private bool _MotionDetectionCaptured = false;//拍照记录
        private string _MotionDetectionCapturedLocation;//拍照记录保存的路径
        /// <summary>
        /// This delay is in seconds, while the recording period and delay below are in minutes
        /// according to their comments. Converting one group with the other's unit would be off by
        /// a factor of 60.
        /// </summary>
        private int _MotionDetectionCapturedDelay = 0;//拍照的间隔时间，秒。
        private bool _MotionDetectionRecorded = false;//录像记录
        private string _MotionDetectionRecordedLocation;//录像记录保存的路径
        /// <summary>
        /// This is the only field with a non-zero start: a new instance carries a period of 10 even
        /// if nothing else is set, while the delay next to it starts at 0.
        /// </summary>
        private int _MotionDetectionRecordedPeriod = 10;//视频记录时间，分钟。
        private int _MotionDetectionRecordedDelay = 0;//视频记录重发的延时时间，分钟
        /// <summary>
        /// Connection state is kept beside configuration and is serialized with it, so a serialized
        /// copy keeps whatever Connected value the source had.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// PicID and the three stpic fields start at 0 and are only stored and returned. Nothing in
        /// this class reads or combines them.
        /// </summary>
        private int _PicID = 0;
        private int _stpic1 = 0;
        private int _stpic2 = 0;
        private int _stpic3 = 0;
        private bool _CameraPopup = false;//通道启用弹出式镜头
        //下面为前端功能
        private bool _Visible = false;//画面可见
        /// <summary>
        /// 本行ID
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        /// <summary>
        /// DVR/DPU ID
        /// </summary>
        public int DVRID
        {
            get { return _DVRID; }
            set { _DVRID = value; }
        }
        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; }
        }
        public int Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        /// <summary>
        /// 镜头名称
        /// </summary>
        public string ChannelName
        {
            get { return _ChannelName; }
            set { _ChannelName = value; }
        }
        public int VideoFormat
        {
            get { return _VideoFormat; }
            set { _VideoFormat = value; }
        }
        /// <summary>
        /// 亮度
        /// </summary>
        public int Brightness
        {
            get { return _Brightness; }
            set { _Brightness = value; }
        }
        /// <summary>
        /// 对比度
        /// </summary>
        public int Contrast
        {
            get { return _Contrast; }
            set { _Contrast = value; }
        }
        /// <summary>
        /// 色度/饱和
        /// </summary>
        public int Saturation
        {
            get { return _Saturation; }
            set { _Saturation = value; }
        }
        /// <summary>
        /// 饱和度/色调
        /// </summary>
        public int Hue
        {
            get { return _Hue; }
            set { _Hue = value; }
        }
        /// <summary>
        /// 显示通道名 
        /// </summary>
        public bool ShowChannelName
        {
            get { return _ShowChannelName; }
            set { _ShowChannelName = value; }
        }
        /// <summary>
        /// 显示通道名的x坐标
        /// </summary>
        public int ShowNameTopLeftX
        {
            get { return _ShowNameTopLeftX; }
            set { _ShowNameTopLeftX = value; }
        }
        /// <summary>
        /// 显示通道名的y坐标
        /// </summary>
        public int ShowNameTopLeftY
        {
            get { return _ShowNameTopLeftY; }
            set { _ShowNameTopLeftY = value; }
        }
        /// <summary>
        /// 该镜头有遮挡警报
        /// </summary>
        public bool EnableHide
        {
            get { return _EnableHide; }
            set { _EnableHide = value; }
        }
        /// <summary>
        /// 显示标题
        /// </summary>
        public bool ShowOSD
        {
            get { return _ShowOSD; }
            set { _ShowOSD = value; }
        }
        /// <summary>
        /// 标题的x坐标
        /// </summary>
        public int OSDTopLeftX
        {
            get { return _OSDTopLeftX; }
            set { _OSDTopLeftX = value; }
        }
        /// <summary>
        /// 标题的y坐标
        /// </summary>
        public int OSDTopLeftY
        {
            get { return _OSDTopLeftY; }
            set { _OSDTopLeftY = value; }
        }
        /// <summary>
        /// 标题格式
        /// </summary>
        public int OSDType
        {
            get { return _OSDType; }
            set { _OSDType = value; }
        }
        /// <summary>
        /// 标题内 显示日期-星期
        /// </summary>
        public bool DispWeek
        {
            get { return _DispWeek; }
            set { _DispWeek = value; }
        }
        public int OSDAttrib
        {
            get { return _OSDAttrib; }
            set { _OSDAttrib = value; }
        }
        /// <summary>
        /// 拍照记录
        /// </summary>
        public bool MotionDetectionCaptured
        {
            get { return _MotionDetectionCaptured; }
            set { _MotionDetectionCaptured = value; }
        }
        /// <summary>
        /// 拍照记录存储路径
        /// </summary>
        public string MotionDetectionCapturedLocation
        {
            get { return _MotionDetectionCapturedLocation; }
            set { _MotionDetectionCapturedLocation = value; }
        }
        /// <summary>
        /// 拍照间隔时间
        /// </summary>
        public int MotionDetectionCapturedDelay
        {
            get { return _MotionDetectionCapturedDelay; }
            set { _MotionDetectionCapturedDelay = value; }
        }
        /// <summary>
        /// 录像记录
        /// </summary>
        public bool MotionDetectionRecorded
        {
            get { return _MotionDetectionRecorded; }
            set { _MotionDetectionRecorded = value; }
        }
        /// <summary>
        /// 录像记录存储路径
        /// </summary>
        public string MotionDetectionRecordedLocation
        {
            get { return _MotionDetectionRecordedLocation; }
            set { _MotionDetectionRecordedLocation = value; }
        }
        /// <summary>
        /// 录像记录长度
        /// </summary>
        public int MotionDetectionRecordedPeriod
        {
            get { return _MotionDetectionRecordedPeriod; }
            set { _MotionDetectionRecordedPeriod = value; }
        }
        /// <summary>
        /// 录像记录重发延时分钟
        /// </summary>
        public int MotionDetectionRecordedDelay
        {
            get { return _MotionDetectionRecordedDelay; }
            set { _MotionDetectionRecordedDelay = value; }
        }
        /// <summary>
        /// 本机视频已连接
        /// </summary>
        public bool Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }
       //下面为前端 
        public int PicID
        {
            get { return _PicID; }
            set { _PicID = value; }
        }
        /// <summary>
        /// 标志1
        /// </summary>
        public int stpic1
        {
            get { return _stpic1; }
            set { _stpic1 = value; }
        }
        /// <summary>
        /// 标志2
        /// </summary>
        public int stpic2
        {
            get { return _stpic2; }
            set { _stpic2 = value; }
        }
        /// <summary>
        /// 标志3
        /// </summary>
        public int stpic3
        {
            get { return _stpic3; }
            set { _stpic3 = value; }
        }
        public bool CameraPopup
        {
            get { return _CameraPopup; }
            set { _CameraPopup = value; }
        }
        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }
    }
}
