/*
 * Records one entry with the same layout as Eatery_SubsidyMoney: an auto number, a time, a decimal
 * amount, an integer type, the person and card identifiers, and the operator name. Each member is
 * a private field exposed through a get/set property whose Field attribute sets UpdateFlag and
 * AddFlag and gives a FieldName equal to the property name. Renaming a property therefore does not
 * rename its FieldName unless that string is edited too.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 餐补补贴管理
    /// </summary>
    [BaseAttribute("Eatery_SupplyMoney")]
    public class Eatery_SupplyMoney
    {
        /// <summary>
        /// 自动编号
        /// </summary>
        private int _autoid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoID")]
        public int AutoID
        {
            set { this._autoid = value; }
            get { return this._autoid; }
        }

        /// <summary>
        /// 补贴时间
        /// </summary>
        private DateTime _supplytime = DateTime.Now;
        /// <summary>
        /// SupplyTime is captured once per instance from the local clock at construction. Two
        /// objects created a moment apart get different SupplyTime values unless one is
        /// overwritten.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SupplyTime")]
        public DateTime SupplyTime
        {
            set { this._supplytime = value; }
            get { return this._supplytime; }
        }

        /// <summary>
        /// 补贴金额
        /// </summary>
        private decimal _supplymoney = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SupplyMoney")]
        public decimal SupplyMoney
        {
            set { this._supplymoney = value; }
            get { return this._supplymoney; }
        }

        /// <summary>
        /// 补贴类型
        /// </summary>
        private int _supplytype = 0;
        /// <summary>
        /// SupplyType starts at 0. The class defines no set of allowed values, so any int is
        /// accepted.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SupplyType")]
        public int SupplyType
        {
            set { this._supplytype = value; }
            get { return this._supplytype; }
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        private int _personnelid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelID")]
        public int PersonnelID
        {
            set { this._personnelid = value; }
            get { return this._personnelid; }
        }

        /// <summary>
        /// 帐号
        /// </summary>
        private string _cardzn;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardZN")]
        public string CardZN
        {
            set { this._cardzn = value; }
            get { return this._cardzn; }
        }

        /// <summary>
        /// 卡厂编码
        /// </summary>
        private string _cardid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardID")]
        public string CardID
        {
            set { this._cardid = value; }
            get { return this._cardid; }
        }

        /// <summary>
        /// Mifare卡号
        /// </summary>
        private string _cardno;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardNO")]
        public string CardNO
        {
            set { this._cardno = value; }
            get { return this._cardno; }
        }

        /// <summary>
        /// 16进制卡号
        /// </summary>
        private string _cardhex;
        /// <summary>
        /// CardHex is stored as given. Nothing in this class computes it from CardNO or checks one
        /// against the other.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardHex")]
        public string CardHex
        {
            set { this._cardhex = value; }
            get { return this._cardhex; }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        private string _opname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OPName")]
        public string OPName
        {
            set { this._opname = value; }
            get { return this._opname; }
        }


    }
}
