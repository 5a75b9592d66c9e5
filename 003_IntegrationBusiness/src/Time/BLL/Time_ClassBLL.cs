using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Time.BLL {
    /// <summary>
    /// Wraps the shared object operator for Time_Class records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Time_ClassBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Time_ClassBLL"/> class.
        /// </summary>
        public Time_ClassBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
