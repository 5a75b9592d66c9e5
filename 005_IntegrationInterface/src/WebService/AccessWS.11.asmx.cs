/*
 * Serves access-control log queries and an attendance detail report as ASMX web methods, each
 * returning an XML string built by hand. Every method takes the same path: it sets the business
 * layer's connection string from configuration, checks DataCatch.ValidateSuppportWebService,
 * checks AppKey, TimeStamp and ValidCode with ValidateMD5, queries ServiceFactory.CommQueryBLL,
 * and turns each returned DataRow into an Item element. The three log methods also limit ordinary
 * operators to the lines, DPUs and dots in their rights table, and report the highest AutoID they
 * return. Outcomes go in a Head element: 0 success, -1 no data, -2 invalid validcode, -3 no dot
 * permission, -99 service not allowed, and -100 for exceptions the log methods catch.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using LitJson;
using System.Timers;
using System.Configuration;
using Devin.SDK;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using Integration.Business;
using Integration.Interface.Business;
using MaD_CSharp;
using AopSdk;
using NetBase.Net;
using System.Data;

using Integration.Business.BLL;
using Integration.Business.Entity;
using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using MADTL.Attendance;
using MADTL.Utility;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// 实时交易事件日志
        /// </summary>
        /// <param name="StartTime">查询起始时间</param>
        /// <param name="EndTime">查询截止时间</param>
        /// <param name="LineID">线路ID</param>
        /// <param name="DpuID">通讯控制器ID</param>
        /// <param name="DotID">门点ID</param>
        /// <param name="Num">查询条数</param>
        /// <param name="Language">语言（CHS简体、CHT繁体、ENG英文）</param>
        /// <param name="AutoID">获取大于AutoID的交易日志记录</param>
        [WebMethod]
        public string GetTransEventRealTimeLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // The connection string is set on every request, before any CommQueryBLL call. It is
            // set outside the try block, so a missing ConnectString app setting makes AppSettings
            // return null and Trim throw out of the web method instead of giving -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // _ErroCode stays "0" until a check fails, and the later test of _ErroCode == "0" lets
            // the query run only if the permission step left it alone.
            string _ErroCode = "0";
            string _ErrMsg = string.Empty;
            string _Body = string.Empty;

            string operatorName = string.Empty;
            // Holds the highest AutoID among the rows returned. It stays -1 when no row gives a
            // parseable AutoID, and the Head then reports -1.
            int maxAutoID = -1;
            string _R;
            try
            {
                // When this is false nothing else runs, and the reply is -99 with an empty body
                // and AutoID -1.
                if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
                {
                    // ValidateMD5 also fills operatorName, which decides below whether the rights
                    // check is skipped; a false result gives -2.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                    {
                        DataTable dtUser = null;
                        DataRow[] row = null;
                        // The rights check is skipped when AppKey is blank after trimming, or when
                        // operatorName equals BusinessConfigObject.SuperUserName ignoring case.
                        // Such callers get every row the query returns.
                        if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // An operator with no rights rows is refused with -3, whatever filters
                            // were asked for.
                            dtUser = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtUser != null && dtUser.Rows.Count > 0)
                            {
                                // Builds a DataTable.Select filter from the IDs that are above
                                // zero, joined with "and". For example, LineID=2, DpuID=0, DotID=5
                                // gives "LineID=2 and DotID=5", and zero or negative IDs add no
                                // condition.
                                string strSql = string.Empty;
                                if (LineID > 0)
                                {
                                    strSql = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DotID=" + DotID.ToString();
                                    }
                                }
                                // If all three IDs are zero or negative, the filter stays empty
                                // and no per-dot check is made, so any operator with at least one
                                // rights row goes on to the query.
                                if (!string.IsNullOrEmpty(strSql))
                                {
                                    // For a non-empty filter, at least one rights row must match
                                    // every given ID at once; only the match count is used.
                                    row = dtUser.Select(strSql);
                                    if (row.Length == 0)
                                    {
                                        // A -3 here leaves _Body empty and stops the query below
                                        // from running.
                                        _ErroCode = "-3";
                                        _ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                _ErroCode = "-3";
                                _ErrMsg = "message：don't have permission to operate this dot";
                            }

                        }
                        // Reached with "0" after a passed rights check, or when the check was
                        // skipped for a blank AppKey or the super user.
                        if (_ErroCode == "0")
                        {
                            // DateTime.Parse uses the server's current culture. A StartTime or
                            // EndTime it cannot read throws here, and the outer catch turns that
                            // into -100 with the exception text. Num and AutoID are passed to the
                            // query unchanged.
                            DataTable dt = ServiceFactory.CommQueryBLL.GetTransEventLogRealTime(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID, Num, AutoID);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Items are appended in the order the query returned the rows.
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row is built inside its own try. If a column lookup or
                                    // conversion throws, that row is logged and left out, and the
                                    // loop goes on to the next row.
                                    try
                                    {
                                        string EVTime = string.Empty;
                                        string AckTime = string.Empty;
                                        string EndTime1 = string.Empty;
                                        string EVName = string.Empty;
                                        // A timestamp that parses is rewritten as yyyy-MM-dd
                                        // HH:mm:ss. One that does not parse, such as a DBNull
                                        // whose ToString is empty, is sent as its raw text, so a
                                        // null AckTime or EndTime column gives an empty element.
                                        try
                                        {
                                            EVTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EVTime = dt.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            AckTime = DateTime.Parse(dt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = dt.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            EndTime1 = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EndTime1 = dt.Rows[i]["EndTime"].ToString();
                                        }
                                        #region ---根据语言选择事件名称---
                                        // Language is trimmed and upper-cased first, so "eng"
                                        // picks EVENGName, and any other value, including an empty
                                        // one, falls back to EVCHSName. A null Language throws
                                        // inside the row try, so every row is logged and dropped
                                        // and the reply becomes -1.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG":
                                                EVName = dt.Rows[i]["EVENGName"].ToString();
                                                break;
                                            case "CHS":
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                            case "CHT":
                                                EVName = dt.Rows[i]["EVCHTName"].ToString();
                                                break;
                                            default:
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                        }
                                        #endregion
                                        #region ---查询最大的AutoID---
                                        // AutoID is parsed once to compare and once to store. A
                                        // value that is not an int is ignored for the maximum, but
                                        // its row is still sent. For example, AutoIDs 101, 105 and
                                        // 103 leave maxAutoID at 105.
                                        try
                                        {
                                            if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > maxAutoID)
                                            {
                                                maxAutoID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                            }
                                        }
                                        catch { }
                                        #endregion
                                        // Name, address, operator and description columns go
                                        // through StringUnit.GetXmlValue before being put between
                                        // tags. ID, code, status and severity columns and the
                                        // formatted times are joined in as they are. Clients
                                        // receive the elements in this order.
                                        _Body += "<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><EVTime>" + EVTime + "</EVTime><LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID><LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName><DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID><DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName><DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID><DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName><EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode><EVName>" + StringUnit.GetXmlValue(EVName) + "</EVName><AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName><EVStatus>" + dt.Rows[i]["EVStatus"].ToString() + "</EVStatus><EVSeverity>" + dt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity><AckTime>" + AckTime + "</AckTime><AckOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["AckOPName"].ToString()) + "</AckOPName><EndTime>" + EndTime1 + "</EndTime><EndOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["EndOPName"].ToString()) + "</EndOPName><Description>" + StringUnit.GetXmlValue(dt.Rows[i]["Description"].ToString()) + "</Description></Item>";

                                    }
                                    catch (Exception ex)
                                    {
                                        // The log line records the request's time window and IDs,
                                        // not the failing row's data.
                                        ErrorLog.Write("GetTransEventRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                    }

                                }

                                // Every row can fail in the loop above, so the reply can still be
                                // -1 even though the query returned rows.
                                if (_Body.Trim().Length > 0)
                                {
                                    _ErroCode = "0";
                                    _ErrMsg = "success";
                                }
                                else
                                {
                                    _ErroCode = "-1";
                                    _ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                // A null table and an empty table give the same -1 reply.
                                _ErroCode = "-1";
                                _ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        // An invalid ValidCode skips both the rights check and the query.
                        _ErroCode = "-2";
                        _ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // This -99 branch is the only outcome when the web service check fails;
                    // ValidateMD5 is never called.
                    _ErroCode = "-99";
                    _ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Handles exceptions raised outside the per-row try, such as a failed date parse
                // or a failing rights or log query; ErrMsg carries the exception's Message.
                _ErroCode = "-100";
                _ErrMsg = "message：exception " + ex.Message;
            }

            // The root element is GetTransEventLog. The Head carries the code, message and
            // maxAutoID, and the Body is empty whenever ErrCode is not 0.
            _R = "<Integration><GetTransEventLog><Head><ErrCode>" + _ErroCode + "</ErrCode><ErrMsg>" + _ErrMsg + "</ErrMsg><AutoID>" + maxAutoID.ToString() + "</AutoID></Head><Body>" + _Body + "</Body></GetTransEventLog></Integration>";

            return _R;
        }

        /// <summary>
        /// 实时交易卡片日志
        /// </summary>
        /// <param name="StartTime">查询起始时间</param>
        /// <param name="EndTime">查询截止时间</param>
        /// <param name="PersonnelID">用户ID</param>
        /// <param name="LineID">线路ID</param>
        /// <param name="DpuID">通讯控制器ID</param>
        /// <param name="DotID">门点ID</param>
        /// <param name="Num">查询条数</param>
        /// <param name="Language">语言（CHS简体、CHT繁体、ENG英文）</param>
        /// <param name="AutoID">获取大于AutoID的交易记录</param>
        [WebMethod]
        public string GetTransCardRealTimeLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Works like GetTransEventRealTimeLog, with one more PersonnelID argument passed to
            // the query and card and personnel columns in each Item. The connection string, -99,
            // -2, -3, -1 and -100 handling is the same.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string _ErroCode = "0";
            string _ErrMsg = string.Empty;
            string _Body = string.Empty;

            string operatorName = string.Empty;
            int maxAutoID = -1;
            string _R;
            try
            {
                if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                    {
                        DataTable dtUser = null;
                        DataRow[] row = null;
                        // A blank AppKey or the super user skips the rights table here as well.
                        // PersonnelID is not part of the rights filter.
                        if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            dtUser = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtUser != null && dtUser.Rows.Count > 0)
                            {
                                // Only LineID, DpuID and DotID above zero become Select
                                // conditions. For instance, DpuID=3 alone with the others at 0
                                // gives "DpuID=3".
                                string strSql = string.Empty;
                                if (LineID > 0)
                                {
                                    strSql = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DotID=" + DotID.ToString();
                                    }
                                }
                                // An empty filter means no per-dot check. A non-empty one needs at
                                // least one matching rights row, or the reply is -3.
                                if (!string.IsNullOrEmpty(strSql))
                                {
                                    row = dtUser.Select(strSql);
                                    if (row.Length == 0)
                                    {
                                        _ErroCode = "-3";
                                        _ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                _ErroCode = "-3";
                                _ErrMsg = "message：don't have permission to operate this dot";
                            }

                        }
                        if (_ErroCode == "0")
                        {
                            // PersonnelID is passed to GetTransCardRealTimeLog as given, and this
                            // method gives no special meaning to zero or negative values. A bad
                            // StartTime or EndTime ends as -100.
                            DataTable dt = ServiceFactory.CommQueryBLL.GetTransCardRealTimeLog(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID, Num, AutoID);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // A row that throws anywhere in this block is logged and left
                                    // out, and the other rows are still sent.
                                    try
                                    {
                                        string EVTime = string.Empty;
                                        string AckTime = string.Empty;
                                        string EndTime1 = string.Empty;
                                        string EVName = string.Empty;
                                        // Times are formatted with the same parse-or-raw rule as
                                        // the event method.
                                        try
                                        {
                                            EVTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EVTime = dt.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            AckTime = DateTime.Parse(dt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = dt.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            EndTime1 = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EndTime1 = dt.Rows[i]["EndTime"].ToString();
                                        }
                                        #region ---根据语言选择事件名称---
                                        // Same language choice: ENG, CHS and CHT each pick their
                                        // column, and anything else uses EVCHSName.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG":
                                                EVName = dt.Rows[i]["EVENGName"].ToString();
                                                break;
                                            case "CHS":
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                            case "CHT":
                                                EVName = dt.Rows[i]["EVCHTName"].ToString();
                                                break;
                                            default:
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                        }
                                        #endregion
                                        #region ---查询最大的AutoID---
                                        // A row whose AutoID does not parse still appears in the
                                        // body. For example, AutoIDs 7 and "x" give maxAutoID 7.
                                        try
                                        {
                                            if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > maxAutoID)
                                            {
                                                maxAutoID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                            }
                                        }
                                        catch { }
                                        #endregion
                                        // Name joins LastName and PersonnelName with no separator,
                                        // so "Ab" and "Cd" give "AbCd", and both parts are also
                                        // sent on their own. CardZN, CardID, CardNO, CardHex,
                                        // HaveCardPhoto and Manual are sent as stored, without
                                        // GetXmlValue.
                                        _Body += "<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><EVTime>" + EVTime + "</EVTime><LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID><LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName><DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID><DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName><DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID><DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName><CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN><CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID><CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO><CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID><PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode><EVName>" + StringUnit.GetXmlValue(EVName) + "</EVName><AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName><HaveCardPhoto>" + dt.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto><Manual>" + dt.Rows[i]["Manual"].ToString() + "</Manual><EVStatus>" + dt.Rows[i]["EVStatus"].ToString() + "</EVStatus><EVSeverity>" + dt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity><AckTime>" + AckTime + "</AckTime><AckOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["AckOPName"].ToString()) + "</AckOPName><EndTime>" + EndTime1 + "</EndTime><EndOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["EndOPName"].ToString()) + "</EndOPName><Description>" + StringUnit.GetXmlValue(dt.Rows[i]["Description"].ToString()) + "</Description></Item>";

                                    }
                                    catch (Exception ex)
                                    {
                                        // Records the request filters; PersonnelID is not in the
                                        // logged text.
                                        ErrorLog.Write("GetTransCardRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                    }

                                }

                                // An empty body here means every returned row failed in the loop,
                                // and that is reported as -1.
                                if (_Body.Trim().Length > 0)
                                {
                                    _ErroCode = "0";
                                    _ErrMsg = "success";
                                }
                                else
                                {
                                    _ErroCode = "-1";
                                    _ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                _ErroCode = "-1";
                                _ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        _ErroCode = "-2";
                        _ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    _ErroCode = "-99";
                    _ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Exceptions before or around the loop end here. Per-row failures never reach this
                // catch.
                _ErroCode = "-100";
                _ErrMsg = "message：exception " + ex.Message;
            }

            // The root element is GetTransCardLog, not the method name. Clients that parse the
            // reply by root element rely on this text.
            _R = "<Integration><GetTransCardLog><Head><ErrCode>" + _ErroCode + "</ErrCode><ErrMsg>" + _ErrMsg + "</ErrMsg><AutoID>" + maxAutoID.ToString() + "</AutoID></Head><Body>" + _Body + "</Body></GetTransCardLog></Integration>";

            return _R;
        }

        /// <summary>
        /// Same checks, filters and columns as GetTransCardRealTimeLog, but it queries
        /// GetTransCardRealTimeLog2 and adds each row's CardPhoto as Base64 inside a Photo element.
        /// </summary>
        [WebMethod]
        public string GetTransCardRealTimeLog2(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string _ErroCode = "0";
            string _ErrMsg = string.Empty;
            string _Body = string.Empty;

            string operatorName = string.Empty;
            int maxAutoID = -1;
            string _R;
            try
            {
                if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                    {
                        DataTable dtUser = null;
                        DataRow[] row = null;
                        // A blank AppKey or the super user skips the rights check, as in the other
                        // log methods.
                        if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            dtUser = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtUser != null && dtUser.Rows.Count > 0)
                            {
                                // Positive IDs only are joined into the Select filter with "and";
                                // for example, LineID=1 and DotID=4 give "LineID=1 and DotID=4".
                                string strSql = string.Empty;
                                if (LineID > 0)
                                {
                                    strSql = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strSql))
                                    {
                                        strSql = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strSql += " and DotID=" + DotID.ToString();
                                    }
                                }
                                if (!string.IsNullOrEmpty(strSql))
                                {
                                    // Only the number of matching rights rows is used; zero
                                    // matches gives -3.
                                    row = dtUser.Select(strSql);
                                    if (row.Length == 0)
                                    {
                                        _ErroCode = "-3";
                                        _ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                _ErroCode = "-3";
                                _ErrMsg = "message：don't have permission to operate this dot";
                            }

                        }
                        if (_ErroCode == "0")
                        {
                            // Both dates are parsed with the current culture, and a failure here
                            // gives -100.
                            DataTable dt = ServiceFactory.CommQueryBLL.GetTransCardRealTimeLog2(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID, Num, AutoID);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        string EVTime = string.Empty;
                                        string AckTime = string.Empty;
                                        string EndTime1 = string.Empty;
                                        string EVName = string.Empty;
                                        // photo stays empty unless both the cast and the Base64
                                        // conversion succeed.
                                        string photo = string.Empty;
                                        byte[] bb = null;
                                        try
                                        {
                                            // A DBNull or non-byte[] CardPhoto makes the cast
                                            // throw. The empty catch keeps the row and sends an
                                            // empty Photo, rather than dropping the row as the
                                            // outer catch would.
                                            bb = (byte[])dt.Rows[i]["CardPhoto"];
                                            photo = Convert.ToBase64String(bb);
                                        }
                                        catch
                                        { }
                                        // From here on, the row is built exactly as in
                                        // GetTransCardRealTimeLog, with each time formatted when
                                        // it parses and sent raw otherwise.
                                        try
                                        {
                                            EVTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EVTime = dt.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            AckTime = DateTime.Parse(dt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = dt.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            EndTime1 = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EndTime1 = dt.Rows[i]["EndTime"].ToString();
                                        }
                                        #region ---根据语言选择事件名称---
                                        // Same language rule: unknown codes fall back to
                                        // EVCHSName, and a null Language makes every row fail.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG":
                                                EVName = dt.Rows[i]["EVENGName"].ToString();
                                                break;
                                            case "CHS":
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                            case "CHT":
                                                EVName = dt.Rows[i]["EVCHTName"].ToString();
                                                break;
                                            default:
                                                EVName = dt.Rows[i]["EVCHSName"].ToString();
                                                break;
                                        }
                                        #endregion
                                        #region ---查询最大的AutoID---
                                        try
                                        {
                                            // A row with a non-numeric AutoID is still sent but
                                            // does not change maxAutoID.
                                            if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > maxAutoID)
                                            {
                                                maxAutoID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                            }
                                        }
                                        catch { }
                                        #endregion
                                        // Base64 text uses only letters, digits, '+', '/' and '=',
                                        // so it cannot contain the "]]>" sequence that ends a
                                        // CDATA section. An empty photo gives an empty CDATA
                                        // section. All other elements match
                                        // GetTransCardRealTimeLog.
                                        _Body += "<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><EVTime>" + EVTime + "</EVTime><LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID><LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName><DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID><DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName><DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID><DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName><CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN><CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID><CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO><CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID><PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode><EVName>" + StringUnit.GetXmlValue(EVName) + "</EVName><AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName><HaveCardPhoto>" + dt.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto><Manual>" + dt.Rows[i]["Manual"].ToString() + "</Manual><EVStatus>" + dt.Rows[i]["EVStatus"].ToString() + "</EVStatus><EVSeverity>" + dt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity><AckTime>" + AckTime + "</AckTime><AckOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["AckOPName"].ToString()) + "</AckOPName><EndTime>" + EndTime1 + "</EndTime><EndOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["EndOPName"].ToString()) + "</EndOPName><Description>" + StringUnit.GetXmlValue(dt.Rows[i]["Description"].ToString()) + "</Description><Photo>" + string.Format("<![CDATA[{0}]]>", photo) + "</Photo></Item>";

                                    }
                                    catch (Exception ex)
                                    {
                                        // The log prefix is the same as GetTransCardRealTimeLog's,
                                        // so failures from both methods appear under one name.
                                        ErrorLog.Write("GetTransCardRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                    }

                                }

                                // Rows that all fail give -1 even though the query returned data.
                                if (_Body.Trim().Length > 0)
                                {
                                    _ErroCode = "0";
                                    _ErrMsg = "success";
                                }
                                else
                                {
                                    _ErroCode = "-1";
                                    _ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                _ErroCode = "-1";
                                _ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        _ErroCode = "-2";
                        _ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    _ErroCode = "-99";
                    _ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                _ErroCode = "-100";
                _ErrMsg = "message：exception " + ex.Message;
            }

            // The root element here is GetTransCardRealTimeLog, which differs from the
            // GetTransCardLog root of the non-photo method.
            _R = "<Integration><GetTransCardRealTimeLog><Head><ErrCode>" + _ErroCode + "</ErrCode><ErrMsg>" + _ErrMsg + "</ErrMsg><AutoID>" + maxAutoID.ToString() + "</AutoID></Head><Body>" + _Body + "</Body></GetTransCardRealTimeLog></Integration>";

            return _R;
        }

        #region ---考勤类---

        /// <summary>
        /// 获取考勤明细报表
        /// </summary>
        /// <param name="DeptID">部门ID -1代表全部，0及以上代表指定部门的人</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="PageIdx">第几页</param>
        /// <param name="NumPerPage">每页多少条</param>
        [WebMethod]
        public string GetTimeDetailReport(string AppKey, string TimeStamp, int DeptID, DateTime StartTime, DateTime EndTime, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Pages the attendance detail report for a department and date range. Unlike the log
            // methods, it logs every request and its full reply, makes no rights-table check, and
            // has no try/catch, so exceptions from the configuration read or CommQueryBLL
            // propagate out of the web method. StartTime and EndTime arrive as DateTime values
            // already converted by the web service framework.
            ErrorLog.Write("GetTimeDetailReport,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Start Time：" + StartTime.ToString() + "，End Time：" + EndTime.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString());

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string _ErroCode = "0";
            string _ErrMsg = string.Empty;
            string _Body = string.Empty;
            string operatorName = string.Empty;
            // totalPage and totalRecord stay 0 unless the query returns a page object with a
            // result table.
            int totalPage = 0;
            int totalRecord = 0;
            string _R;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                InfoFacadePageingUnit infoPage;

                // A false result gives -2 with zero totals; PageIdx is still echoed in the Head.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                {
                    // Nothing sets _ErroCode before this test, so it is always "0" here, and the
                    // query runs whenever ValidateMD5 passes.
                    if (_ErroCode == "0")
                    {
                        // PageIdx and NumPerPage are passed to the query unchanged, and PageIdx is
                        // later echoed as CurrentPage whatever page comes back.
                        infoPage = ServiceFactory.CommQueryBLL.GetTimeDetailReport(StartTime, EndTime, DeptID, -1, PageIdx, NumPerPage);
                        // A null page object or a null result table gives -1 with zero totals.
                        if (infoPage != null && infoPage.ResultDataTable != null)
                        {
                            DataTable dt = infoPage.ResultDataTable;
                            // The totals are read before the row count is checked, so a -1 reply
                            // can still carry non-zero TotalPage and TotalRecord when this page's
                            // table is empty.
                            totalPage = infoPage.TotalPage;
                            totalRecord = infoPage.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Every column except DeptID goes through
                                    // StringUnit.GetXmlValue. Values are sent as their ToString
                                    // text, so date and time columns keep the server's default
                                    // format, not the yyyy-MM-dd HH:mm:ss form the log methods
                                    // use.
                                    _Body += "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName><RangeDate>" + StringUnit.GetXmlValue(dt.Rows[i]["RangeDate"].ToString()) + "</RangeDate><WeekCode>" + StringUnit.GetXmlValue(dt.Rows[i]["WeekCode"].ToString()) + "</WeekCode><ClassName>" + StringUnit.GetXmlValue(dt.Rows[i]["ClassName"].ToString()) + "</ClassName><ClassSubName>" + StringUnit.GetXmlValue(dt.Rows[i]["ClassSubName"].ToString()) + "</ClassSubName><CountHours>" + StringUnit.GetXmlValue(dt.Rows[i]["CountHours"].ToString()) + "</CountHours><GotoWorkTime>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkTime"].ToString()) + "</GotoWorkTime><GotoWorkTimeFact>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkTimeFact"].ToString()) + "</GotoWorkTimeFact><GotoWorkState>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkState"].ToString()) + "</GotoWorkState><GotoWorkStateName>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkStateName"].ToString()) + "</GotoWorkStateName><LaterMinuteFact>" + StringUnit.GetXmlValue(dt.Rows[i]["LaterMinuteFact"].ToString()) + "</LaterMinuteFact><OffDutyTime>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyTime"].ToString()) + "</OffDutyTime><OffDutyTimeFact>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyTimeFact"].ToString()) + "</OffDutyTimeFact><OffDutyState>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyState"].ToString()) + "</OffDutyState><OffDutyStateName>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyStateName"].ToString()) + "</OffDutyStateName><BackMinuteFact>" + StringUnit.GetXmlValue(dt.Rows[i]["BackMinuteFact"].ToString()) + "</BackMinuteFact><WorkMinute>" + StringUnit.GetXmlValue(dt.Rows[i]["WorkMinute"].ToString()) + "</WorkMinute><OverTimeMinute>" + StringUnit.GetXmlValue(dt.Rows[i]["OverTimeMinute"].ToString()) + "</OverTimeMinute></Item>"; 
                                }
                                // Each row adds an Item, so once the table has rows this check
                                // always gives 0; a row that throws ends the whole call instead of
                                // being skipped.
                                if (_Body.Length > 0)
                                {
                                    _ErroCode = "0";
                                    _ErrMsg = "success";
                                }
                                else
                                {
                                    _ErroCode = "-1";
                                    _ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                _ErroCode = "-1";
                                _ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            _ErroCode = "-1";
                            _ErrMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // Only an invalid ValidCode leads here; the report query is not run.
                    _ErroCode = "-2";
                    _ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // When the web service check fails, nothing else runs and the totals stay 0.
                _ErroCode = "-99";
                _ErrMsg = "message：don't have permission to use the web service";
            }
            // The root is TimeDetailReport, and the Head adds TotalPage, CurrentPage and
            // TotalRecord to the code and message.
            _R = "<Integration><TimeDetailReport><Head><ErrCode>" + _ErroCode + "</ErrCode><ErrMsg>" + _ErrMsg + "</ErrMsg><TotalPage>" + totalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + totalRecord.ToString() + "</TotalRecord></Head><Body>" + _Body + "</Body></TimeDetailReport></Integration>";
            // The whole reply, every row included, is written to the error log on each call, so
            // each entry grows with NumPerPage.
            ErrorLog.Write("TimeDetailReport,output:" + _R);
            return _R;
        }

        #endregion

    }
}
