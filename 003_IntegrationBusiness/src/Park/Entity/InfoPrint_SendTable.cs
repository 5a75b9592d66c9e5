using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:打印内容表 (Print_SendTable) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Print_SendTable")]
	public class InfoPrint_SendTable
	{		
		/// <summary>
		/// 自增
		/// </summary>
		private int _autoid = 0;
		/// <summary>
		/// 打印内容
		/// </summary>
		private string _printcontent = null;
		/// <summary>
		/// 文件状态
		/// </summary>
		private int _printstatus = 0;
		/// <summary>
		/// 打印报告
		/// </summary>
		private string _printreport = null;
		/// <summary>
		/// 打印时间
		/// </summary>
		private DateTime _printtime;


		/// <summary>
		/// 自增
		/// </summary>
		public int AutoID
		{
			set{ _autoid=value;}
			get{return _autoid;}
		}
		public string PrintContent
		{
			set{_printcontent=value;}
			get{return _printcontent;}
		}
		/// <summary>
		/// A status code that starts at 0; this class sets no meanings for its values.
		/// </summary>
		public int PrintStatus
		{
			set{_printstatus=value;}
			get{return _printstatus;}
		}
		public string PrintReport
		{
			set{_printreport=value;}
			get{return _printreport;}
		}
		/// <summary>
		/// Left unset, this is DateTime.MinValue.
		/// </summary>
		public DateTime PrintTime
		{
			set{_printtime=value;}
			get{return _printtime;}
		}
	}


}
