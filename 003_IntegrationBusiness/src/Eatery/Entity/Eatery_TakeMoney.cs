/*
 * Records one TakeMoney entry with the same layout as the subsidy and supply classes: auto number,
 * time, decimal amount, integer type, person and card identifiers, and operator name. It has only
 * field-backed properties tagged with Field attributes whose FieldName repeats the property name,
 * and no methods, so each value is kept exactly as the caller assigns it.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 餐补钱领取管理
    /// </summary>
    [BaseAttribute("Eatery_TakeMoney")]
    public class Eatery_TakeMoney
    {
        /// <summary>
        /// 自动编号
        /// </summary>
        private int _autoid;
        /// <summary>
        /// AutoID is an ordinary settable int with the same attribute flags as the other
        /// properties. This class neither generates nor guards it, and a new instance holds 0.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AutoID")]
        public int AutoID
        {
            set { this._autoid = value; }
            get { return this._autoid; }
        }

        /// <summary>
        /// 领取时间
        /// </summary>
        private DateTime _taketime = DateTime.Now;
        /// <summary>
        /// TakeTime defaults to the local DateTime.Now at construction, which carries
        /// DateTimeKind.Local. Comparing it with a UTC time needs a conversion first, because
        /// DateTime comparison ignores Kind.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TakeTime")]
        public DateTime TakeTime
        {
            set { this._taketime = value; }
            get { return this._taketime; }
        }

        /// <summary>
        /// 领取金额
        /// </summary>
        private decimal _takemoney = 0;
        /// <summary>
        /// The amount is not checked against any balance or against Eatery_Money values. Any
        /// decimal, negative included, is kept.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TakeMoney")]
        public decimal TakeMoney
        {
            set { this._takemoney = value; }
            get { return this._takemoney; }
        }

        /// <summary>
        /// 领取类型
        /// </summary>
        private int _taketype = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TakeType")]
        public int TakeType
        {
            set { this._taketype = value; }
            get { return this._taketype; }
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
        /// <summary>
        /// OPName starts as null. Any string, including an empty one, is stored unchanged.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OPName")]
        public string OPName
        {
            set { this._opname = value; }
            get { return this._opname; }
        }


    }
}
