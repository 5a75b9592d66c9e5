using System;
using System.Data;
using MADTL;
using MADTL.UI;
using MADTL.ORM;
using MADTL.EAL;
using Integration.Business.Park.Entity;
/*
 * 功能说明:业务逻辑处理Park_EventHintsBLL
 */
 
namespace Integration.Business.Park.BLL {
    /// <summary>
    /// Wraps the shared object operator for event hint records. All failures are logged and
    /// returned as -1 or null instead of being thrown.
    /// </summary>
    public class Park_EventHintsBLL {        
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Park_EventHintsBLL"/> class.
        /// </summary>		
        public Park_EventHintsBLL() {            
            // Each instance gets its operator from the factory once, and all methods share it.
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDataParameter[] Parameters {
            get {
                // Reads through to this instance's operator, with no local copy.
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
        public Int32 AddByEntityObject(InfoPark_EventHints obj) {
            try {
                // The operator's result is returned unchanged. -1 after a logged exception marks
                // failure for callers.
                return _oo.ExecuteSQLine<InfoPark_EventHints>(obj, IUDType.Add);
            }catch(Exception ex){
                // The log key is module, class and method joined by dots. ParkEventHintsBLL
                // identifies this class.
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
                               AppPublicSettings.AddByEntityObject,ex);
                return -1;
            }}
        /// <summary>
        /// Updates the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 UpdateByEntityObject (InfoPark_EventHints obj) {
            try {                
                // Same contract as Add: the operator's result on success, -1 after logging.
                return _oo.ExecuteSQLine<InfoPark_EventHints>(obj, IUDType.Update);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
                               AppPublicSettings.UpdateByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Deletes the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int DeleteByEntityObject (InfoPark_EventHints obj) {
            try {                
                // The swallowed exception leaves -1 as the only sign of a failed delete.
                return _oo.ExecuteSQLine<InfoPark_EventHints>(obj, IUDType.Delete);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
                               AppPublicSettings.DeleteByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        ///执行存储过程的方式对实体对象进行增删改操作。
        /// </summary>
        /// <param name="obj">entity实体对象</param>
        /// <returns></returns>
        public Int32 ExecSprocByEntityObject(InfoPark_EventHints obj){
            try{
                // Runs through a stored procedure instead of generated SQL. The second argument is
                // passed as written.
                return _oo.ExecuteSproc<InfoPark_EventHints>(obj,"");
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject,ex);
                return -1;
        }}
        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public Int32 GetEntityObject (InfoPark_EventHints obj, ParamsList parameter) {
             try {    
             	        // Fills obj in place. The Int32 is only a status, with -1 after a logged
             	        // exception.
             	        return _oo.GetEntityObject<InfoPark_EventHints>(obj, parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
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
             	// Returns null on failure, so check for it before using the list.
             	return _oo.GetMutilTableBySproc(parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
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
                // Null on failure rather than an empty table, so callers must test for it.
                return _oo.GetData(conditions);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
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
                    // Paging is driven by the PageClient passed in. Null on failure.
                    return _oo.GetPageData(conditions, entity);
             }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkEventHintsBLL + "." + 
                               AppPublicSettings.GetPageData,ex);
                return null;
        }}
    }
}
