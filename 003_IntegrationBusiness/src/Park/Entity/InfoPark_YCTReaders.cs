using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:中心读卡器设备 (Park_YCTReaders) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("Park_YCTReaders")]
	public class InfoPark_YCTReaders
	{		
		/// <summary>
		/// 线路ID
		/// </summary>
		private int _lineid = 0;
		/// <summary>
		/// 读卡器编码
		/// </summary>
		private int _readerid = 0;
		/// <summary>
		/// 连接线路ID
		/// </summary>
		private int _linklineid = 0;
		/// <summary>
		/// 连接设备ID
		/// </summary>
		private int _linkdeviceid = 0;
		/// <summary>
		/// 连接地点ID
		/// </summary>
		private int _linkdotid = 0;
		/// <summary>
		/// 当前用于入场
		/// </summary>
		private bool _isparkin = false;
		/// <summary>
		/// 已经联通
		/// </summary>
		private bool _connected = false;


		/// <summary>
		/// 线路ID
		/// </summary>
		public int LineID
		{
			set{ _lineid=value;}
			get{return _lineid;}
		}
		/// <summary>
		/// LineID and ReaderID together identify a central reader.
		/// </summary>
		public int ReaderID
		{
			set{_readerid=value;}
			get{return _readerid;}
		}
		/// <summary>
		/// The three Link fields name the line, device and site the reader is attached to.
		/// </summary>
		public int LinkLineID
		{
			set{_linklineid=value;}
			get{return _linklineid;}
		}
		public int LinkDeviceID
		{
			set{_linkdeviceid=value;}
			get{return _linkdeviceid;}
		}
		public int LinkDotID
		{
			set{_linkdotid=value;}
			get{return _linkdotid;}
		}
		/// <summary>
		/// Tells whether the reader is in use for entry just now; its use can change while the row
		/// stays the same.
		/// </summary>
		public bool IsParkIN
		{
			set{_isparkin=value;}
			get{return _isparkin;}
		}
		/// <summary>
		/// Connection state kept with the row, so it may be stale once the link changes.
		/// </summary>
		public bool Connected
		{
			set{_connected=value;}
			get{return _connected;}
		}
	}


}
