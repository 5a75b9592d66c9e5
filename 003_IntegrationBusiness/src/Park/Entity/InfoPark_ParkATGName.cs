/*
 * Holds a display name for one point identified by line, device, dot and ParkATG numbers.
 * Properties are plain pass-throughs to private fields; the class is [Serializable] and passes
 * Park_ParkATGName through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 设备点定义
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_ParkATGName")]
    public class InfoPark_ParkATGName
    {
        #region Fields
        /// <summary>
        /// All four numbers start at 0 and the name starts empty, so an instance never assigned
        /// holds coordinates 0, 0, 0, 0 and an empty name.
        /// </summary>
        int lineId = 0;
        int deviceId = 0;
        int dotId = 0;
        int parkATG = 0;
        string parkATGName = "";
        #endregion

        #region Constructors
        public InfoPark_ParkATGName()
        {
        }
        #endregion

        #region Properties

        public int LineID
        {
            set { this.lineId = value; }
            get { return lineId; }
        }

        public int DeviceID
        {
            set { this.deviceId = value; }
            get { return deviceId; }
        }

        public int DotID
        {
            set { this.dotId = value; }
            get { return dotId; }
        }

        public int ParkATG
        {
            set { this.parkATG = value; }
            get { return parkATG; }
        }

        public string ParkATGName
        {
            set { this.parkATGName = value; }
            get { return parkATGName; }
        }
        #endregion
    }
}
