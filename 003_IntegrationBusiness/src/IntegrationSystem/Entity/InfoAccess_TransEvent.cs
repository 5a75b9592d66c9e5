/*
 * Holds one event record as public virtual get/set properties over private fields, with no
 * validation. Its thirteen fields match, by name and type, the same thirteen fields of
 * InfoAccess_TransCard, though neither class derives from the other.
 */
using System;

namespace Integration.Business.IntegrationSystem.Entity
{    
	public class InfoAccess_TransEvent     
	{
		private int autoID; 
		private DateTime evTime; 
		private int lineID; 
		private int dpuID; 
		private int dotID; 
		private int evCode; 
		private int evStatus; 
		private int evSeverity; 
		/// <summary>
		/// AckTime and EndTime stay DateTime.MinValue until set, and AckOPName and EndOPName stay
		/// null. A reader cannot tell an unset value from one explicitly set to those defaults.
		/// </summary>
		private DateTime ackTime; 
		private string ackOPName; 
		private DateTime endTime; 
		private string endOPName; 
		private string description;

		/// <summary>
		/// Creates an instance with all fields at their defaults; callers set properties afterward.
		/// </summary>
		public InfoAccess_TransEvent()
		{
		}


        #region Public Properties

		/// <summary>
		/// AutoID starts at 0 and is never assigned inside this class, only through its setter.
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


		public virtual int EVCode
		{
			get { return evCode; }			
			set { evCode = value; }		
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


        #endregion

	}
}
