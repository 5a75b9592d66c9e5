/*
 * Pairs a line identifier with two name strings in a serializable holder.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_Lines
	{
		
		private int lineId;
		private string localName;
		/// <summary>
		/// LineName starts as an empty string but LocalName starts null, so readers need to handle
		/// null only for LocalName.
		/// </summary>
		private string lineName = "";
		public InfoCCTV_Lines()
		{
		}
		
		public int LineID {
			get {return lineId; }
			set { lineId = value; }
		}
		
		public string LineName {
			get {return lineName; }
			set { lineName = value; }
		}
		
		public string LocalName {
			get {return localName; }
			set { localName = value; }
		}
	}
}
