/*
 * Holds a group ID, a kind ID and a start and end DateTime, each exposed as a field-backed get/set
 * property whose Field attribute repeats the property name as FieldName.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 格式列表
    /// </summary>
    [BaseAttribute("Eatery_Kinds")]
    public class Eatery_Kinds
    {

        /// <summary>
        /// 群組號
        /// </summary>
        private int _groupid;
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
        /// 餐次開始時間
        /// </summary>
        private DateTime _eatstarttime;
        /// <summary>
        /// Neither time has an initializer, so an unset one is DateTime.MinValue, the earliest
        /// representable value. Nothing checks that EatStartTime comes before EatEndTime.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatStartTime")]
        public DateTime EatStartTime
        {
            set { this._eatstarttime = value; }
            get { return this._eatstarttime; }
        }

        /// <summary>
        /// 餐次結束時間
        /// </summary>
        private DateTime _eatendtime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatEndTime")]
        public DateTime EatEndTime
        {
            set { this._eatendtime = value; }
            get { return this._eatendtime; }
        }

    }
}
