/*
 * Holds one picture: an identifier, a set of name strings each keyed by a three-letter suffix, a
 * type string and the raw image bytes. It is a serializable holder in which every property simply
 * reads or writes its field, and every string and the byte array start null until assigned.
 */
namespace Integration.Business.Intrument.Entity
{
	[System.Serializable()]
	public class InfoCCTV_Pictures
	{
		
		private int picId;
		/// <summary>
		/// Each suffix field stands alone and the class chooses no fallback, so a caller that wants
		/// a name for a suffix whose field is null must pick another one itself.
		/// </summary>
		private string picEngName;
		private string picChsName;
		private string picChtName;
		private string picFreName;
		private string picGreName;
		private string picHebName;
		private string picHunName;
		private string picItaName;
		private string picNobName;
		private string picRusName;
		private string picSpaName;
		private string picTurName;
		private string picPorName;
		private string picPolName;
		private string picSelName;
		private string picLatName;
		private string picType;
		/// <summary>
		/// PicData returns and stores the array reference itself, so changing the array's contents
		/// after a get or a set changes the picture held by this object.
		/// </summary>
		private byte[] picData;
		/// <summary>
		/// PicINDName is one more name field like the others, placed after the picture data.
		/// </summary>
		private string picIndName;
		public InfoCCTV_Pictures()
		{
		}
		
		public int PicID {
			get {return picId; }
			set { picId = value; }
		}
		
		public string PicENGName {
			get {return picEngName; }
			set { picEngName = value; }
		}
		
		public string PicCHSName {
			get {return picChsName; }
			set { picChsName = value; }
		}
		
		public string PicCHTName {
			get {return picChtName; }
			set { picChtName = value; }
		}
		
		public string PicFREName {
			get {return picFreName; }
			set { picFreName = value; }
		}
		
		public string PicGREName {
			get {return picGreName; }
			set { picGreName = value; }
		}
		
		public string PicHEBName {
			get {return picHebName; }
			set { picHebName = value; }
		}
		
		public string PicHUNName {
			get {return picHunName; }
			set { picHunName = value; }
		}
		
		public string PicITAName {
			get {return picItaName; }
			set { picItaName = value; }
		}
		
		public string PicNOBName {
			get {return picNobName; }
			set { picNobName = value; }
		}
		
		public string PicRUSName {
			get {return picRusName; }
			set { picRusName = value; }
		}
		
		public string PicSPAName {
			get {return picSpaName; }
			set { picSpaName = value; }
		}
		
		public string PicTURName {
			get {return picTurName; }
			set { picTurName = value; }
		}
		
		public string PicPORName {
			get {return picPorName; }
			set { picPorName = value; }
		}
		
		public string PicPOLName {
			get {return picPolName; }
			set { picPolName = value; }
		}
		
		public string PicSELName {
			get {return picSelName; }
			set { picSelName = value; }
		}
		
		public string PicLATName {
			get {return picLatName; }
			set { picLatName = value; }
		}
		
		public string PicType {
			get {return picType; }
			set { picType = value; }
		}
		
		public byte[] PicData {
			get {return picData; }
			set { picData = value; }
		}
		
		public string PicINDName {
			get {return picIndName; }
			set { picIndName = value; }
		}
	}
}
