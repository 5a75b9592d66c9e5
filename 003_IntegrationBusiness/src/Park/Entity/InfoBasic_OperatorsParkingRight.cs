/*
 * Holds one row of the Basic_OperatorsParkingRight table, linking an operator name to three
 * numeric IDs: LineID, DeviceID and DotID. The MADTL.ORM.Base attribute names the table, and the
 * properties have neither Field attributes nor checks. The three IDs are therefore stored
 * independently, and nothing here keeps them consistent with one another.
 */
using System;

namespace Integration.Business.Park.Entity
{
		/// <summary>
		/// Basic_OperatorsParkingRight数据表类定义
		/// </summary>
		[System.Serializable()]
		[MADTL.ORM.Base("Basic_OperatorsParkingRight")]
		public class InfoBasic_OperatorsParkingRight
		{
			private string _OPName;
			private int _LineID;
			private int _DeviceID;
			private int _DotID;

			/// <summary>
			/// A new object has OPName null and LineID, DeviceID and DotID all 0. Callers fill the
			/// fields one by one through the setters below.
			/// </summary>
			public InfoBasic_OperatorsParkingRight()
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
                /// LineID
                /// </summary>
											public int LineID
						        { 
							   	  set { _LineID = value; }                          
                                  get { return _LineID; }
						        }

                /// <summary>
                /// DeviceID
                /// </summary>
											public int DeviceID
						        { 
							   	  set { _DeviceID = value; }                          
                                  get { return _DeviceID; }
						        }

                /// <summary>
                /// DotID
                /// </summary>
											public int DotID
						        { 
							   	  set { _DotID = value; }                          
                                  get { return _DotID; }
						        }

		}

		

}
