using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Access_TransCardHis records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Access_TransCardHisBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Access_TransCardHisBLL"/> class.
        /// </summary>
        public Access_TransCardHisBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
