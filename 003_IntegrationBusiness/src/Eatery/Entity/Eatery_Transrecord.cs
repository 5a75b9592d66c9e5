/*
 * Records one posting: a date and a time, a week code, a posting type, the LineID, DPUID and DotID
 * numbers, the card and person identifiers, the group and kind, a count, a decimal amount and the
 * operator name. It is the widest of these entities and the only one that carries GroupID,
 * EatKindID and EatNumber together with card data. It therefore sits by property name alone
 * between the keys of Eatery_Kinds and Eatery_Money and the card fields of the history classes. No
 * method relates any of its fields to another.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 餐补过账记录
    /// </summary>
    [BaseAttribute("Eatery_Transrecord")]
    public class Eatery_Transrecord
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
        /// 餐补日期
        /// </summary>
        private DateTime _eatdate;
        /// <summary>
        /// EatDate and EatTime are separate DateTime values with no initializer, so both start at
        /// DateTime.MinValue. Nothing forces EatDate to be at midnight or to fall on the same day
        /// as EatTime.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatDate")]
        public DateTime EatDate
        {
            set { this._eatdate = value; }
            get { return this._eatdate; }
        }

        /// <summary>
        /// 就餐时间
        /// </summary>
        private DateTime _eattime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatTime")]
        public DateTime EatTime
        {
            set { this._eattime = value; }
            get { return this._eattime; }
        }
        /// <summary>
        /// 星期号
        /// </summary>
        private int _weekcode;
        /// <summary>
        /// WeekCode is stored independently and is not computed from EatDate, so the caller must
        /// set it. If a caller derives it as (int)EatDate.DayOfWeek, Sunday gives 0 and Saturday
        /// gives 6.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "WeekCode")]
        public int WeekCode
        {
            set { this._weekcode = value; }
            get { return this._weekcode; }
        }
        /// <summary>
        /// 过账类型
        /// </summary>
        private int _eattype = 0;
        /// <summary>
        /// EatType starts at 0 and accepts any int. No allowed values are defined here.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatType")]
        public int EatType
        {
            set { this._eattype = value; }
            get { return this._eattype; }
        }
        /// <summary>
        /// 线路号
        /// </summary>
        private int _lineid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LineID")]
        public int LineID
        {
            set { this._lineid = value; }
            get { return this._lineid; }
        }
        /// <summary>
        /// 设备号
        /// </summary>
        private int _dpuid;
        /// <summary>
        /// LineID, DPUID and DotID are plain ints that default to 0 with no range check. An unset
        /// value cannot be told apart from a real 0.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DPUID")]
        public int DPUID
        {
            set { this._dpuid = value; }
            get { return this._dpuid; }
        }
        /// <summary>
        /// 门编号
        /// </summary>
        private int _dotid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DotID")]
        public int DotID
        {
            set { this._dotid = value; }
            get { return this._dotid; }
        }
        /// <summary>
        /// 账号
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
        /// 群组编号
        /// </summary>
        private int _groupid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GroupID")]
        public int GroupID
        {
            set { this._groupid = value; }
            get { return this._groupid; }
        }

        /// <summary>
        /// 格式编号
        /// </summary>
        private int _eatkindid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindID")]
        public int EatKindID
        {
            set { this._eatkindid = value; }
            get { return this._eatkindid; }
        }

        /// <summary>
        /// 收费次数
        /// </summary>
        private int _eatnumber;
        /// <summary>
        /// EatNumber has no initializer and starts at 0. The setter accepts negatives as well.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatNumber")]
        public int EatNumber
        {
            set { this._eatnumber = value; }
            get { return this._eatnumber; }
        }

        /// <summary>
        /// 餐补金额
        /// </summary>
        private decimal _eatmoney = 0;
        /// <summary>
        /// EatMoney is stored as given. It is not computed from EatNumber or looked up from an
        /// Eatery_Money row, so a record with EatNumber 2 and EatMoney 5.00m keeps exactly those
        /// values.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatMoney")]
        public decimal EatMoney
        {
            set { this._eatmoney = value; }
            get { return this._eatmoney; }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        private string _opname;
        /// <summary>
        /// As with the card strings, OPName is null until assigned.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OPName")]
        public string OPName
        {
            set { this._opname = value; }
            get { return this._opname; }
        }




    }
}
