/*
 * Holds one recorder's connection details, hardware counts and state as a serializable object.
 * Every property is a direct pass-through to its field with no validation, so addresses, ports and
 * counts are stored exactly as given. String fields start as null, ints start at 0 except
 * AddressID, and the bools start at false.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// Every field is an int, bool or string, so the runtime serializer copies all of them,
    /// including the login name and password strings.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_DVRs
    {
        private int _LineID = 0;//本行编号
        private int _DVRID = 0;//编号
        private string _DVRName;
        private string _IPAddress;
        /// <summary>
        /// Starts at 0 and no default port is supplied, so a caller has to set Port before using
        /// the address. Nothing checks that it lies in 1 to 65535.
        /// </summary>
        private int _Port = 0;
        private string _UserName;
        private string _UserPassword;
        private string _SerialNo;
        private int _AlarmInPortNum = 0;
        private int _AlarmOutPortNum = 0;
        private int _DiskNum = 0;
        private int _DVRType = 0;
        /// <summary>
        /// ChanNum and StartChan are stored independently. Nothing here relates them to each other
        /// or to the channel objects that share this DVRID.
        /// </summary>
        private int _ChanNum = 0;
        private int _StartChan = 0;
        /// <summary>
        /// Runtime state kept next to configuration, starting false. It is serialized along with
        /// the rest, so a copy keeps whatever value the source had.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// 本行号
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        /// <summary>
        /// dvr/dpu编号
        /// </summary>
        public int DVRID
        {
            get { return _DVRID; }
            set { _DVRID = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string DVRName
        {
            get { return _DVRName; }
            set { _DVRName = value; }
        }
        /// <summary>
        /// ip addr
        /// </summary>
        public string IPAddress
        {
            get { return _IPAddress; }
            set { _IPAddress = value; }
        }
        /// <summary>
        /// 服务器端口
        /// </summary>
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPassword
        {
            get { return _UserPassword; }
            set { _UserPassword = value; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo
        {
            get { return _SerialNo; }
            set { _SerialNo = value; }
        }
        /// <summary>
        /// 警报输入端数量
        /// </summary>
        public int AlarmInPortNum
        {
            get { return _AlarmInPortNum; }
            set { _AlarmInPortNum = value; }
        }
        /// <summary>
        /// 报警输出数量
        /// </summary>
        public int AlarmOutPortNum
        {
            get { return _AlarmOutPortNum; }
            set { _AlarmOutPortNum = value; }
        }
        /// <summary>
        /// 磁盘数量
        /// </summary>
        public int DiskNum
        {
            get { return _DiskNum; }
            set { _DiskNum = value; }
        }
        /// <summary>
        /// dvr类型 
        /// </summary>
        public int DVRType
        {
            get { return _DVRType; }
            set { _DVRType = value; }
        }
        /// <summary>
        /// 镜头数量
        /// </summary>
        public int ChanNum
        {
            get { return _ChanNum; }
            set { _ChanNum = value; }
        }
        /// <summary>
        /// 启始镜头
        /// </summary>
        public int StartChan
        {
            get { return _StartChan; }
            set { _StartChan = value; }
        }
        /// <summary>
        /// 连接
        /// </summary>
        public bool Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }
        /// <summary>
        /// Declared below the other properties but behaves like them: a plain flag starting false.
        /// </summary>
        private bool _Shared = false;
        public bool Shared
        {
            get { return _Shared; }
            set { _Shared = value; }
        }
        /// <summary>
        /// The one field here with a non-zero start: a new instance has AddressID 1 rather than 0.
        /// </summary>
        private int _AddressID = 1;
        public int AddressID
        {
            get { return _AddressID; }
            set { _AddressID = value; }
        }
    }
}
