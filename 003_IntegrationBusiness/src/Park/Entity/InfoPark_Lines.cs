/*
 * Holds one record of line settings: identifiers and names, local and peer network endpoints, a
 * MAC string, raw config bytes, serial port and baud settings, and connection flags. Each property
 * reads or writes one private field directly, with no checks, conversion or side effects, so any
 * value a caller assigns is kept as is. The class is marked [Serializable] and passes the name
 * Park_Lines through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 线路
    /// </summary> 
    [ Serializable]
    [BaseAttribute("Park_Lines")]
    public class InfoPark_Lines
    {
        #region Fields
        int lineId = 0;
        string lineName = "";
        int lineType = 0;
        string localName = "";
        /// <summary>
        /// localIP, macAddress and configData have no initializer and stay null until set, while
        /// lineName and localName start empty.
        /// </summary>
        string localIP;
        int localPort;
        string peerIP = "0.0.0.0";
        int peerPort;
        string macAddress;
        byte[] configData;
        int workMode;
        int connectId = 0;
        bool connected = false;
        /// <summary>
        /// comPort starts at 1 and baudRate at 9600; the other integer fields, including both
        /// network ports, start at 0.
        /// </summary>
        int comPort = 1;
        int baudRate = 9600;
        int commState = 0;
        int modelNumber = 0;
        #endregion

        #region Constructors
        public InfoPark_Lines()
        {
        }
        #endregion

        #region Properties

        public int LineID
        {
            set { this.lineId = value; }
            get { return lineId; }
        }

        public string LineName
        {
            set { this.lineName = value; }
            get { return lineName; }
        }

        public int LineType
        {
            set { this.lineType = value; }
            get { return lineType; }
        }

        public string LocalName
        {
            set { this.localName = value; }
            get { return localName; }
        }

        public string LocalIP
        {
            set { this.localIP = value; }
            get { return localIP; }
        }

        public int LocalPort
        {
            set { this.localPort = value; }
            get { return localPort; }
        }

        public string PeerIP
        {
            set { this.peerIP = value; }
            get { return peerIP; }
        }

        public int PeerPort
        {
            set { this.peerPort = value; }
            get { return peerPort; }
        }

        public string Macaddress
        {
            set { this.macAddress = value; }
            get { return macAddress; }
        }

        /// <summary>
        /// The getter hands back the stored array itself, so changes a caller makes to its bytes
        /// show up in this entity.
        /// </summary>
        public byte[] Configdata
        {
            set { this.configData = value; }
            get { return configData; }
        }

        public int WorkMode
        {
            set { this.workMode = value; }
            get { return workMode; }
        }

        public int Connectid
        {
            set { this.connectId = value; }
            get { return connectId; }
        }

        /// <summary>
        /// Connected starts false and changes only when a caller assigns it.
        /// </summary>
        public bool Connected
        {
            set { this.connected = value; }
            get { return connected; }
        }

        public int ComPort
        {
            set { this.comPort = value; }
            get { return comPort; }
        }

        public int Baudrate
        {
            set { this.baudRate = value; }
            get { return baudRate; }
        }

        public int CommState
        {
            set { this.commState = value; }
            get { return commState; }
        }

        /// <summary>
        /// modelid reads and writes the modelNumber field.
        /// </summary>
        public int modelid
        {
            set { this.modelNumber = value; }
            get { return modelNumber; }
        }
        #endregion
    }
}
