/*
 * Pairs an operator name with one department ID through plain get/set properties. A new instance
 * holds DeptID 0 and OPName null.
 */
namespace Integration.Business.IntegrationSystem.Entity
{    
	public class InfoBasic_OperatorsDeptRight     
	{
		private string opName; 
		private int deptID;

		public InfoBasic_OperatorsDeptRight()
		{
		}


        #region Public Properties

		public virtual string OPName
		{
			get { return opName; }			
			set { opName = value; }		
		}


		public virtual int DeptID
		{
			get { return deptID; }			
			set { deptID = value; }		
		}


        #endregion

	}
}
