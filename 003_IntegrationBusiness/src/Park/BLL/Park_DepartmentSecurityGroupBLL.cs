/*
 * Wraps one data-access operator for department security group records, offering add, update,
 * delete, stored-procedure, single-entity and table queries. The constructor gets the operator
 * from a factory once, and every member forwards to that same instance, so Parameters and
 * CommandText read whatever state it holds when they are read. Each data method catches any
 * exception and writes it to the error log under a key made of the module name, class name and
 * method name joined by dots. It then returns a sentinel instead of rethrowing: -1 for integer
 * results and null for table results. Callers must check the return value, since no failure from
 * these methods reaches them as an exception.
 */
using System;
using System.Data;
using MADTL;
using MADTL.UI;
using MADTL.ORM;
using MADTL.EAL;
using Integration.Business.Park.Entity;
/*
 * 功能说明:业务逻辑处理Park_DepartmentSecurityGroupBLL
 */
 
namespace Integration.Business.Park.BLL {
    public class Park_DepartmentSecurityGroupBLL {        
        /// <summary>
        /// Assigned only in the constructor and used by every member below.
        /// </summary>
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Park_DepartmentSecurityGroupBLL"/> class.
        /// </summary>		
        public Park_DepartmentSecurityGroupBLL() {            
            // This call sits outside any try block, so if it throws, construction fails.
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDataParameter[] Parameters {
            get {
                // Not wrapped in try/catch, unlike the data methods, so an exception from the
                // operator reaches the caller.
                return _oo.Parameters;
            }    
        }
        /// <summary>
        /// Gets the command text.
        /// </summary>
        public String CommandText {
            get {
                return _oo.CommandText;
            }   
        }    
        /// <summary>
        /// Adds the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 AddByEntityObject(InfoPark_DepartmentSecurityGroup obj) {
            try {
                // IUDType.Add selects the statement kind, and the operator's integer is returned
                // unchanged on success, so a caught failure always shows as -1.
                return _oo.ExecuteSQLine<InfoPark_DepartmentSecurityGroup>(obj, IUDType.Add);
            }catch(Exception ex){
                // The log key is built as, for example, ParkModuleName + "." +
                // ParkDepartmentSecurityGroupBLL + "." + AddByEntityObject; each method changes
                // only the last part.
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.AddByEntityObject,ex);
                return -1;
            }}
        /// <summary>
        /// Updates the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 UpdateByEntityObject (InfoPark_DepartmentSecurityGroup obj) {
            try {                
                // Same call as the add, with IUDType.Update choosing the statement kind.
                return _oo.ExecuteSQLine<InfoPark_DepartmentSecurityGroup>(obj, IUDType.Update);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.UpdateByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Deletes the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int DeleteByEntityObject (InfoPark_DepartmentSecurityGroup obj) {
            try {                
                // IUDType.Delete here; it shares the -1 failure result with add and update.
                return _oo.ExecuteSQLine<InfoPark_DepartmentSecurityGroup>(obj, IUDType.Delete);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.DeleteByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        ///执行存储过程的方式对实体对象进行增删改操作。
        /// </summary>
        /// <param name="obj">entity实体对象</param>
        /// <returns></returns>
        public Int32 ExecSprocByEntityObject(InfoPark_DepartmentSecurityGroup obj){
            try{
                // Goes through ExecuteSproc rather than ExecuteSQLine and passes a fixed second
                // argument rather than one from the caller.
                return _oo.ExecuteSproc<InfoPark_DepartmentSecurityGroup>(obj,"");
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject,ex);
                return -1;
        }}
        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public Int32 GetEntityObject (InfoPark_DepartmentSecurityGroup obj, ParamsList parameter) {
             try {    
             	        // The operator receives both the entity and the parameter list, and its
             	        // integer result is returned as is.
             	        return _oo.GetEntityObject<InfoPark_DepartmentSecurityGroup>(obj, parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.GetEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Gets the mutil table by sproc.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public TabList GetMutilTableBySproc (ParamsList parameter) {
             try {                
             	// Returns null rather than an empty TabList on failure, so callers must null-check
             	// before reading any table.
             	return _oo.GetMutilTableBySproc(parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.GetMutilTableBySproc,ex);
                return null;
                }}
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <returns></returns>
        public DataTable GetData(QueryModel conditions){
             try {
                // Same null-on-failure rule as GetMutilTableBySproc.
                return _oo.GetData(conditions);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.GetData,ex);
                return null;
                }}
        /// <summary>
        /// Gets the page data.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public DataTable GetPageData(QueryModel conditions, PageClient entity){
             try {
                    // The paging settings travel with the query conditions in one call, and a
                    // failure again yields null.
                    return _oo.GetPageData(conditions, entity);
             }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDepartmentSecurityGroupBLL + "." + 
                               AppPublicSettings.GetPageData,ex);
                return null;
        }}
    }
}
