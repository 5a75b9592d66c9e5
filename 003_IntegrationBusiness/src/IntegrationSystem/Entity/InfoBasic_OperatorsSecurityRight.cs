/*
 * Pairs an operator name with one security group ID through plain get/set properties. An unset
 * instance holds SecurityGroupID 0 and OPName null.
 */
namespace Integration.Business.IntegrationSystem.Entity
{    
	public class InfoBasic_OperatorsSecurityRight     
	{
		private string opName; 
		private int securityGroupID;

		public InfoBasic_OperatorsSecurityRight()
		{
		}


        #region Public Properties

		public virtual string OPName
		{
			get { return opName; }			
			set { opName = value; }		
		}


		public virtual int SecurityGroupID
		{
			get { return securityGroupID; }			
			set { securityGroupID = value; }		
		}


        #endregion

	}
}
