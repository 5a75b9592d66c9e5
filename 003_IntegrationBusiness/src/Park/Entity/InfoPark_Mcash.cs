/*
 * Holds one cash top-up record: card identifiers, personnel and operator details, the amount, a
 * count of bought days with a from/to date range, and a free-text note. Every property is a plain
 * pass-through to one private field with no validation, so nothing here checks that buydateto
 * follows buydatefrom or that buydays matches the range. The class is [Serializable] and passes
 * Park_Mcash through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 现金充值
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_Mcash")]
    public class InfoPark_Mcash
    {
        #region Fields
        int autoId;
        /// <summary>
        /// evTime, buyDateFrom and buyDateTo each call DateTime.Now in field-initializer order
        /// while the object is built, so a fresh instance holds the local construction time in all
        /// three, possibly a few ticks apart.
        /// </summary>
        System.DateTime evTime = System.DateTime.Now;
        int personnelId;
        /// <summary>
        /// The card strings and noteText start null, while operatorName starts empty.
        /// </summary>
        string cardZN;
        string cardId;
        string cardNo;
        string cardHex;
        string noteText;
        decimal cashAmount = 0;
        int buyDays = 0;
        System.DateTime buyDateFrom = System.DateTime.Now;
        System.DateTime buyDateTo = System.DateTime.Now;
        string operatorName = "";
        int opWorkId;
        #endregion

        #region Constructors
        public InfoPark_Mcash()
        {
        }
        #endregion

        #region Properties

        public int AutoID
        {
            set { this.autoId = value; }
            get { return autoId; }
        }

        public System.DateTime EVTime
        {
            set { this.evTime = value; }
            get { return evTime; }
        }

        public int PersonnelID
        {
            set { this.personnelId = value; }
            get { return personnelId; }
        }

        public string CardZN
        {
            set { this.cardZN = value; }
            get { return cardZN; }
        }

        public string CardID
        {
            set { this.cardId = value; }
            get { return cardId; }
        }

        public string CardNO
        {
            set { this.cardNo = value; }
            get { return cardNo; }
        }

        public string CardHex
        {
            set { this.cardHex = value; }
            get { return cardHex; }
        }

        /// <summary>
        /// cash is a decimal, so amounts keep exact decimal digits instead of binary rounding; it
        /// starts at 0.
        /// </summary>
        public decimal cash
        {
            set { this.cashAmount = value; }
            get { return cashAmount; }
        }
        public int buydays
        {
            set { this.buyDays = value; }
            get { return buyDays; }
        }
        public System.DateTime buydatefrom
        {
            set { this.buyDateFrom = value; }
            get { return buyDateFrom; }
        }
        public System.DateTime buydateto
        {
            set { this.buyDateTo = value; }
            get { return buyDateTo; }
        }

        public string notes
        {
            set { this.noteText = value; }
            get { return noteText; }
        }

        public string opname
        {
            set { this.operatorName = value; }
            get { return operatorName; }
        }

        public int OPWorkID
        {
            set { this.opWorkId = value; }
            get { return opWorkId; }
        }
        #endregion
    }
}
