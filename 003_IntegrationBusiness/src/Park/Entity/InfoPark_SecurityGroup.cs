/*
 * Holds a security group's ID, name and an order number behind plain pass-through properties; the
 * class is [Serializable] and passes Park_SecurityGroup through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 通行权分组
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_SecurityGroup")]
    public class InfoPark_SecurityGroup
    {
        #region Fields
        int securityGroupId = 0;
        string securityGroupName = "";
        /// <summary>
        /// orderId starts at 65535 instead of 0, so a group whose OrderID is never assigned carries
        /// that value; the ID starts at 0 and the name empty.
        /// </summary>
        int orderId = 65535;
        #endregion

        #region Constructors
        public InfoPark_SecurityGroup()
        {}
        #endregion

        #region Properties

            public int SecurityGroupID
            {
                set { this.securityGroupId=value; }
                get { return securityGroupId; } 
            }

            public string SecurityGroupName
            {
                set { this.securityGroupName=value; }
                get { return securityGroupName; } 
            }

            public int OrderID
            {
                set { this.orderId=value; }
                get { return orderId; } 
            }
        #endregion
    }
}
