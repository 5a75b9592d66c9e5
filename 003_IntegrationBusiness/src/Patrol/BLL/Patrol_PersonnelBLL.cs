using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Patrol.BLL {
    /// <summary>
    /// Wraps the shared object operator for Patrol_Personnel records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Patrol_PersonnelBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Patrol_PersonnelBLL"/> class.
        /// </summary>
        public Patrol_PersonnelBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
        /// <summary>
        /// Gets the mutil table by sproc.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Every result set of the procedure; null on failure.</returns>
        public TabList GetMutilTableBySproc(ParamsList parameter) {
            try {
                return _oo.GetMutilTableBySproc(parameter);
            } catch (Exception ex) {
                ErrorLog.Write(AppPublicSettings.PatrolModuleName + "." + AppPublicSettings.PatrolPersonnelBLL + "." + 
                               AppPublicSettings.GetMutilTableBySproc, ex);
                return null;
            }
        }
    }
}
