using System;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 持卡人深卡免费列表
    /// </summary>
    [Serializable]
    [MADTL.ORM.Base("Park_CardFreeList")]
    public class InfoPark_CardFreeList
    {
        /// <summary>
        /// 流水自动编号
        /// </summary>
        private int _AutoID;

        /// <summary>
        /// 事件产生时间
        /// </summary>
        private DateTime _EVTime = DateTime.Now;

        /// <summary>
        /// 持卡人ID
        /// </summary>
        private int _PersonnelID;

        /// <summary>
        /// 卡区名称
        /// </summary>
        private string _CardZN;

        /// <summary>
        /// 卡区对应值
        /// </summary>
        private string _CardID;

        /// <summary>
        /// 物理卡号
        /// </summary>
        private string _CardNO;

        /// <summary>
        /// 卡HEX
        /// </summary>
        private string _CardHex;

        /// <summary>
        /// 余额
        /// </summary>
        private decimal _FreeMoney = 0;

        /// <summary>
        /// 操作员
        /// </summary>
        private string _opname;
        /// <summary/>
        public InfoPark_CardFreeList()
        {
        }
        /// <summary>
        /// AutoID
        /// </summary>
        public int AutoID
        {
            // Stays 0 until assigned, because nothing in this class generates the number.
            get { return _AutoID; }
            set { _AutoID = value; }
        }

        /// <summary>
        /// EVTime
        /// </summary>
        public DateTime EVTime
        {
            // The default comes from the local clock when the object is constructed, not when it
            // is saved, so a record built early and stored later keeps the earlier time.
            get { return _EVTime; }
            set { _EVTime = value; }
        }

        /// <summary>
        /// PersonnelID
        /// </summary>
        public int PersonnelID
        {
            get { return _PersonnelID; }
            set { _PersonnelID = value; }
        }

        /// <summary>
        /// CardZN
        /// </summary>
        public string CardZN
        {
            get { return _CardZN; }
            set { _CardZN = value; }
        }

        /// <summary>
        /// CardID
        /// </summary>
        public string CardID
        {
            get { return _CardID; }
            set { _CardID = value; }
        }

        /// <summary>
        /// CardNO
        /// </summary>
        public string CardNO
        {
            get { return _CardNO; }
            set { _CardNO = value; }
        }

        /// <summary>
        /// CardHex
        /// </summary>
        public string CardHex
        {
            // CardHex and CardNO are separate strings. Setting one never updates the other, so
            // callers keep them in step.
            get { return _CardHex; }
            set { _CardHex = value; }
        }

        /// <summary>
        /// FreeMoney
        /// </summary>
        public decimal FreeMoney
        {
            // Starts at 0 and accepts any decimal value, negative included. Decimal keeps cent
            // amounts exact, so 0.10 plus 0.20 is exactly 0.30.
            get { return _FreeMoney; }
            set { _FreeMoney = value; }
        }

        /// <summary>
        /// opname
        /// </summary>
        public string opname
        {
            get { return _opname; }
            set { _opname = value; }
        }
    }
}
