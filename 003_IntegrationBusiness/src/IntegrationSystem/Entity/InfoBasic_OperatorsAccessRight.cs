/*
 * Pairs an operator name with a LineID, DPUID and DotID through plain get/set properties. The
 * three int IDs share names with those on InfoAccess_TransEvent and InfoAccess_TransCard, but
 * nothing here links the classes.
 */
namespace Integration.Business.IntegrationSystem.Entity
{    
	public class InfoBasic_OperatorsAccessRight     
	{
		private string opName; 
		private int lineID; 
		private int dpuID; 
		private int dotID;

		public InfoBasic_OperatorsAccessRight()
		{
		}


        #region Public Properties

		public virtual string OPName
		{
			get { return opName; }			
			set { opName = value; }		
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


        #endregion

	}
}
