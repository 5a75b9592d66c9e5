using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Basic_Groups records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Basic_GroupsBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Basic_GroupsBLL"/> class.
        /// </summary>
        public Basic_GroupsBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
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
                ErrorLog.Write(AppPublicSettings.IntegrationSystemModuleName + "." + AppPublicSettings.BasicGroupsBLL + "." + 
                               AppPublicSettings.GetData, ex);
                return null;
            }
        }
    }
}
