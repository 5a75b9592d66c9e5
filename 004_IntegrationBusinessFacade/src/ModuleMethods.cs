
/*
 * Provides a static LoginCallBack method that takes a callback string.
 */
namespace Integration.Business.Facade
{
    public class ModuleMethods
    {
        public static void LoginCallBack(string callback)
        {
        }
    }
}
