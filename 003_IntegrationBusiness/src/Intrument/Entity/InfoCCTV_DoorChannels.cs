/*
 * Pairs a door-side key (DPUID, DotID and EVCode) with a video-side key (DVRLineID, DVRID and
 * ChannelID). For that pair it stores what to keep: a photo, a recording or both, their save
 * paths, the recording span before and after, a capture delay and a popup flag. Every property
 * passes its value straight through with no checks. Ints start at 0 except the two recording
 * spans, bools start false and paths start null.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// All fields are int, bool or string, so the whole object serializes with the runtime
    /// formatter.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_DoorChannels
    {
        /// <summary>
        /// Starts at 0, and this class never assigns another value, so any real key must come from
        /// whoever fills the object.
        /// </summary>
        private int _AutoID = 0;//主键
        private int _LineID = 0;//本行号
        private int _DPUID = 0;//dpuid
        private int _DotID = 0;//Dot
        private int _EVCode = 0;//event ev
        private int _DVRLineID = 0;//dvr lineid
        private int _DVRID = 0;//编号
        private int _ChannelID = 0;//编号
        private bool _Captured = false;//拍照记录
        /// <summary>
        /// The two path fields have no initializer and stay null until set, even when Captured or
        /// Recorded is true.
        /// </summary>
        private string _CapturedLocation;//拍照记录保存的路径
        private bool _Recorded = false;//录像记录
        private string _RecordedLocation;//录像记录保存的路径
        /// <summary>
        /// Both spans default to 10 seconds. Taken together, an untouched instance describes 10
        /// seconds before plus 10 seconds after, 20 seconds in all.
        /// </summary>
        private int _SecondOfPrerecording = 10;//预录像时间，秒
        private int _SecondOfPosting = 10;//后录像时间，秒
        private bool _CameraPopup = false;//弹出式镜头
        /// <summary>
        /// Starts at 0; its comment gives no unit and none is fixed here.
        /// </summary>
        private int _CapturedDelay = 0;//拍照延时开始
        /// <summary>
        /// 主键
        /// </summary>
        public int AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }
        /// <summary>
        /// 本行ID
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        /// <summary>
        /// 彩色门禁设备ID
        /// </summary>
        public int DPUID
        {
            get { return _DPUID; }
            set { _DPUID = value; }
        }
        /// <summary>
        /// 彩色门禁点ID
        /// </summary>
        public int DotID
        {
            get { return _DotID; }
            set { _DotID = value; }
        }
        /// <summary>
        /// 彩色门禁事件ID
        /// </summary>
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }
        /// <summary>
        /// 动态方案ID
        /// </summary>
        public int DVRLineID
        {
            get { return _DVRLineID; }
            set { _DVRLineID = value; }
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
        /// <summary>
        /// 拍照记录
        /// </summary>
        public bool Captured
        {
            get { return _Captured; }
            set { _Captured = value; }
        }
        /// <summary>
        /// 拍照记录存储路径
        /// </summary>
        public string CapturedLocation
        {
            get { return _CapturedLocation; }
            set { _CapturedLocation = value; }
        }
        /// <summary>
        /// 录像记录
        /// </summary>
        public bool Recorded
        {
            get { return _Recorded; }
            set { _Recorded = value; }
        }
        /// <summary>
        /// 录像记录存储路径
        /// </summary>
        public string RecordedLocation
        {
            get { return _RecordedLocation; }
            set { _RecordedLocation = value; }
        }
        public int SecondOfPrerecording
        {
            get { return _SecondOfPrerecording; }
            set { _SecondOfPrerecording = value; }
        }
        public int SecondOfPosting
        {
            get { return _SecondOfPosting; }
            set { _SecondOfPosting = value; }
        }
        public bool CameraPopup
        {
            get { return _CameraPopup; }
            set { _CameraPopup = value; }
        }
        public int CapturedDelay
        {
            get { return _CapturedDelay; }
            set { _CapturedDelay = value; }
        }
    }
}
