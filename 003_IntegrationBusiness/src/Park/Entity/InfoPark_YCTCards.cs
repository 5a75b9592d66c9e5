using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:卡余额 (Park_YCTCards) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_YCTCards")]
	public class InfoPark_YCTCards
	{		
		/// <summary>
		/// 自增ID
		/// </summary>
		private int _yctcardid = 0;
		/// <summary>
		/// 序列号
		/// </summary>
		private string _serialno = null;
		/// <summary>
		/// 卡ID
		/// </summary>
		private string _cardno = null;
		/// <summary>
		/// 卡类型
		/// </summary>
		private int _cardtype = 9;
		/// <summary>
		/// 期初余额
		/// </summary>
		private decimal _balance = 0;
		/// <summary>
		/// 区域标识
		/// </summary>
		private int _areaid = 1;
		/// <summary>
		/// 已经入库
		/// </summary>
		private bool _inorout = false;
		/// <summary>
		/// 入库时间
		/// </summary>
		private DateTime _intime;
		/// <summary>
		/// 入库线路
		/// </summary>
		private int _inlineid = 0;
		/// <summary>
		/// 入库地点
		/// </summary>
		private int _inDeviceID = 0;
		/// <summary>
		/// 入库操作编码
		/// </summary>
		private int _indotid = 0;
		/// <summary>
		/// 入库描述
		/// </summary>
		private string _intext = null;
		/// <summary>
		/// 入库实施
		/// </summary>
		private bool _indo = false;
		/// <summary>
		/// 出库时间
		/// </summary>
		private DateTime _outtime;
		/// <summary>
		/// 出库线路
		/// </summary>
		private int _outlineid = 0;
		/// <summary>
		/// 出库地点
		/// </summary>
		private int _outDeviceID = 0;
		/// <summary>
		/// 出库操作编码
		/// </summary>
		private int _outdotid = 0;
		/// <summary>
		/// 出库描述
		/// </summary>
		private string _outtext = null;
		/// <summary>
		/// 出库实施标识
		/// </summary>
		private bool _outdo = false;
		/// <summary>
		/// 交易金额
		/// </summary>
		private decimal _cash = 0;
		/// <summary>
		/// 实际缴纳
		/// </summary>
		private decimal _factcash = 0;
		/// <summary>
		/// 车类型
		/// </summary>
		private int _cartypeid = 0;
		/// <summary>
		/// 车牌号
		/// </summary>
		private string _carnum = null;
		/// <summary>
		/// 车辆颜色
		/// </summary>
		private string _carcolor = null;
		/// <summary>
		/// 备注
		/// </summary>
		private string _notes = null;
		/// <summary>
		/// 入库图片
		/// </summary>
		private byte[] _inphoto = null;
		/// <summary>
		/// 出库图片
		/// </summary>
		private byte[] _outphoto = null;


		/// <summary>
		/// 自增ID
		/// </summary>
		public int YCTCardID
		{
			set{ _yctcardid=value;}
			get{return _yctcardid;}
		}
		public string SerialNo
		{
			set{_serialno=value;}
			get{return _serialno;}
		}
		public string CardNO
		{
			set{_cardno=value;}
			get{return _cardno;}
		}
		/// <summary>
		/// A new record starts with card type 9, not 0, so a record built in code has 9 unless it
		/// is set.
		/// </summary>
		public int cardtype
		{
			set{_cardtype=value;}
			get{return _cardtype;}
		}
		/// <summary>
		/// The field comment calls this the opening balance, so it is not recalculated here when
		/// cash is spent.
		/// </summary>
		public decimal balance
		{
			set{_balance=value;}
			get{return _balance;}
		}
		/// <summary>
		/// Area starts at 1, not 0.
		/// </summary>
		public int areaid
		{
			set{_areaid=value;}
			get{return _areaid;}
		}
		/// <summary>
		/// Here inorout marks a card already stored; it does not mean entry or exit as it does in
		/// Park_Transit.
		/// </summary>
		public bool inorout
		{
			set{_inorout=value;}
			get{return _inorout;}
		}
		/// <summary>
		/// Intime and outtime have no initializer, so until they are set they hold
		/// DateTime.MinValue.
		/// </summary>
		public DateTime intime
		{
			set{_intime=value;}
			get{return _intime;}
		}
		public int inlineid
		{
			set{_inlineid=value;}
			get{return _inlineid;}
		}
		public int inDeviceID
		{
			set{_inDeviceID=value;}
			get{return _inDeviceID;}
		}
		public int indotid
		{
			set{_indotid=value;}
			get{return _indotid;}
		}
		public string intext
		{
			set{_intext=value;}
			get{return _intext;}
		}
		/// <summary>
		/// Indo and outdo are flags separate from the times, so a time can be present while its
		/// flag is still false.
		/// </summary>
		public bool indo
		{
			set{_indo=value;}
			get{return _indo;}
		}
		public DateTime outtime
		{
			set{_outtime=value;}
			get{return _outtime;}
		}
		public int outlineid
		{
			set{_outlineid=value;}
			get{return _outlineid;}
		}
		public int outDeviceID
		{
			set{_outDeviceID=value;}
			get{return _outDeviceID;}
		}
		public int outdotid
		{
			set{_outdotid=value;}
			get{return _outdotid;}
		}
		public string outtext
		{
			set{_outtext=value;}
			get{return _outtext;}
		}
		public bool outdo
		{
			set{_outdo=value;}
			get{return _outdo;}
		}
		/// <summary>
		/// Cash is the amount of the transaction and factcash the amount actually paid.
		/// </summary>
		public decimal cash
		{
			set{_cash=value;}
			get{return _cash;}
		}
		public decimal factcash
		{
			set{_factcash=value;}
			get{return _factcash;}
		}
		public int cartypeid
		{
			set{_cartypeid=value;}
			get{return _cartypeid;}
		}
		public string carnum
		{
			set{_carnum=value;}
			get{return _carnum;}
		}
		public string carcolor
		{
			set{_carcolor=value;}
			get{return _carcolor;}
		}
		public string notes
		{
			set{_notes=value;}
			get{return _notes;}
		}
		/// <summary>
		/// Both photo arrays are stored by reference, not copied.
		/// </summary>
		public byte[] inPhoto
		{
			set{_inphoto=value;}
			get{return _inphoto;}
		}
		public byte[] outPhoto
		{
			set{_outphoto=value;}
			get{return _outphoto;}
		}
	}


}
