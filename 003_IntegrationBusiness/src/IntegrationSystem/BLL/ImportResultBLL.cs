using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for ImportResult records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class ImportResultBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportResultBLL"/> class.
        /// </summary>
        public ImportResultBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
