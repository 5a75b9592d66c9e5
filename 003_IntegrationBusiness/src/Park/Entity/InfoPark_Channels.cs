using System;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 信息:InfoPark_Channels
    /// </summary>
    [Serializable, Base("Park_Channels")]
    public class InfoPark_Channels
    {
        #region 成员变量
        /// <summary>
        /// DVR服务器ID
        /// </summary>
        private int _dvrid;
        /// <summary>
        /// 通道ID
        /// </summary>
        private int _channelid;
        /// <summary>
        /// 通道序号
        /// </summary>
        private Int32? _num = 0;
        /// <summary>
        /// 通道名称
        /// </summary>
        private string _channelname;
        /// <summary>
        /// 状态
        /// </summary>
        private bool _connected = false;
        /// <summary>
        /// 是否显示
        /// </summary>
        private bool _visible = false;
        /// <summary>
        /// 对应设备ID
        /// </summary>
        private int? _lineid;
        /// <summary>
        /// 设备ID
        /// </summary>
        private Int32? _deviceid;
        /// <summary>
        /// 端口值
        /// </summary>
        private Int32? _dotid;
        #endregion

        #region 属性
        /// <summary>
        /// DVR服务器ID
        /// </summary>
        public int DVRID
        {
            // The recorder server id and the channel id are plain ints that start at 0; the
            // setters do not check either one.
            set { _dvrid = value; }
            get { return _dvrid; }
        }
        /// <summary>
        /// 通道ID
        /// </summary>
        public int ChannelID
        {
            // Starts at 0. No uniqueness is enforced on this value.
            set { _channelid = value; }
            get { return _channelid; }
        }
        /// <summary>
        /// 通道序号
        /// </summary>
        public Int32? Num
        {
            // Nullable, but it starts at 0 rather than null, so a new record reports 0 until it is
            // assigned.
            set { _num = value; }
            get { return _num; }
        }
        /// <summary>
        /// 通道名称
        /// </summary>
        public string ChannelName
        {
            // Starts as null.
            get { return _channelname; }
            set { _channelname = value; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public bool Connected
        {
            // Starts false. The value is stored as given.
            set { _connected = value; }
            get { return _connected; }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible
        {
            // Starts false, so a new channel is not shown until this is set.
            set { _visible = value; }
            get { return _visible; }
        }
        /// <summary>
        /// 对应设备ID
        /// </summary>
        public int? LineID
        {
            // Nullable and starts as null, unlike Num, so null means it was never assigned.
            set { _lineid = value; }
            get { return _lineid; }
        }
        /// <summary>
        /// 设备ID
        /// </summary>
        public Int32? DeviceID
        {
            // Nullable and starts as null.
            set { _deviceid = value; }
            get { return _deviceid; }
        }
        /// <summary>
        /// 端口值
        /// </summary>
        public Int32? DotID
        {
            // The port value is nullable and starts as null.
            set { _dotid = value; }
            get { return _dotid; }
        }
        #endregion
    }
}
