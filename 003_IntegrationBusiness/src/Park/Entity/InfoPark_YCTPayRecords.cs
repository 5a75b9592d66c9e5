using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:卡余额操作记录 (Park_YCTPayRecords) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_YCTPayRecords")]
	public class InfoPark_YCTPayRecords
	{		
		/// <summary>
		/// 自增ID
		/// </summary>
		private int _autoid = 0;
		/// <summary>
		/// 线路ID
		/// </summary>
		private int _lineid = 0;
		/// <summary>
		/// 读卡器编码
		/// </summary>
		private int _readerid = 0;
		/// <summary>
		/// 缴费类型
		/// </summary>
		private int _paytype = 0;
		/// <summary>
		/// 缴费源
		/// </summary>
		private int _payautoid = 0;
		/// <summary>
		/// 缴费时间
		/// </summary>
		private DateTime _paytime;
		/// <summary>
		/// 序列号
		/// </summary>
		private string _serialno = null;
		/// <summary>
		/// 卡号
		/// </summary>
		private string _cardno = null;
		/// <summary>
		/// 金额
		/// </summary>
		private decimal _paymoney = 0;
		/// <summary>
		/// 收费内容描述
		/// </summary>
		private string _resrecord = null;
		/// <summary>
		/// 实施人姓名
		/// </summary>
		private string _opname = null;


		/// <summary>
		/// 自增ID
		/// </summary>
		public int AutoID
		{
			set{ _autoid=value;}
			get{return _autoid;}
		}
		public int LineID
		{
			set{_lineid=value;}
			get{return _lineid;}
		}
		public int ReaderID
		{
			set{_readerid=value;}
			get{return _readerid;}
		}
		/// <summary>
		/// The meaning of each paytype code is not set in this class.
		/// </summary>
		public int paytype
		{
			set{_paytype=value;}
			get{return _paytype;}
		}
		/// <summary>
		/// Together with paytype, this can point to the record the payment came from.
		/// </summary>
		public int payautoid
		{
			set{_payautoid=value;}
			get{return _payautoid;}
		}
		public DateTime paytime
		{
			set{_paytime=value;}
			get{return _paytime;}
		}
		public string serialno
		{
			set{_serialno=value;}
			get{return _serialno;}
		}
		public string cardno
		{
			set{_cardno=value;}
			get{return _cardno;}
		}
		/// <summary>
		/// A decimal, so money amounts are not rounded the way floating point would round them.
		/// </summary>
		public decimal paymoney
		{
			set{_paymoney=value;}
			get{return _paymoney;}
		}
		public string resrecord
		{
			set{_resrecord=value;}
			get{return _resrecord;}
		}
		public string opname
		{
			set{_opname=value;}
			get{return _opname;}
		}
	}


}
