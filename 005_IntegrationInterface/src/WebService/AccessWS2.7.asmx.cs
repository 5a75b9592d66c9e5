/*
 * Implements three SOAP/script web methods that return personnel and card records as hand-built
 * JSON text inside a fixed envelope of the form
 * {"OutputFlag":{"Function","ErrCode","ErrMsg"},"OutputData":[...]}. Each method follows the same
 * path: log the input, point the business layer at the configured connection string, and check
 * that the web service is enabled. It then checks the ValidCode through ValidateMD5, which also
 * yields the operator name, and, for non-super operators, loads their department and personnel
 * rights through GetOperatorsDeptRight. Only when the status code is still "0" does it query rows
 * and serialise each row field by field, logging and skipping a row whose conversion throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using Integration.Interface.VO;

using Integration.Interface.Business;
using Integration.Interface.Manager;
using System.Configuration;
using Integration.Business.Facade.Entity;
using Integration.Interface.ENT;
using Integration.Business.Facade.Enum;
using Integration.Business;
using MADTL.BusinessLogicLayer;
using MADTL.ORM;
using System.Drawing.Imaging;
using System.Web.Script.Serialization;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]

    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取部门下的员工的卡片信息(分页输出：PageIdx从1开始，NumPerPage每页输出记录数)
        /// </summary>
        /// <param name="AppKey">操作人APPKey</param>
        /// <param name="TimeStamp">目标服务器时间戳</param>
        /// <param name="DeptID">目标部门ID</param>
        /// <param name="IncludeSubDept">是否包含子部门</param>
        /// <param name="IsReturnPhoto">是否返回照片</param>
        /// <param name="PageIdx">数据页码</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">验证码：Md5[APPKey+TimeStamp+ApplySecretKey]</param>
        /// <returns>返回员工卡片信息和分页信息</returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID2(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, Boolean IsReturnPhoto, string PersonnelName, int PageIdx, int NumPerPage, string ValidCode)
        {
            // The raw input, including ValidCode, is written to the log before any check, so
            // rejected calls are recorded as well. The connection string is then read from
            // AppSettings and trimmed; if the "ConnectString" key is absent, Trim on null throws
            // before any status code is set.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：" +
                            AppKey + "，TimeStamp："
                            + TimeStamp + "，DeptID："
                            + DeptID.ToString() + "，IncludeSubDept："
                            + IncludeSubDept.ToString() + "，IsReturnPhoto："
                            + IsReturnPhoto.ToString() + "，PersonnelName："
                            + PersonnelName + "，PageIdx："
                            + PageIdx.ToString() + "，NumPerPage："
                            + NumPerPage.ToString() + "，ValidCode："
                            + ValidCode);


            //设置当代业务配置对象中的数据库链接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode starts as "0" and each later stage runs only while it is still "0". The
            // values set below are -99 (service disabled), -2 (ValidCode rejected), -3 (no rights
            // for the department) and -1 (query returned no rows).
            string OutputFlag_Code = "0";
            string OutputFlag_Msg = string.Empty;

            // Filled through the out parameter of ValidateMD5 and compared case-insensitively,
            // through ToUpper on both sides, with BusinessConfigObject.SuperUserName to decide
            // whether the rights check runs at all.
            string validOperator = string.Empty;
            // Collects the JSON array text: it starts empty, becomes "[" plus comma-terminated
            // objects while rows are read, and every failure branch overwrites it with "[]".
            string OutputData = string.Empty;
            int totalPage = 0;
            int totalRecord = 0;
            //1.验证webservice是否开启
            if (DataCatch.ValidateSuppportWebService())
            {
                //2.验证Md5合法性
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out validOperator))
                {
                    //3.获取权限下的部门信息
                    DataTable dtPermissionDept = null;
                    //3.1App对应的Operators
                    if (AppKey.Trim().Length > 0 && validOperator.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // The rights lookup runs only for a non-blank AppKey whose operator is not
                        // the super user. A blank AppKey or the super user skips it, and the query
                        // below then runs with no department restriction here. AppKey must not be
                        // null, because Trim is called on it.
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tabList != null && tabList.Count > 0)
                        {
                            // Only the first table of the TabList is used here; it holds one row
                            // per department the operator may access, and it is matched on its
                            // DeptID column.
                            dtPermissionDept = tabList.TableArray[0];
                            // DataTable.Select with a filter such as "DeptID=12" returns the
                            // matching rows; zero matches means the department is outside the
                            // operator's rights. A DeptID of 0 or below skips this check, so the
                            // request is not refused here for lack of a department match.
                            if (DeptID > 0 && dtPermissionDept.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                OutputFlag_Code = "-3";
                                OutputFlag_Msg = "message：don't have permission to operate personnel info of this department";
                            }
                        }
                        else
                        {
                            // A null or empty TabList is treated as having no rights at all,
                            // whatever DeptID was requested.
                            OutputFlag_Code = "-3";
                            OutputFlag_Msg = "message：don't have permission to operate personnel info of this department";
                        }
                    }
                    //4.获取权限内的卡片信息
                    if (OutputFlag_Code == "0")
                    {

                        // The business layer does the filtering by department, sub-departments,
                        // name and page, and returns the page's rows together with TotalPage and
                        // TotalRecord; PersonnelName is passed through as given.
                        InfoFacadePageingUnit pagingUnitResult = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID(AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage, PersonnelName);
                        // A null result, a null table or zero rows all end as code -1 with an
                        // empty array, handled by the else branch further down.
                        if (pagingUnitResult != null && pagingUnitResult.ResultDataTable != null && pagingUnitResult.ResultDataTable.Rows.Count > 0)
                        {
                            System.Data.DataTable dt = pagingUnitResult.ResultDataTable;
                            totalPage = pagingUnitResult.TotalPage;
                            totalRecord = pagingUnitResult.TotalRecord;

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Each serialised row is appended with a trailing comma, and the
                                // last comma is cut off after the loop, so the array stays valid
                                // whatever number of rows succeed.
                                OutputData += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // This outer try covers one row. Any exception from a column
                                    // read directly in the concatenation, such as a missing column
                                    // or an empty Balance, drops the whole row, logs it and moves
                                    // to the next row.
                                    try
                                    {
                                        // The date strings start empty and stay empty when the
                                        // column is null or cannot be parsed, so a missing date is
                                        // emitted as "" rather than failing the row.
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string EndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PersonnelPhoto64 = string.Empty;
                                        
                                        // DBNull.ToString() gives "", which makes DateTime.Parse
                                        // throw, and the empty catch leaves Birthday as "". A
                                        // value for 5 March 2020 at 00:00 is output as
                                        // "2020-03-05", with the time part dropped. The same
                                        // pattern repeats for each date column below.
                                        try { Birthday = System.DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { AccessionDate = System.DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { DimissionDate = System.DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { EndTime = System.DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { TempCardStartTime = System.DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { TempCardEndTime = System.DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }
                                        try { LastCardEVTime = System.DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd"); }
                                        catch { }

                                        // The photo is read only when IsReturnPhoto is true. A
                                        // DBNull cell fails the byte[] cast and the catch leaves
                                        // Photo as "". Otherwise the bytes are Base64-encoded; for
                                        // example the bytes 0x01 0x02 0x03 become "AQID".
                                        try { if (IsReturnPhoto) { byte[] bytes = (byte[])dt.Rows[i]["PersonnelPhoto"]; PersonnelPhoto64 = Convert.ToBase64String(bytes); } }
                                        catch { }
                                        //改为 true/false
                                        Boolean IsLose = false;
                                        // These flags default to false. Boolean.Parse accepts only
                                        // "True" or "False" in any letter case, so a value such as
                                        // "1" or a null cell throws, is caught, and leaves the
                                        // flag false.
                                        Boolean IsStop = false;
                                        Boolean IsTemp = false;
                                        Boolean IsSpecial = false;
                                        Boolean IsFirst = false;
                                        Boolean IsArea = false;
                                        Boolean Deactivate = false;
                                        // Each flag is later written as the quoted text "True" or
                                        // "False", because bool.ToString() is concatenated between
                                        // quotes.
                                        try { IsLose = Boolean.Parse(dt.Rows[i]["IsLose"].ToString()); }
                                        catch { }
                                        try { IsStop = Boolean.Parse(dt.Rows[i]["IsStop"].ToString()); }
                                        catch { }
                                        try { IsTemp = Boolean.Parse(dt.Rows[i]["IsTemp"].ToString()); }
                                        catch { }
                                        try { IsSpecial = Boolean.Parse(dt.Rows[i]["IsSpecial"].ToString()); }
                                        catch { }
                                        try { IsFirst = Boolean.Parse(dt.Rows[i]["IsFirst"].ToString()); }
                                        catch { }
                                        try { IsArea = Boolean.Parse(dt.Rows[i]["IsArea"].ToString()); }
                                        catch { }
                                        try { Deactivate = Boolean.Parse(dt.Rows[i]["Deactivate"].ToString()); }
                                        catch { }

                                        string cardPIN = string.Empty;
                                        // cardPIN, CustomID and SuperCardPIN are read inside their
                                        // own try blocks, so if the column is missing from the
                                        // result set the value stays empty instead of dropping the
                                        // row.
                                        try{cardPIN = dt.Rows[i]["cardPIN"].ToString();}
                                        catch{}

                                        string customID = string.Empty;
                                        try { customID = dt.Rows[i]["CustomID"].ToString(); }
                                        catch { }

                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }

                                       

                                        
                                        // Field order here is the order clients receive. Numeric
                                        // columns (PersonnelID, DeptID, GroupID, FloorNumber,
                                        // AreaID, CardPINID, DeactivateDays, CardPIN,
                                        // SuperCardPIN, CustomID) are written without quotes, and
                                        // all others are written between quotes without escaping.
                                        // Name is LastName followed directly by PersonnelName with
                                        // no separator. Balance is parsed as a decimal and printed
                                        // with two decimals, so 12.5 becomes 12.50; an empty
                                        // Balance throws and the outer catch skips the row.
                                        OutputData += @"{""PersonnelID"":" + dt.Rows[i]["PersonnelID"].ToString() +
                                            @",""Name"":""" + dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString() + @"""" +
                                            @",""DeptID"":" + dt.Rows[i]["DeptID"].ToString() +
                                            @",""DeptName"":""" + dt.Rows[i]["DeptName"].ToString() + @"""" +
                                            @",""GroupID"":" + dt.Rows[i]["GroupID"].ToString() +
                                            @",""GroupName"":""" + dt.Rows[i]["GroupName"].ToString() + @"""" +
                                            @",""LastName"":""" + dt.Rows[i]["LastName"].ToString() + @"""" +
                                            @",""FirstName"":""" + dt.Rows[i]["PersonnelName"].ToString() + @"""" +
                                            @",""PersonnelCode"":""" + dt.Rows[i]["PersonnelCode"].ToString() + @"""" +
                                            @",""Gender"":""" + dt.Rows[i]["Sex"].ToString() + @"""" +
                                            @",""IDCard"":""" + dt.Rows[i]["IDCard"].ToString() + @"""" +
                                            @",""Birthday"":""" + Birthday + @"""" +
                                            @",""Marriage"":""" + dt.Rows[i]["Marriage"].ToString() + @"""" +
                                            @",""Nativeplace"":""" + dt.Rows[i]["Nativeplace"].ToString() + @"""" +
                                            @",""Nation"":""" + dt.Rows[i]["Nation"].ToString() + @"""" +
                                            @",""AccessionDate"":""" + AccessionDate + @"""" +
                                            @",""DimissionDate"":""" + DimissionDate + @"""" +
                                            @",""Duty"":""" + dt.Rows[i]["Duty"].ToString() + @"""" +
                                            @",""Diploma"":""" + dt.Rows[i]["Diploma"].ToString() + @"""" +
                                            @",""School"":""" + dt.Rows[i]["School"].ToString() + @"""" +
                                            @",""Speciality"":""" + dt.Rows[i]["Speciality"].ToString() + @"""" +
                                            @",""Address"":""" + dt.Rows[i]["Address"].ToString() + @"""" +
                                            @",""Phone"":""" + dt.Rows[i]["Phone"].ToString() + @"""" +
                                            @",""Email"":""" + dt.Rows[i]["Email"].ToString() + @"""" +
                                            @",""Remark"":""" + dt.Rows[i]["Remark"].ToString() + @"""" +
                                            @",""FloorNumber"":" + dt.Rows[i]["FloorNumber"].ToString() +
                                            @",""HasPhoto"":""" + dt.Rows[i]["HasPhoto"].ToString() + @"""" +
                                            @",""Photo"":""" + PersonnelPhoto64 + @"""" +
                                            @",""IsLose"":""" + IsLose.ToString() + @"""" +
                                            @",""IsStop"":""" + IsStop.ToString() + @"""" +
                                            @",""Balance"":" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                                            @",""IsVisitor"":""" + dt.Rows[i]["IsVisitor"].ToString() + @"""" +
                                            @",""MeetingPerson"":""" + dt.Rows[i]["MeetingPerson"].ToString() + @"""" +
                                            @",""Purpose"":""" + dt.Rows[i]["Purpose"].ToString() + @"""" +
                                            @",""CardNo"":""" + dt.Rows[i]["CardNo"].ToString() + @"""" +
                                            @",""EndTime"":""" + EndTime + @"""" +
                                            @",""AreaID"":" + dt.Rows[i]["AreaID"].ToString() +
                                            @",""AreaName"":""" + dt.Rows[i]["AreaCHSName"].ToString() + @"""" +
                                            @",""AreaENGName"":""" + dt.Rows[i]["AreaENGName"].ToString() + @"""" +
                                            @",""CardPINID"":" + dt.Rows[i]["CardPINID"].ToString() +
                                            @",""IsTemp"":""" + IsTemp.ToString() + @"""" +
                                            @",""IsSpecial"":""" + IsSpecial.ToString() + @"""" +
                                            @",""IsFirst"":""" + IsFirst.ToString() + @"""" +
                                            @",""IsArea"":""" + IsArea.ToString() + @"""" +
                                            @",""Deactivate"":""" + Deactivate.ToString() + @"""" +
                                            @",""DeactivateDays"":" + dt.Rows[i]["DeactivateDays"].ToString() +
                                            @",""LastCardEVTime"":""" + LastCardEVTime + @"""" +
                                            @",""CardPIN"":" + cardPIN  +
                                             @",""SuperCardPIN"":" + SuperCardPIN  +
                                            @",""TempCardStartTime"":""" + TempCardStartTime + @"""" +
                                            @",""TempCardEndTime"":""" + TempCardEndTime + @"""" +
                                            @",""CustomID"":" + customID +
                                            @",""IssueCode"":""" + dt.Rows[i]["IssueCode"].ToString() + @"""" +
                                            @"},";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The row-level failure is only logged with the exception
                                        // message and the request arguments; the response carries
                                        // no sign that a row was left out.
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message + ",input:DeptID " + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }
                                }
                                // Removes the comma left by the last object. For example
                                // "[{...},{...}," becomes "[{...},{...}". If every row failed,
                                // OutputData is just "[" and nothing is removed.
                                if (OutputData.EndsWith(","))
                                {
                                    OutputData = OutputData.Substring(0, OutputData.Length - 1);
                                }

                                // After the closing bracket OutputData is at least "[]", so this
                                // test takes the success branch and the code is "0" even when
                                // every row was dropped by the catch above.
                                OutputData += @"]";
                                if (OutputData.Trim().Length > 0)
                                {
                                    OutputFlag_Code = "0";
                                    OutputFlag_Msg = "success";
                                }
                                else
                                {
                                    OutputFlag_Code = "-1";
                                    OutputFlag_Msg = "message：no data";
                                }
                            }
                            else
                            {
                                // This branch and the next one return code -1 with an explicit
                                // empty array, so OutputData is valid JSON in the envelope.
                                OutputFlag_Code = "-1";
                                OutputFlag_Msg = "message：no data";
                                OutputData = "[]";
                            }
                        }
                        else
                        {
                            OutputFlag_Code = "-1";
                            OutputFlag_Msg = "message：no data";
                            OutputData = "[]";
                        }
                    }
                    else
                    {
                        // Reached when the rights check set -3; the permission message is kept and
                        // only the empty array is supplied.
                        OutputData = "[]";
                    }

                }
                else
                {
                    // ValidateMD5 returned false for this AppKey, TimeStamp and ValidCode, so no
                    // rights or data are looked up.
                    OutputFlag_Code = "-2";
                    OutputFlag_Msg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                // The service-enabled check comes first, so a disabled service answers -99 even
                // when the ValidCode would be valid.
                OutputFlag_Code = "-99";
                OutputFlag_Msg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }

            // ErrMsg is inserted without escaping, and the Function field reports
            // GetPersonCardInfosByDeptID for this method. A valid call returns, for example,
            // {"OutputFlag":{"Function":"GetPersonCardInfosByDeptID","ErrCode":"0","ErrMsg":"success"},"OutputData":[{...}]}.
            string msg = @"{""OutputFlag"":{""Function"":""GetPersonCardInfosByDeptID"",""ErrCode"":""" + OutputFlag_Code + @""",""ErrMsg"":""" + OutputFlag_Msg + @"""},""OutputData"":" + OutputData + @"}";
            // The full response, including any Base64 photos, is written to the log before it is
            // returned.
            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + msg);
            return msg;
        }

        /// <summary>
        /// 获取员工基本信息
        /// </summary>
        /// <param name="AppKey">操作人APPKey</param>
        /// <param name="TimeStamp">目标服务器时间戳</param>
        /// <param name="PersonnelID">目标人员ID</param>
        /// <param name="DeptID">目标部门ID</param>
        /// <param name="IncludeSubDept">是否包含子部门</param>
        /// <param name="ValidCode">验证码：Md5[APPKey+TimeStamp+ApplySecretKey]</param>
        /// <returns>返回员工基本信息</returns>
        [WebMethod]
        public string GetPersonInfos(string AppKey, string TimeStamp, int PersonnelID, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // Same entry steps as the card method: log the input, then set the connection string,
            // which requires the "ConnectString" AppSettings key to exist.
            ErrorLog.Write("GetPersonInfos,input,AppKey：" +
                AppKey + "，TimeStamp："
                + TimeStamp + "，PersonnelID："
                + PersonnelID.ToString() + "，DeptID："
                + DeptID.ToString() + "，IncludeSubDept："
                + IncludeSubDept.ToString() + "，ValidCode："
                + ValidCode);
            //设置当代业务配置对象中的数据库链接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // Status codes used here: -99 service disabled, -2 for either a rejected ValidCode or
            // no selection criteria, -3 missing rights, -1 no rows, 0 success.
            string OutputFlag_Code = "0";
            string OutputFlag_Msg = string.Empty;

            string validOperator = string.Empty;
            string OutputData = string.Empty;
            //1.验证webservice是否开启
            if (DataCatch.ValidateSuppportWebService())
            {
                //2.验证Md5合法性
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out validOperator))
                {
                    //3.只有当PersonnelID>0或者DeptID>0时才输出人员信息
                    if (PersonnelID <= 0 && DeptID <= 0)
                    {
                        // A call must name a person or a department; with PersonnelID and DeptID
                        // both 0 or negative nothing is queried and the code is -2.
                        OutputFlag_Code = "-2";
                        OutputFlag_Msg = "message：PersonnelID and includeSubDept can not both less than or equal to 0";
                    }
                    else
                    {
                        //4.获取权限下的人员信息
                        DataTable dtPermissionPerson = null;
                        // Both rights tables stay null for the super user or a blank AppKey. The
                        // row filter below then treats every row as unmatched unless the operator
                        // is the super user.
                        DataTable dtPermissionDept = null;
                        //5.1App对应的Operators
                        if (AppKey.Trim().Length > 0 && validOperator.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // Here the TabList must hold at least two tables: the first is
                            // department rights, matched on DeptID, and the second is personnel
                            // rights, matched on PersonnelID.
                            TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // Count greater than 1 is required because TableArray[1] is read next;
                            // fewer tables are treated as no rights.
                            if (tabList != null && tabList.Count > 1)
                            {
                                dtPermissionDept = tabList.TableArray[0];
                                dtPermissionPerson = tabList.TableArray[1];
                                // The personnel and department checks are independent. If both
                                // fail, the department message assigned second is the one
                                // returned. A PersonnelID of 0 or below skips the personnel check.
                                if (PersonnelID>0 && dtPermissionPerson.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                                {
                                    OutputFlag_Code = "-3";
                                    OutputFlag_Msg = "message：don't have permission to operate personnel infos";
                                }
                                // For example, DeptID 7 with no "DeptID=7" row in the department
                                // rights table gives -3 even when the requested person is allowed.
                                if (DeptID > 0 && dtPermissionDept.Select("DeptID=" + DeptID.ToString()).Length == 0)
                                {
                                    OutputFlag_Code = "-3";
                                    OutputFlag_Msg = "message：don't have permission to operate departments infos";
                                }
                            }
                            else
                            {
                                // Null or too-short rights data refuses the call with the
                                // personnel message.
                                OutputFlag_Code = "-3";
                                OutputFlag_Msg = "message：don't have permission to operate personnel infos";
                            }
                        }
                        //4.获取权限内的人员信息
                        if (OutputFlag_Code == "0")
                        {
                            // The business layer returns either the single person, the
                            // department's staff, or that plus sub-departments according to
                            // IncludeSubDept. Access is then checked again per row below.
                            System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetPersonInfos(PersonnelID, DeptID, IncludeSubDept);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                System.Data.DataRow[] drPerson = null;
                                System.Data.DataRow[] drDept = null;
                                // Objects are appended with trailing commas, and the last one is
                                // removed after the loop.
                                OutputData += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // When a PersonnelID was requested, the row's own
                                        // PersonnelID is looked up in the personnel rights table;
                                        // when a DeptID was requested, the row's DeptID is looked
                                        // up in the department rights table.
                                        if (PersonnelID != 0 && dtPermissionPerson != null && dtPermissionPerson.Rows.Count > 0) drPerson = dtPermissionPerson.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                        if (DeptID != 0 && dtPermissionDept != null && dtPermissionDept.Rows.Count > 0) drDept = dtPermissionDept.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                        // A row is written only if the operator is the super user
                                        // (compared case-insensitively) or one of the lookups
                                        // above found a match; rows that fail this test are
                                        // skipped silently, without logging.
                                        if (validOperator.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || drPerson != null && drPerson.Length > 0 || drDept != null && drDept.Length > 0)
                                        {
                                            string Birthday = string.Empty;
                                            string AccessionDate = string.Empty;
                                            string DimissionDate = string.Empty;
                                            string PersonnelPhoto64 = string.Empty;
                                            // Unlike the card method, a date that fails to parse
                                            // is emitted as its raw text instead of "", so a null
                                            // cell still gives "" but an unparseable string is
                                            // passed through unchanged.
                                            try { Birthday = System.DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { Birthday = dt.Rows[i]["Birthday"].ToString(); }
                                            try { AccessionDate = System.DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { AccessionDate = dt.Rows[i]["AccessionDate"].ToString(); }
                                            try { DimissionDate = System.DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { DimissionDate = dt.Rows[i]["DimissionDate"].ToString(); }
                                            // The photo is always attempted here, with no flag to
                                            // turn it off; a null cell fails the byte[] cast and
                                            // gives an empty Photo string.
                                            try { byte[] bytes = (byte[])dt.Rows[i]["PersonnelPhoto"]; PersonnelPhoto64 = Convert.ToBase64String(bytes); }
                                            catch { }



                                            // PersonnelID, DeptID and GroupID are written as bare
                                            // numbers, and FloorNumber is quoted here, unlike in
                                            // the card output. IsLose and IsStop are copied from
                                            // the column text as they are. Balance is printed with
                                            // two decimals, and an empty Balance throws, so the
                                            // row is skipped and logged.
                                            OutputData += @"{""PersonnelID"":" + dt.Rows[i]["PersonnelID"].ToString() +
                                                    @",""PersonnelCode"":""" + dt.Rows[i]["PersonnelCode"].ToString() + @"""" +
                                                    @",""Name"":""" + dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString() + @"""" +
                                                    @",""DeptID"":" + dt.Rows[i]["DeptID"].ToString() +
                                                    @",""DeptName"":""" + dt.Rows[i]["DeptName"].ToString() + @"""" +
                                                    @",""GroupID"":" + dt.Rows[i]["GroupID"].ToString() +
                                                    @",""GroupName"":""" + dt.Rows[i]["GroupName"].ToString() + @"""" +
                                                    @",""Gender"":""" + dt.Rows[i]["Sex"].ToString() + @"""" +
                                                    @",""IDCard"":""" + dt.Rows[i]["IDCard"].ToString() + @"""" +
                                                    @",""Birthday"":""" + Birthday + @"""" +
                                                    @",""Marriage"":""" + dt.Rows[i]["Marriage"].ToString() + @"""" +
                                                    @",""Nativeplace"":""" + dt.Rows[i]["Nativeplace"].ToString() + @"""" +
                                                    @",""Nation"":""" + dt.Rows[i]["Nation"].ToString() + @"""" +
                                                    @",""AccessionDate"":""" + AccessionDate + @"""" +
                                                    @",""DimissionDate"":""" + DimissionDate + @"""" +
                                                    @",""Duty"":""" + dt.Rows[i]["Duty"].ToString() + @"""" +
                                                    @",""Diploma"":""" + dt.Rows[i]["Diploma"].ToString() + @"""" +
                                                    @",""School"":""" + dt.Rows[i]["School"].ToString() + @"""" +
                                                    @",""Speciality"":""" + dt.Rows[i]["Speciality"].ToString() + @"""" +
                                                    @",""Address"":""" + dt.Rows[i]["Address"].ToString() + @"""" +
                                                    @",""Phone"":""" + dt.Rows[i]["Phone"].ToString() + @"""" +
                                                    @",""Email"":""" + dt.Rows[i]["Email"].ToString() + @"""" +
                                                    @",""FloorNumber"":""" + dt.Rows[i]["FloorNumber"].ToString() + @"""" +
                                                    @",""HasPhoto"":""" + dt.Rows[i]["HasPhoto"].ToString() + @"""" +
                                                    @",""Photo"":""" + PersonnelPhoto64 + @"""" +
                                                    @",""IsLose"":""" + dt.Rows[i]["IsLose"].ToString() + @"""" +
                                                    @",""IsStop"":""" + dt.Rows[i]["IsStop"].ToString() + @"""" +
                                                    @",""Balance"":" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                                                    @",""Remark"":""" + dt.Rows[i]["Remark"].ToString() + @"""" +
                                                    @"},";
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                        // Only the failing row is lost; the loop continues with
                                        // the next row and the overall code is unaffected.
                                        ErrorLog.Write("GetPersonInfos,exception：" + ex.Message + ",input:PersonnelID " + PersonnelID.ToString() + ",DeptID:" + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }

                                }
                                // Strips the comma after the last emitted object so the array ends
                                // as "...}]" and not "...},]".
                                if (OutputData.EndsWith(","))
                                {
                                    OutputData = OutputData.Substring(0, OutputData.Length - 1);
                                }

                                // Once the bracket is appended OutputData is never blank, so a run
                                // in which every row was filtered out or failed still reports
                                // success with "[]".
                                OutputData += @"]";
                                if (OutputData.Trim().Length > 0)
                                {
                                    OutputFlag_Code = "0";
                                    OutputFlag_Msg = "success";
                                }
                                else
                                {
                                    OutputFlag_Code = "-1";
                                    OutputFlag_Msg = "message：no data";
                                }
                            }
                            else
                            {
                                // An empty or null query result gives -1 with an empty array.
                                OutputFlag_Code = "-1";
                                OutputFlag_Msg = "message：no data";
                                OutputData = "[]";
                            }

                        }
                    }

                }
                else
                {
                    // A rejected ValidCode stops the call before any criteria or rights checks,
                    // with -2 and an empty array.
                    OutputFlag_Code = "-2";
                    OutputFlag_Msg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                // When the service is disabled nothing else is evaluated, including ValidCode.
                OutputFlag_Code = "-99";
                OutputFlag_Msg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }

            // The envelope names the function GetPersonInfos; ErrMsg and OutputData are
            // concatenated as they are, and the result is logged before it is returned.
            string msg = @"{""OutputFlag"":{""Function"":""GetPersonInfos"",""ErrCode"":""" + OutputFlag_Code + @""",""ErrMsg"":""" + OutputFlag_Msg + @"""},""OutputData"":" + OutputData + @"}";
            ErrorLog.Write("GetPersonInfos,output:" + msg);
            return msg;
        }

        /// <summary>
        /// 获取员工基本信息
        /// </summary>
        /// <param name="AppKey">操作人APPKey</param>
        /// <param name="TimeStamp">目标服务器时间戳</param>
        /// <param name="PersonnelID">目标人员ID</param>
        /// <param name="DeptCode">目标部门Code</param>
        /// <param name="IncludeSubDept">是否包含子部门</param>
        /// <param name="ValidCode">验证码：Md5[APPKey+TimeStamp+ApplySecretKey]</param>
        /// <returns>返回员工基本信息</returns>
        [WebMethod]
        public string GetPersonInfos2(string AppKey, string TimeStamp, int PersonnelID, string DeptCode, bool IncludeSubDept, string ValidCode)
        {
            // Same flow as GetPersonInfos, with the department given by DeptCode text instead of a
            // numeric DeptID. The log line uses the GetPersonInfos label, and DeptCode may be null
            // here because it is only concatenated.
            ErrorLog.Write("GetPersonInfos,input,AppKey：" +
                AppKey + "，TimeStamp："
                + TimeStamp + "，PersonnelID："
                + PersonnelID.ToString() + "，DeptCode："
                + DeptCode + "，IncludeSubDept："
                + IncludeSubDept.ToString() + "，ValidCode："
                + ValidCode);
            //设置当代业务配置对象中的数据库链接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // The same status-code scheme as GetPersonInfos applies: -99, -2, -3, -1, 0.
            string OutputFlag_Code = "0";
            string OutputFlag_Msg = string.Empty;

            string validOperator = string.Empty;
            string OutputData = string.Empty;
            //1.验证webservice是否开启
            if (DataCatch.ValidateSuppportWebService())
            {
                //2.验证Md5合法性
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out validOperator))
                {
                    //3.只有当PersonnelID>0或者DeptCode不为空时才输出人员信息
                    if (PersonnelID <= 0 && string.IsNullOrEmpty(DeptCode))
                    {
                        // string.IsNullOrEmpty counts only null or "" as missing, so a DeptCode
                        // made of spaces counts as given and passes this check.
                        OutputFlag_Code = "-2";
                        OutputFlag_Msg = "message：PersonnelID and includeSubDept can not both less than or equal to 0";
                    }
                    else
                    {
                        //4.获取权限下的人员信息
                        DataTable dtPermissionPerson = null;
                        DataTable dtPermissionDept = null;
                        //5.1App对应的Operators
                        if (AppKey.Trim().Length > 0 && validOperator.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // As in GetPersonInfos, table 0 holds department rights and table 1
                            // holds personnel rights, and both are needed.
                            TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tabList != null && tabList.Count > 1)
                            {
                                dtPermissionDept = tabList.TableArray[0];
                                dtPermissionPerson = tabList.TableArray[1];
                                if (PersonnelID > 0 && dtPermissionPerson.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                                {
                                    OutputFlag_Code = "-3";
                                    OutputFlag_Msg = "message：don't have permission to operate personnel infos";
                                }
                                // Single quotes in DeptCode are doubled so the value stays one
                                // DataTable string literal. For example, DeptCode R'D becomes the
                                // filter DeptCode='R''D'. The match compares the department rights
                                // table's DeptCode column as text.
                                if (!string.IsNullOrEmpty(DeptCode) && dtPermissionDept.Select("DeptCode='" + DeptCode.Replace("'", "''") + "'").Length == 0)
                                {
                                    OutputFlag_Code = "-3";
                                    OutputFlag_Msg = "message：don't have permission to operate departments infos";
                                }
                            }
                            else
                            {
                                OutputFlag_Code = "-3";
                                OutputFlag_Msg = "message：don't have permission to operate personnel infos";
                            }
                        }
                        //4.获取权限内的人员信息
                        if (OutputFlag_Code == "0")
                        {
                            // This overload of GetPersonInfos is passed the department code
                            // string, not a numeric ID.
                            System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetPersonInfos(PersonnelID, DeptCode, IncludeSubDept);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                System.Data.DataRow[] drPerson = null;
                                System.Data.DataRow[] drDept = null;
                                OutputData += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // Per-row access is checked as in GetPersonInfos: the
                                        // row's PersonnelID is matched against personnel rights
                                        // when a person was requested.
                                        if (PersonnelID != 0 && dtPermissionPerson != null && dtPermissionPerson.Rows.Count > 0) drPerson = dtPermissionPerson.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                        // When a DeptCode was given, the row's numeric DeptID is
                                        // looked up in the department rights table, so a row
                                        // passes when its own department is among the operator's
                                        // departments.
                                        if (!string.IsNullOrEmpty(DeptCode) && dtPermissionDept != null && dtPermissionDept.Rows.Count > 0) drDept = dtPermissionDept.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                        if (validOperator.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || drPerson != null && drPerson.Length > 0 || drDept != null && drDept.Length > 0)
                                        {
                                            string Birthday = string.Empty;
                                            string AccessionDate = string.Empty;
                                            string DimissionDate = string.Empty;
                                            string PersonnelPhoto64 = string.Empty;
                                            // Dates are normalised to yyyy-MM-dd when they parse,
                                            // and otherwise the raw column text is emitted, so a
                                            // null cell yields "".
                                            try { Birthday = System.DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { Birthday = dt.Rows[i]["Birthday"].ToString(); }
                                            try { AccessionDate = System.DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { AccessionDate = dt.Rows[i]["AccessionDate"].ToString(); }
                                            try { DimissionDate = System.DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd"); }
                                            catch { DimissionDate = dt.Rows[i]["DimissionDate"].ToString(); }
                                            try { byte[] bytes = (byte[])dt.Rows[i]["PersonnelPhoto"]; PersonnelPhoto64 = Convert.ToBase64String(bytes); }
                                            catch { }

                                            // The field list and quoting match GetPersonInfos
                                            // exactly, so clients can parse both responses the
                                            // same way. Any exception in this concatenation, such
                                            // as a non-numeric Balance, skips only this row.
                                            OutputData += @"{""PersonnelID"":" + dt.Rows[i]["PersonnelID"].ToString() +
                                                    @",""PersonnelCode"":""" + dt.Rows[i]["PersonnelCode"].ToString() + @"""" +
                                                    @",""Name"":""" + dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString() + @"""" +
                                                    @",""DeptID"":" + dt.Rows[i]["DeptID"].ToString() +
                                                    @",""DeptName"":""" + dt.Rows[i]["DeptName"].ToString() + @"""" +
                                                    @",""GroupID"":" + dt.Rows[i]["GroupID"].ToString() +
                                                    @",""GroupName"":""" + dt.Rows[i]["GroupName"].ToString() + @"""" +
                                                    @",""Gender"":""" + dt.Rows[i]["Sex"].ToString() + @"""" +
                                                    @",""IDCard"":""" + dt.Rows[i]["IDCard"].ToString() + @"""" +
                                                    @",""Birthday"":""" + Birthday + @"""" +
                                                    @",""Marriage"":""" + dt.Rows[i]["Marriage"].ToString() + @"""" +
                                                    @",""Nativeplace"":""" + dt.Rows[i]["Nativeplace"].ToString() + @"""" +
                                                    @",""Nation"":""" + dt.Rows[i]["Nation"].ToString() + @"""" +
                                                    @",""AccessionDate"":""" + AccessionDate + @"""" +
                                                    @",""DimissionDate"":""" + DimissionDate + @"""" +
                                                    @",""Duty"":""" + dt.Rows[i]["Duty"].ToString() + @"""" +
                                                    @",""Diploma"":""" + dt.Rows[i]["Diploma"].ToString() + @"""" +
                                                    @",""School"":""" + dt.Rows[i]["School"].ToString() + @"""" +
                                                    @",""Speciality"":""" + dt.Rows[i]["Speciality"].ToString() + @"""" +
                                                    @",""Address"":""" + dt.Rows[i]["Address"].ToString() + @"""" +
                                                    @",""Phone"":""" + dt.Rows[i]["Phone"].ToString() + @"""" +
                                                    @",""Email"":""" + dt.Rows[i]["Email"].ToString() + @"""" +
                                                    @",""FloorNumber"":""" + dt.Rows[i]["FloorNumber"].ToString() + @"""" +
                                                    @",""HasPhoto"":""" + dt.Rows[i]["HasPhoto"].ToString() + @"""" +
                                                    @",""Photo"":""" + PersonnelPhoto64 + @"""" +
                                                    @",""IsLose"":""" + dt.Rows[i]["IsLose"].ToString() + @"""" +
                                                    @",""IsStop"":""" + dt.Rows[i]["IsStop"].ToString() + @"""" +
                                                    @",""Balance"":" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                                                    @",""Remark"":""" + dt.Rows[i]["Remark"].ToString() + @"""" +
                                                    @"},";
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                        // The log entry records DeptCode rather than DeptID, which
                                        // makes failures from this method distinguishable in the
                                        // log.
                                        ErrorLog.Write("GetPersonInfos,exception：" + ex.Message + ",input:PersonnelID " + PersonnelID.ToString() + ",DeptCode:" + DeptCode + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }

                                }
                                // The same trailing-comma trim as the other methods, leaving "[]"
                                // when no object was written.
                                if (OutputData.EndsWith(","))
                                {
                                    OutputData = OutputData.Substring(0, OutputData.Length - 1);
                                }

                                OutputData += @"]";
                                if (OutputData.Trim().Length > 0)
                                {
                                    OutputFlag_Code = "0";
                                    OutputFlag_Msg = "success";
                                }
                                else
                                {
                                    OutputFlag_Code = "-1";
                                    OutputFlag_Msg = "message：no data";
                                }
                            }
                            else
                            {
                                OutputFlag_Code = "-1";
                                OutputFlag_Msg = "message：no data";
                                OutputData = "[]";
                            }

                        }
                    }

                }
                else
                {
                    OutputFlag_Code = "-2";
                    OutputFlag_Msg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                OutputFlag_Code = "-99";
                OutputFlag_Msg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }

            // The Function field reads GetPersonInfos for this method too, so callers can tell the
            // two calls apart only by the request they sent.
            string msg = @"{""OutputFlag"":{""Function"":""GetPersonInfos"",""ErrCode"":""" + OutputFlag_Code + @""",""ErrMsg"":""" + OutputFlag_Msg + @"""},""OutputData"":" + OutputData + @"}";
            ErrorLog.Write("GetPersonInfos,output:" + msg);
            return msg;
        }

        
    }
}
