/*
 * Exposes SOAP web methods that add, edit and delete departments, groups and personnel records,
 * and answers each call with a small XML string holding an error code, a message and sometimes an
 * id. The methods follow the same path: log the inputs, point the business layer at the configured
 * connection string, check that web service use is enabled, then check the caller's validation
 * code through ValidateMD5. Department and person methods also check department rights and an
 * operation right for callers who are not the super user. Only then is a CommQueryBLL procedure
 * called, and its "rtn" status column is mapped onto the method's own ResCode and ErrMsg. ResCode
 * starts at "0", and each failed check replaces it, so a later stage runs only while it is still
 * "0".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using MADTL.ORM;
using System.Data;
using Integration.Interface.Business;
using ThoughtWorks.QRCode;
using System.Drawing;
using ThoughtWorks.QRCode.Codec;
using System.IO;
using Integration.Business.Facade;
using Integration.Business;
using System.Diagnostics.Contracts;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Net;
using System.Configuration;
using Cybevel.EControl;
using Business.Common;
using Business.Integration.Visit;
using PKFaceIdManage;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Net.Sockets;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Department add (Type 1), edit (Type 2) or delete (Type 3) keyed by the numeric DeptID.
        /// The reply's DeptID is the input value unless the procedure succeeds and returns its own,
        /// which lets an add report the id it created.
        /// </summary>
        [WebMethod]
        public string DeptOperations(string AppKey,string TimeStamp,int Type, int DeptID,string DeptName, string ValidCode)
        {
            // Every argument, ValidCode included, is written to the log before any check runs, so
            // rejected calls are logged too.
            ErrorLog.Write("DeptOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptID：" + DeptID.ToString() + "，DeptName：" + DeptName + "，ValidCode：" + ValidCode);

            //设置数据库连接等基础配置
            BusinessConfigObject.SetConnectString((System.Configuration.ConfigurationManager.AppSettings["ConnectString"]).Trim());

            // "0" means no failure so far; each failed check below overwrites ResCode and ErrMsg,
            // and the final reply carries whichever value was written last.
            string ResCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string ReValue = string.Empty;
            // When web service use is not enabled, no other check runs and the reply carries -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Besides accepting or rejecting the code, ValidateMD5 supplies UserName, which
                // decides below whether the rights checks apply.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    // Edit and delete need an existing department, so a DeptID of 0 is rejected
                    // with -9 for them; an add may pass 0.
                    if ((Type == 2 || Type == 3) && DeptID == 0)
                    {
                        ResCode = "-9";
                        ErrMsg = "message：Type can not be 0";
                    }
                    else
                    {
                    
                        // Holds the departments this caller may work on, taken from the first
                        // table returned by GetOperatorsDeptRight.
                        DataTable dtDept = null;//部门操作权限

                        // The rights checks are skipped for a blank AppKey and for the super user;
                        // both names are upper-cased, so "admin" and "ADMIN" compare equal.
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            var tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tabList != null && tabList.Count > 0)
                            {
                                dtDept = tabList.TableArray[0];
                            }
                            #region 权限验证

                            // Only a positive DeptID is looked up; the filter for DeptID 12 reads
                            // "DeptID=12", and an empty match means the department is not in the
                            // caller's list.
                            if (DeptID > 0)
                            {
                                DataRow[] rows = dtDept.Select("DeptID=" + DeptID.ToString());
                                if (rows.Length == 0)
                                {
                                    ResCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this department";
                                }
                            }
                            // The Type picks the operation right to test; a Type outside 1 to 3
                            // leaves the right name empty and is still passed to the check.
                            string strAccessValue = string.Empty;
                            if (Type == 1)
                            {
                                strAccessValue = "acDeptAdd";
                            }
                            else if (Type == 2)
                            {
                                strAccessValue = "acDeptEdit";
                            }
                            else if (Type == 3)
                            {
                                strAccessValue = "acDeptDelete";
                            }
                            // This check runs even after a -3 above and, if it fails too, replaces
                            // that code with -1011, so the reply shows only the last failure.
                            if (!ValidateUserOperationRight(AppKey, strAccessValue))
                            {
                                ResCode = "-1011";
                                ErrMsg = "message：don't have permission to operate";
                            }

                            #endregion
                        }
                    }

                    // The procedure is reached only when every earlier check left ResCode at "0".
                    if (ResCode == "0")
                    {

                        // A Type outside 1 to 3 that got past the rights checks, for example from
                        // the super user, is turned away here with -4.
                        if (Type >= 1 && Type <= 3)
                        {
                            //返回成功还是失败的标识
                            DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptID, DeptName);
                            if (dt != null && dt.Rows.Count >= 0)
                            {
                                // The first row's "rtn" column is the procedure's status; the
                                // switch below turns it into this method's reply codes.
                                string rtnValue = dt.Rows[0]["rtn"].ToString();
                                // Mapping: rtn 0 gives 0, -1 gives -5, -2 gives -6, -4 gives -8,
                                // -5 gives -9, and anything else, such as -3, gives -7.
                                switch (rtnValue)
                                {
                                    case "0":
                                        ResCode = "0";
                                        ErrMsg = "success";
                                        // The procedure's DeptID replaces the argument, so an add
                                        // that passed 0 returns the new department id in the reply
                                        // body.
                                        DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                        string logMsg = string.Empty;
                                        // Type is known to be 1, 2 or 3 here, so the default
                                        // branch is reached only for a delete.
                                        switch (Type)
                                        {
                                            case 1:
                                                {
                                                    logMsg = "add department,DeptName:" + DeptName;
                                                }
                                                break;
                                            case 2:
                                                {
                                                    logMsg = "edit department,DeptID:" + DeptID.ToString();
                                                }
                                                break;
                                            default:
                                                logMsg = "delete department,DeptID:" + DeptID.ToString();
                                                break;
                                        }
                                        // The operator log entry is written only on success, with
                                        // the caller's AppKey and this machine's host name.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, logMsg, 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        ResCode = "-5";
                                        ErrMsg = "message：no such department";
                                        break;
                                    case "-2":
                                        ResCode = "-6";
                                        ErrMsg = "message：no such type of operation";
                                        break;
                                    case "-4":
                                        ResCode = "-8";
                                        ErrMsg = "message：this department is in use";
                                        break;
                                    case "-5":
                                        ResCode = "-9";
                                        ErrMsg = "message：this department name already exists";
                                        break;
                                    default:
                                        ResCode = "-7";
                                        ErrMsg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                // This -6 shares its code with the "no such type of operation"
                                // result from the procedure.
                                ResCode = "-6";
                                ErrMsg = "message：operate failure";
                            }
                        }
                        else
                        {
                            ResCode = "-4";
                            ErrMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    ResCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ResCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The reply is built as a plain string; a successful add of department 7 yields
            // ErrCode 0, ErrMsg success and DeptID 7 in the body.
            ReValue = "<Integration><DeptOperations><Head><ErrCode>" + ResCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body><DeptID>" + DeptID.ToString() + "</DeptID></Body></DeptOperations></Integration>";
            // The exact reply text is logged before being returned.
            ErrorLog.Write("DeptOperations,output:" + ReValue);
            return ReValue;
        }

        /// <summary>
        /// Same flow as DeptOperations, but the department is named by DeptCode and the call also
        /// carries ParentDeptCode and Remark for the procedure.
        /// </summary>
        [WebMethod]
        public string DeptOperationsByDeptCode(string AppKey,string TimeStamp,
            int Type,string DeptCode, string DeptName, string ParentDeptCode,string Remark, string ValidCode)
        {
            // The log line uses the "DeptOperations" prefix, so entries from this method and the
            // DeptID-based ones share one tag.
            ErrorLog.Write("DeptOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptName：" + DeptName + "，DeptCode：" + DeptCode + "，ParentDeptCode：" + ParentDeptCode + "，Remark：" + Remark + "，ValidCode：" + ValidCode);

            //设置数据库连接等基础配置
            BusinessConfigObject.SetConnectString((System.Configuration.ConfigurationManager.AppSettings["ConnectString"]).Trim());

            string ResCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string ReValue = string.Empty;
            // Stays 0 in the reply unless the procedure succeeds and returns a DeptID.
            int DeptID = 0;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    // Edit and delete must name a department, so an empty DeptCode is rejected
                    // with -9 for them.
                    if ((Type == 2 || Type == 3) && DeptCode.Length==0)
                    {
                        ResCode = "-9";
                        ErrMsg = "message：dept code can not be empty";
                    }
                    else
                    {

                        DataTable dtDept = null;//部门操作权限

                        // As in DeptOperations, the rights checks apply only to a non-blank AppKey
                        // whose user is not the super user.
                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            var tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tabList != null && tabList.Count > 0)
                            {
                                dtDept = tabList.TableArray[0];
                            }
                            #region 权限验证

                            // Any non-empty code, on add as well, must already be in the caller's
                            // permitted list.
                            if (DeptCode.Length>0)
                            {
                                // The code is quoted inside the Select filter with each single
                                // quote doubled, so a code A'1 becomes the filter DeptCode='A''1'
                                // and is matched literally.
                                DataRow[] rows = dtDept.Select("DeptCode='" + DeptCode.Replace("'", "''") + "'");
                                if (rows.Length == 0)
                                {
                                    ResCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this department";
                                }
                            }
                            string strAccessValue = string.Empty;
                            if (Type == 1)
                            {
                                strAccessValue = "acDeptAdd";
                            }
                            else if (Type == 2)
                            {
                                strAccessValue = "acDeptEdit";
                            }
                            else if (Type == 3)
                            {
                                strAccessValue = "acDeptDelete";
                            }
                            // A failed operation right overwrites a -3 from the department check
                            // with -1011.
                            if (!ValidateUserOperationRight(AppKey, strAccessValue))
                            {
                                ResCode = "-1011";
                                ErrMsg = "message：don't have permission to operate";
                            }

                            #endregion
                        }
                    }

                    if (ResCode == "0")
                    {

                        // Only Types 1 to 3 reach the procedure; any other gives -4.
                        if (Type >= 1 && Type <= 3)
                        {
                            //返回成功还是失败的标识
                            DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptName, DeptCode, ParentDeptCode,Remark);
                            if (dt != null && dt.Rows.Count >= 0)
                            {
                                // The procedure's status comes from the "rtn" column of its first
                                // row and is mapped just as in DeptOperations.
                                string rtnValue = dt.Rows[0]["rtn"].ToString();
                                switch (rtnValue)
                                {
                                    case "0":
                                        ResCode = "0";
                                        ErrMsg = "success";
                                        // The id comes from the procedure, since this method is
                                        // called with a code and has no id of its own.
                                        DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                        string logMsg = string.Empty;
                                        switch (Type)
                                        {
                                            case 1:
                                                {
                                                    logMsg = "add department,DeptName:" + DeptName;
                                                }
                                                break;
                                            case 2:
                                                {
                                                    // Edit and delete log entries name the DeptID the
                                                    // procedure returned, not the DeptCode that was
                                                    // sent.
                                                    logMsg = "edit department,DeptID:" + DeptID.ToString();
                                                }
                                                break;
                                            default:
                                                logMsg = "delete department,DeptID:" + DeptID.ToString();
                                                break;
                                        }
                                        // Written only on success, as in the other department
                                        // methods.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, logMsg, 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        ResCode = "-5";
                                        ErrMsg = "message：no such department";
                                        break;
                                    case "-2":
                                        ResCode = "-6";
                                        ErrMsg = "message：no such type of operation";
                                        break;
                                    case "-4":
                                        ResCode = "-8";
                                        ErrMsg = "message：this department is in use";
                                        break;
                                    case "-5":
                                        ResCode = "-9";
                                        ErrMsg = "message：this department name already exists";
                                        break;
                                    default:
                                        ResCode = "-7";
                                        ErrMsg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                ResCode = "-6";
                                ErrMsg = "message：operate failure";
                            }
                        }
                        else
                        {
                            ResCode = "-4";
                            ErrMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    ResCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ResCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The reply uses the same DeptOperations envelope, so callers parse one format for all
            // three department methods.
            ReValue = "<Integration><DeptOperations><Head><ErrCode>" + ResCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body><DeptID>" + DeptID.ToString() + "</DeptID></Body></DeptOperations></Integration>";
            ErrorLog.Write("DeptOperations,output:" + ReValue);
            return ReValue;
        }
    
        /// <summary>
        /// Same checks and reply as DeptOperations, with ParentDeptID and Remark passed through,
        /// written as an else-if chain; the order is still service gate, then validation code, then
        /// DeptID, then rights.
        /// </summary>
        [WebMethod]
        public string DeptOperationsByDeptID(string AppKey,string TimeStamp,
            int Type,int DeptID, string DeptName, int ParentDeptID,string Remark, string ValidCode)
        { 
            ErrorLog.Write("DeptOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptName：" + DeptName + "，DeptID：" + DeptID.ToString() + "，ParentDeptID：" + ParentDeptID.ToString() + "，Remark：" + Remark + "，ValidCode：" + ValidCode);

            //设置数据库连接等基础配置
            BusinessConfigObject.SetConnectString((System.Configuration.ConfigurationManager.AppSettings["ConnectString"]).Trim());

            string ResCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string ReValue = string.Empty;

            // Each failing gate ends this chain at once, so later checks never see a caller that
            // failed an earlier one.
            if (!DataCatch.ValidateSuppportWebService())
            {
                ResCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
            {
                ResCode = "-2";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                // Edit and delete with DeptID 0 give -9, as in DeptOperations.
                if ((Type == 2 || Type == 3) && DeptID == 0)
                {
                    ResCode = "-9";
                    ErrMsg = "message：Type can not be 0";
                }
                else
                {
                    #region

                    DataTable dtDept = null;//部门操作权限

                    // Rights checks run only for a non-blank AppKey whose user is not the super
                    // user.
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        var tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tabList != null && tabList.Count > 0)
                        {
                            dtDept = tabList.TableArray[0];
                        }

                        // With && the Select runs only for a positive DeptID, so an add with
                        // DeptID 0 skips the department lookup.
                        if (DeptID > 0 && dtDept.Select("DeptID=" + DeptID.ToString()).Length == 0)
                        {
                            ResCode = "-3";
                            ErrMsg = "message：don't have permission to operate this department";
                        }
                        string strAccessValue = string.Empty;
                        if (Type == 1)
                        {
                            strAccessValue = "acDeptAdd";
                        }
                        else if (Type == 2)
                        {
                            strAccessValue = "acDeptEdit";
                        }
                        else if (Type == 3)
                        {
                            strAccessValue = "acDeptDelete";
                        }
                        // As in the other methods, this may replace a -3 just set above with
                        // -1011.
                        if (!ValidateUserOperationRight(AppKey, strAccessValue))
                        {
                            ResCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        } 
                    }

                    #endregion

                }

                // This block sits inside the final else, so it runs only after the service gate
                // and the validation code both passed.
                if (ResCode == "0")
                {

                    // The Type range is tested before the procedure is called, giving -4 for
                    // anything outside 1 to 3.
                    if (Type < 1 || Type > 3)
                    {
                        ResCode = "-4";
                        ErrMsg = "message：type of operate is incorrect";
                    }
                    else
                    {
                        //返回成功还是失败的标识
                        DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptID, DeptName, ParentDeptID,Remark);
                        if (dt == null || dt.Rows.Count < 0)
                        {
                            ResCode = "-6";
                            ErrMsg = "message：operate failure";
                        }
                        else
                        {
                            // The status in the first row's "rtn" column drives the if-else chain
                            // below, which gives the same mapping as the switch in DeptOperations.
                            string rtnValue = dt.Rows[0]["rtn"].ToString();
                            if (rtnValue == "0")
                            {
                                ResCode = "0";
                                ErrMsg = "success";
                                // On success the returned DeptID replaces the argument, so an add
                                // reports the new id.
                                DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                string logMsg = string.Empty;
                                switch (Type)
                                {
                                    case 1:
                                        {
                                            logMsg = "add department,DeptName:" + DeptName;
                                        }

                                        break;
                                    case 2:
                                        {
                                            logMsg = "edit department,DeptID:" + DeptID.ToString();
                                        }

                                        break;
                                    default:
                                        logMsg = "delete department,DeptID:" + DeptID.ToString();
                                        break;
                                }

                                // Only a successful change reaches the operator log.
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, logMsg, 0, 0, 0, Dns.GetHostName());

                            }
                            else if (rtnValue == "-1")
                            {
                                ResCode = "-5";
                                ErrMsg = "message：no such department";
                            }
                            else if (rtnValue == "-2")
                            {
                                ResCode = "-6";
                                ErrMsg = "message：no such type of operation";
                            }
                            else if (rtnValue == "-4")
                            {
                                ResCode = "-8";
                                ErrMsg = "message：this department is in use";
                            }
                            else if (rtnValue == "-5")
                            {
                                ResCode = "-9";
                                ErrMsg = "message：this department name already exists";
                            }
                            else
                            {
                                // Any status not handled above, including -3, is reported as -7.
                                ResCode = "-7";
                                ErrMsg = "message：operate data failure";
                            }
                        }
                    }
                }
            }
            // A rejected call echoes the DeptID it was given, since only success replaces it.
            ReValue = "<Integration><DeptOperations><Head><ErrCode>" + ResCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body><DeptID>" + DeptID.ToString() + "</DeptID></Body></DeptOperations></Integration>";
            ErrorLog.Write("DeptOperations,output:" + ReValue);
            return ReValue;
        }

        /// <summary>
        /// Group add, edit or delete by GroupID. Unlike the department methods, only the service
        /// gate and the validation code are checked; no department list or operation right is
        /// looked up.
        /// </summary>
        [WebMethod]
        public string GroupsOperations(string AppKey,string TimeStamp ,int Type, int GroupID,string GroupName, string ValidCode)
         {
             // All inputs are logged first, ValidCode included.
             ErrorLog.Write("GroupsOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，GroupID：" + GroupID.ToString() + "，GroupName：" + GroupName + "，ValidCode：" + ValidCode);

             //设置数据库连接等基础配置
             BusinessConfigObject.SetConnectString((System.Configuration.ConfigurationManager.AppSettings["ConnectString"]).Trim());

             string ResCode = "0";
             string ErrMsg = string.Empty;
             string UserName = string.Empty;
             string ReValue = string.Empty;
             if (DataCatch.ValidateSuppportWebService())
             {
                 if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                 {
                     // Edit and delete need GroupID above 0, so both 0 and negative ids give -9;
                     // an add may pass any GroupID.
                     if ((Type == 2 || Type == 3) && GroupID <= 0)
                     {
                         ResCode = "-9";
                         ErrMsg = "message：GroupID is incorrect";
                     }

                     // Reached for every valid caller; ResCode is still "0" unless the GroupID
                     // check above failed.
                     if (ResCode == "0")
                     {

                         // Types outside 1 to 3 are reported with -4 without calling the
                         // procedure.
                         if (Type >= 1 && Type <= 3)
                         {
                             //返回成功还是失败的标识
                             DataTable dt = ServiceFactory.CommQueryBLL.GroupsOperations(Type, GroupID, GroupName);
                             if (dt != null && dt.Rows.Count >= 0)
                             {
                                 // The first row's "rtn" column carries the procedure's status.
                                 string rtnValue = dt.Rows[0]["rtn"].ToString();
                                 // Mapping: 0 gives 0, -1 gives -5, -2 gives -6, and any other
                                 // status gives -7; these statuses mean different things than in
                                 // the department procedures.
                                 switch (rtnValue)
                                 {
                                     case "0":
                                         ResCode = "0";
                                         ErrMsg = "success";
                                         string logMsg = string.Empty;
                                         switch (Type)
                                         {
                                             case 1:
                                                 {
                                                     logMsg = "add group,GroupName:" + GroupName;
                                                 }
                                                 break;
                                             case 2:
                                                 {
                                                     // The log names the GroupID that was sent, because
                                                     // no id is read back from the group procedure.
                                                     logMsg = "edit group,GroupID:" + GroupID.ToString();
                                                 }
                                                 break;
                                             default:
                                                 logMsg = "delete group,GroupID:" + GroupID.ToString();
                                                 break;
                                         }
                                         // The operator log entry is written only on success.
                                         ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, logMsg, 0, 0, 0, Dns.GetHostName());
                                         break;
                                     case "-1":
                                         ResCode = "-5";
                                         ErrMsg = "message：groupid aleady exists";
                                         break;
                                     case "-2":
                                         ResCode = "-6";
                                         ErrMsg = "message：groupname already exists";
                                         break;

                                     default:
                                         ResCode = "-7";
                                         ErrMsg = "message：operate data failure";
                                         break;
                                 }
                             }
                             else
                             {
                                 ResCode = "-6";
                                 ErrMsg = "message：operate failure";
                             }
                         }
                         else
                         {
                             ResCode = "-4";
                             ErrMsg = "message：type of operate is incorrect";
                         }
                     }
                 }
                 else
                 {
                     ResCode = "-2";
                     ErrMsg = "message：invalid validcode";
                 }
             }
             else
             {
                 ResCode = "-99";
                 ErrMsg = "message：don't have permission to use the web service";
             }
             // The group reply has only a Head, with no Body or id.
             ReValue = "<Integration><GroupsOperations><Head><ErrCode>" + ResCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></GroupsOperations></Integration>";
             ErrorLog.Write("GroupsOperations,output:" + ReValue);
             return ReValue;
         }

        /// <summary>
        /// Adds (Type 1) or edits (Type 2) a person. After the rights checks, a supplied photo is
        /// re-encoded to JPEG on disk and passed to SaveUFPicture, the three date strings are
        /// parsed with a fallback, and the record goes to the PersonOperations procedure; the reply
        /// carries the PersonnelID that the procedure returned.
        /// </summary>
        [WebMethod]
        public string PersonOperations(string AppKey, string TimeStamp,
            int Type, int PersonnelID, int DeptID, int GroupID, string LastName, string FirstName,
            string PersonnelCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace,
            string Nation, string AccessionDate, string DimissionDate, string Duty, string Diploma, string School,
            string Speciality, string Address, string Phone, string Email, string Remark, int FloorNumber, bool HasPhoto,
            bool IsLose, bool IsStop, bool IsVisitor, string MeetingPerson, string Purpose, byte[] Photo,
            string FaceDeviceType, string ValidCode)
        {
            // Every field except the Photo bytes is written to the log before any check.
            ErrorLog.Write("PersonOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，DeptID：" + DeptID.ToString() + "，GroupID：" + GroupID.ToString() + "，LastName：" + LastName + "，FirstName：" + FirstName + "，PersonnelCode：" + PersonnelCode + "，Gender：" + Gender + "，IDCard：" + IDCard + "，Birthday：" + Birthday + "，Marriage：" + Marriage.ToString() + "，NativePlace：" + NativePlace + "，Nation：" + Nation + "，AccessionDate：" + AccessionDate + "，DimissionDate：" + DimissionDate + "，Duty：" + Duty + "，Diploma：" + Diploma + "，School：" + School + "，Speciality：" + Speciality + "，Address：" + Address + "，Phone：" + Phone + "，Email：" + Email + "，Remark：" + Remark + "，FloorNumber：" + FloorNumber.ToString() + "，HasPhoto：" + HasPhoto.ToString() + "，IsLose：" + IsLose.ToString() + "，IsStop：" + IsStop.ToString() + "，IsVisitor：" + IsVisitor.ToString() + "，MeetingPerson：" + MeetingPerson + "，Purpose：" + Purpose + "，FaceDeviceType：" + FaceDeviceType + "，ValidCode：" + ValidCode);
            //设置数据库连接等基础配置
            BusinessConfigObject.SetConnectString((System.Configuration.ConfigurationManager.AppSettings["ConnectString"]).Trim());

            string ResCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string ReValue = string.Empty;
            // Filled from the procedure's result and left empty when the procedure is never
            // reached.
            string personnelID = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    #region

                    DataTable dtDept = null;//部门操作权限

                    // Rights checks apply only to a non-blank AppKey whose user is not the super
                    // user.
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        var tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The rights result must hold more than one table here, not just one as in
                        // the department methods; otherwise the call is refused with -3.
                        if (tabList != null && tabList.Count > 1)
                        {
                            dtDept = tabList.TableArray[0];
                            // DeptID is looked up even when it is 0, so the person's department
                            // must appear in the caller's permitted list.
                            DataRow[] rows = dtDept.Select("DeptID=" + DeptID.ToString());
                            if (rows.Length == 0)
                            {
                                ResCode = "-3";
                                ErrMsg = "message：don't have permission to operate personnel info of this department " + DeptID.ToString();
                            }

                        }
                        else
                        {
                            ResCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }
                        // Only Types 1 and 2 have an operation right; any other Type leaves the
                        // right name empty.
                        string strAccessValue = string.Empty;
                        if (Type == 1)
                        {
                            strAccessValue = "acPersonAdd";
                        }
                        else if (Type == 2)
                        {
                            strAccessValue = "acPersonEdit";
                        }
                        // A failure here replaces any -3 from the department check with -1011.
                        if (!ValidateUserOperationRight(AppKey, strAccessValue))
                        {
                            ResCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }
                    }

                    #endregion

                    if (ResCode == "0")
                    {
                        // Exceptions while handling the photo are only logged; ResCode stays "0"
                        // in that case, so the record is still saved without a stored picture.
                        try
                        {
                            #region save photo

                            // A null or empty Photo skips the image step and is just logged.
                            if (Photo != null && Photo.Length > 0)
                            {
                                // Building a Bitmap from the bytes throws when they are not an
                                // image the platform can decode, which the catch below logs.
                                using (MemoryStream ms = new MemoryStream(Photo))
                                {
                                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms);

                                    // Every call writes the same file, Upload\1.jpg under the
                                    // application's base directory; the folder is created when
                                    // missing.
                                    string filePath = AppDomain.CurrentDomain.BaseDirectory + "Upload\\";
                                    if (!System.IO.Directory.Exists(filePath))
                                    {
                                        System.IO.Directory.CreateDirectory(filePath);
                                    }
                                    // The previous 1.jpg is deleted first; if the delete fails the
                                    // error is ignored and the Save below may then throw into the
                                    // outer catch.
                                    if (System.IO.File.Exists(filePath + "1.jpg"))
                                    {
                                        try
                                        {
                                            System.IO.File.Delete(filePath + "1.jpg");
                                        }
                                        catch
                                        {

                                        }

                                    }
                                    // The decoded image is written back as JPEG, and the bitmap is
                                    // disposed before the file is passed on.
                                    bitmap.Save(filePath + "1.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                                    bitmap.Dispose();

                                    // SaveUFPicture's result counts as a saved path when it
                                    // contains ".jpg"; any other text is treated as an error
                                    // message, returned in ErrMsg with -50, and stops the save.
                                    string newPhotoPath = PublicMethods.SaveUFPicture(filePath + "1.jpg", 800, 0, PersonnelCode);
                                    if (!newPhotoPath.Contains(".jpg"))
                                    {
                                        ResCode = "-50";
                                        ErrMsg = newPhotoPath;
                                    }
                                }
                            }
                            else
                            {
                                // Logs, under the DownVisitor tag, that no photo was sent.
                                ErrorLog.Write("DownVisitor,照片是空的");
                            }

                            #endregion
                        }
                        catch (Exception eee)
                        {
                            // Only the exception message is logged; the call goes on.
                            ErrorLog.Write("photo:" + eee.Message);
                        }
                    }

                    if (ResCode == "0")
                    {

                        // Only add and edit are accepted; every other Type gives -3.
                        if (Type >= 1 && Type <= 2)
                        {

                            // Each date string is parsed with DateTime.Parse in the current
                            // culture; a null or unparsable value throws, and the catch
                            // substitutes 1753-01-01, the earliest value of a SQL Server datetime.
                            DateTime birthDay = DateTime.MinValue;
                            try
                            {
                                birthDay = DateTime.Parse(Birthday);
                            }
                            catch
                            {
                                birthDay = DateTime.Parse("1753-01-01");
                            }

                            DateTime accessionDate = DateTime.MinValue;
                            try
                            {
                                accessionDate = DateTime.Parse(AccessionDate);
                            }
                            catch
                            {
                                accessionDate = DateTime.Parse("1753-01-01");
                            }
                            DateTime dimisionDate = DateTime.MinValue;
                            try
                            {
                                dimisionDate = DateTime.Parse(DimissionDate);
                            }
                            catch
                            {
                                dimisionDate = DateTime.Parse("1753-01-01");
                            }

                            // The procedure receives the parsed dates and also the raw Photo bytes
                            // and FaceDeviceType.
                            try
                            {
                                DataTable dt = ServiceFactory.CommQueryBLL.PersonOperations(
                                    Type,
                                    PersonnelID,
                                    DeptID,
                                    GroupID,

                                    LastName,
                                    FirstName,
                                    PersonnelCode,
                                    Gender,
                                    IDCard,
                                    birthDay,
                                    Marriage,
                                    NativePlace,
                                    Nation,
                                    accessionDate,
                                    dimisionDate,
                                    
                                    Duty,
                                    Diploma,
                                    School,
                                    Speciality,
                                    Address,
                                    Phone,
                                    Email,
                                    
                                    Remark,
                                    FloorNumber,
                                    HasPhoto,
                                    IsLose,
                                    IsStop,
                                    IsVisitor,
                                    MeetingPerson,
                                    Purpose,
                                    Photo,
                                    FaceDeviceType
                                    );
                                if (dt != null && dt.Rows.Count >= 0)
                                {
                                    // The first row's "rtn" column is the procedure's status.
                                    string rtnValue = dt.Rows[0]["rtn"].ToString();
                                    // PersonnelID is read for every status, so it is echoed in the
                                    // reply even when the procedure reports a failure.
                                    personnelID = dt.Rows[0]["PersonnelID"].ToString();

                                    // Mapping: 0 gives 0, -1 gives -4, -2 gives -5, -3 gives -3,
                                    // and any other status gives -6; -3 is also the code used for
                                    // a failed department check.
                                    switch (rtnValue)
                                    {
                                        case "0":
                                            ResCode = "0";
                                            ErrMsg = "success";
                                            string logMsg = string.Empty;
                                            if (Type == 1)
                                            {
                                                // FirstName and LastName are joined with no
                                                // separator, so "Ann" and "Lee" are logged as
                                                // "AnnLee".
                                                logMsg = "add person,full name:" + FirstName + LastName;
                                            }
                                            else
                                            {
                                                // An edit is logged by the PersonnelID the procedure
                                                // returned.
                                                logMsg = "eidt person,personnelID:" + personnelID;
                                            }
                                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, logMsg, 0, 0, 0, Dns.GetHostName());

                                            break;
                                        case "-1":
                                            ResCode = "-4";
                                            ErrMsg = "message：this PersonnelID is already exist";
                                            break;
                                        case "-2":
                                            ResCode = "-5";
                                            ErrMsg = "message：no such person";
                                            break;
                                        case "-3":
                                            ResCode = "-3";
                                            ErrMsg = "message：type of operate is incorrect";
                                            break;
                                        default:
                                            ResCode = "-6";
                                            ErrMsg = "message：operate data failure";
                                            break;
                                    }
                                }
                                else
                                {
                                    ResCode = "-7";
                                    ErrMsg = "message：operate failure";
                                }


                            }
                            catch (Exception)
                            {
                                // Any exception from the procedure call or from reading its
                                // result, such as a missing column, gives -8, and the exception's
                                // message is not recorded.
                                ResCode = "-8";
                                ErrMsg = "message：exception";
                            }

                        }
                        else
                        {
                            // Types other than 1 and 2 are rejected here with -3, the same code
                            // the procedure's -3 status produces.
                            ResCode = "-3";
                            ErrMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    ResCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ResCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // Unlike the department replies, the person reply puts PersonnelID inside Head and has
            // no Body.
            ReValue = "<Integration><PersonOperations><Head><ErrCode>" + ResCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><PersonnelID>" + personnelID + "</PersonnelID></Head></PersonOperations></Integration>";
            // The reply text is logged before being returned.
            ErrorLog.Write("PersonOperations,output:" + ReValue);
            return ReValue;
        }
    }
}
