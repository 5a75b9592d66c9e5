/*
 * Holds one user group as a GroupID and GroupName pair, tagged Basic_Groups through MADTL.ORM's
 * BaseAttribute. Both properties read and write their fields with no checks, so an unset GroupName
 * stays null and an unset GroupID stays 0.
 */
using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    [Serializable]
    [BaseAttribute("Basic_Groups")]
    public class InfoBasic_Groups
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
          int __GroupID;
        /// <summary>
        /// 用户组名称
        /// </summary>	
        string __GroupName;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int GroupID
        {
            set { this.__GroupID = value; }
            get { return this.__GroupID; }
        }
        /// <summary>
        /// 用户组名称
        /// </summary>	
        public string GroupName
        {
            set { this.__GroupName = value; }
            get { return this.__GroupName; }
        }
    }


}
