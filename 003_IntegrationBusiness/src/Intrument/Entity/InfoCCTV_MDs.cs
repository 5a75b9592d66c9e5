/*
 * Describes one MD event with line, DVR, channel and map identifiers, an event name, an event
 * time, a location, a captured-view flag and an integer type. It is a serializable holder whose
 * properties read and write their fields directly.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_MDs
	{
		
		private int mdId;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private int mapId = 0;
		private string eventName;
		/// <summary>
		/// Defaults to the local time at construction, so an EVTime that is never set reads as the
		/// creation time rather than as an empty value.
		/// </summary>
		private System.DateTime evTime = System.DateTime.Now;
		private string location;
		/// <summary>
		/// ViewCaptured starts false and Type starts at 0.
		/// </summary>
		private bool viewCaptured = false;
		private int type = 0;
		public InfoCCTV_MDs()
		{
		}
		
		public int MDID {
			get {return mdId; }
			set { mdId = value; }
		}
		
		public int LineID {
			get {return lineId; }
			set { lineId = value; }
		}
		
		public int DVRID {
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
		
		/// <summary>
		/// Exposes the eventName field under the name Event; the field starts null.
		/// </summary>
		public string Event {
			get {return eventName; }
			set { eventName = value; }
		}
		
		public System.DateTime EVTime {
			get {return evTime; }
			set { evTime = value; }
		}
		
		public string Location {
			get {return location; }
			set { location = value; }
		}
		
		public bool ViewCaptured {
			get {return viewCaptured; }
			set { viewCaptured = value; }
		}
		
		public int Type {
			get {return type; }
			set { type = value; }
		}
	}
}
