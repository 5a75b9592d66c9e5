using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Intrument.BLL {
    /// <summary>
    /// Wraps the shared object operator for Prosys_TransTroubleHis records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Prosys_TransTroubleHisBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Prosys_TransTroubleHisBLL"/> class.
        /// </summary>
        public Prosys_TransTroubleHisBLL() {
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
                ErrorLog.Write(AppPublicSettings.IntrumentModuleName + "." + AppPublicSettings.ProsysTransTroubleHisBLL + "." + 
                               AppPublicSettings.GetMutilTableBySproc, ex);
                return null;
            }
        }
    }
}
