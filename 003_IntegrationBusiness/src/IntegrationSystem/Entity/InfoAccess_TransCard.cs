/*
 * Holds one card event record as public virtual get/set properties. Each property reads or writes
 * a private field, with no checks or conversion. Nothing here reads or writes storage: callers
 * fill the object and read it directly. It repeats every field of InfoAccess_TransEvent and adds
 * card, personnel, photo, manual and department fields. It does not derive from that class, so a
 * change to a shared field must be made in both.
 */
using System;

namespace Integration.Business.IntegrationSystem.Entity
{    
	public class InfoAccess_TransCard     
	{
		private int autoID; 
		/// <summary>
		/// Unset DateTime fields here and below hold DateTime.MinValue, since nothing assigns them
		/// before a setter runs.
		/// </summary>
		private DateTime evTime; 
		private int lineID; 
		private int dpuID; 
		private int dotID; 
		/// <summary>
		/// The four card fields are separate strings. No code here ties CardHex to CardNO or
		/// CardID, so each must be set on its own.
		/// </summary>
		private string cardZN; 
		private string cardID; 
		private string cardNO; 
		private string cardHex; 
		private int personnelID; 
		private int evCode; 
		private bool haveCardPhoto; 
		private bool manual; 
		private int evStatus; 
		private int evSeverity; 
		private DateTime ackTime; 
		private string ackOPName; 
		private DateTime endTime; 
		private string endOPName; 
		private string description; 
		private string topDeptName;

		/// <summary>
		/// Leaves every field at its type default: 0 for ints, false for bools and null for
		/// strings.
		/// </summary>
		public InfoAccess_TransCard()
		{
		}


        #region Public Properties

		/// <summary>
		/// Every property is virtual, so a subclass can override any getter or setter. The base
		/// versions only read or write the field.
		/// </summary>
		public virtual int AutoID
		{
			get { return autoID; }			
			set { autoID = value; }		
		}


		public virtual DateTime EVTime
		{
			get { return evTime; }			
			set { evTime = value; }		
		}


		public virtual int LineID
		{
			get { return lineID; }			
			set { lineID = value; }		
		}


		public virtual int DPUID
		{
			get { return dpuID; }			
			set { dpuID = value; }		
		}


		public virtual int DotID
		{
			get { return dotID; }			
			set { dotID = value; }		
		}


		public virtual string CardZN
		{
			get { return cardZN; }			
			set { cardZN = value; }		
		}


		public virtual string CardID
		{
			get { return cardID; }			
			set { cardID = value; }		
		}


		public virtual string CardNO
		{
			get { return cardNO; }			
			set { cardNO = value; }		
		}


		public virtual string CardHex
		{
			get { return cardHex; }			
			set { cardHex = value; }		
		}


		public virtual int PersonnelID
		{
			get { return personnelID; }			
			set { personnelID = value; }		
		}


		public virtual int EVCode
		{
			get { return evCode; }			
			set { evCode = value; }		
		}


		/// <summary>
		/// HaveCardPhoto and Manual are plain bools that start false. Nothing in this class sets
		/// them from the other fields.
		/// </summary>
		public virtual bool HaveCardPhoto
		{
			get { return haveCardPhoto; }			
			set { haveCardPhoto = value; }		
		}


		public virtual bool Manual
		{
			get { return manual; }			
			set { manual = value; }		
		}


		public virtual int EVStatus
		{
			get { return evStatus; }			
			set { evStatus = value; }		
		}


		public virtual int EVSeverity
		{
			get { return evSeverity; }			
			set { evSeverity = value; }		
		}


		public virtual DateTime AckTime
		{
			get { return ackTime; }			
			set { ackTime = value; }		
		}


		public virtual string AckOPName
		{
			get { return ackOPName; }			
			set { ackOPName = value; }		
		}


		public virtual DateTime EndTime
		{
			get { return endTime; }			
			set { endTime = value; }		
		}


		public virtual string EndOPName
		{
			get { return endOPName; }			
			set { endOPName = value; }		
		}


		public virtual string Description
		{
			get { return description; }			
			set { description = value; }		
		}


		public virtual string TopDeptName
		{
			get { return topDeptName; }			
			set { topDeptName = value; }		
		}


        #endregion

	}
}
