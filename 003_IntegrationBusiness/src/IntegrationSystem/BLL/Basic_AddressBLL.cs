using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Basic_Address records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Basic_AddressBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Basic_AddressBLL"/> class.
        /// </summary>
        public Basic_AddressBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
