/*
 * Serves access-control card-swipe and event logs to outside callers as web service methods, each
 * of which returns one JSON string built by hand. Every method runs the same sequence: log the raw
 * input, point the business layer at the configured connection string, check that web service use
 * is enabled, then verify the caller's signature through ValidateMD5. For any caller other than
 * the super user, it also checks that the requested line, DPU and dot appear in that operator's
 * access-right table. Only while the shared OutputFlag is still "0" does a method query the
 * business layer and turn each result row into a JSON object. Every path, success or failure, ends
 * by wrapping the error code, the message and the data array in the same envelope, which is logged
 * and returned.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.Security.Cryptography;

using Integration.Business.Facade.Entity;
using Integration.Interface.Business;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// 查询卡记录信息分页(1.使用机构代码鉴权；2.未下发区域删除门禁机构也能接收推送)
        /// </summary>
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime,
                                                 int PersonnelID, int LineID, int DpuID, int DotID, string Language,
                                                 int PageIdx, int NumPerPage, string ValidCode)
        {
            // This overload has no [WebMethod] attribute, so ASMX does not publish it as an
            // operation. It differs from the published overload below in two ways: it has no name
            // or card-number filters, and it writes HaveCardPhoto, Manual and EVSeverity as bare
            // JSON values rather than quoted strings. The full input, including ValidCode, is
            // written through ErrorLog before any check runs.
            ErrorLog.Write("GetTransCardLogPagination,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                           "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString() +
                           "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Language：" + Language +
                           "，PageIdx：" + PageIdx.ToString() +
                           "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            // This runs before the try block. If the ConnectString setting is absent, the indexer
            // returns null and Trim throws out of the method, instead of the caller getting an
            // ErrCode -100 envelope.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // OutputFlag is the state that gates every later stage. It starts at "0", and each
            // failing check overwrites it, so later steps test it instead of returning early.
            // OutputStr gathers the array text that becomes OutputData, and UserName is filled by
            // ValidateMD5.
            string OutputFlag = "0", OutputMsg = string.Empty, UserName = string.Empty, OutputStr = string.Empty;
            int TotalPage = 0, TotalRecord = 0;
            try
            {
                // This global switch is checked first. When it returns false, the caller gets
                // ErrCode -99 and no signature or permission check is attempted.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // ValidateMD5 receives AppKey, TimeStamp and ValidCode and reports a user name
                    // through its out parameter. A false result skips everything below and ends at
                    // ErrCode -2 with an empty array.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))//强制登录
                    {
                        DataTable dtMyAccessRight = null;
                        // The permission block is skipped in two cases: AppKey is blank after
                        // trimming, or the resolved user name equals
                        // BusinessConfigObject.SuperUserName ignoring letter case. Such callers go
                        // straight to the query with OutputFlag still "0".
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            #region 鉴权
                            // The rights table for the operator behind AppKey. The filter built
                            // below is evaluated against its LineID, DpuID and DotID columns.
                            dtMyAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            // A null or empty rights table denies the request outright, even when
                            // the caller asked for no particular line, DPU or dot.
                            if (dtMyAccessRight != null && dtMyAccessRight.Rows.Count > 0)
                            {
                                // The filter is built only from IDs above zero, joined with "and".
                                // For example, LineID 2, DpuID 0 and DotID 7 give "LineID=2 and
                                // DotID=7", which passes only if one rights row carries both
                                // values.
                                string sWhere = string.Empty;
                                if (LineID > 0) { sWhere = "LineID=" + LineID.ToString(); }
                                if (DpuID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString(); }
                                if (DotID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString(); }

                                // When all three IDs are zero or negative, the filter stays empty
                                // and the Select is never run, so any operator holding at least
                                // one right passes. Otherwise, no matching row yields ErrCode -3.
                                if (!string.IsNullOrEmpty(sWhere) && dtMyAccessRight.Select(sWhere).Length == 0)
                                {
                                    OutputFlag = "-3";
                                    OutputMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                OutputFlag = "-3";
                                OutputMsg = "message：don't have permission to operate this dot";
                            }
                            #endregion
                        }

                        // Any non-zero flag here can only be -3 from the permission block, since
                        // the earlier failures sit in other branches. In that case the else below
                        // only supplies an empty array.
                        if (OutputFlag == "0")
                        {
                            // StartTime and EndTime go through DateTime.Parse using the server's
                            // culture, and an unparsable value throws to the outer catch as
                            // ErrCode -100. PageIdx and NumPerPage are handed to the business
                            // layer without any check here.
                            InfoFacadePageingUnit tPageUnit = ServiceFactory.CommQueryBLL.GetTransCardLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID,
                                                        LineID, DpuID, DotID, PageIdx, NumPerPage);

                            // A null paging unit, a null table or an empty page all lead to
                            // ErrCode -1 with an empty array.
                            if (tPageUnit != null && tPageUnit.ResultDataTable != null && tPageUnit.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable dtGetRecord = tPageUnit.ResultDataTable;
                                // The page count and record total are copied from the paging unit
                                // alongside the row table.
                                TotalPage = tPageUnit.TotalPage;
                                TotalRecord = tPageUnit.TotalRecord;

                                if (dtGetRecord != null && dtGetRecord.Rows.Count > 0)
                                {
                                    // The array is assembled by appending each row object followed
                                    // by a comma. The comma after the last object is cut off once
                                    // the loop ends.
                                    OutputStr += "[";
                                    for (int i = 0; i < dtGetRecord.Rows.Count; i++)
                                    {
                                        // Each row is serialized inside its own try. A row that
                                        // throws, for instance because an expected column is
                                        // absent, is logged with the time and location filters and
                                        // left out, while the other rows are still returned.
                                        try
                                        {
                                            string EVTime = string.Empty, AckTime = string.Empty
                                                , sEndTime = string.Empty, EVName = string.Empty;
                                            try
                                            {
                                                // Timestamps are normalized to "yyyy-MM-dd
                                                // HH:mm:ss". A database null turns into an empty
                                                // string, which DateTime.Parse rejects, so the catch
                                                // falls back to the raw text and the field is
                                                // written as "".
                                                EVTime = DateTime.Parse(dtGetRecord.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                EVTime = dtGetRecord.Rows[i]["EVTime"].ToString();
                                            }
                                            try
                                            {
                                                // AckTime gets the same normalization, so a null
                                                // acknowledgement time comes out as an empty string
                                                // rather than failing the row.
                                                AckTime = DateTime.Parse(dtGetRecord.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                AckTime = dtGetRecord.Rows[i]["AckTime"].ToString();
                                            }
                                            try
                                            {
                                                // EndTime is normalized the same way. A separate
                                                // local name keeps it apart from the EndTime request
                                                // parameter, which is logged on failure.
                                                sEndTime = DateTime.Parse(dtGetRecord.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                sEndTime = dtGetRecord.Rows[i]["EndTime"].ToString();
                                            }
                                            // Language is trimmed and upper-cased before the
                                            // comparison, so "eng" and " Eng " both select
                                            // EVENGName. A null Language throws inside the per-row
                                            // try, which drops every row.
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG": EVName = dtGetRecord.Rows[i]["EVENGName"].ToString(); break;
                                                case "CHS": EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                                case "CHT": EVName = dtGetRecord.Rows[i]["EVCHTName"].ToString(); break;
                                                // Any unrecognized value, including an empty string,
                                                // falls back to the CHS name column.
                                                default: EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                            }

                                            // Column values are inserted as they come from the
                                            // table. The IDs, EVCode, HaveCardPhoto, Manual,
                                            // EVStatus and EVSeverity are unquoted, and the rest
                                            // are quoted. Name is LastName followed directly by
                                            // PersonnelName with no separator, so "Smith" and "Jo"
                                            // give "SmithJo".
                                            OutputStr += "{\"EVTime\":\"" + EVTime + "\",\"LineID\":" + dtGetRecord.Rows[i]["LineID"].ToString() + ",\"LineName\":\"" + dtGetRecord.Rows[i]["LineName"].ToString()
                                                + "\",\"DPUID\":" + dtGetRecord.Rows[i]["DPUID"].ToString() + ",\"DPUName\":\"" + dtGetRecord.Rows[i]["DPUName"].ToString()
                                                + "\",\"DotID\":" + dtGetRecord.Rows[i]["DotID"].ToString() + ",\"DotName\":\"" + dtGetRecord.Rows[i]["DotName"].ToString()
                                                + "\",\"CardZN\":\"" + dtGetRecord.Rows[i]["CardZN"].ToString() + "\",\"CardID\":\"" + dtGetRecord.Rows[i]["CardID"].ToString()
                                                + "\",\"CardNO\":\"" + dtGetRecord.Rows[i]["CardNO"].ToString() + "\",\"CardHex\":\"" + dtGetRecord.Rows[i]["CardHex"].ToString()
                                                + "\",\"PersonnelID\":" + dtGetRecord.Rows[i]["PersonnelID"].ToString() + ",\"PersonnelCode\":\"" + dtGetRecord.Rows[i]["PersonnelCode"].ToString()
                                                + "\",\"LastName\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + "\",\"PersonnelName\":\"" + dtGetRecord.Rows[i]["PersonnelName"].ToString()
                                                + "\",\"Name\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + dtGetRecord.Rows[i]["PersonnelName"].ToString() + "\",\"DeptName\":\"" + dtGetRecord.Rows[i]["DeptName"].ToString()
                                                + "\",\"EVCode\":" + dtGetRecord.Rows[i]["EVCode"].ToString() + ",\"EVName\":\"" + EVName + "\",\"AddressName\":\"" + dtGetRecord.Rows[i]["AddressName"].ToString()
                                                + "\",\"HaveCardPhoto\":" + dtGetRecord.Rows[i]["HaveCardPhoto"].ToString() + ",\"Manual\":" + dtGetRecord.Rows[i]["Manual"].ToString() + ",\"EVStatus\":" + dtGetRecord.Rows[i]["EVStatus"].ToString()
                                                + ",\"EVSeverity\":" + dtGetRecord.Rows[i]["EVSeverity"].ToString() + ",\"AckTime\":\"" + AckTime + "\",\"AckOPName\":\"" + dtGetRecord.Rows[i]["AckOPName"].ToString()
                                                + "\",\"EndTime\":\"" + sEndTime + "\",\"EndOPName\":\"" + dtGetRecord.Rows[i]["EndOPName"].ToString() + "\",\"Description\":\"" + dtGetRecord.Rows[i]["Description"].ToString() + "\"},";
                                        }
                                        catch (Exception ex) { ErrorLog.Write("GetTransCardLogPagination,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                                + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString()); }
                                    }

                                    if (OutputStr.Length > 0)
                                    {
                                        // Drops the final character, which is the comma after the
                                        // last object whenever at least one row was written.
                                        OutputStr = OutputStr.Substring(0, OutputStr.Length - 1);
                                    }
                                    OutputStr += "]";

                                    if (OutputStr.Trim().Length > 0)
                                    {
                                        OutputFlag = "0";
                                        OutputMsg = "success";
                                    }
                                    else { OutputFlag = "-1"; OutputMsg = "message：no data"; }
                                }
                                else
                                {
                                    // This inner check repeats the outer one, so it cannot be
                                    // reached with rows present. It keeps the same -1 result as
                                    // the outer branch.
                                    OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                                }
                            }
                            else
                            {
                                // Reached when the query found nothing for the time window, person
                                // and location. The caller gets ErrCode -1 together with a
                                // well-formed empty array.
                                OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                            }
                        }
                        else
                        {
                            // Permission was denied. The -3 flag and message from the check are
                            // kept, and only the data part is filled so the envelope stays valid
                            // JSON.
                            OutputStr = "[]";
                        }
                    }
                    else
                    {
                        // The signature did not validate, so neither permissions nor data are
                        // looked at.
                        OutputFlag = "-2"; OutputMsg = "message：invalid validcode"; OutputStr = "[]";
                    }
                }
                else
                {
                    // Web service use is switched off, and no other input is examined.
                    OutputFlag = "-99"; OutputMsg = "message：don't have permission to use the web service"; OutputStr = "[]";
                }
            }
            catch (Exception ex)
            { OutputFlag = "-100"; OutputMsg = "message：exception " + ex.Message; OutputStr = "[]"; }

            // Every path ends in the same envelope, for example
            // {"OutputFlag":{"Function":"GetTransCardLogPagination","ErrCode":"-2","ErrMsg":"message：invalid
            // validcode"},"OutputData":[]}. ErrCode is always a quoted string, and OutputData is
            // the raw array text.
            string sRet = "{\"OutputFlag\":{\"Function\":\"GetTransCardLogPagination\",\"ErrCode\":\"" + OutputFlag + "\",\"ErrMsg\":\"" + OutputMsg + "\"},\"OutputData\":" + OutputStr + "}";

            // The complete response is written through ErrorLog too, so each call leaves one input
            // entry and one output entry.
            ErrorLog.Write("GetTransCardLogPagination,output:" + sRet);
            return sRet;
        }
        /// <summary>
        /// 查询卡记录信息分页(1.使用机构代码鉴权；2.未下发区域删除门禁机构也能接收推送;3.增加人员姓名和卡号查询)
        /// </summary>
        [WebMethod]
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime,
                                                 int PersonnelID, string PersonnelName,string CardNo, int LineID, int DpuID, int DotID, string Language,
                                                 int PageIdx, int NumPerPage, string ValidCode)
        {
            // This is the published GetTransCardLogPagination. It adds PersonnelName and CardNo
            // filters to the overload above, and its authorization steps, error codes and envelope
            // are identical. Its row objects quote HaveCardPhoto, Manual and EVSeverity, so
            // clients receive strings where the other overload gives bare values.
            ErrorLog.Write("GetTransCardLogPagination,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                           "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，PersonnelName：" + PersonnelName + "，CardNo：" + CardNo + "，LineID：" + LineID.ToString() +
                           "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Language：" + Language +
                           "，PageIdx：" + PageIdx.ToString() +
                           "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            // The connection string is set up as above, outside the try, so a missing setting
            // escapes the method instead of becoming ErrCode -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // The same gating flag and buffers as the overload above, starting from the success
            // state "0".
            string OutputFlag = "0", OutputMsg = string.Empty, UserName = string.Empty, OutputStr = string.Empty;
            int TotalPage = 0, TotalRecord = 0;
            try
            {
                // The same service switch: a false result leads to ErrCode -99.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // The same signature check: failure leads to ErrCode -2, and success supplies
                    // UserName for the super-user test.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))//强制登录
                    {
                        DataTable dtMyAccessRight = null;
                        // The same exemption for a blank AppKey or the super user, compared
                        // case-insensitively.
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            #region 鉴权
                            // The rights table is loaded for the caller's AppKey, exactly as in
                            // the overload above.
                            dtMyAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtMyAccessRight != null && dtMyAccessRight.Rows.Count > 0)
                            {
                                string sWhere = string.Empty;
                                // Only positive IDs constrain the filter. For example, DpuID 4
                                // alone gives "DpuID=4".
                                if (LineID > 0) { sWhere = "LineID=" + LineID.ToString(); }
                                if (DpuID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString(); }
                                if (DotID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString(); }

                                // A non-empty filter must match at least one rights row, or the
                                // call ends with ErrCode -3.
                                if (!string.IsNullOrEmpty(sWhere) && dtMyAccessRight.Select(sWhere).Length == 0)
                                {
                                    OutputFlag = "-3";
                                    OutputMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                OutputFlag = "-3";
                                OutputMsg = "message：don't have permission to operate this dot";
                            }
                            #endregion
                        }

                        // Only callers that passed the permission block, or were exempt from it,
                        // reach the query.
                        if (OutputFlag == "0")
                        {
                            // A null PersonnelName or CardNo is converted to an empty string
                            // before the call, so the business layer never receives null for them.
                            // How they match is decided there.
                            InfoFacadePageingUnit tPageUnit = ServiceFactory.CommQueryBLL.GetTransCardLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID,
                                                        string.IsNullOrEmpty(PersonnelName) ? "" : PersonnelName, string.IsNullOrEmpty(CardNo) ? "" : CardNo, LineID, DpuID, DotID, PageIdx, NumPerPage);

                            // A missing or empty page yields ErrCode -1 with an empty array, as in
                            // the overload above.
                            if (tPageUnit != null && tPageUnit.ResultDataTable != null && tPageUnit.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable dtGetRecord = tPageUnit.ResultDataTable;
                                TotalPage = tPageUnit.TotalPage;
                                TotalRecord = tPageUnit.TotalRecord;

                                if (dtGetRecord != null && dtGetRecord.Rows.Count > 0)
                                {
                                    // The array is built by appending an object plus a trailing
                                    // comma per row.
                                    OutputStr += "[";
                                    for (int i = 0; i < dtGetRecord.Rows.Count; i++)
                                    {
                                        // Per-row try as above: a row that throws is logged with
                                        // the time and location filters and omitted from the
                                        // array.
                                        try
                                        {
                                            string EVTime = string.Empty, AckTime = string.Empty
                                                , sEndTime = string.Empty, EVName = string.Empty;
                                            try
                                            {
                                                // The same timestamp normalization, falling back to
                                                // the raw text when parsing fails.
                                                EVTime = DateTime.Parse(dtGetRecord.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                EVTime = dtGetRecord.Rows[i]["EVTime"].ToString();
                                            }
                                            try
                                            {
                                                // A null AckTime becomes an empty string through the
                                                // fallback.
                                                AckTime = DateTime.Parse(dtGetRecord.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                AckTime = dtGetRecord.Rows[i]["AckTime"].ToString();
                                            }
                                            try
                                            {
                                                // A null EndTime also becomes an empty string, and
                                                // the sEndTime name keeps it apart from the
                                                // parameter.
                                                sEndTime = DateTime.Parse(dtGetRecord.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                sEndTime = dtGetRecord.Rows[i]["EndTime"].ToString();
                                            }
                                            // The same language choice, defaulting to the CHS
                                            // event name. A null Language drops every row.
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG": EVName = dtGetRecord.Rows[i]["EVENGName"].ToString(); break;
                                                case "CHS": EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                                case "CHT": EVName = dtGetRecord.Rows[i]["EVCHTName"].ToString(); break;
                                                default: EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                            }

                                            // Unlike the overload above, HaveCardPhoto, Manual and
                                            // EVSeverity are quoted, while EVStatus, EVCode and
                                            // the IDs stay unquoted. Name again joins LastName and
                                            // PersonnelName without a space.
                                            OutputStr += "{\"EVTime\":\"" + EVTime + "\",\"LineID\":" + dtGetRecord.Rows[i]["LineID"].ToString() + ",\"LineName\":\"" + dtGetRecord.Rows[i]["LineName"].ToString()
                                                + "\",\"DPUID\":" + dtGetRecord.Rows[i]["DPUID"].ToString() + ",\"DPUName\":\"" + dtGetRecord.Rows[i]["DPUName"].ToString() + "\",\"DotID\":" + dtGetRecord.Rows[i]["DotID"].ToString() + ",\"DotName\":\"" + dtGetRecord.Rows[i]["DotName"].ToString()
                                                + "\",\"CardZN\":\"" + dtGetRecord.Rows[i]["CardZN"].ToString() + "\",\"CardID\":\"" + dtGetRecord.Rows[i]["CardID"].ToString()
                                                + "\",\"CardNO\":\"" + dtGetRecord.Rows[i]["CardNO"].ToString() + "\",\"CardHex\":\"" + dtGetRecord.Rows[i]["CardHex"].ToString()
                                                + "\",\"PersonnelID\":" + dtGetRecord.Rows[i]["PersonnelID"].ToString() + ",\"PersonnelCode\":\"" + dtGetRecord.Rows[i]["PersonnelCode"].ToString()
                                                + "\",\"LastName\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + "\",\"PersonnelName\":\"" + dtGetRecord.Rows[i]["PersonnelName"].ToString()
                                                + "\",\"Name\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + dtGetRecord.Rows[i]["PersonnelName"].ToString() + "\",\"DeptName\":\"" + dtGetRecord.Rows[i]["DeptName"].ToString() + "\",\"EVCode\":" + dtGetRecord.Rows[i]["EVCode"].ToString()
                                                + ",\"EVName\":\"" + EVName 
                                                + "\",\"AddressName\":\"" + dtGetRecord.Rows[i]["AddressName"].ToString()
                                                + "\",\"HaveCardPhoto\":\"" + dtGetRecord.Rows[i]["HaveCardPhoto"].ToString() + "\",\"Manual\":\"" + dtGetRecord.Rows[i]["Manual"].ToString() + "\",\"EVStatus\":" + dtGetRecord.Rows[i]["EVStatus"].ToString()
                                                + ",\"EVSeverity\":\"" + dtGetRecord.Rows[i]["EVSeverity"].ToString() + "\",\"AckTime\":\"" + AckTime + "\",\"AckOPName\":\"" + dtGetRecord.Rows[i]["AckOPName"].ToString()
                                                + "\",\"EndTime\":\"" + sEndTime + "\",\"EndOPName\":\"" + dtGetRecord.Rows[i]["EndOPName"].ToString() + "\",\"Description\":\"" + dtGetRecord.Rows[i]["Description"].ToString() + "\"},";
                                        }
                                        catch (Exception ex) { ErrorLog.Write("GetTransCardLogPagination,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                                + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString()); }
                                    }

                                    // Removes the comma after the final object.
                                    if (OutputStr.Length > 0)
                                    {
                                        OutputStr = OutputStr.Substring(0, OutputStr.Length - 1);
                                    }
                                    OutputStr += "]";

                                    if (OutputStr.Trim().Length > 0)
                                    {
                                        OutputFlag = "0";
                                        OutputMsg = "success";
                                    }
                                    else { OutputFlag = "-1"; OutputMsg = "message：no data"; }
                                }
                                else
                                {
                                    // This duplicate inner check keeps the -1 result.
                                    OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                                }
                            }
                            else
                            {
                                // No rows matched the time, person, name, card or location
                                // filters, so the result is ErrCode -1 with an empty array.
                                OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                            }
                        }
                        else
                        {
                            // The -3 permission message is kept and an empty array is returned.
                            OutputStr = "[]";
                        }
                    }
                    else
                    {
                        // Invalid signature: ErrCode -2.
                        OutputFlag = "-2"; OutputMsg = "message：invalid validcode"; OutputStr = "[]";
                    }
                }
                else
                {
                    // Web service use is disabled: ErrCode -99.
                    OutputFlag = "-99"; OutputMsg = "message：don't have permission to use the web service"; OutputStr = "[]";
                }
            }
            catch (Exception ex)
            { OutputFlag = "-100"; OutputMsg = "message：exception " + ex.Message; OutputStr = "[]"; }

            // The envelope uses the same Function name as the unpublished overload, so the
            // response alone does not show which overload produced it.
            string sRet = "{\"OutputFlag\":{\"Function\":\"GetTransCardLogPagination\",\"ErrCode\":\"" + OutputFlag + "\",\"ErrMsg\":\"" + OutputMsg + "\"},\"OutputData\":" + OutputStr + "}";

            // The response is logged before it is returned.
            ErrorLog.Write("GetTransCardLogPagination,output:" + sRet);
            return sRet;
        }

        /// <summary>
        /// 实时的入监信息(1.使用机构代码鉴权；2.未下发区域删除门禁机构也能接收推送)
        /// </summary>
        [WebMethod]
        public string GetTransCardRealTimeLog(string AppKey, string TimeStamp, string StartTime, string EndTime,
                                             int PersonnelID, int LineID, int DpuID, int DotID
                                                , int Num, string Language, int AutoID, string ValidCode)
        {

            // Passes Num and AutoID along with the usual time, person and location filters to the
            // business layer, and serializes the rows it returns, each headed by its AutoID. There
            // is no paging, so one array is returned. Authorization steps and error codes match
            // GetTransCardLogPagination.
            ErrorLog.Write("GetTransCardRealTimeLog,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                "，StartTime：" + StartTime + "，EndTime：" + EndTime + "，PersonnelID：" + PersonnelID.ToString() +
                "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() +
                "，Num：" + Num.ToString() + "，Language：" + Language + "，AutoID：" + AutoID.ToString() + "，ValidCode：" + ValidCode);

            // The connection string is set up before the try block, as in the other methods.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string OutputFlag = "0", OutputMsg = string.Empty, UserName = string.Empty, OutputStr = string.Empty;
            // Starts at -1 so that the first parseable AutoID always replaces it. After the loop,
            // it holds the largest AutoID among the rows read.
            int OutputAutoID = -1;
            try
            {
                // The same service switch, with ErrCode -99 on failure.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // The same signature check, with ErrCode -2 on failure.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))//强制登录
                    {
                        DataTable dtMyAccessRight = null;
                        // Blank-AppKey and super-user callers skip the rights check here as well.
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            #region 鉴权
                            // The rights table is loaded for the caller's AppKey.
                            dtMyAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtMyAccessRight != null && dtMyAccessRight.Rows.Count > 0)
                            {
                                string sWhere = string.Empty;
                                // The filter is built from positive IDs only, joined with "and";
                                // with none given, any right suffices.
                                if (LineID > 0) { sWhere = "LineID=" + LineID.ToString(); }
                                if (DpuID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString(); }
                                if (DotID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString(); }

                                // A non-empty filter with no matching rights row yields ErrCode
                                // -3.
                                if (!string.IsNullOrEmpty(sWhere) && dtMyAccessRight.Select(sWhere).Length == 0)
                                {
                                    OutputFlag = "-3";
                                    OutputMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                OutputFlag = "-3";
                                OutputMsg = "message：don't have permission to operate this dot";
                            }
                            #endregion
                        }

                        // Only reached with "0" when the caller passed or was exempt from the
                        // permission check.
                        if (OutputFlag == "0")
                        {
                            // Num and AutoID are forwarded unchanged. An unparsable StartTime or
                            // EndTime throws to the outer catch as ErrCode -100.
                            DataTable dtGetRecord = ServiceFactory.CommQueryBLL.GetTransCardRealTimeLog(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime),
                                                            PersonnelID, LineID, DpuID, DotID, Num, AutoID);

                            // A null or empty result skips the loop and ends at ErrCode -1.
                            if (dtGetRecord != null && dtGetRecord.Rows.Count > 0)
                            {
                                // The array is assembled object by object, each followed by a
                                // comma.
                                OutputStr += "[";
                                for (int i = 0; i < dtGetRecord.Rows.Count; i++)
                                {
                                    // Per-row try: a row that throws is logged and left out, and
                                    // the loop continues with the next row.
                                    try
                                    {
                                        string EVTime = string.Empty, AckTime = string.Empty
                                            , sEndTime = string.Empty, EVName = string.Empty;
                                        try
                                        {
                                            // Timestamps are normalized to "yyyy-MM-dd HH:mm:ss",
                                            // with the raw text used when parsing fails.
                                            EVTime = DateTime.Parse(dtGetRecord.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EVTime = dtGetRecord.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            // A null AckTime comes out as an empty string.
                                            AckTime = DateTime.Parse(dtGetRecord.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = dtGetRecord.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            // A null EndTime comes out as an empty string as well.
                                            sEndTime = DateTime.Parse(dtGetRecord.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            sEndTime = dtGetRecord.Rows[i]["EndTime"].ToString();
                                        }
                                        // Language selects the ENG, CHS or CHT event-name column,
                                        // defaulting to CHS.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG": EVName = dtGetRecord.Rows[i]["EVENGName"].ToString(); break;
                                            case "CHS": EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                            case "CHT": EVName = dtGetRecord.Rows[i]["EVCHTName"].ToString(); break;
                                            default: EVName = dtGetRecord.Rows[i]["EVCHSName"].ToString(); break;
                                        }

                                        // Keeps the highest AutoID seen so far. A non-integer
                                        // value is ignored by the empty catch but still written
                                        // into the object below. For example, rows with AutoIDs
                                        // 15, 18 and 16 take OutputAutoID from -1 to 15, then to
                                        // 18, and leave it at 18.
                                        try { if (int.Parse(dtGetRecord.Rows[i]["AutoID"].ToString()) > OutputAutoID) { OutputAutoID = int.Parse(dtGetRecord.Rows[i]["AutoID"].ToString()); } }
                                        catch { }

                                        // AutoID leads each object, unquoted. The other fields,
                                        // their quoting and the joined Name follow the published
                                        // GetTransCardLogPagination overload.
                                        OutputStr += "{\"AutoID\":" + dtGetRecord.Rows[i]["AutoID"].ToString() + ",\"EVTime\":\"" + EVTime + "\",\"LineID\":" + dtGetRecord.Rows[i]["LineID"].ToString() + ",\"LineName\":\"" + dtGetRecord.Rows[i]["LineName"].ToString()
                                            + "\",\"DPUID\":" + dtGetRecord.Rows[i]["DPUID"].ToString() + ",\"DPUName\":\"" + dtGetRecord.Rows[i]["DPUName"].ToString()
                                            + "\",\"DotID\":" + dtGetRecord.Rows[i]["DotID"].ToString() + ",\"DotName\":\"" + dtGetRecord.Rows[i]["DotName"].ToString()
                                            + "\",\"CardZN\":\"" + dtGetRecord.Rows[i]["CardZN"].ToString() + "\",\"CardID\":\"" + dtGetRecord.Rows[i]["CardID"].ToString()
                                            + "\",\"CardNO\":\"" + dtGetRecord.Rows[i]["CardNO"].ToString() + "\",\"CardHex\":\"" + dtGetRecord.Rows[i]["CardHex"].ToString()
                                            + "\",\"PersonnelID\":" + dtGetRecord.Rows[i]["PersonnelID"].ToString() + ",\"PersonnelCode\":\"" + dtGetRecord.Rows[i]["PersonnelCode"].ToString()
                                            + "\",\"LastName\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + "\",\"PersonnelName\":\"" + dtGetRecord.Rows[i]["PersonnelName"].ToString()
                                            + "\",\"Name\":\"" + dtGetRecord.Rows[i]["LastName"].ToString() + dtGetRecord.Rows[i]["PersonnelName"].ToString() + "\",\"DeptName\":\"" + dtGetRecord.Rows[i]["DeptName"].ToString()
                                            + "\",\"EVCode\":" + dtGetRecord.Rows[i]["EVCode"].ToString() + ",\"EVName\":\"" + EVName + "\",\"AddressName\":\"" + dtGetRecord.Rows[i]["AddressName"].ToString()
                                            + "\",\"HaveCardPhoto\":\"" + dtGetRecord.Rows[i]["HaveCardPhoto"].ToString() + "\",\"Manual\":\"" + dtGetRecord.Rows[i]["Manual"].ToString() + "\",\"EVStatus\":" + dtGetRecord.Rows[i]["EVStatus"].ToString()
                                            + ",\"EVSeverity\":\"" + dtGetRecord.Rows[i]["EVSeverity"].ToString() + "\",\"AckTime\":\"" + AckTime + "\",\"AckOPName\":\"" + dtGetRecord.Rows[i]["AckOPName"].ToString()
                                            + "\",\"EndTime\":\"" + sEndTime + "\",\"EndOPName\":\"" + dtGetRecord.Rows[i]["EndOPName"].ToString() + "\",\"Description\":\"" + dtGetRecord.Rows[i]["Description"].ToString() + "\"},";
                                    }
                                    catch (Exception ex) { ErrorLog.Write("GetTransCardRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                                    + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString()); }
                                }

                                // Cuts the comma after the last object.
                                if (OutputStr.Length > 0)
                                {
                                    OutputStr = OutputStr.Substring(0, OutputStr.Length - 1);
                                }
                                OutputStr += "]";

                                if (OutputStr.Trim().Length > 0)
                                {
                                    OutputFlag = "0";
                                    // The success message accompanies ErrCode 0.
                                    OutputMsg = "success";
                                }
                                else { OutputFlag = "-1"; OutputMsg = "message：no data"; }
                            }
                            else
                            {
                                // A null or empty result gives ErrCode -1 with an empty array.
                                OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                            }
                        }
                        else
                        {
                            // Permission was denied, so the -3 flag and message stay and the data
                            // is an empty array.
                            OutputStr = "[]";
                        }
                    }
                    else
                    {
                        // Invalid signature: ErrCode -2.
                        OutputFlag = "-2"; OutputMsg = "message：invalid validcode"; OutputStr = "[]";
                    }
                }
                else
                {
                    // Web service use is disabled: ErrCode -99.
                    OutputFlag = "-99"; OutputMsg = "message：don't have permission to use the web service"; OutputStr = "[]";
                }
            }
            catch (Exception ex)
            { OutputFlag = "-100"; OutputMsg = "message：exception " + ex.Message; OutputStr = "[]"; }

            // Same envelope layout, with GetTransCardRealTimeLog as the Function name.
            string sRet = "{\"OutputFlag\":{\"Function\":\"GetTransCardRealTimeLog\",\"ErrCode\":\"" + OutputFlag + "\",\"ErrMsg\":\"" + OutputMsg + "\"},\"OutputData\":" + OutputStr + "}";

            // The response is logged before it is returned.
            ErrorLog.Write("GetTransCardRealTimeLog,output:" + sRet);
            return sRet;
        }
        /// <summary>
        /// 查询事件记录列表(1.使用机构代码鉴权；2.未下发区域删除门禁机构也能接收推送)
        /// </summary>
        [WebMethod]
        public string GetTransEventLog(string AppKey, string TimeStamp, string StartTime, string EndTime
                                            , int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Returns event records for a time window and location, without paging, language
            // selection or any card and personnel fields. Authorization follows the card-log
            // methods. The query and the serialization sit after the permission block and are
            // gated by the state of dtGetRecord rather than by nesting.
            ErrorLog.Write("GetTransEventLog,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime +
                            "，EndTime：" + EndTime + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString()
                            + "，DotID：" + DotID.ToString() + "，ValidCode：" + ValidCode);

            // The connection string is set before the try block, as in the other methods.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // The same gating flag and buffers, starting from "0".
            string OutputFlag = "0", OutputMsg = string.Empty, UserName = string.Empty, OutputStr = string.Empty;

            try
            {
                // The same service switch, with ErrCode -99 on failure.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // The same signature check, with ErrCode -2 on failure.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))//强制登录
                    {
                        DataTable dtMyAccessRight = null;
                        // Blank-AppKey and super-user callers skip the rights check.
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            #region 鉴权
                            // The rights table is loaded for the caller's AppKey.
                            dtMyAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtMyAccessRight != null && dtMyAccessRight.Rows.Count > 0)
                            {
                                string sWhere = string.Empty;
                                // Only positive IDs are added to the filter, joined with "and".
                                if (LineID > 0) { sWhere = "LineID=" + LineID.ToString(); }
                                if (DpuID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString(); }
                                if (DotID > 0) { sWhere += string.IsNullOrEmpty(sWhere) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString(); }

                                // A non-empty filter must match a rights row, or the flag becomes
                                // -3.
                                if (!string.IsNullOrEmpty(sWhere) && dtMyAccessRight.Select(sWhere).Length == 0)
                                {
                                    OutputFlag = "-3";
                                    OutputMsg = "message：don't have permission to operate this dot";
                                }
                            }
                            else
                            {
                                OutputFlag = "-3";
                                OutputMsg = "message：don't have permission to operate this dot";
                            }
                            #endregion
                        }

                        // Stays null when permission was denied, which routes control to the final
                        // else that keeps the -3 message.
                        DataTable dtGetRecord = null;
                        if (OutputFlag == "0")
                        {
                            // Unlike the card-log queries, AppKey is not passed here. Only the
                            // time window and the location IDs reach the query, and bad time text
                            // throws to ErrCode -100.
                            dtGetRecord = ServiceFactory.CommQueryBLL.GetTransEventLog(DateTime.Parse(StartTime), DateTime.Parse(EndTime)
                                                                    , LineID, DpuID, DotID);
                        }

                        // Rows are serialized only when the query ran and returned something.
                        if (dtGetRecord != null && dtGetRecord.Rows.Count > 0)
                        {
                            OutputStr += "[";
                            // Each row becomes one object followed by a comma.
                            for (int i = 0; i < dtGetRecord.Rows.Count; i++)
                            {
                                // A row that throws is logged with the time and location filters
                                // and omitted.
                                try
                                {
                                    string EVTime = string.Empty, AckTime = string.Empty
                                        , sEndTime = string.Empty;
                                    try
                                    {
                                        // Timestamps are normalized to "yyyy-MM-dd HH:mm:ss",
                                        // falling back to the raw text.
                                        EVTime = DateTime.Parse(dtGetRecord.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        EVTime = dtGetRecord.Rows[i]["EVTime"].ToString();
                                    }
                                    try
                                    {
                                        // A null AckTime becomes an empty string.
                                        AckTime = DateTime.Parse(dtGetRecord.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        AckTime = dtGetRecord.Rows[i]["AckTime"].ToString();
                                    }
                                    try
                                    {
                                        // A null EndTime becomes an empty string.
                                        sEndTime = DateTime.Parse(dtGetRecord.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        sEndTime = dtGetRecord.Rows[i]["EndTime"].ToString();
                                    }

                                    // EVCode is quoted here while EVStatus and EVSeverity are not.
                                    // EVName always comes from EVCHSName, because this method
                                    // takes no Language.
                                    OutputStr += "{\"EVTime\":\"" + EVTime + "\",\"LineID\":" + dtGetRecord.Rows[i]["LineID"].ToString() + ",\"LineName\":\"" + dtGetRecord.Rows[i]["LineName"].ToString()
                                        + "\",\"DPUID\":" + dtGetRecord.Rows[i]["DPUID"].ToString() + ",\"DPUName\":\"" + dtGetRecord.Rows[i]["DPUName"].ToString()
                                        + "\",\"DotID\":" + dtGetRecord.Rows[i]["DotID"].ToString() + ",\"DotName\":\"" + dtGetRecord.Rows[i]["DotName"].ToString()
                                        + "\",\"EVCode\":\"" + dtGetRecord.Rows[i]["EVCode"].ToString() + "\",\"EVName\":\"" + dtGetRecord.Rows[i]["EVCHSName"].ToString()
                                        + "\",\"AddressName\":\"" + dtGetRecord.Rows[i]["AddressName"].ToString() + "\",\"EVStatus\":" + dtGetRecord.Rows[i]["EVStatus"].ToString()
                                        + ",\"EVSeverity\":" + dtGetRecord.Rows[i]["EVSeverity"].ToString() + ",\"AckTime\":\"" + AckTime + "\",\"AckOPName\":\"" + dtGetRecord.Rows[i]["AckOPName"].ToString()
                                        + "\",\"EndTime\":\"" + sEndTime + "\",\"EndOPName\":\"" + dtGetRecord.Rows[i]["EndOPName"].ToString() + "\",\"Description\":\"" + dtGetRecord.Rows[i]["Description"].ToString() + "\"},";
                                }
                                catch (Exception ex) { ErrorLog.Write("GetTransEventLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                                + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString()); }
                            }

                            // Removes the comma after the final object.
                            if (OutputStr.Length > 0)
                            {
                                OutputStr = OutputStr.Substring(0, OutputStr.Length - 1);
                            }
                            OutputStr += "]";

                            // The array text is complete, so the call reports ErrCode 0 with the
                            // success message.
                            if (OutputStr.Trim().Length > 0)
                            {
                                OutputFlag = "0";
                                OutputMsg = "success";
                            }
                            else { OutputFlag = "-1"; OutputMsg = "message：no data"; }
                        }
                        else if (OutputFlag == "0")
                        {
                            // Reached only when the checks passed and the query returned no rows,
                            // giving ErrCode -1.
                            OutputFlag = "-1"; OutputMsg = "message：no data"; OutputStr = "[]";
                        }
                        else
                        {
                            // Reached after a permission denial: dtGetRecord stayed null, so the
                            // -3 flag and message are kept and the data is an empty array.
                            OutputStr = "[]";
                        }
                    }
                    else
                    {
                        // Invalid signature: ErrCode -2.
                        OutputFlag = "-2"; OutputMsg = "message：invalid validcode"; OutputStr = "[]";
                    }
                }
                else
                {
                    // Web service use is disabled: ErrCode -99.
                    OutputFlag = "-99"; OutputMsg = "message：don't have permission to use the web service"; OutputStr = "[]";
                }
            }
            catch (Exception ex)
            { OutputFlag = "-100"; OutputMsg = "message：exception " + ex.Message; OutputStr = "[]"; }

            // Same envelope layout, with GetTransEventLog as the Function name.
            string sRet = "{\"OutputFlag\":{\"Function\":\"GetTransEventLog\",\"ErrCode\":\"" + OutputFlag + "\",\"ErrMsg\":\"" + OutputMsg + "\"},\"OutputData\":" + OutputStr + "}";

            // The output is logged just as the input was, giving a matching pair of entries for
            // each call.
            ErrorLog.Write("GetTransEventLog,output:" + sRet);
            return sRet;
        }
    }
}
