/*
 * Declares a class holding one JavaScriptSerializer that every instance shares.
 */
using System.Data.SqlClient;

namespace Integration.Business.Facade.BLL
{
    public class UserManageBLL
    {
        public UserManageBLL() { }

        /// <summary>
        /// Static, so it is created once for the type rather than per instance.
        /// </summary>
        private static System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
    }
}
