/*
 * Describes one download entry: what kind of item it is, which channel it belongs to, where the
 * file is kept locally, and when the event happened. It also holds the recording span around the
 * event and the current status, report and time of the download. Properties are plain
 * pass-throughs with no checks.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoCCTV_DownloadTable
    {
        private int _AutoID = 0;
        /// <summary>
        /// Starts at 0, which is none of the codes 1, 2 or 3 listed on the Type property. An entry
        /// whose Type was never set therefore matches no listed kind.
        /// </summary>
        private int _Type = 0;//类型
        private int _LineID = 0;//句柄
        private int _DVRID = 0;//DVR
        private int _ChannelID = 0;//镜头
        private string _LocationFile;//位置文件名称
        /// <summary>
        /// Initialized to DateTime.Now when each instance is built, so an entry whose EVTime is
        /// never set carries its own creation time in local time.
        /// </summary>
        private DateTime _EVTime = DateTime.Now;//事件发生的时间
        private int _SecondOfPrerecording = 10;//预录像时间，秒
        private int _SecondOfPosting = 10;//后录像时间，秒
        /// <summary>
        /// A bare int starting at 0; no status values are defined in this class.
        /// </summary>
        private int _DownloadStatus = 0;//当前下载状态
        private string _DownloadReport;//下载情况报告
        /// <summary>
        /// There is no initializer, so it stays DateTime.MinValue until set, unlike _EVTime above.
        /// </summary>
        private DateTime _DownloadTime;//当前下载时间
        public int AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }
        /// <summary>
        /// 类型 1 拍照 2录像 3收集文件
        /// </summary>
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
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
        /// 镜头编号
        /// </summary>
        public int ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; }
        }
        /// <summary>
        /// 本地存储的地址
        /// </summary>
        public string LocationFile
        {
            get { return _LocationFile; }
            set { _LocationFile = value; }
        }
        /// <summary>
        /// 事件发生的时间
        /// </summary>
        public DateTime EVTime
        {
            get { return _EVTime; }
            set { _EVTime = value; }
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
        /// <summary>
        /// 当前下载状态
        /// </summary>
        public int DownloadStatus
        {
            get { return _DownloadStatus; }
            set { _DownloadStatus = value; }
        }
        /// <summary>
        /// 下载情况报告
        /// </summary>
        public string DownloadReport
        {
            get { return _DownloadReport; }
            set { _DownloadReport = value; }
        }
        /// <summary>
        /// 当前下载时间
        /// </summary>
        public DateTime DownloadTime
        {
            get { return _DownloadTime; }
            set { _DownloadTime = value; }
        }
    }
}
