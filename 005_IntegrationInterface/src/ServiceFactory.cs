/*
 * Keeps one shared instance of each business-logic class, created on first use of this class and
 * visible only inside this assembly.
 */
using Integration.Business.Facade.BLL;

namespace Integration.Interface
{
    /// <summary>
    /// 负责接口调度
    /// 负责调用门禁接口
    /// 负责系统接口
    /// </summary>
    public class ServiceFactory
    {
        internal static CommonBLL CommonBLL = new CommonBLL();

        internal static CommonQueryBLL CommQueryBLL = new CommonQueryBLL();

        internal static ParkCommonQueryBLL ParkCommQueryBLL = new ParkCommonQueryBLL();
    }
}
