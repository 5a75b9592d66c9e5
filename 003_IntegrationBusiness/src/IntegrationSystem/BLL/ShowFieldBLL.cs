using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;
using Integration.Business.IntegrationSystem.Entity;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for ShowField records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class ShowFieldBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowFieldBLL"/> class.
        /// </summary>
        public ShowFieldBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Runs the entity through its table's procedure for the given operation.
        /// </summary>
        /// <param name="obj">The entity.</param>
        /// <param name="type">The operation.</param>
        /// <returns>Rows affected; -1 on failure.</returns>
        public Int32 ExecSprocByEntityObject(InfoShowField obj, IUDType type) {
            try {
                return _oo.ExecuteSproc<InfoShowField>(obj, type);
            } catch (Exception ex) {
                ErrorLog.Write(AppPublicSettings.IntegrationSystemModuleName + "." + AppPublicSettings.ShowFieldBLL + "." + 
                               AppPublicSettings.ExecSprocByEntityObject, ex);
                return -1;
            }
        }
    }
}
