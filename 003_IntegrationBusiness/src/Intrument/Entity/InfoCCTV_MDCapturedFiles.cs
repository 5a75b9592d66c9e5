/*
 * Describes one captured file tied to an MD entry by MD, line, DVR and channel identifiers, with a
 * location string, an integer type and an update time. It is a serializable holder whose
 * properties read and write their fields directly.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_MDCapturedFiles
	{
		
		private int capturedFileId;
		private int mdId = 0;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private int type = 0;
		/// <summary>
		/// This is evaluated once per construction, so each instance records the local clock at the
		/// moment it is created unless UpdatedDateTime is set later; Location starts null.
		/// </summary>
		private System.DateTime updatedDateTime = System.DateTime.Now;
		private string location;
		public InfoCCTV_MDCapturedFiles()
		{
		}
		
		public int CapturedFileID {
			get {return capturedFileId; }
			set { capturedFileId = value; }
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
		
		public string Location {
			get {return location; }
			set { location = value; }
		}
		
		public int Type {
			get {return type; }
			set { type = value; }
		}
		
		public System.DateTime UpdatedDateTime {
			get {return updatedDateTime; }
			set { updatedDateTime = value; }
		}
	}
}
