/*
 * Two SOAP web methods that each return one page of personnel-and-card records for a department as
 * a hand-built JSON string. Both take the same path: log the inputs, set the connection string,
 * check that the web service is enabled, validate the check code, and check the operator's
 * department rights unless the caller is the super user. They then query the paging facade, turn
 * each DataTable row into a JSON object, wrap the array in an OutputFlag/OutputData envelope, log
 * it and return it. The by-code variant quotes every value and accepts a name filter. The by-ID
 * variant writes IDs and several numeric fields as bare JSON numbers.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Text;

using Integration.Interface.Business;
using System.Configuration;
using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using Integration.Business;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {

        /// <summary>
        /// 根据部门编号获取该部门下的门禁人员卡关系记录
        /// </summary>
        /// <param name="AppKey">密钥</param>
        /// <param name="TimeStamp">时间戳（格式：yyyy-MM-dd HH:mm:ss 的形式，当前时间）</param>
        /// <param name="DeptCode">部门编号</param>
        /// <param name="IncludeSubDept">是否包括子部门的人员</param>
        /// <param name="IsReturnPhoto">是否返回人员照片</param>
        /// <param name="PersonnelName">姓名（模糊查询）</param>
        /// <param name="PageIdx">第几个记录页序号</param>
        /// <param name="NumPerPage">每页多少条记录</param>
        /// <param name="ValidCode">校验码</param>
        /// <returns>{"OutputFlag":{"Function":"GetPersonCardInfosByDeptCode","ErrCode":"0","ErrMsg":"success"},"OutputData":
        /// [{"PersonnelID":"","Name":"","DeptID":"","DeptName":"","GroupID":"","GroupName":"",
        /// "LastName":"","FirstName":"","PersonnelCode":"","Gender":"","IDCard":"","Birthday":"",
        /// "Marriage":"","Nativeplace":"","Nation":"","AccessionDate":"","DimissionDate":"","Duty":"","Diploma":"",
        /// "School":"","Speciality":"","Address":"","Phone":"","Email":"","Remark":"","FloorNumber":0,
        /// "HasPhoto":"","Photo":"","IsLose":"false","IsStop":"false","Balance":"0.00","IsVisitor":"0",
        /// "MeetingPerson":"","Purpose":"","CardNo":"","EndTime":"","AreaID":"","AreaName":"","AreaENGName":"","CardPINID":"",
        /// "IsTemp":"false","IsSpecial":"false","IsFirst":"false","IsArea":"false","Deactivate":"false","DeactivateDays":"",
        /// "LastCardEVTime":"","CardPIN":"","SuperCardPIN":"","TempCardStartTime":"","TempCardEndTime":"","CustomID":"",
        /// "IssueCode":""}]}</returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptCode(string AppKey, string TimeStamp, string DeptCode, bool IncludeSubDept, bool IsReturnPhoto, string PersonnelName, int PageIdx, int NumPerPage, string ValidCode)
        {
            // The AppKey is masked as *** in the log, while every other input, including
            // ValidCode, is written verbatim. Booleans and ints are logged through ToString, so
            // the flags appear as True or False.
            ErrorLog.Write("GetPersonCardInfosByDeptCode,input,AppKey：***，TimeStamp：" + TimeStamp + "，DeptCode：" + DeptCode + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString() + "，PersonnelName：" + PersonnelName + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);
#region
            // The connection string is pushed into BusinessConfigObject on every call, before any
            // facade query runs. The ConnectString app setting must exist, because AppSettings
            // gives null for a missing key and Trim would then throw before any JSON is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode starts at "0", and each failed check overwrites it. The codes used here are
            // -99 when the service is disabled, -2 for a bad check code, -3 for a department
            // without rights and -1 for no data. Later branches read ErrCode == "0" to decide
            // whether to go on.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string message = string.Empty;
            // OutData accumulates the JSON array text for OutputData. Every branch leaves it
            // holding either "[]" or a bracketed list of row objects, so the envelope built at the
            // end is always complete.
            StringBuilder OutData = new StringBuilder();
            // These receive the page count and total record count from the facade result once a
            // non-empty page comes back.
            int TotalPages = 0;
            int TotalRows = 0;


            // This is a global switch checked before any credentials. When it reports false, the
            // call returns ErrCode -99 and never touches AppKey or ValidCode.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 checks AppKey, TimeStamp and ValidCode together and sets message
                // through its out parameter. That value is compared below with the super user name
                // to decide whether department rights apply.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out message) == true)
                {
                    // This holds the operator's permitted departments and stays null for the super
                    // user or an empty AppKey. In those cases no department restriction is
                    // applied.
                    DataTable OperatorDepts = null;
                    // The rights check is skipped when AppKey is blank or when message equals
                    // BusinessConfigObject.SuperUserName, ignoring case. For example, message
                    // "ADMIN" matches a configured super user name "admin", so that caller may
                    // read any department.
                    if (AppKey.Trim().Length > 0 && message.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Department rights are looked up by AppKey. The first table of the
                        // returned TabList is expected to have a DeptCode column, because that
                        // column is filtered next.
                        MADTL.ORM.TabList tbList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tbList != null && tbList.Count > 0)
                        {
                            // Only the first table of the TabList is used as the operator's
                            // department list.
                            OperatorDepts = tbList.TableArray[0];

                            // The DeptCode is embedded in a DataTable.Select filter, so each
                            // single quote is doubled to keep it inside the string literal. For
                            // example, A'B becomes DeptCode='A''B'. An empty DeptCode skips this
                            // test, so any operator with at least one rights table passes.
                            if (DeptCode.Length > 0 && OperatorDepts.Select("DeptCode='" + DeptCode.Replace("'", "''") + "'").Length == 0)
                            {
                                // The department exists but is not in the operator's list. ErrCode
                                // -3 stops the query step, and OutData is later set to an empty
                                // array.
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate personnel info of this department";
                            }
                        }
                        else
                        {
                            // A null or empty rights result is treated the same as having no right
                            // to the department.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }

                    // The query runs only when every earlier check left ErrCode at "0". Otherwise,
                    // the else below just emits an empty array and keeps the error already set.
                    if (ErrCode == "0")
                    {
                        // The facade does the paging itself and receives PageIdx, NumPerPage and
                        // PersonnelName as given. Note that its argument order puts IsReturnPhoto
                        // before IncludeSubDept, which differs from this method's own parameter
                        // order.
                        InfoFacadePageingUnit infoUnit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptCode(AppKey, DeptCode, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage, PersonnelName);
                        // A null unit, null table or zero rows all produce ErrCode -1 with "no
                        // data" and an empty array, not an error.
                        if (infoUnit != null && infoUnit.ResultDataTable != null && infoUnit.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dtResult = infoUnit.ResultDataTable;
                            TotalPages = infoUnit.TotalPage;
                            TotalRows = infoUnit.TotalRecord;

                            if (dtResult != null && dtResult.Rows.Count > 0)
                            {
                                // The array is opened here and closed after the loop. Each row
                                // appends its object followed by a comma, and the last comma is
                                // trimmed later.
                                OutData.Append("[");
                                // Each row is handled independently. A failure inside one row is
                                // caught by the row-level catch, so the remaining rows on the page
                                // are still written.
                                for (int i = 0; i < dtResult.Rows.Count; i++)
                                {
                                    // This row-level try covers everything that is not
                                    // individually guarded, such as a missing column or a Balance
                                    // that cannot be parsed. When it catches an exception, that
                                    // row's object is left out of the array.
                                    try
                                    {
                                        // The date fields default to empty strings. They are only
                                        // replaced when the column text parses as a DateTime.
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string EndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;

                                        // Photo stays empty unless IsReturnPhoto is set and the
                                        // PersonnelPhoto cell holds a byte array.
                                        string Photo = string.Empty;
                                        // A DBNull cell gives an empty string through ToString,
                                        // which DateTime.Parse rejects, so the field stays empty.
                                        // A parsed value is cut to yyyy-MM-dd and any time part is
                                        // dropped. This applies to LastCardEVTime too.
                                        try
                                        { Birthday = DateTime.Parse(dtResult.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { AccessionDate = DateTime.Parse(dtResult.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { DimissionDate = DateTime.Parse(dtResult.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { EndTime = DateTime.Parse(dtResult.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { TempCardStartTime = DateTime.Parse(dtResult.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { TempCardEndTime = DateTime.Parse(dtResult.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { LastCardEVTime = DateTime.Parse(dtResult.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        // Casting a DBNull cell to byte[] throws, and the empty
                                        // catch then leaves Photo empty. The bytes are
                                        // Base64-encoded; for example, bytes 01 02 03 become
                                        // "AQID".
                                        try
                                        {
                                            if (IsReturnPhoto)
                                            {
                                                byte[] tmp1 = (byte[])dtResult.Rows[i]["PersonnelPhoto"];
                                                Photo = Convert.ToBase64String(tmp1);
                                            }
                                        }
                                        catch { }

                                        // Every flag defaults to false. The flag is only replaced
                                        // when the column text parses as a boolean.
                                        bool IsLose = false;
                                        bool IsStop = false;
                                        bool IsTemp = false;
                                        bool IsSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool Deactivate = false;

                                        // bool.Parse accepts "True" or "False" in any case. Text
                                        // such as "1" or an empty DBNull value throws, and the
                                        // flag then stays false. The flags are written back with
                                        // bool.ToString, so the JSON carries "True" or "False".
                                        try
                                        { IsLose = bool.Parse(dtResult.Rows[i]["IsLose"].ToString()); }
                                        catch { }
                                        try
                                        { IsStop = bool.Parse(dtResult.Rows[i]["IsStop"].ToString()); }
                                        catch { }
                                        try
                                        { IsTemp = bool.Parse(dtResult.Rows[i]["IsTemp"].ToString()); }
                                        catch { }
                                        try
                                        { IsSpecial = bool.Parse(dtResult.Rows[i]["IsSpecial"].ToString()); }
                                        catch { }
                                        try
                                        { IsFirst = bool.Parse(dtResult.Rows[i]["IsFirst"].ToString()); }
                                        catch { }
                                        try
                                        { IsArea = bool.Parse(dtResult.Rows[i]["IsArea"].ToString()); }
                                        catch { }
                                        try
                                        { Deactivate = bool.Parse(dtResult.Rows[i]["Deactivate"].ToString()); }
                                        catch { }
                                        // CardPIN, CustomID and SuperCardPIN are read as raw text.
                                        // A missing column leaves the value empty instead of
                                        // dropping the row.
                                        string CardPIN = string.Empty;
                                        try
                                        { CardPIN = dtResult.Rows[i]["cardPIN"].ToString(); }
                                        catch { }

                                        string CustomID = string.Empty;
                                        try
                                        { CustomID = dtResult.Rows[i]["CustomID"].ToString(); }
                                        catch { }

                                        // Balance is parsed outside any inner try. An empty or
                                        // non-numeric value throws into the row-level catch, and
                                        // the whole row is then omitted. Parsed values are
                                        // formatted with two decimals, so 12.5 is written as
                                        // "12.50".
                                        decimal Balance = decimal.Parse(dtResult.Rows[i]["Balance"].ToString());
                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dtResult.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }

                                       

                                        // Values are concatenated straight into the JSON text.
                                        // Name joins LastName and PersonnelName with no separator,
                                        // FirstName comes from PersonnelName, Gender from Sex and
                                        // AreaName from AreaCHSName. FloorNumber is the only field
                                        // written without quotes.
                                        OutData.Append("{" +
                                            "\"PersonnelID\":" + "\"" + dtResult.Rows[i]["PersonnelID"].ToString() + "\"" + "," +
                                            "\"Name\":" + "\"" + dtResult.Rows[i]["LastName"].ToString() + dtResult.Rows[i]["PersonnelName"].ToString() + "\"" + "," +
                                            "\"DeptID\":" + "\"" + dtResult.Rows[i]["DeptID"].ToString() + "\"" + "," +
                                            "\"DeptName\":" + "\"" + dtResult.Rows[i]["DeptName"].ToString() + "\"" + "," +
                                            "\"GroupID\":" + "\"" + dtResult.Rows[i]["GroupID"].ToString() + "\"" + "," +
                                            "\"GroupName\":" + "\"" + dtResult.Rows[i]["GroupName"].ToString() + "\"" + "," +
                                            "\"LastName\":" + "\"" + dtResult.Rows[i]["LastName"].ToString() + "\"" + "," +
                                            "\"FirstName\":" + "\"" + dtResult.Rows[i]["PersonnelName"].ToString() + "\"" + "," +
                                            "\"PersonnelCode\":" + "\"" + dtResult.Rows[i]["PersonnelCode"].ToString() + "\"" + "," +
                                            "\"Gender\":" + "\"" + dtResult.Rows[i]["Sex"].ToString() + "\"" + "," +
                                            "\"IDCard\":" + "\"" + dtResult.Rows[i]["IDCard"].ToString() + "\"" + "," +
                                            "\"Birthday\":" + "\"" + Birthday + "\"" + "," +
                                            "\"Marriage\":" + "\"" + dtResult.Rows[i]["Marriage"].ToString() + "\"" + "," +
                                            "\"Nativeplace\":" + "\"" + dtResult.Rows[i]["Nativeplace"].ToString() + "\"" + "," +
                                            "\"Nation\":" + "\"" + dtResult.Rows[i]["Nation"].ToString() + "\"" + "," +
                                            "\"AccessionDate\":" + "\"" + AccessionDate + "\"" + "," +
                                            "\"DimissionDate\":" + "\"" + DimissionDate + "\"" + "," +
                                            "\"Duty\":" + "\"" + dtResult.Rows[i]["Duty"].ToString() + "\"" + "," +
                                            "\"Diploma\":" + "\"" + dtResult.Rows[i]["Diploma"].ToString() + "\"" + "," +
                                            "\"School\":" + "\"" + dtResult.Rows[i]["School"].ToString() + "\"" + "," +
                                            "\"Speciality\":" + "\"" + dtResult.Rows[i]["Speciality"].ToString() + "\"" + "," +
                                            "\"Address\":" + "\"" + dtResult.Rows[i]["Address"].ToString() + "\"" + "," +
                                            "\"Phone\":" + "\"" + dtResult.Rows[i]["Phone"].ToString() + "\"" + "," +
                                            "\"Email\":" + "\"" + dtResult.Rows[i]["Email"].ToString() + "\"" + "," +
                                            "\"Remark\":" + "\"" + dtResult.Rows[i]["Remark"].ToString() + "\"" + "," +
                                            "\"FloorNumber\":" + dtResult.Rows[i]["FloorNumber"].ToString() + "," +
                                            "\"HasPhoto\":" + "\"" + dtResult.Rows[i]["HasPhoto"].ToString() + "\"" + "," +
                                            "\"Photo\":" + "\"" + Photo + "\"" + "," +
                                            "\"IsLose\":" + "\"" + IsLose.ToString() + "\"" + "," +
                                            "\"IsStop\":" + "\"" + IsStop.ToString() + "\"" + "," +
                                            "\"Balance\":" + "\"" + Balance.ToString("f2") + "\"" + "," +
                                            "\"IsVisitor\":" + "\"" + dtResult.Rows[i]["IsVisitor"].ToString() + "\"" + "," +
                                             "\"MeetingPerson\":" + "\"" + dtResult.Rows[i]["MeetingPerson"].ToString() + "\"" + "," +
                                            "\"Purpose\":" + "\"" + dtResult.Rows[i]["Purpose"].ToString() + "\"" + "," +
                                            "\"CardNo\":" + "\"" + dtResult.Rows[i]["CardNo"].ToString() + "\"" + "," +
                                             "\"EndTime\":" + "\"" + EndTime + "\"" + "," +
                                            "\"AreaID\":" + "\"" + dtResult.Rows[i]["AreaID"].ToString() + "\"" + "," +
                                           "\"AreaName\":" + "\"" + dtResult.Rows[i]["AreaCHSName"].ToString() + "\"" + "," +
                                             "\"AreaENGName\":" + "\"" + dtResult.Rows[i]["AreaENGName"].ToString() + "\"" + "," +
                                            "\"CardPINID\":" + "\"" + dtResult.Rows[i]["CardPINID"].ToString() + "\"" + "," +
                                              "\"IsTemp\":" + "\"" + IsTemp.ToString() + "\"" + "," +
                                              "\"IsSpecial\":" + "\"" + IsSpecial.ToString() + "\"" + "," +
                                               "\"IsFirst\":" + "\"" + IsFirst.ToString() + "\"" + "," +
                                               "\"IsArea\":" + "\"" + IsArea.ToString() + "\"" + "," +
                                               "\"Deactivate\":" + "\"" + Deactivate.ToString() + "\"" + "," +
                                               "\"DeactivateDays\":" + "\"" + dtResult.Rows[i]["DeactivateDays"].ToString() + "\"" + "," +
                                               "\"LastCardEVTime\":" + "\"" + LastCardEVTime + "\"" + "," +
                                               "\"CardPIN\":" + "\"" + CardPIN + "\"" + "," +
                                              "\"SuperCardPIN\":" + "\"" + SuperCardPIN + "\"" + "," +
                                             "\"TempCardStartTime\":" + "\"" + TempCardStartTime + "\"" + "," +
                                             "\"TempCardEndTime\":" + "\"" + TempCardEndTime + "\"" + "," +
                                             "\"CustomID\":" + "\"" + CustomID + "\"" + "," +
                                             "\"IssueCode\":" + "\"" + dtResult.Rows[i]["IssueCode"].ToString() + "\"" +
                                            "},");
                                    }
                                    catch (Exception Ex)
                                    {
                                        // A failed row is logged with the exception message,
                                        // DeptCode and IncludeSubDept, and the loop moves on to
                                        // the next row.
                                        ErrorLog.Write("GetPersonCardInfosByDeptCode,exception：" + Ex.Message + ",input:DeptCode " + DeptCode + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }
                                }

                                // This drops the final character, which is the comma after the
                                // last object. For example, "[{..},{..}," becomes "[{..},{..}".
                                if (OutData.Length > 0) { OutData = OutData.Remove(OutData.Length - 1, 1); }
                                OutData.Append("]");

                                // After the closing bracket the builder is not empty, so this sets
                                // ErrCode back to "0" with "success".
                                if (OutData.ToString().Trim().Length > 0)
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
                                // This branch repeats the empty-table result used when the facade
                                // returns nothing.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                OutData.Append("[]");
                            }
                        }
                        else
                        {
                            // No page came back from the facade, so the caller gets ErrCode -1 and
                            // an empty OutputData array.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            OutData.Append("[]");
                        }
                    }
                    else
                    { OutData.Append("[]"); }
                }
                else
                {
                    // The check code failed. Department rights are not consulted and no data is
                    // queried.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    OutData.Append("[]");
                }
            }
            else
            {
                // The web service switch is off. This is the outermost failure and is reported as
                // -99.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutData.Append("[]");
            }

            // The envelope is assembled by hand. Function names the method, ErrCode is always a
            // quoted string and OutputData is the raw array text. ErrMsg is inserted as it is, so
            // it must not contain quotes.
            string ReturnStr = "{\"OutputFlag\":{\"Function\":\"GetPersonCardInfosByDeptCode\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutData.ToString() + "}";
#endregion
            // The complete response, including any Base64 photos and card PINs, is written to the
            // error log before it is returned.
            ErrorLog.Write("GetPersonCardInfosByDeptCode,output:" + ReturnStr);

            return ReturnStr;
        }

        /// <summary>
        /// 根据部门ID获取该部门下的门禁人员卡关系记录
        /// </summary>
        /// <param name="AppKey">密钥</param>
        /// <param name="TimeStamp">时间戳（格式：yyyy-MM-dd HH:mm:ss 的形式，当前时间）</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="IncludeSubDept">是否包括子部门的人员</param>
        /// <param name="IsReturnPhoto">是否返回人员照片</param>
        /// <param name="PageIdx">第几个记录页序号</param>
        /// <param name="NumPerPage">每页多少条记录</param>
        /// <param name="ValidCode">校验码</param>
        /// <returns>{"OutputFlag":{"Function":"GetPersonCardInfosByDeptID","ErrCode":"0","ErrMsg":"success"},"OutputData":
        /// [{"PersonnelID":0,"Name":"","DeptID":0,"DeptName":"","GroupID":0,"GroupName":"",
        /// "LastName":"","FirstName":"","PersonnelCode":"","Gender":"","IDCard":"","Birthday":"",
        /// "Marriage":"","Nativeplace":"","Nation":"","AccessionDate":"","DimissionDate":"","Duty":"","Diploma":"",
        /// "School":"","Speciality":"","Address":"","Phone":"","Email":"","Remark":"","FloorNumber":0,
        /// "HasPhoto":"","Photo":"","IsLose":"false","IsStop":"false","Balance":0.00,"IsVisitor":"0",
        /// "MeetingPerson":"","Purpose":"","CardNo":"","EndTime":"","AreaID":0,"AreaName":"","AreaENGName":"","CardPINID":0,
        /// "IsTemp":"false","IsSpecial":"false","IsFirst":"false","IsArea":"false","Deactivate":"false","DeactivateDays":0,
        /// "LastCardEVTime":"","CardPIN":0,"SuperCardPIN":0,"TempCardStartTime":"","TempCardEndTime":"","CustomID":1,
        /// "IssueCode":""}]}</returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, int PageIdx, int NumPerPage, string ValidCode)
        {
            // This logs the same inputs as the by-code variant, with DeptID in place of DeptCode
            // and with no name filter. AppKey is again masked.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：***，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);
#region
            // The connection string must be set before the rights lookup and the paging query
            // below use the facade.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string message = string.Empty;
            StringBuilder OutData = new StringBuilder();
            int TotalPages = 0;
            int TotalRows = 0;


            // A disabled web service short-circuits to ErrCode -99 before the check code is read.
            if (DataCatch.ValidateSuppportWebService())
            {
                // This uses the same check-code validation as the by-code variant. Its out message
                // decides whether the caller is the super user.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out message) == true)
                {
                    DataTable OperatorDepts = null;
                    // Department rights are skipped for an empty AppKey or for the super user
                    // name, compared ignoring case.
                    if (AppKey.Trim().Length > 0 && message.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        MADTL.ORM.TabList tbList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tbList != null && tbList.Count > 0)
                        {
                            OperatorDepts = tbList.TableArray[0];

                            // Only a positive DeptID is checked against the operator's list, using
                            // a numeric filter such as DeptID=5 on the DeptID column. A DeptID of
                            // zero or less passes without any department restriction.
                            if (DeptID>0 && OperatorDepts.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate personnel info of this department";
                            }
                        }
                        else
                        {
                            // No rights table for this AppKey is reported as -3, the same as a
                            // department outside the operator's list.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }

                    if (ErrCode == "0")
                    {
                        // Unlike the by-code variant, no name filter is passed. The facade
                        // receives DeptID, the photo and sub-department flags, and the paging
                        // values.
                        InfoFacadePageingUnit infoUnit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID(AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage);
                        // An empty page gives ErrCode -1 and "[]". The row loop runs only when at
                        // least one row exists.
                        if (infoUnit != null && infoUnit.ResultDataTable != null && infoUnit.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dtResult = infoUnit.ResultDataTable;
                            TotalPages = infoUnit.TotalPage;
                            TotalRows = infoUnit.TotalRecord;

                            if (dtResult != null && dtResult.Rows.Count > 0)
                            {
                                OutData.Append("[");
                                // Each row's object is appended with a trailing comma. A row that
                                // throws is logged and left out, and the loop continues.
                                for (int i = 0; i < dtResult.Rows.Count; i++)
                                {
                                    try
                                    {
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string EndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;

                                        string Photo = string.Empty;
                                        // Dates are parsed from the cell text and written as
                                        // yyyy-MM-dd. Empty or unparsable cells leave the field as
                                        // an empty string.
                                        try
                                        { Birthday = DateTime.Parse(dtResult.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { AccessionDate = DateTime.Parse(dtResult.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { DimissionDate = DateTime.Parse(dtResult.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { EndTime = DateTime.Parse(dtResult.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { TempCardStartTime = DateTime.Parse(dtResult.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { TempCardEndTime = DateTime.Parse(dtResult.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        { LastCardEVTime = DateTime.Parse(dtResult.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try
                                        {
                                            // The photo is encoded only when requested and only
                                            // when the cell holds bytes. Otherwise, Photo remains
                                            // empty.
                                            if (IsReturnPhoto)
                                            {
                                                byte[] tmp1 = (byte[])dtResult.Rows[i]["PersonnelPhoto"];
                                                Photo = Convert.ToBase64String(tmp1);
                                            }
                                        }
                                        catch { }

                                        bool IsLose = false;
                                        bool IsStop = false;
                                        bool IsTemp = false;
                                        bool IsSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool Deactivate = false;

                                        // Flags that are not valid boolean text stay false. Parsed
                                        // flags are written as "True" or "False".
                                        try
                                        { IsLose = bool.Parse(dtResult.Rows[i]["IsLose"].ToString()); }
                                        catch { }
                                        try
                                        { IsStop = bool.Parse(dtResult.Rows[i]["IsStop"].ToString()); }
                                        catch { }
                                        try
                                        { IsTemp = bool.Parse(dtResult.Rows[i]["IsTemp"].ToString()); }
                                        catch { }
                                        try
                                        { IsSpecial = bool.Parse(dtResult.Rows[i]["IsSpecial"].ToString()); }
                                        catch { }
                                        try
                                        { IsFirst = bool.Parse(dtResult.Rows[i]["IsFirst"].ToString()); }
                                        catch { }
                                        try
                                        { IsArea = bool.Parse(dtResult.Rows[i]["IsArea"].ToString()); }
                                        catch { }
                                        try
                                        { Deactivate = bool.Parse(dtResult.Rows[i]["Deactivate"].ToString()); }
                                        catch { }
                                        // CardPIN, CustomID and SuperCardPIN are later written
                                        // unquoted as JSON numbers, so their column text is
                                        // inserted exactly as read.
                                        string CardPIN = string.Empty;
                                        try
                                        { CardPIN = dtResult.Rows[i]["cardPIN"].ToString(); }
                                        catch { }

                                        string CustomID = string.Empty;
                                        try
                                        { CustomID = dtResult.Rows[i]["CustomID"].ToString(); }
                                        catch { }

                                        // SuperCardPIN defaults to an empty string when the column
                                        // is missing.
                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dtResult.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }

                                        // In this variant PersonnelID, DeptID, GroupID,
                                        // FloorNumber, Balance, AreaID, CardPINID, DeactivateDays,
                                        // CardPIN, SuperCardPIN and CustomID are written as bare
                                        // values, and the rest are quoted. Balance is parsed
                                        // inline with two decimals, so a bad value throws into the
                                        // row-level catch and drops the row.
                                        OutData.Append("{" +
                                            "\"PersonnelID\":" + dtResult.Rows[i]["PersonnelID"].ToString() + "," +
                                            "\"Name\":" + "\"" + dtResult.Rows[i]["LastName"].ToString() + dtResult.Rows[i]["PersonnelName"].ToString() + "\"" + "," +
                                            "\"DeptID\":" + dtResult.Rows[i]["DeptID"].ToString() + "," +
                                            "\"DeptName\":" + "\"" + dtResult.Rows[i]["DeptName"].ToString() + "\"" + "," +
                                            "\"GroupID\":" + dtResult.Rows[i]["GroupID"].ToString() + "," +
                                            "\"GroupName\":" + "\"" + dtResult.Rows[i]["GroupName"].ToString() + "\"" + "," +
                                            "\"LastName\":" + "\"" + dtResult.Rows[i]["LastName"].ToString() + "\"" + "," +
                                            "\"FirstName\":" + "\"" + dtResult.Rows[i]["PersonnelName"].ToString() + "\"" + "," +
                                            "\"PersonnelCode\":" + "\"" + dtResult.Rows[i]["PersonnelCode"].ToString() + "\"" + "," +
                                            "\"Gender\":" + "\"" + dtResult.Rows[i]["Sex"].ToString() + "\"" + "," +
                                            "\"IDCard\":" + "\"" + dtResult.Rows[i]["IDCard"].ToString() + "\"" + "," +
                                            "\"Birthday\":" + "\"" + Birthday + "\"" + "," +
                                            "\"Marriage\":" + "\"" + dtResult.Rows[i]["Marriage"].ToString() + "\"" + "," +
                                            "\"Nativeplace\":" + "\"" + dtResult.Rows[i]["Nativeplace"].ToString() + "\"" + "," +
                                            "\"Nation\":" + "\"" + dtResult.Rows[i]["Nation"].ToString() + "\"" + "," +
                                            "\"AccessionDate\":" + "\"" + AccessionDate + "\"" + "," +
                                            "\"DimissionDate\":" + "\"" + DimissionDate + "\"" + "," +
                                            "\"Duty\":" + "\"" + dtResult.Rows[i]["Duty"].ToString() + "\"" + "," +
                                            "\"Diploma\":" + "\"" + dtResult.Rows[i]["Diploma"].ToString() + "\"" + "," +
                                            "\"School\":" + "\"" + dtResult.Rows[i]["School"].ToString() + "\"" + "," +
                                            "\"Speciality\":" + "\"" + dtResult.Rows[i]["Speciality"].ToString() + "\"" + "," +
                                            "\"Address\":" + "\"" + dtResult.Rows[i]["Address"].ToString() + "\"" + "," +
                                            "\"Phone\":" + "\"" + dtResult.Rows[i]["Phone"].ToString() + "\"" + "," +
                                            "\"Email\":" + "\"" + dtResult.Rows[i]["Email"].ToString() + "\"" + "," +
                                            "\"Remark\":" + "\"" + dtResult.Rows[i]["Remark"].ToString() + "\"" + "," +
                                            "\"FloorNumber\":" + dtResult.Rows[i]["FloorNumber"].ToString() + "," +
                                            "\"HasPhoto\":" + "\"" + dtResult.Rows[i]["HasPhoto"].ToString() + "\"" + "," +
                                            "\"Photo\":" + "\"" + Photo + "\"" + "," +
                                            "\"IsLose\":" + "\"" + IsLose.ToString() + "\"" + "," +
                                            "\"IsStop\":" + "\"" + IsStop.ToString() + "\"" + "," +
                                            "\"Balance\":" + decimal.Parse(dtResult.Rows[i]["Balance"].ToString()).ToString("f2") + "," +
                                            "\"IsVisitor\":" + "\"" + dtResult.Rows[i]["IsVisitor"].ToString() + "\"" + "," +
                                             "\"MeetingPerson\":" + "\"" + dtResult.Rows[i]["MeetingPerson"].ToString() + "\"" + "," +
                                            "\"Purpose\":" + "\"" + dtResult.Rows[i]["Purpose"].ToString() + "\"" + "," +
                                            "\"CardNo\":" + "\"" + dtResult.Rows[i]["CardNo"].ToString() + "\"" + "," +
                                             "\"EndTime\":" + "\"" + EndTime + "\"" + "," +
                                            "\"AreaID\":" + dtResult.Rows[i]["AreaID"].ToString() + "," +
                                           "\"AreaName\":" + "\"" + dtResult.Rows[i]["AreaCHSName"].ToString() + "\"" + "," +
                                             "\"AreaENGName\":" + "\"" + dtResult.Rows[i]["AreaENGName"].ToString() + "\"" + "," +
                                            "\"CardPINID\":" + dtResult.Rows[i]["CardPINID"].ToString() + "," +
                                              "\"IsTemp\":" + "\"" + IsTemp.ToString() + "\"" + "," +
                                              "\"IsSpecial\":" + "\"" + IsSpecial.ToString() + "\"" + "," +
                                               "\"IsFirst\":" + "\"" + IsFirst.ToString() + "\"" + "," +
                                               "\"IsArea\":" + "\"" + IsArea.ToString() + "\"" + "," +
                                               "\"Deactivate\":" + "\"" + Deactivate.ToString() + "\"" + "," +
                                               "\"DeactivateDays\":" + dtResult.Rows[i]["DeactivateDays"].ToString() + "," +
                                               "\"LastCardEVTime\":" + "\"" + LastCardEVTime + "\"" + "," +
                                               "\"CardPIN\":" + CardPIN + "," +
                                              "\"SuperCardPIN\":" + SuperCardPIN + "," +
                                             "\"TempCardStartTime\":" + "\"" + TempCardStartTime + "\"" + "," +
                                             "\"TempCardEndTime\":" + "\"" + TempCardEndTime + "\"" + "," +
                                             "\"CustomID\":" + CustomID + "," +
                                             "\"IssueCode\":" + "\"" + dtResult.Rows[i]["IssueCode"].ToString() + "\"" +
                                            "},");
                                    }
                                    catch (Exception Ex)
                                    {
                                        // A failed row is logged with DeptID and IncludeSubDept
                                        // under the label GetPersonCardInfos, and processing moves
                                        // to the next row.
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + Ex.Message + ",input:DeptID "  + DeptID.ToString() + ",IncludeSubDept:"  + IncludeSubDept.ToString());
                                    }
                                }

                                // This removes the comma left after the last row object before the
                                // array is closed.
                                if (OutData.Length > 0) { OutData = OutData.Remove(OutData.Length - 1, 1); }
                                OutData.Append("]");

                                // The array text is now closed, so the result is reported as
                                // success.
                                if (OutData.ToString().Trim().Length > 0)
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
                                OutData.Append("[]");
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            OutData.Append("[]");
                        }
                    }
                    else
                    { OutData.Append("[]"); }
                }
                else
                {
                    // An invalid check code gives -2 with an empty array, and no rights lookup or
                    // query is made.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    OutData.Append("[]");
                }
            }
            else
            {
                // The service switch is off, so the caller gets -99 with an empty array.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutData.Append("[]");
            }

            // This builds the same envelope as the by-code variant, but with the Function field
            // set to GetPersonCardInfosByDeptID.
            string ReturnStr = "{\"OutputFlag\":{\"Function\":\"GetPersonCardInfosByDeptID\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutData.ToString() + "}";
#endregion
            // The full response text is logged just before it is returned to the SOAP caller.
            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + ReturnStr);

            return ReturnStr;
        }

    }
}
