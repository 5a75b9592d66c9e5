using System;

namespace Integration.Business.Park.Entity
{
	/// <summary>
	///	实体:短信发送消息表 (SMS_SendTable) 
	/// </summary>
	[Serializable]
	[MADTL.ORM.BaseAttribute("SMS_SendTable")]
	public class InfoSMS_SendTable
	{		
		/// <summary>
		/// 序号
		/// </summary>
		private int _msgindex = 0;
		/// <summary>
		/// 手机号码
		/// </summary>
		private string _phonenumber = null;
		/// <summary>
		/// 短信标题
		/// </summary>
		private string _msgtitle = null;
		/// <summary>
		/// 文件路径
		/// </summary>
		private string _mmsinfofile = null;
		/// <summary>
		/// 需发送时间
		/// </summary>
		private DateTime _timesend;
		/// <summary>
		/// 信息类别
		/// </summary>
		private int _msgtype = 0;
		/// <summary>
		/// 短信状态/处理中发送中已成功已失败未知错误
		/// </summary>
		private int _msgstatus = 0;
		/// <summary>
		/// 实际发出时间
		/// </summary>
		private DateTime _senttime;
		/// <summary>
		/// 运行信息ERR记录如联系人不存在
		/// </summary>
		private string _runinfo = null;
		/// <summary>
		/// 报告反映
		/// </summary>
		private string _sendreport = null;
		/// <summary>
		/// 操作系统消息序号作为流水号
		/// </summary>
		private int _servermsgid = 0;
		/// <summary>
		/// 信息优先级0为普通信息1为强插信息
		/// </summary>
		private int _msglevel = 0;


		/// <summary>
		/// 序号
		/// </summary>
		public int MsgIndex
		{
			set{ _msgindex=value;}
			get{return _msgindex;}
		}
		public string PhoneNumber
		{
			set{_phonenumber=value;}
			get{return _phonenumber;}
		}
		public string MsgTitle
		{
			set{_msgtitle=value;}
			get{return _msgtitle;}
		}
		public string MMSInfoFile
		{
			set{_mmsinfofile=value;}
			get{return _mmsinfofile;}
		}
		/// <summary>
		/// TimeSend is the time the message is due to go, and SentTime the time it actually went;
		/// until set, both are DateTime.MinValue.
		/// </summary>
		public DateTime TimeSend
		{
			set{_timesend=value;}
			get{return _timesend;}
		}
		public int MsgType
		{
			set{_msgtype=value;}
			get{return _msgtype;}
		}
		/// <summary>
		/// Per the field comment the states are processing, sending, succeeded, failed and unknown
		/// error; the numbers for each are not set here.
		/// </summary>
		public int MsgStatus
		{
			set{_msgstatus=value;}
			get{return _msgstatus;}
		}
		public DateTime SentTime
		{
			set{_senttime=value;}
			get{return _senttime;}
		}
		/// <summary>
		/// Holds error text such as a missing contact.
		/// </summary>
		public string RunInfo
		{
			set{_runinfo=value;}
			get{return _runinfo;}
		}
		public string SendReport
		{
			set{_sendreport=value;}
			get{return _sendreport;}
		}
		/// <summary>
		/// A sequence number from the sending system, used as the serial number.
		/// </summary>
		public int ServerMsgID
		{
			set{_servermsgid=value;}
			get{return _servermsgid;}
		}
		/// <summary>
		/// 0 is a normal message and 1 is a priority message that is put ahead of others.
		/// </summary>
		public int MsgLevel
		{
			set{_msglevel=value;}
			get{return _msglevel;}
		}
	}


}
