/*
 * Holds the decimal amounts for one combination of GroupID, EatKindID and EatNumber: EatMoney plus
 * two further amounts. It is a logic-free property bag. GroupID and EatKindID carry the same names
 * as in Eatery_Kinds and Eatery_Transrecord, but nothing here ties them together.
 */
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 格式费用管理
    /// </summary>
    [BaseAttribute("Eatery_Money")]
    public class Eatery_Money
    {

        /// <summary>
        /// 群組號
        /// </summary>
        private int _groupid = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GroupID")]
        public int GroupID
        {
            set { this._groupid = value; }
            get { return this._groupid; }
        }

        /// <summary>
        /// 格式ID
        /// </summary>
        private int _eatkindid;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindID")]
        public int EatKindID
        {
            set { this._eatkindid = value; }
            get { return this._eatkindid; }
        }

        /// <summary>
        /// 收费类别
        /// </summary>
        private int _eatnumber;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatNumber")]
        public int EatNumber
        {
            set { this._eatnumber = value; }
            get { return this._eatnumber; }
        }

        /// <summary>
        /// 餐费
        /// </summary>
        private decimal _eatmoney = 0;
        /// <summary>
        /// Amounts use decimal, so base-ten values add exactly: 0.10m + 0.20m gives 0.30m with no
        /// binary rounding. The explicit = 0 initializers equal the type defaults and change
        /// nothing.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatMoney")]
        public decimal EatMoney
        {
            set { this._eatmoney = value; }
            get { return this._eatmoney; }
        }

        /// <summary>
        /// 每日补助金额
        /// </summary>
        private decimal _eatdayoffmoney = 0;
        /// <summary>
        /// The two allowance amounts are separate fields with no relation computed between them or
        /// to EatMoney. Any decimal, negatives included, is accepted.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatDayoffMoney")]
        public decimal EatDayoffMoney
        {
            set { this._eatdayoffmoney = value; }
            get { return this._eatdayoffmoney; }
        }

        /// <summary>
        /// 每月补助金额
        /// </summary>
        private decimal _eatholidaymoney = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatHolidayMoney")]
        public decimal EatHolidayMoney
        {
            set { this._eatholidaymoney = value; }
            get { return this._eatholidaymoney; }
        }



    }
}
