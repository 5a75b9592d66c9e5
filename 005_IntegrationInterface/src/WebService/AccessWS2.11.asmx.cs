/*
 * Exposes web methods that each return a hand-built JSON string in one envelope: OutputFlag
 * (function name, ErrCode, ErrMsg) followed by an OutputData array. Every method except GetVersion
 * follows the same gate sequence: it logs its inputs, sets the connection string from the
 * ConnectString app setting, checks that the web service is supported, and validates the AppKey
 * and ValidCode through ValidateMD5. The two event-log queries and the department/security-group
 * operation then restrict callers other than the super user to their own access scope. After that,
 * each method calls ServiceFactory.CommQueryBLL and turns the returned rows, or a returned "rtn"
 * code, into ErrCode, ErrMsg and OutputData. Two private helpers turn a department DataTable into
 * nested tree JSON.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.Windows.Forms;
using Integration.Business.Facade.Helper;
using Integration.Configuration;
using MADTL.Utility;
using MADTL.ORM;
using MADTL.DAL;
using Integration.Business.Facade;
using MADTL.ORM.Database;
using Integration.Interface.Business;
using Integration.Database;
using Integration.Business.Facade.Entity;
using System.Data.SqlClient;
using Integration.Business;
using System.Web.Script.Serialization;
using LitJson;
using System.Web.Script.Services;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns one page of event records as JSON. After the shared gates and the scope filter,
        /// it asks CommQueryBLL for the page between StartTime and EndTime and writes each row as
        /// one JSON object. Outcome codes are -99 when the service is not supported, -2 for a bad
        /// validcode, -3 for out of scope, -1 when no rows come back, -100 for any exception
        /// outside the per-row loop, and 0 for success.
        /// </summary>
        [WebMethod]
		/// <summary>
        /// 获取事件记录（分页）
		/// </summary>
        /// <param name="AppKey">应用程序标识</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">事件开始时间</param>
        /// <param name="EndTime">事件结束时间</param>
        /// <param name="LineID">通道ID</param>
        /// <param name="DpuID">DPUID</param>
        /// <param name="DotID">访问点ID/设备ID/门ID</param>
        /// <param name="Language">输出语言类型：简体中文Chs/英文Eng。默认为简体中文</param>
        /// <param name="PageIdx">页索引，总页数没有返回PageIdx则从第1页开始返回</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">合法性校验MD5(AppKey+TimeStamp+Key)，长度大写</param>
        /// <returns>返回Json格式的数据</returns>
        public String GetTransEventLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Runs before any check, so rejected calls are recorded too; the logged text includes
            // the ValidCode as received.
            ErrorLog.Write("GetTransEventLogPagination,input,AppKey:" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime:" + StartTime + ",EndTime:" + EndTime
                            + "，LineID:" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString()
                            + "，PageIdx:" + PageIdx.ToString() + "，NumPerPage:" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // Reads the ConnectString app setting and sets it on every call, ahead of the support
            // check and all data access. It sits outside the try block below, so an exception here
            // leaves the method without producing the JSON envelope.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode starts at "0" and later steps test it for "0", so the first step that sets
            // another code keeps the query from running; the envelope carries whatever code is
            // left at the end.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CurrentUserName = string.Empty;
            string str_OutputData = string.Empty;
            int int_TotalPage = 0;
            int int_TotalRecord = 0;
            try
            {

                // When this returns false, every other step is skipped and the reply is -99 with
                // an empty array.
                if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService()) //系统是否支持Web Service
                {
                    // Besides validating the code, ValidateMD5 returns the user name tied to the
                    // AppKey through its out parameter; that name decides below whether scope
                    // checks apply.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CurrentUserName))  //验证AppKey合法性
                    {
                        DataTable dt_Range = null;
                        // Scope checks run only for a non-blank AppKey whose user is not the
                        // configured super user, compared case-insensitively through ToUpper. The
                        // super user, or a blank AppKey, goes straight to the query with no range
                        // table.
                        if ((AppKey.Trim().Length > 0) && (CurrentUserName.ToUpper() != Integration.Business.BusinessConfigObject.SuperUserName.ToUpper())) //取得当前用户有权限的Scope范围
                        {
                            // The access-right table holds the LineID/DpuID/DotID combinations the
                            // operator may see. A null or empty table rejects the call with -3,
                            // even when no ID was given.
                            dt_Range = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if ((dt_Range != null) && (dt_Range.Rows.Count > 0))
                            {

                                // Only IDs above zero join the filter, so zero or a negative value
                                // means no restriction on that level. Example: LineID 2, DpuID 0,
                                // DotID 5 gives "LineID=2 and DotID=5"; all three zero give an
                                // empty filter, and the scope check passes.
                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    strFilter += string.IsNullOrEmpty(strFilter) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                }
                                if (DotID > 0)
                                {
                                    strFilter += string.IsNullOrEmpty(strFilter) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                                }

                                // At least one access-right row must match the filter. With an
                                // empty filter the short-circuit && never calls Select.
                                if (!string.IsNullOrEmpty(strFilter) && dt_Range.Select(strFilter).Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }

                        // Reached with "0" only when the scope checks passed or were skipped for
                        // the super user.
                        if (ErrCode == "0")
                        {
                            // DateTime.Parse reads StartTime and EndTime with the server's current
                            // culture. Text it cannot parse throws, and the outer catch reports it
                            // as -100. PageIdx and NumPerPage are passed on unchanged.
                            InfoFacadePageingUnit PagingData = ServiceFactory.CommQueryBLL.GetTransEventLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID, PageIdx, NumPerPage);

                            // A null result, a null table or zero rows all report -1 "no data"
                            // with an empty array.
                            if (PagingData != null && PagingData.ResultDataTable != null && PagingData.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable dtReuslt = PagingData.ResultDataTable;
                                int_TotalPage = PagingData.TotalPage;
                                int_TotalRecord = PagingData.TotalRecord;

                                if (dtReuslt != null && dtReuslt.Rows.Count > 0)
                                {
                                    // OutputData is built by concatenation: an opening bracket,
                                    // one object per row each followed by a comma, then the last
                                    // character is cut and a closing bracket added.
                                    str_OutputData += "[";
                                    for (int i = 0; i < dtReuslt.Rows.Count; i++)
                                    {
                                        // Each row has its own try/catch. A row that throws, for
                                        // example because a column is missing, is logged and left
                                        // out, and the remaining rows are still written.
                                        try
                                        {
                                            string timeEV = string.Empty;
                                            string timeAck = string.Empty;
                                            string timeEnd = string.Empty;
                                            string strEVName = string.Empty;
                                            try
                                            {
                                                // Time columns are rewritten as yyyy-MM-dd HH:mm:ss.
                                                // When parsing fails the raw text is kept: for a
                                                // DBNull AckTime, ToString gives "", Parse throws,
                                                // and "" is written, so a null time appears as an
                                                // empty string.
                                                timeEV = DateTime.Parse(dtReuslt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                timeEV = dtReuslt.Rows[i]["EVTime"].ToString();
                                            }
                                            try
                                            {
                                                // Same parse-or-keep rule as EVTime; EndTime below
                                                // is handled the same way.
                                                timeAck = DateTime.Parse(dtReuslt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                timeAck = dtReuslt.Rows[i]["AckTime"].ToString();
                                            }
                                            try
                                            {
                                                timeEnd = DateTime.Parse(dtReuslt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                timeEnd = dtReuslt.Rows[i]["EndTime"].ToString();
                                            }
                                            // Language is trimmed and upper-cased, so "eng", " Eng
                                            // " and "ENG" all select EVENGName, and "cht" selects
                                            // EVCHTName. "CHS" or any other value, including an
                                            // empty string, falls back to EVCHSName. A null
                                            // Language throws here and drops the row through the
                                            // per-row catch.
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG":
                                                    strEVName = dtReuslt.Rows[i]["EVENGName"].ToString();
                                                    break;
                                                case "CHS":
                                                    strEVName = dtReuslt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                                case "CHT":
                                                    strEVName = dtReuslt.Rows[i]["EVCHTName"].ToString();
                                                    break;
                                                default:
                                                    strEVName = dtReuslt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                            }
                                            // LineID, DPUID, DotID, EVCode, EVStatus and
                                            // EVSeverity are written without quotes; the other
                                            // fields are written inside quotes. Each value goes in
                                            // exactly as the column's ToString returns it, for
                                            // example {"EVTime":"…","LineID":2,"LineName":"…",…}.
                                            str_OutputData = str_OutputData + "{\"EVTime\":\"" + timeEV
                                                                        + "\",\"LineID\":" + dtReuslt.Rows[i]["LineID"].ToString()
                                                                        + ",\"LineName\":\"" + dtReuslt.Rows[i]["LineName"].ToString()
                                                                        + "\",\"DPUID\":" + dtReuslt.Rows[i]["DPUID"].ToString()
                                                                        + ",\"DPUName\":\"" + dtReuslt.Rows[i]["DPUName"].ToString()
                                                                        + "\",\"DotID\":" + dtReuslt.Rows[i]["DotID"].ToString()
                                                                        + ",\"DotName\":\"" + dtReuslt.Rows[i]["DotName"].ToString()
                                                                        + "\",\"EVCode\":" + dtReuslt.Rows[i]["EVCode"].ToString()
                                                                        + ",\"EVName\":\"" + strEVName
                                                                        + "\",\"AddressName\":\"" + dtReuslt.Rows[i]["AddressName"].ToString()
                                                                        + "\",\"EVStatus\":" + dtReuslt.Rows[i]["EVStatus"].ToString()
                                                                        + ",\"EVSeverity\":" + dtReuslt.Rows[i]["EVSeverity"].ToString()
                                                                        + ",\"AckTime\":\"" + timeAck
                                                                        + "\",\"AckOPName\":\"" + dtReuslt.Rows[i]["AckOPName"].ToString()
                                                                        + "\",\"EndTime\":\"" + timeEnd
                                                                        + "\",\"EndOPName\":\"" + dtReuslt.Rows[i]["EndOPName"].ToString()
                                                                        + "\",\"Description\":\"" + dtReuslt.Rows[i]["Description"].ToString()
                                                                        + "\"},";
                                        }
                                        catch (Exception ex)
                                        {
                                            // Records the exception message with the filter
                                            // inputs. The loop then moves on, and the reply can
                                            // still be success for the rows that were written.
                                            ErrorLog.Write("GetTransEventLogPagination,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString()
                                                            + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                        }

                                    }
                                    // After the loop the string begins with "[", so this cut
                                    // always runs. When at least one object was written, the
                                    // removed character is the comma after the last object.
                                    if (str_OutputData.Length > 0)
                                    {
                                        str_OutputData = str_OutputData.Substring(0, str_OutputData.Length - 1);
                                    }

                                    str_OutputData += "]";

                                    if (str_OutputData.Trim().Length > 0)
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "success";
                                    }
                                    else
                                    {
                                        ErrCode = "-1";
                                        ErrMsg = "message：no data";
                                    }
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：no data";
                                    str_OutputData = "[]";
                                }
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                str_OutputData = "[]";
                            }
                        }
                        else
                        {
                            // Only the scope rejection reaches here. ErrCode and ErrMsg already
                            // hold -3, so only the empty array is set.
                            str_OutputData = "[]";
                        }

                    }
                    else
                    {
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                        str_OutputData = "[]";
                    }

                }
                else
                {
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                    str_OutputData = "[]";
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught per row, such as an unparsable StartTime or a failing
                // data call, becomes -100 with the exception message in ErrMsg and an empty array.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
                str_OutputData = "[]";
            }

            // Example:
            // {"OutputFlag":{"Function":"GetTransEventLogPagination","ErrCode":"-2","ErrMsg":"message：invalid
            // validcode"},"OutputData":[]}. ErrCode is a quoted string, while OutputData is
            // spliced in as raw JSON text.
            string ResultJson = "{\"OutputFlag\":{\"Function\":\"GetTransEventLogPagination\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            // The complete reply is logged before it is returned, matching the input log at the
            // start.
            ErrorLog.Write("GetTransEventLogPagination,output:" + ResultJson);
            return ResultJson;
        }

        /// <summary>
        /// Returns recent events as JSON through the same gates, scope filter, time formatting and
        /// language choice as the paginated query. The data comes from GetTransEventLogRealTime
        /// with Num and AutoID passed through, and each row's AutoID is written as the first field
        /// of its object. Outcome codes match the paginated method: -99, -2, -3, -1, -100 or 0.
        /// </summary>
        [WebMethod]
		/// <summary>
        /// 获取实时事件记录
		/// </summary>
        /// <param name="AppKey">应用程序标识</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">事件开始时间</param>
        /// <param name="EndTime">事件结束时间</param>
        /// <param name="LineID">通道ID</param>
        /// <param name="DpuID">DPUID</param>
        /// <param name="DotID">访问点ID/设备ID/门ID</param>
        /// <param name="Num">获取记录数</param>
        /// <param name="Language">输出语言类型：简体中文Chs/英文Eng。默认为简体中文</param>
        /// <param name="AutoID">自动编号</param>
        /// <param name="ValidCode">合法性校验MD5(AppKey+TimeStamp+Key)，长度大写</param>
        /// <returns>返回Json格式的数据</returns>
        public String GetTransEventRealTimeLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Logs every argument, including Language, Num and AutoID, before any check runs.
            ErrorLog.Write("GetTransEventRealTimeLog,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime
                            + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Num：" + Num.ToString()
                            + "，Language：" + Language + "，AutoID：" + AutoID.ToString() + ",ValidCode：" + ValidCode);
            // Like the paginated method, this sits outside the try block, so a failure while
            // reading or setting the connection string does not become a -100 reply.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CurrentUserName = string.Empty;
            string str_OutputData = string.Empty;
            // Starts at -1 and is raised to the largest AutoID that parses as an integer among the
            // returned rows.
            int strMaxAutoID = -1;
            try
            {

                if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService()) //系统是否支持Web Service
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CurrentUserName))  //验证AppKey合法性
                    {
                        DataTable dt_Range = null;
                        // Same rule as the paginated query: the super user, or a blank AppKey,
                        // skips the scope filter.
                        if ((AppKey.Trim().Length > 0) && (CurrentUserName.ToUpper() != Integration.Business.BusinessConfigObject.SuperUserName.ToUpper())) //取得当前用户有权限的Scope范围
                        {
                            dt_Range = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if ((dt_Range != null) && (dt_Range.Rows.Count > 0))
                            {

                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    strFilter += string.IsNullOrEmpty(strFilter) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                }
                                if (DotID > 0)
                                {
                                    strFilter += string.IsNullOrEmpty(strFilter) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                                }

                                // Example: with only DotID 7 above zero the filter is "DotID=7",
                                // and it must match at least one access-right row or the call
                                // stops with -3.
                                if (!string.IsNullOrEmpty(strFilter) && dt_Range.Select(strFilter).Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }

                        if (ErrCode == "0")
                        {



                            // Both times go through DateTime.Parse, and a parse failure is
                            // reported by the outer catch as -100. Num and AutoID reach the data
                            // layer unchanged.
                            DataTable dtReuslt = ServiceFactory.CommQueryBLL.GetTransEventLogRealTime(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID, Num, AutoID);

                            if (dtReuslt != null && dtReuslt.Rows.Count > 0)
                            {

                                str_OutputData += "[";
                                for (int i = 0; i < dtReuslt.Rows.Count; i++)
                                {
                                    // A row that throws anywhere in this block is logged and
                                    // skipped, and the loop continues with the next row.
                                    try
                                    {
                                        string timeEV = string.Empty;
                                        string timeAck = string.Empty;
                                        string timeEnd = string.Empty;
                                        string strEVName = string.Empty;
                                        try
                                        {
                                            // A parseable time becomes yyyy-MM-dd HH:mm:ss;
                                            // anything else, such as the empty string from DBNull,
                                            // is copied unchanged.
                                            timeEV = DateTime.Parse(dtReuslt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            timeEV = dtReuslt.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            timeAck = DateTime.Parse(dtReuslt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            timeAck = dtReuslt.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            timeEnd = DateTime.Parse(dtReuslt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            timeEnd = dtReuslt.Rows[i]["EndTime"].ToString();
                                        }
                                        // Same choice as the paginated method: ENG, CHS or CHT in
                                        // any case, and every other value gives the CHS name.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG":
                                                strEVName = dtReuslt.Rows[i]["EVENGName"].ToString();
                                                break;
                                            case "CHS":
                                                strEVName = dtReuslt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                            case "CHT":
                                                strEVName = dtReuslt.Rows[i]["EVCHTName"].ToString();
                                                break;
                                            default:
                                                strEVName = dtReuslt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                        }

                                        try
                                        {
                                            // AutoID is parsed twice, once to compare and once to
                                            // store. A value int.Parse rejects is skipped by the
                                            // empty catch and does not stop the row, but the same
                                            // raw text is still written into the object below.
                                            if (int.Parse(dtReuslt.Rows[i]["AutoID"].ToString()) > strMaxAutoID)
                                            {
                                                strMaxAutoID = int.Parse(dtReuslt.Rows[i]["AutoID"].ToString());
                                            }
                                        }
                                        catch
                                        { }

                                        // EVSeverity defaults to 0. A DBNull or non-numeric value,
                                        // for example "", fails int.Parse and leaves 0, so this
                                        // field is always an integer. The paginated method instead
                                        // writes the column text directly.
                                        int iSeverity = 0;
                                        try
                                        {
                                            iSeverity = int.Parse(dtReuslt.Rows[i]["EVSeverity"].ToString());
                                        }
                                        catch { }


                                        // AutoID is written unquoted from the column text. The
                                        // remaining fields use the same layout as the paginated
                                        // method, with EVSeverity taken from iSeverity.
                                        str_OutputData = str_OutputData + "{\"AutoID\":"+dtReuslt.Rows[i]["AutoID"].ToString()+",\"EVTime\":\"" + timeEV
                                                                        + "\",\"LineID\":" + dtReuslt.Rows[i]["LineID"].ToString()
                                                                        + ",\"LineName\":\"" + dtReuslt.Rows[i]["LineName"].ToString()
                                                                        + "\",\"DPUID\":" + dtReuslt.Rows[i]["DPUID"].ToString()
                                                                        + ",\"DPUName\":\"" + dtReuslt.Rows[i]["DPUName"].ToString()
                                                                        + "\",\"DotID\":" + dtReuslt.Rows[i]["DotID"].ToString()
                                                                        + ",\"DotName\":\"" + dtReuslt.Rows[i]["DotName"].ToString()
                                                                        + "\",\"EVCode\":" + dtReuslt.Rows[i]["EVCode"].ToString()
                                                                        + ",\"EVName\":\"" + strEVName
                                                                        + "\",\"AddressName\":\"" + dtReuslt.Rows[i]["AddressName"].ToString()
                                                                        + "\",\"EVStatus\":" + dtReuslt.Rows[i]["EVStatus"].ToString()
                                                                        + ",\"EVSeverity\":" + iSeverity.ToString()
                                                                        + ",\"AckTime\":\"" + timeAck
                                                                        + "\",\"AckOPName\":\"" + dtReuslt.Rows[i]["AckOPName"].ToString()
                                                                        + "\",\"EndTime\":\"" + timeEnd
                                                                        + "\",\"EndOPName\":\"" + dtReuslt.Rows[i]["EndOPName"].ToString()
                                                                        + "\",\"Description\":\"" + dtReuslt.Rows[i]["Description"].ToString()
                                                                        + "\"},";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The failed row is logged with the filter inputs and left
                                        // out of OutputData.
                                        ErrorLog.Write("GetTransEventRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString()
                                                        + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                    }

                                }
                                // With at least one object written, this removes the comma after
                                // the last one before the closing bracket is added.
                                if (str_OutputData.Length > 0)
                                {
                                    str_OutputData = str_OutputData.Substring(0, str_OutputData.Length - 1);
                                }

                                str_OutputData += "]";

                                if (str_OutputData.Trim().Length > 0)
                                {
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                str_OutputData = "[]";
                            }
                        }
                        else
                        {
                            // Only the scope rejection reaches here; ErrCode and ErrMsg already
                            // hold -3.
                            str_OutputData = "[]";
                        }

                    }
                    else
                    {
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                        str_OutputData = "[]";
                    }

                }
                else
                {
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                    str_OutputData = "[]";
                }
            }
            catch (Exception ex)
            {
                // Covers parse failures of StartTime or EndTime and exceptions from the data call,
                // reported as -100 with the message.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
                str_OutputData = "[]";
            }

            // A successful reply looks like
            // {"OutputFlag":{"Function":"GetTransEventRealTimeLog","ErrCode":"0","ErrMsg":"success"},"OutputData":[{"AutoID":…,"EVTime":"…",…}]}.
            string ResultJson = "{\"OutputFlag\":{\"Function\":\"GetTransEventRealTimeLog\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            ErrorLog.Write("GetTransEventRealTimeLog,output:" + ResultJson);
            return ResultJson;
        }

        /// <summary>
        /// Builds JSON nodes for the departments whose ParentDeptCode equals the given code; an
        /// empty or null code selects rows whose ParentDeptCode is empty or null. Each node holds
        /// id, name, pid, num and a children array; children are written in place and deeper levels
        /// come from recursion, so each node carries its whole subtree. The result is the objects
        /// joined by commas without surrounding brackets, which the caller adds, as the recursive
        /// calls here do. When no row matches, it falls back to selecting departments by DeptCode
        /// length.
        /// </summary>
        private string GetTreeViewJsonFromDepartmentDT(DataTable dt, string ParentDeptCode)
        {
            string str_OutputData = string.Empty;

            string strParent = string.Empty;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drEmpArr = null;
                if (string.IsNullOrEmpty(ParentDeptCode))
                {
                    drEmpArr = dt.Select("ParentDeptCode='' or ParentDeptCode is null");
                }
                else
                {
                    // The code is placed between single quotes in the Select expression exactly as
                    // passed.
                    drEmpArr = dt.Select("ParentDeptCode='" + ParentDeptCode + "'");
                }

                DataRow[] drSubEmpArr = null;
                foreach (DataRow dr in drEmpArr)
                {
                    // pid is the row's ParentDeptCode, or "-1" when that is empty or DBNull, so
                    // root nodes always carry pid "-1".
                    strParent = dr["ParentDeptCode"].ToString();
                    if (string.IsNullOrEmpty(strParent))
                    {
                        strParent = "-1";
                    }
                    // All four values, num included, are written as quoted strings. The object is
                    // left open so a children array can be appended before it is closed.
                    str_OutputData = str_OutputData + "{\"id\":\"" + dr["DeptCode"].ToString()
                                    + "\",\"name\":\"" + dr["DeptName"].ToString()
                                    + "\",\"pid\":\"" + strParent
                                    + "\",\"num\":\"" + dr["num"].ToString()+"\"";


                    // Direct children are found by Select on the current DeptCode. Each child is
                    // written here, and a child that has children of its own gets its subtree from
                    // a recursive call on its DeptCode.
                    drSubEmpArr = dt.Select("ParentDeptCode='" + dr["DeptCode"].ToString() + "'");
                    if (drSubEmpArr != null && drSubEmpArr.Length > 0)
                    {
                        str_OutputData += ",\"children\":[";
                        foreach (DataRow sdr in drSubEmpArr)
                        {
                            strParent = sdr["ParentDeptCode"].ToString();
                            if (string.IsNullOrEmpty(strParent))
                            {
                                strParent = "-1";
                            }
                            str_OutputData = str_OutputData + "{\"id\":\"" + sdr["DeptCode"].ToString()
                                            + "\",\"name\":\"" + sdr["DeptName"].ToString()
                                            + "\",\"pid\":\"" + strParent
                                            + "\",\"num\":\"" + sdr["num"].ToString() + "\"";

                            // Recursion runs only when this Select found rows, so the recursive
                            // call always has matches and never reaches the length-based fallback
                            // below.
                            DataRow[] drSubSubEmpArr = dt.Select("ParentDeptCode='" + sdr["DeptCode"].ToString() + "'");
                            if (drSubSubEmpArr != null && drSubSubEmpArr.Length > 0)
                            {
                                str_OutputData = str_OutputData + ",\"children\":[" + GetTreeViewJsonFromDepartmentDT(dt, sdr["DeptCode"].ToString()) + "]";
                            }
                            else
                            {
                                str_OutputData = str_OutputData + ",\"children\":[]";
                            }

                            str_OutputData += "},";
                        }
                        // Removes the comma after the last child and closes the children array.
                        str_OutputData = str_OutputData.Substring(0, str_OutputData.Length - 1) + "]";
                    }
                    else
                    {
                        str_OutputData = str_OutputData + ",\"children\":[]";
                    }
                    // Closes the node. The comma after the last node is cut before returning.
                    str_OutputData += "},";

                }
                // The output is non-empty exactly when at least one row named ParentDeptCode as
                // its parent.
                if (str_OutputData.Length > 0)
                {
                    return str_OutputData.Substring(0, str_OutputData.Length - 1);
                }
                else
                {
                    // This fallback runs when no department names the given code as its parent. It
                    // looks for DeptCode lengths equal to the parent code's length plus 7, 10 and
                    // 13, one at a time, and returns as soon as one length yields rows. Example: a
                    // 6-character code gives pare3 = 10, so it tries lengths 13, 16 and 19. Rows
                    // are not filtered by parent, so every department of that length in the table
                    // is included.
                    int pare3 = ParentDeptCode.Length + 4;
                    for (int k3 = 1; k3 <= 3; k3++)
                    {
                        // len is the DataTable expression function for string length, compared
                        // here with the computed number.
                        DataRow[] drsubsub = dt.Select("len(deptcode)=" + (pare3 + 3 * k3).ToString());
                        foreach (DataRow drssdr in drsubsub)
                        {
                            strParent = drssdr["ParentDeptCode"].ToString();
                            if (string.IsNullOrEmpty(strParent))
                            {
                                strParent = "-1";
                            }
                            str_OutputData = str_OutputData + "{\"id\":\"" + drssdr["DeptCode"].ToString()
                                           + "\",\"name\":\"" + drssdr["DeptName"].ToString()
                                           + "\",\"pid\":\"" + strParent
                                           + "\",\"num\":\"" + drssdr["num"].ToString()
                                           + "\",\"children\":[" + GetTreeViewJsonFromDepartmentDT2(dt, drssdr["DeptCode"].ToString()) + "]";
                            str_OutputData += "},";
                        }
                        // Returns only once a length has produced nodes; otherwise the next larger
                        // length is tried. If none of the three lengths matches, the empty string
                        // is returned.
                        if (str_OutputData.Length > 0)
                        {
                            return str_OutputData.Substring(0, str_OutputData.Length - 1);
                        }
                    }
                }
            }

            // Reached with an empty string for a null or empty table, or after the fallback found
            // nothing.
            return str_OutputData;
        }
        /// <summary>
        /// Same tree builder as GetTreeViewJsonFromDepartmentDT but without the length-based
        /// fallback. It returns an empty string when no row has the given parent code, and its
        /// recursion stays within itself.
        /// </summary>
        private string GetTreeViewJsonFromDepartmentDT2(DataTable dt, string ParentDeptCode)
        {
            string str_OutputData = string.Empty;

            string strParent = string.Empty;
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] drEmpArr = null;
                if (string.IsNullOrEmpty(ParentDeptCode))
                {
                    drEmpArr = dt.Select("ParentDeptCode='' or ParentDeptCode is null");
                }
                else
                {
                    // The code is placed between single quotes in the Select expression exactly as
                    // passed.
                    drEmpArr = dt.Select("ParentDeptCode='" + ParentDeptCode + "'");
                }

                DataRow[] drSubEmpArr = null;
                foreach (DataRow dr in drEmpArr)
                {
                    // Root rows, whose ParentDeptCode is empty or DBNull, get pid "-1".
                    strParent = dr["ParentDeptCode"].ToString();
                    if (string.IsNullOrEmpty(strParent))
                    {
                        strParent = "-1";
                    }
                    str_OutputData = str_OutputData + "{\"id\":\"" + dr["DeptCode"].ToString()
                                    + "\",\"name\":\"" + dr["DeptName"].ToString()
                                    + "\",\"pid\":\"" + strParent
                                    + "\",\"num\":\"" + dr["num"].ToString()+"\"";


                    // Children of the current node. Each child is written here, and grandchildren
                    // are added by recursing on the child's DeptCode.
                    drSubEmpArr = dt.Select("ParentDeptCode='" + dr["DeptCode"].ToString() + "'");
                    if (drSubEmpArr != null && drSubEmpArr.Length > 0)
                    {
                        str_OutputData += ",\"children\":[";
                        foreach (DataRow sdr in drSubEmpArr)
                        {
                            strParent = sdr["ParentDeptCode"].ToString();
                            if (string.IsNullOrEmpty(strParent))
                            {
                                strParent = "-1";
                            }
                            str_OutputData = str_OutputData + "{\"id\":\"" + sdr["DeptCode"].ToString()
                                            + "\",\"name\":\"" + sdr["DeptName"].ToString()
                                            + "\",\"pid\":\"" + strParent
                                            + "\",\"num\":\"" + sdr["num"].ToString() + "\"";

                            // Recursion only happens when this Select found rows, so the nested
                            // call always returns at least one object.
                            DataRow[] drSubSubEmpArr = dt.Select("ParentDeptCode='" + sdr["DeptCode"].ToString() + "'");
                            if (drSubSubEmpArr != null && drSubSubEmpArr.Length > 0)
                            {
                                str_OutputData = str_OutputData + ",\"children\":[" + GetTreeViewJsonFromDepartmentDT2(dt, sdr["DeptCode"].ToString()) + "]";
                            }
                            else
                            {
                                str_OutputData = str_OutputData + ",\"children\":[]";
                            }

                            str_OutputData += "},";
                        }
                        // Removes the comma after the last child and closes the array.
                        str_OutputData = str_OutputData.Substring(0, str_OutputData.Length - 1) + "]";
                    }
                    else
                    {
                        str_OutputData = str_OutputData + ",\"children\":[]";
                    }
                    str_OutputData += "},";

                }
                // Strips the comma after the last node; an empty result is returned unchanged.
                if (str_OutputData.Length > 0)
                {
                    return str_OutputData.Substring(0, str_OutputData.Length - 1);
                }
            }

            return str_OutputData;
        }
        /// <summary>
        /// 获取当前接口版本，格式为4位数+6位日期，例如：4.0.0.191009
        /// </summary>
        /// <returns>返回Json格式的数据</returns>
        [WebMethod]
        public String GetVersion()
        {
            // The version is a fixed literal. The method reads no configuration, runs no AppKey or
            // validcode check and writes no log, and it returns ErrCode "0" with "success" and a
            // one-element array.
            string str_OutputData = string.Empty;
            str_OutputData = "[{\"Version\":\"4.0.0.191009\"}]";
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            if (str_OutputData.Length > 0)
            {
                ErrCode = "0";
                ErrMsg = "success";
            }
            else
            {
                ErrCode = "-1";
                ErrMsg = "message：no data";
            }
            string ResultJson = "{\"OutputFlag\":{\"Function\":\"GetVersion\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            return ResultJson;
        }

        /// <summary>
        /// Adds, edits or deletes an area group. After the service-support and validcode gates it
        /// checks Type and GroupID, calls CommQueryBLL.GroupsOperations, and translates the "rtn"
        /// value of the first returned row into ErrCode; a successful change also writes an
        /// operator log entry. There is no try/catch, so an exception from a data call leaves the
        /// method without the JSON envelope or the output log.
        /// </summary>
        [WebMethod]
		/// <summary>
        /// 区域组操作：增加、编辑或删除
		/// </summary>
        /// <param name="AppKey">应用程序标识</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">类型：1增加、2编辑、3删除</param>
        /// <param name="GroupID">区域组ID</param>
        /// <param name="GroupName">区域组名称</param>
        /// <param name="ValidCode">合法性校验MD5(AppKey+TimeStamp+Key)，长度大写</param>
        /// <returns>返回Json格式的数据</returns>
        public String GroupsOperations(string AppKey, string TimeStamp, int Type, int GroupID, string GroupName, string ValidCode)
        {
            ErrorLog.Write("GroupsOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp
                + "，Type：" + Type.ToString() + "，GroupID：" + GroupID.ToString()
                + "，GroupName：" + GroupName + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CurrentUserName = string.Empty;
            // OutputData is "[]" on every path; only ErrCode and ErrMsg report the outcome.
            string str_OutputData = "[]";

            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService()) //系统是否支持Web Service
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out CurrentUserName))  //验证AppKey合法性
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                // GroupID is tested before Type. Type 2 or 3 with GroupID 0 gives -9, while Type 5
                // with GroupID 0 passes this test and gets -4 below. Type 1 accepts any GroupID.
                if (((Type == 2) || (Type == 3)) && (GroupID <= 0))
                {
                    ErrCode = "-9";
                    ErrMsg = "message：GroupID is incorrect";
                }
                if (ErrCode == "0")
                {
                    // Only Types 1, 2 and 3 reach the data call.
                    if (Type < 1 || Type > 3)
                    {
                        ErrCode = "-4";
                        ErrMsg = "message：type of operate is incorrect";//类型参数不正确，只能为1、2、3
                    }
                    else
                    {
                        // The data layer returns a table whose first row carries an "rtn" column.
                        // A null or empty table is reported as -6, the same code a duplicate group
                        // name gets, and ErrMsg tells the two apart.
                        DataTable dt_Group = ServiceFactory.CommQueryBLL.GroupsOperations(Type, GroupID, GroupName);
                        if (dt_Group == null || dt_Group.Rows.Count <= 0)
                        {
                            ErrCode = "-6";
                            ErrMsg = "message：operate failure";//操作数据库不成功
                        }
                        else
                        {
                            // Only the first row's rtn is read, and it is compared as text. "0",
                            // "-1" and "-2" must match exactly; "-3" and every other value become
                            // -7.
                            string stroutput = dt_Group.Rows[0]["rtn"].ToString(); ;
                            switch (stroutput)
                            {
                                case "0":      //true
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                    string operatLogFor = string.Empty;
                                    // Only Types 1–3 get here, so the default branch covers delete
                                    // (Type 3).
                                    switch (Type)
                                    {
                                        case 1:
                                            operatLogFor = "add group,GroupName:" + GroupName;
                                            break;
                                        case 2:
                                            operatLogFor = "edit group,GroupID:" + GroupID.ToString();
                                            break;
                                        default:
                                            operatLogFor = "delete group,GroupID:" + GroupID.ToString();
                                            break;
                                    }
                                    // Written only on success. It passes the AppKey, a text
                                    // describing the change, three zero arguments and the host
                                    // name of the machine running the service, from
                                    // Dns.GetHostName.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operatLogFor, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":        //groupID已存在
                                    ErrCode = "-5";
                                    ErrMsg = "message：groupid aleady exists";
                                    break;
                                case "-2":        //groupName已存在
                                    ErrCode = "-6";
                                    ErrMsg = "message：groupname already exists";
                                    break;
                                case "-3":        //groupID不存在
                                default:
                                    ErrCode = "-7";
                                    ErrMsg = "message：operate data failure";
                                    break;
                            }
                        }
                    }
                }
            }
            string ResultJson = "{\"OutputFlag\":{\"Function\":\"GroupsOperations\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            ErrorLog.Write("GroupsOperations,output:" + ResultJson);
            return ResultJson;
        }

        /// <summary>
        /// Looks up the card number with GetCardStatus and reads only the first returned row. When
        /// IsDelete, IsLose and IsStop are all false, OutputData holds one object with the
        /// PersonnelID. When any flag is true, OutputData is an empty array but ErrCode is still
        /// "0". A card with no row gives -1 with an empty array.
        /// </summary>
        [WebMethod]
		/// <summary>
        /// 验证当前员工的卡是否可用
		/// </summary>
        /// <param name="AppKey">应用程序标识</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CardNo">当前查询的卡号</param>
        /// <param name="ValidCode">合法性校验MD5(AppKey+TimeStamp+Key)，长度大写</param>
        /// <returns>返回Json格式的数据</returns>
        public String IsUsedCard(string AppKey, string TimeStamp, string CardNo, string ValidCode)
        {
            ErrorLog.Write("IsUsedCard,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CardNo：" + CardNo + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CurrentUserName = string.Empty;
            string str_OutputData = string.Empty;

            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService()) //系统是否支持Web Service
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CurrentUserName))  //验证AppKey合法性
                {
                    // The bracket is opened before the lookup, and every path in this branch
                    // closes it below, giving either [] or [{"PersonnelID":n}].
                    str_OutputData += "[";
                    DataTable dt = ServiceFactory.CommQueryBLL.GetCardStatus(CardNo);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // bool.Parse accepts "True" or "False" in any case. The && stops at the
                        // first flag that is true, so later flags are not parsed. Example:
                        // IsDelete False and IsLose True give an empty array with success.
                        if (!bool.Parse(dt.Rows[0]["IsDelete"].ToString()) && !bool.Parse(dt.Rows[0]["IsLose"].ToString()) && !bool.Parse(dt.Rows[0]["IsStop"].ToString()))
                        {
                            // PersonnelID is written unquoted, as the column's text.
                            str_OutputData += "{\"PersonnelID\":" + dt.Rows[0]["PersonnelID"].ToString() + "}";
                        }
                        ErrCode = "0";
                        ErrMsg = "success";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "message：no data";
                    }
                    str_OutputData += "]";
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    str_OutputData = "[]";
                }

            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                str_OutputData = "[]";
            }

            string ResultJson = "{\"OutputFlag\":{\"Function\":\"IsUsedCard\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            ErrorLog.Write("IsUsedCard,output:" + ResultJson);
            return ResultJson;
        }

        /// <summary>
        /// Adds (Type 1) or removes (Type 2) a department's link to a security group. Callers other
        /// than the super user must pass three checks: the DeptID must be in their department
        /// rights, the SecurityGroupID in their security rights, and they must hold the function
        /// right "acAccessRightDeptEdit". CommQueryBLL.OperateDeptSecurityGroupID then returns an
        /// "rtn" code that is mapped to ErrCode, and success writes an operator log entry.
        /// OutputData is always an empty array.
        /// </summary>
        [WebMethod]
		/// <summary>
        /// 增加或删除部门与区域组关系
		/// </summary>
        /// <param name="AppKey">应用程序标识</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">类型：1增加，2删除</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="SecurityGroupID">区域组ID</param>
        /// <param name="ValidCode">合法性校验MD5(AppKey+TimeStamp+Key)，长度大写</param>
        /// <returns>返回Json格式的数据</returns>
        public String OperateDeptSecurityGroupID(string AppKey, string TimeStamp, int Type, int DeptID, int SecurityGroupID, string ValidCode)
        {
            ErrorLog.Write("OperateDeptSecurityGroupID,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp
                + "，Type：" + Type.ToString() + "，DeptID：" + DeptID.ToString()
                + "，SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CurrentUserName = string.Empty;
            string str_OutputData = "[]";
            // Set after the local variables but still before the support check and any data call.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService()) //系统是否支持Web Service
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out CurrentUserName))  //验证AppKey合法性
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                DataTable dt_SecurityGroupRight = null;
                DataTable dt_DeptRight = null;
                // The super user, or a blank AppKey, skips all three permission checks below.
                if ((AppKey.Trim().Length > 0) && (CurrentUserName.ToUpper() != Integration.Business.BusinessConfigObject.SuperUserName.ToUpper())) //取得当前用户有权限的Scope范围
                {
                    // The department rights arrive as a TabList, and only its first table is
                    // consulted. A null or empty list rejects the call with -3 whatever the DeptID
                    // is.
                    MADTL.ORM.TabList lstDept = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if ((lstDept != null) && (lstDept.Count > 0))
                    {
                        dt_DeptRight = lstDept.TableArray[0];
                        // A DeptID of zero or less skips this membership test.
                        if ((DeptID > 0) && dt_DeptRight.Select("DeptID=" + DeptID.ToString()).Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：don't have permission to operate this personnel info";
                    }
                    // The three checks run one after another without stopping, and each failure
                    // overwrites ErrCode and ErrMsg, so the last failure wins. For example, a
                    // department outside scope together with a missing function right returns
                    // -1011, not -3.
                    dt_SecurityGroupRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    // A SecurityGroupID of zero or less skips this membership test.
                    if ((SecurityGroupID > 0) && dt_SecurityGroupRight.Select("SecurityGroupID=" + SecurityGroupID.ToString()).Length == 0)
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：don't have permission to operate";
                    }
                    string strFunc = string.Empty;
                    strFunc = "acAccessRightDeptEdit";
                    // Asks ValidateUserOperationRight whether this AppKey holds the named function
                    // right.
                    if (!ValidateUserOperationRight(AppKey, strFunc))
                    {
                        ErrCode = "-1011";
                        ErrMsg = "message：don't have permission operate";
                    }
                }
                if (ErrCode == "0")
                {
                    // Type is checked only after the permission checks, so an out-of-scope caller
                    // with Type 9 gets the permission error. -3 here means a Type outside 1–2, the
                    // same code the scope checks use; ErrMsg tells them apart.
                    if (Type < 1 || Type > 2)
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：type of operation is incorrect";//类型参数不正确，只能为1、2：1增加权限,2删除权限
                    }
                    else
                    {
                        // A null or empty table gives -4. Otherwise the first row's rtn is mapped:
                        // "0" means success, "-1" gives -5, "-2" gives -6, "-3" gives -7, "-4"
                        // gives -8, "-5" gives -9, and any other text gives -1.
                        DataTable dt_DeptSecurity = ServiceFactory.CommQueryBLL.OperateDeptSecurityGroupID(Type, DeptID, SecurityGroupID);
                        if (dt_DeptSecurity == null || dt_DeptSecurity.Rows.Count <= 0)
                        {
                            ErrCode = "-4";
                            ErrMsg = "message：operate failure";//操作失败
                        }
                        else
                        {
                            string strOutPut = dt_DeptSecurity.Rows[0]["rtn"].ToString();
                            switch (strOutPut)
                            {
                                case "0":      //操作成功
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                    string operatLogFor = string.Empty;
                                    // Type is 1 or 2 at this point, so one of the two texts is
                                    // always chosen.
                                    if (Type == 1)
                                    {
                                        operatLogFor = "add department security group,DeptID:" + DeptID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                    }
                                    else if (Type == 2)
                                    {
                                        operatLogFor = "delete department security group,DeptID" + DeptID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                    }
                                    // Logged on success only, with the same argument pattern as
                                    // the group operations.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operatLogFor, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":        //DeptID不存在
                                    ErrCode = "-5";
                                    ErrMsg = "message：this DeptID is not exist";
                                    break;
                                case "-2":        //SecurityGroupID不存在
                                    ErrCode = "-6";
                                    ErrMsg = "message：this SecurityGroupID is not exist";
                                    break;
                                case "-3":        //操作重复
                                    ErrCode = "-7";
                                    ErrMsg = "message：the department already have this security group";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMsg = "message：the department don't have this security group";
                                    break;
                                case "-5":        //Type不正确
                                    ErrCode = "-9";
                                    ErrMsg = "message：type of this operation is not exist";
                                    break;
                                default:
                                    ErrCode = "-1";
                                    ErrMsg = "message：operate failure";
                                    break;
                            }
                        }

                    }
                }
            }
            // Carries the outcome in ErrCode and ErrMsg; OutputData stays "[]" on every path.
            string ResultJson = "{\"OutputFlag\":{\"Function\":\"OperateDeptSecurityGroupID\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + str_OutputData + "}";
            ErrorLog.Write("OperateDeptSecurityGroupID,output:" + ResultJson);
            return ResultJson;
        }
    }
}
