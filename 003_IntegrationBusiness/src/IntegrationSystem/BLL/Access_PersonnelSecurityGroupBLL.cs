using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Access_PersonnelSecurityGroup records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Access_PersonnelSecurityGroupBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Access_PersonnelSecurityGroupBLL"/> class.
        /// </summary>
        public Access_PersonnelSecurityGroupBLL() {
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
                ErrorLog.Write(AppPublicSettings.IntegrationSystemModuleName + "." + AppPublicSettings.AccessPersonnelSecurityGroupBLL + "." + 
                               AppPublicSettings.GetMutilTableBySproc, ex);
                return null;
            }
        }
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <returns>The rows found; null on failure.</returns>
        public DataTable GetData(QueryModel conditions) {
            try {
                return _oo.GetData(conditions);
            } catch (Exception ex) {
                ErrorLog.Write(AppPublicSettings.IntegrationSystemModuleName + "." + AppPublicSettings.AccessPersonnelSecurityGroupBLL + "." + 
                               AppPublicSettings.GetData, ex);
                return null;
            }
        }
    }
}
