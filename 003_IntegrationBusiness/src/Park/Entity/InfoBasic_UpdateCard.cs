/*
 * Records one card change for a person under the MADTL.ORM BaseAttribute name Basic_UpdateCard:
 * the PersonnelID, four strings for the previous card, the same four for the new card, the
 * operator name and work ID, a time, a fee and a type. The constructor stamps the time and zeroes
 * the fee and type; every property is a plain pass-through.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_UpdateCard")]
    public class InfoBasic_UpdateCard
    {
        /// <summary>
        /// autoID is never set here and stays 0 on a new instance.
        /// </summary>
        private int autoID;
        private int personnelID;
        /// <summary>
        /// The old-card fields and the new-card fields are independent strings, all null until set;
        /// nothing compares them or requires them to differ.
        /// </summary>
        private string oldCardZN;
        private string oldCardID;
        private string oldCardNO;
        private string oldCardHex;
        private string cardZN;
        private string cardID;
        private string cardNO;
        /// <summary>
        /// The four strings per card are not derived from each other, so cardHex is not computed
        /// from cardNO or cardID and must be filled separately.
        /// </summary>
        private string cardHex;
        private System.DateTime updateCardTime;
        private string opName;
        private int opWorkID;
        /// <summary>
        /// updateFee is a decimal, so amounts keep exact decimal digits rather than binary
        /// floating-point approximations.
        /// </summary>
        private decimal updateFee;
        private int updateType;

        public InfoBasic_UpdateCard()
        {
            // updateCardTime takes DateTime.Now, local time at construction, so it reflects when
            // the object was built unless the caller sets it again later.
            this.updateCardTime = DateTime.Now;
            // new decimal(0) is 0m; it and updateType = 0 only repeat the field defaults.
            this.updateFee = new decimal(0);
            this.updateType = 0;
        }

        public int AutoID
        {
            get
            {
                return autoID;
            }
            set
            {
                autoID = value;
            }
        }

        public System.DateTime UpdateCardTime
        {
            get
            {
                return updateCardTime;
            }
            set
            {
                updateCardTime = value;
            }
        }

        public decimal UpdateFee
        {
            get
            {
                return updateFee;
            }
            set
            {
                updateFee = value;
            }
        }

        public int UpdateType
        {
            get
            {
                return updateType;
            }
            set
            {
                updateType = value;
            }
        }

        public int PersonnelID
        {
            get
            {
                return personnelID;
            }
            set
            {
                personnelID = value;
            }
        }

        /// <summary>
        /// Property names use the upper-case prefix OLD while the fields use old, for example
        /// OLDCardZN maps to oldCardZN.
        /// </summary>
        public string OLDCardZN
        {
            get
            {
                return oldCardZN;
            }
            set
            {
                oldCardZN = value;
            }
        }

        public string OLDCardID
        {
            get
            {
                return oldCardID;
            }
            set
            {
                oldCardID = value;
            }
        }

        public string OLDCardNO
        {
            get
            {
                return oldCardNO;
            }
            set
            {
                oldCardNO = value;
            }
        }

        public string OLDCardHex
        {
            get
            {
                return oldCardHex;
            }
            set
            {
                oldCardHex = value;
            }
        }

        public string CardZN
        {
            get
            {
                return cardZN;
            }
            set
            {
                cardZN = value;
            }
        }

        public string CardID
        {
            get
            {
                return cardID;
            }
            set
            {
                cardID = value;
            }
        }

        public string CardNO
        {
            get
            {
                return cardNO;
            }
            set
            {
                cardNO = value;
            }
        }

        public string CardHex
        {
            get
            {
                return cardHex;
            }
            set
            {
                cardHex = value;
            }
        }

        public string OPName
        {
            get
            {
                return opName;
            }
            set
            {
                opName = value;
            }
        }

        public int OPWorkID
        {
            get
            {
                return opWorkID;
            }
            set
            {
                opWorkID = value;
            }
        }
    }
}
