using System;
using System.Data;
using MADTL.UI;
using MADTL.ORM;

namespace Integration.Business.Meeting.BLL {
    /// <summary>
    /// Wraps the shared object operator for Meet_Topics records. Failures are logged and reported as -1 or null,
    /// and never rethrown.
    /// </summary>
    public class Meet_TopicsBLL {
        private MADTL.EAL.ObjectOperator _oo = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="Meet_TopicsBLL"/> class.
        /// </summary>
        public Meet_TopicsBLL() {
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
                ErrorLog.Write(AppPublicSettings.MeetingModuleName + "." + AppPublicSettings.MeetTopicsBLL + "." + 
                               AppPublicSettings.GetData, ex);
                return null;
            }
        }
    }
}
