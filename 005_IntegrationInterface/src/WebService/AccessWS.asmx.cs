using System;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.Data;
using Integration.Interface;
using Integration.Interface.Business;
using MADTL.ORM;
using MADTL.UI;
using Integration.Business.Facade.Entity;

namespace Integration.Interface.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public partial class AccessWS : System.Web.Services.WebService
    {
        #region 获取部门列表

        /// <summary>
        /// Returns the rows of CommQueryBLL.GetDepartments(DeptID) as &lt;Item&gt; elements. For
        /// callers that are not super users, only departments listed in the caller's
        /// department-permission table are included. A non-super caller with a blank AppKey never
        /// gets a permission table, so no row passes the filter and the reply is ErrCode -1.
        /// </summary>
        [WebMethod]
        public string GetDepartments(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            #region 获取参数

            // The raw inputs, ValidCode included, go to ErrorLog.Write before any check runs, so
            // rejected calls still leave an input line. The matching output line is written just
            // before the return.
            ErrorLog.Write("GetDepartments,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
            + "，ValidCode：" + ValidCode);

            // Must run before any CommQueryBLL call, because the queries read the connection
            // string set here. If the ConnectString app setting is missing, Trim throws a
            // NullReferenceException before any XML is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errCode starts at "0", and each later stage runs only while it is still "0", so the
            // first stage that sets a non-zero code decides the reply. sBody collects the finished
            // <Item> fragments.
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            // ValidateMD5 fills this through its out parameter. It is then compared
            // case-insensitively with BusinessConfigObject.SuperUserName, both in the permission
            // step and again for every result row.
            string superUserMD5Key = string.Empty;
            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    // Stays null for super users and for a blank AppKey. In both cases the per-row
                    // lookup below has no table to search.
                    DataTable tabUserRight = null;
                    // 不是超级用户需验证权限
                    if (AppKey.Trim().Length > 0 && superUserMD5Key.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // 有权限控制
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        // Only the first table of the TabList is used, and it must hold at least
                        // one row. An empty permission table counts as no permission and gives -3.
                        if (tabList != null && tabList.Count > 0 && tabList.TableArray[0].Rows.Count > 0)
                        {
                            // Holds one row per department the AppKey may see. Result rows are
                            // matched against it on the DeptID column.
                            tabUserRight = tabList.TableArray[0];
                        }
                        else
                        {
                            // 无权限控制，没有获取列表的权限
                            errCode = "-3";
                            // Setting errCode here skips the whole query block, so a -3 reply
                            // carries an empty Body.
                            errMsg = "message：you don't have permission to get departments.";
                        }
                    }


                    // Still "0" only for a super user, a blank AppKey, or a caller with a
                    // non-empty permission table.
                    if (errCode == "0")
                    {
                        // DeptID is passed through unchanged. How a particular value, such as 0,
                        // widens or narrows the result depends on CommQueryBLL.
                        DataTable dtbResult = ServiceFactory.CommQueryBLL.GetDepartments(DeptID);

                        if (dtbResult != null && dtbResult.Rows.Count > 0)
                        {
                            // Declared outside the loop. For super users and blank AppKeys it is
                            // never assigned and stays null; for other callers it is overwritten
                            // on every row.
                            DataRow[] drs = null;
                            for (int i = 0; i < dtbResult.Rows.Count; i++)
                            {
                                // 有权限控制
                                if (tabUserRight != null && tabUserRight.Rows.Count > 0)
                                {
                                    // DataTable.Select with a filter such as "DeptID=12" returns
                                    // the permission rows for that department. An empty array
                                    // means this result row is left out.
                                    drs = tabUserRight.Select("DeptID=" + dtbResult.Rows[i]["DeptID"].ToString());
                                }

                                // Example: with permission rows for DeptIDs 3 and 5 and result
                                // rows 3, 4 and 5, a normal caller gets Items for 3 and 5 only,
                                // while a super user gets all three.
                                if (superUserMD5Key.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() ||
                                        (drs != null && drs.Length > 0))
                                {
                                    // DeptCode, DeptName, Director, ParentDeptName and Remark pass
                                    // through StringUnit.GetXmlValue. DeptID, ParentDeptID,
                                    // ParentDeptCode and PersonNum are appended as plain ToString
                                    // values, so a DBNull column becomes an empty element.
                                    sBody += "<Item><DeptID>" + dtbResult.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                        + "<DeptCode>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["DeptCode"].ToString()) + "</DeptCode>"
                                        + "<DeptName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                        + "<Director>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Director"].ToString()) + "</Director>"
                                        + "<ParentDeptID>" + dtbResult.Rows[i]["ParentDeptID"].ToString() + "</ParentDeptID>"
                                        + "<ParentDeptCode>" + dtbResult.Rows[i]["ParentDeptCode"].ToString() + "</ParentDeptCode>"
                                        + "<ParentDeptName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["ParentDeptName"].ToString()) + "</ParentDeptName>"
                                        + "<PersonNum>" + dtbResult.Rows[i]["PersonNum"].ToString() + "</PersonNum>"
                                        + "<Remark>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Remark"].ToString()) + "</Remark></Item>";
                                }
                            }

                            // sBody is empty here when every returned row was filtered out by
                            // permission. That case is reported the same way as an empty query
                            // result.
                            if (sBody.Length > 0)
                            {
                                errCode = "0";
                                errMsg = "Success";
                            }
                            else
                            {
                                // Uses the same code and message as the empty-table branch below,
                                // so the reply does not show whether rows were filtered out or
                                // none existed.
                                errCode = "-1";  // 根据业务逻辑添加
                                errMsg = "message：no data";
                            }

                        }
                        else
                        {
                            errCode = "-1";  // 根据业务逻辑添加
                            errMsg = "message：no data";
                        }

                    }
                }
                else
                {
                    // Reached when ValidateMD5 returns false. No query runs and the Body stays
                    // empty.
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                // Reached when DataCatch.ValidateSuppportWebService returns false. ValidateMD5 is
                // not called in this case.
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // The envelope is built for every outcome. errMsg is concatenated without GetXmlValue,
            // and sBody already holds complete <Item> elements.
            returnInfo = "<Integration><GetDepartments><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetDepartments></Integration>";

            // This output line pairs with the input line written at the start, so both ends of
            // each call appear in the log.
            ErrorLog.Write("GetDepartments,output:" + returnInfo);

            // The XML is returned as a plain string result of the web method rather than as a
            // typed object.
            return returnInfo;
        }

        #endregion
        #region 获取部门列表分页
        /// <summary>
        /// Returns one page of departments from CommQueryBLL.GetDepartmentsPagination(AppKey,
        /// PageIdx, NumPerPage), with the same permission filter as GetDepartments, and adds
        /// TotalPage, CurrentPage and TotalRecord to the Head. Unlike GetDepartments, AppKey is
        /// passed to the query itself, and the Items carry no PersonNum.
        /// </summary>
        [WebMethod]
        public string GetDepartsPagination(string AppKey, string TimeStamp, int PageIdx, int NumPerPage, string ValidCode)
        {
            #region 获取参数

            // Both paging arguments are logged along with the credentials, before any validation.
            ErrorLog.Write("GetDepartsPagination,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PageIdx：" + PageIdx.ToString()
            + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);

            // Must precede the permission and paging queries below, which use this connection
            // string.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;
            #endregion
            // Both stay 0 unless a non-empty page comes back, so error and no-data replies report
            // 0 for TotalPage and TotalRecord.
            int totalPage = 0;
            int totalRecord = 0;
            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    DataTable tabUserRight = null;
                    // 不是超级用户需验证权限
                    if (AppKey.Trim().Length > 0 && superUserMD5Key.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // 有权限控制
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        // The same first-table rule as GetDepartments applies: a missing or empty
                        // permission table gives -3.
                        if (tabList != null && tabList.Count > 0 && tabList.TableArray[0].Rows.Count > 0)
                        {
                            tabUserRight = tabList.TableArray[0];
                        }
                        else
                        {
                            // 无权限控制，没有获取列表的权限
                            errCode = "-3";
                            // The message names departments because this method shares the
                            // permission check of GetDepartments.
                            errMsg = "message：you don't have permission to get departments.";
                        }
                    }


                    if (errCode == "0")
                    {
                        // PageIdx and NumPerPage are forwarded as given. Their ranges are not
                        // checked in this method.
                        InfoFacadePageingUnit objIItem = ServiceFactory.CommQueryBLL.GetDepartmentsPagination(AppKey, PageIdx, NumPerPage);

                        // The paging object, its ResultDataTable, and at least one row are all
                        // required. If any is missing, the reply is -1 with zero totals.
                        if (objIItem != null && objIItem.ResultDataTable != null && objIItem.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dtbResult = objIItem.ResultDataTable;
                            // Totals are taken as the query reports them. They are not adjusted
                            // for rows the loop below leaves out, so TotalRecord can differ from
                            // the number of Items in the Body.
                            totalPage = objIItem.TotalPage;
                            totalRecord = objIItem.TotalRecord;
                            DataRow[] drs = null;
                            for (int i = 0; i < dtbResult.Rows.Count; i++)
                            {
                                // 有权限控制
                                if (tabUserRight != null && tabUserRight.Rows.Count > 0)
                                {
                                    // For a non-super caller this is reassigned on every row, so
                                    // each row is tested only against its own department.
                                    drs = tabUserRight.Select("DeptID=" + dtbResult.Rows[i]["DeptID"].ToString());
                                }

                                // This is the same either-super-or-listed test as GetDepartments.
                                // Rows of a page can be dropped here without the page being
                                // refilled.
                                if (superUserMD5Key.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() ||
                                        (drs != null && drs.Length > 0))
                                {
                                    // Here DeptCode is appended without GetXmlValue, and PersonNum
                                    // is not emitted. DeptName, Director, ParentDeptName and
                                    // Remark do go through GetXmlValue.
                                    sBody += "<Item><DeptID>" + dtbResult.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                        + "<DeptCode>" + dtbResult.Rows[i]["DeptCode"].ToString() + "</DeptCode>"
                                        + "<DeptName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                        + "<Director>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Director"].ToString()) + "</Director>"
                                        + "<ParentDeptID>" + dtbResult.Rows[i]["ParentDeptID"].ToString() + "</ParentDeptID>"
                                        + "<ParentDeptCode>" + dtbResult.Rows[i]["ParentDeptCode"].ToString() + "</ParentDeptCode>"
                                        + "<ParentDeptName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["ParentDeptName"].ToString()) + "</ParentDeptName>"
                                        + "<Remark>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Remark"].ToString()) + "</Remark></Item>";
                                }
                            }

                            // If sBody is empty after filtering, the reply is -1, while the Head
                            // still reports the totals and page taken from the query.
                            if (sBody.Length > 0)
                            {
                                errCode = "0";
                                errMsg = "Success";
                            }
                            else
                            {
                                errCode = "-1";  // 根据业务逻辑添加
                                errMsg = "message：no data";
                            }

                        }
                        else
                        {
                            errCode = "-1";  // 根据业务逻辑添加
                            errMsg = "message：no data";
                        }

                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // CurrentPage echoes the PageIdx argument even when the page is empty or an earlier
            // check failed. Example: PageIdx 3 with no rows gives ErrCode -1, TotalPage 0,
            // CurrentPage 3 and TotalRecord 0.
            returnInfo = "<Integration><GetDepartsPagination><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg><TotalPage>" + totalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + totalRecord.ToString() + "</TotalRecord></Head><Body>"
                + sBody + "</Body></GetDepartsPagination></Integration>";

            // The output line uses the GetDepartments label, so this method's output lines share
            // that prefix in the log.
            ErrorLog.Write("GetDepartments,output:" + returnInfo);

            return returnInfo;
        }

        #endregion
        #region 部门安全组

        /// <summary>
        /// Lists the security groups linked to departments, from
        /// CommQueryBLL.GetDeptAccessSecurityGroups(DeptID). For a non-super caller, a non-zero
        /// DeptID must be in the caller's department list. Each returned row must also match both
        /// the caller's security-group permissions and department permissions.
        /// </summary>
        [WebMethod]
        public string GetDeptAccessSecurityGroups(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            #region 获取参数

            // Inputs are logged before validation, as in the other methods.
            ErrorLog.Write("GetDeptAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
            + "，ValidCode：" + ValidCode);

            // The connection string is set before the permission queries and the main query run.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;

            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    // Holds the departments the caller may see, taken from the first table of
                    // GetOperatorsDeptRight.
                    DataTable tabUserRight = null;
                    // Holds the security groups the caller may see. It stays null for super users
                    // and blank AppKeys, and for others it is filled only after department
                    // permissions are found.
                    DataTable tabUserSecurity = null;

                    // 不是超级用户需验证权限
                    if (AppKey.Trim().Length > 0 && superUserMD5Key.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // 有权限控制
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        if (tabList != null && tabList.Count > 0 && tabList.TableArray[0].Rows.Count > 0)
                        {
                            tabUserRight = tabList.TableArray[0];

                            #region 检测部门权限

                            // DeptID 0 skips this pre-check and leaves filtering to the per-row
                            // test. Any other value must appear in the caller's department list,
                            // or the call ends with -3.
                            if (DeptID != 0)
                            {
                                DataRow[] drs = tabUserRight.Select("DeptID=" + DeptID.ToString());
                                if (drs.Length == 0)
                                {
                                    errCode = "-3";
                                    // The query below is skipped, but tabUserSecurity is still
                                    // fetched a few lines later before errCode is tested.
                                    errMsg = "message：don't have permission to operate security groups";
                                }
                            }
                            #endregion

                            // This may return null or an empty table. In that case no row passes
                            // the per-row test, and the reply is -1 rather than -3.
                            tabUserSecurity = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        }
                        else
                        {
                            // 无权限控制，没有获取列表的权限
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate security groups";
                        }
                    }


                    // Still "0" only when the DeptID pre-check passed or was skipped, or the
                    // caller is a super user or has a blank AppKey.
                    if (errCode == "0")
                    {
                        // The query takes the raw DeptID, including 0. Permission filtering
                        // happens afterwards, row by row.
                        DataTable dtbResult = ServiceFactory.CommQueryBLL.GetDeptAccessSecurityGroups(DeptID);

                        if (dtbResult != null && dtbResult.Rows.Count > 0)
                        {
                            // drStutas holds the matches in the security-permission table, and
                            // drSec holds the matches in the department-permission table. Both
                            // live across iterations and are reassigned on each row when their
                            // table has rows.
                            DataRow[] drStutas = null;
                            DataRow[] drSec = null;
                            for (int i = 0; i < dtbResult.Rows.Count; i++)
                            {
                                // 有权限控制
                                if (tabUserSecurity != null && tabUserSecurity.Rows.Count > 0)
                                {
                                    // Filters on this row's SecurityGroupID, for example
                                    // "SecurityGroupID=7".
                                    drStutas = tabUserSecurity.Select("SecurityGroupID=" + dtbResult.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (tabUserRight != null && tabUserRight.Rows.Count > 0)
                                {
                                    drSec = tabUserRight.Select("DeptID=" + dtbResult.Rows[i]["DeptID"].ToString());
                                }
                                // A non-super caller needs both matches. Example: with allowed
                                // departments {2} and allowed groups {7}, a row with DeptID 2 and
                                // SecurityGroupID 7 is emitted, while a row with DeptID 2 and
                                // group 8 is not.
                                if (superUserMD5Key.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() ||
                                        ((drStutas != null && drStutas.Length > 0) && (drSec != null && drSec.Length > 0)))
                                {
                                    // Only SecurityGroupName goes through GetXmlValue. Both ids
                                    // are appended as plain text.
                                    sBody += "<Item><DeptID>" + dtbResult.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                        + "<SecurityGroupID>" + dtbResult.Rows[i]["SecurityGroupID"].ToString() + "</SecurityGroupID>"
                                        + "<SecurityGroupName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName></Item>";
                                }
                            }

                            // sBody holds only Item markup, so any emitted row counts as success.
                            // This method uses the lower-case message "success".
                            if (sBody.Trim().Length > 0)
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                errCode = "-1";  // 根据业务逻辑添加
                                errMsg = "message：no data";
                            }

                        }
                        else
                        {
                            errCode = "-1";  // 根据业务逻辑添加
                            errMsg = "message：no data";
                        }

                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // The envelope is built for every outcome, using this method's own element name.
            returnInfo = "<Integration><GetDeptAccessSecurityGroups><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetDeptAccessSecurityGroups></Integration>";

            // Records the reply, including any -3 or -1 outcome.
            ErrorLog.Write("GetDeptAccessSecurityGroups,output:" + returnInfo);

            return returnInfo;
        }
        #endregion

        #region 获取组别名称

        /// <summary>
        /// Returns group ids and names from CommQueryBLL.GetGroups(GroupID) with no permission
        /// filtering. Every caller that passes the support check and ValidateMD5 sees all the
        /// returned rows, and superUserMD5Key is not read after validation.
        /// </summary>
        [WebMethod]
        public string GetGroups(string AppKey, string TimeStamp, int GroupID, string ValidCode)
        {
            #region 获取参数

            // The inputs are logged the same way as in the filtered methods.
            ErrorLog.Write("GetGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，GroupID：" + GroupID.ToString()
            + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;

            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    // GroupID is passed straight to the query, and every row it returns is
                    // emitted.
                    DataTable dtbResult = ServiceFactory.CommQueryBLL.GetGroups(GroupID);

                    if (dtbResult != null && dtbResult.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtbResult.Rows.Count; i++)
                        {
                            // GroupName passes through GetXmlValue, and GroupID is appended as
                            // plain text.
                            sBody += "<Item><GroupID>" + dtbResult.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                + "<GroupName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["GroupName"].ToString()) + "</GroupName></Item>";
                        }

                        // Any returned row yields at least one Item, so this branch is -1 only if
                        // the loop adds nothing.
                        if (sBody.Trim().Length > 0)
                        {
                            errCode = "0";
                            errMsg = "success";
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                    else
                    {
                        errCode = "-1";
                        errMsg = "message：no data";
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // Only codes 0, -1, -2 and -99 can occur here, because this method has no permission
            // step.
            returnInfo = "<Integration><GetGroups><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetGroups></Integration>";

            // Logs the reply with the GetGroups label.
            ErrorLog.Write("GetGroups,output:" + returnInfo);

            return returnInfo;
        }
        #region 获取组别名称

        /// <summary>
        /// Returns access security groups as &lt;Group&gt; elements, with the id and name in
        /// attributes and detail &lt;Item&gt; rows from
        /// CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID) inside. Super users get their
        /// group list from a query on Access_SecurityGroup; other callers get the groups listed in
        /// their security-permission table. A SecurityGroupID of -1 means all groups the caller may
        /// see.
        /// </summary>
        [WebMethod]
        public string GetAccessSecurityGroups(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            #region 获取参数

            // Inputs are logged, but this method writes no matching output line.
            ErrorLog.Write("GetAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID："
                + SecurityGroupID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;

            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    // Loaded directly as a DataTable from GetOperatorsSecurityRight rather than
                    // through a TabList. The non-super branch below reuses it as the source of the
                    // group list.
                    DataTable tabUserRight = null;
                    // 不是超级用户需验证权限
                    if (AppKey.Trim().Length > 0 && superUserMD5Key.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // 有权限控制
                        tabUserRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);

                        // A null or empty security table means the caller has no groups at all and
                        // gets -3.
                        if (tabUserRight != null && tabUserRight.Rows.Count > 0)
                        {
                            DataRow[] drs = null;
                            // -1 selects every permission row. Any other value, 0 included, must
                            // match exactly, so a non-super caller asking for 0 gets -3 unless a
                            // permission row has SecurityGroupID 0.
                            if (SecurityGroupID == -1)
                            {
                                drs = tabUserRight.Select();
                            }
                            else
                            {
                                drs = tabUserRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            }

                            // An empty match means the requested group is not among the caller's
                            // permitted groups.
                            if (drs.Length == 0)
                            {
                                // The super-user and list-building branches below are skipped, so
                                // the Body stays empty.
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate security groups";
                            }
                        }
                        else
                        {
                            // 无权限控制，没有获取列表的权限
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate security groups";
                        }
                    }

                    // Reached with "0" by super users, by blank AppKeys, and by callers who hold
                    // the requested group.
                    if (errCode == "0")
                    {
                        //如果是系统用户拿全部
                        if (superUserMD5Key.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //添加查询条件
                            QueryModel querySecurity = new QueryModel("Access_SecurityGroup");
                            // Only positive ids narrow the query. 0, -1 and other negative values
                            // all read every row of Access_SecurityGroup.
                            if (SecurityGroupID > 0)
                            {
                                querySecurity.Add("SecurityGroupID", SecurityGroupID);
                            }

                            //取权限组表
                            DataTable dtbSecurity = ServiceFactory.CommQueryBLL.GetData(querySecurity);
                            // Detail rows come from a separate query keyed on the raw
                            // SecurityGroupID. They are joined to the group list below by
                            // SecurityGroupID.
                            DataTable dtbResult = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);

                            // With no group rows nothing is emitted, and the reply is -1 even if
                            // dtbResult has rows.
                            if (dtbSecurity != null && dtbSecurity.Rows.Count > 0)
                            {
                                // The loop works on a copy of the detail table, and Select only
                                // reads from it.
                                DataTable dtbMid = dtbResult.Copy();
                                for (int i = 0; i < dtbSecurity.Rows.Count; i++)
                                {
                                    // Int32.Parse throws FormatException on an empty or
                                    // non-numeric SecurityGroupID. That ends the call with an
                                    // exception instead of an XML reply.
                                    Int32 intSecu = Int32.Parse(dtbSecurity.Rows[i]["SecurityGroupID"].ToString());
                                    // Picks this group's detail rows. A group with no detail rows
                                    // still produces an empty <Group></Group>.
                                    DataRow[] dr = dtbMid.Select("SecurityGroupID=" + dtbSecurity.Rows[i]["SecurityGroupID"].ToString());

                                    // Attribute values are placed in single quotes and appended
                                    // without GetXmlValue.
                                    sBody += "<Group " + "SecurityGroupID='" + dtbSecurity.Rows[i]["SecurityGroupID"].ToString()
                                            + "' SecurityGroupName='" + dtbSecurity.Rows[i]["SecurityGroupName"].ToString()
                                            + "'>";
                                    for (int j = 0; j < dr.Length; j++)
                                    {
                                        sBody += "<Item>";
                                        sBody += "<LineID>" + dr[j]["LineID"].ToString() + "</LineID>";
                                        sBody += "<LineName>" + StringUnit.GetXmlValue(dr[j]["LineName"].ToString()) + "</LineName>";
                                        sBody += "<DpuID>" + dr[j]["DpuID"].ToString() + "</DpuID>";
                                        sBody += "<DpuName>" + StringUnit.GetXmlValue(dr[j]["DpuName"].ToString()) + "</DpuName>";
                                        sBody += "<DotID>" + dr[j]["DotID"].ToString() + "</DotID>";
                                        sBody += "<DotName>" + StringUnit.GetXmlValue(dr[j]["DotName"].ToString()) + "</DotName>";

                                        // In this branch DoorATG, SuperPWD, ShowID and
                                        // SuperFloorID are read without a guard. The detail table
                                        // must contain them, because DataRow's string indexer
                                        // throws ArgumentException for an unknown column.
                                        sBody += "<DoorATG>" + dr[j]["DoorATG"].ToString() + "</DoorATG>";
                                        sBody += "<SuperPWD>" + dr[j]["SuperPWD"].ToString() + "</SuperPWD>";
                                        sBody += "<ShowID>" + dr[j]["ShowID"].ToString() + "</ShowID>";
                                        sBody += "<SuperFloorID>" + dr[j]["SuperFloorID"].ToString() + "</SuperFloorID>";


                                       
                                        // The empty catch omits this element when the detail table
                                        // has no DirectFloorID column, which makes the indexer
                                        // throw ArgumentException.
                                        try
                                        {
                                            sBody += "<DirectFloorID>" + dr[j]["DirectFloorID"].ToString() + "</DirectFloorID>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            // The FloorID column is emitted under the element name
                                            // VisitFloorID, and it is skipped the same way when
                                            // the column is absent.
                                            sBody += "<VisitFloorID>" + dr[j]["FloorID"].ToString() + "</VisitFloorID>";
                                        }
                                        catch
                                        {

                                        }
                                        sBody += "</Item>";
                                    }
                                    // Each group is closed after its Items, so groups with and
                                    // without details have the same shape.
                                    sBody += "</Group>";
                                }
                            }
                        }

                        //不是系统用户拿部分
                        else
                        {
                            // For a non-blank AppKey this table is known to be non-empty, because
                            // the check above would otherwise have set -3. For a blank AppKey it
                            // is null, nothing is emitted, and the reply is -1.
                            if (tabUserRight != null && tabUserRight.Rows.Count > 0)
                            {
                                DataRow[] drs = null;
                                // Repeats the selection from the permission check, so drs holds
                                // exactly the rows that passed it.
                                if (SecurityGroupID == -1)
                                {
                                    drs = tabUserRight.Select();
                                }
                                else
                                {
                                    drs = tabUserRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                                }

                                // Queried once, before the loop. Each group iteration below works
                                // on its own copy.
                                DataTable dtbResult = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);
                                // Groups come from the caller's permission rows, so
                                // SecurityGroupName is read from the permission table rather than
                                // from Access_SecurityGroup, and that table must have that column.
                                for (int i = 0; i < drs.Length; i++)
                                {
                                    // A new copy is made for every permitted group. Select only
                                    // reads, so results match those on the original table.
                                    DataTable dtbMid = dtbResult.Copy();
                                    if (drs.Length != 0)
                                    {
                                        // As in the super-user branch, a non-numeric id here
                                        // throws FormatException out of the method.
                                        Int32 intSecu = Int32.Parse(drs[i]["SecurityGroupID"].ToString());

                                        // Matches detail rows to this permitted group. An
                                        // unmatched group still yields an empty Group element.
                                        DataRow[] dr = dtbMid.Select("SecurityGroupID=" + drs[i]["SecurityGroupID"].ToString());

                                        // The name attribute is appended unescaped, inside single
                                        // quotes.
                                        sBody += "<Group " + "SecurityGroupID='" + drs[i]["SecurityGroupID"].ToString()
                                                + "' SecurityGroupName='" + drs[i]["SecurityGroupName"].ToString()
                                                + "'>";
                                        for (int j = 0; j < dr.Length; j++)
                                        {
                                            sBody += "<Item>";
                                            sBody += "<LineID>" + dr[j]["LineID"].ToString() + "</LineID>";
                                            sBody += "<LineName>" + StringUnit.GetXmlValue(dr[j]["LineName"].ToString()) + "</LineName>";
                                            sBody += "<DpuID>" + dr[j]["DpuID"].ToString() + "</DpuID>";
                                            sBody += "<DpuName>" + StringUnit.GetXmlValue(dr[j]["DpuName"].ToString()) + "</DpuName>";
                                            sBody += "<DotID>" + dr[j]["DotID"].ToString() + "</DotID>";
                                            sBody += "<DotName>" + StringUnit.GetXmlValue(dr[j]["DotName"].ToString()) + "</DotName>";
                                            sBody += "<DoorATG>" + dr[j]["DoorATG"].ToString() + "</DoorATG>";
                                            sBody += "<SuperPWD>" + dr[j]["SuperPWD"].ToString() + "</SuperPWD>";
                                            sBody += "<ShowID>" + dr[j]["ShowID"].ToString() + "</ShowID>";
                                            
                                            // In this branch SuperFloorID is optional, like
                                            // DirectFloorID and FloorID, so a detail table without
                                            // it still yields Items. The super-user branch
                                            // requires that column.
                                            try
                                            {
                                                sBody += "<SuperFloorID>" + dr[j]["SuperFloorID"].ToString() + "</SuperFloorID>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                sBody += "<DirectFloorID>" + dr[j]["DirectFloorID"].ToString() + "</DirectFloorID>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                sBody += "<VisitFloorID>" + dr[j]["FloorID"].ToString() + "</VisitFloorID>";
                                            }
                                            catch
                                            {

                                            }


                                            

                                            sBody += "</Item>";
                                        }
                                        sBody += "</Group>";
                                    }
                                }
                            }
                        }

                        // Shared by both branches: any Group element, even an empty one, makes
                        // sBody non-empty and counts as success.
                        if (sBody.Trim().Length > 0)
                        {
                            errCode = "0";
                            errMsg = "success";
                        }
                        else
                        {
                            errCode = "-1";  // 根据业务逻辑添加
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // Built like the other replies, but returned without an ErrorLog.Write of the output.
            returnInfo = "<Integration><GetAccessSecurityGroups><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetAccessSecurityGroups></Integration>";

            // Callers receive the same envelope shape whether they are super users or not. Only
            // the set of groups differs.
            return returnInfo;
        }
        #endregion

        #endregion

        /// <summary>
        /// Lists security-group ids and names from Access_SecurityGroup as empty &lt;Group&gt;
        /// elements, with no permission filtering. Every caller that passes the support check and
        /// ValidateMD5 sees the same groups.
        /// </summary>
        [WebMethod]
        public string GetAccessSecurityGroupsNames(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            #region 获取参数

            // Logs the inputs with this method's own label.
            ErrorLog.Write("GetAccessSecurityGroupsNames,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID：" 
                + SecurityGroupID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;

            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    
                            //添加查询条件
                            QueryModel querySecurity = new QueryModel("Access_SecurityGroup");
                            // Only -1 reads all rows. Any other value, 0 included, becomes an
                            // equality condition, unlike GetAccessSecurityGroups, where only
                            // positive ids filter. Example: 0 here returns only a group whose id
                            // is 0.
                            if ( SecurityGroupID!=-1)
                            {
                                querySecurity.Add("SecurityGroupID", SecurityGroupID);
                            }

                            //取权限组表
                            DataTable dtbSecurity = ServiceFactory.CommQueryBLL.GetData(querySecurity);

                            // A null or empty table leaves sBody empty, and the reply is -1.
                            if (dtbSecurity != null && dtbSecurity.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtbSecurity.Rows.Count; i++)
                                {
                                    // Int32.Parse throws FormatException on an empty or
                                    // non-numeric id, which ends the call without an XML reply.
                                    Int32 intSecu = Int32.Parse(dtbSecurity.Rows[i]["SecurityGroupID"].ToString());

                                    // Each Group is self-closed with no Items. The name attribute
                                    // is appended unescaped.
                                    sBody += "<Group " + "SecurityGroupID='" + dtbSecurity.Rows[i]["SecurityGroupID"].ToString()
                                            + "' SecurityGroupName='" + dtbSecurity.Rows[i]["SecurityGroupName"].ToString()
                                            + "'></Group>";

                                }
                            }

                   

                        // Any listed group counts as success, because a Group element is always
                        // non-empty text.
                        if (sBody.Trim().Length > 0)
                        {
                            errCode = "0";
                            errMsg = "success";
                        }
                        else
                        {
                            errCode = "-1";  // 根据业务逻辑添加
                            errMsg = "message：no data";
                        }
                    
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            returnInfo = "<Integration><GetAccessSecurityGroupsNames><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetAccessSecurityGroupsNames></Integration>";

            // Logs the reply under the GetAccessSecurityGroups label.
            ErrorLog.Write("GetAccessSecurityGroups,output:" + returnInfo);

            return returnInfo;
        }
        #region 获取人员信息

        /// <summary>
        /// Returns personnel records from CommQueryBLL.GetPersonInfos(PersonnelID, DeptID,
        /// IncludeSubDept) and requires at least one of PersonnelID and DeptID to be positive. A
        /// non-super caller needs a TabList with two tables, departments first and personnel
        /// second; each requested id must appear there, and each returned row is kept if it matches
        /// either table. Rows are built inside their own try, so a row that throws is logged and
        /// skipped while the others are still returned.
        /// </summary>
        [WebMethod]
        public string GetPersonInfos(string AppKey, string TimeStamp, int PersonnelID, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            #region 获取参数

            // Logs all six inputs, including the IncludeSubDept flag.
            ErrorLog.Write("GetPersonInfos,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString()
            + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0"; string errMsg = string.Empty; string sBody = string.Empty;
            string returnInfo = string.Empty;

            string superUserMD5Key = string.Empty;

            #endregion

            // 判断是否启动公共接口
            if (DataCatch.ValidateSuppportWebService())
            {
                // 新增签名

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out superUserMD5Key))
                {
                    // Example: PersonnelID 0 with DeptID 0 returns -2 without running any query,
                    // while PersonnelID 15 with DeptID 0 passes. This reuses the -2 code of a
                    // failed ValidateMD5.
                    if (PersonnelID <= 0 && DeptID <= 0)
                    {
                        errCode = "-2";
                        errMsg = "message：PersonnelID and includeSubDept can not both less than or equal to 0";
                    }
                    else
                    {
                        // Filled only for non-super callers with a non-blank AppKey. Index 1 of
                        // the TabList holds personnel and index 0 holds departments.
                        DataTable tabUserPersonnerl = null;
                        DataTable tabUserDepartment = null;
                        DataRow[] drs = null;
                        // 不是超级用户需验证权限
                        if (AppKey.Trim().Length > 0 && superUserMD5Key.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // 有权限控制
                            TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                            // Requires at least two tables, where the department methods need one.
                            // The tables themselves may be empty at this point.
                            if (tabList != null && tabList.Count > 1)
                            {
                                tabUserDepartment = tabList.TableArray[0];
                                tabUserPersonnerl = tabList.TableArray[1];

                                #region 检测人员权限

                                // When both ids are positive, both pre-checks run. Either failure
                                // gives -3, and if both fail, the department message overwrites
                                // the personnel one.
                                if (PersonnelID > 0)
                                {
                                    drs = tabUserPersonnerl.Select("PersonnelID=" + PersonnelID.ToString());
                                    if (drs.Length == 0)
                                    {
                                        errCode = "-3";
                                        errMsg = "message：don't have permission to operate personnel infos";
                                    }
                                }

                                #endregion

                                #region 检测部门权限

                                // Select on an empty department table returns no rows, so a
                                // positive DeptID then fails with -3.
                                if (DeptID > 0)
                                {
                                    drs = tabUserDepartment.Select("DeptID=" + DeptID.ToString());
                                    if (drs.Length == 0)
                                    {
                                        errCode = "-3";
                                        errMsg = "message：don't have permission to operate departments infos";
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // 无权限控制，没有获取信息的权限
                                errCode = "-3";
                                // Fewer than two tables means no permission for this call.
                                errMsg = "message：don't have permission to operate personnel infos";
                            }
                        }


                        // Still "0" only when every supplied id passed its pre-check, or the
                        // caller is a super user or has a blank AppKey.
                        if (errCode == "0")
                        {
                            // IncludeSubDept is only forwarded to the query. This method does not
                            // expand departments itself, and the per-row test checks each row's
                            // own DeptID.
                            DataTable dtbResult = ServiceFactory.CommQueryBLL.GetPersonInfos(PersonnelID, DeptID, IncludeSubDept);

                            if (dtbResult != null && dtbResult.Rows.Count > 0)
                            {
                                DataRow[] drsPersonnel = null;
                                DataRow[] drdsDepartment = null;
                                for (int i = 0; i < dtbResult.Rows.Count; i++)
                                {
                                    // Any exception within one row, for example a non-numeric
                                    // Balance, is caught below, so that row is dropped and the
                                    // loop goes on.
                                    try
                                    {
                                        // Each lookup runs only for an id the caller supplied.
                                        // With PersonnelID 0 the personnel table is never
                                        // consulted, so rows pass on a department match alone, and
                                        // the reverse holds for DeptID 0. When not reassigned, the
                                        // arrays keep the previous row's value.
                                        if (PersonnelID != 0 && tabUserPersonnerl != null && tabUserPersonnerl.Rows.Count > 0)
                                        {
                                            drsPersonnel = tabUserPersonnerl.Select("PersonnelID=" + dtbResult.Rows[i]["PersonnelID"].ToString());
                                        }

                                        if (DeptID != 0 && tabUserDepartment != null && tabUserDepartment.Rows.Count > 0)
                                        {
                                            drdsDepartment = tabUserDepartment.Select("DeptID=" + dtbResult.Rows[i]["DeptID"].ToString());
                                        }

                                        // Either match is enough. Example: with allowed personnel
                                        // {15}, no allowed departments, and a request for
                                        // PersonnelID 15 with DeptID 0, the row for person 15
                                        // passes through drsPersonnel.
                                        if (superUserMD5Key.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() ||
                                                (drsPersonnel != null && drsPersonnel.Length > 0) || (drdsDepartment != null && drdsDepartment.Length > 0))
                                        {
                                            //生日格式转换
                                            string birthday = string.Empty;
                                            try
                                            {
                                                // DateTime.Parse uses the server's current culture,
                                                // and success yields a four-digit year, month and
                                                // day joined by hyphens. When parsing fails, for
                                                // example on the empty text of a DBNull, the raw
                                                // column text is kept.
                                                birthday = DateTime.Parse(dtbResult.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                birthday = dtbResult.Rows[i]["Birthday"].ToString();
                                            }
                                            //入职日期格式转换
                                            string accessionDate = string.Empty;
                                            try
                                            {
                                                // Follows the same parse-or-keep-raw rule as
                                                // Birthday.
                                                accessionDate = DateTime.Parse(dtbResult.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                accessionDate = dtbResult.Rows[i]["AccessionDate"].ToString();
                                            }
                                            //离职日期格式转换
                                            string dimissionDate = string.Empty;
                                            try
                                            {
                                                dimissionDate = DateTime.Parse(dtbResult.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                dimissionDate = dtbResult.Rows[i]["DimissionDate"].ToString();
                                            }

                                            //加载人员照片
                                            string PersonnelPhoto = string.Empty;
                                            // Stays null when the cast fails, and PersonnelPhoto
                                            // then stays empty.
                                            byte[] bytePhoto = null;

                                            try
                                            {
                                                // A DBNull photo fails the byte[] cast with
                                                // InvalidCastException, so <Photo> holds an empty
                                                // CDATA section. Base64 output uses only letters,
                                                // digits, '+', '/' and '=', so it cannot close the
                                                // CDATA early.
                                                bytePhoto = (byte[])dtbResult.Rows[i]["PersonnelPhoto"];
                                                PersonnelPhoto = Convert.ToBase64String(bytePhoto);
                                            }
                                            catch { }
                                            // Name joins LastName and PersonnelName with no
                                            // separator. Balance is parsed as a decimal and
                                            // printed with two decimals, so 12.5 becomes 12.50,
                                            // and an empty or non-numeric Balance throws and drops
                                            // the whole row. Only some text columns pass through
                                            // GetXmlValue.
                                            sBody += "<Item><PersonnelID>" + dtbResult.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                                    + "<PersonnelCode>" + dtbResult.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode>"
                                                    + "<Name>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["LastName"].ToString() + dtbResult.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                                    + "<DeptID>" + dtbResult.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                                    + "<DeptName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                                    + "<GroupID>" + dtbResult.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                                    + "<GroupName>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                                    + "<Gender>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Sex"].ToString()) + "</Gender>"
                                                    + "<IDCard>" + dtbResult.Rows[i]["IDCard"].ToString() + "</IDCard>"
                                                    + "<Birthday>" + birthday + "</Birthday>"
                                                    + "<Marriage>" + dtbResult.Rows[i]["Marriage"].ToString() + "</Marriage>"
                                                    + "<Nativeplace>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace>"
                                                    + "<Nation>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Nation"].ToString()) + "</Nation>"
                                                    + "<AccessionDate>" + accessionDate + "</AccessionDate>"
                                                    + "<DimissionDate>" + dimissionDate + "</DimissionDate>"
                                                    + "<Duty>" + dtbResult.Rows[i]["Duty"].ToString() + "</Duty>"
                                                    + "<Diploma>" + dtbResult.Rows[i]["Diploma"].ToString() + "</Diploma>"
                                                    + "<School>" + dtbResult.Rows[i]["School"].ToString() + "</School>"
                                                    + "<Speciality>" + dtbResult.Rows[i]["Speciality"].ToString() + "</Speciality>"
                                                    + "<Address>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Address"].ToString()) + "</Address>"
                                                    + "<Phone>" + dtbResult.Rows[i]["Phone"].ToString() + "</Phone>"
                                                    + "<Email>" + dtbResult.Rows[i]["Email"].ToString() + "</Email>"
                                                    + "<FloorNumber>" + dtbResult.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>"
                                                    + "<HasPhoto>" + dtbResult.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                                    + "<Photo>" + string.Format("<![CDATA[{0}]]>", PersonnelPhoto) + "</Photo>"
                                                    + "<IsLose>" + dtbResult.Rows[i]["IsLose"].ToString() + "</IsLose>"
                                                    + "<IsStop>" + dtbResult.Rows[i]["IsStop"].ToString() + "</IsStop>"
                                                    + "<Balance>" + decimal.Parse(dtbResult.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                                    + "<Remark>" + StringUnit.GetXmlValue(dtbResult.Rows[i]["Remark"].ToString()) + "</Remark></Item>";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logs the exception message together with the request
                                        // inputs, but not the id of the failing row.
                                        ErrorLog.Write("GetPersonInfos,exception：" + ex.Message+",input:PersonnelID "+PersonnelID .ToString() +",DeptID:"+DeptID.ToString()
                                            +",IncludeSubDept:"+IncludeSubDept.ToString());
                                    }
                                }

                                // Rows that were filtered out or that failed both leave sBody
                                // empty, and then the reply is -1.
                                if (sBody.Trim().Length > 0)
                                {
                                    errCode = "0";
                                    errMsg = "success";
                                }
                                else
                                {
                                    errCode = "-1";  // 根据业务逻辑添加
                                    errMsg = "message：no data";
                                }
                            }
                            else
                            {
                                errCode = "-1";  // 根据业务逻辑添加
                                errMsg = "message：no data";
                            }

                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // No output line is logged here, so only the input line and any per-row exception
            // lines are written for this method.
            returnInfo = "<Integration><GetPersonInfos><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head><Body>"
                + sBody + "</Body></GetPersonInfos></Integration>";

            // The returned string can be large, because each Item may carry a Base64 photo.
            return returnInfo;
        }

        #endregion

    }
}
