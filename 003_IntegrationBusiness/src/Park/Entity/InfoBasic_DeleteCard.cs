using System;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Record of a cancelled card, mapped by BaseAttribute to the Basic_DeleteCard table. It
    /// carries the same card number fields as InfoBasic_IssueCard, so a cancellation can be matched
    /// to its issue record by those fields.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 注销卡
    /// </summary>	
    [BaseAttribute("Basic_DeleteCard")]
    public class InfoBasic_DeleteCard
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
        private int __AutoID;
        /// <summary>
        /// 销卡时间
        /// </summary>	
        private DateTime __DeleteCardTime = DateTime.Now;
        /// <summary>
        /// 返还现金
        /// </summary>	
        private decimal __BackBalance = 0;
        /// <summary>
        /// 返还押金
        /// </summary>	
        private decimal __BackForegift= 0;
        /// <summary>
        /// 返还金钱数
        /// </summary>	
        private decimal __BackMoney= 0;
        /// <summary>
        /// 是否写卡
        /// </summary>	
        private bool __HaveCard = false;
        /// <summary>
        /// 人事编号
        /// </summary>	
        private int __PersonnelID;
        /// <summary>
        /// 卡号流水
        /// </summary>	
        private string __CardZN;
        /// <summary>
        /// 逻辑卡号
        /// </summary>	
        private string __CardID;
        /// <summary>
        /// 物理卡号
        /// </summary>	
        private string __CardNO;
        /// <summary>
        /// 卡面卡号
        /// </summary>	
        private string __CardHex;
        /// <summary>
        /// 操作员
        /// </summary>	
        private string __OPName;
        /// <summary>
        /// 工作站编号
        /// </summary>	
        private int __OPWorkID;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int AutoID
        {
            set { this.__AutoID = value; }
            get { return this.__AutoID; }
        }
        /// <summary>
        /// 销卡时间
        /// </summary>	
        public DateTime DeleteCardTime
        {
            // DeleteCardTime defaults to the moment the object is built, not the moment it is
            // saved, so a record held open before saving keeps the earlier time unless it is set
            // here.
            set { this.__DeleteCardTime = value; }
            get { return this.__DeleteCardTime; }
        }
        /// <summary>
        /// 返还现金
        /// </summary>	
        public decimal BackBalance
        {
            // The three refund amounts start at zero and are kept separately; nothing in this
            // class checks that BackMoney equals BackBalance plus BackForegift, so callers must
            // keep them consistent.
            set { this.__BackBalance = value; }
            get { return this.__BackBalance; }
        }
        /// <summary>
        /// 返还押金
        /// </summary>	
        public decimal BackForegift
        {
            set { this.__BackForegift = value; }
            get { return this.__BackForegift; }
        }
        /// <summary>
        /// 返还金钱数
        /// </summary>	
        public decimal BackMoney
        {
            set { this.__BackMoney = value; }
            get { return this.__BackMoney; }
        }
        /// <summary>
        /// 是否写卡
        /// </summary>	
        public bool HaveCard
        {
            // HaveCard is false by default, so a record that never sets it reads as a cancellation
            // without a card write.
            set { this.__HaveCard = value; }
            get { return this.__HaveCard; }
        }
        /// <summary>
        /// 人事编号
        /// </summary>	
        public int PersonnelID
        {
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
            // OPWorkID is a plain int, so an unset value stays zero and cannot be told apart from
            // workstation zero.
            set { this.__OPWorkID = value; }
            get { return this.__OPWorkID; }
        }
    }
}
