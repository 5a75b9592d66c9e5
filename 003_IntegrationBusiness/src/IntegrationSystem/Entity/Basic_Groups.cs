/*
 * Maps the Basic_Groups table to two properties for MADTL.ORM, a 64-bit GroupID and a GroupName
 * string, each a virtual get/set over a private field. Unlike Basic_Department, its Field
 * attributes set no PK flag.
 */
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
	//The object mapping table name.
	[BaseAttribute("Basic_Groups")]
	public class Basic_Groups
	{
		#region Constructors

		public Basic_Groups()
		{
		}
		
		/// <summary>
		/// Sets only GroupID, and GroupName stays null.
		/// </summary>
		public Basic_Groups(long id)
		{
            _groupID = id;
		}

		#endregion

		#region Members

       
		private long _groupID;

		/// <summary>
		/// 组 ID
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="GroupID")]
		public virtual long GroupID
		{
			get
			{
				return _groupID;
			}
			set
			{
                _groupID = value;
			}
		}
		
       
		private string _groupName;

		/// <summary>
		/// 组名
		/// </summary>
		[Field(UpdateFlag=true, AddFlag=true, FieldName="GroupName")]
		public virtual string GroupName
		{
			get
			{
				return _groupName;
			}
			set
			{
				_groupName = value;
			}
		}
		
		#endregion
	}
}
