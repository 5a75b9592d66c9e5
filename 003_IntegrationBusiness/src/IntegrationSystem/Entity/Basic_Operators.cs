/*
 * Holds one operator record as six virtual get/set properties over private fields: four strings
 * plus the IsStop and IsDelete bools. Unlike the two entities above, it carries no BaseAttribute
 * or Field attributes.
 */
namespace Integration.Business.IntegrationSystem.Entity
{
	/// <summary>
	/// 操作人员档案 
	/// </summary>
	public class Basic_Operators
	{
		#region Constructors
		/// <summary>
		/// Leaves all four strings null and both bools false.
		/// </summary>
		public Basic_Operators()
		{}
		#endregion

		#region Model
		private string _opname;
		private string _oplongname;
		private string _description;
		private string _password;
		/// <summary>
		/// IsStop and IsDelete both start false and change only through their setters.
		/// </summary>
		private bool _isstop;
		private bool _isdelete;
		/// <summary>
		/// 操作人员缩写
		/// </summary>
		public virtual string OPName
		{
			set{ _opname=value;}
			get{return _opname;}
		}
		/// <summary>
		/// 操作人员名称
		/// </summary>
		public virtual string OPLongName
		{
			set{ _oplongname=value;}
			get{return _oplongname;}
		}
		/// <summary>
		/// 描述
		/// </summary>
		public virtual string Description
		{
			set{ _description=value;}
			get{return _description;}
		}
		/// <summary>
		/// 密码
		/// </summary>
		public virtual string Password
		{
			set{ _password=value;}
			get{return _password;}
		}
		/// <summary>
		/// 是否停用
		/// </summary>
		public virtual bool IsStop
		{
			set{ _isstop=value;}
			get{return _isstop;}
		}
		/// <summary>
		/// 是否已经删除
		/// </summary>
		public virtual bool IsDelete
		{
			set{ _isdelete=value;}
			get{return _isdelete;}
		}
		#endregion Model

	}
}
