/*
 * Describes one PTZ preset entry: its own identifier, the line, DVR and channel it applies to, a
 * preset index and a sleep value, in a serializable holder with direct properties.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_PTZPresets
	{
		
		private int ptzPresetId;
		private int lineId = 0;
		private int dvrId = 0;
		private int channelId = 0;
		private int presetIndex = 0;
		/// <summary>
		/// Sleep starts at 0 like the other fields and is stored as given; no unit or range is
		/// applied here.
		/// </summary>
		private int sleep = 0;
		public InfoCCTV_PTZPresets()
		{
		}
		
		public int PTZPresetID {
			get {return ptzPresetId; }
			set { ptzPresetId = value; }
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
		
		public int PresetIndex {
			get {return presetIndex; }
			set { presetIndex = value; }
		}
		
		public int Sleep {
			get {return sleep; }
			set { sleep = value; }
		}
	}
}
