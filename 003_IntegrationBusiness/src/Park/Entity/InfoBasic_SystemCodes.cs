/*
 * Holds one code item under the MADTL.ORM BaseAttribute name Basic_SystemCodes: two ints, DictID
 * and ItemID, a string SPDCode, and 17 name strings, one per suffix from ENG to IND. Every
 * property is a bare get and set over its field. The constructor is empty, so both IDs start at 0
 * and all 18 strings start null. The 17 suffixes match, in the same order, those of InfoPark_Area.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_SystemCodes")]
    public class InfoBasic_SystemCodes
    {
        /// <summary>
        /// dictID and itemID are separate ints; nothing here enforces that a pair is unique or that
        /// either is non-zero.
        /// </summary>
        private int dictID;
        private int itemID;
        /// <summary>
        /// spdCode is just a string; no format or length is checked.
        /// </summary>
        private string spdCode;
        /// <summary>
        /// One field per suffix, 17 in all; adding a suffix needs both a field and a property, and
        /// reading an unfilled one returns null, not a value from another suffix, since there is no
        /// fallback.
        /// </summary>
        private string itemENGName;
        private string itemCHSName;
        private string itemCHTName;
        private string itemFREName;
        private string itemGREName;
        private string itemHEBName;
        private string itemHUNName;
        private string itemITAName;
        private string itemNOBName;
        private string itemRUSName;
        private string itemSPAName;
        private string itemTURName;
        private string itemPORName;
        private string itemPOLName;
        private string itemSELName;
        private string itemLATName;
        private string itemINDName;

        /// <summary>
        /// Empty constructor: an instance built with new has DictID 0, ItemID 0 and every name null
        /// until the caller fills them.
        /// </summary>
        public InfoBasic_SystemCodes()
        {
        }

        public int DictID
        {
            get
            {
                return dictID;
            }
            set
            {
                dictID = value;
            }
        }

        public int ItemID
        {
            get
            {
                return itemID;
            }
            set
            {
                itemID = value;
            }
        }

        public string SPDCode
        {
            get
            {
                return spdCode;
            }
            set
            {
                spdCode = value;
            }
        }

        /// <summary>
        /// Each Item...Name property maps to the field with the same suffix, for example
        /// ItemENGName reads and writes itemENGName; the class offers no lookup by suffix key, so
        /// callers must pick the property themselves.
        /// </summary>
        public string ItemENGName
        {
            get
            {
                return itemENGName;
            }
            set
            {
                itemENGName = value;
            }
        }

        /// <summary>
        /// ItemCHSName and ItemCHTName differ only in one letter of their suffix; they are distinct
        /// fields, and writing one leaves the other untouched.
        /// </summary>
        public string ItemCHSName
        {
            get
            {
                return itemCHSName;
            }
            set
            {
                itemCHSName = value;
            }
        }

        public string ItemCHTName
        {
            get
            {
                return itemCHTName;
            }
            set
            {
                itemCHTName = value;
            }
        }

        public string ItemFREName
        {
            get
            {
                return itemFREName;
            }
            set
            {
                itemFREName = value;
            }
        }

        public string ItemGREName
        {
            get
            {
                return itemGREName;
            }
            set
            {
                itemGREName = value;
            }
        }

        public string ItemHEBName
        {
            get
            {
                return itemHEBName;
            }
            set
            {
                itemHEBName = value;
            }
        }

        public string ItemHUNName
        {
            get
            {
                return itemHUNName;
            }
            set
            {
                itemHUNName = value;
            }
        }

        public string ItemITAName
        {
            get
            {
                return itemITAName;
            }
            set
            {
                itemITAName = value;
            }
        }

        public string ItemNOBName
        {
            get
            {
                return itemNOBName;
            }
            set
            {
                itemNOBName = value;
            }
        }

        public string ItemRUSName
        {
            get
            {
                return itemRUSName;
            }
            set
            {
                itemRUSName = value;
            }
        }

        public string ItemSPAName
        {
            get
            {
                return itemSPAName;
            }
            set
            {
                itemSPAName = value;
            }
        }

        public string ItemTURName
        {
            get
            {
                return itemTURName;
            }
            set
            {
                itemTURName = value;
            }
        }

        public string ItemPORName
        {
            get
            {
                return itemPORName;
            }
            set
            {
                itemPORName = value;
            }
        }

        public string ItemPOLName
        {
            get
            {
                return itemPOLName;
            }
            set
            {
                itemPOLName = value;
            }
        }

        public string ItemSELName
        {
            get
            {
                return itemSELName;
            }
            set
            {
                itemSELName = value;
            }
        }

        public string ItemLATName
        {
            get
            {
                return itemLATName;
            }
            set
            {
                itemLATName = value;
            }
        }

        public string ItemINDName
        {
            get
            {
                return itemINDName;
            }
            set
            {
                itemINDName = value;
            }
        }
    }
}
