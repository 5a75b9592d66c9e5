/*
 * Carries the hint, line, panel, UO and action identifiers for one output-UO entry, as a
 * serializable object with no logic. None of the fields has an initializer, so a new instance
 * reports 0 for all five until they are set.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_EventHintsOutputUO
	{
		
		private int hintId;
		private int panelId;
		private int actionId;
		private int uoId;
		private int lineId;
		public InfoCCTV_EventHintsOutputUO()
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
		
		public int UOID {
			get {return uoId; }
			set { uoId = value; }
		}
		
		public int ActionID {
			get {return actionId; }
			set { actionId = value; }
		}
	}
}
