using System;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 持卡人卡本
    /// </summary>
    [Serializable]
    [MADTL.ORM.Base("Park_CardList")]
    public class InfoPark_CardList
    {
        /// <summary>
        /// 车主ID
        /// </summary>
        private int _PersonnelID;
        /// <summary>
        /// 预付区卡类型
        /// </summary>
        private int _cardtype = 0;

        /// <summary>
        /// 有效期限，常年有效为
        /// </summary>
        private DateTime _expirydate;

        /// <summary>
        /// 改参数为扩展参数(自由出入标识位)
        /// </summary>
        private bool _autoexit = true;

        /// <summary>
        /// 预付区为0，其余区扩展 改参数为扩展参数（地下车库起始位置）
        /// </summary>
        private int _areaid = 0;

        /// <summary>
        /// 最后更新时间
        /// </summary>
        private DateTime _UpdateAreaTime;

        /// <summary>
        /// 车位
        /// </summary>
        private string _seat;

        /// <summary>
        /// 卡内车型
        /// </summary>
        private int _cartypeid;

        /// <summary>
        /// 车牌
        /// </summary>
        private string _carnum;

        /// <summary>
        /// 车辆颜色
        /// </summary>
        private string _carcolor;

        /// <summary>
        /// hasCarPhoto
        /// </summary>
        private bool _hasCarPhoto = false;

        /// <summary>
        /// CarPhoto
        /// </summary>
        private byte[] _CarPhoto;

        /// <summary>
        /// 剩余天数
        /// </summary>
        private int _remainingdays;

        /// <summary>
        /// 卡内余额
        /// </summary>
        private decimal _balance = 0;

        /// <summary>
        /// carinornot
        /// </summary>
        private bool _inorout = false;

        /// <summary>
        /// 入场时间
        /// </summary>
        private DateTime _intime;

        /// <summary>
        /// 最后一次入场车场ID
        /// </summary>
        private int _inlineid;

        /// <summary>
        /// 最后一次入场通道ID
        /// </summary>
        private int _inDeviceID;

        /// <summary>
        /// 最后一次入场车位器ID
        /// </summary>
        private int _indotid;

        /// <summary>
        /// 最后一次入场语音提示ID
        /// </summary>
        private int _inAutoID;

        /// <summary>
        /// 最后一次入场提示文本
        /// </summary>
        private string _intext;

        /// <summary>
        /// 最后一次入场是否放行
        /// </summary>
        private bool _indo;

        /// <summary>
        /// 最后一次入场照片
        /// </summary>
        private byte[] _inPhoto;

        /// <summary>
        /// 最后一次入场车牌
        /// </summary>
        private string _incarnum;

        /// <summary>
        /// 出场时间
        /// </summary>
        private DateTime _outtime;

        /// <summary>
        /// 最后一次出场车场ID
        /// </summary>
        private int _outlineid;

        /// <summary>
        /// 最后一次出场通道ID
        /// </summary>
        private int _outDeviceID;

        /// <summary>
        /// 最后一次出场车位器ID
        /// </summary>
        private int _outdotid;

        /// <summary>
        /// 最后一次出场语音提示ID
        /// </summary>
        private int _outAutoID;

        /// <summary>
        /// 最后一次出场提示文本
        /// </summary>
        private string _outtext;

        /// <summary>
        /// 最后一次出场是否放行
        /// </summary>
        private bool _outdo;

        /// <summary>
        /// 最后一次出场照片
        /// </summary>
        private byte[] _outPhoto;

        /// <summary>
        /// 最后一次出场车牌
        /// </summary>
        private string _outcarnum;

        /// <summary>
        /// 最后一次扣款总额
        /// </summary>
        private decimal _cash;

        /// <summary>
        /// 最后一次实扣总额
        /// </summary>
        private decimal _factcash;

        /// <summary>
        /// 最后一次访问公司
        /// </summary>
        private string _visitcompany;

        /// <summary>
        /// 最后一次消费时间
        /// </summary>
        private DateTime _Lastcashtime;
        /// <summary/>
        public InfoPark_CardList()
        {
        }
        /// <summary>
        /// PersonnelID
        /// </summary>
        public int PersonnelID
        {
            // Shares its owner key name with InfoPark_CarPhoto.PersonnelID. Nothing here checks
            // that a matching row exists.
            get { return _PersonnelID; }
            set { _PersonnelID = value; }
        }

        /// <summary>
        /// cardtype
        /// </summary>
        public int cardtype
        {
            // Defaults to 0 for a new card, unlike InfoPark_CarNumbers, where cardtype starts at
            // 10.
            get { return _cardtype; }
            set { _cardtype = value; }
        }

        /// <summary>
        /// expirydate
        /// </summary>
        public DateTime expirydate
        {
            // No default is given, so an unset expiry reads as DateTime.MinValue, 0001-01-01,
            // which falls before any real date.
            get { return _expirydate; }
            set { _expirydate = value; }
        }

        /// <summary>
        /// autoexit
        /// </summary>
        public bool autoexit
        {
            // Defaults to true, so a new card has the flag set unless a caller clears it.
            get { return _autoexit; }
            set { _autoexit = value; }
        }

        /// <summary>
        /// areaid
        /// </summary>
        public int areaid
        {
            // Starts at 0, which the field comment assigns to the prepaid area.
            // InfoPark_CarNumbers starts its areaid at 1.
            get { return _areaid; }
            set { _areaid = value; }
        }

        /// <summary>
        /// UpdateAreaTime
        /// </summary>
        public DateTime UpdateAreaTime
        {
            get { return _UpdateAreaTime; }
            set { _UpdateAreaTime = value; }
        }

        /// <summary>
        /// seat
        /// </summary>
        public string seat
        {
            get { return _seat; }
            set { _seat = value; }
        }

        /// <summary>
        /// cartypeid
        /// </summary>
        public int cartypeid
        {
            get { return _cartypeid; }
            set { _cartypeid = value; }
        }

        /// <summary>
        /// carnum
        /// </summary>
        public string carnum
        {
            get { return _carnum; }
            set { _carnum = value; }
        }

        /// <summary>
        /// carcolor
        /// </summary>
        public string carcolor
        {
            get { return _carcolor; }
            set { _carcolor = value; }
        }

        /// <summary>
        /// hasCarPhoto
        /// </summary>
        public bool hasCarPhoto
        {
            // This flag is stored on its own. Setting CarPhoto does not change it, so callers must
            // keep the two in step.
            get { return _hasCarPhoto; }
            set { _hasCarPhoto = value; }
        }

        /// <summary>
        /// CarPhoto
        /// </summary>
        public byte[] CarPhoto
        {
            // The getter returns the stored array itself, so changing its bytes changes this
            // record's photo.
            get { return _CarPhoto; }
            set { _CarPhoto = value; }
        }

        /// <summary>
        /// remainingdays
        /// </summary>
        public int remainingdays
        {
            // Stored as given and not computed from expirydate. If the expiry changes, this count
            // keeps its old value until it is set again.
            get { return _remainingdays; }
            set { _remainingdays = value; }
        }

        /// <summary>
        /// 卡内余额
        /// </summary>
        public decimal balance
        {
            // Starts at 0 with no lower bound, so a charge larger than the balance leaves it
            // negative unless the caller checks first.
            get { return _balance; }
            set { _balance = value; }
        }

        /// <summary>
        /// inorout
        /// </summary>
        public bool inorout
        {
            // Starts false. Nothing here ties it to intime or outtime, so both times can be set
            // while this flag stays false.
            get { return _inorout; }
            set { _inorout = value; }
        }

        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime intime
        {
            // Unset times read as DateTime.MinValue. For a card that has entered but never left,
            // outtime minus intime is therefore negative.
            get { return _intime; }
            set { _intime = value; }
        }

        /// <summary>
        /// 最后一次入场车场ID
        /// </summary>
        public int inlineid
        {
            get { return _inlineid; }
            set { _inlineid = value; }
        }

        /// <summary>
        /// 最后一次入场通道ID
        /// </summary>
        public int inDeviceID
        {
            get { return _inDeviceID; }
            set { _inDeviceID = value; }
        }

        /// <summary>
        /// 最后一次入场车位器ID
        /// </summary>
        public int indotid
        {
            get { return _indotid; }
            set { _indotid = value; }
        }

        /// <summary>
        /// 最后一次入场提示文本
        /// </summary>
        public string intext
        {
            get { return _intext; }
            set { _intext = value; }
        }

        /// <summary>
        /// 最后一次入场是否放行
        /// </summary>
        public bool indo
        {
            get { return _indo; }
            set { _indo = value; }
        }

        /// <summary>
        /// 最后一次入场照片
        /// </summary>
        public byte[] inPhoto
        {
            // The stored array is returned and replaced by reference, not copied, so edits to the
            // returned bytes change this record.
            get { return _inPhoto; }
            set { _inPhoto = value; }
        }

        /// <summary>
        /// 最后一次入场车牌
        /// </summary>
        public string incarnum
        {
            // Kept apart from carnum, so the plate read at the last entry can differ from the
            // plate registered on the card.
            get { return _incarnum; }
            set { _incarnum = value; }
        }

        /// <summary>
        /// 最后一次入场记录ID
        /// </summary>
        public int inAutoID
        {
            get { return _inAutoID; }
            set { _inAutoID = value; }
        }

        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime outtime
        {
            get { return _outtime; }
            set { _outtime = value; }
        }

        /// <summary>
        /// 最后一次出场车场ID
        /// </summary>
        public int outlineid
        {
            get { return _outlineid; }
            set { _outlineid = value; }
        }

        /// <summary>
        /// 最后一次出场通道ID
        /// </summary>
        public int outDeviceID
        {
            get { return _outDeviceID; }
            set { _outDeviceID = value; }
        }

        /// <summary>
        /// 最后一次出场车位器ID
        /// </summary>
        public int outdotid
        {
            get { return _outdotid; }
            set { _outdotid = value; }
        }

        /// <summary>
        /// 最后一次出场提示文本
        /// </summary>
        public string outtext
        {
            get { return _outtext; }
            set { _outtext = value; }
        }

        /// <summary>
        /// 最后一次出场是否放行
        /// </summary>
        public bool outdo
        {
            get { return _outdo; }
            set { _outdo = value; }
        }

        /// <summary>
        /// 最后一次出场照片
        /// </summary>
        public byte[] outPhoto
        {
            get { return _outPhoto; }
            set { _outPhoto = value; }
        }

        /// <summary>
        /// 最后一次出场车牌
        /// </summary>
        public string outcarnum
        {
            get { return _outcarnum; }
            set { _outcarnum = value; }
        }

        /// <summary>
        /// 最后一次出场记录ID
        /// </summary>
        public int outAutoID
        {
            get { return _outAutoID; }
            set { _outAutoID = value; }
        }

        /// <summary>
        /// 最后一次扣款总额
        /// </summary>
        public decimal cash
        {
            // Both totals are stored exactly as given, with nothing computed between them. With
            // cash 12.50 and factcash 10.00, both values are kept, and the 2.50 gap is left for
            // callers to work out.
            get { return _cash; }
            set { _cash = value; }
        }

        /// <summary>
        /// 最后一次实扣总额
        /// </summary>
        public decimal factcash
        {
            get { return _factcash; }
            set { _factcash = value; }
        }

        /// <summary>
        /// 最后一次访问公司
        /// </summary>
        public string visitcompany
        {
            get { return _visitcompany; }
            set { _visitcompany = value; }
        }

        /// <summary>
        /// Lastcashtime
        /// </summary>
        public DateTime Lastcashtime
        {
            // Not updated when cash or factcash changes, so callers set it alongside them.
            get { return _Lastcashtime; }
            set { _Lastcashtime = value; }
        }
    }
}
