using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:出入记录 (Park_Transit) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_Transit")]
	public class InfoPark_Transit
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
		/// 停留时长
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
		/// A bool here, so each row is either an entry or an exit; false is the default for a new
		/// record.
		/// </summary>
		public bool inorout
		{
			set{_inorout=value;}
			get{return _inorout;}
		}
		/// <summary>
		/// On an exit row this can refer back to the AutoID of the matching entry row; it stays 0
		/// when not set.
		/// </summary>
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
		/// <summary>
		/// The field comment says decimal while the name says hex, so check real data before
		/// parsing this string in either base.
		/// </summary>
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
		/// No initializer, so an unset record holds DateTime.MinValue, which can be outside the
		/// range of a SQL datetime column.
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
		public int staytime
		{
			set{_staytime=value;}
			get{return _staytime;}
		}
        /// <summary>
        /// Cash and factcash are separate, so the amount charged and the amount actually collected
        /// can differ.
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
		/// Holds a reference to the caller's array; later changes to that array show through this
		/// record.
		/// </summary>
		public byte[] photo
		{
			set{_photo=value;}
			get{return _photo;}
		}
	}


}
