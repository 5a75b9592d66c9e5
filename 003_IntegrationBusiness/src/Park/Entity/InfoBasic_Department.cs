/*
 * Holds one department record as a plain property bag: each public property reads and writes its
 * own backing field with no checks, so null or empty strings and any int value are stored exactly
 * as given. The BaseAttribute from MADTL.ORM tags the class with the name Basic_Department.
 */
using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Serializable lets the runtime serialize the private double-underscore fields directly, so
    /// renaming a field changes the serialized shape.
    /// </summary>
    [Serializable]
    [BaseAttribute("Basic_Department")]
    public class InfoBasic_Department
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
          int __DeptID;
        /// <summary>
        /// 部门编码
        /// </summary>	
        string __DeptCode;
        /// <summary>
        /// 部门名称
        /// </summary>	
        string __DeptName;
        /// <summary>
        /// 部门经理
        /// </summary>	
        string __Director;
        /// <summary>
        /// 备注
        /// </summary>	
        string __Remark;
        /// <summary>
        /// Starts false, so a new instance is not flagged until IsDelete is set.
        /// </summary>
        bool __IsDelete = false;
        /// <summary>
        /// 上级部门
        /// </summary>	
        string __ParentDeptName;
        /// <summary>
        /// 顺序号
        /// </summary>	
        int __OrderID = 65535;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int DeptID
        {
            set { this.__DeptID = value; }
            get { return this.__DeptID; }
        }
        /// <summary>
        /// 部门编码
        /// </summary>	
        public string DeptCode
        {
            set { this.__DeptCode = value; }
            get { return this.__DeptCode; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>	
        public string DeptName
        {
            set { this.__DeptName = value; }
            get { return this.__DeptName; }
        }
        /// <summary>
        /// 部门经理
        /// </summary>	
        public string Director
        {
            set { this.__Director = value; }
            get { return this.__Director; }
        }
        /// <summary>
        /// 备注
        /// </summary>	
        public string Remark
        {
            set { this.__Remark = value; }
            get { return this.__Remark; }
        }
        public bool IsDelete
        {
            set { this.__IsDelete = value; }
            get { return this.__IsDelete; }
        }
        /// <summary>
        /// 上级部门
        /// </summary>	
        public string ParentDeptName
        {
            // The parent is kept as a name string rather than as a DeptID value; the class neither
            // links nor checks it.
            set { this.__ParentDeptName = value; }
            get { return this.__ParentDeptName; }
        }
        /// <summary>
        /// 顺序号
        /// </summary>	
        public int OrderID
        {
            // A new instance reports 65535 here until a caller sets another value, while an unset
            // int such as DeptID reports 0.
            set { this.__OrderID = value; }
            get { return this.__OrderID; }
        }
    }


}
