using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Basic_OperatorsAccessRight records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Basic_OperatorsAccessRightBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Basic_OperatorsAccessRightBLL"/> class.
        /// </summary>
        public Basic_OperatorsAccessRightBLL() {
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
                ErrorLog.Write(AppPublicSettings.IntegrationSystemModuleName + "." + AppPublicSettings.BasicOperatorsAccessRightBLL + "." + 
                               AppPublicSettings.GetMutilTableBySproc, ex);
                return null;
            }
        }
    }
}
