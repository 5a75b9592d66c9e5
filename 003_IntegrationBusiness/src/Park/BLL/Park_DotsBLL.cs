using System;
using System.Data;
using MADTL;
using MADTL.UI;
using MADTL.ORM;
using MADTL.EAL;
using Integration.Business.Park.Entity;
/*
 * 功能说明:业务逻辑处理Park_DotsBLL
 */
 
namespace Integration.Business.Park.BLL {
    /// <summary>
    /// Wraps the shared object operator for monitoring point (Dots) records. Failures are logged
    /// and reported as -1 or null, and never rethrown.
    /// </summary>
    public class Park_DotsBLL {        
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Park_DotsBLL"/> class.
        /// </summary>		
        public Park_DotsBLL() {            
            // Each instance obtains its operator from the factory once, and every call on it
            // reuses that same _oo.
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDataParameter[] Parameters {
            get {
                // Pass-through to the operator held by this instance; no copy is kept here.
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
        public Int32 AddByEntityObject(InfoPark_Dots obj) {
            try {
                // Returns the operator's result unchanged. Any exception is logged and turned into
                // -1, which callers must check for.
                return _oo.ExecuteSQLine<InfoPark_Dots>(obj, IUDType.Add);
            }catch(Exception ex){
                // The log key is module, class and method joined by dots. The class part is
                // ParkDotsBLL here, and it must match this class so entries stay traceable.
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
                               AppPublicSettings.AddByEntityObject,ex);
                return -1;
            }}
        /// <summary>
        /// Updates the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public Int32 UpdateByEntityObject (InfoPark_Dots obj) {
            try {                
                // Update follows the Add contract: the operator's result on success, -1 after
                // logging.
                return _oo.ExecuteSQLine<InfoPark_Dots>(obj, IUDType.Update);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
                               AppPublicSettings.UpdateByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        /// Deletes the by entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int DeleteByEntityObject (InfoPark_Dots obj) {
            try {                
                // The exception does not reach the caller. The only sign of a failed delete is -1.
                return _oo.ExecuteSQLine<InfoPark_Dots>(obj, IUDType.Delete);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
                               AppPublicSettings.DeleteByEntityObject,ex);
                return -1;
                }}
        /// <summary>
        ///执行存储过程的方式对实体对象进行增删改操作。
        /// </summary>
        /// <param name="obj">entity实体对象</param>
        /// <returns></returns>
        public Int32 ExecSprocByEntityObject(InfoPark_Dots obj){
            try{
                // Stored-procedure path for the same entity. The second argument is passed as
                // written.
                return _oo.ExecuteSproc<InfoPark_Dots>(obj,"");
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject,ex);
                return -1;
        }}
        /// <summary>
        /// Gets the entity object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public Int32 GetEntityObject (InfoPark_Dots obj, ParamsList parameter) {
             try {    
             	        // Populates obj in place. The return value is a status, with -1 after a
             	        // logged exception.
             	        return _oo.GetEntityObject<InfoPark_Dots>(obj, parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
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
             	// Null is returned on failure, so check for it before reading the table list.
             	return _oo.GetMutilTableBySproc(parameter);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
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
                // Null on failure rather than an empty table, so callers must test for null.
                return _oo.GetData(conditions);
            }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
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
                    // Paging comes from the PageClient passed in. Null on failure.
                    return _oo.GetPageData(conditions, entity);
             }catch(Exception ex){
                ErrorLog.Write(AppPublicSettings.ParkModuleName + "." + AppPublicSettings.ParkDotsBLL + "." + 
                               AppPublicSettings.GetPageData,ex);
                return null;
        }}
    }
}
