/*
 * Records one entry with an auto number, a time, an integer type, a person ID, four card
 * identifiers (CardZN, CardID, CardNO, CardHex) and an operator name. Like the other entities
 * here, it is a property bag of private fields whose Field attributes repeat each property name as
 * FieldName. It holds no logic, so the card identifiers are stored side by side and nothing
 * converts or cross-checks them.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 餐补补助丢失管理
    /// </summary>
    [BaseAttribute("Eatery_LoseHis")]
    public class Eatery_LoseHis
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
        /// 丢失时间
        /// </summary>
        private DateTime _losetime = DateTime.Now;
        /// <summary>
        /// The initializer runs when the object is constructed, so LoseTime holds the local clock
        /// at construction, not at save time. An object built at 11:58 and stored at 12:03 keeps
        /// 11:58 unless LoseTime is set.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LoseTime")]
        public DateTime LoseTime
        {
            set { this._losetime = value; }
            get { return this._losetime; }
        }


        /// <summary>
        /// 丢失类型
        /// </summary>
        private int _losetype = 1;
        /// <summary>
        /// LoseType starts at 1, unlike the type fields of Eatery_SubsidyMoney, Eatery_SupplyMoney
        /// and Eatery_TakeMoney, which start at 0. Code that relies on the default gets 1 here.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LoseType")]
        public int LoseType
        {
            set { this._losetype = value; }
            get { return this._losetype; }
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        private int _personnelid = 0;
        /// <summary>
        /// The explicit 0 equals the int default. PersonnelID therefore reads 0 until a caller sets
        /// it.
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
