/*
 * Serves card-swipe history, event history and area lists to web-service clients as hand-built XML
 * strings, plus a login check that records an operator log entry. Each method logs its inputs,
 * sets the business layer's connection string from the "ConnectString" app setting, then checks
 * DataCatch.ValidateSuppportWebService and ValidateMD5 before calling ServiceFactory.CommQueryBLL.
 * Rows from the returned DataTable become Item elements inside an Integration/method/Head/Body
 * envelope whose ErrCode and ErrMsg report the outcome. The two paginated queries also check the
 * caller's access rights against the requested line, DPU and dot.
 */
using System;
using System.Data;
using System.Net;
using System.Configuration;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using Integration.Interface.Business;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取考勤记录
        /// 
        /// 历史考勤
        ///
        /// </summary>
        [WebMethod]
        public string GetTransCardLog2(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, string ValidCode)
        {
            
            #region 2015-06-25 sql server 版本

            // Inputs are logged before any validation, so failed and rejected calls are recorded
            // as well; ValidCode is not part of the log line.
            ErrorLog.Write("GetTransCardLog2,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime + "，PersonnelID：" + PersonnelID.ToString()
                + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString());

            // Must run before any ServiceFactory.CommQueryBLL call so the query uses the
            // configured database; this sits outside the try, so a missing "ConnectString" key
            // makes Trim throw and the exception leaves the method.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ReturnCode values used by this method: "0" success, "-1" no rows, "-2" ValidateMD5
            // rejected the caller, "-99" the web service is not enabled, "-100" an exception
            // reached the outer catch.
            string ReturnCode = "0";
            string ReturnMessage = String.Empty;

            string UserLogicalName = String.Empty;
            // Accumulates one Item element per converted row; it stays empty on every failure
            // path, so the Body element is then empty.
            string CardXmlMesg = String.Empty;

            string resultString = String.Empty;
            
            // Any exception not caught per row ends here as "-100", including a FormatException
            // from DateTime.Parse when StartTime or EndTime can't be parsed.
            try
            {

#region 用户验证

                // The checks run in this order, so a disabled service reports "-99" even if the
                // credentials would also fail.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // ValidateMD5 takes AppKey, TimeStamp and ValidCode and also returns the
                    // caller's logical name through its out parameter.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                    {

#endregion

                        // DateTime.Parse uses the server's current culture, so the accepted
                        // StartTime and EndTime formats depend on it; the ID filters are passed
                        // through unchanged.
                        DataTable historydt = ServiceFactory.CommQueryBLL.GetTransCardLog2(DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID);

                        // A null table and a table with zero rows are treated the same, both
                        // giving "-1" with an empty Body.
                        if (historydt != null && historydt.Rows.Count > 0)
                        {
                            for (int i = 0; i < historydt.Rows.Count; i++)
                            {
                                // Each row has its own try, so a row that throws, for example on a
                                // missing column, is logged and skipped while the remaining rows
                                // are still output; the Item text is built in one expression, so a
                                // failing row adds nothing partial.
                                try
                                {
                                    String evTime = string.Empty;
                                    String ackTime = string.Empty;
                                    String endTime = string.Empty;

                                    #region 转化时间

                                    try
                                    {
                                        // Re-formats to a 24-hour, zero-padded text, so a value
                                        // parsed as 1:05:09 PM is written as 13:05:09; a DBNull
                                        // value gives an empty string, Parse throws, and the
                                        // fallback writes that empty text.
                                        evTime = DateTime.Parse(historydt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        evTime = historydt.Rows[i]["EVTime"].ToString();
                                    }

                                    // Same conversion as EVTime; a DBNull AckTime ends up as an
                                    // empty AckTime element rather than stopping the row.
                                    try
                                    {
                                        ackTime = DateTime.Parse(historydt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        ackTime = historydt.Rows[i]["AckTime"].ToString();
                                    }

                                    // Same conversion again for EndTime, with the same raw-text
                                    // fallback.
                                    try
                                    {
                                        endTime = DateTime.Parse(historydt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        endTime = historydt.Rows[i]["EndTime"].ToString();
                                    }

                                    #endregion

                                    #region 转化照片

                                    // Stays empty when the row has no usable photo, which makes
                                    // the Photo element an empty CDATA section.
                                    string picStr = string.Empty;

                                    byte[] picByte = null;
                                    try
                                    {
                                        // A DBNull CardPhoto makes this cast throw
                                        // InvalidCastException; the empty catch below leaves
                                        // picStr empty and lets the row continue.
                                        picByte = (Byte[])historydt.Rows[i]["CardPhoto"];
                                        // Base64 output length is 4 times the byte count divided
                                        // by 3 rounded up, so a 10-byte photo becomes 16
                                        // characters.
                                        picStr = Convert.ToBase64String(picByte);
                                    }
                                    catch
                                    {

                                    }

                                    #endregion

                                    #region 拼返回字符串

                                    // Name joins LastName and PersonnelName with no separator
                                    // before passing through StringUnit.GetXmlValue; ID and code
                                    // columns are written as their raw ToString text, and the
                                    // photo sits in CDATA because the Base64 alphabet can never
                                    // form the "]]>" terminator.
                                    CardXmlMesg += "<Item>"
                                            + "<AutoID>" + historydt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                            + "<EVTime>" + evTime + "</EVTime>"
                                            + "<LineID>" + historydt.Rows[i]["LineID"].ToString() + "</LineID>"
                                            + "<LineName>" + StringUnit.GetXmlValue(historydt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                            + "<DPUID>" + historydt.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                            + "<DPUName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                            + "<DotID>" + historydt.Rows[i]["DotID"].ToString() + "</DotID>"
                                            + "<DotName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                            + "<CardZN>" + historydt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                            + "<CardID>" + historydt.Rows[i]["CardID"].ToString() + "</CardID>"
                                            + "<CardNO>" + historydt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                            + "<CardHex>" + historydt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                            + "<PersonnelID>" + historydt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                            + "<PersonnelCode>" + historydt.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode>"
                                            +"<LastName>"+ StringUnit.GetXmlValue(historydt.Rows[i]["LastName"].ToString()) +"</LastName>"
                                                + "<PersonnelName>" + StringUnit.GetXmlValue(historydt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>"
                                                + "<Name>" + StringUnit.GetXmlValue(historydt.Rows[i]["LastName"].ToString() + historydt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                + "<DeptName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                + "<EVCode>" + historydt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                + "<EVName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EVCHSName"].ToString()) + "</EVName>"
                                                + "<AddressName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                + "<HaveCardPhoto>" + historydt.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>"
                                                + "<Manual>" + historydt.Rows[i]["Manual"].ToString() + "</Manual>"
                                                + "<EVStatus>" + historydt.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                + "<EVSeverity>" + historydt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                + "<AckTime>" + ackTime + "</AckTime>"
                                                + "<AckOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                + "<EndTime>" + endTime + "</EndTime>"
                                                + "<EndOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                + "<Description>" + historydt.Rows[i]["Description"].ToString() + "</Description>"
                                                + "<Photo>" + string.Format("<![CDATA[{0}]]>", picStr) +"</Photo>"
                                            + "</Item>";
                                    #endregion
                                }
                                catch (Exception err)
                                {
                                    // The log carries the exception text and the query inputs
                                    // rather than the failing row's values, so it identifies the
                                    // request, not the row.
                                    ErrorLog.Write("GetTransCardLog2,exception:" + err.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID "
                                        + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                 }
                            }//end for

                            // Rows can exist while every row failed conversion; this check then
                            // reports "-1" instead of success with an empty Body.
                            if (CardXmlMesg.Trim().Length > 0)
                            {
                                ReturnCode = "0";
                                ReturnMessage = "success";
                            }
                            else
                            {
                                ReturnCode = "-1";
                                ReturnMessage = "message：no data";
                            }

                            
                        }
                        else
                        {
                            // Reached when the query returned null or no rows.
                            ReturnCode = "-1";
                            ReturnMessage = "message：no data";
                            
                        }

                        
#region 用户验证
                    }
                    else
                    {
                        // ValidateMD5 rejected the AppKey, TimeStamp and ValidCode combination.
                        ReturnCode = "-2";
                        ReturnMessage = "message：invalid validcode";
                    }
                }
                else
                {
                    // DataCatch.ValidateSuppportWebService returned false, so no credentials were
                    // checked and no query ran.
                    ReturnCode = "-99";
                    ReturnMessage = "message：don't have permission to use the web service";
                }
#endregion
            }
            catch (Exception err)
            {
                // The exception message goes straight into ErrMsg, which the envelope below
                // inserts without passing it through StringUnit.GetXmlValue.
                ReturnCode = "-100";
                ReturnMessage = "message：exception " + err.Message;
            }


            // The envelope is built on every path, so callers always get Head with ErrCode and
            // ErrMsg and a Body that is empty unless rows were converted.
            resultString = "<Integration>"
                + "<GetTransCardLog2>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + CardXmlMesg +  "</Body>"
                + "</GetTransCardLog2>"
                + "</Integration>";

            return resultString;

#endregion
        }

        /// <summary>
        /// Returns event history for a time range filtered by line, DPU and dot, following the same
        /// validate, query, convert and wrap steps as GetTransCardLog2 but without card, personnel
        /// or photo fields, and logging the full output before returning.
        /// </summary>
        [WebMethod]
        public string GetTransEventLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID, string ValidCode)
        {
            #region 2015-06-25                   //sql server 版本

            // Inputs are logged first so rejected calls still leave a trace; ValidCode is left
            // out.
            ErrorLog.Write("GetTransEventLog,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime + "，LineID：" + LineID.ToString()
                + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString());

            // Has to precede the CommQueryBLL call below; a missing app setting throws here,
            // outside the try.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ReturnCode = "0";
            string ReturnMessage = String.Empty;
            string UserLogicalName = String.Empty;
            // Collects the Item elements; it remains empty whenever the outcome is not success.
            string EvXmlMesg = String.Empty;
            string resultString = String.Empty;//写日志的记录

            // Parse failures of StartTime or EndTime and other uncaught errors become "-100"
            // through this try.
            try
            {

                #region 用户验证

                // Service enablement is checked before the credentials, so "-99" takes precedence
                // over "-2".
                if (DataCatch.ValidateSuppportWebService())
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                    {

                        #endregion

                        // Unlike the card query, no personnel filter is passed; the times are
                        // parsed with the current culture.
                        DataTable historydt = ServiceFactory.CommQueryBLL.GetTransEventLog(DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID);

                        if (historydt != null && historydt.Rows.Count > 0)
                        {
                            for (int i = 0; i < historydt.Rows.Count; i++)
                            {
                                // A row that throws is logged and skipped, and the loop moves on
                                // to the next row.
                                try
                                {
                                    #region 转化时间
                                    String evTime = string.Empty;
                                    String ackTime = string.Empty;
                                    String endTime = string.Empty;

                                    try
                                    {
                                        // Produces a 24-hour zero-padded text; if the column is
                                        // DBNull or unparsable, the raw column text is used
                                        // instead.
                                        evTime = DateTime.Parse(historydt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        evTime = historydt.Rows[i]["EVTime"].ToString();
                                    }

                                    try
                                    {
                                        ackTime = DateTime.Parse(historydt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        ackTime = historydt.Rows[i]["AckTime"].ToString();
                                    }

                                    try
                                    {
                                        endTime = DateTime.Parse(historydt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        endTime = historydt.Rows[i]["EndTime"].ToString();
                                    }

                                    #endregion

                                    #region 拼返回字符串
                                    // Text fields pass through StringUnit.GetXmlValue, while IDs,
                                    // codes, status, severity and Description are inserted as
                                    // their raw ToString text.
                                    EvXmlMesg = EvXmlMesg
                                                + "<Item>"
                                                + "<AutoID>" + historydt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                                + "<EVTime>" + evTime + "</EVTime>"
                                                + "<LineID>" + historydt.Rows[i]["LineID"].ToString() + "</LineID>"
                                                + "<LineName>" + StringUnit.GetXmlValue(historydt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                + "<DPUID>" + historydt.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                + "<DPUName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                + "<DotID>" + historydt.Rows[i]["DotID"].ToString() + "</DotID>"
                                                + "<DotName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                + "<EVCode>" + historydt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                + "<EVName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EVCHSName"].ToString()) + "</EVName>"
                                                + "<AddressName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                + "<EVStatus>" + historydt.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                + "<EVSeverity>" + historydt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                + "<AckTime>" + ackTime + "</AckTime>"
                                                + "<AckOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                + "<EndTime>" + endTime + "</EndTime>"
                                                + "<EndOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                + "<Description>" + historydt.Rows[i]["Description"].ToString() + "</Description>"
                                                + "</Item>";
                                    #endregion

                                }
                                catch (Exception err)
                                {
                                    // Records the exception together with the request filters; the
                                    // row itself is not logged.
                                    ErrorLog.Write("GetTransEventLog,exception:" + err.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID "
                                        + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());

                                }
                            }//end for

                            // Distinguishes "all rows failed" from success: an empty EvXmlMesg
                            // after the loop reports "-1".
                            if (EvXmlMesg.Trim().Length > 0)
                            {
                                ReturnCode = "0";
                                ReturnMessage = "success";
                            }
                            else
                            {
                                ReturnCode = "-1";
                                ReturnMessage = "message：no data";
                            }
                        }
                        else
                        {
                            // The query gave null or zero rows.
                            ReturnCode = "-1";
                            ReturnMessage = "message：no data";
                        }
                        #region 用户验证
                    }
                    else
                    {
                        ReturnCode = "-2";
                        ReturnMessage = "message：invalid validcode";
                    }
                }
                else
                {
                    ReturnCode = "-99";
                    ReturnMessage = "message：don't have permission to use the web service";
                }
                #endregion

            }
            catch (Exception err)
            {
                ReturnCode = "-100";
                ReturnMessage = "message：exception " + err.Message;
            }


            // Built on every path; the root child is GetTransEventLog, which clients use to find
            // Head and Body.
            resultString = "<Integration>"
                + "<GetTransEventLog>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + EvXmlMesg +  "</Body>"
                + "</GetTransEventLog>"
                + "</Integration>";
            // The whole XML response, including every Item, is written to the log on each call, so
            // large result sets produce large log entries.
            ErrorLog.Write("GetTransEventLog,output:" + resultString);

            return resultString;

            #endregion
        }
        /// <summary>
        /// Checks the caller's credentials and, on success, records a "User Login" operator log
        /// entry; it has no try block, so exceptions from the configuration read, validation or log
        /// write leave the method.
        /// </summary>
        [WebMethod]
        public string UserLogin(string AppKey, string TimeStamp, string ValidCode)
        {

            // The validation code is excluded from the logged inputs.
            ErrorLog.Write("UserLogin,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp);

            // Set before WriteOperatorLog below, which goes through the business layer.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ReturnCode = "0";
            string ReturnMessage = String.Empty;
            string UserLogicalName = String.Empty;
             string resultString = String.Empty;//写日志的记录

            // Same gate order as the query methods: service enablement first, then ValidateMD5.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                {
                    // Only the credentials are checked here; no access rights are consulted.
                    ReturnCode = "0";
                    ReturnMessage = "Login Success";

                    // The host name is the web server's own machine name from Dns.GetHostName, not
                    // the client's, and the three zeros fill the numeric arguments that the query
                    // methods use for line, DPU and dot.
                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "User Login", 0, 0, 0, System.Net.Dns.GetHostName());
                }
                else
                {
                    // Login failure uses "-1" here, whereas the query methods use "-2" for
                    // rejected credentials.
                    ReturnCode = "-1";
                    ReturnMessage = "message：login failure";
                }
            }
            else
            {
                ReturnCode = "-99";
                ReturnMessage = "message：don't have permission to use the web service";
            }

             // The login response has a Head but no Body element.
             resultString = "<Integration>"
                + "<UserLogin>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + "</Head>"
                + "</UserLogin>"
                + "</Integration>";

            // The response is logged before returning, as in the other methods.
            ErrorLog.Write("UserLogin,output:" + resultString);

            return resultString;
        }

        
        /// <summary>
        /// 获取持卡记录，分页
        /// 
        /// 当登录账户为管理员的时候返回所有Log
        /// 
        /// 当账户为User的时候，通过判断authority table的值决定返回值
        /// 
        /// </summary>
        [WebMethod]
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID,
            string Language, int PageIdx, int NumPerPage, string ValidCode)

        {
            #region 2014-09-19 sql server 版本

            // Logs every input except ValidCode before any checks, including the paging arguments
            // and Language.
            ErrorLog.Write("GetTransCardLogPagination,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，PersonnelID：" + PersonnelID.ToString()
                + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Language：" + Language + "，PageIdx：" + PageIdx.ToString() 
                + "，NumPerPage：" + NumPerPage.ToString());

            // Must come before GetOperatorsAccessRight and the paged query; runs outside the try.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // "0" here also marks "no error so far"; the access check below may change it to "-3",
            // and the later ReturnCode == "0" test depends on that starting value.
            string ReturnCode = "0";
            string ReturnMessage = String.Empty;
      
            string UserLogicalName = String.Empty;
            // Holds the TotalPage, CurrentPage and TotalRecord elements added to Head after the
            // outcome is known.
            string CardMesgXmlHeadTotalPage = String.Empty;
            string CardMesgXmlBodyItem = String.Empty;
            // TotalPage and TotalRecord stay 0 unless the paged query returns rows.
            int TotalPage = 0;
            int TotalRecord = 0;
            string resultString = String.Empty;//写日志的记录

            // Date parsing errors, DataTable.Select errors and other uncaught exceptions become
            // "-100" here.
            try
            {

                #region 用户验

                // Service enablement is checked first, then ValidateMD5, which also supplies
                // UserLogicalName for the access check.
                if (DataCatch.ValidateSuppportWebService())
                {
                    //用户验证
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                    {
                        #endregion


                        #region 检查用户权限
                        //获取当前用户权限
                        DataTable dtAccessRight = null;
                        // Only used to test whether any access-right row matches the requested
                        // filters.
                        DataRow[] dra = null;

                        // The access check is skipped when AppKey is blank or when the logical
                        // name equals BusinessConfigObject.SuperUserName ignoring case, since both
                        // sides are upper-cased; "abc" and "ABC" compare equal, so that caller
                        // sees all records.
                        if (AppKey.Trim().Length > 0 && UserLogicalName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // Loads the operator's access-right rows by AppKey; those rows decide
                            // whether the requested line, DPU or dot may be queried.
                            dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);

                            // A non-super caller with no access-right rows at all is refused with
                            // "-3".
                            if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                            {
                                // Builds a DataTable.Select filter from the positive IDs only;
                                // LineID 3, DpuID 0 and DotID 7 give "LineID=3 and DotID=7".
                                string selectStr = string.Empty;
                                if (LineID > 0)
                                {
                                    selectStr = "LineID=" + LineID.ToString();
                                }

                                if (DpuID > 0)
                                {
                                    // The ternary adds " and " only when an earlier condition
                                    // already exists, so the filter never starts with a dangling
                                    // conjunction.
                                    selectStr += string.IsNullOrEmpty(selectStr) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                }

                                if (DotID > 0)
                                {
                                    selectStr += string.IsNullOrEmpty(selectStr) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                                }

                                // When every ID is zero or negative, no filter is built and any
                                // caller holding at least one access-right row passes.
                                if (!string.IsNullOrEmpty(selectStr))
                                {
                                    // DataTable.Select needs LineID, DpuID and DotID columns in
                                    // the rights table; an unknown column throws an
                                    // EvaluateException that ends in the outer catch as "-100".
                                    dra = dtAccessRight.Select(selectStr);
                                    // One matching rights row is enough to allow the query.
                                    if (dra.Length == 0)
                                    {
                                        ReturnCode = "-3";
                                        ReturnMessage = "message：don't have permission to operate this dot";
                                    }
                                }


                            }
                            else
                            {
                                // The rights table was null or had no rows for this AppKey.
                                ReturnCode = "-3";
                                ReturnMessage = "message：don't have permission to operate this dot";
                            }
                        }

                        #endregion

                        // At this point only the access check can have changed ReturnCode, so this
                        // skips the query exactly when "-3" was set.
                        if (ReturnCode == "0")
                        {
                            // PageIdx and NumPerPage are passed on without range checks; the
                            // returned unit carries the page's rows together with TotalPage and
                            // TotalRecord.
                            InfoFacadePageingUnit pageUnit = ServiceFactory.CommQueryBLL.GetTransCardLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID, PageIdx, NumPerPage);
                            #region 下面是拼返回的XML字符串

                            // Guards a null unit, a null table and an empty page alike, all
                            // reported as "-1".
                            if (pageUnit != null && pageUnit.ResultDataTable != null && pageUnit.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable historydt = pageUnit.ResultDataTable;

                                // Totals are copied only when the page has rows, so an empty page
                                // reports 0 for both even if the query knew other values.
                                TotalPage = pageUnit.TotalPage;
                                TotalRecord = pageUnit.TotalRecord;


                                if (historydt != null && historydt.Rows.Count > 0)
                                {

                                    for (int i = 0; i < historydt.Rows.Count; i++)
                                    {
                                        // Each row's conversion, including the Language switch, is
                                        // inside this try, so a failure skips only that row.
                                        try
                                        {
                                            #region 转化时间
                                            String evTime = string.Empty;
                                            String ackTime = string.Empty;
                                            String endTime = string.Empty;
                                            String evName = string.Empty;

                                            try
                                            {
                                                // Formats with a 24-hour zero-padded pattern,
                                                // falling back to the raw column text when the value
                                                // is DBNull or can't be parsed.
                                                evTime = DateTime.Parse(historydt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                evTime = historydt.Rows[i]["EVTime"].ToString();
                                            }

                                            try
                                            {
                                                ackTime = DateTime.Parse(historydt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                ackTime = historydt.Rows[i]["AckTime"].ToString();
                                            }

                                            try
                                            {
                                                endTime = DateTime.Parse(historydt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                endTime = historydt.Rows[i]["EndTime"].ToString();
                                            }

                                            // Language is trimmed and upper-cased, so " eng "
                                            // selects the English name; a null Language throws
                                            // inside the per-row try, every row is then skipped
                                            // and the call reports "-1".
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG":
                                                    evName = historydt.Rows[i]["EVENGName"].ToString();
                                                    break;
                                                case "CHS":
                                                    evName = historydt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                                case "CHT":
                                                    evName = historydt.Rows[i]["EVCHTName"].ToString();
                                                    break;
                                                // Any other language code falls back to the
                                                // EVCHSName column, the same column CHS uses.
                                                default:
                                                    evName = historydt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                            }

                                            #endregion
                                            // Unlike GetTransCardLog2 there is no Photo element
                                            // here; PersonnelCode and Description pass through
                                            // StringUnit.GetXmlValue, while LastName is written
                                            // raw.
                                            CardMesgXmlBodyItem = CardMesgXmlBodyItem
                                                    + "<Item>"
                                                    + "<AutoID>" + historydt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                                    + "<EVTime>" + evTime + "</EVTime>"
                                                    + "<LineID>" + historydt.Rows[i]["LineID"].ToString() + "</LineID>"
                                                    + "<LineName>" + StringUnit.GetXmlValue(historydt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                    + "<DPUID>" + historydt.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                    + "<DPUName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                    + "<DotID>" + historydt.Rows[i]["DotID"].ToString() + "</DotID>"
                                                    + "<DotName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                    + "<CardZN>" + historydt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                                    + "<CardID>" + historydt.Rows[i]["CardID"].ToString() + "</CardID>"
                                                    + "<CardNO>" + historydt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                                    + "<CardHex>" + historydt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                                    + "<PersonnelID>" + historydt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                                    + "<PersonnelCode>" + StringUnit.GetXmlValue(historydt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                                    + "<LastName>" + historydt.Rows[i]["LastName"].ToString() + "</LastName>"
                                                    + "<PersonnelName>" + StringUnit.GetXmlValue(historydt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>"
                                                    + "<Name>" + StringUnit.GetXmlValue(historydt.Rows[i]["LastName"].ToString() + historydt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                    + "<DeptName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                    + "<EVCode>" + historydt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                    + "<EVName>" + StringUnit.GetXmlValue(evName) + "</EVName>"
                                                    + "<AddressName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                    + "<HaveCardPhoto>" + historydt.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>"
                                                    + "<Manual>" + historydt.Rows[i]["Manual"].ToString() + "</Manual>"
                                                    + "<EVStatus>" + historydt.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                    + "<EVSeverity>" + historydt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                    + "<AckTime>" + ackTime + "</AckTime>"
                                                    + "<AckOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                    + "<EndTime>" + endTime + "</EndTime>"
                                                    + "<EndOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                    + "<Description>" + StringUnit.GetXmlValue(historydt.Rows[i]["Description"].ToString()) + "</Description>"
                                                    + "</Item>";
                                        }
                                        catch (Exception err)
                                        {
                                            // The exception and the request filters are logged,
                                            // and the loop continues with the next row.
                                            ErrorLog.Write("GetTransCardLogPagination,exception:" + err.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID "
                                                + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());

                                            
                                        }
                                    }//end for

                                    // An empty body after the loop means every row on the page
                                    // failed conversion, which reports "-1".
                                    if (CardMesgXmlBodyItem.Trim().Length > 0)
                                    {
                                        ReturnCode = "0";
                                        ReturnMessage = "success";
                                    }
                                    else
                                    {
                                        ReturnCode = "-1";
                                        ReturnMessage = "message：no data";
                                    }
                                }
                                else
                                {
                                    ReturnCode = "-1";
                                    ReturnMessage = "message：no data";
                                }


                            }
                            else
                            {
                                // Reached when the paged query returned nothing usable.
                                ReturnCode = "-1";
                                ReturnMessage = "message：no data";
                            }
                            #endregion
                        }
#region 用户验证
                    }
                    else
                    {
                        ReturnCode = "-2";
                        ReturnMessage = "message：invalid validcode";
                    }
                }
                else
                {
                    // The web service is not enabled, so neither the credentials nor the rights
                    // were checked.
                    ReturnCode = "-99";
                    ReturnMessage = "message：don't have permission to use the web service";
                }
#endregion

            }
            catch (Exception err)
            {
                // ErrMsg carries the exception text, inserted without passing it through
                // StringUnit.GetXmlValue.
                ReturnCode = "-100";
                ReturnMessage = "message：exception " + err.Message;
            }

            // Added on every path, so an error response still carries TotalPage and TotalRecord as
            // 0 and CurrentPage echoing the PageIdx that was sent.
            CardMesgXmlHeadTotalPage = "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" 
                + "<CurrentPage>" + PageIdx.ToString() +"</CurrentPage>"
                + "<TotalRecord>" + TotalRecord.ToString()+ "</TotalRecord>";

            // The root child element is GetTransCardLog, not the method name; clients locate Head
            // and Body under that name.
            resultString = "<Integration>"
                + "<GetTransCardLog>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + CardMesgXmlHeadTotalPage
                + "</Head>"
                + "<Body>" + CardMesgXmlBodyItem + "</Body>"
                + "</GetTransCardLog>"
                + "</Integration>";
            // The full paged response is logged before it is returned.
            ErrorLog.Write("GetTransCardLogPagination,output:" + resultString);
            return resultString;

            #endregion
        }

        /// <summary>
        /// 获取多重异常记录，分页
        /// </summary>
        [WebMethod]
        public string GetTransEventLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int LineID, int DpuID, int DotID,
            string Language, int PageIdx, int NumPerPage, string ValidCode)
        {


            #region 2014-09-19 sql server 版本

            // Logs the inputs except ValidCode; Language is not included in this log line.
            ErrorLog.Write("GetTransEventLogPagination,input,AppKey:" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime:"
                + StartTime + ",EndTime:" + EndTime + "，LineID:" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString()  
                + "，PageIdx:" + PageIdx.ToString() + "，NumPerPage:" + NumPerPage.ToString());

            // Runs before the access-right lookup and the paged query so both use the configured
            // database.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ReturnCode = "0";
            string ReturnMessage = String.Empty;
            string resultString = String.Empty;
            string UserLogicalName = String.Empty;
            // Filled after the outcome is known with the paging elements that go into Head.
            string EvMesgXmlHeadTotalPage = String.Empty;
            string EvMesgXmlBodyItem = String.Empty;

            // Left at 0 on every path where the paged query yields no rows.
            int TotalPage = 0;
            int TotalRecord = 0;

            // Exceptions from date parsing, DataTable.Select or the business layer become "-100".
            try
            {

                #region 用户验证

                // Gate order matches the other methods: "-99" for a disabled service before
                // credentials are checked.
                if (DataCatch.ValidateSuppportWebService())
                {
                    //用户验证
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                    {

                        #endregion

                        #region 检查用户权限
                        //获取当前用户权限
                        DataTable dtAccessRight = null;
                        DataRow[] dra = null;

                        // Blank AppKey or the super user name, compared ignoring case, bypasses
                        // the rights check.
                        if (AppKey.Trim().Length > 0 && UserLogicalName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);

                            // No rights rows for a non-super caller means "-3".
                            if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                            {

                                // Same filter construction as the card pagination: only positive
                                // IDs are combined with " and ", so LineID 0, DpuID 5 and DotID 0
                                // give "DpuID=5".
                                string selectStr = string.Empty;
                                if (LineID > 0)
                                {
                                    selectStr = "LineID=" + LineID.ToString();
                                }

                                if (DpuID > 0)
                                {
                                    selectStr += string.IsNullOrEmpty(selectStr) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                }

                                if (DotID > 0)
                                {
                                    selectStr += string.IsNullOrEmpty(selectStr) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                                }

                                // An empty filter, meaning no positive IDs were requested, skips
                                // the match and lets the query run.
                                if (!string.IsNullOrEmpty(selectStr))
                                {
                                    dra = dtAccessRight.Select(selectStr);
                                    if (dra.Length == 0)
                                    {
                                        ReturnCode = "-3";
                                        ReturnMessage = "message：don't have permission to operate this dot";
                                    }
                                }

                            }
                            else
                            {
                                // The rights lookup returned null or no rows.
                                ReturnCode = "-3";
                                ReturnMessage = "message：don't have permission to operate this dot";
                            }
                        }


                        #endregion

                        // "-3" from the rights check is the only value that can stop the query
                        // here.
                        if (ReturnCode == "0")
                        {
                            // No personnel filter applies to events; paging arguments are passed
                            // on as received.
                            InfoFacadePageingUnit pageUnit = ServiceFactory.CommQueryBLL.GetTransEventLogPagination(AppKey, DateTime.Parse(StartTime), DateTime.Parse(EndTime), LineID, DpuID, DotID, PageIdx, NumPerPage);
                            #region 下面是拼返回的XML字符串

                            // Null unit, null table and empty page all lead to "-1" with 0 totals.
                            if (pageUnit != null && pageUnit.ResultDataTable != null && pageUnit.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable historydt = pageUnit.ResultDataTable;

                                TotalPage = pageUnit.TotalPage;
                                TotalRecord = pageUnit.TotalRecord;

                                if (historydt != null && historydt.Rows.Count > 0)
                                {

                                    for (int i = 0; i < historydt.Rows.Count; i++)
                                    {
                                        // The per-row try covers time conversion, the Language
                                        // switch and the Item text, so one bad row doesn't drop
                                        // the page.
                                        try
                                        {

                                            #region 转化时间
                                            String evTime = string.Empty;
                                            String ackTime = string.Empty;
                                            String endTime = string.Empty;
                                            String evName = string.Empty;

                                            try
                                            {
                                                // Uses a 24-hour zero-padded pattern; DBNull or
                                                // unparsable values keep their raw text, which is
                                                // empty for DBNull.
                                                evTime = DateTime.Parse(historydt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                evTime = historydt.Rows[i]["EVTime"].ToString();
                                            }

                                            try
                                            {
                                                ackTime = DateTime.Parse(historydt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                ackTime = historydt.Rows[i]["AckTime"].ToString();
                                            }

                                            try
                                            {
                                                endTime = DateTime.Parse(historydt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            catch
                                            {
                                                endTime = historydt.Rows[i]["EndTime"].ToString();
                                            }

                                            // Trimmed, upper-cased Language picks the event-name
                                            // column; unknown codes use EVCHSName, and a null
                                            // Language makes every row fail and the call report
                                            // "-1".
                                            switch (Language.Trim().ToUpper())
                                            {
                                                case "ENG":
                                                    evName = historydt.Rows[i]["EVENGName"].ToString();
                                                    break;
                                                case "CHS":
                                                    evName = historydt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                                case "CHT":
                                                    evName = historydt.Rows[i]["EVCHTName"].ToString();
                                                    break;
                                                default:
                                                    evName = historydt.Rows[i]["EVCHSName"].ToString();
                                                    break;
                                            }

                                            #endregion

                                            // Built in one expression, so a row that throws
                                            // contributes nothing; text fields, including
                                            // Description, pass through StringUnit.GetXmlValue.
                                            EvMesgXmlBodyItem = EvMesgXmlBodyItem
                                                                + "<Item>"
                                                                + "<AutoID>" + historydt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                                                + "<EVTime>" + evTime + "</EVTime>"
                                                                + "<LineID>" + historydt.Rows[i]["LineID"].ToString() + "</LineID>"
                                                                + "<LineName>" + StringUnit.GetXmlValue(historydt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                                                + "<DPUID>" + historydt.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                                                + "<DPUName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                                                + "<DotID>" + historydt.Rows[i]["DotID"].ToString() + "</DotID>"
                                                                + "<DotName>" + StringUnit.GetXmlValue(historydt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                                                + "<EVCode>" + historydt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                                                + "<EVName>" + StringUnit.GetXmlValue(evName) + "</EVName>"
                                                                + "<AddressName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                                                + "<EVStatus>" + historydt.Rows[i]["EVStatus"].ToString() + "</EVStatus>"
                                                                + "<EVSeverity>" + historydt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>"
                                                                + "<AckTime>" + ackTime + "</AckTime>"
                                                                + "<AckOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AckOPName"].ToString()) + "</AckOPName>"
                                                                + "<EndTime>" + endTime + "</EndTime>"
                                                                + "<EndOPName>" + StringUnit.GetXmlValue(historydt.Rows[i]["EndOPName"].ToString()) + "</EndOPName>"
                                                                + "<Description>" + StringUnit.GetXmlValue(historydt.Rows[i]["Description"].ToString()) + "</Description>"
                                                                + "</Item>";
                                        }
                                        catch (Exception err)
                                        {
                                            // Logs the exception with the request filters and
                                            // moves on to the next row.
                                            ErrorLog.Write("GetTransEventLogPagination,exception:" + err.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID "
                                                + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());

                                        }
                                    }//end for

                                    // Rows were returned but none converted, reported as "-1".
                                    if (EvMesgXmlBodyItem.Trim().Length > 0)
                                    {
                                        ReturnCode = "0";
                                        ReturnMessage = "success";
                                    }
                                    else
                                    {
                                        ReturnCode = "-1";
                                        ReturnMessage = "message：no data";
                                    }
                                }
                                else
                                {
                                    ReturnCode = "-1";
                                    ReturnMessage = "message：no data";
                                }
                            }
                            else
                            {
                                ReturnCode = "-1";
                                ReturnMessage = "message：no data";
                            }
                            #endregion
                        }

                        #region 用户验证

                    }
                    else
                    {
                        ReturnCode = "-2";
                        ReturnMessage = "message：invalid validcode";
                    }
                }
                else
                {
                    ReturnCode = "-99";
                    ReturnMessage = "message：don't have permission to use the web service";
                }

                #endregion
            }
            catch (Exception err)
            {
                ReturnCode = "-100";
                ReturnMessage = "message：exception " + err.Message;
            }


            // Always present in Head; CurrentPage repeats PageIdx as sent, even on error.
            EvMesgXmlHeadTotalPage = "<TotalPage>" + TotalPage.ToString() + "</TotalPage>"
                + "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>"
                + "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>";

            // Uses the same GetTransEventLog root child as the non-paged event method, so both
            // responses share one element name.
            resultString = "<Integration>"
                + "<GetTransEventLog>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + EvMesgXmlHeadTotalPage
                + "</Head>"
                + "<Body>" + EvMesgXmlBodyItem + "</Body>"
                + "</GetTransEventLog>"
                + "</Integration>";
            // Logs the full XML output before returning it.
            ErrorLog.Write("GetTransEventLogPagination,output:" + resultString);

            return resultString;

            #endregion
        }
        /// <summary>
        /// 获取修改区域列表记录
        /// </summary>
        [WebMethod]
        public string GetAreas(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {


            #region 2015-06-25 sql server 版本

            // Logs the inputs except ValidCode before validation.
            ErrorLog.Write("GetAreas,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",AreaID：" + AreaID.ToString());

            // Outside any try: a missing app setting throws out of the method here.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ReturnCode values here: "0" success, "-1" no rows, "-2" credentials rejected, "-99"
            // service disabled; this method has no "-100" path.
            string ReturnCode = "0";
            string ReturnMessage = String.Empty;
            string UserLogicalName = String.Empty;
            // Collects one Item per area row; empty unless the query returned rows.
            string AreaXmlMesg = String.Empty;
            string resultString = String.Empty;//日志

            // This method has no try block, so an exception from validation or the area query
            // leaves the method instead of becoming "-100".
            if (DataCatch.ValidateSuppportWebService())
            {
                //用户验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserLogicalName))
                {
                    if (ReturnCode == "0")
                    {
                        // AreaID is passed on unchanged; how zero or negative values filter is
                        // decided by the business layer.
                        DataTable historydt = ServiceFactory.CommQueryBLL.GetAreas(AreaID);
                        // A null table and an empty table both give "-1".
                        if (historydt != null && historydt.Rows.Count > 0)
                        {
                            for (int i = 0; i < historydt.Rows.Count; i++)
                            {
                                // AreaID is written as raw text, while both area names pass
                                // through StringUnit.GetXmlValue; rows are not wrapped in a
                                // per-row try, so one failing row ends the whole call.
                                AreaXmlMesg += "<Item>"
                                            + "<AreaID>" + historydt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                            + "<AreaEngName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AreaEngName"].ToString()) + "</AreaEngName>"
                                            + "<AreaCHSName>" + StringUnit.GetXmlValue(historydt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>"
                                             + "</Item>";
                            }
                            // Checks the raw length without trimming, unlike the other methods'
                            // Trim().Length test.
                            if (AreaXmlMesg.Length > 0)
                            {
                                ReturnCode = "0";
                                ReturnMessage = "success";
                            }
                            else
                            {
                                ReturnCode = "-1";
                                ReturnMessage = "message：no data";
                            }
                        }
                        else
                        {
                            ReturnCode = "-1";
                            ReturnMessage = "message：no data";
                        }

                    }
                }
                else
                {
                    // ValidateMD5 rejected the credentials.
                    ReturnCode = "-2";
                    ReturnMessage = "message：invalid validcode";
                }
            }
            else
            {
                // The service-enable check failed before any credentials were examined.
                ReturnCode = "-99";
                ReturnMessage = "message：don't have permission to use the web service";
            }
            // Envelope with Head and Body is built on every path reached; Body stays empty unless
            // areas were found.
            resultString = "<Integration>"
                + "<GetAreas>"
                + "<Head>"
                + "<ErrCode>" + ReturnCode + "</ErrCode>"
                + "<ErrMsg>" + ReturnMessage + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + AreaXmlMesg +  "</Body>"
                + "</GetAreas>"
                + "</Integration>";
            // The complete response is logged before it is returned.
            ErrorLog.Write("GetAreas,output:" + resultString);
            return resultString;
            #endregion
        }
    }

}
