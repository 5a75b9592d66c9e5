using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:出入记录历史 (Park_TransitHis) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_TransitHis")]
	public class InfoPark_TransitHis
	{		
		/// <summary>
		/// 自增号
		/// </summary>
		private int _autoid = 0;
		/// <summary>
		/// 出入标识
		/// </summary>
		private bool _inorout = false;
		/// <summary>
		/// 入场自动编号
		/// </summary>
		private int _inautoid = 0;
		/// <summary>
		/// 人员ID
		/// </summary>
		private int _personnelid = 0;
		/// <summary>
		/// 卡内码
		/// </summary>
		private string _cardzn = null;
		/// <summary>
		/// 卡ID号
		/// </summary>
		private string _cardid = null;
		/// <summary>
		/// 卡号
		/// </summary>
		private string _cardno = null;
		/// <summary>
		/// 卡10进制
		/// </summary>
		private string _cardhex = null;
		/// <summary>
		/// 卡类型
		/// </summary>
		private int _cardtype = 0;
		/// <summary>
		/// 车类型
		/// </summary>
		private int _cartypeid = 0;
		/// <summary>
		/// 入场时间
		/// </summary>
		private DateTime _evtime;
		/// <summary>
		/// 线路ID
		/// </summary>
		private int _lineid = 0;
		/// <summary>
		/// 设备ID
		/// </summary>
		private int _deviceid = 0;
		/// <summary>
		/// 描述
		/// </summary>
		private string _evttext = null;
		/// <summary>
		/// 操作员
		/// </summary>
		private string _opname = null;
		/// <summary>
		/// 操作员ID
		/// </summary>
		private int _opworkid = 0;
		/// <summary>
		/// 停留
		/// </summary>
		private int _staytime = 0;
		/// <summary>
		/// 消费金额
		/// </summary>
		private decimal _cash = 0;
		/// <summary>
		/// 实际收取
		/// </summary>
		private decimal _factcash = 0;
		/// <summary>
		/// 车牌
		/// </summary>
		private string _carnum = null;
		/// <summary>
		/// 访客公司
		/// </summary>
		private string _visitcompany = null;
		/// <summary>
		/// 照片
		/// </summary>
		private byte[] _photo = null;


		/// <summary>
		/// 自增号
		/// </summary>
		public int AutoID
		{
			set{ _autoid=value;}
			get{return _autoid;}
		}
		/// <summary>
		/// Same layout as Park_Transit, so rows can move between the two tables field for field.
		/// </summary>
		public bool inorout
		{
			set{_inorout=value;}
			get{return _inorout;}
		}
		public int inautoid
		{
			set{_inautoid=value;}
			get{return _inautoid;}
		}
		public int PersonnelID
		{
			set{_personnelid=value;}
			get{return _personnelid;}
		}
		public string CardZN
		{
			set{_cardzn=value;}
			get{return _cardzn;}
		}
		public string CardID
		{
			set{_cardid=value;}
			get{return _cardid;}
		}
		public string CardNO
		{
			set{_cardno=value;}
			get{return _cardno;}
		}
		public string CardHex
		{
			set{_cardhex=value;}
			get{return _cardhex;}
		}
		public int cardtype
		{
			set{_cardtype=value;}
			get{return _cardtype;}
		}
		public int cartypeid
		{
			set{_cartypeid=value;}
			get{return _cartypeid;}
		}
		/// <summary>
		/// Left unset, this is DateTime.MinValue, which a SQL datetime column may reject.
		/// </summary>
		public DateTime EVTime
		{
			set{_evtime=value;}
			get{return _evtime;}
		}
		public int LineID
		{
			set{_lineid=value;}
			get{return _lineid;}
		}
		public int DeviceID
		{
			set{_deviceid=value;}
			get{return _deviceid;}
		}
		public string evttext
		{
			set{_evttext=value;}
			get{return _evttext;}
		}
		public string opname
		{
			set{_opname=value;}
			get{return _opname;}
		}
		public int opworkid
		{
			set{_opworkid=value;}
			get{return _opworkid;}
		}
		/// <summary>
		/// The unit of staytime is not fixed by this type; keep it the same as in Park_Transit.
		/// </summary>
		public int staytime
		{
			set{_staytime=value;}
			get{return _staytime;}
		}
		/// <summary>
		/// Cash is the amount charged and factcash the amount collected; the two can differ.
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
		public string carnum
		{
			set{_carnum=value;}
			get{return _carnum;}
		}
		public string visitcompany
		{
			set{_visitcompany=value;}
			get{return _visitcompany;}
		}
		/// <summary>
		/// Stores the given array reference as it is, without copying.
		/// </summary>
		public byte[] photo
		{
			set{_photo=value;}
			get{return _photo;}
		}
	}


}
