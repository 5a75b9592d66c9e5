using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Record of an issued card for the Basic_IssueCard table, with the deposit and issue fee taken
    /// at issue.
    /// </summary>
    [Serializable]
    [BaseAttribute("Basic_IssueCard")]
    public class InfoBasic_IssueCard
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
        int __AutoID;
        /// <summary>
        /// 发卡时间
        /// </summary>	
        DateTime __CreateCardTime = DateTime.Now;
        /// <summary>
        /// 押金
        /// </summary>	
        decimal __Foregift = 0;
        /// <summary>
        /// 发卡费
        /// </summary>	
        decimal __Charge = 0;
        /// <summary>
        /// 人事编号
        /// </summary>	
        int __PersonnelID;
        /// <summary>
        /// 卡号流水
        /// </summary>	
        string __CardZN;
        /// <summary>
        /// 逻辑卡号
        /// </summary>	
        string __CardID;
        /// <summary>
        /// 物理卡号
        /// </summary>	
        string __CardNO;
        /// <summary>
        /// 卡面卡号
        /// </summary>	
        string __CardHex;
        /// <summary>
        /// 操作员
        /// </summary>	
        string __OPName;
        /// <summary>
        /// 工作站编号
        /// </summary>	
        int __OPWorkID;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int AutoID
        {
            set { this.__AutoID = value; }
            get { return this.__AutoID; }
        }
        /// <summary>
        /// 发卡时间
        /// </summary>	
        public DateTime CreateCardTime
        {
            // CreateCardTime defaults to the moment the object is built, so it must be set
            // explicitly when loading or copying an older issue.
            set { this.__CreateCardTime = value; }
            get { return this.__CreateCardTime; }
        }
        /// <summary>
        /// 押金
        /// </summary>	
        public decimal Foregift
        {
            // Foregift and Charge default to zero, so a card issued without setting them is
            // recorded as free with no deposit.
            set { this.__Foregift = value; }
            get { return this.__Foregift; }
        }
        /// <summary>
        /// 发卡费
        /// </summary>	
        public decimal Charge
        {
            set { this.__Charge = value; }
            get { return this.__Charge; }
        }
        /// <summary>
        /// 人事编号
        /// </summary>	
        public int PersonnelID
        {
            // PersonnelID is an int with no default, so an unset holder reads as zero.
            set { this.__PersonnelID = value; }
            get { return this.__PersonnelID; }
        }
        /// <summary>
        /// 卡号流水
        /// </summary>	
        public string CardZN
        {
            set { this.__CardZN = value; }
            get { return this.__CardZN; }
        }
        /// <summary>
        /// 逻辑卡号
        /// </summary>	
        public string CardID
        {
            set { this.__CardID = value; }
            get { return this.__CardID; }
        }
        /// <summary>
        /// 物理卡号
        /// </summary>	
        public string CardNO
        {
            set { this.__CardNO = value; }
            get { return this.__CardNO; }
        }
        /// <summary>
        /// 卡面卡号
        /// </summary>	
        public string CardHex
        {
            set { this.__CardHex = value; }
            get { return this.__CardHex; }
        }
        /// <summary>
        /// 操作员
        /// </summary>	
        public string OPName
        {
            set { this.__OPName = value; }
            get { return this.__OPName; }
        }
        /// <summary>
        /// 工作站编号
        /// </summary>	
        public int OPWorkID
        {
            set { this.__OPWorkID = value; }
            get { return this.__OPWorkID; }
        }
    }

}
