/*
 * Holds one row of the Basic_OperatorsParkSecurityRight table, linking an operator name to a
 * numeric security group ID. Only the class carries an ORM attribute, MADTL.ORM.Base, which names
 * the table; the properties have none. Both are unchecked pass-throughs, with OPName starting null
 * and SecurityGroupID starting at 0.
 */
using System;

namespace Integration.Business.Park.Entity
{
		/// <summary>
		/// Basic_OperatorsParkSecurityRight数据表类定义
		/// </summary>
		[System.Serializable()]
		[MADTL.ORM.Base("Basic_OperatorsParkSecurityRight")]
		public class InfoBasic_OperatorsParkSecurityRight
		{
			private string _OPName;
			private int _SecurityGroupID;

			public InfoBasic_OperatorsParkSecurityRight()
			{
			}

                /// <summary>
                /// OPName
                /// </summary>
											public string OPName
						        { 
							   	  set { _OPName = value; }                          
                                  get { return _OPName; }
						        }

                /// <summary>
                /// SecurityGroupID
                /// </summary>
											public int SecurityGroupID
						        { 
							   	  set { _SecurityGroupID = value; }                          
                                  get { return _SecurityGroupID; }
						        }

		}

		

}
