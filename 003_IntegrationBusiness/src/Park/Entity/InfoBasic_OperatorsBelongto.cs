/*
 * Holds one row of the Basic_OperatorsBelongto table, pairing an operator name with a group name.
 * The class-level MADTL.ORM.Base attribute names the table, but unlike the work-list entity its
 * properties carry no Field attributes. Both values are plain strings that start null and are
 * stored unchecked.
 */
using System;

namespace Integration.Business.Park.Entity
{
		/// <summary>
		/// Basic_OperatorsBelongto数据表类定义
		/// </summary>
		[System.Serializable()]
		[MADTL.ORM.Base("Basic_OperatorsBelongto")]
		public class InfoBasic_OperatorsBelongto
		{
			private string _OPName;
			private string _GroupName;

			public InfoBasic_OperatorsBelongto()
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
                /// GroupName
                /// </summary>
											public string GroupName
						        { 
							   	  set { _GroupName = value; }                          
                                  get { return _GroupName; }
						        }

		}

		

}
