/*
 * Holds the settings and status of one communication line as fields behind virtual properties:
 * network endpoints, a MAC address string, serial port number and baud rate, a config byte array,
 * and connection state. Each accessor only stores or returns its field. No value is checked, and
 * network and serial fields can both be set on the same object.
 */
namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// Only the implicit parameterless constructor exists. Strings and Configdata start null, ints
    /// start at 0 and Connected starts at false.
    /// </summary>
    public class Access_Lines
    {
        private int _LineID;
        private string _LineName;
        private int _LineType;
        private string _LocalName;
        /// <summary>
        /// Addresses and the MAC are kept as unparsed strings and ports as ints. Malformed
        /// addresses, or ports outside 0 to 65535, are accepted unchanged.
        /// </summary>
        private string _LocalIP;
        private int _LocalPort;
        private string _PeerIP;
        private int _PeerPort;
        private string _Macaddress;
        private byte[] _Configdata;
        private int _WorkMode;
        private int _Connectid;
        private bool _Connected;
        private int _ComPort;
        private int _Baudrate;
        private int _CommState;

        public virtual int LineID
        {
            get { return this._LineID; }
            set { this._LineID = value; }
        }
        public virtual string LineName
        {
            get { return this._LineName; }
            set { this._LineName = value; }
        }
        public virtual int LineType
        {
            get { return this._LineType; }
            set { this._LineType = value; }
        }
        public virtual string LocalName
        {
            get { return this._LocalName; }
            set { this._LocalName = value; }
        }
        public virtual string LocalIP
        {
            get { return this._LocalIP; }
            set { this._LocalIP = value; }
        }
        public virtual int LocalPort
        {
            get { return this._LocalPort; }
            set { this._LocalPort = value; }
        }
        public virtual string PeerIP
        {
            get { return this._PeerIP; }
            set { this._PeerIP = value; }
        }
        public virtual int PeerPort
        {
            get { return this._PeerPort; }
            set { this._PeerPort = value; }
        }
        public virtual string Macaddress
        {
            get { return this._Macaddress; }
            set { this._Macaddress = value; }
        }
        public virtual byte[] Configdata
        {
            // Returns the same array the setter received, so a change made through any other
            // reference to it shows here too.
            get { return this._Configdata; }
            set { this._Configdata = value; }
        }
        #region
        /// <summary>
        /// 通讯方式
        /// </summary>
        public virtual int WorkMode
        {
            get { return this._WorkMode; }
            set { this._WorkMode = value; }
        }
        /// <summary>
        /// 网络设备连接标识，COM1.2
        /// </summary>
        public virtual int Connectid
        {
            // Connectid is stored as given. Nothing here links it to ComPort, LocalPort or
            // PeerPort.
            get { return this._Connectid; }
            set { this._Connectid = value; }
        }
        /// <summary>
        /// 是否已连接?
        /// </summary>
        public virtual bool Connected
        {
            // Connected is independent of CommState, and setting one does not update the other.
            get { return this._Connected; }
            set { this._Connected = value; }
        }
        /// <summary>
        /// 串口编号
        /// </summary>
        public virtual int ComPort
        {
            get { return this._ComPort; }
            set { this._ComPort = value; }
        }
        /// <summary>
        /// 波特率
        /// </summary>
        public virtual int Baudrate
        {
            get { return this._Baudrate; }
            set { this._Baudrate = value; }
        }
        /// <summary>
        /// 通讯状态
        /// </summary>
        public virtual int CommState
        {
            get { return this._CommState; }
            set { this._CommState = value; }
        }
        #endregion
    }
}
