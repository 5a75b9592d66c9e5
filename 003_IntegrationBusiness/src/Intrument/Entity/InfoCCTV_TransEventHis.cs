/*
 * Mirrors InfoCCTV_TransEvent with the same fields, names and defaults, including the DVRlID
 * property, so an event can be copied into this serializable holder one property at a time. Every
 * property reads or writes its field directly.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_TransEventHis
	{
		
		private int autoId;
		/// <summary>
		/// The local clock is read when the history object is built, so copying an event needs
		/// EVTime assigned, or the copy time replaces the event time.
		/// </summary>
		private System.DateTime evTime = System.DateTime.Now;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private int mapId = 0;
		private int evCode = 0;
		private int evStatus;
		private int evSeverity;
		/// <summary>
		/// ackTime and endTime stay at DateTime.MinValue, and evStatus and evSeverity stay at 0,
		/// until assigned, so values that are never set read as those defaults and never as null.
		/// </summary>
		private System.DateTime ackTime;
		private string ackOpName;
		private System.DateTime endTime;
		private string endOpName;
		private string description;
		private string evRemark;
		public InfoCCTV_TransEventHis()
		{
		}
		
		public int AutoID {
			get {return autoId; }
			set { autoId = value; }
		}
		
		public System.DateTime EVTime {
			get {return evTime; }
			set { evTime = value; }
		}
		
		public int LineID {
			get {return lineId; }
			set { lineId = value; }
		}
		
		/// <summary>
		/// Named DVRlID, with a lowercase l, and backed by dvrId, matching InfoCCTV_TransEvent.
		/// </summary>
		public int DVRlID {
			get {return dvrId; }
			set { dvrId = value; }
		}
		
		public int ChannelID {
			get {return channelId; }
			set { channelId = value; }
		}
		
		public int MapID {
			get {return mapId; }
			set { mapId = value; }
		}
		
		public int EVCode {
			get {return evCode; }
			set { evCode = value; }
		}
		
		public int EVStatus {
			get {return evStatus; }
			set { evStatus = value; }
		}
		
		public int EVSeverity {
			get {return evSeverity; }
			set { evSeverity = value; }
		}
		
		public System.DateTime AckTime {
			get {return ackTime; }
			set { ackTime = value; }
		}
		
		public string AckOPName {
			get {return ackOpName; }
			set { ackOpName = value; }
		}
		
		public System.DateTime EndTime {
			get {return endTime; }
			set { endTime = value; }
		}
		
		public string EndOPName {
			get {return endOpName; }
			set { endOpName = value; }
		}
		
		public string Description {
			get {return description; }
			set { description = value; }
		}
		
		public string EVRemark {
			get {return evRemark; }
			set { evRemark = value; }
		}
	}
}
