using System;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 车牌存取
    /// </summary>
    [Serializable]
    [MADTL.ORM.Base("Park_CarNumbers")]
    public class InfoPark_CarNumbers
    {
        /// <summary>
        /// RecordID
        /// </summary>
        private int _CarNumberID;

        /// <summary>
        /// CardNO
        /// </summary>
        private string _CardNO;

        /// <summary>
        /// 卡类型
        /// </summary>
        private int _cardtype = 10;

        /// <summary>
        /// 扩展字段：在地下车场标示对应的正式区域（运营区域，VIP，业务区域）
        /// </summary>
        private int _areaid = 1;

        /// <summary>
        /// 车辆入场时间
        /// </summary>
        private DateTime _intime;

        /// <summary>
        /// inlineid
        /// </summary>
        private int _inlineid;

        /// <summary>
        /// inDeviceID
        /// </summary>
        private int _inDeviceID;

        /// <summary>
        /// indotid
        /// </summary>
        private int _indotid;

        /// <summary>
        /// intext
        /// </summary>
        private string _intext;

        /// <summary>
        /// indo
        /// </summary>
        private bool _indo = false;

        /// <summary>
        /// 车辆出场时间
        /// </summary>
        private DateTime _outtime;

        /// <summary>
        /// outlineid
        /// </summary>
        private int _outlineid;

        /// <summary>
        /// outDeviceID
        /// </summary>
        private int _outDeviceID;

        /// <summary>
        /// outdotid
        /// </summary>
        private int _outdotid;

        /// <summary>
        /// outtext
        /// </summary>
        private string _outtext;

        /// <summary>
        /// outdo
        /// </summary>
        private bool _outdo = false;

        /// <summary>
        /// 应扣金额
        /// </summary>
        private decimal _cash;

        /// <summary>
        /// 实扣金额
        /// </summary>
        private decimal _factcash;

        /// <summary>
        /// 车型Id
        /// </summary>
        private int _cartypeid;

        /// <summary>
        /// 车牌号码
        /// </summary>
        private string _carnum;

        /// <summary>
        /// 车身颜色
        /// </summary>
        private string _carcolor;

        /// <summary>
        /// 备注
        /// </summary>
        private string _notes;

        /// <summary>
        /// 车辆入场照片
        /// </summary>
        private byte[] _inPhoto;

        /// <summary>
        /// 车辆出场照片
        /// </summary>
        private byte[] _outPhoto;
        /// <summary/>
        public InfoPark_CarNumbers()
        {
        }
        /// <summary>
        /// 自动编号
        /// </summary>
        public int CarNumberID
        {
            // Stays 0 until assigned, because nothing here generates the ID.
            get { return _CarNumberID; }
            set { _CarNumberID = value; }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNO
        {
            // No default is given, so this is null until set.
            get { return _CardNO; }
            set { _CardNO = value; }
        }

        /// <summary>
        /// 卡类型
        /// </summary>
        public int cardtype
        {
            // Defaults to 10, unlike InfoPark_CardList, where cardtype starts at 0. A plate record
            // built without setting it therefore carries type 10.
            get { return _cardtype; }
            set { _cardtype = value; }
        }

        /// <summary>
        /// 扩展字段：在地下车场标示对应的正式区域（运营区域，VIP，业务区域）
        /// </summary>
        public int areaid
        {
            // Defaults to 1, while InfoPark_CardList.areaid starts at 0.
            get { return _areaid; }
            set { _areaid = value; }
        }

        /// <summary>
        /// 车辆入场时间
        /// </summary>
        public DateTime intime
        {
            // An unset time reads as DateTime.MinValue, 0001-01-01. For a vehicle still inside,
            // outtime minus intime is therefore negative.
            get { return _intime; }
            set { _intime = value; }
        }

        /// <summary>
        /// inlineid
        /// </summary>
        public int inlineid
        {
            // The names inlineid, inDeviceID and indotid match the last-entry fields of
            // InfoPark_CardList and the LineID, DeviceID and DotID of InfoPark_CarPlates.
            get { return _inlineid; }
            set { _inlineid = value; }
        }

        /// <summary>
        /// inDeviceID
        /// </summary>
        public int inDeviceID
        {
            get { return _inDeviceID; }
            set { _inDeviceID = value; }
        }

        /// <summary>
        /// indotid
        /// </summary>
        public int indotid
        {
            get { return _indotid; }
            set { _indotid = value; }
        }

        /// <summary>
        /// intext
        /// </summary>
        public string intext
        {
            get { return _intext; }
            set { _intext = value; }
        }

        /// <summary>
        /// indo
        /// </summary>
        public bool indo
        {
            // Starts false, so a new record reads as not let in until the entry result is stored.
            get { return _indo; }
            set { _indo = value; }
        }

        /// <summary>
        /// 车辆出场时间
        /// </summary>
        public DateTime outtime
        {
            get { return _outtime; }
            set { _outtime = value; }
        }

        /// <summary>
        /// outlineid
        /// </summary>
        public int outlineid
        {
            get { return _outlineid; }
            set { _outlineid = value; }
        }

        /// <summary>
        /// outDeviceID
        /// </summary>
        public int outDeviceID
        {
            get { return _outDeviceID; }
            set { _outDeviceID = value; }
        }

        /// <summary>
        /// outdotid
        /// </summary>
        public int outdotid
        {
            get { return _outdotid; }
            set { _outdotid = value; }
        }

        /// <summary>
        /// outtext
        /// </summary>
        public string outtext
        {
            get { return _outtext; }
            set { _outtext = value; }
        }

        /// <summary>
        /// outdo
        /// </summary>
        public bool outdo
        {
            // Starts false in the same way for the exit.
            get { return _outdo; }
            set { _outdo = value; }
        }

        /// <summary>
        /// 应扣金额
        /// </summary>
        public decimal cash
        {
            // Cash and factcash are independent decimals. For example, cash 8.00 with factcash 0
            // is stored as given, and nothing here sets one from the other.
            get { return _cash; }
            set { _cash = value; }
        }

        /// <summary>
        /// 实扣金额
        /// </summary>
        public decimal factcash
        {
            get { return _factcash; }
            set { _factcash = value; }
        }

        /// <summary>
        /// 车型Id
        /// </summary>
        public int cartypeid
        {
            get { return _cartypeid; }
            set { _cartypeid = value; }
        }

        /// <summary>
        /// 车牌号码
        /// </summary>
        public string carnum
        {
            // A plain string with no format or case enforced, so matching plates depends on
            // callers storing them the same way.
            get { return _carnum; }
            set { _carnum = value; }
        }

        /// <summary>
        /// 车身颜色
        /// </summary>
        public string carcolor
        {
            get { return _carcolor; }
            set { _carcolor = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        /// <summary>
        /// 车辆入场照片
        /// </summary>
        public byte[] inPhoto
        {
            // The stored array is returned and replaced by reference, so edits to the returned
            // bytes change this record.
            get { return _inPhoto; }
            set { _inPhoto = value; }
        }

        /// <summary>
        /// 车辆出场照片
        /// </summary>
        public byte[] outPhoto
        {
            // Handled by reference like inPhoto, and null until an exit photo is set.
            get { return _outPhoto; }
            set { _outPhoto = value; }
        }
    }
}
