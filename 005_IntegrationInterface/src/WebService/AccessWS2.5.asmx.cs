/*
 * Exposes two SOAP web methods that return personnel and card records as a hand-built JSON string,
 * one looked up by personnel code and one by a personnel ID range. Each call logs its input,
 * points the shared business configuration at the configured connection string, then passes three
 * gates in order: the service-support check, the AppKey/TimeStamp/ValidCode validation and, for
 * callers whose secret key differs from the configured super user name, a department-rights
 * lookup. Rows that pass the rights filter are serialized one at a time, with ToJsonText escaping
 * the text values. The result is wrapped in an OutputFlag/OutputData envelope, logged and
 * returned. A failure on one row is logged and only that row is dropped.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Configuration;
using Integration.Interface.Business;
using Integration.Integration.Business;
using System.Security.Cryptography;
using Integration.CommonFacade;
using Integration.Business.Facade;
using System.Data;
using System.Windows.Forms;
using Integration.Integration.Business.Drivers.WebServices;
using MADTL.ORM;
using LitJson;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// Summary description for AccessWS2
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the card records for the personnel code in PersonnelCode, in the envelope
        /// {"OutputFlag":{"Function","ErrCode","ErrMsg"},"OutputData":[...]}. ErrCode is "0" on
        /// success, "-1" when the query returns no rows, "-2" when validation fails, "-3" when a
        /// non-super caller has no permitted personnel and "-99" when the service check fails;
        /// those rejection paths set OutputData to "[]". In this method ID, count and PIN columns
        /// and Balance are written as bare JSON numbers, whereas GetPersonCardInfos quotes them.
        /// </summary>
        [WebMethod]
        public string GetPersonCardInfoByCode(string AppKey, string TimeStamp, string PersonnelCode, string ValidCode)
        {
            // The raw inputs are logged before any check runs, so rejected calls also leave a
            // trace.
            ErrorLog.Write("GetPersonCardInfoByCode,input" +
                                     ",AppKey：" + AppKey +
                                     "，TimeStamp：" + TimeStamp +
                                     "，PersonnelCode：" + PersonnelCode +
                                     "，ValidCode：" + ValidCode);
            // The ConnectString app setting must be present, because Trim is called on it
            // directly; it is set on the shared business configuration on every call, before any
            // query below runs.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errorCode starts at "0" and the later test on it decides whether the data query
            // runs; only the rights lookup can change it before that point.
            string errorCode = "0";
            string errorMsg = string.Empty;
            // Filled by the validation call through its out parameter; it decides whether the
            // caller is treated as the super user and skips the department filter.
            string secretKey = string.Empty;
            // Accumulates the OutputData array text; it is either built row by row or replaced
            // with "[]" on a rejection path.
            string jsonString = string.Empty;
            // Gate order matters: if this check fails, no validation or query is attempted and the
            // call returns ErrCode "-99".
            if (Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // Besides the pass/fail result, this call supplies secretKey, which the rights
                // checks below compare with BusinessConfigObject.SuperUserName ignoring case.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out secretKey))
                {
                    // dt holds the permitted-personnel table for a restricted caller; it stays
                    // null for the super user and for a blank AppKey.
                    DataTable dt = null;
                    // rows is declared outside the loop: it is reassigned per row only when dt has
                    // rows, and otherwise stays null, so that only the super-user test can let a
                    // row through.
                    DataRow[] rows = null;
                    // The rights lookup runs only for a non-blank AppKey whose secret key is not
                    // the super user name. With a blank AppKey and a non-super key, dt stays null,
                    // no row passes the filter below, and the call still reports success with an
                    // empty array.
                    if ((AppKey.Trim().Length > 0 && secretKey.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        // The lookup is keyed by AppKey, not by secretKey.
                        MADTL.ORM.TabList tbList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Table index 1 of the returned list is used as the set of personnel this
                        // AppKey may see, so the list needs at least two tables and that second
                        // table must have rows.
                        if (tbList != null && tbList.Count > 1 && tbList.TableArray[1].Rows.Count > 0)
                        {
                            dt = tbList.TableArray[1];
                        }
                        else
                        {
                            // Setting "-3" here makes the errorCode test below skip the data
                            // query, and the else branch there sets OutputData to "[]".
                            errorCode = "-3";
                            errorMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }
                    // Reached with "0" for the super user, for a blank AppKey and for a restricted
                    // caller whose rights table has rows.
                    if (errorCode == "0")
                    {
                        // The code goes to the query unchanged; each returned row is then checked
                        // against the rights table on its own.
                        DataTable dataTable = ServiceFactory.CommQueryBLL.GetPersonCardInfosByPersonnelCode(PersonnelCode);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            // Each emitted object is followed by a comma and the last comma is
                            // stripped after the loop; if no row passes, the text is just "[" and
                            // becomes "[]".
                            jsonString += "[";
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                #region 数据读取
                                // Each row has its own try, so an exception, such as a missing
                                // column or a Balance that does not parse, logs the error and
                                // skips only that row while the loop goes on.
                                try
                                {
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        // The filter expression is built from the row's ID, so a
                                        // PersonnelID of 42 yields "PersonnelID=42" and the row is
                                        // kept only if the rights table holds that ID.
                                        rows = dt.Select("PersonnelID=" + dataTable.Rows[i]["PersonnelID"].ToString());
                                    }
                                    // A row is emitted when the caller's secret key matches the
                                    // super user name, or when the rights lookup above found the
                                    // row's PersonnelID.
                                    if (secretKey.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                                    {
                                        // These start empty so that a column that cannot be read
                                        // still yields an empty JSON string instead of ending the
                                        // row.
                                        string birthday = string.Empty;
                                        string accessionDate = string.Empty;
                                        string dimissionDate = string.Empty;
                                        string endTime = string.Empty;
                                        string tempCardStartTime = string.Empty;
                                        string tempCardEndTime = string.Empty;
                                        string lastCardEVTime = string.Empty;
                                        string personnelPhoto = string.Empty;
                                        byte[] photo = null;

                                        // Each date column is parsed with DateTime.Parse under the
                                        // current culture and rewritten as yyyy-MM-dd, dropping
                                        // any time part; when parsing throws, as for DBNull whose
                                        // text is empty, the raw text is kept, so an empty value
                                        // stays empty. The same pattern repeats for the other date
                                        // columns below.
                                        try
                                        {
                                            birthday = DateTime.Parse(dataTable.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { birthday = dataTable.Rows[i]["Birthday"].ToString(); }

                                        try
                                        {
                                            accessionDate = DateTime.Parse(dataTable.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { accessionDate = dataTable.Rows[i]["AccessionDate"].ToString(); }

                                        try
                                        {
                                            dimissionDate = DateTime.Parse(dataTable.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { dimissionDate = dataTable.Rows[i]["DimissionDate"].ToString(); }

                                        try
                                        {
                                            endTime = DateTime.Parse(dataTable.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { endTime = dataTable.Rows[i]["EndTime"].ToString(); }

                                        try
                                        {
                                            tempCardStartTime = DateTime.Parse(dataTable.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { tempCardStartTime = dataTable.Rows[i]["TempCardStartTime"].ToString(); }

                                        try
                                        {
                                            tempCardEndTime = DateTime.Parse(dataTable.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { tempCardEndTime = dataTable.Rows[i]["TempCardEndTime"].ToString(); }

                                        try
                                        {
                                            lastCardEVTime = DateTime.Parse(dataTable.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { lastCardEVTime = dataTable.Rows[i]["LastCardEVTime"].ToString(); }

                                        // A DBNull or non-binary photo fails the byte[] cast and
                                        // leaves personnelPhoto empty; otherwise the bytes become
                                        // Base64 text, which contains no characters that need JSON
                                        // escaping.
                                        try
                                        {
                                            photo = (byte[])dataTable.Rows[i]["PersonnelPhoto"];
                                            personnelPhoto = Convert.ToBase64String(photo);
                                        }
                                        catch { }

                                        // Flags default to false; bool.Parse accepts only "True"
                                        // or "False" ignoring case, so a DBNull or a value such as
                                        // "1" throws and leaves the flag false.
                                        bool isLose = false;
                                        bool isStop = false;
                                        bool isTemp = false;
                                        bool isSpecial = false;
                                        bool isFirst = false;
                                        bool isArea = false;
                                        bool deactivate = false;

                                        try
                                        {
                                            isLose = bool.Parse(dataTable.Rows[i]["IsLose"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isStop = bool.Parse(dataTable.Rows[i]["IsStop"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isTemp = bool.Parse(dataTable.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isSpecial = bool.Parse(dataTable.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isFirst = bool.Parse(dataTable.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isArea = bool.Parse(dataTable.Rows[i]["IsArea"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            deactivate = bool.Parse(dataTable.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch { }
                                        // SuperCardPIN has its own try: if the column is not in
                                        // the result the indexer throws, and the value stays empty
                                        // instead of ending the row.
                                        string superCardPIN = "";
                                        try
                                        {
                                            superCardPIN = dataTable.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }
                                        // The whole object is built in one expression before +=,
                                        // so an exception partway through leaves jsonString
                                        // unchanged and no half-written object is added. Text
                                        // columns go through ToJsonText; ID, count and PIN columns
                                        // are inserted raw. Name joins LastName and PersonnelName
                                        // with no separator, so "A" and "B" give "AB". Balance is
                                        // parsed as decimal and formatted with two decimals, so
                                        // 12.5 becomes 12.50; flags are written as the quoted
                                        // strings "True" or "False".
                                        jsonString += "{" + "\"PersonnelID\":" + dataTable.Rows[i]["PersonnelID"].ToString() + "," +
                                            "\"Name\":\"" + ToJsonText(dataTable.Rows[i]["LastName"]) + ToJsonText(dataTable.Rows[i]["PersonnelName"]) + "\"," +
                                            "\"DeptID\":" + dataTable.Rows[i]["DeptID"].ToString() + "," +
                                            "\"DeptName\":\"" + ToJsonText(dataTable.Rows[i]["DeptName"]) + "\"," +
                                            "\"GroupID\":" + dataTable.Rows[i]["GroupID"].ToString() + "," +
                                            "\"GroupName\":\"" + ToJsonText(dataTable.Rows[i]["GroupName"]) + "\"," +
                                            "\"LastName\":\"" + ToJsonText(dataTable.Rows[i]["LastName"]) + "\"," +
                                            "\"FirstName\":\"" + ToJsonText(dataTable.Rows[i]["PersonnelName"]) + "\"," +
                                            "\"PersonnelCode\":\"" + ToJsonText(dataTable.Rows[i]["PersonnelCode"]) + "\"," +
                                            "\"Gender\":\"" + ToJsonText(dataTable.Rows[i]["Sex"]) + "\"," +
                                            "\"IDCard\":\"" + ToJsonText(dataTable.Rows[i]["IDCard"]) + "\"," +
                                            "\"Birthday\":\"" + ToJsonText(birthday) + "\"," +
                                            "\"Marriage\":\"" + ToJsonText(dataTable.Rows[i]["Marriage"]) + "\"," +
                                            "\"Nativeplace\":\"" + ToJsonText(dataTable.Rows[i]["Nativeplace"]) + "\"," +
                                            "\"Nation\":\"" + ToJsonText(dataTable.Rows[i]["Nation"]) + "\"," +
                                            "\"AccessionDate\":\"" + ToJsonText(accessionDate) + "\"," +
                                            "\"DimissionDate\":\"" + ToJsonText(dimissionDate) + "\"," +
                                            "\"Duty\":\"" + ToJsonText(dataTable.Rows[i]["Duty"]) + "\"," +
                                            "\"Diploma\":\"" + ToJsonText(dataTable.Rows[i]["Diploma"]) + "\"," +
                                            "\"School\":\"" + ToJsonText(dataTable.Rows[i]["School"]) + "\"," +
                                            "\"Speciality\":\"" + ToJsonText(dataTable.Rows[i]["Speciality"]) + "\"," +
                                            "\"Address\":\"" + ToJsonText(dataTable.Rows[i]["Address"]) + "\"," +
                                            "\"Phone\":\"" + ToJsonText(dataTable.Rows[i]["Phone"]) + "\"," +
                                            "\"Email\":\"" + ToJsonText(dataTable.Rows[i]["Email"]) + "\"," +
                                            "\"Remark\":\"" + ToJsonText(dataTable.Rows[i]["Remark"]) + "\"," +
                                            "\"FloorNumber\":" + dataTable.Rows[i]["FloorNumber"].ToString() + "," +
                                            "\"HasPhoto\":\"" + ToJsonText(dataTable.Rows[i]["HasPhoto"]) + "\"," +
                                            "\"Photo\":\"" + personnelPhoto + "\"," +

                                            "\"IsLose\":\"" + isLose.ToString() + "\"," +
                                            "\"IsStop\":\"" + isStop.ToString() + "\"," +
                                            "\"Balance\":" + decimal.Parse(dataTable.Rows[i]["Balance"].ToString()).ToString("f2") + "," +
                                            "\"CardNo\":\"" + ToJsonText(dataTable.Rows[i]["CardNo"]) + "\"," +
                                            "\"EndTime\":\"" + ToJsonText(endTime) + "\"," +
                                            "\"AreaID\":" + dataTable.Rows[i]["AreaID"].ToString() + "," +
                                            "\"AreaName\":\"" + ToJsonText(dataTable.Rows[i]["AreaCHSName"]) + "\"," +
                                            "\"AreaENGName\":\"" + ToJsonText(dataTable.Rows[i]["AreaENGName"]) + "\"," +
                                            "\"CardPINID\":" + dataTable.Rows[i]["CardPINID"].ToString() + "," +
                                            "\"IsTemp\":\"" + isTemp.ToString() + "\"," +
                                            "\"IsSpecial\":\"" + isSpecial.ToString() + "\"," +
                                            "\"IsFirst\":\"" + isFirst.ToString() + "\"," +
                                            "\"IsArea\":\"" + isArea.ToString() + "\"," +
                                            "\"Deactivate\":\"" + deactivate.ToString() + "\"," +
                                            "\"DeactivateDays\":" + dataTable.Rows[i]["DeactivateDays"].ToString() + "," +
                                            "\"LastCardEVTime\":\"" + ToJsonText(lastCardEVTime) + "\"," +
                                            "\"CardPIN\":" + dataTable.Rows[i]["CardPIN"].ToString() + "," +
                                            "\"SuperCardPIN\":" + superCardPIN + "," +
                                            "\"TempCardStartTime\":\"" + ToJsonText(tempCardStartTime) + "\"," +
                                            "\"TempCardEndTime\":\"" + ToJsonText(tempCardEndTime) + "\"," +
                                            "\"CustomID\":" + dataTable.Rows[i]["CustomID"].ToString() + "," +
                                            "\"IsVisitor\":\"" + ToJsonText(dataTable.Rows[i]["IsVisitor"]) + "\"," +
                                            "\"MeetingPerson\":\"" + ToJsonText(dataTable.Rows[i]["MeetingPerson"]) + "\"," +
                                            "\"Purpose\":\"" + ToJsonText(dataTable.Rows[i]["Purpose"]) + "\"," +
                                            "\"IssueCode\":\"" + ToJsonText(dataTable.Rows[i]["IssueCode"]) + "\"},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log holds the exception message and the requested code;
                                    // the row is skipped and the loop continues with the next one.
                                    ErrorLog.Write("GetPersonCardInfoByCode,exception：" + ex.Message +
                                        ",input:PersonelCode " + PersonnelCode);
                                }
                                #endregion
                            }

                            // Removes only the single trailing comma left by the last emitted
                            // object, e.g. "[{..},{..}," becomes "[{..},{..}".
                            if (jsonString.EndsWith(","))
                            {
                                jsonString = jsonString.Substring(0, jsonString.Length - 1);
                            }
                            // Closing here yields "[]" when no row was emitted.
                            jsonString += "]";

                            // jsonString holds at least "[]" at this point, so this path reports
                            // "0" and "success" even when every row was filtered out or failed.
                            if (jsonString.Trim().Length > 0)
                            {
                                errorCode = "0";
                                errorMsg = "success";
                            }
                            else
                            {
                                errorCode = "-1";
                                errorMsg = "message：no data";
                            }
                        }
                        else
                        {
                            // The query returned null or no rows, so ErrCode "-1" is paired with
                            // an explicit empty array.
                            errorCode = "-1";
                            errorMsg = "message：no data";
                            jsonString = "[]";
                        }
                    }
                    else
                    {
                        // Reached only after the rights lookup set "-3"; the code and message set
                        // there are kept.
                        jsonString = "[]";
                    }
                }
                else
                {
                    // Validation failed, so no rights lookup or data query runs.
                    errorCode = "-2";
                    errorMsg = "message：invalid validcode";
                    jsonString = "[]";
                }
            }
            else
            {
                errorCode = "-99";
                errorMsg = "message：don't have permission to use the web service";
                jsonString = "[]";
            }
            // ErrCode and ErrMsg are inserted without escaping and come only from the fixed
            // strings above; jsonString is inserted as-is because it is already an array literal.
            string strJson = "{" +
                                "\"OutputFlag\":" +
                                "{" +
                                    "\"Function\":\"GetPersonCardInfoByCode\"," +
                                    "\"ErrCode\":\"" + errorCode + "\"," +
                                    "\"ErrMsg\":\"" + errorMsg + "\"" +
                                "}," +
                                "\"OutputData\":" + jsonString + "" +
                            "}";
            // The full response, including any Base64 photos, is logged before it is returned.
            ErrorLog.Write("GetPersonCardInfoByCode,output:" + strJson);
            return strJson;
        }


        /// <summary>
        /// Same flow, gates and ErrCode values as GetPersonCardInfoByCode, but the rows come from a
        /// query over StartPersonelID and EndPersonelID. Every field, including IDs, Balance and
        /// the PIN values, is written as a quoted, escaped JSON string, so clients of this method
        /// read numbers as text.
        /// </summary>
        [WebMethod]
        public string GetPersonCardInfos(string AppKey, string TimeStamp, int StartPersonelID, int EndPersonelID, string ValidCode)
        {
            ErrorLog.Write("GetPersonCardInfos,input" +
                                     ",AppKey：" + AppKey + 
                                     "，TimeStamp：" + TimeStamp + 
                                     "，Start PersonelID：" + StartPersonelID + 
                                     "，End PersonelID：" + EndPersonelID + 
                                     "，ValidCode：" + ValidCode);
            // As in the by-code method, the ConnectString setting must be present and is applied
            // before any query.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errorCode = "0"; 
            string errorMsg = string.Empty;
            string secretKey = string.Empty;
            string jsonString=string.Empty;
            if (Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                

                if (ValidateMD5(AppKey, TimeStamp, ValidCode,out secretKey))
                {
                    DataTable dt = null;
                    DataRow[] rows = null;
                    // Same rule as the by-code method: a blank AppKey or the super user name skips
                    // the rights lookup and leaves dt null.
                    if ((AppKey.Trim().Length > 0 && secretKey.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        MADTL.ORM.TabList tbList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The second table must exist and hold rows, or the call ends with ErrCode
                        // "-3".
                        if (tbList != null && tbList.Count > 1 && tbList.TableArray[1].Rows.Count > 0)
                        {
                            dt = tbList.TableArray[1];
                        }
                        else
                        {
                            errorCode = "-3";
                            errorMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }
                    if (errorCode == "0")
                    {
                        // Both bounds go to the query unchanged; nothing here orders them or
                        // limits the size of the range.
                        DataTable dataTable = ServiceFactory.CommQueryBLL.GetPersonCardInfos(StartPersonelID, EndPersonelID);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            // Same bracket-and-trailing-comma scheme as the by-code method.
                            jsonString += "[";
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                #region 数据读取
                                try
                                {
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        // The row is kept only if its PersonnelID is in the rights
                                        // table; rows in the range that the AppKey may not see are
                                        // left out without any error.
                                        rows = dt.Select("PersonnelID=" + dataTable.Rows[i]["PersonnelID"].ToString());
                                    }
                                    if (secretKey.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                                    {
                                        string birthday = string.Empty;
                                        string accessionDate = string.Empty;
                                        string dimissionDate = string.Empty;
                                        string endTime = string.Empty;
                                        string tempCardStartTime = string.Empty;
                                        string tempCardEndTime = string.Empty;
                                        string lastCardEVTime = string.Empty;
                                        string personnelPhoto = string.Empty;
                                        byte[] photo = null;

                                        // Same date handling as the by-code method: yyyy-MM-dd
                                        // when parsable, the raw text otherwise.
                                        try
                                        {
                                            birthday = DateTime.Parse(dataTable.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { birthday = dataTable.Rows[i]["Birthday"].ToString();}
                                        
                                        try
                                        {
                                            accessionDate = DateTime.Parse(dataTable.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { accessionDate = dataTable.Rows[i]["AccessionDate"].ToString();}
                                        
                                        try
                                        {
                                            dimissionDate = DateTime.Parse(dataTable.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { dimissionDate = dataTable.Rows[i]["DimissionDate"].ToString();}

                                        try
                                        {
                                            endTime = DateTime.Parse(dataTable.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { endTime = dataTable.Rows[i]["EndTime"].ToString();}
                                        
                                        try
                                        {
                                            tempCardStartTime = DateTime.Parse(dataTable.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { tempCardStartTime = dataTable.Rows[i]["TempCardStartTime"].ToString();}
                                        
                                        try
                                        {
                                            tempCardEndTime = DateTime.Parse(dataTable.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { tempCardEndTime = dataTable.Rows[i]["TempCardEndTime"].ToString();}

                                        try
                                        {
                                            lastCardEVTime = DateTime.Parse(dataTable.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { lastCardEVTime = dataTable.Rows[i]["LastCardEVTime"].ToString();}

                                        // A photo that is not a byte array leaves the Photo field
                                        // empty.
                                        try
                                        {
                                            photo = (byte[])dataTable.Rows[i]["PersonnelPhoto"];
                                            personnelPhoto = Convert.ToBase64String(photo);
                                        }
                                        catch { }

                                        // Flags stay false unless the column text parses as "True"
                                        // or "False".
                                        bool isLose = false;
                                        bool isStop = false;
                                        bool isTemp = false;
                                        bool isSpecial = false;
                                        bool isFirst = false;
                                        bool isArea = false;
                                        bool deactivate = false;

                                        try
                                        {
                                            isLose = bool.Parse(dataTable.Rows[i]["IsLose"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isStop = bool.Parse(dataTable.Rows[i]["IsStop"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isTemp = bool.Parse(dataTable.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isSpecial = bool.Parse(dataTable.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isFirst = bool.Parse(dataTable.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            isArea = bool.Parse(dataTable.Rows[i]["IsArea"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            deactivate = bool.Parse(dataTable.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch { }
                                        // A missing SuperCardPIN column leaves this empty, and it
                                        // is then written as an empty quoted string.
                                        string superCardPIN = "";
                                        try
                                        {
                                            superCardPIN = dataTable.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }
                                        // Unlike the by-code method, every value here is quoted
                                        // and passed through ToJsonText, so an empty SuperCardPIN
                                        // or a DBNull ID is written as an empty string. Balance
                                        // still goes through decimal.Parse, so a DBNull balance
                                        // throws and drops the row. As before, the object is
                                        // appended only after the whole expression has been built.
                                        jsonString += "{" + "\"PersonnelID\":\"" + ToJsonText(dataTable.Rows[i]["PersonnelID"]) + "\"," +
                                            "\"Name\":\"" + ToJsonText(dataTable.Rows[i]["LastName"]) + ToJsonText(dataTable.Rows[i]["PersonnelName"]) + "\"," +
                                            "\"DeptID\":\"" + ToJsonText(dataTable.Rows[i]["DeptID"]) + "\"," +
                                            "\"DeptName\":\"" + ToJsonText(dataTable.Rows[i]["DeptName"]) + "\"," +
                                            "\"GroupID\":\"" + ToJsonText(dataTable.Rows[i]["GroupID"]) + "\"," +
                                            "\"GroupName\":\"" + ToJsonText(dataTable.Rows[i]["GroupName"]) + "\"," +
                                            "\"LastName\":\"" + ToJsonText(dataTable.Rows[i]["LastName"]) + "\"," +
                                            "\"FirstName\":\"" + ToJsonText(dataTable.Rows[i]["PersonnelName"]) + "\"," +
                                            "\"PersonnelCode\":\"" + ToJsonText(dataTable.Rows[i]["PersonnelCode"]) + "\"," +
                                            "\"Gender\":\"" + ToJsonText(dataTable.Rows[i]["Sex"]) + "\"," +
                                            "\"IDCard\":\"" + ToJsonText(dataTable.Rows[i]["IDCard"]) + "\"," +
                                            "\"Birthday\":\"" + ToJsonText(birthday) + "\"," +
                                            "\"Marriage\":\"" + ToJsonText(dataTable.Rows[i]["Marriage"]) + "\"," +
                                            "\"Nativeplace\":\"" + ToJsonText(dataTable.Rows[i]["Nativeplace"]) + "\"," +
                                            "\"Nation\":\"" + ToJsonText(dataTable.Rows[i]["Nation"]) + "\"," +
                                            "\"AccessionDate\":\"" + ToJsonText(accessionDate) + "\"," +
                                            "\"DimissionDate\":\"" + ToJsonText(dimissionDate) + "\"," +
                                            "\"Duty\":\"" + ToJsonText(dataTable.Rows[i]["Duty"]) + "\"," +
                                            "\"Diploma\":\"" + ToJsonText(dataTable.Rows[i]["Diploma"]) + "\"," +
                                            "\"School\":\"" + ToJsonText(dataTable.Rows[i]["School"]) + "\"," +
                                            "\"Speciality\":\"" + ToJsonText(dataTable.Rows[i]["Speciality"]) + "\"," +
                                            "\"Address\":\"" + ToJsonText(dataTable.Rows[i]["Address"]) + "\"," +
                                            "\"Phone\":\"" + ToJsonText(dataTable.Rows[i]["Phone"]) + "\"," +
                                            "\"Email\":\"" + ToJsonText(dataTable.Rows[i]["Email"]) + "\"," +
                                            "\"Remark\":\"" + ToJsonText(dataTable.Rows[i]["Remark"]) + "\"," +
                                            "\"FloorNumber\":\"" + ToJsonText(dataTable.Rows[i]["FloorNumber"]) + "\"," +
                                            "\"HasPhoto\":\"" + ToJsonText(dataTable.Rows[i]["HasPhoto"]) + "\"," +
                                            "\"Photo\":\"" + personnelPhoto + "\"," +

                                            "\"IsLose\":\"" + isLose.ToString() + "\"," +
                                            "\"IsStop\":\"" + isStop.ToString() + "\"," +
                                            "\"Balance\":\"" + decimal.Parse(dataTable.Rows[i]["Balance"].ToString()).ToString("f2") + "\"," +
                                            "\"CardNo\":\"" + ToJsonText(dataTable.Rows[i]["CardNo"]) + "\"," +
                                            "\"EndTime\":\"" + ToJsonText(endTime) + "\"," +
                                            "\"AreaID\":\"" + ToJsonText(dataTable.Rows[i]["AreaID"]) + "\"," +
                                            "\"AreaName\":\"" + ToJsonText(dataTable.Rows[i]["AreaCHSName"]) + "\"," +
                                            "\"AreaENGName\":\"" + ToJsonText(dataTable.Rows[i]["AreaENGName"]) + "\"," +
                                            "\"CardPINID\":\"" + ToJsonText(dataTable.Rows[i]["CardPINID"]) + "\"," +
                                            "\"IsTemp\":\"" + isTemp.ToString() + "\"," +
                                            "\"IsSpecial\":\"" + isSpecial.ToString() + "\"," +
                                            "\"IsFirst\":\"" + isFirst.ToString() + "\"," +
                                            "\"IsArea\":\"" + isArea.ToString() + "\"," +
                                            "\"Deactivate\":\"" + deactivate.ToString() + "\"," +
                                            "\"DeactivateDays\":\"" + ToJsonText(dataTable.Rows[i]["DeactivateDays"]) + "\"," +
                                            "\"LastCardEVTime\":\"" + ToJsonText(lastCardEVTime) + "\"," +
                                            "\"CardPIN\":\"" + ToJsonText(dataTable.Rows[i]["CardPIN"]) + "\"," +
                                            "\"SuperCardPIN\":\"" + ToJsonText(superCardPIN) + "\"," +
                                            "\"TempCardStartTime\":\"" + ToJsonText(tempCardStartTime) + "\"," +
                                            "\"TempCardEndTime\":\"" + ToJsonText(tempCardEndTime) + "\"," +
                                            "\"CustomID\":\"" + ToJsonText(dataTable.Rows[i]["CustomID"]) + "\"," +
                                            "\"IsVisitor\":\"" + ToJsonText(dataTable.Rows[i]["IsVisitor"]) + "\"," +
                                            "\"MeetingPerson\":\"" + ToJsonText(dataTable.Rows[i]["MeetingPerson"]) + "\"," +
                                            "\"Purpose\":\"" + ToJsonText(dataTable.Rows[i]["Purpose"]) + "\"," +
                                            "\"IssueCode\":\"" + ToJsonText(dataTable.Rows[i]["IssueCode"]) + "\"},";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs both range bounds with the message, so the failing
                                    // range can be requested again; the loop then moves on to the
                                    // next row.
                                    ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message + 
                                        ",input:StartPersonelID " + StartPersonelID +
                                        ",EndPersonelID:" + EndPersonelID);
                                }
                                #endregion
                            }

                            // Removes the single trailing comma left after the last emitted
                            // object.
                            if (jsonString.EndsWith(","))
                            {
                                jsonString = jsonString.Substring(0, jsonString.Length - 1);
                            }
                            jsonString += "]";

                            // As in the by-code method, jsonString holds at least "[]" here, so
                            // this path reports success even when every row in the range was
                            // filtered out.
                            if (jsonString.Trim().Length > 0)
                            {
                                errorCode = "0";
                                errorMsg = "success";
                            }
                            else
                            {
                                errorCode = "-1";
                                errorMsg = "message：no data";
                            }
                        }
                        else
                        {
                            // The range query returned null or no rows.
                            errorCode = "-1";
                            errorMsg = "message：no data";
                            jsonString = "[]";
                        }
                    }
                    else
                    {
                        // Keeps the "-3" code and message set by the rights lookup.
                        jsonString = "[]";
                    }
                }
                else
                {
                    // Validation failed, so no rights lookup or range query runs.
                    errorCode = "-2";
                    errorMsg = "message：invalid validcode";
                    jsonString = "[]";
                }
            }
            else
            {
                // The service check failed before validation was attempted.
                errorCode = "-99";
                errorMsg = "message：don't have permission to use the web service";
                jsonString = "[]";
            }
            // The envelope matches the by-code method except for the Function name, which lets
            // clients tell the two responses apart.
            string strJson = "{" +
                                "\"OutputFlag\":" +
                                "{" +
                                    "\"Function\":\"GetPersonCardInfos\"," +
                                    "\"ErrCode\":\"" + errorCode + "\"," +
                                    "\"ErrMsg\":\"" + errorMsg + "\"" +
                                "}," +
                                "\"OutputData\":" + jsonString + "" +
                            "}";
            // The full response is logged before it is returned, as in the by-code method.
            ErrorLog.Write("GetPersonCardInfos,output:" + strJson);
            return strJson;
        }

        /// <summary>
        /// Prepares any column value for use inside a JSON string literal: Convert.ToString turns
        /// null and DBNull into an empty string, and HttpUtility.JavaScriptStringEncode escapes
        /// quotes, backslashes and control characters without adding surrounding quotes, so a"b
        /// becomes a\"b. Callers write the enclosing quotes themselves.
        /// </summary>
        private static string ToJsonText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }

       
    }
}
