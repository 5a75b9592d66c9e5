/*
 * Carries the hint, line, DPU, dot and action identifiers for one output-access entry, as a
 * serializable object with no behaviour of its own. Every property reads or writes its field
 * directly, so any int is accepted, and all values start at 0.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_EventHintsOutputAccess
	{
		
		private int hintId;
		private int dpuId = 0;
		private int actionId;
		private int dotId = 0;
		private int lineId = 0;
		public InfoCCTV_EventHintsOutputAccess()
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
		
		public int DPUID {
			get {return dpuId; }
			set { dpuId = value; }
		}
		
		public int DotID {
			get {return dotId; }
			set { dotId = value; }
		}
		
		public int ActionID {
			get {return actionId; }
			set { actionId = value; }
		}
	}
}
