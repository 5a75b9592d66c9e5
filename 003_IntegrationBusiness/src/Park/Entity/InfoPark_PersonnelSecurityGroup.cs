/*
 * Pairs one personnel ID with one security group ID, each behind a plain property; the class is
 * [Serializable] and passes Park_PersonnelSecurityGroup through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 人员通行权
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_PersonnelSecurityGroup")]
    public class InfoPark_PersonnelSecurityGroup
    {
        #region Fields
        /// <summary>
        /// Neither ID has an initializer, so both are 0 until set; nothing here checks either
        /// against existing records.
        /// </summary>
        int personnelId;
        int securityGroupId;
        #endregion

        #region Constructors
        public InfoPark_PersonnelSecurityGroup()
        {}
        #endregion

        #region Properties

            public int PersonnelID
            {
                set { this.personnelId=value; }
                get { return personnelId; } 
            }

            public int SecurityGroupID
            {
                set { this.securityGroupId=value; }
                get { return securityGroupId; } 
            }
        #endregion
    }
}
