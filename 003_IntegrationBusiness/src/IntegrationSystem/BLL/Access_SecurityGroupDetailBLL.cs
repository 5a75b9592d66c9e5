using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.BLL {
    /// <summary>
    /// Wraps the shared object operator for Access_SecurityGroupDetail records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Access_SecurityGroupDetailBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Access_SecurityGroupDetailBLL"/> class.
        /// </summary>
        public Access_SecurityGroupDetailBLL() {
            _oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }
    }
}
