/*
 * Exposes three ASMX web methods that answer integration clients with XML built by string
 * concatenation. Two of them page through person and card records for a department, and the third
 * lists the access security groups tied to personnel. Each method runs in the same order: log the
 * input, point BusinessConfigObject at the configured connection string, check that the web
 * service is enabled, check the MD5 validation code, apply the operator's rights unless the caller
 * resolves to the super user, then query ServiceFactory.CommQueryBLL and build the reply. The
 * outcome goes into a Head element as ErrCode and ErrMsg: 0 for success, -1 for no data, -2 for a
 * rejected validation code, -3 for missing rights and -99 when the service itself is not allowed.
 * Each reply is logged before it is returned.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using System.Configuration;
using System.Data;
using System.Net.NetworkInformation;
using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using Integration.Business.Facade.Interface;
using System.Security.Cryptography;
using LitJson;
using MADTL.ORM;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// get person cards info by deptid
        /// </summary>
        /// <param name="AppKey">login user</param>
        /// <param name="TimeStamp">MD5 timestamp</param>
        /// <param name="DeptID">DeptID,0 is all dept</param>
        /// <param name="IncludeSubDept">is include sub dept</param>
        /// <param name="IsReturnPhoto">is return photo</param>
        /// <param name="PageIdx">page index</param>
        /// <param name="NumPerPage">num per page</param>
        /// <param name="ValidCode">MD5 validcode</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Every argument is logged as received, including the validation code, before any
            // check runs, so rejected calls also leave a trace.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);
            // The connection string is pushed into the shared BusinessConfigObject on each call
            // before any database work, because the rights and data queries made through
            // ServiceFactory later in the method depend on it. If the ConnectString setting is
            // missing, the Trim call throws before any XML is produced.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//set connect string
            // ErrCode starts at "0", and later checks only overwrite it on failure. The data query
            // runs only while it is still "0", so the rights block acts as a gate. totalpage and
            // totalrecord stay 0 in the reply unless the BLL returns a page with rows.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string ErrPara = string.Empty;
            string Body = string.Empty;
            int totalpage = 0;
            int totalrecord = 0;
            // This service-level switch is checked first. When it is off, the method skips
            // authentication and all queries and answers -99 with an empty Body.
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 decides whether AppKey, TimeStamp and ValidCode match, and it hands
                // back ErrPara, which the next check compares with the super user name. A false
                // result yields -2 and nothing else runs.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out ErrPara))//verify access rights
                {
                    // Department rights are enforced only when AppKey is not blank and ErrPara
                    // differs, ignoring case, from BusinessConfigObject.SuperUserName. A super
                    // user, or a call whose AppKey is all spaces, goes straight to the data query
                    // with no department check.
                    if (AppKey.Trim().Length > 0 && ErrPara.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Only the first table of the returned TabList is used here, as the list
                        // of departments this operator may see. The security-group method below
                        // reads a second table from the same call.
                        TabList tabs = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        DataTable Dept = null;
                        DataRow[] drs = null;
                        if (tabs != null && tabs.Count > 0)
                        {
                            Dept = tabs.TableArray[0];
                            // Only a positive DeptID is checked against the operator's
                            // departments. A DeptID of 0 (all departments, per the parameter
                            // notes) or a negative value passes without a lookup, which leaves the
                            // scope to the BLL query; that query also receives AppKey.
                            if (DeptID > 0)
                            {
                                // DataTable.Select with a filter such as "DeptID=12" returns the
                                // matching rows. An empty array means the department is outside
                                // the operator's rights, and the call ends with -3.
                                drs = Dept.Select("DeptID=" + DeptID.ToString());
                                if (drs.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate personnel info of this department";
                                }
                            }
                        }
                        else
                        {
                            // A rights result that is null or has no tables counts as having no
                            // department permission. This applies even when DeptID is 0.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }
                    // Execution reaches this point either after a passing rights check or when the
                    // check was skipped for the super user or a blank AppKey.
                    if (ErrCode == "0")
                    {
                        // The BLL returns one page of rows plus paging totals. PageIdx and
                        // NumPerPage are passed through unchanged, and CurrentPage in the reply
                        // echoes PageIdx as given rather than anything the BLL reports.
                        InfoFacadePageingUnit unit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID(AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage);
                        if (unit != null && unit.ResultDataTable != null && unit.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dt = unit.ResultDataTable;
                            // The totals are copied before the rows are converted. If every row
                            // later fails, the Head can still show a nonzero TotalRecord alongside
                            // ErrCode -1.
                            totalpage = unit.TotalPage;
                            totalrecord = unit.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row has its own try block. An exception anywhere in it,
                                    // such as a Balance that decimal.Parse cannot read, is logged,
                                    // that person is dropped, and the loop continues. Because the
                                    // whole Item string is built before being appended, a failed
                                    // row leaves no partial XML in Body.
                                    try
                                    {
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string EndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PersonnelPhoto = string.Empty;
                                        byte[] Photo = null;
                                        try
                                        {
                                            // Each date column is parsed and reformatted to
                                            // yyyy-MM-dd, so a value like 1985-03-07 08:00:00
                                            // becomes 1985-03-07. A null, empty or unparsable
                                            // value, or a missing column, throws inside its own
                                            // try and leaves the field as an empty string instead
                                            // of failing the row.
                                            Birthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            EndTime = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            TempCardStartTime = DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            TempCardEndTime = DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            LastCardEVTime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            // The photo is read and Base64-encoded only when
                                            // IsReturnPhoto is true. Otherwise, or when the cell
                                            // is DBNull and the cast to byte[] throws, the Photo
                                            // element carries an empty CDATA section. HasPhoto is
                                            // still emitted from its own column either way.
                                            if (IsReturnPhoto)
                                            {
                                                Photo = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                                PersonnelPhoto = Convert.ToBase64String(Photo);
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
                                        try
                                        {
                                            // Each flag column goes through bool.Parse on its
                                            // string form, which accepts the True/False text a
                                            // boolean cell produces. A DBNull cell becomes an
                                            // empty string, the parse throws, and the flag keeps
                                            // its default of false.
                                            IsLose = bool.Parse(dt.Rows[i]["IsLose"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsStop = bool.Parse(dt.Rows[i]["IsStop"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsTemp = bool.Parse(dt.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsSpecial = bool.Parse(dt.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsFirst = bool.Parse(dt.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsArea = bool.Parse(dt.Rows[i]["IsArea"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch { }
                                        string cardPIN = string.Empty;
                                        try
                                        {
                                            // cardPIN, CustomID and SuperCardPIN are each read
                                            // inside their own try. A result table without one of
                                            // these columns still produces the row, with that
                                            // element empty. Every other column is read directly,
                                            // and a missing one drops the whole row.
                                            cardPIN = dt.Rows[i]["cardPIN"].ToString();
                                        }
                                        catch { }
                                        string CustomID = string.Empty;
                                        try
                                        {
                                            CustomID = dt.Rows[i]["CustomID"].ToString();
                                        }
                                        catch { }
                                        //增加超级卡卡号
                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }
                                        // Text columns pass through StringUnit.GetXmlValue before
                                        // being placed between tags. Numeric IDs, HasPhoto,
                                        // IsVisitor, DeactivateDays and the preformatted dates and
                                        // flags are inserted as they are. Name joins LastName and
                                        // PersonnelName with no separator, so "Li" and "Wei" give
                                        // "LiWei". Balance is reformatted with two decimals, so
                                        // 12.5 becomes 12.50.
                                        Body += "<Item>" +
                                        "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                        "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>" +
                                        "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                        "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                        "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>" +
                                        "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                        "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>" +
                                        "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>" +
                                        "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                        "<Gender>" + StringUnit.GetXmlValue(dt.Rows[i]["Sex"].ToString()) + "</Gender>" +
                                        "<IDCard>" + StringUnit.GetXmlValue(dt.Rows[i]["IDCard"].ToString()) + "</IDCard>" +
                                        "<Birthday>" + Birthday + "</Birthday>" +
                                        "<Marriage>" + StringUnit.GetXmlValue(dt.Rows[i]["Marriage"].ToString()) + "</Marriage>" +
                                        "<Nativeplace>" + StringUnit.GetXmlValue(dt.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace>" +
                                        "<Nation>" + StringUnit.GetXmlValue(dt.Rows[i]["Nation"].ToString()) + "</Nation>" +
                                        "<AccessionDate>" + AccessionDate + "</AccessionDate>" +
                                        "<DimissionDate>" + DimissionDate + "</DimissionDate>" +
                                        "<Duty>" + StringUnit.GetXmlValue(dt.Rows[i]["Duty"].ToString()) + "</Duty>" +
                                        "<Diploma>" + StringUnit.GetXmlValue(dt.Rows[i]["Diploma"].ToString()) + "</Diploma>" +
                                        "<School>" + StringUnit.GetXmlValue(dt.Rows[i]["School"].ToString()) + "</School>" +
                                        "<Speciality>" + StringUnit.GetXmlValue(dt.Rows[i]["Speciality"].ToString()) + "</Speciality>" +
                                        "<Address>" + StringUnit.GetXmlValue(dt.Rows[i]["Address"].ToString()) + "</Address>" +
                                        "<Phone>" + StringUnit.GetXmlValue(dt.Rows[i]["Phone"].ToString()) + "</Phone>" +
                                        "<Email>" + StringUnit.GetXmlValue(dt.Rows[i]["Email"].ToString()) + "</Email>" +
                                        "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>" +
                                        "<FloorNumber>" + StringUnit.GetXmlValue(dt.Rows[i]["FloorNumber"].ToString()) + "</FloorNumber>" +
                                        "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>" +
                                        "<Photo>" + string.Format("<![CDATA[{0}]]>", PersonnelPhoto) + "</Photo>" +
                                        "<IsLose>" + IsLose.ToString() + "</IsLose>" +
                                        "<IsStop>" + IsStop.ToString() + "</IsStop>" +
                                        "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>" +
                                        "<IsVisitor>" + dt.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>" +
                                        "<MeetingPerson>" + StringUnit.GetXmlValue(dt.Rows[i]["MeetingPerson"].ToString()) + "</MeetingPerson>" +
                                        "<Purpose>" + StringUnit.GetXmlValue(dt.Rows[i]["Purpose"].ToString()) + "</Purpose>" +
                                        "<CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNo"].ToString()) + "</CardNo>" +
                                        "<IssueCode>" + StringUnit.GetXmlValue(dt.Rows[i]["IssueCode"].ToString()) + "</IssueCode>" +
                                        "<EndTime>" + EndTime + "</EndTime>" +
                                        "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                        "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>" +
                                        "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>" +
                                        "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>" +
                                        "<IsTemp>" + IsTemp.ToString() + "</IsTemp>" +
                                        "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>" +
                                        "<IsFirst>" + IsFirst.ToString() + "</IsFirst>" +
                                        "<IsArea>" + IsArea.ToString() + "</IsArea>" +
                                        "<Deactivate>" + Deactivate.ToString() + "</Deactivate>" +
                                        "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>" +
                                        "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>" +
                                        "<CardPIN>" + StringUnit.GetXmlValue(cardPIN) + "</CardPIN>" +
                                        "<SuperCardPIN>" + StringUnit.GetXmlValue(SuperCardPIN) + "</SuperCardPIN>" +
                                        "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>" +
                                        "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>" +
                                        "<CustomID>" + StringUnit.GetXmlValue(CustomID) + "</CustomID>" +
                                        "</Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The log line names GetPersonCardInfos and records only
                                        // DeptID and IncludeSubDept, not which row failed.
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message + ",input:DeptID " + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }
                                }
                                // Success is judged by whether any Item text was produced, not by
                                // the row count. A page whose rows all failed conversion therefore
                                // reports -1, with the totals already filled in.
                                if (Body.Trim().Length > 0)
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
                            ErrMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // A -2 reply means ValidateMD5 rejected the call; no rights or data query ran
                    // and the totals stay 0.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // A -99 reply is the only result that skips even the validation-code check.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // ErrMsg is always one of the fixed messages set above. The Body element is always
            // present and is empty for every non-success code.
            string ret = "<Integration>" +
                         "<GetPersonCardInfosByDeptID>" +
                         "<Head>" +
                         "<ErrCode>" + ErrCode + "</ErrCode>" +
                         "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                         "<TotalPage>" + totalpage.ToString() + "</TotalPage>" +
                         "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                         "<TotalRecord>" + totalrecord.ToString() + "</TotalRecord>" +
                         "</Head>" +
                         "<Body>" + Body + "</Body>" +
                         "</GetPersonCardInfosByDeptID>" +
                         "</Integration>";
            // The full reply is logged, including any Base64 photos, so the log entry grows with
            // page size when IsReturnPhoto is true.
            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + ret);
            return ret;
        }

        /// <summary>
        /// get person cards info by deptid
        /// </summary>
        /// <param name="AppKey">login user</param>
        /// <param name="TimeStamp">MD5 timestamp</param>
        /// <param name="DeptID">DeptID,0 is all dept</param>
        /// <param name="IncludeSubDept">is include sub dept</param>
        /// <param name="IsReturnPhoto">is return photo</param>
        /// <param name="PersonnelName">人员姓名模糊查询</param>
        /// <param name="PageIdx">page index</param>
        /// <param name="NumPerPage">num per page</param>
        /// <param name="ValidCode">MD5 validcode</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID2(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, string PersonnelName, int PageIdx, int NumPerPage, string ValidCode)
        {
            // This method follows the same sequence as GetPersonCardInfosByDeptID, and its log
            // line carries that method's name. The only addition to the logged input is
            // PersonnelName.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString() + "，PersonnelName：" + PersonnelName + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);
            // The connection string must be set before the rights and data queries below, as in
            // the first method.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//set connect string
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string ErrPara = string.Empty;
            string Body = string.Empty;
            int totalpage = 0;
            int totalrecord = 0;
            // When the service is disabled, the method answers -99 without validating or querying.
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // ErrPara from this check drives the super-user comparison on the next line.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out ErrPara))//verify access rights
                {
                    // The same gate applies: department rights are checked only for a non-blank
                    // AppKey whose ErrPara is not the super user name, compared ignoring case.
                    if (AppKey.Trim().Length > 0 && ErrPara.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabs = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        DataTable Dept = null;
                        DataRow[] drs = null;
                        if (tabs != null && tabs.Count > 0)
                        {
                            Dept = tabs.TableArray[0];
                            // A positive DeptID must appear in the operator's department table; 0
                            // or less is not checked here.
                            if (DeptID > 0)
                            {
                                drs = Dept.Select("DeptID=" + DeptID.ToString());
                                if (drs.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate personnel info of this department";
                                }
                            }
                        }
                        else
                        {
                            // Missing rights tables give -3 regardless of DeptID.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }
                    if (ErrCode == "0")
                    {
                        // This call is the only functional difference from the first method:
                        // PersonnelName is passed as an extra argument to the BLL overload,
                        // together with the department and paging values.
                        InfoFacadePageingUnit unit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID(AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage, PersonnelName);
                        if (unit != null && unit.ResultDataTable != null && unit.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dt = unit.ResultDataTable;
                            // As in the first method, the totals are taken before conversion and
                            // survive even if every row is dropped.
                            totalpage = unit.TotalPage;
                            totalrecord = unit.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Rows are isolated as before. A row that throws is logged and
                                    // omitted, and Body gains nothing from it.
                                    try
                                    {
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string EndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PersonnelPhoto = string.Empty;
                                        byte[] Photo = null;
                                        try
                                        {
                                            // Dates become yyyy-MM-dd, or stay empty when the
                                            // value cannot be parsed or the column is absent.
                                            Birthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            EndTime = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            TempCardStartTime = DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            TempCardEndTime = DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            LastCardEVTime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch { }
                                        try
                                        {
                                            // The photo is included only on request. A cell that
                                            // is not a byte[] leaves an empty CDATA section.
                                            if (IsReturnPhoto)
                                            {
                                                Photo = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                                PersonnelPhoto = Convert.ToBase64String(Photo);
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
                                        try
                                        {
                                            // Flags default to false when the cell does not parse
                                            // as a boolean.
                                            IsLose = bool.Parse(dt.Rows[i]["IsLose"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsStop = bool.Parse(dt.Rows[i]["IsStop"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsTemp = bool.Parse(dt.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsSpecial = bool.Parse(dt.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsFirst = bool.Parse(dt.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            IsArea = bool.Parse(dt.Rows[i]["IsArea"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch { }
                                        string cardPIN = string.Empty;
                                        try
                                        {
                                            // These three optional columns are tolerated when
                                            // absent, as in the first method.
                                            cardPIN = dt.Rows[i]["cardPIN"].ToString();
                                        }
                                        catch { }
                                        string CustomID = string.Empty;
                                        try
                                        {
                                            CustomID = dt.Rows[i]["CustomID"].ToString();
                                        }
                                        catch { }
                                        //增加超级卡卡号
                                        string SuperCardPIN = "";
                                        try
                                        {
                                            SuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }
                                        // The Item layout matches the first method element for
                                        // element, so one reader can parse both replies.
                                        Body += "<Item>" +
                                        "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                        "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>" +
                                        "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                        "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                        "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>" +
                                        "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                        "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>" +
                                        "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>" +
                                        "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                        "<Gender>" + StringUnit.GetXmlValue(dt.Rows[i]["Sex"].ToString()) + "</Gender>" +
                                        "<IDCard>" + StringUnit.GetXmlValue(dt.Rows[i]["IDCard"].ToString()) + "</IDCard>" +
                                        "<Birthday>" + Birthday + "</Birthday>" +
                                        "<Marriage>" + StringUnit.GetXmlValue(dt.Rows[i]["Marriage"].ToString()) + "</Marriage>" +
                                        "<Nativeplace>" + StringUnit.GetXmlValue(dt.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace>" +
                                        "<Nation>" + StringUnit.GetXmlValue(dt.Rows[i]["Nation"].ToString()) + "</Nation>" +
                                        "<AccessionDate>" + AccessionDate + "</AccessionDate>" +
                                        "<DimissionDate>" + DimissionDate + "</DimissionDate>" +
                                        "<Duty>" + StringUnit.GetXmlValue(dt.Rows[i]["Duty"].ToString()) + "</Duty>" +
                                        "<Diploma>" + StringUnit.GetXmlValue(dt.Rows[i]["Diploma"].ToString()) + "</Diploma>" +
                                        "<School>" + StringUnit.GetXmlValue(dt.Rows[i]["School"].ToString()) + "</School>" +
                                        "<Speciality>" + StringUnit.GetXmlValue(dt.Rows[i]["Speciality"].ToString()) + "</Speciality>" +
                                        "<Address>" + StringUnit.GetXmlValue(dt.Rows[i]["Address"].ToString()) + "</Address>" +
                                        "<Phone>" + StringUnit.GetXmlValue(dt.Rows[i]["Phone"].ToString()) + "</Phone>" +
                                        "<Email>" + StringUnit.GetXmlValue(dt.Rows[i]["Email"].ToString()) + "</Email>" +
                                        "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>" +
                                        "<FloorNumber>" + StringUnit.GetXmlValue(dt.Rows[i]["FloorNumber"].ToString()) + "</FloorNumber>" +
                                        "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>" +
                                        "<Photo>" + string.Format("<![CDATA[{0}]]>", PersonnelPhoto) + "</Photo>" +
                                        "<IsLose>" + IsLose.ToString() + "</IsLose>" +
                                        "<IsStop>" + IsStop.ToString() + "</IsStop>" +
                                        "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>" +
                                        "<IsVisitor>" + dt.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>" +
                                        "<MeetingPerson>" + StringUnit.GetXmlValue(dt.Rows[i]["MeetingPerson"].ToString()) + "</MeetingPerson>" +
                                        "<Purpose>" + StringUnit.GetXmlValue(dt.Rows[i]["Purpose"].ToString()) + "</Purpose>" +
                                        "<CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNo"].ToString()) + "</CardNo>" +
                                        "<IssueCode>" + StringUnit.GetXmlValue(dt.Rows[i]["IssueCode"].ToString()) + "</IssueCode>" +
                                        "<EndTime>" + EndTime + "</EndTime>" +
                                        "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                        "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>" +
                                        "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>" +
                                        "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>" +
                                        "<IsTemp>" + IsTemp.ToString() + "</IsTemp>" +
                                        "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>" +
                                        "<IsFirst>" + IsFirst.ToString() + "</IsFirst>" +
                                        "<IsArea>" + IsArea.ToString() + "</IsArea>" +
                                        "<Deactivate>" + Deactivate.ToString() + "</Deactivate>" +
                                        "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>" +
                                        "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>" +
                                        "<CardPIN>" + StringUnit.GetXmlValue(cardPIN) + "</CardPIN>" +
                                        "<SuperCardPIN>" + StringUnit.GetXmlValue(SuperCardPIN) + "</SuperCardPIN>" +
                                        "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>" +
                                        "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>" +
                                        "<CustomID>" + StringUnit.GetXmlValue(CustomID) + "</CustomID>" +
                                        "</Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The failure log records DeptID and IncludeSubDept but
                                        // not PersonnelName.
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message + ",input:DeptID " + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                    }
                                }
                                // An empty Body after the loop maps to -1, even if the BLL
                                // reported records.
                                if (Body.Trim().Length > 0)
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
                            ErrMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The root and method elements reuse the GetPersonCardInfosByDeptID names, so this
            // reply has the same shape as the first method's.
            string ret = "<Integration>" +
                         "<GetPersonCardInfosByDeptID>" +
                         "<Head>" +
                         "<ErrCode>" + ErrCode + "</ErrCode>" +
                         "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                         "<TotalPage>" + totalpage.ToString() + "</TotalPage>" +
                         "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                         "<TotalRecord>" + totalrecord.ToString() + "</TotalRecord>" +
                         "</Head>" +
                         "<Body>" + Body + "</Body>" +
                         "</GetPersonCardInfosByDeptID>" +
                         "</Integration>";
            // The output is logged under the first method's name as well.
            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + ret);
            return ret;
        }

        /// <summary>
        /// get person access security group
        /// </summary>
        /// <param name="AppKey">login user</param>
        /// <param name="TimeStamp">MD5 timestamp</param>
        /// <param name="PersonnelID">PersonnelID,0 is all</param>
        /// <param name="ValidCode">MD5 validcode</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonAccessSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // All inputs are logged before any check, as in the card queries.
            ErrorLog.Write("GetPersonAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            // The connection string is set before the rights lookups and the group query that
            // follow.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//set connect string
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string ErrPara = string.Empty;
            string Body = string.Empty;
            // When the service is disabled, the method answers -99 and the Body stays empty.
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // A rejected validation code gives -2, and the rights tables are never loaded.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out ErrPara))//verify access rights
                {
                    // Both tables stay null for the super user and for a blank AppKey. The per-row
                    // filter below relies on that to decide what a non-super caller may see.
                    DataTable Personnels = null;
                    DataTable secGroups = null;
                    if (AppKey.Trim().Length > 0 && ErrPara.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabs = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tabs != null && tabs.Count > 0)
                        {
                            // This method takes the second table of the rights result and treats
                            // it as the operator's personnel list. That table must carry both
                            // PersonnelID and DeptID columns, because the code filters on each of
                            // them.
                            Personnels = tabs.TableArray[1];
                            // A nonzero PersonnelID, including a negative one, must appear in that
                            // list, otherwise the call ends with -3. A PersonnelID of 0 asks for
                            // all personnel and skips this check.
                            if (PersonnelID != 0)
                            {
                                DataRow[] drs = Personnels.Select("PersonnelID=" + PersonnelID.ToString());
                                if (drs.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this personnel security group info";
                                }
                            }
                        }
                        else
                        {
                            // A null or empty rights result counts as having no permission.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel security group info";
                        }
                        // The operator's security-group rights are fetched after the personnel
                        // check, whatever its outcome. When ErrCode is already -3, this table is
                        // simply never used.
                        secGroups = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    }
                    if (ErrCode == "0")
                    {
                        // This BLL call gets only PersonnelID, not AppKey, so scoping to the
                        // operator happens afterwards, row by row.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroups(PersonnelID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // drs and drsPerson are declared outside the loop. They are refreshed
                            // on each pass only when their source table has rows; otherwise they
                            // stay null, and the row fails the filter unless the caller is the
                            // super user.
                            DataRow[] drs = null;
                            DataRow[] drsPerson = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (secGroups != null && secGroups.Rows.Count > 0)
                                {
                                    // The group ID from the current row is placed into a Select
                                    // filter, for example SecurityGroupID=5, to test whether the
                                    // operator holds rights on that group.
                                    drs = secGroups.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (Personnels != null && Personnels.Rows.Count > 0)
                                {
                                    // The row's DeptID is looked up in the personnel table. A row
                                    // is kept when some person the operator can see belongs to the
                                    // same department, not necessarily the same person.
                                    drsPerson = Personnels.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                }
                                // The super user gets every row unconditionally; anyone else needs
                                // both a matching group and a matching department. A caller who is
                                // not the super user and whose AppKey was blank never filled
                                // either table, so every row is filtered out and the result is -1.
                                if (ErrPara.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drs != null && drs.Length != 0 && drsPerson != null && drsPerson.Length != 0))
                                {
                                    // Each Item carries the person ID, group ID and group name,
                                    // and only the name goes through StringUnit.GetXmlValue.
                                    Body += "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() +
                                            "</PersonnelID><SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString() +
                                            "</SecurityGroupID><SecurityGroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName></Item>";
                                }
                            }
                            // Success requires at least one Item to survive the filter. If rows
                            // exist but all fall outside the operator's rights, the reply is -1 no
                            // data, not -3.
                            if (Body.Trim().Length > 0)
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
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // Unlike the card queries, this Head has no paging fields; the reply holds only
            // ErrCode, ErrMsg and the Body of Items.
            string ret = "<Integration>" +
                         "<GetPersonAccessSecurityGroups>" +
                         "<Head>" +
                         "<ErrCode>" + ErrCode + "</ErrCode>" +
                         "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                         "</Head>" +
                         "<Body>" + Body + "</Body>" +
                         "</GetPersonAccessSecurityGroups>" +
                         "</Integration>";
            // The complete reply is logged under this method's name just before it is returned.
            ErrorLog.Write("GetPersonAccessSecurityGroups,output:" + ret);
            return ret;
        }
    }
}
