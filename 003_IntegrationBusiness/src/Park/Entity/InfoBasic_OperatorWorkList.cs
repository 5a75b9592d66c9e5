/*
 * Holds one row of the Basic_OperatorWorkList table as a plain data object. The class-level
 * MADTL.ORM.Base attribute names the table, and each property's MADTL.ORM.Field attribute names
 * its column. Every property is a bare get/set over a private backing field, with no validation,
 * conversion or change tracking, so whatever a caller or the mapper writes is read back unchanged.
 * Every Field attribute in the class carries PK = true. Until they are set, counts read 0, money
 * amounts 0m, strings null and the two DateTime values DateTime.MinValue.
 */
using System;
using System.Data;

namespace Integration.Business.Park.Entity
{
		/// <summary>
		/// Basic_OperatorWorkList数据表类定义
		/// </summary>
		[System.Serializable()]
		[MADTL.ORM.Base("Basic_OperatorWorkList")]
		public class InfoBasic_OperatorWorkList
		{
			/// <summary>
			/// Numeric row key. It is the only value the long-taking constructor sets.
			/// </summary>
			private long _OPWorkID;
			/// <summary>
			/// Because the class is marked Serializable, these private fields, not the properties,
			/// make up its serialized form, so renaming or retyping one changes that form.
			/// </summary>
			private int _APPID;
			private string _OPName;
			private string _HostName;
			/// <summary>
			/// _ontime and _offtime have no initializer, and DateTime is a value type, so an unset
			/// value reads as DateTime.MinValue rather than null.
			/// </summary>
			private DateTime _ontime;
			private DateTime _offtime;
			/// <summary>
			/// The explicit 0 matches the int default, so a new object reports zero activity for
			/// every count field without any further setup.
			/// </summary>
			private int _incar = 0;
			private int _outcar = 0;
			private int _inalarm = 0;
			private int _outalarm = 0;
			private int _cashcount = 0;
			/// <summary>
			/// Money uses decimal, so sums of these fields stay exact in base ten; for example 0.1m
			/// + 0.2m is exactly 0.3m, where double would give a slightly different value.
			/// </summary>
			private decimal _cash = 0m;
			private int _CardCount = 0;
			private decimal _Foregift = 0m;
			private decimal _Charge = 0m;
			private int _FillCount = 0;
			private decimal _FillMoney = 0m;
			private int _MonthCount = 0;
			private decimal _MonthMoney = 0m;
			private int _UpdateCount = 0;
			private decimal _UpdateFee = 0m;
			private int _DeleteCount = 0;
			private decimal _BackFillMoney = 0m;
			private decimal _BackForegift = 0m;

			/// <summary>
			/// Leaves every field at its default. Code that creates the type with no arguments,
			/// such as reflection through Activator.CreateInstance, depends on this constructor
			/// existing.
			/// </summary>
			public InfoBasic_OperatorWorkList()
			{
			}
			/// <summary>
			/// Sets only the key. For example, new InfoBasic_OperatorWorkList(5) has OPWorkID 5,
			/// incar 0, cash 0m, OPName null and ontime DateTime.MinValue.
			/// </summary>
			public InfoBasic_OperatorWorkList(long opworkid)
			{
				_OPWorkID=opworkid;
			}
                /// <summary>
                /// OPWorkID
                /// </summary>
				[MADTL.ORM.Field(FieldName = "OPWorkID", PK = true)]
											public long OPWorkID
						        { 
							   	  // A plain pass-through; the Field attribute above ties this
							   	  // property to the OPWorkID column.
							   	  set { _OPWorkID = value; }                          
                                  get { return _OPWorkID; }
						        }

                /// <summary>
                /// APPID
                /// </summary>
				[MADTL.ORM.Field(FieldName = "APPID", PK = true)]
											public int APPID
						        { 
							   	  // Stored as given, with no range check; 0 is both the default
							   	  // and a value a caller can set.
							   	  set { _APPID = value; }                          
                                  get { return _APPID; }
						        }

                /// <summary>
                /// OPName
                /// </summary>
				[MADTL.ORM.Field(FieldName = "OPName", PK = true)]
											public string OPName
						        { 
							   	  // Null and empty strings are both accepted and stored as they
							   	  // are.
							   	  set { _OPName = value; }                          
                                  get { return _OPName; }
						        }

                /// <summary>
                /// HostName
                /// </summary>
				[MADTL.ORM.Field(FieldName = "HostName", PK = true)]
											public string HostName
						        { 
							   	  set { _HostName = value; }                          
                                  get { return _HostName; }
						        }

                /// <summary>
                /// ontime
                /// </summary>
				[MADTL.ORM.Field(FieldName = "ontime", PK = true)]
											public DateTime ontime
						        { 
							   	  // No check ties ontime to offtime, so an offtime earlier than
							   	  // ontime is stored without complaint.
							   	  set { _ontime = value; }                          
                                  get { return _ontime; }
						        }

                /// <summary>
                /// offtime
                /// </summary>
				[MADTL.ORM.Field(FieldName = "offtime", PK = true)]
											public DateTime offtime
						        { 
							   	  set { _offtime = value; }                          
                                  get { return _offtime; }
						        }

                /// <summary>
                /// incar
                /// </summary>
				[MADTL.ORM.Field(FieldName = "incar", PK = true)]
											public int incar
						        { 
							   	  // Counts are not range-checked, so a negative value is stored
							   	  // and returned unchanged.
							   	  set { _incar = value; }                          
                                  get { return _incar; }
						        }

                /// <summary>
                /// outcar
                /// </summary>
				[MADTL.ORM.Field(FieldName = "outcar", PK = true)]
											public int outcar
						        { 
							   	  set { _outcar = value; }                          
                                  get { return _outcar; }
						        }

                /// <summary>
                /// inalarm
                /// </summary>
				[MADTL.ORM.Field(FieldName = "inalarm", PK = true)]
											public int inalarm
						        { 
							   	  set { _inalarm = value; }                          
                                  get { return _inalarm; }
						        }

                /// <summary>
                /// outalarm
                /// </summary>
				[MADTL.ORM.Field(FieldName = "outalarm", PK = true)]
											public int outalarm
						        { 
							   	  set { _outalarm = value; }                          
                                  get { return _outalarm; }
						        }

                /// <summary>
                /// cashcount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "cashcount", PK = true)]
											public int cashcount
						        { 
							   	  set { _cashcount = value; }                          
                                  get { return _cashcount; }
						        }

                /// <summary>
                /// cash
                /// </summary>
				[MADTL.ORM.Field(FieldName = "cash", PK = true)]
											public decimal cash
						        { 
							   	  // Nothing links cash to cashcount. Setting one leaves the other
							   	  // as it was, so callers must keep the two in step themselves.
							   	  set { _cash = value; }                          
                                  get { return _cash; }
						        }

                /// <summary>
                /// CardCount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "CardCount", PK = true)]
											public int CardCount
						        { 
							   	  set { _CardCount = value; }                          
                                  get { return _CardCount; }
						        }

                /// <summary>
                /// Foregift
                /// </summary>
				[MADTL.ORM.Field(FieldName = "Foregift", PK = true)]
											public decimal Foregift
						        { 
							   	  // Like the other money fields, any decimal is accepted,
							   	  // including negative amounts.
							   	  set { _Foregift = value; }                          
                                  get { return _Foregift; }
						        }

                /// <summary>
                /// Charge
                /// </summary>
				[MADTL.ORM.Field(FieldName = "Charge", PK = true)]
											public decimal Charge
						        { 
							   	  set { _Charge = value; }                          
                                  get { return _Charge; }
						        }

                /// <summary>
                /// FillCount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "FillCount", PK = true)]
											public int FillCount
						        { 
							   	  set { _FillCount = value; }                          
                                  get { return _FillCount; }
						        }

                /// <summary>
                /// FillMoney
                /// </summary>
				[MADTL.ORM.Field(FieldName = "FillMoney", PK = true)]
											public decimal FillMoney
						        { 
							   	  // FillMoney and FillCount are set separately; neither setter
							   	  // updates the other.
							   	  set { _FillMoney = value; }                          
                                  get { return _FillMoney; }
						        }

                /// <summary>
                /// MonthCount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "MonthCount", PK = true)]
											public int MonthCount
						        { 
							   	  set { _MonthCount = value; }                          
                                  get { return _MonthCount; }
						        }

                /// <summary>
                /// MonthMoney
                /// </summary>
				[MADTL.ORM.Field(FieldName = "MonthMoney", PK = true)]
											public decimal MonthMoney
						        { 
							   	  set { _MonthMoney = value; }                          
                                  get { return _MonthMoney; }
						        }

                /// <summary>
                /// UpdateCount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "UpdateCount", PK = true)]
											public int UpdateCount
						        { 
							   	  set { _UpdateCount = value; }                          
                                  get { return _UpdateCount; }
						        }

                /// <summary>
                /// UpdateFee
                /// </summary>
				[MADTL.ORM.Field(FieldName = "UpdateFee", PK = true)]
											public decimal UpdateFee
						        { 
							   	  // UpdateFee is kept apart from UpdateCount in the same way, with
							   	  // no derived total.
							   	  set { _UpdateFee = value; }                          
                                  get { return _UpdateFee; }
						        }

                /// <summary>
                /// DeleteCount
                /// </summary>
				[MADTL.ORM.Field(FieldName = "DeleteCount", PK = true)]
											public int DeleteCount
						        { 
							   	  set { _DeleteCount = value; }                          
                                  get { return _DeleteCount; }
						        }

                /// <summary>
                /// BackFillMoney
                /// </summary>
				[MADTL.ORM.Field(FieldName = "BackFillMoney", PK = true)]
											public decimal BackFillMoney
						        { 
							   	  // Returned amounts are stored as their own field; nothing here
							   	  // subtracts them from FillMoney or Foregift.
							   	  set { _BackFillMoney = value; }                          
                                  get { return _BackFillMoney; }
						        }

                /// <summary>
                /// BackForegift
                /// </summary>
				[MADTL.ORM.Field(FieldName = "BackForegift", PK = true)]
											public decimal BackForegift
						        { 
							   	  set { _BackForegift = value; }                          
                                  get { return _BackForegift; }
						        }

		}

		

}
