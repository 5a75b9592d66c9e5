/*
 * Answers web-service requests for access-control history and returns each result as a hand-built
 * XML string: card-swipe logs (paged, or incremental by AutoID) and event logs. Every method runs
 * the same chain. It logs the inputs, loads the ConnectString setting and checks
 * DataCatch.ValidateSuppportWebService, then ValidateMD5. For a caller who is not the super user,
 * it tests the requested LineID/DpuID/DotID against the operator's rights table before querying
 * ServiceFactory.CommQueryBLL. ErrCode starts at "0" and each gate overwrites it. Codes: 0
 * success, -1 no data, -2 bad validation code, -3 no permission, -99 service disabled, -100
 * exception.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Configuration;
using Integration.Business;
using Integration.Business.Model;
using Integration.Business.Facade.Entity;
using System.Data.SqlClient;
using System.Data.OleDb;
using Integration.Interface.Business;


namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS3 的摘要说明
    /// </summary>
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        #region 历史记录分页查询
        /// <summary>
        /// 获取刷卡记录
        /// </summary> 
        /// <returns>返回格式：<Integration><GetTransCardLog><Head><ErrCode></ErrCode><ErrMsg></ErrMsg><TotalPage></TotalPage><CurrentPage></CurrentPage><TotalRecord></TotalRecord></Head><Body></Body></GetTransCardLog></Integration></returns>
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // This overload has no [WebMethod] attribute, so ASP.NET does not publish it as a
            // service operation and it is reachable only as an ordinary .NET method. Its inputs,
            // ValidCode included, are logged before any check, so rejected calls still leave a
            // trace.
            ErrorLog.Write("GetTransCardLogPagination,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp
            + "，StartTime:" + StartTime
            + "，EndTime:" + EndTime
            + "，PersonnelID：" + PersonnelID
            + "，LineID：" + LineID
            + "，DpuID：" + DpuID
            + "，DotID：" + DotID
            + "，Language：" + Language
            + "，PageIdx：" + PageIdx
            + "，NumPerPage：" + NumPerPage + ",ValidCode：" + ValidCode);
            // This runs outside the try block. If the ConnectString app setting is missing, Trim
            // on the null result throws NullReferenceException, which leaves the method instead of
            // becoming ErrCode -100. The connection string is set again on every request, before
            // any business-layer call.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode doubles as the pass flag for the whole pipeline. The permission block below
            // only ever changes it to "-3", and the query runs only if it is still "0" afterwards.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string Returnstring = string.Empty;
            // Both stay 0 in the returned Head unless a non-empty page comes back, so every error
            // reply reports zero pages and zero records.
            int TotalPage = 0;
            int TotalRecord = 0;
            try
            {
                // First gate: when DataCatch.ValidateSuppportWebService returns false, nothing
                // else is checked and the reply carries -99.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // Second gate: ValidateMD5 decides from AppKey, TimeStamp and ValidCode
                    // whether the request is accepted. It also supplies OperatorName through its
                    // out parameter, which the super-user test below depends on. A false result
                    // gives -2.
                    if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                    {
                        DataTable AccessRight = null;

                        // The area check is skipped for an empty or whitespace AppKey and for the
                        // super user, whose name is compared case-insensitively through ToUpper.
                        // If a null AppKey or a null OperatorName reaches this line, it throws and
                        // the reply becomes -100.
                        if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//验证区域管理权限
                        {
                            // The operator's rights come back as table rows and the filter below
                            // is evaluated against them. The table must therefore have every
                            // column the filter names (LineID, DpuID, DotID); otherwise Select
                            // throws and the outer catch returns -100.
                            AccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            // An operator with no rights rows at all is refused with -3, even when
                            // the request names no line, DPU or dot.
                            if (AccessRight != null && AccessRight.Rows.Count > 0)
                            {
                                // The filter is assembled only from IDs greater than zero; zero or
                                // negative means "not specified" and adds no condition. For
                                // example, LineID 2, DpuID 0 and DotID 5 produce "LineID=2 and
                                // DotID=5".
                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                // Each later condition is joined with " and " only when an earlier
                                // one exists, so the expression never starts with a dangling
                                // operator.
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DotID=" + DotID.ToString();
                                    }
                                }
                                // With no positive ID the filter stays empty and the request
                                // passes, so any operator holding at least one rights row may
                                // query every line, DPU and dot.
                                if (!string.IsNullOrEmpty(strFilter))
                                {
                                    // DataTable.Select uses DataColumn expression syntax. The
                                    // request is allowed only when a single rights row matches all
                                    // named IDs together, not when each ID is matched by a
                                    // different row.
                                    if (AccessRight.Select(strFilter).Length == 0)
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        // ErrCode is still "0" here either after a passed rights check or when the
                        // check was skipped for the super user or an empty AppKey.
                        if (ErrCode == "0")
                        {
                            // StartTime and EndTime are parsed with DateTime.Parse under the
                            // server's current culture; a null or unparsable value throws here and
                            // the reply becomes -100. PageIdx and NumPerPage are passed through
                            // unchanged, and paging itself is left to the business layer.
                            InfoFacadePageingUnit page = ServiceFactory.CommQueryBLL.GetTransCardLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID, PageIdx, NumPerPage);
                            // A null page, a null table or zero rows all give -1, and TotalPage
                            // and TotalRecord then stay 0.
                            if (page != null && page.ResultDataTable != null && page.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable RtnDT = page.ResultDataTable;
                                // The totals are copied before rows are formatted. They describe
                                // the business-layer result even if some rows are later dropped by
                                // the per-row catch.
                                TotalPage = page.TotalPage;
                                TotalRecord = page.TotalRecord;
                                if (RtnDT != null && RtnDT.Rows.Count > 0)
                                {
                                    // Each row is formatted inside its own try. A row that throws,
                                    // for example because a named column is absent from the table,
                                    // is logged and left out, and the remaining rows are still
                                    // returned.
                                    for (int i = 0; i < RtnDT.Rows.Count; i++)
                                    {
                                        try
                                        {
                                            string EvTime = string.Empty;
                                            string AckTime = string.Empty;
                                            string strEndTime = string.Empty;
                                            string EventName = string.Empty;

                                            // Time columns are normalized to yyyy-MM-dd HH:mm:ss
                                            // by parsing the column's string form. A DBNull or
                                            // otherwise unparsable value makes DateTime.Parse
                                            // throw, and the catch sends the raw text instead of
                                            // dropping the row.
                                            try
                                            {
                                                EvTime = DateTime.Parse(RtnDT.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                EvTime = RtnDT.Rows[i]["EVTime"].ToString();
                                            }
                                            // AckTime gets its own try, so a missing
                                            // acknowledgement time does not affect EVTime or
                                            // EndTime.
                                            try
                                            {
                                                AckTime = DateTime.Parse(RtnDT.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                AckTime = RtnDT.Rows[i]["AckTime"].ToString();
                                            }
                                            try
                                            {
                                                strEndTime = DateTime.Parse(RtnDT.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                strEndTime = RtnDT.Rows[i]["EndTime"].ToString();
                                            }
                                            // Language picks the event-name column: ENG, CHS or
                                            // CHT after trimming and upper-casing, and any other
                                            // value falls back to the CHS column. Because this
                                            // sits inside the per-row try, a null Language makes
                                            // every row throw, so the reply becomes -1 with one
                                            // log entry per row.
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG":
                                                    EventName = RtnDT.Rows[i]["EVENGName"].ToString();
                                                    break;
                                                case "CHS":
                                                    EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                                case "CHT":
                                                    EventName = RtnDT.Rows[i]["EVCHTName"].ToString();
                                                    break;
                                                default:
                                                    EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                            }
                                            // Rows are appended as <Item> elements in table order.
                                            // Name-like text goes through StringUnit.GetXmlValue;
                                            // the IDs, CardNO, CardHex, LastName, EVCode and the
                                            // status fields are inserted as their plain ToString
                                            // text. Name is LastName followed directly by
                                            // PersonnelName, with no separator, converted as one
                                            // string.
                                            Returnstring = Returnstring + "<Item>"
                                                          + "<EVTime>" + EvTime + "</EVTime>"
                                                          + "<LineID>" + RtnDT.Rows[i]["LineID"].ToString() + "</LineID>"
                                                          + "<LineName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                          + "<DPUID>" + RtnDT.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                          + "<DPUName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                          + "<DotID>" + RtnDT.Rows[i]["DotID"].ToString() + "</DotID>"
                                                          + "<DotName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                          + "<CardZN>" + RtnDT.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                                          + "<CardID>" + RtnDT.Rows[i]["CardID"].ToString() + "</CardID>"
                                                          + "<CardNO>" + RtnDT.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                                          + "<CardHex>" + RtnDT.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                                          + "<PersonnelID>" + RtnDT.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                                          + "<PersonnelCode>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                                          + "<LastName>" + RtnDT.Rows[i]["LastName"].ToString() + "</LastName>"
                                                          + "<PersonnelName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>"
                                                          + "<Name>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LastName"].ToString() + RtnDT.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                          + "<DeptName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                          + "<EVCode>" + RtnDT.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                          + "<EVName>" + StringUnit.GetXmlValue(EventName) + "</EVName>"
                                                          + "<AddressName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                        + "<HaveCardPhoto>" + RtnDT.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>"
                                                        + "<Manual>" + RtnDT.Rows[i]["Manual"].ToString() + "</Manual>"
                                                        + "<EVStatus>" + RtnDT.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                        + "<EVSeverity>" + RtnDT.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                        + "<AckTime>" + AckTime + "</AckTime>"
                                                        + "<AckOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                        + "<EndTime>" + strEndTime + "</EndTime>"
                                                        + "<EndOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                        + "<Description>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["Description"].ToString()) + "</Description>"
                                                        + "</Item>";
                                        }
                                        catch (Exception ex)
                                        {
                                            // Only the exception message and the time and location
                                            // inputs are logged, not PersonnelID or the row index.
                                            // The failing row is simply absent from Body.
                                            ErrorLog.Write("GetTransCardLogPagination,exception:" + ex.Message
                                                + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                + ",LineID " + LineID + ",DpuID " + DpuID + ",DotID " + DotID);
                                        }
                                    }
                                    // Success depends on whether any Item text was produced, not
                                    // on the row count, so a page whose every row failed still
                                    // reports -1.
                                    if (Returnstring.Trim().Length > 0)
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "success";
                                    }
                                    else
                                    {
                                        // Reached when the page had rows but every one of them
                                        // threw while being formatted.
                                        ErrCode = "-1";
                                        ErrMsg = "message：no data";
                                    }
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                // The business layer returned no page, no table, or an empty table
                                // for these filters.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        // ValidateMD5 rejected the AppKey, TimeStamp and ValidCode combination; no
                        // permission check or query is attempted.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // ValidateSuppportWebService returned false, so the request is refused before
                    // the caller is validated.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Any exception from the rights filter, the date parsing or the query lands here.
                // The exception message is copied into ErrMsg, which is written into the XML
                // without going through StringUnit.GetXmlValue.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
            }
           // The envelope is built on every path. Body is empty unless rows were formatted.
           // CurrentPage echoes the PageIdx argument rather than a value from the page object.
           // TotalPage and TotalRecord are 0 unless a page was returned.
           string strReturn= "<Integration><GetTransCardLog><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + TotalRecord + "</TotalRecord></Head><Body>" + Returnstring + "</Body></GetTransCardLog></Integration>";
           // The whole reply, Body included, is logged before it is returned, so log size grows
           // with NumPerPage.
           ErrorLog.Write("GetTransCardLogPagination,output:" + strReturn);
           return strReturn;
        }
        #endregion

        #region 历史记录分页查询
        /// <summary>
        /// 获取刷卡记录
        /// </summary> 
        /// <returns>返回格式：<Integration><GetTransCardLog><Head><ErrCode></ErrCode><ErrMsg></ErrMsg><TotalPage></TotalPage><CurrentPage></CurrentPage><TotalRecord></TotalRecord></Head><Body></Body></GetTransCardLog></Integration></returns>
        [WebMethod]
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, string PersonnelName, string CardNo, int LineID, int DpuID, int DotID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // This is the published overload. It runs the same pipeline as the one above and adds
            // PersonnelName and CardNo as extra filters handed to the business layer. Both are
            // logged with the other inputs before any check.
            ErrorLog.Write("GetTransCardLogPagination,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp
            + "，StartTime:" + StartTime
            + "，EndTime:" + EndTime
            + "，PersonnelID：" + PersonnelID            
            + "，PersonnelName：" + PersonnelName
            + "，CardNo：" + CardNo
            + "，LineID：" + LineID
            + "，DpuID：" + DpuID
            + "，DotID：" + DotID
            + "，Language：" + Language
            + "，PageIdx：" + PageIdx
            + "，NumPerPage：" + NumPerPage + ",ValidCode：" + ValidCode);
            // As in the overload above, this runs outside the try. A missing ConnectString setting
            // escapes the web method instead of producing an Integration reply with -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode has the same pass-flag role: only the rights block changes it before the
            // query, and the query runs only while it equals "0".
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string Returnstring = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;
            try
            {
                if (DataCatch.ValidateSuppportWebService())
                {
                    // Same ValidateMD5 gate; the OperatorName it yields decides whether the super
                    // user bypasses the rights filter below.
                    if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                    {
                        DataTable AccessRight = null;

                        // The rights filter restricts only LineID, DpuID and DotID; PersonnelName
                        // and CardNo are not checked against the operator's rights.
                        if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//验证区域管理权限
                        {
                            AccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (AccessRight != null && AccessRight.Rows.Count > 0)
                            {
                                // The filter is built from positive IDs only. With LineID 0, DpuID
                                // 3 and DotID 0 the expression is just "DpuID=3".
                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DotID=" + DotID.ToString();
                                    }
                                }
                                // When no positive ID is given, the filter is empty, Select is
                                // skipped entirely and the request goes through.
                                if (!string.IsNullOrEmpty(strFilter))
                                {
                                    // Zero matching rows means the requested combination lies
                                    // outside the operator's areas, giving -3 and skipping the
                                    // query.
                                    if (AccessRight.Select(strFilter).Length == 0)
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                // There are no rights rows for this AppKey, so the request is
                                // refused with -3 whichever IDs were requested.
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        if (ErrCode == "0")
                        {
                            // Null PersonnelName or CardNo arguments become empty strings before
                            // the call, so the business layer never receives null for them.
                            // DateTime.Parse on the time arguments still throws on null and yields
                            // -100.
                            InfoFacadePageingUnit page = ServiceFactory.CommQueryBLL.GetTransCardLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, string.IsNullOrEmpty(PersonnelName) ? "" : PersonnelName, string.IsNullOrEmpty(CardNo) ? "" : CardNo, LineID, DpuID, DotID, PageIdx, NumPerPage);
                            // Only a non-null page with at least one row goes on to formatting;
                            // anything else ends as -1.
                            if (page != null && page.ResultDataTable != null && page.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable RtnDT = page.ResultDataTable;
                                // TotalPage and TotalRecord are taken from the page object as they
                                // are; nothing here recomputes them from NumPerPage.
                                TotalPage = page.TotalPage;
                                TotalRecord = page.TotalRecord;
                                if (RtnDT != null && RtnDT.Rows.Count > 0)
                                {
                                    // Each row again has its own try, so one malformed row is
                                    // logged and skipped without failing the page.
                                    for (int i = 0; i < RtnDT.Rows.Count; i++)
                                    {
                                        try
                                        {
                                            string EvTime = string.Empty;
                                            string AckTime = string.Empty;
                                            string strEndTime = string.Empty;
                                            string EventName = string.Empty;

                                            try
                                            {
                                                // EVTime, AckTime and EndTime each get a separate
                                                // try. An unparsable value in one column falls back
                                                // to raw text without affecting the others or
                                                // dropping the row.
                                                EvTime = DateTime.Parse(RtnDT.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                EvTime = RtnDT.Rows[i]["EVTime"].ToString();
                                            }
                                            try
                                            {
                                                AckTime = DateTime.Parse(RtnDT.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                AckTime = RtnDT.Rows[i]["AckTime"].ToString();
                                            }
                                            try
                                            {
                                                strEndTime = DateTime.Parse(RtnDT.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                strEndTime = RtnDT.Rows[i]["EndTime"].ToString();
                                            }
                                            // ENG, CHS and CHT select EVENGName, EVCHSName and
                                            // EVCHTName. The match is case-insensitive after
                                            // trimming, so " eng" also selects English, and
                                            // unknown codes default to EVCHSName.
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG":
                                                    EventName = RtnDT.Rows[i]["EVENGName"].ToString();
                                                    break;
                                                case "CHS":
                                                    EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                                case "CHT":
                                                    EventName = RtnDT.Rows[i]["EVCHTName"].ToString();
                                                    break;
                                                default:
                                                    EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                            }
                                            // The Item layout matches the other card-log methods
                                            // field for field. Name is built from LastName plus
                                            // PersonnelName, while LastName on its own is inserted
                                            // without StringUnit.GetXmlValue.
                                            Returnstring = Returnstring + "<Item>"
                                                          + "<EVTime>" + EvTime + "</EVTime>"
                                                          + "<LineID>" + RtnDT.Rows[i]["LineID"].ToString() + "</LineID>"
                                                          + "<LineName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                          + "<DPUID>" + RtnDT.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                          + "<DPUName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                          + "<DotID>" + RtnDT.Rows[i]["DotID"].ToString() + "</DotID>"
                                                          + "<DotName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                          + "<CardZN>" + RtnDT.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                                          + "<CardID>" + RtnDT.Rows[i]["CardID"].ToString() + "</CardID>"
                                                          + "<CardNO>" + RtnDT.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                                          + "<CardHex>" + RtnDT.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                                          + "<PersonnelID>" + RtnDT.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                                          + "<PersonnelCode>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                                          + "<LastName>" + RtnDT.Rows[i]["LastName"].ToString() + "</LastName>"
                                                          + "<PersonnelName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>"
                                                          + "<Name>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LastName"].ToString() + RtnDT.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                          + "<DeptName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                          + "<EVCode>" + RtnDT.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                          + "<EVName>" + StringUnit.GetXmlValue(EventName) + "</EVName>"
                                                          + "<AddressName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                        + "<HaveCardPhoto>" + RtnDT.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>"
                                                        + "<Manual>" + RtnDT.Rows[i]["Manual"].ToString() + "</Manual>"
                                                        + "<EVStatus>" + RtnDT.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                        + "<EVSeverity>" + RtnDT.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                        + "<AckTime>" + AckTime + "</AckTime>"
                                                        + "<AckOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                        + "<EndTime>" + strEndTime + "</EndTime>"
                                                        + "<EndOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                        + "<Description>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["Description"].ToString()) + "</Description>"
                                                        + "</Item>";
                                        }
                                        catch (Exception ex)
                                        {
                                            // The logged inputs omit PersonnelName, CardNo and
                                            // PersonnelID, so a log line here does not show those
                                            // filters.
                                            ErrorLog.Write("GetTransCardLogPagination,exception:" + ex.Message
                                                + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                                + ",LineID " + LineID + ",DpuID " + DpuID + ",DotID " + DotID);
                                        }
                                    }
                                    // Here -1 means rows existed but every one failed to format;
                                    // the -1 branches further down mean the business layer
                                    // returned nothing.
                                    if (Returnstring.Trim().Length > 0)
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
                                }
                            }
                            else
                            {
                                ErrCode = "-1";
                                // The business layer returned no page or no rows for the given
                                // filters.
                                ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        // The validation code did not match; TotalPage and TotalRecord stay 0 in
                        // the reply.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // The service is disabled for web callers, so no validation or query took
                    // place.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Any thrown exception, including a bad time string or a failing Select filter, is
                // reported with its message as -100.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
            }
            // CurrentPage is the PageIdx argument echoed back, even on error replies. TotalPage
            // and TotalRecord come from the page object and stay 0 when no page was returned.
            string strReturn = "<Integration><GetTransCardLog><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + TotalRecord + "</TotalRecord></Head><Body>" + Returnstring + "</Body></GetTransCardLog></Integration>";
            // Output logging includes the full Body, so every returned record is also written to
            // the log.
            ErrorLog.Write("GetTransCardLogPagination,output:" + strReturn);
            return strReturn;
        }
        #endregion

        #region 刷卡记录
        /// <summary>
        /// 获取刷卡记录
        /// </summary>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <returns>返回格式：<Integration><GetTransCardLog><Head><ErrCode></ErrCode><ErrMsg></ErrMsg><AutoID></AutoID></Head><Body></Body></GetTransCardLog></Integration></returns>
        [WebMethod]
        public string GetTransCardRealTimeLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Returns card-swipe rows without paging. The caller passes a row count Num and an
            // AutoID, both forwarded to the business layer, and the reply's Head carries the
            // largest AutoID among the rows returned instead of paging totals.
            ErrorLog.Write("GetTransCardRealTimeLog,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp
               + "，StartTime：" + StartTime
               + "，EndTime：" + EndTime
               + "，PersonnelID：" + PersonnelID
               + "，LineID：" + LineID
               + "，DpuID：" + DpuID
               + "，DotID：" + DotID
               + "，Num：" + Num
               + "，Language：" + Language
                + "，AutoID：" + AutoID
               + "，ValidCode：" + ValidCode);
            // This runs outside the try as in the other methods, so a missing ConnectString
            // setting escapes the method instead of producing -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string Returnstring = string.Empty;
            // Starts at -1, which the Head carries on every error reply and whenever no returned
            // row had an integer AutoID.
            int iAutoID = -1;
            try
            {
                if (DataCatch.ValidateSuppportWebService())
                {
                    if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                    {
                        DataTable AccessRight = null;

                        // The super user, or a call with an empty AppKey, skips the rights check;
                        // everyone else must have a matching rights row.
                        if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//验证区域管理权限
                        {
                            AccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (AccessRight != null && AccessRight.Rows.Count > 0)
                            {
                                // With all three IDs positive the filter reads, for example,
                                // "LineID=1 and DpuID=4 and DotID=9", and one rights row must
                                // match all three.
                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DotID=" + DotID.ToString();
                                    }
                                }
                                // An empty filter, when no positive ID is given, lets any operator
                                // with rights rows through.
                                if (!string.IsNullOrEmpty(strFilter))
                                {
                                    if (AccessRight.Select(strFilter).Length == 0)
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                // No rights rows for this AppKey: refused with -3 and iAutoID
                                // stays -1.
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        // The query runs only when ErrCode is still "0", either after a passed
                        // rights check or when the check was skipped.
                        if (ErrCode == "0")
                        {
                            // No paging arguments here: Num and AutoID go straight to the business
                            // layer, which decides how many rows come back and which ones. AppKey
                            // and the parsed time range are passed as in the paged query.
                            DataTable RtnDT = ServiceFactory.CommQueryBLL.GetTransCardRealTimeLog(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID, Num, AutoID);
                            // A null or empty table gives -1, and the Head AutoID stays -1.
                            if (RtnDT != null && RtnDT.Rows.Count > 0)
                            {
                                // Each row has its own try, so one bad row is logged and skipped
                                // while the rest are still returned.
                                for (int i = 0; i < RtnDT.Rows.Count; i++)
                                {
                                    try
                                    {
                                        string EvTime = string.Empty;
                                        string AckTime = string.Empty;
                                        string strEndTime = string.Empty;
                                        string EventName = string.Empty;

                                        try
                                        {
                                            // The same time normalization applies: parse and
                                            // reformat to yyyy-MM-dd HH:mm:ss, or fall back to the
                                            // raw column text when parsing fails.
                                            EvTime = DateTime.Parse(RtnDT.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EvTime = RtnDT.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            AckTime = DateTime.Parse(RtnDT.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = RtnDT.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            strEndTime = DateTime.Parse(RtnDT.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            strEndTime = RtnDT.Rows[i]["EndTime"].ToString();
                                        }
                                        // Language chooses the event-name column, defaulting to
                                        // EVCHSName. A null Language throws inside the row try, so
                                        // every row is dropped and the reply becomes -1.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            case "ENG":
                                                EventName = RtnDT.Rows[i]["EVENGName"].ToString();
                                                break;
                                            case "CHS":
                                                EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                break;
                                            case "CHT":
                                                EventName = RtnDT.Rows[i]["EVCHTName"].ToString();
                                                break;
                                            default:
                                                EventName = RtnDT.Rows[i]["EVCHSName"].ToString();
                                                break;
                                        }
                                        // Tracks the largest AutoID in the batch, whatever the row
                                        // order: rows with AutoID 17, 21 and 19 leave iAutoID at
                                        // 21. A value int.Parse rejects, such as DBNull text or a
                                        // number beyond the int range, is ignored by the empty
                                        // catch and the row is still formatted.
                                        try
                                        {
                                            // This runs before the Item is built, so a row that
                                            // later fails to format still counts toward the
                                            // returned AutoID even though it is missing from Body.
                                            if (int.Parse(RtnDT.Rows[i]["AutoID"].ToString()) > iAutoID)
                                            {
                                                iAutoID = int.Parse(RtnDT.Rows[i]["AutoID"].ToString());
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Unlike the paginated methods, this method passes
                                        // LastName through StringUnit.GetXmlValue as well; the
                                        // AutoID itself is not written into the Item.
                                        Returnstring = Returnstring + "<Item>"
                                                      + "<EVTime>" + EvTime + "</EVTime>"
                                                      + "<LineID>" + RtnDT.Rows[i]["LineID"].ToString() + "</LineID>"
                                                      + "<LineName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                      + "<DPUID>" + RtnDT.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                      + "<DPUName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                      + "<DotID>" + RtnDT.Rows[i]["DotID"].ToString() + "</DotID>"
                                                      + "<DotName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                      + "<CardZN>" + RtnDT.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                                      + "<CardID>" + RtnDT.Rows[i]["CardID"].ToString() + "</CardID>"
                                                      + "<CardNO>" + RtnDT.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                                      + "<CardHex>" + RtnDT.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                                      + "<PersonnelID>" + RtnDT.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                                      + "<PersonnelCode>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                                       + "<LastName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LastName"].ToString()) + "</LastName>"
                                                      + "<PersonnelName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>"
                                                      + "<Name>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LastName"].ToString() + RtnDT.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                      + "<DeptName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                      + "<EVCode>" + RtnDT.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                      + "<EVName>" + StringUnit.GetXmlValue(EventName) + "</EVName>"
                                                      + "<AddressName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                    + "<HaveCardPhoto>" + RtnDT.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>"
                                                    + "<Manual>" + RtnDT.Rows[i]["Manual"].ToString() + "</Manual>"
                                                    + "<EVStatus>" + RtnDT.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                    + "<EVSeverity>" + RtnDT.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                    + "<AckTime>" + AckTime + "</AckTime>"
                                                    + "<AckOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                    + "<EndTime>" + strEndTime + "</EndTime>"
                                                    + "<EndOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                    + "<Description>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["Description"].ToString()) + "</Description>"
                                                    + "</Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The failing row's message and the location inputs are
                                        // logged; Num and AutoID are not included.
                                        ErrorLog.Write("GetTransCardRealTimeLog,exception:" + ex.Message
                                            + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                            + ",LineID " + LineID + ",DpuID " + DpuID + ",DotID " + DotID);
                                    }
                                }
                                // Success requires at least one formatted Item. Otherwise the
                                // reply is -1, though iAutoID may already hold a value from rows
                                // that failed later in formatting.
                                if (Returnstring.Trim().Length > 0)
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
                                // The business layer returned a null or empty table for these
                                // filters.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        // The validation code was rejected, so the reply carries -2 and AutoID -1.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // The service is disabled for web callers, so the reply carries -99 and AutoID
                    // -1.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the rights filter, the date parsing or the query end here. Their
                // message goes into ErrMsg as plain text, and iAutoID keeps whatever value it had
                // reached.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
            }
           // The root element is still GetTransCardLog, but Head holds AutoID instead of paging
           // totals, and on early errors iAutoID is -1.
           string strReturn= "<Integration><GetTransCardLog><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><AutoID>" + iAutoID + "</AutoID></Head><Body>" + Returnstring + "</Body></GetTransCardLog></Integration>";
           // The full reply, Body included, is logged before it is returned.
           ErrorLog.Write("GetTransCardRealTimeLog,output:" + strReturn);
           return strReturn;
        }
        #endregion

        #region 历史记录
        /// <summary>
        /// 获取事件记录
        /// </summary>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <returns>返回格式：<Integration><GetTransEventLog><Head><ErrCode></ErrCode><ErrMsg></ErrMsg></Head><Body></Body></GetTransEventLog></Integration></returns>
        [WebMethod]
        public string GetTransEventLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Queries the event log through the same gates and rights filter as the card-log
            // methods. It takes no personnel, language, paging or AutoID arguments, and its reply
            // has no card or person fields.
            ErrorLog.Write("GetTransEventLog,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime + "，LineID：" + LineID + "，DpuID：" + DpuID + "，DotID：" + DotID + "，ValidCode：" + ValidCode);
            // This sits outside the try, like the other methods, so a missing ConnectString
            // setting escapes the method instead of producing -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string Returnstring = string.Empty;
            try
            {
                if (DataCatch.ValidateSuppportWebService())
                {
                    if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                    {
                        DataTable AccessRight = null;

                        // The same bypass applies for the super user and for an empty AppKey;
                        // everyone else is checked against the rights rows.
                        if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//验证区域管理权限
                        {
                            AccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (AccessRight != null && AccessRight.Rows.Count > 0)
                            {
                                // The filter contains only IDs greater than zero. With LineID 3
                                // alone it reads "LineID=3", and with no positive ID it is empty
                                // and the check passes.
                                string strFilter = string.Empty;
                                if (LineID > 0)
                                {
                                    strFilter = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DpuID=" + DpuID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DpuID=" + DpuID.ToString();
                                    }
                                }
                                if (DotID > 0)
                                {
                                    if (string.IsNullOrEmpty(strFilter))
                                    {
                                        strFilter = "DotID=" + DotID.ToString();
                                    }
                                    else
                                    {
                                        strFilter += " and DotID=" + DotID.ToString();
                                    }
                                }
                                if (!string.IsNullOrEmpty(strFilter))
                                {
                                    // The request is allowed only when one rights row matches
                                    // every named ID; no match gives -3.
                                    if (AccessRight.Select(strFilter).Length == 0)
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        // The query runs only while ErrCode is still "0".
                        if (ErrCode == "0")
                        {
                            // AppKey is not passed to GetTransEventLog, so beyond the rights check
                            // above the result is not narrowed by operator. Only the parsed time
                            // range and the three IDs reach the query, and a bad time string
                            // throws to -100.
                            DataTable RtnDT = ServiceFactory.CommQueryBLL.GetTransEventLog(DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID);
                            // A null or empty table gives -1.
                            if (RtnDT != null && RtnDT.Rows.Count > 0)
                            {
                                // Each row is formatted in its own try; a row that throws is
                                // logged and omitted from Body.
                                for (int i = 0; i < RtnDT.Rows.Count; i++)
                                {
                                    try
                                    {
                                        string EvTime = string.Empty;
                                        string AckTime = string.Empty;
                                        string strEndTime = string.Empty;

                                        try
                                        {
                                            // Times are reformatted to yyyy-MM-dd HH:mm:ss when
                                            // parsable; otherwise the raw column text is sent.
                                            EvTime = DateTime.Parse(RtnDT.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            EvTime = RtnDT.Rows[i]["EVTime"].ToString();
                                        }
                                        try
                                        {
                                            AckTime = DateTime.Parse(RtnDT.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            AckTime = RtnDT.Rows[i]["AckTime"].ToString();
                                        }
                                        try
                                        {
                                            strEndTime = DateTime.Parse(RtnDT.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            strEndTime = RtnDT.Rows[i]["EndTime"].ToString();
                                        }
                                        // EVName always comes from EVCHSName because this method
                                        // takes no Language argument. Description is inserted as
                                        // plain text without StringUnit.GetXmlValue, unlike in the
                                        // card-log methods.
                                        Returnstring = Returnstring + "<Item>"
                                                      + "<EVTime>" + EvTime + "</EVTime>"
                                                      + "<LineID>" + RtnDT.Rows[i]["LineID"].ToString() + "</LineID>"
                                                      + "<LineName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                      + "<DPUID>" + RtnDT.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                      + "<DPUName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                      + "<DotID>" + RtnDT.Rows[i]["DotID"].ToString() + "</DotID>"
                                                      + "<DotName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                      + "<EVCode>" + RtnDT.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                      + "<EVName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["EVCHSName"].ToString()) + "</EVName>"
                                                      + "<AddressName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                        + "<EVStatus>" + RtnDT.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                        + "<EVSeverity>" + RtnDT.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                        + "<AckTime>" + AckTime + "</AckTime>"
                                                        + "<AckOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                        + "<EndTime>" + strEndTime + "</EndTime>"
                                                        + "<EndOPName>" + StringUnit.GetXmlValue(RtnDT.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                        + "<Description>" + RtnDT.Rows[i]["Description"].ToString() + "</Description>"
                                                        + "</Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The row's exception message and the location inputs are
                                        // logged and the row is skipped.
                                        ErrorLog.Write("GetTransEventLog,exception:" + ex.Message
                                            + "，input：StartTime " + StartTime + ",EndTime " + EndTime
                                            + ",LineID " + LineID + ",DpuID " + DpuID + ",DotID " + DotID);
                                    }
                                }
                                // Success requires at least one formatted Item; if every row
                                // failed, the reply is -1 even though rows were returned.
                                if (Returnstring.Trim().Length > 0)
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
                                // The business layer returned no rows for this time range and
                                // these IDs.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                    }
                    else
                    {
                        // ValidateMD5 rejected the request; no rights check or query follows.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // The service is disabled for web callers, so the request is refused before
                    // validation.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }

            }
            catch (Exception ex)
            {
                // Any thrown exception becomes -100, with its message copied into ErrMsg as plain
                // text.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
            }
            // Head holds only ErrCode and ErrMsg; this reply has no paging totals and no AutoID.
            string strReturn = "<Integration><GetTransEventLog><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + Returnstring + "</Body></GetTransEventLog></Integration>";
            // The whole reply is logged before being returned, as in the other methods.
            ErrorLog.Write("GetTransEventLog,output:" + strReturn);
            return strReturn;
        }
        #endregion
    }
}
