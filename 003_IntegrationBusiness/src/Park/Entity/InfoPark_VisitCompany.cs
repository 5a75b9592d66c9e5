using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:访客公司 (Park_VisitCompany) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_VisitCompany")]
	public class InfoPark_VisitCompany
	{		
		/// <summary>
		/// 自动编号
		/// </summary>
		private int _companyid = 0;
		/// <summary>
		/// 公司名
		/// </summary>
		private string _companyname = null;
		/// <summary>
		/// 批次号码/自定义区
		/// </summary>
		private string _companycode = null;


		/// <summary>
		/// 自动编号
		/// </summary>
		public int CompanyID
		{
			// An auto number, so it is normally left at 0 on insert and set by the table.
			set{ _companyid=value;}
			get{return _companyid;}
		}
		public string CompanyName
		{
			set{_companyname=value;}
			get{return _companyname;}
		}
		/// <summary>
		/// The field comment names a batch number or a free-use area, so no single format can be
		/// assumed.
		/// </summary>
		public string CompanyCode
		{
			set{_companycode=value;}
			get{return _companycode;}
		}
	
	}


}
