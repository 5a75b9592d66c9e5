/*
 * Mirrors InfoCCTV_MDCapturedFiles field for field, with the same names, types and defaults, so a
 * captured-file record can be copied into this serializable holder one property at a time.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_MDCapturedFilesHis
	{
		
		private int capturedFileId;
		private int mdId = 0;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private int type = 0;
		/// <summary>
		/// The local clock is read when this object is built, not when a record is copied into it,
		/// so code that copies a record must assign UpdatedDateTime to keep the source time.
		/// </summary>
		private System.DateTime updatedDateTime = System.DateTime.Now;
		private string location;
		public InfoCCTV_MDCapturedFilesHis()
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
