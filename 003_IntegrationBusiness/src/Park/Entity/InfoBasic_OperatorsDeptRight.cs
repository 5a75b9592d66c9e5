/*
 * Holds one row of the Basic_OperatorsDeptRight table, linking an operator name to a numeric
 * department ID. The MADTL.ORM.Base attribute names the table, while the properties carry no Field
 * attributes. OPName starts null and DeptID starts at 0 until set.
 */
using System;

namespace Integration.Business.Park.Entity
{
		/// <summary>
		/// Basic_OperatorsDeptRight数据表类定义
		/// </summary>
		[System.Serializable()]
		[MADTL.ORM.Base("Basic_OperatorsDeptRight")]
		public class InfoBasic_OperatorsDeptRight
		{
			private string _OPName;
			private int _DeptID;

			public InfoBasic_OperatorsDeptRight()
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
                /// DeptID
                /// </summary>
											public int DeptID
						        { 
							   	  set { _DeptID = value; }                          
                                  get { return _DeptID; }
						        }

		}

		

}
