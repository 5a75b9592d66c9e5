using System;
using System.Data;
using MADTL;
using MADTL.UI;
using MADTL.ORM;
using MADTL.EAL;
using Integration.Business.Park.Entity;
/*
 * 功能说明:业务逻辑处理Park_EventCodeBLL
 */
 
namespace Integration.Business.Park.BLL {
    /// <summary>
    /// Wraps the shared object operator for event code records. Exceptions are logged and mapped to
    /// -1 or null, so none reach the caller.
    /// </summary>
    public class Park_EventCodeBLL {        
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Park_EventCodeBLL"/> class.
        /// </summary>		
        public Park_EventCodeBLL() {            
            // One operator per instance, taken from the factory here and reused by all methods.
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDataParameter[] Parameters {
            get {
                // Pass-through to this instance's operator; the value reflects the operator's
                // current state.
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
        public Int32 AddByEntityObject(InfoPark_EventCode obj) {
            try {
                // Success returns the operator's result unchanged. Any exception is logged and
                // yields -1, which callers must treat as failure.
                return _oo.ExecuteSQLine<InfoPark_EventCode>(obj, IUDType.Add);
            }catch(Exception ex){
                // The log key is module, class and method joined by dots. ParkEventCodeBLL marks
                // entries from this class.
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
                               AppPublicSettings.AddByEntityObject,ex);
                return -1;
            }}
        /// <summary>
        /// Updates the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 UpdateByEntityObject (InfoPark_EventCode obj) {
            try {                
                // Update follows the Add contract: the operator's result, or -1 after logging.
                return _oo.ExecuteSQLine<InfoPark_EventCode>(obj, IUDType.Update);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
                               AppPublicSettings.UpdateByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Deletes the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int DeleteByEntityObject (InfoPark_EventCode obj) {
            try {                
                // The exception is caught here, so only the -1 return shows that the delete
                // failed.
                return _oo.ExecuteSQLine<InfoPark_EventCode>(obj, IUDType.Delete);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
                               AppPublicSettings.DeleteByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        ///执行存储过程的方式对实体对象进行增删改操作。
        /// </summary>
        /// <param name="obj">entity实体对象</param>
        /// <returns></returns>
        public Int32 ExecSprocByEntityObject(InfoPark_EventCode obj){
            try{
                // Stored-procedure variant for the entity. The second argument is passed as
                // written.
                return _oo.ExecuteSproc<InfoPark_EventCode>(obj,"");
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject,ex);
                return -1;
        }}
        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public Int32 GetEntityObject (InfoPark_EventCode obj, ParamsList parameter) {
             try {    
             	        // Writes results into obj in place. The return value is a status, and -1
             	        // means a logged exception.
             	        return _oo.GetEntityObject<InfoPark_EventCode>(obj, parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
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
             	// Null on failure, so callers must guard before reading the table list.
             	return _oo.GetMutilTableBySproc(parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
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
                // Null rather than an empty table on failure, so callers must check before use.
                return _oo.GetData(conditions);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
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
                    // Paging follows the PageClient passed in. Null on failure.
                    return _oo.GetPageData(conditions, entity);
             }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventCodeBLL + "." + 
                               AppPublicSettings.GetPageData,ex);
                return null;
        }}
    }
}
