/*
 * Mirrors InfoCCTV_ProsysEventCapturedFiles with identical fields, names and defaults, so a record
 * can be moved between the two holders by copying each property in turn.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_ProsysEventCapturedFilesHis
	{
		
		private int capturedFileId;
		/// <summary>
		/// TypeID and AutoID start at 0, like every integer field here.
		/// </summary>
		private int typeId = 0;
		private int autoId = 0;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private string location;
		private int type = 0;
		/// <summary>
		/// This default is taken when the history object is built, so code that copies a record
		/// must assign UpdatedDateTime to keep the original time instead of the copy time.
		/// </summary>
		private System.DateTime updatedDateTime = System.DateTime.Now;
		public InfoCCTV_ProsysEventCapturedFilesHis()
		{
		}
		
		public int CapturedFileID {
			get {return capturedFileId; }
			set { capturedFileId = value; }
		}
		
		public int TypeID {
			get {return typeId; }
			set { typeId = value; }
		}
		
		public int AutoID {
			get {return autoId; }
			set { autoId = value; }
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
