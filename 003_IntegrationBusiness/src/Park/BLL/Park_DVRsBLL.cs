using System;
using System.Data;
using MADTL;
using MADTL.UI;
using MADTL.ORM;
using MADTL.EAL;
using Integration.Business.Park.Entity;
/*
 * 功能说明:业务逻辑处理Park_DVRsBLL
 */
 
namespace Integration.Business.Park.BLL {
    /// <summary>
    /// Wraps the shared object operator for video recorder (DVRs) records. Every method logs
    /// exceptions and returns -1 or null rather than throwing.
    /// </summary>
    public class Park_DVRsBLL {        
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Park_DVRsBLL"/> class.
        /// </summary>		
        public Park_DVRsBLL() {            
            // The operator comes from the factory once per instance and is reused by every method.
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDataParameter[] Parameters {
            get {
                // Read through from this instance's operator on each access, with nothing stored
                // locally.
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
        public Int32 AddByEntityObject(InfoPark_DVRs obj) {
            try {
                // The operator's result is passed back unchanged. -1 signals that an exception was
                // logged.
                return _oo.ExecuteSQLine<InfoPark_DVRs>(obj, IUDType.Add);
            }catch(Exception ex){
                // The log key is module, class and method joined by dots. ParkDVRsBLL identifies
                // this class in the log.
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
                               AppPublicSettings.AddByEntityObject,ex);
                return -1;
            }}
        /// <summary>
        /// Updates the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 UpdateByEntityObject (InfoPark_DVRs obj) {
            try {                
                // Same contract as Add: the operator's result on success, -1 after logging.
                return _oo.ExecuteSQLine<InfoPark_DVRs>(obj, IUDType.Update);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
                               AppPublicSettings.UpdateByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Deletes the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int DeleteByEntityObject (InfoPark_DVRs obj) {
            try {                
                // A failed delete surfaces only as -1, because the exception is swallowed here.
                return _oo.ExecuteSQLine<InfoPark_DVRs>(obj, IUDType.Delete);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
                               AppPublicSettings.DeleteByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        ///执行存储过程的方式对实体对象进行增删改操作。
        /// </summary>
        /// <param name="obj">entity实体对象</param>
        /// <returns></returns>
        public Int32 ExecSprocByEntityObject(InfoPark_DVRs obj){
            try{
                // Executes through a stored procedure. The second argument is passed as written.
                return _oo.ExecuteSproc<InfoPark_DVRs>(obj,"");
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject,ex);
                return -1;
        }}
        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public Int32 GetEntityObject (InfoPark_DVRs obj, ParamsList parameter) {
             try {    
             	        // Fills obj in place. The Int32 is a status, and -1 follows a logged
             	        // exception.
             	        return _oo.GetEntityObject<InfoPark_DVRs>(obj, parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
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
             	// Null on failure, so callers must check before using the returned list.
             	return _oo.GetMutilTableBySproc(parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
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
                // Returns null, not an empty table, when the query throws.
                return _oo.GetData(conditions);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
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
                    // Uses the PageClient passed in for paging. Returns null on failure.
                    return _oo.GetPageData(conditions, entity);
             }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDVRsBLL + "." + 
                               AppPublicSettings.GetPageData,ex);
                return null;
        }}
    }
}
