/*
 * Holds one car type's settings as a mutable, serializable record: an int id, a code string,
 * seventeen per-language name strings, and many decimal price figures. Besides the prices it keeps
 * three time-of-day starts, each with its own price and whole-minute count. Every property reads
 * or writes its own private field and nothing else, and no member validates, derives or links
 * values, so any pricing rule must come from whatever code reads these properties. The class
 * carries the MADTL.ORM Base attribute with the string Park_CarTypes. Because it is marked
 * Serializable, formatters that honour that attribute write the private fields by name, so
 * renaming a field changes the serialized shape even when the property name stays the same. A new
 * instance starts from the field initialisers, so a record not yet filled in already holds
 * non-zero prices and three period starts.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 信息:InfoPark_CarTypes
    /// </summary>
    [Serializable, Base("Park_CarTypes")]
    public class InfoPark_CarTypes
    {
        #region 成员变量
        /// <summary>
        /// 自动编号
        /// </summary>
        private int _cartypeid;
        /// <summary>
        /// 车型英文名称
        /// </summary>
        private string _cartypeengname;
        /// <summary>
        /// 车型简体中文名称
        /// </summary>
        private string _cartypechsname;
        /// <summary>
        /// 车型繁体中文名称
        /// </summary>
        private string _cartypechtname;
        /// <summary>
        /// 车型法文名称
        /// </summary>
        private string _cartypefrename;
        /// <summary>
        /// 车型希腊文名称
        /// </summary>
        private string _cartypegrename;
        /// <summary>
        /// 车型希伯来文名称
        /// </summary>
        private string _cartypehebname;
        /// <summary>
        /// 车型匈牙利文名称
        /// </summary>
        private string _cartypehunname;
        /// <summary>
        /// 车型意大利文名称
        /// </summary>
        private string _cartypeitaname;
        /// <summary>
        /// 车型挪威文名称
        /// </summary>
        private string _cartypenobname;
        /// <summary>
        /// 车型俄文名称
        /// </summary>
        private string _cartyperusname;
        /// <summary>
        /// 车型西班牙文名称
        /// </summary>
        private string _cartypespaname;
        /// <summary>
        /// 车型土耳其文名称
        /// </summary>
        private string _cartypeturname;
        /// <summary>
        /// 车型葡萄牙文名称
        /// </summary>
        private string _cartypepor;
        /// <summary>
        /// 车型波兰文名称
        /// </summary>
        private string _cartypepol;
        /// <summary>
        /// 车型瑞典文名称
        /// </summary>
        private string _cartypesel;
        /// <summary>
        /// 车型拉丁文名称
        /// </summary>
        private string _cartypelat;
        /// <summary>
        /// 车型印度文名称
        /// </summary>
        private string _cartypeind;
        /// <summary>
        /// 车型编码
        /// </summary>
        private string _cartypecode = "";
        /// <summary>
        /// 每小时价格
        /// </summary>
        private decimal _priceoncehour = new decimal(24);
        /// <summary>
        /// 每次价格
        /// </summary>
        private decimal _priceonce = new decimal(5);
        /// <summary>
        /// 第1小时价格
        /// </summary>
        private decimal _pricehour1 = new decimal(1);
        /// <summary>
        /// 第2小时价格
        /// </summary>
        private decimal _pricehour2 = new decimal(2);
        /// <summary>
        /// 第3小时价格
        /// </summary>
        private decimal _pricehour3 = new decimal(3);
        /// <summary>
        /// 第4小时价格
        /// </summary>
        private decimal _pricehour4 = new decimal(4);
        /// <summary>
        /// 第5小时价格
        /// </summary>
        private decimal _pricehour5 = new decimal(5);
        /// <summary>
        /// 第6小时价格
        /// </summary>
        private decimal _pricehour6 = new decimal(6);
        /// <summary>
        /// 第7小时价格
        /// </summary>
        private decimal _pricehour7 = new decimal(7);
        /// <summary>
        /// 第8小时价格
        /// </summary>
        private decimal _pricehour8 = new decimal(8);
        /// <summary>
        /// 第9小时价格
        /// </summary>
        private decimal _pricehour9 = new decimal(9);
        /// <summary>
        /// 第10小时价格
        /// </summary>
        private decimal _pricehour10 = new decimal(10);
        /// <summary>
        /// 第11小时价格
        /// </summary>
        private decimal _pricehour11 = new decimal(11);
        /// <summary>
        /// 第12小时价格
        /// </summary>
        private decimal _pricehour12 = new decimal(12);
        /// <summary>
        /// 第13小时价格
        /// </summary>
        private decimal _pricehour13 = new decimal(13);
        /// <summary>
        /// 第14小时价格
        /// </summary>
        private decimal _pricehour14 = new decimal(14);
        /// <summary>
        /// 第15小时价格
        /// </summary>
        private decimal _pricehour15 = new decimal(15);
        /// <summary>
        /// 第16小时价格
        /// </summary>
        private decimal _pricehour16 = new decimal(16);
        /// <summary>
        /// 第17小时价格
        /// </summary>
        private decimal _pricehour17 = new decimal(17);
        /// <summary>
        /// 第18小时价格
        /// </summary>
        private decimal _pricehour18 = new decimal(18);
        /// <summary>
        /// 第19小时价格
        /// </summary>
        private decimal _pricehour19 = new decimal(19);
        /// <summary>
        /// 第20小时价格
        /// </summary>
        private decimal _pricehour20 = new decimal(20);
        /// <summary>
        /// 第21小时价格
        /// </summary>
        private decimal _pricehour21 = new decimal(21);
        /// <summary>
        /// 第22小时价格
        /// </summary>
        private decimal _pricehour22 = new decimal(22);
        /// <summary>
        /// 第23小时价格
        /// </summary>
        private decimal _pricehour23 = new decimal(23);
        /// <summary>
        /// 第24小时价格
        /// </summary>
        private decimal _pricehour24 = new decimal(24);
        /// <summary>
        /// 时段1开始时间
        /// </summary>
        private DateTime _time1start = Convert.ToDateTime("00:00:00");
        /// <summary>
        /// 时段2开始时间
        /// </summary>
        private DateTime _time2start = Convert.ToDateTime("08:00:00");
        /// <summary>
        /// 时段3开始时间
        /// </summary>
        private DateTime _time3start = Convert.ToDateTime("19:00:00");
        /// <summary>
        /// 时段1价格
        /// </summary>
        private decimal _time1price = new decimal(5);
        /// <summary>
        /// 时段2价格
        /// </summary>
        private decimal _time2price = new decimal(5);
        /// <summary>
        /// 时段3价格
        /// </summary>
        private decimal _time3price = new decimal(5);
        /// <summary>
        /// 时段1分钟数
        /// </summary>
        private int _time1minute = 5;
        /// <summary>
        /// 时段2分钟数
        /// </summary>
        private int _time2minute = 5;
        /// <summary>
        /// 时段3分钟数
        /// </summary>
        private int _time3minute = 5;
        /// <summary>
        /// 月卡价格
        /// </summary>
        private decimal _monthprice = new decimal(200);
        /// <summary>
        /// 第一个半小时价格
        /// </summary>
        private decimal _pricehalfhour1 = new decimal(1);
        /// <summary>
        /// 第二个半小时价格
        /// </summary>
        private decimal _pricehalfhour2 = new decimal(2);
        /// <summary>
        /// 第三个半小时价格
        /// </summary>
        private decimal _pricehalfhour3 = new decimal(3);
        /// <summary>
        /// 第四个半小时价格
        /// </summary>
        private decimal _pricehalfhour4 = new decimal(4);
        /// <summary>
        /// 第五个半小时价格
        /// </summary>
        private decimal _pricehalfhour5 = new decimal(5);
        /// <summary>
        /// 第六个半小时价格
        /// </summary>
        private decimal _pricehalfhour6 = new decimal(6);
        /// <summary>
        /// 第七个半小时价格
        /// </summary>
        private decimal _pricehalfhour7 = new decimal(7);
        /// <summary>
        /// 第八个半小时价格
        /// </summary>
        private decimal _pricehalfhour8 = new decimal(8);
        /// <summary>
        /// 第九个半小时价格
        /// </summary>
        private decimal _pricehalfhour9 = new decimal(9);
        /// <summary>
        /// 第十个半小时价格
        /// </summary>
        private decimal _pricehalfhour10 = new decimal(10);
        /// <summary>
        /// 第十一个半小时价格
        /// </summary>
        private decimal _pricehalfhour11 = new decimal(11);
        /// <summary>
        /// 第十二个半小时价格
        /// </summary>
        private decimal _pricehalfhour12 = new decimal(12);
        /// <summary>
        /// 第十三个半小时价格
        /// </summary>
        private decimal _pricehalfhour13 = new decimal(13);
        /// <summary>
        /// 第十四个半小时价格
        /// </summary>
        private decimal _pricehalfhour14 = new decimal(14);
        /// <summary>
        /// 第十五个半小时价格
        /// </summary>
        private decimal _pricehalfhour15 = new decimal(15);
        /// <summary>
        /// 第十六个半小时价格
        /// </summary>
        private decimal _pricehalfhour16 = new decimal(16);
        /// <summary>
        /// 第十七个半小时价格
        /// </summary>
        private decimal _pricehalfhour17 = new decimal(17);
        /// <summary>
        /// 第十八个半小时价格
        /// </summary>
        private decimal _pricehalfhour18 = new decimal(18);
        /// <summary>
        /// 第十九个半小时价格
        /// </summary>
        private decimal _pricehalfhour19 = new decimal(19);
        /// <summary>
        /// 第二十个半小时价格
        /// </summary>
        private decimal _pricehalfhour20 = new decimal(20);
        /// <summary>
        /// 第二十一个半小时价格
        /// </summary>
        private decimal _pricehalfhour21 = new decimal(21);
        /// <summary>
        /// 第二十二半个小时价格
        /// </summary>
        private decimal _pricehalfhour22 = new decimal(22);
        /// <summary>
        /// 第二十三个半小时价格
        /// </summary>
        private decimal _pricehalfhour23 = new decimal(23);
        /// <summary>
        /// 第二十四个半小时价格
        /// </summary>
        private decimal _pricehalfhour24 = new decimal(24);
        /// <summary>
        /// 夜间第一个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour1 = new decimal(1);
        /// <summary>
        /// 夜间第一个小时价格
        /// </summary>
        private decimal _nightpricehour1 = new decimal(1);
        /// <summary>
        /// 夜间第二个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour2 = new decimal(2);
        /// <summary>
        /// 夜间第二个小时价格
        /// </summary>
        private decimal _nightpricehour2 = new decimal(2);
        /// <summary>
        /// 夜间第三个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour3 = new decimal(3);
        /// <summary>
        /// 夜间第三个小时价格
        /// </summary>
        private decimal _nightpricehour3 = new decimal(3);
        /// <summary>
        /// 夜间第四个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour4 = new decimal(4);
        /// <summary>
        /// 夜间第四个小时价格
        /// </summary>
        private decimal _nightpricehour4 = new decimal(4);
        /// <summary>
        /// 夜间第五个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour5 = new decimal(5);
        /// <summary>
        /// 夜间第五个小时价格
        /// </summary>
        private decimal _nightpricehour5 = new decimal(5);
        /// <summary>
        /// 夜间第六个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour6 = new decimal(6);
        /// <summary>
        /// 夜间第六个小时价格
        /// </summary>
        private decimal _nightpricehour6 = new decimal(6);
        /// <summary>
        /// 夜间第七个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour7 = new decimal(7);
        /// <summary>
        /// 夜间第七个小时价格
        /// </summary>
        private decimal _nightpricehour7 = new decimal(7);
        /// <summary>
        /// 夜间第八个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour8 = new decimal(8);
        /// <summary>
        /// 夜间第八个小时价格
        /// </summary>
        private decimal _nightpricehour8 = new decimal(8);
        /// <summary>
        /// 夜间第九个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour9 = new decimal(9);
        /// <summary>
        /// 夜间第九个小时价格
        /// </summary>
        private decimal _nightpricehour9 = new decimal(9);
        /// <summary>
        /// 夜间第十个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour10 = new decimal(10);
        /// <summary>
        /// 夜间第十个小时价格
        /// </summary>
        private decimal _nightpricehour10 = new decimal(10);
        /// <summary>
        /// 夜间第十一个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour11 = new decimal(11);
        /// <summary>
        /// 夜间第十一个小时价格
        /// </summary>
        private decimal _nightpricehour11 = new decimal(11);
        /// <summary>
        /// 夜间第十二个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour12 = new decimal(12);
        /// <summary>
        /// 夜间第十二个小时价格
        /// </summary>
        private decimal _nightpricehour12 = new decimal(12);
        /// <summary>
        /// 夜间第十三个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour13 = new decimal(13);
        /// <summary>
        /// 夜间第十三个小时价格
        /// </summary>
        private decimal _nightpricehour13 = new decimal(13);
        /// <summary>
        /// 夜间第十四个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour14 = new decimal(14);
        /// <summary>
        /// 夜间第十四个小时价格
        /// </summary>
        private decimal _nightpricehour14 = new decimal(14);
        /// <summary>
        /// 夜间第十五个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour15 = new decimal(15);
        /// <summary>
        /// 夜间第十五个小时价格
        /// </summary>
        private decimal _nightpricehour15 = new decimal(15);
        /// <summary>
        /// 夜间第十六个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour16 = new decimal(16);
        /// <summary>
        /// 夜间第十六个小时价格
        /// </summary>
        private decimal _nightpricehour16 = new decimal(16);
        /// <summary>
        /// 夜间第十七个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour17 = new decimal(17);
        /// <summary>
        /// 夜间第十七个小时价格
        /// </summary>
        private decimal _nightpricehour17 = new decimal(17);
        /// <summary>
        /// 夜间第十八个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour18 = new decimal(18);
        /// <summary>
        /// 夜间第十八个小时价格
        /// </summary>
        private decimal _nightpricehour18 = new decimal(18);
        /// <summary>
        /// 夜间第十九个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour19 = new decimal(19);
        /// <summary>
        /// 夜间第十九个小时价格
        /// </summary>
        private decimal _nightpricehour19 = new decimal(19);
        /// <summary>
        /// 夜间第二十个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour20 = new decimal(20);
        /// <summary>
        /// 夜间第二十个小时价格
        /// </summary>
        private decimal _nightpricehour20 = new decimal(20);
        /// <summary>
        /// 夜间第二十一个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour21 = new decimal(21);
        /// <summary>
        /// 夜间第二十一个小时价格
        /// </summary>
        private decimal _nightpricehour21 = new decimal(21);
        /// <summary>
        /// 夜间第二十二个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour22 = new decimal(22);
        /// <summary>
        /// 夜间第二十二个小时价格
        /// </summary>
        private decimal _nightpricehour22 = new decimal(22);
        /// <summary>
        /// 夜间第二十三个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour23 = new decimal(23);
        /// <summary>
        /// 夜间第二十三个小时价格
        /// </summary>
        private decimal _nightpricehour23 = new decimal(23);
        /// <summary>
        /// 夜间第二十四个半小时价格
        /// </summary>
        private decimal _nightpricehalfhour24 = new decimal(24);
        /// <summary>
        /// 夜间第二十四个小时价格
        /// </summary>
        private decimal _nightpricehour24 = new decimal(24);
        /// <summary>
        /// 白天最多价格
        /// </summary>
        private decimal _pricemax = new decimal(0);
        /// <summary>
        /// 夜间最多价格
        /// </summary>
        private decimal _nightpricemax = new decimal(0);
        /// <summary>
        /// 夜间每小时价格
        /// </summary>
        private decimal _nightpriceoncehour = new decimal(24);
        /// <summary>
        /// 夜间每次按次收费金额
        /// </summary>
        private decimal _nightpriceonce = new decimal(5);
        #endregion

        #region 属性
        /// <summary>
        /// 自动编号
        /// </summary>
        public int cartypeid
        {
            // Stores the id with no check. The field has no initialiser, so an instance that was
            // never assigned reports 0, the int default.
            set { _cartypeid = value; }
            get { return _cartypeid; }
        }
        /// <summary>
        /// 车型编码
        /// </summary>
        public string cartypecode
        {
            // This is the only string field given an initialiser, so on a fresh instance it
            // returns an empty string while every name property further down returns null.
            get { return _cartypecode; }
            // Null is accepted here and replaces the empty-string default, so callers cannot count
            // on a non-null code once a set has happened.
            set { _cartypecode = value; }
        }
        /// <summary>
        /// 每小时价格
        /// </summary>
        public decimal priceoncehour
        {
            // Defaults to 24 from the field initialiser. The setter keeps any decimal as given,
            // including zero or a negative value.
            set { _priceoncehour = value; }
            // Starts equal to nightpriceoncehour (both 24), but the two fields are independent, so
            // changing one never changes the other.
            get { return _priceoncehour; }
        }
        /// <summary>
        /// 每次价格
        /// </summary>
        public decimal priceonce
        {
            // Defaults to 5, the same as nightpriceonce. Setting one of the pair leaves the other
            // as it was.
            set { _priceonce = value; }
            get { return _priceonce; }
        }
        /// <summary>
        /// 第1小时价格
        /// </summary>
        public decimal pricehour1
        {
            // The hour ladder pricehour1 to pricehour24 starts with each field equal to its index,
            // so pricehour1 is 1 and pricehour24 is 24 until reassigned.
            set { _pricehour1 = value; }
            get { return _pricehour1; }
        }
        /// <summary>
        /// 第2小时价格
        /// </summary>
        public decimal pricehour2
        {
            // Each ladder setter writes only its own field. Changing pricehour2 neither shifts nor
            // rescales pricehour1 or pricehour3.
            set { _pricehour2 = value; }
            get { return _pricehour2; }
        }
        /// <summary>
        /// 第3小时价格
        /// </summary>
        public decimal pricehour3
        {
            // Default 3. The defaults rise by exactly 1 per step, but later values may be set in
            // any order, including falling or equal steps.
            set { _pricehour3 = value; }
            get { return _pricehour3; }
        }
        /// <summary>
        /// 第4小时价格
        /// </summary>
        public decimal pricehour4
        {
            set { _pricehour4 = value; }
            get { return _pricehour4; }
        }
        /// <summary>
        /// 第5小时价格
        /// </summary>
        public decimal pricehour5
        {
            set { _pricehour5 = value; }
            get { return _pricehour5; }
        }
        /// <summary>
        /// 第6小时价格
        /// </summary>
        public decimal pricehour6
        {
            set { _pricehour6 = value; }
            get { return _pricehour6; }
        }
        /// <summary>
        /// 第7小时价格
        /// </summary>
        public decimal pricehour7
        {
            set { _pricehour7 = value; }
            get { return _pricehour7; }
        }
        /// <summary>
        /// 第8小时价格
        /// </summary>
        public decimal pricehour8
        {
            set { _pricehour8 = value; }
            get { return _pricehour8; }
        }
        /// <summary>
        /// 第9小时价格
        /// </summary>
        public decimal pricehour9
        {
            // Default 9. No field stores a total, so a sum over several steps, such as 1 + 2 + ...
            // + 9 = 45 with defaults, exists only where a reader computes it.
            set { _pricehour9 = value; }
            get { return _pricehour9; }
        }
        /// <summary>
        /// 第10小时价格
        /// </summary>
        public decimal pricehour10
        {
            set { _pricehour10 = value; }
            get { return _pricehour10; }
        }
        /// <summary>
        /// 第11小时价格
        /// </summary>
        public decimal pricehour11
        {
            set { _pricehour11 = value; }
            get { return _pricehour11; }
        }
        /// <summary>
        /// 第12小时价格
        /// </summary>
        public decimal pricehour12
        {
            // Midpoint of the hourly ladder. With defaults, pricehour12 is 12 and pricehour13 is
            // 13.
            set { _pricehour12 = value; }
            get { return _pricehour12; }
        }
        /// <summary>
        /// 第13小时价格
        /// </summary>
        public decimal pricehour13
        {
            set { _pricehour13 = value; }
            get { return _pricehour13; }
        }
        /// <summary>
        /// 第14小时价格
        /// </summary>
        public decimal pricehour14
        {
            set { _pricehour14 = value; }
            get { return _pricehour14; }
        }
        /// <summary>
        /// 第15小时价格
        /// </summary>
        public decimal pricehour15
        {
            set { _pricehour15 = value; }
            get { return _pricehour15; }
        }
        /// <summary>
        /// 第16小时价格
        /// </summary>
        public decimal pricehour16
        {
            set { _pricehour16 = value; }
            get { return _pricehour16; }
        }
        /// <summary>
        /// 第17小时价格
        /// </summary>
        public decimal pricehour17
        {
            set { _pricehour17 = value; }
            get { return _pricehour17; }
        }
        /// <summary>
        /// 第18小时价格
        /// </summary>
        public decimal pricehour18
        {
            set { _pricehour18 = value; }
            get { return _pricehour18; }
        }
        /// <summary>
        /// 第19小时价格
        /// </summary>
        public decimal pricehour19
        {
            set { _pricehour19 = value; }
            get { return _pricehour19; }
        }
        /// <summary>
        /// 第20小时价格
        /// </summary>
        public decimal pricehour20
        {
            set { _pricehour20 = value; }
            get { return _pricehour20; }
        }
        /// <summary>
        /// 第21小时价格
        /// </summary>
        public decimal pricehour21
        {
            set { _pricehour21 = value; }
            get { return _pricehour21; }
        }
        /// <summary>
        /// 第22小时价格
        /// </summary>
        public decimal pricehour22
        {
            set { _pricehour22 = value; }
            get { return _pricehour22; }
        }
        /// <summary>
        /// 第23小时价格
        /// </summary>
        public decimal pricehour23
        {
            set { _pricehour23 = value; }
            get { return _pricehour23; }
        }
        /// <summary>
        /// 第24小时价格
        /// </summary>
        public decimal pricehour24
        {
            // Last step of the hourly ladder. No 25th hour field exists, so the class stores
            // nothing for any hour past the twenty-fourth.
            set { _pricehour24 = value; }
            get { return _pricehour24; }
        }
        /// <summary>
        /// 时段1开始时间
        /// </summary>
        public DateTime time1Start
        {
            // The whole DateTime is stored, date part included. The default comes from
            // Convert.ToDateTime on a time-only string, which fills the date with the day the
            // instance was created, so only the TimeOfDay part of the default carries meaning.
            set { _time1start = value; }
            // Default time of day is 00:00:00. The three defaults run in ascending order, 00:00,
            // 08:00 and 19:00, but none of the setters check order or overlap.
            get { return _time1start; }
        }
        /// <summary>
        /// 时段2开始时间
        /// </summary>
        public DateTime time2Start
        {
            // Default time of day is 08:00:00. A caller that sets this from a full timestamp also
            // sets its date part, which can then differ from the creation-day date held by any
            // start left at its default.
            set { _time2start = value; }
            get { return _time2start; }
        }
        /// <summary>
        /// 时段3开始时间
        /// </summary>
        public DateTime time3Start
        {
            // Default time of day is 19:00:00. Round the clock the default starts are 8, 11 and 5
            // hours apart: 00:00 to 08:00, 08:00 to 19:00, and 19:00 to 24:00.
            set { _time3start = value; }
            get { return _time3start; }
        }
        /// <summary>
        /// 时段1价格
        /// </summary>
        public decimal time1price
        {
            // Each period's values are matched by number: time1price goes with time1minute and
            // time1Start. All three period prices and all three minute counts default to 5.
            set { _time1price = value; }
            get { return _time1price; }
        }
        /// <summary>
        /// 时段2价格
        /// </summary>
        public decimal time2price
        {
            // Setting a period's price leaves its minute count and start untouched. Changing a
            // period consistently means setting each of its three properties.
            set { _time2price = value; }
            get { return _time2price; }
        }
        /// <summary>
        /// 时段3价格
        /// </summary>
        public decimal time3price
        {
            // Default 5, equal to the other two period prices, so with defaults the three periods
            // hold identical price and minute pairs and differ only in start time.
            set { _time3price = value; }
            get { return _time3price; }
        }
        /// <summary>
        /// 时段1分钟数
        /// </summary>
        public int time1minute
        {
            // This is an int rather than a decimal, so only whole minutes fit. The default is 5,
            // and the setter accepts zero or negative values as given.
            set { _time1minute = value; }
            get { return _time1minute; }
        }
        /// <summary>
        /// 时段2分钟数
        /// </summary>
        public int time2minute
        {
            // Independent of time1minute and time3minute. Changing one period's minute count does
            // not touch the others.
            set { _time2minute = value; }
            get { return _time2minute; }
        }
        /// <summary>
        /// 时段3分钟数
        /// </summary>
        public int time3minute
        {
            set { _time3minute = value; }
            get { return _time3minute; }
        }
        /// <summary>
        /// 月卡价格
        /// </summary>
        public decimal monthprice
        {
            // Defaults to 200, the largest initial figure in the class. It stands alone and is not
            // linked to any hourly, half-hour or per-time price.
            set { _monthprice = value; }
            get { return _monthprice; }
        }
        /// <summary>
        /// 第一个半小时价格
        /// </summary>
        public decimal pricehalfhour1
        {
            // The half-hour ladder mirrors the hourly one: each pricehalfhourN starts at N, from
            // pricehalfhour1 at 1 to pricehalfhour24 at 24, twenty-four steps in all.
            set { _pricehalfhour1 = value; }
            get { return _pricehalfhour1; }
        }
        /// <summary>
        /// 第二个半小时价格
        /// </summary>
        public decimal pricehalfhour2
        {
            // Step two of the half-hour ladder, default 2. It shares no storage with pricehour2,
            // so the two can hold different amounts for the same index.
            set { _pricehalfhour2 = value; }
            get { return _pricehalfhour2; }
        }
        /// <summary>
        /// 第三个半小时价格
        /// </summary>
        public decimal pricehalfhour3
        {
            set { _pricehalfhour3 = value; }
            get { return _pricehalfhour3; }
        }
        /// <summary>
        /// 第四个半小时价格
        /// </summary>
        public decimal pricehalfhour4
        {
            set { _pricehalfhour4 = value; }
            get { return _pricehalfhour4; }
        }
        /// <summary>
        /// 第五个半小时价格
        /// </summary>
        public decimal pricehalfhour5
        {
            set { _pricehalfhour5 = value; }
            get { return _pricehalfhour5; }
        }
        /// <summary>
        /// 第六个半小时价格
        /// </summary>
        public decimal pricehalfhour6
        {
            set { _pricehalfhour6 = value; }
            get { return _pricehalfhour6; }
        }
        /// <summary>
        /// 第七个半小时价格
        /// </summary>
        public decimal pricehalfhour7
        {
            set { _pricehalfhour7 = value; }
            get { return _pricehalfhour7; }
        }
        /// <summary>
        /// 第八个半小时价格
        /// </summary>
        public decimal pricehalfhour8
        {
            set { _pricehalfhour8 = value; }
            get { return _pricehalfhour8; }
        }
        /// <summary>
        /// 第九个半小时价格
        /// </summary>
        public decimal pricehalfhour9
        {
            set { _pricehalfhour9 = value; }
            get { return _pricehalfhour9; }
        }
        /// <summary>
        /// 第十个半小时价格
        /// </summary>
        public decimal pricehalfhour10
        {
            // Default 10. At equal index the half-hour and hour defaults match, as here where
            // pricehalfhour10 and pricehour10 are both 10.
            set { _pricehalfhour10 = value; }
            get { return _pricehalfhour10; }
        }
        /// <summary>
        /// 第十一个半小时价格
        /// </summary>
        public decimal pricehalfhour11
        {
            set { _pricehalfhour11 = value; }
            get { return _pricehalfhour11; }
        }
        /// <summary>
        /// 第十二个半小时价格
        /// </summary>
        public decimal pricehalfhour12
        {
            set { _pricehalfhour12 = value; }
            get { return _pricehalfhour12; }
        }
        /// <summary>
        /// 第十三个半小时价格
        /// </summary>
        public decimal pricehalfhour13
        {
            set { _pricehalfhour13 = value; }
            get { return _pricehalfhour13; }
        }
        /// <summary>
        /// 第十四个半小时价格
        /// </summary>
        public decimal pricehalfhour14
        {
            set { _pricehalfhour14 = value; }
            get { return _pricehalfhour14; }
        }
        /// <summary>
        /// 第十五个半小时价格
        /// </summary>
        public decimal pricehalfhour15
        {
            set { _pricehalfhour15 = value; }
            get { return _pricehalfhour15; }
        }
        /// <summary>
        /// 第十六个半小时价格
        /// </summary>
        public decimal pricehalfhour16
        {
            set { _pricehalfhour16 = value; }
            get { return _pricehalfhour16; }
        }
        /// <summary>
        /// 第十七个半小时价格
        /// </summary>
        public decimal pricehalfhour17
        {
            set { _pricehalfhour17 = value; }
            get { return _pricehalfhour17; }
        }
        /// <summary>
        /// 第十八个半小时价格
        /// </summary>
        public decimal pricehalfhour18
        {
            set { _pricehalfhour18 = value; }
            get { return _pricehalfhour18; }
        }
        /// <summary>
        /// 第十九个半小时价格
        /// </summary>
        public decimal pricehalfhour19
        {
            set { _pricehalfhour19 = value; }
            get { return _pricehalfhour19; }
        }
        /// <summary>
        /// 第二十个半小时价格
        /// </summary>
        public decimal pricehalfhour20
        {
            set { _pricehalfhour20 = value; }
            get { return _pricehalfhour20; }
        }
        /// <summary>
        /// 第二十一个半小时价格
        /// </summary>
        public decimal pricehalfhour21
        {
            set { _pricehalfhour21 = value; }
            get { return _pricehalfhour21; }
        }
        /// <summary>
        /// 第二十二半个小时价格
        /// </summary>
        public decimal pricehalfhour22
        {
            // The summary wording differs from its neighbours, but the property is an ordinary
            // pass-through to _pricehalfhour22, with a default of 22.
            set { _pricehalfhour22 = value; }
            get { return _pricehalfhour22; }
        }
        /// <summary>
        /// 第二十三个半小时价格
        /// </summary>
        public decimal pricehalfhour23
        {
            set { _pricehalfhour23 = value; }
            get { return _pricehalfhour23; }
        }
        /// <summary>
        /// 第二十四个半小时价格
        /// </summary>
        public decimal pricehalfhour24
        {
            // Last half-hour step. Twenty-four half-hour steps cover twelve hours, and no field
            // exists for a twenty-fifth half-hour.
            set { _pricehalfhour24 = value; }
            get { return _pricehalfhour24; }
        }
        /// <summary>
        /// 夜间第一个半小时价格
        /// </summary>
        public decimal nightpricehalfhour1
        {
            // The night ladders are declared in alternating order, half-hour then hour for each
            // index. That order has no effect on how the properties are read or set.
            set { _nightpricehalfhour1 = value; }
            get { return _nightpricehalfhour1; }
        }
        /// <summary>
        /// 夜间第一个小时价格
        /// </summary>
        public decimal nightpricehour1
        {
            // Starts at 1, like nightpricehalfhour1. At every index the night half-hour and hour
            // defaults are equal; at step seven, for example, both are 7.
            set { _nightpricehour1 = value; }
            get { return _nightpricehour1; }
        }
        /// <summary>
        /// 夜间第二个半小时价格
        /// </summary>
        public decimal nightpricehalfhour2
        {
            // Independent of the day field pricehalfhour2, even though both default to 2. Changing
            // either leaves the other as it was.
            set { _nightpricehalfhour2 = value; }
            get { return _nightpricehalfhour2; }
        }
        /// <summary>
        /// 夜间第二个小时价格
        /// </summary>
        public decimal nightpricehour2
        {
            set { _nightpricehour2 = value; }
            get { return _nightpricehour2; }
        }
        /// <summary>
        /// 夜间第三个半小时价格
        /// </summary>
        public decimal nightpricehalfhour3
        {
            set { _nightpricehalfhour3 = value; }
            get { return _nightpricehalfhour3; }
        }
        /// <summary>
        /// 夜间第三个小时价格
        /// </summary>
        public decimal nightpricehour3
        {
            set { _nightpricehour3 = value; }
            get { return _nightpricehour3; }
        }
        /// <summary>
        /// 夜间第四个半小时价格
        /// </summary>
        public decimal nightpricehalfhour4
        {
            set { _nightpricehalfhour4 = value; }
            get { return _nightpricehalfhour4; }
        }
        /// <summary>
        /// 夜间第四个小时价格
        /// </summary>
        public decimal nightpricehour4
        {
            set { _nightpricehour4 = value; }
            get { return _nightpricehour4; }
        }
        /// <summary>
        /// 夜间第五个半小时价格
        /// </summary>
        public decimal nightpricehalfhour5
        {
            set { _nightpricehalfhour5 = value; }
            get { return _nightpricehalfhour5; }
        }
        /// <summary>
        /// 夜间第五个小时价格
        /// </summary>
        public decimal nightpricehour5
        {
            set { _nightpricehour5 = value; }
            get { return _nightpricehour5; }
        }
        /// <summary>
        /// 夜间第六个半小时价格
        /// </summary>
        public decimal nightpricehalfhour6
        {
            set { _nightpricehalfhour6 = value; }
            get { return _nightpricehalfhour6; }
        }
        /// <summary>
        /// 夜间第六个小时价格
        /// </summary>
        public decimal nightpricehour6
        {
            set { _nightpricehour6 = value; }
            get { return _nightpricehour6; }
        }
        /// <summary>
        /// 夜间第七个半小时价格
        /// </summary>
        public decimal nightpricehalfhour7
        {
            set { _nightpricehalfhour7 = value; }
            get { return _nightpricehalfhour7; }
        }
        /// <summary>
        /// 夜间第七个小时价格
        /// </summary>
        public decimal nightpricehour7
        {
            set { _nightpricehour7 = value; }
            get { return _nightpricehour7; }
        }
        /// <summary>
        /// 夜间第八个半小时价格
        /// </summary>
        public decimal nightpricehalfhour8
        {
            set { _nightpricehalfhour8 = value; }
            get { return _nightpricehalfhour8; }
        }
        /// <summary>
        /// 夜间第八个小时价格
        /// </summary>
        public decimal nightpricehour8
        {
            set { _nightpricehour8 = value; }
            get { return _nightpricehour8; }
        }
        /// <summary>
        /// 夜间第九个半小时价格
        /// </summary>
        public decimal nightpricehalfhour9
        {
            set { _nightpricehalfhour9 = value; }
            get { return _nightpricehalfhour9; }
        }
        /// <summary>
        /// 夜间第九个小时价格
        /// </summary>
        public decimal nightpricehour9
        {
            set { _nightpricehour9 = value; }
            get { return _nightpricehour9; }
        }
        /// <summary>
        /// 夜间第十个半小时价格
        /// </summary>
        public decimal nightpricehalfhour10
        {
            set { _nightpricehalfhour10 = value; }
            get { return _nightpricehalfhour10; }
        }
        /// <summary>
        /// 夜间第十个小时价格
        /// </summary>
        public decimal nightpricehour10
        {
            set { _nightpricehour10 = value; }
            get { return _nightpricehour10; }
        }
        /// <summary>
        /// 夜间第十一个半小时价格
        /// </summary>
        public decimal nightpricehalfhour11
        {
            set { _nightpricehalfhour11 = value; }
            get { return _nightpricehalfhour11; }
        }
        /// <summary>
        /// 夜间第十一个小时价格
        /// </summary>
        public decimal nightpricehour11
        {
            set { _nightpricehour11 = value; }
            get { return _nightpricehour11; }
        }
        /// <summary>
        /// 夜间第十二个半小时价格
        /// </summary>
        public decimal nightpricehalfhour12
        {
            set { _nightpricehalfhour12 = value; }
            get { return _nightpricehalfhour12; }
        }
        /// <summary>
        /// 夜间第十二个小时价格
        /// </summary>
        public decimal nightpricehour12
        {
            // Default 12. As with every night step, the setter stores any decimal unchanged and
            // leaves the day ladders alone.
            set { _nightpricehour12 = value; }
            get { return _nightpricehour12; }
        }
        /// <summary>
        /// 夜间第十三个半小时价格
        /// </summary>
        public decimal nightpricehalfhour13
        {
            set { _nightpricehalfhour13 = value; }
            get { return _nightpricehalfhour13; }
        }
        /// <summary>
        /// 夜间第十三个小时价格
        /// </summary>
        public decimal nightpricehour13
        {
            set { _nightpricehour13 = value; }
            get { return _nightpricehour13; }
        }
        /// <summary>
        /// 夜间第十四个半小时价格
        /// </summary>
        public decimal nightpricehalfhour14
        {
            set { _nightpricehalfhour14 = value; }
            get { return _nightpricehalfhour14; }
        }
        /// <summary>
        /// 夜间第十四个小时价格
        /// </summary>
        public decimal nightpricehour14
        {
            set { _nightpricehour14 = value; }
            get { return _nightpricehour14; }
        }
        /// <summary>
        /// 夜间第十五个半小时价格
        /// </summary>
        public decimal nightpricehalfhour15
        {
            set { _nightpricehalfhour15 = value; }
            get { return _nightpricehalfhour15; }
        }
        /// <summary>
        /// 夜间第十五个小时价格
        /// </summary>
        public decimal nightpricehour15
        {
            set { _nightpricehour15 = value; }
            get { return _nightpricehour15; }
        }
        /// <summary>
        /// 夜间第十六个半小时价格
        /// </summary>
        public decimal nightpricehalfhour16
        {
            set { _nightpricehalfhour16 = value; }
            get { return _nightpricehalfhour16; }
        }
        /// <summary>
        /// 夜间第十六个小时价格
        /// </summary>
        public decimal nightpricehour16
        {
            set { _nightpricehour16 = value; }
            get { return _nightpricehour16; }
        }
        /// <summary>
        /// 夜间第十七个半小时价格
        /// </summary>
        public decimal nightpricehalfhour17
        {
            set { _nightpricehalfhour17 = value; }
            get { return _nightpricehalfhour17; }
        }
        /// <summary>
        /// 夜间第十七个小时价格
        /// </summary>
        public decimal nightpricehour17
        {
            set { _nightpricehour17 = value; }
            get { return _nightpricehour17; }
        }
        /// <summary>
        /// 夜间第十八个半小时价格
        /// </summary>
        public decimal nightpricehalfhour18
        {
            set { _nightpricehalfhour18 = value; }
            get { return _nightpricehalfhour18; }
        }
        /// <summary>
        /// 夜间第十八个小时价格
        /// </summary>
        public decimal nightpricehour18
        {
            set { _nightpricehour18 = value; }
            get { return _nightpricehour18; }
        }
        /// <summary>
        /// 夜间第十九个半小时价格
        /// </summary>
        public decimal nightpricehalfhour19
        {
            set { _nightpricehalfhour19 = value; }
            get { return _nightpricehalfhour19; }
        }
        /// <summary>
        /// 夜间第十九个小时价格
        /// </summary>
        public decimal nightpricehour19
        {
            set { _nightpricehour19 = value; }
            get { return _nightpricehour19; }
        }
        /// <summary>
        /// 夜间第二十个半小时价格
        /// </summary>
        public decimal nightpricehalfhour20
        {
            set { _nightpricehalfhour20 = value; }
            get { return _nightpricehalfhour20; }
        }
        /// <summary>
        /// 夜间第二十个小时价格
        /// </summary>
        public decimal nightpricehour20
        {
            set { _nightpricehour20 = value; }
            get { return _nightpricehour20; }
        }
        /// <summary>
        /// 夜间第二十一个半小时价格
        /// </summary>
        public decimal nightpricehalfhour21
        {
            set { _nightpricehalfhour21 = value; }
            get { return _nightpricehalfhour21; }
        }
        /// <summary>
        /// 夜间第二十一个小时价格
        /// </summary>
        public decimal nightpricehour21
        {
            set { _nightpricehour21 = value; }
            get { return _nightpricehour21; }
        }
        /// <summary>
        /// 夜间第二十二个半小时价格
        /// </summary>
        public decimal nightpricehalfhour22
        {
            set { _nightpricehalfhour22 = value; }
            get { return _nightpricehalfhour22; }
        }
        /// <summary>
        /// 夜间第二十二个小时价格
        /// </summary>
        public decimal nightpricehour22
        {
            set { _nightpricehour22 = value; }
            get { return _nightpricehour22; }
        }
        /// <summary>
        /// 夜间第二十三个半小时价格
        /// </summary>
        public decimal nightpricehalfhour23
        {
            set { _nightpricehalfhour23 = value; }
            get { return _nightpricehalfhour23; }
        }
        /// <summary>
        /// 夜间第二十三个小时价格
        /// </summary>
        public decimal nightpricehour23
        {
            set { _nightpricehour23 = value; }
            get { return _nightpricehour23; }
        }
        /// <summary>
        /// 夜间第二十四个半小时价格
        /// </summary>
        public decimal nightpricehalfhour24
        {
            // Last night half-hour step, default 24. Index 24 is the top for both night ladders,
            // matching the top of the two day ladders.
            set { _nightpricehalfhour24 = value; }
            get { return _nightpricehalfhour24; }
        }
        /// <summary>
        /// 夜间第二十四个小时价格
        /// </summary>
        public decimal nightpricehour24
        {
            // Final night hour step, default 24. No field exists for a later night hour.
            set { _nightpricehour24 = value; }
            get { return _nightpricehour24; }
        }
        /// <summary>
        /// 白天最多价格
        /// </summary>
        public decimal pricemax
        {
            // Defaults to 0, unlike every other price field in the class, which all start at 1 or
            // more. The class gives 0 no special meaning, so any reader must decide how to treat
            // it.
            set { _pricemax = value; }
            get { return _pricemax; }
        }
        /// <summary>
        /// 夜间最多价格
        /// </summary>
        public decimal nightpricemax
        {
            // Also 0 by default and independent of pricemax. Setting one cap leaves the other at
            // whatever it held.
            set { _nightpricemax = value; }
            get { return _nightpricemax; }
        }
        /// <summary>
        /// 夜间每小时价格
        /// </summary>
        public decimal nightpriceoncehour
        {
            // Defaults to 24, the same as priceoncehour. The two are separate fields and can
            // diverge after assignment.
            set { _nightpriceoncehour = value; }
            get { return _nightpriceoncehour; }
        }
        /// <summary>
        /// 夜间每次按次收费金额
        /// </summary>
        public decimal nightpriceonce
        {
            // Defaults to 5, the same as priceonce. Nothing ties the pair together once either is
            // set.
            set { _nightpriceonce = value; }
            get { return _nightpriceonce; }
        }
        /// <summary>
        /// 车型英文名称
        /// </summary>
        public string CarTypeENGName
        {
            // The name strings have no initialisers, so each returns null until assigned. No
            // property falls back to another language when one name is missing.
            get { return _cartypeengname; }
            set { _cartypeengname = value; }
        }
        /// <summary>
        /// 车型简体中文名称
        /// </summary>
        public string CarTypeCHSName
        {
            // Holds the simplified Chinese name independently of the traditional one in
            // CarTypeCHTName. Setting either leaves the other null or unchanged.
            get { return _cartypechsname; }
            set { _cartypechsname = value; }
        }
        /// <summary>
        /// 车型繁体中文名称
        /// </summary>
        public string CarTypeCHTName
        {
            // A plain pass-through. An empty string or null assigned here is stored as given.
            get { return _cartypechtname; }
            set { _cartypechtname = value; }
        }
        /// <summary>
        /// 车型法文名称
        /// </summary>
        public string CarTypeFREName
        {
            get { return _cartypefrename; }
            set { _cartypefrename = value; }
        }
        /// <summary>
        /// 车型希腊文名称
        /// </summary>
        public string CarTypeGREName
        {
            get { return _cartypegrename; }
            set { _cartypegrename = value; }
        }
        /// <summary>
        /// 车型希伯来文名称
        /// </summary>
        public string CarTypeHEBName
        {
            get { return _cartypehebname; }
            set { _cartypehebname = value; }
        }
        /// <summary>
        /// 车型匈牙利文名称
        /// </summary>
        public string CarTypeHUNName
        {
            get { return _cartypehunname; }
            set { _cartypehunname = value; }
        }
        /// <summary>
        /// 车型意大利文名称
        /// </summary>
        public string CarTypeITAName
        {
            get { return _cartypeitaname; }
            set { _cartypeitaname = value; }
        }
        /// <summary>
        /// 车型挪威文名称
        /// </summary>
        public string CarTypeNOBName
        {
            // Backed by _cartypenobname. The casing differs between the property (CarTypeNOBName)
            // and the lower-case field, which matters to anything that looks members up by exact
            // name.
            get { return _cartypenobname; }
            set { _cartypenobname = value; }
        }
        /// <summary>
        /// 车型俄文名称
        /// </summary>
        public string CarTypeRUSName
        {
            get { return _cartyperusname; }
            set { _cartyperusname = value; }
        }
        /// <summary>
        /// 车型西班牙文名称
        /// </summary>
        public string CarTypeSPAName
        {
            get { return _cartypespaname; }
            set { _cartypespaname = value; }
        }
        /// <summary>
        /// 车型土耳其文名称
        /// </summary>
        public string CarTypeTURName
        {
            // Backed by _cartypeturname, the last of the twelve name fields whose backing name
            // ends in "name".
            get { return _cartypeturname; }
            set { _cartypeturname = value; }
        }
        /// <summary>
        /// 车型葡萄牙文名称
        /// </summary>
        public string CarTypePORName
        {
            // Backed by _cartypepor, which lacks the "name" suffix used by the twelve fields
            // before it. A search for fields by that suffix will miss this one.
            get { return _cartypepor; }
            set { _cartypepor = value; }
        }
        /// <summary>
        /// 车型波兰文名称
        /// </summary>
        public string CarTypePOLName
        {
            // Backed by _cartypepol, which like _cartypepor drops the "name" suffix.
            get { return _cartypepol; }
            set { _cartypepol = value; }
        }
        /// <summary>
        /// 车型瑞典文名称
        /// </summary>
        public string CarTypeSELName
        {
            // Backed by _cartypesel. The property name CarTypeSELName follows the same pattern as
            // the other name properties even though the field name does not.
            get { return _cartypesel; }
            set { _cartypesel = value; }
        }
        /// <summary>
        /// 车型拉丁文名称
        /// </summary>
        public string CarTypeLATName
        {
            // Backed by _cartypelat, another backing field without the "name" suffix.
            get { return _cartypelat; }
            set { _cartypelat = value; }
        }
        /// <summary>
        /// 车型印度文名称
        /// </summary>
        public string CarTypeINDName
        {
            // Backed by _cartypeind, the last of the five fields (por, pol, sel, lat, ind) whose
            // names break the "name" suffix pattern. Its default is null like every other name.
            get { return _cartypeind; }
            set { _cartypeind = value; }
        }
        #endregion
    }
}
