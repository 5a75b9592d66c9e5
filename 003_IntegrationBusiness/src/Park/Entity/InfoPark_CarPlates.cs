using System;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 二维照片采集设备
    /// </summary>
    [Serializable]
    [MADTL.ORM.Base("Park_CarPlates")]
    public class InfoPark_CarPlates
    {
        /// <summary>
        /// CarPlateID
        /// </summary>
        private int _CarPlateID;

        /// <summary>
        /// CarPlateName
        /// </summary>
        private string _CarPlateName;

        /// <summary>
        /// LocalName
        /// </summary>
        private string _LocalName;

        /// <summary>
        /// CarPlateIP
        /// </summary>
        private string _CarPlateIP;

        /// <summary>
        /// LineID
        /// </summary>
        private int _LineID;

        /// <summary>
        /// DeviceID
        /// </summary>
        private int _DeviceID;

        /// <summary>
        /// DotID
        /// </summary>
        private int _DotID;

        /// <summary>
        /// ParkIN
        /// </summary>
        private bool _ParkIN = false;

        /// <summary>
        /// Connected
        /// </summary>
        private bool _Connected = false;

        /// <summary/>
        public InfoPark_CarPlates()
        {
        }
        /// <summary>
        /// CarPlateID
        /// </summary>
        public int CarPlateID
        {
            get { return _CarPlateID; }
            set { _CarPlateID = value; }
        }

        /// <summary>
        /// CarPlateName
        /// </summary>
        public string CarPlateName
        {
            get { return _CarPlateName; }
            set { _CarPlateName = value; }
        }

        /// <summary>
        /// LocalName
        /// </summary>
        public string LocalName
        {
            get { return _LocalName; }
            set { _LocalName = value; }
        }

        /// <summary>
        /// CarPlateIP
        /// </summary>
        public string CarPlateIP
        {
            // Held as a plain string with no address parsing or format check here, so a bad value
            // only surfaces where it is used.
            get { return _CarPlateIP; }
            set { _CarPlateIP = value; }
        }

        /// <summary>
        /// LineID
        /// </summary>
        public int LineID
        {
            // LineID, DeviceID and DotID share their names with the inlineid, inDeviceID and
            // indotid fields, and their out counterparts, on the card and plate records.
            get { return _LineID; }
            set { _LineID = value; }
        }

        /// <summary>
        /// DeviceID
        /// </summary>
        public int DeviceID
        {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }

        /// <summary>
        /// DotID
        /// </summary>
        public int DotID
        {
            get { return _DotID; }
            set { _DotID = value; }
        }

        /// <summary>
        /// ParkIN
        /// </summary>
        public bool ParkIN
        {
            // Starts false, so a camera record built without setting it is not flagged ParkIN.
            get { return _ParkIN; }
            set { _ParkIN = value; }
        }

        /// <summary>
        /// Connected
        /// </summary>
        public bool Connected
        {
            // Starts false. It is an ordinary stored field, so it holds whatever was last written,
            // not a live connection state.
            get { return _Connected; }
            set { _Connected = value; }
        }
    }
}
