/*
 * Carries the hint, line, panel, zone and action identifiers for one output-zone entry, as a
 * serializable object with plain get/set properties. A new instance has 0 in every field, and no
 * value is checked when it is assigned.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_EventHintsOutputZone
	{
		
		private int hintId;
		private int panelId;
		private int actionId;
		private int zoneId;
		private int lineId;
		public InfoCCTV_EventHintsOutputZone()
		{
		}
		
		public int HintID {
			get {return hintId; }
			set { hintId = value; }
		}
		
		public int LineID {
			get {return lineId; }
			set { lineId = value; }
		}
		
		public int PanelID {
			get {return panelId; }
			set { panelId = value; }
		}
		
		public int ZoneID {
			get {return zoneId; }
			set { zoneId = value; }
		}
		
		public int ActionID {
			get {return actionId; }
			set { actionId = value; }
		}
	}
}
