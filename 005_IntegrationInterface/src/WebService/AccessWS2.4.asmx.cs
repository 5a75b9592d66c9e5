/*
 * Exposes ASMX web methods that return departments, a page of departments, the security groups of
 * a department or a person, groups and holidays, each as a JSON string built by concatenation.
 * Every method follows the same steps: log the raw input, set the connection string on
 * BusinessConfigObject from the ConnectString app setting, check
 * DataCatch.ValidateSuppportWebService, then call ValidateMD5, which hands back a code. Most
 * methods then look up the operator's rights through ServiceFactory.CommQueryBLL for any caller
 * whose returned code is not the super-user name, and only then query. Results go into an envelope
 * {"OutputFlag":{"Function","ErrCode","ErrMsg"},"OutputData":...}, which is logged and returned.
 * ErrCode is "0" for success, "-1" for no rows, "-2" when ValidateMD5 fails, "-3" for missing
 * rights and "-99" when the service check fails.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.Web.Script.Serialization;
using Integration.Interface.Model;
using Integration.Interface.Business;
using MADTL.Database;
using MADTL.ORM;
using Integration.Business.Facade.Core;
using Integration.Business.Facade.Entity;
using Integration.Interface.WebService;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Builds a department tree under one added root node. The super user gets the whole tree
        /// from GetDepartmentTreeView, and other callers get only the rows GetDepartmentByOperator
        /// returns for their AppKey. The root's num is the sum of the rows' Num column, and its
        /// children come from GetTreeViewJsonFromDepartmentDT starting from an empty parent key.
        /// Both the log entries and the Function field use the name GetDepartments.
        /// </summary>
        [WebMethod]
        public string GetDepartments2(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // Input is logged before any check runs, so rejected calls are recorded as well.
            ErrorLog.Write("GetDepartments,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，ValidCode：" + ValidCode);
            // The connection string is set on BusinessConfigObject through a static call on every
            // request, before any query in this method. If the ConnectString key is missing from
            // appSettings, the indexer returns null and Trim throws.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            #region 解析运算
            // ErrCode starts at "0", and later blocks run only while it is still "0", so the first
            // failing check decides the code that is returned.
            string ErrCode = "0",ErrMsg="";
            string strJson = "";
            string strValidCode = "";
            #endregion

            // When this returns false, no validation or query runs and the caller gets ErrCode
            // "-99".
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 receives AppKey, TimeStamp and ValidCode and returns strValidCode.
                // Every later super-user test compares that returned value with
                // BusinessConfigObject.SuperUserName, not AppKey itself.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    #region 指定人有没有部门查询权限
                    // Filled only for a caller with a non-blank AppKey who is not the super user,
                    // and otherwise left null.
                    TabList tlOperatorDeptRight = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        // Both sides are upper-cased, so the super-user match ignores case. A
                        // super user skips the rights lookup entirely.
                        if (strValidCode.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // Department access is granted by having at least one row in the first
                            // table of the returned TabList. A null list, an empty list or an
                            // empty first table all give "-3".
                            tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tlOperatorDeptRight != null && tlOperatorDeptRight.Count > 0 && tlOperatorDeptRight.TableArray[0].Rows.Count > 0) //判断是否管理员
                            {
                                //有权限进行后面处理
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：you don't have permission to get departments.";
                            }
                        }
                    }
                    #endregion

                    if (ErrCode == "0")
                    {
                        DataTable dtDepartment = null;
                        // The same case-insensitive super-user test chooses between the full tree
                        // and the operator's own departments.
                        if (strValidCode.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper()) //超级连接用户
                        {
                            dtDepartment = ServiceFactory.CommonBLL.GetDepartmentTreeView();  //超级用户返回部门全部记录
                        }
                        else
                        {
                            dtDepartment = ServiceFactory.CommonBLL.GetDepartmentByOperator(AppKey); //非超级用户返回可控制的部门记录
                        }
                        // Rows whose Num is DBNull or not a valid int are left out of the total by
                        // the empty catch. For Num values 4, empty and 6, int.Parse throws on the
                        // empty one and the total is 10.
                        int TotalPerson = 0;
                        if (dtDepartment != null && dtDepartment.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtDepartment.Rows.Count; i++)
                            {
                                try
                                {
                                    TotalPerson += int.Parse(dtDepartment.Rows[i]["Num"].ToString());
                                }
                                catch
                                {
                                }
                            }
                        }

                        // The root node is written with id "0", pid "-100" and the summed head
                        // count, all as quoted strings. The tree JSON is spliced between the
                        // children brackets unescaped, so it must already be valid array content.
                        strJson = "[{\"id\":\"0\",\"name\":\"全部\",\"pid\": \"-100\",\"num\": \"" + TotalPerson.ToString() + "\",\"children\":[" + GetTreeViewJsonFromDepartmentDT(dtDepartment, "") + "]}]";
                        if (strJson.Length > 0) { strJson = strJson.Substring(0, strJson.Length - 1); }
                        strJson = strJson + "]";

                        if (strJson.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "Success";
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
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetDepartments\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetDepartments,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }

        /// <summary>
        /// Returns one page of departments as a flat array by passing AppKey, PageIdx and
        /// NumPerPage to CommQueryBLL.GetDepartmentsPagination, for the super user as well as for
        /// other callers. TotalPage and TotalRecord come from the paging result and CurrentPage
        /// echoes PageIdx, so on any error the totals stay 0 and the requested page number is
        /// reported back. Every path other than success sets strJson to "[]", so OutputData is
        /// always an array.
        /// </summary>
        [WebMethod]
        public string GetDepartsPagination(string AppKey, string TimeStamp, int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("GetDepartsPagination,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            #region 解析运算
            string ErrCode = "0", ErrMsg = "";
            // Both totals keep 0 unless a page with at least one row comes back.
            int iTotalPage = 0, iTotalRecord = 0;
            string strJson = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    #region 指定人有没有部门查询权限
                    TabList tlOperatorDeptRight = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        if (strValidCode.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // Same rights rule as GetDepartments2: the operator needs at least one
                            // row in the first rights table.
                            if (tlOperatorDeptRight != null && tlOperatorDeptRight.Count > 0 && tlOperatorDeptRight.TableArray[0].Rows.Count > 0) //判断是否管理员
                            {
                                //有权限进行后面处理
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：you don't have permission to get departments.";
                            }
                        }
                    }
                    #endregion

                    if (ErrCode == "0")
                    {
                        // No range check is made here on PageIdx or NumPerPage; they are passed to
                        // the business layer unchanged.
                        InfoFacadePageingUnit infoFacadePageingUnit = ServiceFactory.CommQueryBLL.GetDepartmentsPagination(AppKey, PageIdx, NumPerPage);
                        // A null result, a null table or zero rows all map to "-1" with an empty
                        // array, and the totals stay 0.
                        if (infoFacadePageingUnit != null && infoFacadePageingUnit.ResultDataTable != null && infoFacadePageingUnit.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dt = infoFacadePageingUnit.ResultDataTable;
                            iTotalPage = infoFacadePageingUnit.TotalPage;
                            iTotalRecord = infoFacadePageingUnit.TotalRecord;

                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // DeptID and ParentDeptID are written unquoted, straight from
                                // ToString, as JSON numbers. The text columns go through
                                // HttpUtility.JavaScriptStringEncode, so quotes, backslashes and
                                // control characters in them cannot end the string literal early.
                                // Each object ends with "},".
                                strJson += "{" +
                                      "\"DeptID\":" + dt.Rows[i]["DeptID"].ToString() + "" +
                                      ",\"DeptCode\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["DeptCode"].ToString()) + "\"" +
                                      ",\"DeptName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["DeptName"].ToString()) + "\"" +
                                      ",\"Director\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["Director"].ToString()) + "\"" +
                                      ",\"ParentDeptID\":" + dt.Rows[i]["ParentDeptID"].ToString() + "" +
                                      ",\"ParentDeptCode\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["ParentDeptCode"].ToString()) + "\"" +
                                      ",\"ParentDeptName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["ParentDeptName"].ToString()) + "\"" +
                                      ",\"Remark\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["Remark"].ToString()) + "\"" +
                                      "},";
                            }
                            // Every row adds a trailing comma, so dropping the last character
                            // removes the final one. For example, two rows give "[{...},{...},"
                            // which becomes "[{...},{...}" before the closing bracket is added.
                            if (strJson.Length > 0) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "Success";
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
                            strJson = "[]";
                        }
                    }
                    else
                    {
                        // A rights failure keeps the "-3" code and message set above, and only the
                        // empty array is supplied here.
                        strJson = "[]";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            // ErrMsg is inserted without escaping, and strJson is placed as raw JSON, which on
            // every path through this method is at least "[]". TotalPage, CurrentPage and
            // TotalRecord are written as JSON numbers, not strings.
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetDepartsPagination\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\",\"TotalPage\":" + iTotalPage.ToString() + ",\"CurrentPage\":" + PageIdx.ToString() + ",\"TotalRecord\":" + iTotalRecord.ToString() + "},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetDepartsPagination,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }

        /// <summary>
        /// Lists the security groups attached to a department. A non-super caller needs rows in the
        /// first rights table, and asking for a DeptID above zero that is not among them gives
        /// "-3"; a DeptID of zero or below skips that check. Each result row is then kept only if
        /// its SecurityGroupID appears in GetOperatorsSecurityRight and its DeptID appears in the
        /// operator's department table, while the super user receives every row.
        /// </summary>
        [WebMethod]
        public string GetDeptAccessSecurityGroups(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            ErrorLog.Write("GetDeptAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            #region 解析运算
            string ErrCode = "0", ErrMsg = "";
            string strJson = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    TabList tlOperatorDeptRight = null;
                    // Both tables stay null for the super user and for a blank AppKey. In that
                    // case the row filter below can only pass rows through the super-user test.
                    System.Data.DataTable dtDeptRight = null, dtSecurityGroupRight = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        if (strValidCode.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tlOperatorDeptRight != null && tlOperatorDeptRight.Count > 0 && tlOperatorDeptRight.TableArray[0].Rows.Count > 0) //判断是否管理员
                            {
                                dtDeptRight = tlOperatorDeptRight.TableArray[0];
                                // DataTable.Select with a filter such as "DeptID=5" returns the
                                // matching rights rows. An empty result means the requested
                                // department is outside the operator's rights.
                                if (DeptID > 0 && dtDeptRight.Select("DeptID=" + DeptID.ToString()).Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate security groups";
                                }
                                // Security-group rights are loaded for every caller who passed the
                                // first rights test, including one who has just been given "-3"
                                // for the DeptID. The ErrCode test below keeps that data from
                                // being used.
                                dtSecurityGroupRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate security groups";
                            }
                        }
                    }

                    if (ErrCode == "0")
                    {
                        System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetDeptAccessSecurityGroups(DeptID);
                        // Zero rows, or a null table, give "-1" with an empty array.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // These arrays are declared outside the loop but are reassigned on
                            // each row whenever their source table has rows. When a source table
                            // is null or empty, they stay null and no row can pass the non-super
                            // branch.
                            System.Data.DataRow[] DrsSecurityGroupRight = null;
                            System.Data.DataRow[] DrsDeptRight = null;
                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (dtSecurityGroupRight != null && dtSecurityGroupRight.Rows.Count > 0)
                                {
                                    // The filter is built from the current row's own value, for
                                    // example "SecurityGroupID=12", and any non-empty match counts
                                    // as a right.
                                    DrsSecurityGroupRight = dtSecurityGroupRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (dtDeptRight != null && dtDeptRight.Rows.Count > 0)
                                {
                                    DrsDeptRight = dtDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                }
                                // Worked example: with department rights {3, 7} and security
                                // rights {12}, and rows (DeptID, SecurityGroupID) of (3,12),
                                // (3,15) and (7,12), only the first and third rows are written.
                                if (strValidCode.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (
                                    DrsSecurityGroupRight != null && DrsSecurityGroupRight.Length > 0 &&
                                    DrsDeptRight != null && DrsDeptRight.Length > 0)) //判断是否管理员
                                {
                                    strJson += "{\"DeptID\":" + dt.Rows[i]["DeptID"].ToString() + "" +
                                            ",\"SecurityGroupID\":" + dt.Rows[i]["SecurityGroupID"].ToString() + "" +
                                            ",\"SecurityGroupName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["SecurityGroupName"].ToString()) + "\"" +
                                            "},";
                                }
                            }
                            // EndsWith is used instead of an unconditional trim because every row
                            // can be filtered out, leaving just "[". The guard keeps that bracket,
                            // so the result is "[]" with ErrCode "0" and message "success".
                            if (strJson.EndsWith(",")) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Trim().Length > 0)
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
                            strJson = "[]";
                        }
                    }
                    else
                    {
                        // The "-3" code and message from the rights check are kept, and only the
                        // empty array is set.
                        strJson = "[]";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetDeptAccessSecurityGroups\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetDeptAccessSecurityGroups,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }


        /// <summary>
        /// Returns the groups from CommQueryBLL.GetGroups for the given GroupID, with no
        /// per-operator rights step. Any caller who passes the service check and ValidateMD5 gets
        /// the full result. Each object carries GroupID as an unquoted number and GroupName as an
        /// escaped string.
        /// </summary>
        [WebMethod]
        public string GetGroups(string AppKey, string TimeStamp, int GroupID, string ValidCode)
        {
            ErrorLog.Write("GetGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，GroupID：" + GroupID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            #region 解析运算
            string ErrCode = "0", ErrMsg = "";
            string strJson = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                        System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetGroups(GroupID);
                        // A null table or zero rows gives "-1" with an empty array.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {                                
                                strJson += "{\"GroupID\":" + dt.Rows[i]["GroupID"].ToString() + "" +
                                                ",\"GroupName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["GroupName"].ToString()) + "\"" +
                                                "},";
                            }
                            // At least one row exists here, so the last character is always the
                            // trailing comma of the final object.
                            if (strJson.Length > 0) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Trim().Length > 0)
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
                            strJson = "[]";
                        }
                   }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetGroups\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetGroups,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }
        /// <summary>
        /// Returns every holiday from CommQueryBLL.GetHolidays. There is no operator rights step,
        /// so ErrCode is still "0" when the query runs. HolidayID, HolidayFor, HolidayMultiple and
        /// HolidayType are written as bare numbers, text columns are escaped, and HolidayDate is
        /// reduced to a yyyy-MM-dd string.
        /// </summary>
        [WebMethod]
        public string GetHolidays(string AppKey, string TimeStamp, string ValidCode)
        {
            ErrorLog.Write("GetHolidays,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            #region 解析运算
            string strJson = "";
            string ErrCode = "0", ErrMsg = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    if (ErrCode == "0")
                    {
                        System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetHolidays();
                        // A null table or zero rows gives "-1" with an empty array.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {

                                // HolidayDate is converted to text with ToString and read back
                                // with DateTime.Parse, both under the current culture, and any
                                // time part is dropped by the format. A value that fails to parse,
                                // including DBNull's empty text, throws FormatException. Nothing
                                // here catches it, so the call ends without the envelope or the
                                // output log.
                                strJson += "{\"HolidayID\":" + dt.Rows[i]["HolidayID"].ToString() + "" +
                                                ",\"HolidayCode\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["HolidayCode"].ToString()) + "\"" +
                                                ",\"HolidayName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["HolidayName"].ToString()) + "\"" +
                                                ",\"HolidayDate\":\"" + DateTime.Parse(dt.Rows[i]["HolidayDate"].ToString()).ToString("yyyy-MM-dd") + "\"" +
                                                ",\"HolidayFor\":" + dt.Rows[i]["HolidayFor"].ToString() + "" +
                                                ",\"HolidayMultiple\":" + dt.Rows[i]["HolidayMultiple"].ToString() + "" +
                                                ",\"HolidayType\":" + dt.Rows[i]["HolidayType"].ToString() + "" +
                                                ",\"Remark\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["Remark"].ToString()) + "\"" +
                                                "},";
                            }
                            if (strJson.Length > 0) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Length > 0)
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
                            strJson = "[]";
                        }
                    }
                    else
                    {
                        strJson = "[]";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetHolidays\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetHolidays,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }
        /// <summary>
        /// Lists the security groups of one person. A non-super caller's person rights come from
        /// the second table of GetOperatorsDeptRight, and asking for a PersonnelID above zero that
        /// is absent from it gives "-3"; a PersonnelID of zero or below skips that check. Rows are
        /// kept only when their SecurityGroupID is in the operator's security rights and their
        /// DeptID is in that same second table, while the super user receives all rows.
        /// </summary>
        [WebMethod]
        public string GetPersonAccessSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            ErrorLog.Write("GetPersonAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            #region 解析运算
            string ErrCode = "0", ErrMsg = "";
            string strJson = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    #region 指定人有没有门禁权限
                    TabList tlOperatorDeptRight = null;
                    System.Data.DataTable dtDeptRight = null, dtSecurityGroupRight = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        if (strValidCode.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // This test looks only at the TabList count, and the person table is
                            // then taken from index 1.
                            if (tlOperatorDeptRight != null && tlOperatorDeptRight.Count > 0)
                            {
                                // This table is filtered by PersonnelID here and by DeptID in the
                                // row filter below, so it must carry both columns.
                                dtDeptRight = tlOperatorDeptRight.TableArray[1];
                                if (PersonnelID > 0 && dtDeptRight.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this personnel security group info";
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnel security group info";
                            }
                            // Security rights are fetched for every non-super caller with a
                            // non-blank AppKey, even after a "-3", because this line runs before
                            // ErrCode is tested.
                            dtSecurityGroupRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        }
                    }
                    #endregion
                    if (ErrCode == "0")
                    {
                        System.Data.DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroups(PersonnelID);
                        // A null table or zero rows gives "-1" with an empty array.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            System.Data.DataRow[] DrsSecurityGroupRight = null;
                            System.Data.DataRow[] DrsDeptRight = null;
                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (dtSecurityGroupRight != null && dtSecurityGroupRight.Rows.Count > 0)
                                {
                                    DrsSecurityGroupRight = dtSecurityGroupRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (dtDeptRight != null && dtDeptRight.Rows.Count > 0)
                                {
                                    // The person rights table is matched on the result row's
                                    // DeptID, so a group is shown only for a person in a
                                    // department the operator covers.
                                    DrsDeptRight = dtDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                }
                                if (strValidCode.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (
                                    DrsSecurityGroupRight != null && DrsSecurityGroupRight.Length > 0 &&
                                    DrsDeptRight != null && DrsDeptRight.Length > 0)) //判断是否管理员
                                {
                                    strJson += "{\"PersonnelID\":" + dt.Rows[i]["PersonnelID"].ToString() + "" +
                                            ",\"SecurityGroupID\":" + dt.Rows[i]["SecurityGroupID"].ToString() + "" +
                                            ",\"SecurityGroupName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["SecurityGroupName"].ToString()) + "\"" +
                                            "},";
                                }
                            }
                            // As in GetDeptAccessSecurityGroups, a fully filtered result stays
                            // "[]" with ErrCode "0". PersonnelID is written here as a bare number.
                            if (strJson.EndsWith(",")) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Trim().Length > 0)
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
                            strJson = "[]";
                        }
                    }
                    else
                    {
                        // The "-3" code and message from the rights check are kept, and only the
                        // empty array is set.
                        strJson = "[]";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetPersonAccessSecurityGroups\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetPersonAccessSecurityGroups,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }
        /// <summary>
        /// Applies the same person-rights check as GetPersonAccessSecurityGroups, but reads rows
        /// from CommonBLL.GetPersonnelSecurityGroup and writes every row it gets, without the
        /// per-row security-group filter. Each object adds Chk and Name, and PersonnelID is written
        /// as a quoted, escaped string instead of a number. Its log tags and Function field use the
        /// name GetPersonAccessSecurityGroups, so its output is labelled the same way as that
        /// method's.
        /// </summary>
        [WebMethod]
        public string GetPersonAccessSecurityGroups2(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            ErrorLog.Write("GetPersonAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            #region 解析运算
            string ErrCode = "0", ErrMsg = "";
            string strJson = "";
            string strValidCode = "";
            #endregion

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidCode))
                {
                    #region 指定人有没有门禁权限
                    TabList tlOperatorDeptRight = null;
                    System.Data.DataTable dtDeptRight = null, dtSecurityGroupRight = null;
                    if (AppKey.Trim().Length > 0)
                    {
                        if (strValidCode.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tlOperatorDeptRight != null && tlOperatorDeptRight.Count > 0)
                            {
                                dtDeptRight = tlOperatorDeptRight.TableArray[1];
                                if (PersonnelID > 0 && dtDeptRight.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this personnel security group info";
                                }
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnel security group info";
                            }
                            dtSecurityGroupRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        }
                    }
                    #endregion
                    if (ErrCode == "0")
                    {
                        // The query goes through CommonBLL, not CommQueryBLL, and its result is
                        // used as returned.
                        System.Data.DataTable dt = ServiceFactory.CommonBLL.GetPersonnelSecurityGroup(PersonnelID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            strJson += "[";
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // A Boolean column's ToString gives "True" or "False", and the two
                                // Replace calls turn these into the JSON literals true and false.
                                strJson += "{\"PersonnelID\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["PersonnelID"].ToString()) + "\"" +
                                    ",\"SecurityGroupID\":" + dt.Rows[i]["SecurityGroupID"].ToString() + "" +
                                    ",\"SecurityGroupName\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["SecurityGroupName"].ToString()) + "\"" +
                                    ",\"Chk\":" + dt.Rows[i]["Chk"].ToString().Replace("False", "false").Replace("True", "true") + "" +
                                    ",\"Name\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["Name"].ToString()) + "\"" +
                                    "},";
                            }
                            // At least one row exists here, so this always strips the comma after
                            // the final object.
                            if (strJson.Length > 0) { strJson = strJson.Substring(0, strJson.Length - 1); }
                            strJson = strJson + "]";

                            if (strJson.Trim().Length > 0)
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
                            strJson = "[]";
                        }
                    }
                    else
                    {
                        strJson = "[]";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strJson = "[]";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strJson = "[]";
            }
            string strReturnJsonTemplate = "{\"OutputFlag\":{\"Function\":\"GetPersonAccessSecurityGroups\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + strJson + "}";
            ErrorLog.Write("GetPersonAccessSecurityGroups,output:" + strReturnJsonTemplate);
            return strReturnJsonTemplate;
        }
    }
}
