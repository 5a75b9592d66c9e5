/*
 * Records one subsidy entry: when it happened, how much, an integer type, the person ID, the card
 * identifiers CardZN, CardID, CardNO and CardHex, and the operator name. Its layout matches
 * Eatery_SupplyMoney and Eatery_TakeMoney field for field, apart from the names of the time,
 * amount and type. Like them, it is a field-backed property bag with no logic, so the sign, range
 * and consistency of the values are up to callers.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 餐补额外补助管理
    /// </summary>
    [BaseAttribute("Eatery_SubsidyMoney")]
    public class Eatery_SubsidyMoney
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
        /// 补助时间
        /// </summary>
        private DateTime _subsidytime = DateTime.Now;
        /// <summary>
        /// SubsidyTime takes the local DateTime.Now when the instance is constructed. It therefore
        /// records when the object was created unless the setter assigns another time.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SubsidyTime")]
        public DateTime SubsidyTime
        {
            set { this._subsidytime = value; }
            get { return this._subsidytime; }
        }

        /// <summary>
        /// 补助金额
        /// </summary>
        private decimal _subsidymoney = 0;
        /// <summary>
        /// The setter takes any decimal, including zero and negatives, without rounding. A value
        /// such as 12.345m keeps all three decimal places.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SubsidyMoney")]
        public decimal SubsidyMoney
        {
            set { this._subsidymoney = value; }
            get { return this._subsidymoney; }
        }

        /// <summary>
        /// 补助类型
        /// </summary>
        private int _subsidytype = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SubsidyType")]
        public int SubsidyType
        {
            set { this._subsidytype = value; }
            get { return this._subsidytype; }
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        private int _personnelid;
        /// <summary>
        /// PersonnelID has no initializer, so it is 0 until set. This matches Eatery_LoseHis, where
        /// the 0 is written out explicitly.
        /// </summary>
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
