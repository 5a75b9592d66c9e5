/*
 * Pairs one operator code with one AddressID, tagged Basic_OperatorsAddressRight through
 * MADTL.ORM's BaseAttribute. An operator with several IDs therefore needs one instance per ID, and
 * nothing here stops the same pair from being created twice.
 */
using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    [Serializable]
    [BaseAttribute("Basic_OperatorsAddressRight")]
    public class InfoBasic_OperatorsAddressRight
    {
        /// <summary>
        /// 操作员代码
        /// </summary>	
          string __OPName;
        /// <summary>
        /// 菜单编号
        /// </summary>	
        int __AddressID;

        /// <summary>
        /// 操作员代码
        /// </summary>	
        public string OPName
        {
            set { this.__OPName = value; }
            get { return this.__OPName; }
        }
        /// <summary>
        /// 菜单编号
        /// </summary>	
        public int AddressID
        {
            set { this.__AddressID = value; }
            get { return this.__AddressID; }
        }
    }

}
