using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Time.BLL {
    /// <summary>
    /// Wraps the shared object operator for Time_RangeClass records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Time_RangeClassBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Time_RangeClassBLL"/> class.
        /// </summary>
        public Time_RangeClassBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
