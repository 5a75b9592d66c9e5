/*
 * Holds the placement and display settings of one channel on a map: map, DVR, channel and line
 * identifiers, stacking order, position, size, zoom, visibility flags, font settings and a
 * flashing flag. It is a serializable holder with no logic, so nothing keeps related values in
 * step when one of them changes.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_MapChannels
	{
		
		private int mapId;
		private int dvrId;
		/// <summary>
		/// zOrder, zTop and zLeft have no initializer, so they start at 0, as do the identifier
		/// fields.
		/// </summary>
		private int zOrder;
		private int channelId;
		private int lineId;
		private int zTop;
		private int zLeft;
		/// <summary>
		/// Width and height start at 0 while AutoSize starts true; the class stores each value as
		/// given and never computes one from another.
		/// </summary>
		private int zWidth = 0;
		private int zHeight = 0;
		private int fontColor = -16777208;
		/// <summary>
		/// ZoomValue starts at 100 and is not range-checked when set.
		/// </summary>
		private int zoomValue = 100;
		private bool showState = false;
		private bool showCaption = false;
		private bool showIcon = true;
		private bool autoSize = true;
		private int fontCharset = 1;
		private string fontName = "MS Sans Serif";
		private int fontPitch = 0;
		/// <summary>
		/// FontSize starts at 8 and FontHeight at -11; these are separate fields, so setting one
		/// leaves the other unchanged and callers must keep the two consistent.
		/// </summary>
		private int fontSize = 8;
		private int fontStyle = 0;
		private int fontHeight = -11;
		private bool flashing = false;
		public InfoCCTV_MapChannels()
		{
		}
		
		public int MapID {
			get {return mapId; }
			set { mapId = value; }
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
		
		public int ZOrder {
			get {return zOrder; }
			set { zOrder = value; }
		}
		
		public int ZLeft {
			get {return zLeft; }
			set { zLeft = value; }
		}
		
		public int ZTop {
			get {return zTop; }
			set { zTop = value; }
		}
		
		public int ZWidth {
			get {return zWidth; }
			set { zWidth = value; }
		}
		
		public int ZHeight {
			get {return zHeight; }
			set { zHeight = value; }
		}
		
		public bool AutoSize {
			get {return autoSize; }
			set { autoSize = value; }
		}
		
		public bool ShowCaption {
			get {return showCaption; }
			set { showCaption = value; }
		}
		
		public bool ShowState {
			get {return showState; }
			set { showState = value; }
		}
		
		/// <summary>
		/// ShowICON reads and writes showIcon, which starts true, while ShowState and ShowCaption
		/// start false.
		/// </summary>
		public bool ShowICON {
			get {return showIcon; }
			set { showIcon = value; }
		}
		
		public int ZoomValue {
			get {return zoomValue; }
			set { zoomValue = value; }
		}
		
		public int FontCharset {
			get {return fontCharset; }
			set { fontCharset = value; }
		}
		
		public int FontColor {
			get {return fontColor; }
			set { fontColor = value; }
		}
		
		public int FontHeight {
			get {return fontHeight; }
			set { fontHeight = value; }
		}
		
		public string FontName {
			get {return fontName; }
			set { fontName = value; }
		}
		
		public int FontPitch {
			get {return fontPitch; }
			set { fontPitch = value; }
		}
		
		public int FontSize {
			get {return fontSize; }
			set { fontSize = value; }
		}
		
		public int FontStyle {
			get {return fontStyle; }
			set { fontStyle = value; }
		}
		
		public bool Flashing {
			get {return flashing; }
			set { flashing = value; }
		}
	}
}
