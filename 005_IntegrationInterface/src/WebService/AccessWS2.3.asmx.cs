/*
 * Exposes read-only ASMX web methods that return areas, card holders, controller dots, controllers
 * and departments as JSON text built by string concatenation. Every method follows the same path:
 * point the business layer at the ConnectString setting, check that the web service is enabled,
 * then check AppKey, TimeStamp and ValidCode with ValidateMD5. All methods except GetAreas then
 * narrow the rows to the caller's department or controller rights, unless the user name that
 * ValidateMD5 hands back matches the configured superuser name. Rows come from
 * ServiceFactory.CommQueryBLL as DataTables and become a JSON array, which is wrapped in an
 * envelope holding the function name, an error code and a message. The codes are 0 success, -1 no
 * data, -2 bad valid code, -3 no permission and -99 service not enabled.
 */
using Integration.Business.DALFactory;
using Integration.Interface.Business;
using MADTL.ORM;
using MADTL.ORM.DAO;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Web.Services;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS2 的摘要说明
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the areas from CommQueryBLL.GetAreas(AreaID) as objects with AreaID, AreaEngName
        /// and AreaCHSName. No per-user filtering is applied, so any caller that passes the two
        /// gates sees every row the query returns. Which rows AreaID selects is decided by the
        /// business-layer query. Both the input line and the complete response are written to
        /// ErrorLog.
        /// </summary>
        [WebMethod]
        public string GetAreas(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Logs the raw inputs before any check, so rejected calls are logged as well.
            ErrorLog.Write("GetAreas,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",AreaID：" + AreaID.ToString() + ",ValidCode：" + ValidCode);
            // Sets the connection string on every call, before any query runs; if the
            // ConnectString app setting is missing, Trim() throws a NullReferenceException and the
            // call fails before a response is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // Starts as success and is overwritten by each failing gate below; it is written
            // quoted in the envelope, for example "ErrCode":"-2".
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户名，为空代表返回所有数据
            // Collects the JSON array text; every branch leaves it as a complete array, at least
            // "[]", so OutputData is always an array.
            string strReturn = string.Empty;

            // First gate: if the service is not enabled, the call ends with -99 and no credential
            // check or query runs.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Second gate: ValidateMD5 checks the key, timestamp and valid code together; on
                // failure the result is -2 with an empty array.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    if (ErrFlag == "0")
                    {
                        //操作员区域，目前模块区域与用户操作员无关系
                        DataTable dtAreas = ServiceFactory.CommQueryBLL.GetAreas(AreaID);

                        // A null table and an empty table are handled alike: code -1, message "no
                        // data" and an empty array.
                        if (dtAreas != null && dtAreas.Rows.Count > 0)
                        {
                            // Appends one object per row, each followed by a comma; AreaID is
                            // written without quotes, so it appears as a JSON number, while both
                            // names are quoted.
                            strReturn += "[";
                            for (int i = 0; i < dtAreas.Rows.Count; i++)
                            {
                                strReturn += "{\"AreaID\":" + dtAreas.Rows[i]["AreaID"].ToString()
                                        + ",\"AreaEngName\":\"" + dtAreas.Rows[i]["AreaEngName"].ToString()
                                        + "\",\"AreaCHSName\":\"" + dtAreas.Rows[i]["AreaCHSName"].ToString()
                                        + "\"},";
                            }
                            // Every row added a trailing comma and at least one row exists here,
                            // so dropping the last character removes the comma after the final
                            // object; for areas 1 and 2 the text goes from [{..1..},{..2..}, to
                            // [{..1..},{..2..} before the closing bracket is added.
                            if (strReturn.Length > 0)
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (strReturn.Length > 0)
                            {
                                ErrFlag = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }

            // Wraps the array in the envelope
            // {"OutputFlag":{"Function":...,"ErrCode":...,"ErrMsg":...},"OutputData":[...]}; the
            // function name is fixed text and ErrCode and ErrMsg are quoted strings.
            string strResult = "{\"OutputFlag\":{\"Function\":\"GetAreas\",\"ErrCode\":\"" + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";

            // The whole response, including every area row, is logged.
            ErrorLog.Write("GetAreas,output:" + strResult);
            return strResult;
        }


        /// <summary>
        /// Returns card holders from CommQueryBLL.GetCardInfos(PersonnelID, CardNo), each with
        /// card, area, PIN, temporary-card and QR code fields. A non-superuser is limited to the
        /// personnel in the second table of their department rights, first by a check on the
        /// requested PersonnelID and then row by row. Only the error code and message of the
        /// response are logged, not the rows.
        /// </summary>
        [WebMethod]
        public string GetCardInfos(string AppKey, string TimeStamp, int PersonnelID, string CardNo, string ValidCode)
        {
            // Logs the inputs, including CardNo, before any gate runs.
            ErrorLog.Write("GetCardInfos,input,AppKey：" + AppKey + "，TimeStamp："
                + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，CardNo：" + CardNo
                + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // Starts at success; the rights check below can set -3, and any non-zero value at the
            // query step skips the query.
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户信息，为空代表返回所有数据

            // These defaults stay in effect when the system reference lookups further down fail.
            string QRcodeType = "1";//0 不排列条码，1 排列条码且条码不过期，2 排列条码且是动态条码
            string QRCodeValidMinutes = "0";//动态条码的有效分钟数，-99则为当天结束时间
            // Declared outside the row loop; the QR code step overwrites it for each emitted row.
            string QRcodeString = "";

            string strReturn = string.Empty;

            // Same gates as GetAreas: -99 when the service is disabled, -2 when ValidateMD5 fails.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    // dtDept holds the personnel the caller may see and stays null for a superuser
                    // or a blank AppKey; drs holds the latest Select result and is reused by the
                    // row loop.
                    DataTable dtDept = null;
                    DataRow[] drs = null;
                    // With a blank AppKey the rights lookup is skipped and dtDept and drs stay
                    // null, so in the loop only a user name equal to the superuser name lets rows
                    // through; otherwise the array comes back empty with code 0.
                    if (AppKey.Trim().Length > 0)
                    {
                        //超级用户返回所有数据
                        if (strUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //系统用户部门权限
                            TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                            // The rights come back as a TabList whose second table lists
                            // personnel, so fewer than two tables means -3. That table may still
                            // be empty: then a positive PersonnelID fails the check below, and
                            // with no PersonnelID the loop admits no rows.
                            if (tabList != null && tabList.Count > 1)
                            {
                                dtDept = tabList.TableArray[1];
                                // A positive PersonnelID is checked up front: with PersonnelID=42
                                // the filter is "PersonnelID=42", and no match gives -3 before any
                                // card query. A zero or negative PersonnelID skips this check and
                                // leaves filtering to the row loop.
                                if (PersonnelID > 0)
                                {
                                    drs = dtDept.Select("PersonnelID=" + PersonnelID.ToString());
                                    if (drs.Length == 0)
                                    {
                                        ErrFlag = "-3";
                                        ErrMsg = "message：don't have permission to operate personnel card info";
                                    }
                                }
                            }
                            else
                            {
                                ErrFlag = "-3";
                                ErrMsg = "message：don't have permissions to operate personnel card info";
                            }
                        }

                    }

                    // The card query runs only when no rights check failed; a -3 set above leads
                    // to the empty array in the else branch.
                    if (ErrFlag == "0")
                    {
                        DataTable dtPersonnels = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, CardNo);
                        // A null or empty result gives -1 with an empty array.
                        if (dtPersonnels != null && dtPersonnels.Rows.Count > 0)
                        {
                            // Reads the QR code type and validity minutes from the system
                            // reference values "ReportQRCodeKind" and "QRCodeValidMinutes", taking
                            // column refvalue of the first row of each.
                            DataTable dtTemp1 = ServiceFactory.CommQueryBLL.GetSysRef("ReportQRCodeKind");
                            DataTable dtTemp2 = ServiceFactory.CommQueryBLL.GetSysRef("QRCodeValidMinutes");
                            // Any failure, such as a null table or no rows, is swallowed and keeps
                            // the defaults. Both reads share one try, so if the type is read and
                            // the minutes read fails, the new type is kept with the default of "0"
                            // minutes.
                            try
                            {
                                QRcodeType = dtTemp1.Rows[0]["refvalue"].ToString();
                                QRCodeValidMinutes = dtTemp2.Rows[0]["refvalue"].ToString();
                            }
                            catch
                            {
                                //使用默认值
                            }

                            // Unlike GetAreas, rows can be filtered out here, so the comma is
                            // removed later only when the text ends with one; if every row is left
                            // out the text is just "[" and becomes "[]".
                            strReturn += "[";
                            for (int i = 0; i < dtPersonnels.Rows.Count; i++)
                            {
                                // Each row is built inside its own try; an exception is logged and
                                // only that row is left out, because the row's text is appended in
                                // a single statement at the end.
                                try
                                {
                                    // For a non-superuser with rights, looks up the current row's
                                    // PersonnelID in the rights table; when dtDept is null or
                                    // empty, drs keeps whatever it held before.
                                    if (dtDept != null && dtDept.Rows.Count > 0)
                                    {
                                        drs = dtDept.Select("PersonnelID=" + dtPersonnels.Rows[i]["PersonnelID"].ToString());
                                    }

                                    // Emits the row when the user name equals the superuser name,
                                    // compared case-insensitively through ToUpper, or when the
                                    // rights lookup found the person.
                                    if (strUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length > 0))
                                    {
                                        //二维码生成
                                        string strEndTime = string.Empty;
                                        string strStartTime = string.Empty;
                                        string EndTimeTemp = string.Empty;
                                        string LastCardEVTimeTemp = string.Empty;
                                        // EndTime is normalised to yyyy-MM-dd when it parses,
                                        // otherwise its raw text is kept; a DBNull value becomes
                                        // an empty string, Parse throws, and the empty string is
                                        // kept for the next step to replace.
                                        try
                                        {
                                            DateTime dt = DateTime.Parse(dtPersonnels.Rows[i]["EndTime"].ToString());
                                            strEndTime = dt.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strEndTime = dtPersonnels.Rows[i]["EndTime"].ToString();
                                        }
                                        // An empty end time defaults to one year from now in the
                                        // longer yyyy-MM-dd HH:mm:ss form; a call at 14:05 gives
                                        // the same day one year later at 14:05:00.
                                        if (string.IsNullOrEmpty(strEndTime))
                                        {
                                            strEndTime = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd HH:mm:ss");
                                        }

                                        // The temporary start, temporary end and last event times
                                        // follow the same parse-or-keep rule as EndTime but have
                                        // no default, so a null value stays an empty string.
                                        try
                                        {
                                            DateTime dt = DateTime.Parse(dtPersonnels.Rows[i]["TempCardStartTime"].ToString());
                                            strStartTime = dt.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strStartTime = dtPersonnels.Rows[i]["TempCardStartTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime dt = DateTime.Parse(dtPersonnels.Rows[i]["TempCardEndTime"].ToString());
                                            EndTimeTemp = dt.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            EndTimeTemp = dtPersonnels.Rows[i]["TempCardEndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime dt = DateTime.Parse(dtPersonnels.Rows[i]["LastCardEVTime"].ToString());
                                            LastCardEVTimeTemp = dt.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTimeTemp = dtPersonnels.Rows[i]["LastCardEVTime"].ToString();
                                        }

                                        // Any failure in building the QR value, such as
                                        // non-numeric minutes reaching int.Parse, is swallowed and
                                        // the row is still emitted.
                                        try
                                        {

                                            // Type "1" is the card number left-padded with zeros
                                            // to 10 characters, so card 12345 gives 0000012345;
                                            // PadLeft leaves longer numbers unchanged. Type "2"
                                            // with "0" minutes passes the padded number and the
                                            // row's end time to MakeQRcodeString.
                                            if (QRcodeType == "1")
                                            {
                                                //格式 卡号 (够10位，左补0)
                                                QRcodeString = dtPersonnels.Rows[i]["CardNO"].ToString().PadLeft(10, '0');
                                            }
                                            else if (QRcodeType == "2")
                                            {
                                                //QRCodeValidMinutes结束分钟,-99为按当天结束时间
                                                if (QRCodeValidMinutes == "0")
                                                {
                                                    //格式 卡号;时间戳 (够10位，左补0)
                                                    QRcodeString = MakeQRcodeString(dtPersonnels.Rows[i]["CardNO"].ToString().PadLeft(10, '0'), strEndTime);
                                                }
                                                else
                                                {
                                                    //格式 卡号;时间戳 (够10位，左补0)
                                                    string strTemp = dtPersonnels.Rows[i]["CardNO"].ToString().PadLeft(10, '0');

                                                    // Type "2" with non-zero minutes stamps the current
                                                    // time plus those minutes; with "30" at 10:00:00 the
                                                    // stamp is 10:30:00 the same day, formatted
                                                    // yyyy-MM-dd HH:mm:ss.
                                                    DateTime dt = DateTime.Now.AddMinutes(int.Parse(QRCodeValidMinutes));
                                                    QRcodeString = MakeQRcodeString(strTemp, dt.ToString("yyyy-MM-dd HH:mm:ss"));
                                                }
                                            }
                                            else
                                            {
                                                //格式 卡号;时间戳 (够10位，左补0)
                                                string strTemp = dtPersonnels.Rows[i]["CardNO"].ToString().PadLeft(10, '0');

                                                // Any other type, including "0", uses the same
                                                // now-plus-minutes stamp; with the default "0"
                                                // minutes the stamp is the current time.
                                                DateTime dt = DateTime.Now.AddMinutes(int.Parse(QRCodeValidMinutes));
                                                QRcodeString = MakeQRcodeString(strTemp, dt.ToString("yyyy-MM-dd HH:mm:ss"));
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // SuperCardPIN is read in its own try, so a result table
                                        // without that column still yields the row, with an empty
                                        // value.
                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dtPersonnels.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        // PersonnelID, AreaID, CardPINID, CardPIN, SuperCardPIN,
                                        // CustomID, DeactivateDays, QRCodeType and
                                        // QRCodeValidMinutes are written without quotes, the rest
                                        // as quoted strings. Name is LastName followed directly by
                                        // PersonnelName with no separator. DataRow's name lookup
                                        // falls back to a case-insensitive match, so spellings
                                        // such as CardNO resolve.
                                        strReturn += "{\"PersonnelID\":" + dtPersonnels.Rows[i]["PersonnelID"].ToString()
                                                + ",\"PersonnelCode\":\"" + dtPersonnels.Rows[i]["PersonnelCode"].ToString()
                                                + "\",\"Name\":\"" + dtPersonnels.Rows[i]["LastName"].ToString() + dtPersonnels.Rows[i]["PersonnelName"].ToString()
                                                + "\",\"DeptName\":\"" + dtPersonnels.Rows[i]["DeptName"].ToString()
                                                + "\",\"CardNo\":\"" + dtPersonnels.Rows[i]["CardNO"].ToString()
                                                + "\",\"EndTime\":\"" + strEndTime
                                                + "\",\"AreaID\":" + dtPersonnels.Rows[i]["AreaID"].ToString()
                                                 + ",\"AreaName\":\"" + dtPersonnels.Rows[i]["AreaCHSName"].ToString()
                                                 + "\",\"AreaENGName\":\"" + dtPersonnels.Rows[i]["AreaENGName"].ToString()
                                                + "\",\"CardPINID\":" + dtPersonnels.Rows[i]["CardPINID"].ToString()
                                                 + ",\"IsTemp\":\"" + dtPersonnels.Rows[i]["IsTemp"].ToString()
                                                + "\",\"CardPIN\":" + dtPersonnels.Rows[i]["CardPIN"].ToString()
                                                + ",\"SuperCardPIN\":" + SuperCardPIN
                                                + ",\"IsSpecial\":\"" + dtPersonnels.Rows[i]["IsSpecial"].ToString()
                                                 + "\",\"IsFirst\":\"" + dtPersonnels.Rows[i]["IsFirst"].ToString()
                                                 + "\",\"IsArea\":\"" + dtPersonnels.Rows[i]["IsArea"].ToString()
                                                 + "\",\"TempCardStartTime\":\"" + strStartTime
                                                 + "\",\"TempCardEndTime\":\"" + EndTimeTemp
                                                + "\",\"CustomID\":" + dtPersonnels.Rows[i]["CustomID"].ToString()
                                                 + ",\"Deactivate\":\"" + dtPersonnels.Rows[i]["Deactivate"].ToString()
                                                 + "\",\"DeactivateDays\":" + dtPersonnels.Rows[i]["DeactivateDays"].ToString()
                                                 + ",\"LastCardEVTime\":\"" + LastCardEVTimeTemp     
                                                 + "\",\"QRcodeValue\":\"" + QRcodeString
                                                 +"\",\"QRCodeType\":"+QRcodeType
                                                + ",\"QRCodeValidMinutes\":"+QRCodeValidMinutes
                                                +",\"IssueCode\":\""+ dtPersonnels.Rows[i]["IssueCode"].ToString()+"\""
                                            + "},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs the exception message with the request's PersonnelID
                                    // and CardNo, not the failing row's values, then continues
                                    // with the next row.
                                    ErrorLog.Write("GetCardInfos,exception：" + ex.Message
                                        + ",input:PersonnelID " + PersonnelID.ToString() + ",CardNo:" + CardNo);
                                }
                            }
                            if (strReturn.EndsWith(","))
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (strReturn.Trim().Length > 0)
                            {
                                ErrFlag = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        // Reached when the rights check set -3; the code and message from that
                        // check are kept.
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }

            // Same envelope as the other methods, with Function set to GetCardInfos.
            string strResult = "{\"OutputFlag\":{\"Function\":\"GetCardInfos\",\"ErrCode\":\""
                + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";
            // Only the code and message are logged, so the card rows themselves are not written to
            // the log.
            ErrorLog.Write("GetCardInfos,output:ErrCode " + ErrFlag + ",ErrMsg " + ErrMsg);
            return strResult;
        }


        /// <summary>
        /// Returns controller dots from CommQueryBLL.GetControllerDots2(LineID, DpuID, DotID), each
        /// with line, controller and dot names and state, plus sensor, lock and open-button IDs for
        /// dots of type 1. A non-superuser is limited to the dots in their access rights, matched
        /// on the LineID, DpuID and DotID triple. Nothing is logged except per-row exceptions.
        /// </summary>
        [WebMethod]
        public string GetControllerDots(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // No input logging here; the connection string is still set before any query.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户名，为空代表返回所有数据
            string strReturn = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    // Holds the caller's access-right rows; it stays null for a superuser or a
                    // blank AppKey, and then only the superuser name lets rows through in the
                    // loop.
                    DataTable dtAccessRight = null;

                    if (AppKey.Trim().Length > 0)
                    {
                        //超级用户返回所有数据
                        if (strUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //系统用户及操作控制器权限
                            dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            // A null or empty rights table means -3. Otherwise a filter is built
                            // from the positive IDs only; for LineID=0, DpuID=5, DotID=2 it is
                            // "DpuID=5 and DotID=2", and if no right matches, the call ends with
                            // -3 before the dot query.
                            if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                            {
                                string strPara = string.Empty;
                                if (LineID > 0)
                                    strPara = "LineID=" + LineID.ToString();
                                if (DpuID > 0)
                                    strPara += string.IsNullOrEmpty(strPara) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                if (DotID > 0)
                                    strPara += string.IsNullOrEmpty(strPara) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();

                                // With all three IDs zero or negative no filter is built, so there
                                // is no up-front check and each row is checked in the loop
                                // instead.
                                if (!string.IsNullOrEmpty(strPara))
                                {
                                    if (dtAccessRight.Select(strPara).Length == 0)
                                    {
                                        ErrFlag = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }

                            }
                            else
                            {
                                ErrFlag = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                    }

                    if (ErrFlag == "0")
                    {
                        // The business-layer method is called with three arguments here; the
                        // GetControllerDots2 web method below calls it with DotType as a fourth.
                        DataTable dtDots = ServiceFactory.CommQueryBLL.GetControllerDots2(LineID, DpuID, DotID);
                        if (dtDots != null && dtDots.Rows.Count > 0)
                        {
                            strReturn += "[";

                            // Declared before the loop, so a row reuses the previous match when
                            // dtAccessRight is null or empty; for a superuser it is not consulted.
                            DataRow[] drs = null;

                            for (int i = 0; i < dtDots.Rows.Count; i++)
                            {
                                // Each row is built in its own try; an exception logs the message
                                // with the request IDs and leaves only that row out.
                                try
                                {
                                    if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                                    {
                                        // Admits a row only when an access right has exactly the
                                        // same line, controller and dot IDs.
                                        drs = dtAccessRight.Select("LineID=" + dtDots.Rows[i]["LineID"].ToString() + " and DpuID=" + dtDots.Rows[i]["DpuID"].ToString() + " and DotID=" + dtDots.Rows[i]["DotID"].ToString());
                                    }

                                    if (strUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length > 0))
                                    {
                                        bool visible = true;
                                        string doorid = string.Empty;
                                        int SensorID = 0, LockID = 0, OpenButtonID = 0;
                                        int dottype = 0;
                                        // dottype is parsed without its own try, so a missing or
                                        // non-numeric value drops the whole row through the outer
                                        // catch.
                                        dottype = int.Parse(dtDots.Rows[i]["dottype"].ToString());
                                        int modelid = 0;
                                        // modelid, visible and doorid each fall back to their
                                        // starting values (0, true and empty) when the column is
                                        // missing or does not parse.
                                        try
                                        {
                                            modelid = int.Parse(dtDots.Rows[i]["modelid"].ToString());
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            visible = bool.Parse(dtDots.Rows[i]["visible"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            doorid = dtDots.Rows[i]["doorid"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        // Only dots of type 1 get sensor, lock and open-button
                                        // IDs, other types report 0 for all three; each lookup has
                                        // its own try, so one failing leaves just that ID at 0.
                                        if (dottype == 1)
                                        {
                                            try
                                            {
                                                SensorID = getSensorID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                // The lock ID also needs the doorcfg bytes; a DBNull
                                                // or non-binary value fails the cast and leaves
                                                // LockID at 0.
                                                byte[] dooycfg = (byte[])dtDots.Rows[i]["doorcfg"];
                                                LockID = getLockID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()), dooycfg);
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                OpenButtonID = getOpenButtonID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // LineID, DPUID, DotID, DotType, DoorID and the three
                                        // derived IDs are written unquoted; Visible is the quoted
                                        // text True or False from bool.ToString; DotState and
                                        // DotByHand come from the DotST and STHand columns.
                                        strReturn += "{\"LineID\":" + dtDots.Rows[i]["LineID"].ToString()
                                                + ",\"LineName\":\"" + dtDots.Rows[i]["LineName"].ToString()
                                                + "\",\"DPUID\":" + dtDots.Rows[i]["DPUID"].ToString()
                                                + ",\"DPUName\":\"" + dtDots.Rows[i]["DPUName"].ToString()
                                                + "\",\"DotID\":" + dtDots.Rows[i]["DotID"].ToString()
                                                + ",\"DotName\":\"" + dtDots.Rows[i]["DotName"].ToString()
                                                + "\",\"DotType\":" + dtDots.Rows[i]["DotType"].ToString()
                                                + ",\"DotState\":\"" + dtDots.Rows[i]["DotST"].ToString()
                                                + "\",\"DotByHand\":\"" + dtDots.Rows[i]["STHand"].ToString()
                                            + "\",\"Visible\":\"" + visible.ToString()

                                            + "\",\"DoorID\":" + doorid

                                            + ",\"SensorID\":" + SensorID.ToString()
                                                + ",\"LockID\":" + LockID.ToString()
                                                + ",\"OpenButtonID\":" + OpenButtonID.ToString()
                                                + ",\"AddressName\":\"" + dtDots.Rows[i]["AddressName"].ToString()
                                            + "\"},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs with the request's LineID, DpuID and DotID and
                                    // continues with the next row.
                                    ErrorLog.Write("GetControllerDots,exception:" + ex.Message
                                        + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString()
                                        + ",DotID " + DotID.ToString());
                                }
                            }
                            // When every row is filtered out or fails, the text is just "[" and
                            // becomes "[]" with code 0.
                            if (strReturn.EndsWith(","))
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (!string.IsNullOrEmpty(strReturn.Trim()))
                            {
                                ErrFlag = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        // Reached when the rights check set -3; that code and message are
                        // returned.
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }

            // The response is returned without being logged.
            string strResult = "{\"OutputFlag\":{\"Function\":\"GetControllerDots\",\"ErrCode\":\"" + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";
            return strResult;
        }


        /// <summary>
        /// Same flow and output as GetControllerDots, except that DotType is passed to
        /// CommQueryBLL.GetControllerDots2 as a fourth argument and GetControllerDots2 is the
        /// function name in the envelope and in exception logs. How DotType narrows the rows is
        /// decided by that query.
        /// </summary>
        [WebMethod]
        public string GetControllerDots2(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int DotType, string ValidCode)
        {
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户名，为空代表返回所有数据
            string strReturn = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    DataTable dtAccessRight = null;

                    // As in GetControllerDots, a blank AppKey skips the rights lookup, leaving
                    // only the superuser name able to admit rows.
                    if (AppKey.Trim().Length > 0)
                    {
                        //超级用户返回所有数据
                        if (strUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //系统用户及操作控制器权限
                            dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                            {
                                string strPara = string.Empty;
                                if (LineID > 0)
                                    strPara = "LineID=" + LineID.ToString();
                                if (DpuID > 0)
                                    strPara += string.IsNullOrEmpty(strPara) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                                if (DotID > 0)
                                    strPara += string.IsNullOrEmpty(strPara) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();

                                if (!string.IsNullOrEmpty(strPara))
                                {
                                    if (dtAccessRight.Select(strPara).Length == 0)
                                    {
                                        ErrFlag = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }

                            }
                            else
                            {
                                ErrFlag = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                    }

                    if (ErrFlag == "0")
                    {
                        // DotType reaches only the query; both the up-front permission filter and
                        // the per-row rights match ignore it.
                        DataTable dtDots = ServiceFactory.CommQueryBLL.GetControllerDots2(LineID, DpuID, DotID, DotType);
                        if (dtDots != null && dtDots.Rows.Count > 0)
                        {
                            strReturn += "[";

                            DataRow[] drs = null;

                            for (int i = 0; i < dtDots.Rows.Count; i++)
                            {
                                try
                                {
                                    if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                                    {
                                        drs = dtAccessRight.Select("LineID=" + dtDots.Rows[i]["LineID"].ToString() + " and DpuID=" + dtDots.Rows[i]["DpuID"].ToString() + " and DotID=" + dtDots.Rows[i]["DotID"].ToString());
                                    }

                                    if (strUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length > 0))
                                    {
                                        bool visible = true;
                                        string doorid = string.Empty;
                                        int SensorID = 0, LockID = 0, OpenButtonID = 0;
                                        int dottype = 0;
                                        // A dottype that does not parse drops the row; the JSON
                                        // DotType comes from the DotType column, which DataRow
                                        // resolves to the same column when only the letter case
                                        // differs.
                                        dottype = int.Parse(dtDots.Rows[i]["dottype"].ToString());
                                        int modelid = 0;
                                        try
                                        {
                                            modelid = int.Parse(dtDots.Rows[i]["modelid"].ToString());
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            visible = bool.Parse(dtDots.Rows[i]["visible"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            doorid = dtDots.Rows[i]["doorid"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        if (dottype == 1)
                                        {
                                            try
                                            {
                                                SensorID = getSensorID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                byte[] dooycfg = (byte[])dtDots.Rows[i]["doorcfg"];
                                                LockID = getLockID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()), dooycfg);
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                OpenButtonID = getOpenButtonID(modelid, int.Parse(dtDots.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        strReturn += "{\"LineID\":" + dtDots.Rows[i]["LineID"].ToString()
                                                + ",\"LineName\":\"" + dtDots.Rows[i]["LineName"].ToString()
                                                + "\",\"DPUID\":" + dtDots.Rows[i]["DPUID"].ToString()
                                                + ",\"DPUName\":\"" + dtDots.Rows[i]["DPUName"].ToString()
                                                + "\",\"DotID\":" + dtDots.Rows[i]["DotID"].ToString()
                                                + ",\"DotName\":\"" + dtDots.Rows[i]["DotName"].ToString()
                                                + "\",\"DotType\":" + dtDots.Rows[i]["DotType"].ToString()
                                                + ",\"DotState\":\"" + dtDots.Rows[i]["DotST"].ToString()
                                                + "\",\"DotByHand\":\"" + dtDots.Rows[i]["STHand"].ToString()
                                            + "\",\"Visible\":\"" + visible.ToString()

                                            + "\",\"DoorID\":" + doorid

                                            + ",\"SensorID\":" + SensorID.ToString()
                                                + ",\"LockID\":" + LockID.ToString()
                                                + ",\"OpenButtonID\":" + OpenButtonID.ToString()
                                                + ",\"AddressName\":\"" + dtDots.Rows[i]["AddressName"].ToString()
                                            + "\"},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception log carries the request's LineID, DpuID and
                                    // DotID but not DotType.
                                    ErrorLog.Write("GetControllerDots2,exception:" + ex.Message
                                        + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString()
                                        + ",DotID " + DotID.ToString());
                                }
                            }
                            if (strReturn.EndsWith(","))
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (!string.IsNullOrEmpty(strReturn.Trim()))
                            {
                                ErrFlag = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }

            // Like GetControllerDots, the response is returned without being logged.
            string strResult = "{\"OutputFlag\":{\"Function\":\"GetControllerDots2\",\"ErrCode\":\"" + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";
            return strResult;
        }


        /// <summary>
        /// Returns controllers from CommQueryBLL.GetControllers(LineID, DpuID) with line, model,
        /// version, network and capability fields. A non-superuser sees a controller only if one of
        /// their access-right rows has the same LineID and DpuID. The input and the full response
        /// are logged.
        /// </summary>
        [WebMethod]
        public string GetControllers(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            ErrorLog.Write("GetControllers,input,AppKey：" + AppKey + "TimeStamp：" + TimeStamp
                + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString()
                + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户名，为空代表返回所有数据
            string strReturn = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    DataTable dtAccessRight = null;

                    if (AppKey.Trim().Length > 0)
                    {
                        //超级用户返回所有数据
                        if (strUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //系统用户及操作控制器权限
                            dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                            // A null or empty rights table gives -3.
                            if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                            {
                                // The up-front check runs only when LineID is non-zero or DpuID is
                                // positive. A negative LineID passes this test but is not added to
                                // the filter, so with LineID=-1 and DpuID=0 the filter stays empty
                                // and no check is made; with LineID=3 and DpuID=7 the filter is
                                // "LineID=3 and DpuID=7".
                                if (LineID != 0 || DpuID > 0)
                                {
                                    string strPara = string.Empty;
                                    if (LineID > 0)
                                        strPara = "LineID=" + LineID.ToString();
                                    if (DpuID > 0)
                                        strPara += string.IsNullOrEmpty(strPara) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();

                                    if (!string.IsNullOrEmpty(strPara))
                                    {
                                        if (dtAccessRight.Select(strPara).Length == 0)
                                        {
                                            ErrFlag = "-3";
                                            ErrMsg = "message：don't have permission to operate the controller";
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ErrFlag = "-3";
                                ErrMsg = "message：don't have permission to operate the controller";
                            }
                        }
                    }

                    // The controller query runs only when no -3 was set above.
                    if (ErrFlag == "0")
                    {
                        DataTable dtControllers = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                        if (dtControllers != null && dtControllers.Rows.Count > 0)
                        {
                            strReturn += "[";

                            DataRow[] drs = null;

                            for (int i = 0; i < dtControllers.Rows.Count; i++)
                            {
                                try
                                {
                                    if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                                    {
                                        // An access-right row for any dot on the same line and
                                        // controller admits the controller; DotID is not compared
                                        // here.
                                        drs = dtAccessRight.Select("LineID=" + dtControllers.Rows[i]["LineID"].ToString() + " and DpuID=" + dtControllers.Rows[i]["DpuID"].ToString());
                                    }

                                    if (strUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length > 0))
                                    {
                                        // ModelID is read as text rather than parsed, so any value
                                        // passes through; a missing column leaves it empty, and it
                                        // is written quoted.
                                        string modelid = string.Empty;
                                        try
                                        {
                                            modelid = dtControllers.Rows[i]["modelid"].ToString();
                                        }
                                        catch
                                        {
                                        }
                                        // LineID, DpuID, DoorCount and DpuType are written
                                        // unquoted; DpuIP comes from the PeerIP column; flag
                                        // columns such as IsLiftCtrl and Connected are written as
                                        // quoted text.
                                        strReturn += "{\"LineID\":" + dtControllers.Rows[i]["LineID"].ToString()
                                                + ",\"LineName\":\"" + dtControllers.Rows[i]["LineName"].ToString()
                                                + "\",\"DpuID\":" + dtControllers.Rows[i]["DpuID"].ToString()
                                                + ",\"DoorCount\":" + dtControllers.Rows[i]["DoorCount"].ToString()
                                                + ",\"DpuType\":" + dtControllers.Rows[i]["DpuType"].ToString()
                                                + ",\"Model\":\"" + dtControllers.Rows[i]["Model"].ToString()
                                                + "\",\"ModelID\":\"" + modelid

                                                + "\",\"Version\":\"" + dtControllers.Rows[i]["Version"].ToString()
                                                + "\",\"DpuName\":\"" + dtControllers.Rows[i]["DpuName"].ToString()
                                                + "\",\"DpuIP\":\"" + dtControllers.Rows[i]["PeerIP"].ToString()
                                                + "\",\"HostName\":\"" + dtControllers.Rows[i]["HostName"].ToString()

                                                + "\",\"IsLiftCtrl\":\"" + dtControllers.Rows[i]["IsLiftCtrl"].ToString()
                                                + "\",\"IsTimeCtrl\":\"" + dtControllers.Rows[i]["IsTimeCtrl"].ToString()
                                                + "\",\"IsLinkCtrl\":\"" + dtControllers.Rows[i]["IsLinkCtrl"].ToString()

                                                + "\",\"SupportTempCard\":\"" + dtControllers.Rows[i]["SupportTempCard"].ToString()
                                                + "\",\"SupportSuperPIN\":\"" + dtControllers.Rows[i]["SupportSuperPIN"].ToString()
                                                + "\",\"Connected\":\"" + dtControllers.Rows[i]["Connected"].ToString()
                                                + "\",\"AddressName\":\"" + dtControllers.Rows[i]["AddressName"].ToString()
                                           + "\"},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs with the request's LineID and DpuID and continues with
                                    // the next controller.
                                    ErrorLog.Write("GetControllers,exception:" + ex.Message
                                        + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                                }
                            }
                            if (strReturn.EndsWith(","))
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (strReturn.Trim().Length > 0)
                            {
                                ErrFlag = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }

            string strResult = "{\"OutputFlag\":{\"Function\":\"GetControllers\",\"ErrCode\":\"" + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";

            // The full response, with every controller row, is written to the log.
            ErrorLog.Write("GetControllers,output:" + strResult);
            return strResult;
        }


        /// <summary>
        /// Returns departments from CommQueryBLL.GetDepartments(DeptID) with code, name, director,
        /// parent and head count. A non-superuser sees only the departments in the first table of
        /// their department rights. Unlike the other methods the row loop has no try, so an
        /// exception on any row propagates out of the web method instead of dropping that row.
        /// </summary>
        [WebMethod]
        public string GetDepartments(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            ErrorLog.Write("GetDepartments,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrFlag = "0"; // 0 success ,-1 无可查询数据 -2 无效validcode  -99 明文无效
            string ErrMsg = string.Empty;
            string strUserName = string.Empty; //有权限操作的用户名，为空代表返回所有数据
            string strReturn = string.Empty;
 
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strUserName))
                {
                    DataTable dtDept = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        //超级用户返回所有数据
                        if (strUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //系统用户部门权限
                            TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // Needs at least one table with at least one row. The first table
                            // comes from the same TabList whose second table GetCardInfos reads;
                            // here an empty table gives -3, while an empty personnel table in
                            // GetCardInfos does not.
                            if (tabList != null && tabList.Count > 0 && tabList.TableArray[0].Rows.Count > 0)
                            {
                                dtDept = tabList.TableArray[0];
                            }
                            else
                            {
                                ErrFlag = "-3";
                                ErrMsg = "message：you don't have permission to get departments.";
                            }
                        }
                    }
                    if (ErrFlag == "0")
                    {
                        DataTable dtDepartments = ServiceFactory.CommQueryBLL.GetDepartments(DeptID);
                        if (dtDepartments != null && dtDepartments.Rows.Count > 0)
                        {
                            strReturn += "[";

                            DataRow[] drs = null;

                            for (int i = 0; i < dtDepartments.Rows.Count; i++)
                            {
                                // Each row is matched on DeptID when rights were loaded; for a
                                // superuser or a blank AppKey dtDept is null and drs keeps its
                                // previous value, which starts as null.
                                if (dtDept != null && dtDept.Rows.Count > 0)
                                {
                                    drs = dtDept.Select("DeptID=" + dtDepartments.Rows[i]["DeptID"].ToString());
                                }

                                // There is no up-front check on the requested DeptID; a department
                                // outside the caller's rights is just left out, so the result can
                                // be an empty array with code 0.
                                if (strUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length > 0))
                                {
                                    // DeptID, ParentDeptID and PersonNum are written unquoted; the
                                    // rest are quoted strings.
                                    strReturn += "{\"DeptID\":" + dtDepartments.Rows[i]["DeptID"].ToString()
                                                + ",\"DeptCode\":\"" + dtDepartments.Rows[i]["DeptCode"].ToString()
                                                + "\",\"DeptName\":\"" + dtDepartments.Rows[i]["DeptName"].ToString()
                                                + "\",\"Director\":\"" + dtDepartments.Rows[i]["Director"].ToString()
                                                + "\",\"ParentDeptID\":" + dtDepartments.Rows[i]["ParentDeptID"].ToString()
                                                + ",\"ParentDeptCode\":\"" + dtDepartments.Rows[i]["ParentDeptCode"].ToString()
                                                + "\",\"ParentDeptName\":\"" + dtDepartments.Rows[i]["ParentDeptName"].ToString()
                                                + "\",\"PersonNum\":" + dtDepartments.Rows[i]["PersonNum"].ToString()
                                                + ",\"Remark\":\"" + dtDepartments.Rows[i]["Remark"].ToString()
                                            + "\"},";
                                }
                            }
                            if (strReturn.EndsWith(","))
                                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                            strReturn += "]";
                            if (strReturn.Length > 0)
                            {
                                ErrFlag = "0";
                                // The success message here is "Success" with a capital S, while
                                // the other methods return "success".
                                ErrMsg = "Success";
                            }
                            else
                            {
                                ErrFlag = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrFlag = "-1";
                            ErrMsg = "message：no data";
                            strReturn = "[]";
                        }
                    }
                    else
                    {
                        strReturn = "[]";
                    }
                }
                else
                {
                    ErrFlag = "-2";
                    ErrMsg = "message：invalid validcode";
                    strReturn = "[]";
                }
            }
            else
            {
                ErrFlag = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strReturn = "[]";
            }
            string strResult = "{\"OutputFlag\":{\"Function\":\"GetDepartments\",\"ErrCode\":\"" + ErrFlag + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strReturn + "}";
            // The input and the full response are both logged.
            ErrorLog.Write("GetDepartments,output:" + strResult);
            return strResult;
        }

   }
}
