using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Intrument.BLL {
    /// <summary>
    /// Wraps the shared object operator for Prosys_TransZoneHis records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Prosys_TransZoneHisBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Prosys_TransZoneHisBLL"/> class.
        /// </summary>
        public Prosys_TransZoneHisBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
