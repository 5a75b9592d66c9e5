/*
 * Links one security group to one point given by line, device, dot and ParkATG numbers, the same
 * four numbers InfoPark_ParkATGName uses. Properties are plain pass-throughs; the class is
 * [Serializable] and passes Park_SecurityGroupDetail through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 通行权详细信息
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_SecurityGroupDetail")]
    public class InfoPark_SecurityGroupDetail
    {
        #region Fields
        /// <summary>
        /// All five IDs start at 0, so an unset instance refers to group 0 and point 0, 0, 0, 0;
        /// duplicates or unknown IDs are not checked here.
        /// </summary>
        int securityGroupId = 0;
        int lineId = 0;
        int deviceId = 0;
        int dotId = 0;
        int parkATG = 0;
        #endregion

        #region Constructors
        public InfoPark_SecurityGroupDetail()
        {
        }
        #endregion

        #region Properties

        public int SecurityGroupID
        {
            set { this.securityGroupId = value; }
            get { return securityGroupId; }
        }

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
        #endregion
    }
}
