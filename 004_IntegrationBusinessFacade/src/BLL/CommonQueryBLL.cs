/*
 * Runs two stored procedures through the operator and card wrappers from ServiceFactory and
 * returns the first result set of each. When a call yields null or no result sets, an empty table
 * is returned instead.
 */
using System.Data;
using MADTL.ORM;

namespace Integration.Business.Facade.BLL
{
    /// <summary>
    /// 公共查询服务(接口层使用)，停车场公共查询之外的方法
    /// </summary>
    public class CommonQueryBLL : ParkCommonQueryBLL
    {
        /// <summary>
        /// 取得蓝牙注册用户验证数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetBlueToothValidData()
        {
            // Starts as an empty table so callers never get null back, even when the procedure
            // call fails.
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetBlueToothValidData]");
            TabList tables = ServiceFactory.Basic_OperatorsBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                // Only the first result set is kept; any further sets the procedure returns are
                // dropped.
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 取得人员卡信息通过人员编号
        /// </summary>
        /// <param name="PersonnelCode">人员编号</param>
        /// <returns></returns>
        public DataTable GetPersonCardInfosByPersonnelCode(string PersonnelCode)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetPersonCardInfosByPersonnelCode]");
            param.Add("PersonnelCode", PersonnelCode);

            // A null TabList here is treated the same as an empty one: the empty table created
            // above is returned.
            TabList tables = ServiceFactory.Basic_CardsBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }
    }
}
