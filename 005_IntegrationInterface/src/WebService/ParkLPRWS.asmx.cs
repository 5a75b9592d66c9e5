/*
 * Exposes parking and licence-plate integration operations as ASMX web methods, each returning an
 * XML string built by concatenation. Each web method follows much the same path: it logs its
 * inputs, points BusinessConfigObject at the ParkConnectString setting, checks the caller with
 * ValidateParkMD5 and, unless the caller's group equals the configured super user name, narrows
 * the request or the returned rows using the operator's department, personnel and security-group
 * rights. The work is then handed to ServiceFactory business objects, and their DataTable rows or
 * 'rtn' codes become an ErrCode and ErrMsg in a Head element next to an optional Body of Item
 * elements. The remote gate command shares the _tcpClient field with GetTcpClient, LoginSphinx and
 * Combination. On that path the client is recreated and connected, then sent a login packet
 * followed by a command packet, and closed at the end.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Net.Mail;
using System.Web;
using System.Web.Services;
using System.Configuration;
using LitJson;
using Integration.Business.Facade.Entity;
using MADTL.ORM;
using Integration.Business;
using Integration.Interface.Business;
using Integration;


namespace Integration.Interface.WebService
{
    /// <summary>
    /// WebService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class ParkLPRWS : System.Web.Services.WebService
    {

        #region 中止连接
        /// <summary>
        /// tcp连接对象
        /// </summary>
        private TcpClient _tcpClient = new TcpClient();
        #endregion

        #region 基础资料

        #region 获取部门列表
        /// <summary>
        /// 获取部门列表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetDepartments(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // The request is logged before the connection string is set or the caller is checked,
            // so even a call that later fails validation leaves its AppKey and DeptID in the log.
            ErrorLog.Write("GetDepartments,获取部门列表，入参，AppKey：" + AppKey + "，部门序号：" + DeptID);
            // The connection string is read again from the ParkConnectString application setting
            // on every call and handed to BusinessConfigObject before any query. A missing setting
            // makes the indexer return null, so Trim throws before any XML is produced.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            // ErrCode doubles as the state of the request. Later stages run only while it is still
            // "0", so the first check that fails decides the result, for example -2 for a bad
            // ValidCode or -3 for a missing department right.
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            // XmlData collects the Item elements that end up inside Body; it stays empty on every
            // error path.
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            // Besides accepting or rejecting the call, ValidateParkMD5 fills GroupName, which
            // decides below whether the rights filter applies at all.
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // deptRights stays null for a super user, and the loop below relies on the
                // super-user test rather than on this table to let every department through.
                DataTable deptRights = null;
                // Both sides are upper-cased, so a group named "admin" matches a configured super
                // user name "Admin". An empty AppKey also skips this block and leaves deptRights
                // null.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    // Table 0 of the returned TabList holds the departments the operator may see,
                    // with the DeptID column that the Select calls below filter on.
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // A missing TabList, an empty list or a table 0 with no rows all count as
                    // having no department rights, so such an operator gets -3 and the department
                    // query never runs.
                    if (_tl != null && _tl.Count > 0 && _tl.TableArray[0].Rows.Count > 0)
                    {
                        deptRights = _tl.TableArray[0];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限获取部门数据";
                    }
                }
                // Only a super user, or an operator with at least one department right, reaches
                // the query.
                if (ErrCode == "0")
                {
                    // DeptID is forwarded unchanged, and the rights filter is applied afterwards,
                    // row by row, rather than inside the query.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetDepartments(DeptID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // drsDept is declared outside the loop. When deptRights is null it is
                        // never assigned, so a row can then only pass through the super-user
                        // branch of the test below.
                        DataRow[] drsDept = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (deptRights != null && deptRights.Rows.Count > 0)
                            {
                                // The filter expression is built from the row's own DeptID text,
                                // for example "DeptID=7"; one matching row in the operator's
                                // rights is enough to include the department.
                                drsDept = deptRights.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // An empty AppKey with a non-super group reaches this point with
                            // drsDept still null, so every row is dropped and the call ends with
                            // -1 rather than -3.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsDept != null && drsDept.Length > 0))//超级管理员不过滤
                            {
                                // Free-text columns (department name, parent department name and
                                // remark) pass through StringUnit.GetXmlValue. IDs, codes, the
                                // director and the person count are inserted as their plain
                                // ToString text.
                                XmlData = XmlData + "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString()
                                + "</DeptID><DeptCode>" + dt.Rows[i]["DeptCode"].ToString()
                                + "</DeptCode><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString())
                                + "</DeptName><Director>" + dt.Rows[i]["Director"].ToString()
                               + "</Director><ParentDeptID>" + dt.Rows[i]["ParentDeptID"].ToString()
                               + "</ParentDeptID><ParentDeptCode>" + dt.Rows[i]["ParentDeptCode"].ToString()
                               + "</ParentDeptCode><ParentDeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["ParentDeptName"].ToString())+
                                "</ParentDeptName><PersonNum>" + dt.Rows[i]["PersonNum"].ToString()
                                + "</PersonNum><Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark></Item>";
                            }                          
                        }
                        // Body can be empty even though the query returned rows, when the rights
                        // filter removed them all; that case is reported as -1, the same as an
                        // empty query.
                        if (XmlData.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                // A failed validation skips every lookup, so the response carries -2 with an empty
                // Body.
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The envelope has the same shape on every path: an Integration root, an element named
            // after the method, a Head with ErrCode and ErrMsg, and a Body holding XmlData.
            XmlResult = @"<Integration><GetDepartments><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetDepartments></Integration>";
            // The whole response is logged too, so every call leaves both an input line and an
            // output line.
            ErrorLog.Write("GetDepartments,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取部门门禁权限表
        /// <summary>
        /// 获取部门门禁权限表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetDeptAccessSecurityGroups(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // Logs the caller and the requested department before any check runs.
            ErrorLog.Write("GetDeptAccessSecurityGroups,获取部门门禁权限表，入参，AppKey：" + AppKey + "，部门序号：" + DeptID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // secRights will hold the operator's security-group rights and deptRights the
                // department rights; both stay null for a super user.
                DataTable secRights = null;
                DataTable deptRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    // Department rights come from table 0 of the TabList, as in the department
                    // listing.
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 0 && _tl.TableArray[0].Rows.Count > 0)
                    {
                        deptRights = _tl.TableArray[0];
                        // A specific DeptID must itself be among the operator's departments,
                        // otherwise the call stops with -3 before any query. DeptID 0 skips this
                        // check and leaves all filtering to the loop below.
                        if (DeptID != 0)
                        {
                            DataRow[] drsDept = deptRights.Select("DeptID=" + DeptID);
                            if (drsDept.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该部门权限组信息";
                            }
                        }
                        // Security-group rights come from a separate call whose rows carry a
                        // SecurityGroupID column.
                        secRights = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    }
                    else
                    {
                        // An operator without any department rights is refused outright, whatever
                        // DeptID was asked for.
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该部门权限组信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Each returned row links one department to one security group.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetDeptAccessSecurityGroups(DeptID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // These arrays stay null while the matching rights table is null or empty,
                        // which makes the combined test below fail for non-super users.
                        DataRow[] drsSec = null;
                        DataRow[] drsDept = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (secRights != null && secRights.Rows.Count > 0)
                            {
                                // The row's SecurityGroupID must appear among the operator's
                                // security groups.
                                drsSec = secRights.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            if (deptRights != null && deptRights.Rows.Count > 0)
                            {
                                // The row's DeptID must also appear among the operator's
                                // departments.
                                drsDept = deptRights.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // A non-super user needs both lookups to match. With security-group
                            // rights {5} and department rights {2}, the row (Dept 2, SG 5) is
                            // emitted, while (Dept 2, SG 6) and (Dept 3, SG 5) are dropped.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsSec != null && drsSec.Length > 0 && drsDept != null && drsDept.Length > 0))//超级管理员不过滤
                            {
                                // Only the security-group name is escaped; the two IDs are written
                                // as plain text.
                                XmlData = XmlData + "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString()
                          + "</DeptID><SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString()
                          + "</SecurityGroupID><SecurityGroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName></Item>";
                            }
                        }
                        // Every item starts with "<Item>", so after Trim a non-zero length simply
                        // means at least one row passed the filter.
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetDeptAccessSecurityGroups><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetDeptAccessSecurityGroups></Integration>";
            ErrorLog.Write("GetDeptAccessSecurityGroups,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取门禁组列表
        /// <summary>
        /// 获取门禁组列表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="GroupID">组序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetGroups(string AppKey, string TimeStamp, int GroupID, string ValidCode)
        {
            // Logs the caller and the requested group before validation.
            ErrorLog.Write("GetGroups,获取组列表，入参，AppKey：" + AppKey + "，组序号：" + GroupID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // No rights filtering applies here: every row returned for GroupID goes to any
                // caller who passes ValidateParkMD5, super user or not.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetGroups(GroupID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each row becomes one Item holding the group ID and the escaped group name.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        XmlData = XmlData + "<Item><GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID><GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName></Item>";
                    }
                    // Success is set straight away because no row is filtered, so a non-empty
                    // table always yields a non-empty Body.
                    ErrCode = "0";
                    ErrMessage = "成功";
                }
                else
                {
                    // -1 covers both a null table and a table with no rows.
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetGroups><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetGroups></Integration>";
            ErrorLog.Write("GetGroups,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取门禁权限表
        /// <summary>
        /// 获取门禁权限表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="SecurityGroupID">门禁权限组序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroups(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Logs the caller and the requested security group before validation.
            ErrorLog.Write("GetAccessSecurityGroups,获取门禁权限表，入参，AppKey：" + AppKey + "，门禁权限组序号：" + SecurityGroupID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // secRights holds the operator's security groups. It is fetched directly as a
                // DataTable, not through the TabList used for departments and personnel.
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    secRights = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    // An operator whose security-group rights are missing or empty is refused with
                    // -3, whatever SecurityGroupID was asked for.
                    if (secRights != null && secRights.Rows.Count > 0)
                    {
                        // A non-zero SecurityGroupID must be one of the operator's groups. 0 skips
                        // this check and relies on the per-row filter below.
                        if (SecurityGroupID != 0)
                        {
                            DataRow[] drsSec = secRights.Select("SecurityGroupID=" + SecurityGroupID);
                            if (drsSec.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作权限组信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作权限组信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The query can return several rows with the same group name, one per gate;
                    // the loop below folds them into one Group element per name.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // dtTemp is a copy of the result used only for Select lookups by name. The
                        // loop walks dt by index while it collects all rows of a group from the
                        // copy.
                        DataTable dtTemp = dt.Copy();
                        // SecurityGroupNames records each name already written, followed by a
                        // comma, so a group is written once even when several rows carry its name.
                        string SecurityGroupNames = string.Empty;
                        DataRow[] drsSec = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (secRights != null && secRights.Rows.Count > 0)
                            {
                                // The row's own SecurityGroupID decides whether the operator may
                                // see it; a non-super user with no match skips the row.
                                drsSec = secRights.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsSec != null && drsSec.Length > 0))//超级管理员不过滤
                            {
                                // A name counts as already written when the name plus a comma
                                // occurs anywhere in the list; once "Lobby," is recorded, later
                                // rows named Lobby are passed over.
                                if (!SecurityGroupNames.Contains(dt.Rows[i]["SecurityGroupName"].ToString() + ","))
                                {
                                    SecurityGroupNames = SecurityGroupNames + dt.Rows[i]["SecurityGroupName"].ToString() + ",";
                                    // Single quotes are doubled so the name stays a valid string
                                    // literal inside the filter expression; for example a'b
                                    // becomes 'a''b'.
                                    DataRow[] rst = dtTemp.Select("SecurityGroupName='" + dt.Rows[i]["SecurityGroupName"].ToString().Replace("'", "''") + "'");
                                    if (rst.Length > 0)
                                    {
                                        // The opening Group tag takes the ID and the name from the
                                        // current row as attributes.
                                        XmlData = XmlData + "<Group SecurityGroupID='" + dt.Rows[i]["SecurityGroupID"].ToString() + "' SecurityGroupName='" + dt.Rows[i]["SecurityGroupName"].ToString() + "'>";
                                        // Every row of the copy with that name becomes an Item
                                        // with its GateID and escaped GateName, so three rows for
                                        // one group give one Group with three Items.
                                        for (int j = 0; j < rst.Length; j++)
                                        {
                                            XmlData = XmlData + "<Item>";
                                            XmlData = XmlData + "<GateID>" + rst[j]["GateID"].ToString() + "</GateID>";
                                            XmlData = XmlData + "<GateName>" + StringUnit.GetXmlValue(rst[j]["GateName"].ToString()) + "</GateName>";
                                            XmlData = XmlData + "</Item>";
                                        }
                                        XmlData = XmlData + "</Group>";
                                    }
                                }
                            }
                        }
                        // After a non-empty query, only the rights filter can leave this empty,
                        // and that case reports -1.
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetAccessSecurityGroups><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetAccessSecurityGroups></Integration>";
            ErrorLog.Write("GetAccessSecurityGroups,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 停车场区域ID获取
        /// <summary>
        /// 获取停车场区域信息
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="AreaID">区域ID,为空或为0时将返回所有车场</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetParkAreas(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Logs the caller and the requested area before validation.
            ErrorLog.Write("GetParkAreas,获取停车场区域数据，入参，AppKey：" + AppKey + "，区域序号：" + AreaID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // ErrCode was set to "0" a few lines earlier and nothing changes it in between, so
                // this branch always runs once validation succeeds.
                if (ErrCode == "0")
                {
                    // Areas are not rights-filtered; AreaID goes to GetParkArea unchanged.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetParkArea(AreaID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Output names differ from the column names: AreaCHSName becomes
                            // NameCHS, AreaEngName becomes NameEng and SeatNum becomes
                            // ParkingSpace. Only the Chinese name is escaped.
                            XmlData = XmlData + "<Item><AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID><NameCHS>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</NameCHS><NameEng>" + dt.Rows[i]["AreaEngName"].ToString() + "</NameEng><ParkingSpace>" + dt.Rows[i]["SeatNum"].ToString() + "</ParkingSpace></Item>";
                        }
                        // Every row adds an Item, so this test holds whenever the table had rows.
                        if (XmlData.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetParkAreas><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetParkAreas></Integration>";
            ErrorLog.Write("GetParkAreas,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取人员信息列表（试用于停车场）
        /// <summary>
        /// 获取人员信息列表（试用于停车场）
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="IncludeSubDept">是否包括子部门</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonInfos(string AppKey, string TimeStamp, int PersonnelID, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // Logs all four filters, including whether sub-departments were requested.
            ErrorLog.Write("GetPersonInfos,获取人员信息列表，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID + "，部门序号：" + DeptID + "，是否包括子部门：" + IncludeSubDept);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;

            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // At least one of PersonnelID and DeptID must be positive; (0, 0) or (-1, 0) is
                // refused with -2, the same code used for a bad ValidCode.
                if (PersonnelID <= 0 && DeptID <= 0)
                {
                    ErrCode = "-2";
                    ErrMessage = "提示：人员序号和部门序号不能同时小于等于0";
                }
                else
                {
                    // secRights will hold the operator's personnel rights and deptRights the
                    // department rights; both stay null for a super user.
                    DataTable secRights = null;
                    DataTable deptRights = null;
                    DataRow[] drsSec = null;
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        // Here the TabList must hold at least two tables: table 0 with DeptID
                        // rights and table 1 with PersonnelID rights.
                        TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (_tl != null && _tl.Count > 1)
                        {
                            deptRights = _tl.TableArray[0];
                            secRights = _tl.TableArray[1];
                            // A positive PersonnelID must appear in the personnel rights.
                            if (PersonnelID > 0)
                            {
                                drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                                if (drsSec.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMessage = "提示：没有权限操作人员信息";
                                }
                            }
                            // A positive DeptID must also appear in the department rights. When
                            // both IDs are given and both checks fail, the department message
                            // overwrites the personnel one; either failure gives -3.
                            if (DeptID > 0)
                            {
                                drsSec = deptRights.Select("DeptID=" + DeptID);
                                if (drsSec.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMessage = "提示：没有权限操作部门信息";
                                }
                            }
                        }
                        else
                        {
                            // Fewer than two tables means no usable rights, so the request is
                            // refused.
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作人员信息";
                        }
                    }
                    if (ErrCode == "0")
                    {
                        // IncludeSubDept is forwarded to the query. The check above looked only at
                        // the requested DeptID, so rows from sub-departments are judged one by one
                        // below.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonInfos(PersonnelID, DeptID, IncludeSubDept);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // These are declared outside the loop, but the conditions that assign
                            // them do not change between rows, so each row is judged by the same
                            // kinds of lookup.
                            DataRow[] drSec = null;
                            DataRow[] drDept = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Each row is built inside its own try, so a bad value in one row
                                // is logged and only that row is left out.
                                try
                                {
                                    // Personnel rights are consulted only when a PersonnelID was
                                    // requested.
                                    if (PersonnelID != 0 && secRights != null && secRights.Rows.Count > 0)
                                    {
                                        drSec = secRights.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                    }
                                    // Department rights are consulted only when a DeptID was
                                    // requested.
                                    if (DeptID != 0 && deptRights != null && deptRights.Rows.Count > 0)
                                    {
                                        drDept = deptRights.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                    }
                                    // One matching lookup is enough. With DeptID 4 requested and
                                    // department rights {4}, a row in department 4 passes, while a
                                    // row from sub-department 9 passes only if 9 is also in the
                                    // rights.
                                    if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drSec != null && drSec.Length > 0) || (drDept != null && drDept.Length > 0))//超级管理员不过滤
                                    {
                                        string strBirthday = string.Empty;
                                        string strAccessionDate = string.Empty;
                                        string strDimissionDate = string.Empty;
                                        string strphoto = string.Empty;
                                        byte[] photo = null;
                                        // Date columns are normalised to yyyy-MM-dd when
                                        // DateTime.Parse accepts the text. Otherwise the raw text
                                        // is kept, so an empty or DBNull value stays an empty
                                        // element.
                                        try
                                        {
                                            strBirthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strBirthday = dt.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            strAccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strAccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            strDimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strDimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }
                                        // The photo column is cast to a byte array and
                                        // base64-encoded. A DBNull value makes the cast throw,
                                        // which leaves Photo empty without dropping the row.
                                        try
                                        {
                                            photo = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                            strphoto = Convert.ToBase64String(photo);
                                        }
                                        catch
                                        { }
                                        // The base64 photo is wrapped in CDATA. Balance is parsed
                                        // as a decimal and printed with two places, so 12.5
                                        // becomes 12.50; a non-numeric Balance throws, and the
                                        // catch below drops the whole row.
                                        XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                       + "</PersonnelID><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) +
                        "</Name><DeptID>" + dt.Rows[i]["DeptID"].ToString() +
                        "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) +
                        "</DeptName><GroupID>" + dt.Rows[i]["GroupID"].ToString() +
                        "</GroupID><GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) +
                        "</GroupName><Gender>" + dt.Rows[i]["Sex"].ToString() + "</Gender><IDCard>" + dt.Rows[i]["IDCard"].ToString()
                       + "</IDCard><Birthday>" + strBirthday + "</Birthday><Marriage>" + dt.Rows[i]["Marriage"].ToString()
                       + "</Marriage><Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + dt.Rows[i]["Nation"].ToString()
                       + "</Nation><AccessionDate>" + strAccessionDate + "</AccessionDate><DimissionDate>" + strDimissionDate
                       + "</DimissionDate><Duty>" + dt.Rows[i]["Duty"].ToString()
                       + "</Duty><Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma><School>" + dt.Rows[i]["School"].ToString() +
                       "</School><Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + dt.Rows[i]["Address"].ToString()
                       + "</Address><Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone><Email>" + dt.Rows[i]["Email"].ToString()
                       + "</Email><HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString()
                       + "</HasPhoto><Photo>" + String.Format("<![CDATA[{0}]]>", strphoto)
                       + "</Photo><IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose><IsStop>" + dt.Rows[i]["IsStop"].ToString()
                       + "</IsStop><Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                        "</Balance><Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark></Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log line names the exception and the request parameters,
                                    // not the row that failed.
                                    ErrorLog.Write("GetPersonInfos,异常：" + ex.Message + ",入参:PersonnelID " + PersonnelID + ",DeptID:" + DeptID + ",IncludeSubDept:" + IncludeSubDept);
                                }
                            }
                            // Rows removed by the rights filter or by exceptions can leave the
                            // body empty, and that is reported as -1.
                            if (XmlData.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMessage = "成功";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMessage = "提示：没有数据";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetPersonInfos><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetPersonInfos></Integration>";
            ErrorLog.Write("GetPersonInfos,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取卡信息列表（适用于停车场）
        /// <summary>
        /// 获取卡信息列表（适用于停车场）
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetCardInfos(string AppKey, string TimeStamp, int PersonnelID, string CardNo, string ValidCode)
        {
            // Logs the caller, the person and the card number before validation.
            ErrorLog.Write("GetCardInfos,获取卡信息列表，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID + "，卡号：" + CardNo);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Only personnel rights matter for card listings.
                DataTable secRights = null;
                DataRow[] drsSec = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    // At least two tables are required, although only table 1, the personnel
                    // rights, is used.
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        secRights = _tl.TableArray[1];
                        // A positive PersonnelID must be one of the operator's personnel. 0 or a
                        // negative value skips the check, for example when querying by CardNo
                        // alone.
                        if (PersonnelID > 0)
                        {
                            drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                            if (drsSec.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该人员卡信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Both PersonnelID and CardNo are forwarded; how they combine is decided by
                    // the business layer.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCardInfos(PersonnelID, CardNo);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // For non-super users whose rights table has rows, drsSec is
                                // recomputed for every row from that row's own PersonnelID,
                                // replacing the pre-check result.
                                if (secRights != null && secRights.Rows.Count > 0)
                                {
                                    drsSec = secRights.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                }
                                // A card is shown only when its holder is one of the operator's
                                // personnel; with rights {10, 11}, a card held by person 12 is
                                // hidden.
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsSec != null && drsSec.Length > 0))//超级管理员不过滤
                                {
                                    // Card fields read from CardNO, cardtype and expirydate are
                                    // written as raw text, while the holder's name, department
                                    // name and area name are escaped.
                                    XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                             + "</PersonnelID><PersonnelCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString())
                             + "</Name><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><AreaID>" + dt.Rows[i]["AreaID"].ToString()
                             + "</AreaID><AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString())
                             + "</AreaName><CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo><IsLose>" + dt.Rows[i]["IsLose"].ToString()
                             + "</IsLose><IsStop>" + dt.Rows[i]["IsStop"].ToString() + "</IsStop><CardType>" + dt.Rows[i]["cardtype"].ToString()
                             + "</CardType><ExpiryDate>" + dt.Rows[i]["expirydate"].ToString() + "</ExpiryDate></Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                // The failing row is skipped, and the log records the request
                                // parameters.
                                ErrorLog.Write("GetCardInfos,异常：" + ex.Message + ",入参:PersonnelID " + PersonnelID + ",CardNo:" + CardNo);
                            }
                        }
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetCardInfos><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetCardInfos></Integration>";
            ErrorLog.Write("GetCardInfos,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion


        /// <summary>
        /// 获取人员卡信息
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartPersonnelID">开始人员序号</param>
        /// <param name="EndPersonnelID">结束人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfos(string AppKey, string TimeStamp, int StartPersonnelID, int EndPersonnelID, string ValidCode)
        {
            // Logs the caller and both ends of the person range.
            ErrorLog.Write("GetPersonCardInfos,获取人员卡信息，入参，AppKey：" + AppKey + "，开始人员序号：" + StartPersonnelID.ToString() + "，结束人员序号：" + EndPersonnelID.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                DataRow[] drsSec = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // Table 1 must exist and have rows, so an operator without any personnel
                    // rights is refused before the range query.
                    if (_tl != null && _tl.Count > 1 && _tl.TableArray[1].Rows.Count > 0)
                    {
                        secRights = _tl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The range is forwarded as given. The bounds are not checked against the
                    // rights because each row is filtered below by its own PersonnelID.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonCardInfos(StartPersonnelID, EndPersonnelID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // Each row's holder is looked up in the operator's personnel
                                // rights.
                                if (secRights != null && secRights.Rows.Count > 0)
                                {
                                    drsSec = secRights.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                }
                                // A super user sees every row; anyone else needs a match for that
                                // row's PersonnelID.
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsSec != null && drsSec.Length > 0))//超级管理员不过滤
                                {
                                    string strBirthday = string.Empty;
                                    string strAccessionDate = string.Empty;
                                    string strDimissionDate = string.Empty;
                                    string strphoto = string.Empty;
                                    byte[] photo = null;
                                    string strCarphoto = string.Empty;
                                    byte[] Carphoto = null;
                                    try
                                    {
                                        // Dates fall back to the raw column text when they cannot
                                        // be parsed, as in the person listing.
                                        strBirthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        strBirthday = dt.Rows[i]["Birthday"].ToString();
                                    }
                                    try
                                    {
                                        strAccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        strAccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                    }
                                    try
                                    {
                                        strDimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        strDimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                    }
                                    try
                                    {
                                        // A DBNull photo makes the cast throw, leaving an empty
                                        // Photo element without dropping the row.
                                        photo = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                        strphoto = Convert.ToBase64String(photo);
                                    }
                                    catch
                                    { }
                                    try
                                    {
                                        // The car photo follows the same rule as the personnel
                                        // photo: base64 in CDATA, empty when the column holds no
                                        // bytes.
                                        Carphoto = (byte[])dt.Rows[i]["CarPhoto"];
                                        strCarphoto = Convert.ToBase64String(Carphoto);
                                    }
                                    catch
                                    { }

                                    bool blnEnterMode = false;
                                    try
                                    {
                                        blnEnterMode = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                    }
                                    catch
                                    { }

                                    // Each Item combines person, card, car, charge and area
                                    // fields. Balance, Cash and FactCash are each parsed and
                                    // printed with two decimals, so a non-numeric value in any of
                                    // them drops the row through the catch below.
                                    XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                   + "</PersonnelID><PersonnelCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString())
                   + "</LastName><FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString())
                   + "</FirstName><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString())
                   + "</Name><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><GroupID>" + dt.Rows[i]["GroupID"].ToString() +
                   "</GroupID><GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName><Gender>" + dt.Rows[i]["Sex"].ToString() + "</Gender><IDCard>" + dt.Rows[i]["IDCard"].ToString()
                   + "</IDCard><Birthday>" + strBirthday + "</Birthday><Marriage>" + dt.Rows[i]["Marriage"].ToString()
                   + "</Marriage><Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + dt.Rows[i]["Nation"].ToString()
                   + "</Nation><AccessionDate>" + strAccessionDate + "</AccessionDate><DimissionDate>" + strDimissionDate
                   + "</DimissionDate><Duty>" + dt.Rows[i]["Duty"].ToString()
                   + "</Duty><Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma><School>" + dt.Rows[i]["School"].ToString()
                   + "</School><Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + dt.Rows[i]["Address"].ToString()
                   + "</Address><Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone><Email>" + dt.Rows[i]["Email"].ToString()
                    + "</Email><Remark>" + dt.Rows[i]["Remark"].ToString()
                     + "</Remark><HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString()
                   + "</HasPhoto><Photo>" + String.Format("<![CDATA[{0}]]>", strphoto)
                   + "</Photo><Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                   "</Balance><CardNo>" + dt.Rows[i]["CardNo"].ToString() +
                   "</CardNo><CreateCardTime>" + dt.Rows[i]["CreateCardTime"].ToString() +
                   "</CreateCardTime><CardType>" + dt.Rows[i]["cardtype"].ToString() +
                   "</CardType><CarType>" + dt.Rows[i]["CarTypeCHSName"].ToString() +
                   "</CarType><CarNum>" + dt.Rows[i]["carnum"].ToString() +
                   "</CarNum><CarColor>" + dt.Rows[i]["carcolor"].ToString() +
                   "</CarColor><CarPhoto>" + String.Format("<![CDATA[{0}]]>", strCarphoto) +
                   "</CarPhoto><ExpiryDate>" + dt.Rows[i]["ExpiryDate"].ToString() +
                   "</ExpiryDate><InOrOut>" + dt.Rows[i]["InOrOut"].ToString() +
                   "</InOrOut><Cash>" + decimal.Parse(dt.Rows[i]["Cash"].ToString()).ToString("f2") +
                   "</Cash><FactCash>" + decimal.Parse(dt.Rows[i]["FactCash"].ToString()).ToString("f2") +
                   "</FactCash><AreaID>" + dt.Rows[i]["AreaID"].ToString() +
                   "</AreaID><AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) +
                   "</AreaName><Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                   "</Balance><IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose><IsStop>" + dt.Rows[i]["IsStop"].ToString()
                  + "</IsStop></Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                // The log records the requested range, not the row that failed.
                                ErrorLog.Write("GetPersonCardInfos,异常：" + ex.Message + ",入参:StartPersonalID " + StartPersonnelID + ",EndPersonalID:" + EndPersonnelID);
                            }
                        }
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetPersonCardInfos><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetPersonCardInfos></Integration>";
            ErrorLog.Write("GetPersonCardInfos,返回数据:" + XmlResult);
            return XmlResult;
        }
        #region 根据部门编号获取人员卡信息
        /// <summary>
        /// 根据部门编号获取人员卡信息
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="IncludeSubDept">是否包括子部门</param>
        /// <param name="IsReturnPhoto">是否返回人员卡照片</param>
        /// <param name="PageIdx">页码</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the caller, the department and the sub-department flag; the paging values are
            // not logged.
            ErrorLog.Write("GetPersonCardInfosByDeptID,根据部门编号获取人员卡信息，入参，AppKey：" + AppKey + "，部门序号：" + DeptID + "，是否包括子部门：" + IncludeSubDept);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            // TotalPage and TotalRecord stay 0 unless the paged query returns rows, and they are
            // written to the Head on every path.
            int TotalPage = 0;
            int TotalRecord = 0;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // dept holds the operator's department rights and stays null for a super user.
                DataTable dept = null;
                DataRow[] drsDept = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // Only one table is needed here: table 0 with the department rights.
                    if (_tl != null && _tl.Count > 0)
                    {
                        dept = _tl.TableArray[0];
                        // A positive DeptID must be among those rights. 0 or a negative value
                        // skips this check and leaves filtering to the loop.
                        if (DeptID > 0)
                        {
                            drsDept = dept.Select("DeptID=" + DeptID);
                            if (drsDept.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该部门人员卡信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该部门人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The business layer does the paging and returns the page's rows in
                    // ResultDataTable, together with TotalPage and TotalRecord.
                    InfoFacadePageingUnit _ifp = ServiceFactory.ParkCommQueryBLL.GetPersonCardInfosByDeptID(DeptID, IncludeSubDept, PageIdx, NumPerPage);
                    if (_ifp != null && _ifp.ResultDataTable != null && _ifp.ResultDataTable.Rows.Count > 0)
                    {
                        DataTable dt = _ifp.ResultDataTable;
                        // The totals come straight from the paged result, so rows this method
                        // drops by rights are still counted in TotalRecord.
                        TotalPage = _ifp.TotalPage;
                        TotalRecord = _ifp.TotalRecord;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] drSec = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // Each row is admitted by its own DeptID, which decides the
                                    // case of sub-departments brought in by IncludeSubDept.
                                    if (dept != null && dept.Rows.Count > 0)
                                    {
                                        drSec = dept.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                    }
                                    if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drSec != null && drSec.Length > 0))//超级管理员不过滤
                                    {
                                        string strBirthday = string.Empty;
                                        string strAccessionDate = string.Empty;
                                        string strDimissionDate = string.Empty;
                                        string strdeadline = string.Empty;
                                        string strphoto = string.Empty;
                                        byte[] photo = null;
                                        string strCarphoto = string.Empty;
                                        byte[] Carphoto = null;
                                        try
                                        {
                                            // Date columns, including stoptime, fall back to the
                                            // raw text when they cannot be parsed.
                                            strBirthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strBirthday = dt.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            strAccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strAccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            strDimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strDimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }
                                        try
                                        {
                                            strdeadline = DateTime.Parse(dt.Rows[i]["stoptime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strdeadline = dt.Rows[i]["stoptime"].ToString();
                                        }
                                        try
                                        {
                                            // The personnel photo is encoded only when
                                            // IsReturnPhoto is true; otherwise Photo stays an
                                            // empty CDATA section.
                                            if (IsReturnPhoto)
                                            {
                                                photo = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                                strphoto = Convert.ToBase64String(photo);

                                            }
                                        }
                                        catch
                                        { }
                                        try
                                        {
                                            // The car photo is encoded whatever IsReturnPhoto
                                            // says.
                                            Carphoto = (byte[])dt.Rows[i]["CarPhoto"];
                                            strCarphoto = Convert.ToBase64String(Carphoto);
                                        }
                                        catch
                                        { }
                                        bool blnEnterMode = false;
                                        try
                                        {
                                            blnEnterMode = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        { }
                                        // Same item layout as the range query. Any non-numeric
                                        // money column throws and drops the row through the catch
                                        // below.
                                        XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                   + "</PersonnelID><PersonnelCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString())
                   + "</LastName><FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString())
                   + "</FirstName><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString())
                   + "</Name><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><GroupID>" + dt.Rows[i]["GroupID"].ToString() +
                   "</GroupID><GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName><Gender>" + dt.Rows[i]["Sex"].ToString()
                   + "</Gender><IDCard>" + dt.Rows[i]["IDCard"].ToString()
                   + "</IDCard><Birthday>" + strBirthday + "</Birthday><Marriage>" + dt.Rows[i]["Marriage"].ToString()
                   + "</Marriage><Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + dt.Rows[i]["Nation"].ToString()
                   + "</Nation><AccessionDate>" + strAccessionDate + "</AccessionDate><DimissionDate>" + strDimissionDate
                   + "</DimissionDate><Duty>" + dt.Rows[i]["Duty"].ToString()
                   + "</Duty><Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma><School>" + dt.Rows[i]["School"].ToString()
                   + "</School><Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + dt.Rows[i]["Address"].ToString()
                   + "</Address><Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone><Email>" + dt.Rows[i]["Email"].ToString()
                   + "</Email><Remark>" + dt.Rows[i]["Remark"].ToString()
                   + "</Remark><HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString()
                   + "</HasPhoto><Photo>" + String.Format("<![CDATA[{0}]]>", strphoto)
                   + "</Photo><Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                   "</Balance><CardNo>" + dt.Rows[i]["CardNo"].ToString() +
                   "</CardNo><CreateCardTime>" + dt.Rows[i]["CreateCardTime"].ToString() +
                   "</CreateCardTime><CardType>" + dt.Rows[i]["cardtype"].ToString() +
                   "</CardType><CarType>" + dt.Rows[i]["CarTypeCHSName"].ToString() +
                   "</CarType><CarNum>" + dt.Rows[i]["carnum"].ToString() +
                   "</CarNum><CarColor>" + dt.Rows[i]["carcolor"].ToString() +
                   "</CarColor><CarPhoto>" + String.Format("<![CDATA[{0}]]>", strCarphoto) +
                   "</CarPhoto><ExpiryDate>" + dt.Rows[i]["ExpiryDate"].ToString() +
                   "</ExpiryDate><InOrOut>" + dt.Rows[i]["InOrOut"].ToString() +
                   "</InOrOut><Cash>" + decimal.Parse(dt.Rows[i]["Cash"].ToString()).ToString("f2") +
                   "</Cash><FactCash>" + decimal.Parse(dt.Rows[i]["FactCash"].ToString()).ToString("f2") +
                   "</FactCash><AreaID>" + dt.Rows[i]["AreaID"].ToString() +
                   "</AreaID><AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) +
                   "</AreaName><Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") +
                   "</Balance><IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose><IsStop>" + dt.Rows[i]["IsStop"].ToString()
                    + "</IsStop></Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception log uses the GetPersonCardInfos label together
                                    // with this method's inputs.
                                    ErrorLog.Write("GetPersonCardInfos,异常：" + ex.Message + ",入参:DeptID " + DeptID + ",IncludeSubDept:" + IncludeSubDept);
                                }
                            }
                            // Rows removed by the filter or by exceptions can leave this empty,
                            // and the call then reports -1.
                            if (XmlData.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMessage = "成功";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMessage = "提示：没有数据";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // Head adds TotalPage, CurrentPage and TotalRecord. CurrentPage echoes PageIdx as
            // sent, so a failed call still reports the requested page, with both totals at 0.
            XmlResult = @"<Integration><GetPersonCardInfosByDeptID><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + TotalRecord + "</TotalRecord></Head><Body>" + XmlData + "</Body></GetPersonCardInfosByDeptID></Integration>";
            ErrorLog.Write("GetPersonCardInfosByDeptID,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion


        /// <summary>
        /// Looks up people and their cards by PersonnelCode with no rights filtering, answering
        /// with English messages. Before validation, DataCatch.ValidateSuppportWebService must
        /// allow web-service use.
        /// </summary>
        [WebMethod]
        public string GetPersonCardInfoByCode(string AppKey, string TimeStamp, string PersonnelCode, string ValidCode)
        {
            ErrorLog.Write("GetParkPersonCardInfoByCode,input,AppKey：" + AppKey + "，PersonnelCode：" + PersonnelCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            // If web-service use is not allowed, the call ends with -99 and ValidateParkMD5 is
            // never consulted.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // ErrCode is still "0" here, so this branch always runs after a successful
                    // validation.
                    if (ErrCode == "0")
                    {
                        // This lookup goes through ServiceFactory.CommQueryBLL rather than the
                        // park query object used by the other methods.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetPersonCardInfosByPersonnelCode(PersonnelCode);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Each row has its own try, so a failure is logged and only that
                                // row is left out.
                                try
                                {
                                    string strBirthday = string.Empty;
                                    string strAccessionDate = string.Empty;
                                    string strDimissionDate = string.Empty;
                                    string strphoto = string.Empty;
                                    string strlastevtime = string.Empty;
                                    byte[] phostring = null;
                                    try
                                    {
                                        strBirthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        strBirthday = dt.Rows[i]["Birthday"].ToString();
                                    }
                                    try
                                    {
                                        // LastCardEVTime is reduced to yyyy-MM-dd, dropping the
                                        // time of day, or kept as raw text when it cannot be
                                        // parsed.
                                        strlastevtime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        strlastevtime = dt.Rows[i]["LastCardEVTime"].ToString();
                                    }
                                    try
                                    {
                                        // The photo is base64-encoded when the column holds bytes;
                                        // otherwise the Photo element stays empty.
                                        phostring = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                        strphoto = Convert.ToBase64String(phostring);
                                    }
                                    catch
                                    {
                                    }

                                    // IsLose and IsStop are parsed into booleans. Text that
                                    // bool.Parse rejects, such as the empty string from a DBNull,
                                    // falls back to false, and the XML then shows False.
                                    bool blnIsLose = false;
                                    bool blnIsStop = false;
                                    try
                                    {
                                        blnIsLose = bool.Parse(dt.Rows[i]["IsLose"].ToString());
                                    }
                                    catch
                                    { }
                                    try
                                    {
                                        blnIsStop = bool.Parse(dt.Rows[i]["IsStop"].ToString());
                                    }
                                    catch
                                    { }
                                    // Here PersonnelCode, School and Remark are escaped as well as
                                    // the names.
                                    XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                   + "</PersonnelID><Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) +
                    "</Name><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) +
                    "</DeptName><GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID><GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) +
                    "</GroupName><LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) +
                    "</FirstName><PersonnelCode>" +StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode><Gender>" + dt.Rows[i]["Sex"].ToString()
                   + "</Gender><IDCard>" + dt.Rows[i]["IDCard"].ToString()
                   + "</IDCard><Birthday>" + strBirthday + "</Birthday><Marriage>" + dt.Rows[i]["Marriage"].ToString()
                   + "</Marriage><Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + dt.Rows[i]["Nation"].ToString()
                   + "</Nation><AccessionDate>" + strAccessionDate + "</AccessionDate><DimissionDate>" + strDimissionDate
                   + "</DimissionDate><Duty>" + dt.Rows[i]["Duty"].ToString()
                   + "</Duty><Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma><School>" + StringUnit.GetXmlValue(dt.Rows[i]["School"].ToString()) +
                   "</School><Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + dt.Rows[i]["Address"].ToString()
                   + "</Address><Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone><Email>" + dt.Rows[i]["Email"].ToString() + "</Email><Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString())
                   + "</Remark><HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString()
                   + "</HasPhoto><Photo>" + String.Format("<![CDATA[{0}]]>", strphoto)
                   + "</Photo><IsLose>" + blnIsLose.ToString() + "</IsLose><IsStop>" + blnIsStop.ToString()
                    + "</IsStop><CardNo>" + dt.Rows[i]["CardNo"].ToString()
                    + "</CardNo><LastCardEVTime>" + strlastevtime + "</LastCardEVTime></Item>";
                                }
                                catch (Exception ex)
                                {
                                    // Logs the message together with the requested code.
                                    ErrorLog.Write("GetParkPersonCardInfoByCode,exception：" + ex.Message + ",input:PersonalCode " + PersonnelCode);
                                }
                            }
                            if (XmlData.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                // This method reports in English, unlike most methods in the
                                // class.
                                ErrMessage = "success";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMessage = "message：no data";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                // -99 marks a service that is not allowed to be used at all, before any validation
                // runs.
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            XmlResult = @"<Integration><GetPersonCardInfoByCode><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetPersonCardInfoByCode></Integration>";
            ErrorLog.Write("GetParkPersonCardInfoByCode,output:" + XmlResult);
            return XmlResult;
        }

        #region 获取人员门禁权限
        /// <summary>
        /// 获取人员门禁权限
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonAccessSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // Logs the caller and the person before validation.
            ErrorLog.Write("GetPersonAccessSecurityGroups,获取人员门禁权限信息，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Both tables stay null for a super user.
                DataTable secRights = null;
                DataTable deptRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 0)
                    {
                        // secRights here takes table 1 of the TabList, the personnel rights, for
                        // the PersonnelID check.
                        secRights = _tl.TableArray[1];
                        // A non-zero PersonnelID must appear in those rights; 0 skips the check.
                        if (PersonnelID != 0)
                        {
                            DataRow[] drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                            if (drsSec.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该人员权限组信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员权限组信息";
                    }
                    // deptRights here receives the result of GetOperatorsSecurityRight, the
                    // operator's security groups, and it is fetched whether or not the checks
                    // above failed.
                    deptRights = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                }
                if (ErrCode == "0")
                {
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroups(PersonnelID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] drsDept = null;
                        DataRow[] drsSec = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // deptRights is matched on the row's SecurityGroupID.
                            if (deptRights != null && deptRights.Rows.Count > 0)
                            {
                                drsDept = deptRights.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            if (secRights != null && secRights.Rows.Count > 0)
                            {
                                // secRights is matched on the row's DeptID.
                                drsSec = secRights.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // For a non-super user both lookups must return rows before the item
                            // is written.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsDept != null && drsDept.Length > 0 && drsSec != null && drsSec.Length > 0))//超级管理员不过滤
                            {
                                XmlData = XmlData + "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString()
                          + "</PersonnelID><SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString()
                          + "</SecurityGroupID><SecurityGroupName>" + dt.Rows[i]["SecurityGroupName"].ToString() + "</SecurityGroupName></Item>";
                            }
                        }
                        // An empty body after filtering is reported as -1.
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetPersonAccessSecurityGroups><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetPersonAccessSecurityGroups></Integration>";
            ErrorLog.Write("GetPersonAccessSecurityGroups,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取门禁地点信息
        /// <summary>
        /// 获取出入口信息列表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="GateID">出入口序号，为0时为全部</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetGates(string AppKey, string TimeStamp, int GateID, string ValidCode)
        {
            // The log label here, and the response root below, use the name GetControllers rather
            // than the method name.
            ErrorLog.Write("GetControllers,获取控制器信息列表，入参，AppKey：" + AppKey + "，出入口序号：" + GateID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable deptRights = null;
                DataRow[] drsDept = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                }
                // ErrCode is still "0" here, so this branch always runs after validation.
                if (ErrCode == "0")
                {
                    // Gates come from GetControllers_PRWS with no rights filtering.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetControllers_PRWS(GateID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // Each panel column is read inside its own try, so a result
                                // without these columns still produces items, with those elements
                                // left empty.
                                string strIP = string.Empty;
                                try
                                {
                                    strIP = dt.Rows[i]["DZPanelIP"].ToString();
                                }
                                catch
                                {
                                }
                                string strport = string.Empty;
                                try
                                {
                                    strport = dt.Rows[i]["DZPanelPort"].ToString();
                                }
                                catch
                                {
                                }
                                string strstate = string.Empty;
                                try
                                {
                                    strstate = dt.Rows[i]["DZGateState"].ToString();
                                }
                                catch
                                {
                                }
                                string strsensorstate = string.Empty;
                                try
                                {
                                    strsensorstate = dt.Rows[i]["DZSensorState"].ToString();
                                }
                                catch
                                {
                                }
                                string DZPanelLock = string.Empty;
                                try
                                {
                                    DZPanelLock = dt.Rows[i]["DZPanelLock"].ToString();
                                }
                                catch
                                {
                                }
                                string DZPanelOnline = string.Empty;
                                try
                                {
                                    DZPanelOnline = dt.Rows[i]["DZPanelOnline"].ToString();
                                }
                                catch
                                {
                                }
                                // The basic gate columns are read outside those inner tries. A
                                // missing one throws to the outer catch, which logs the error and
                                // leaves the row out.
                                XmlData = XmlData + "<Item><GateID>" + dt.Rows[i]["GateID"].ToString() + "</GateID><GateName>" + dt.Rows[i]["GateName"].ToString() +
                                    "</GateName><GateType>" + dt.Rows[i]["GateType"].ToString() + "</GateType><MacAddress>" + dt.Rows[i]["MacAddress"].ToString() +
                                    "</MacAddress><LPRIP>" + dt.Rows[i]["LPRIP"].ToString() + "</LPRIP><LPRPort>" + dt.Rows[i]["LPRPort"].ToString() +
                                    "</LPRPort><LocalName>" + dt.Rows[i]["LocalName"].ToString() +
                                    "</LocalName><Connected>" + dt.Rows[i]["Connected"].ToString() +
                                    "</Connected><DZPanelIP>" + strIP +
                                    "</DZPanelIP><DZPanelPort>" + strport +
                                    "</DZPanelPort><DZGateState>" + strstate +
                                    "</DZGateState><DZSensorState>" + strsensorstate +
                                    "</DZSensorState><DZPanelLock>" + DZPanelLock +
                                    "</DZPanelLock><DZPanelOnline>" + DZPanelOnline +
                                    "</DZPanelOnline></Item>";
                            }
                            catch (Exception ex)
                            {
                                // Logs the error with the requested GateID.
                                ErrorLog.Write("GetControllers,出现异常:" + ex.Message + "，入参：GateID " + GateID.ToString());
                            }
                        }
                        if (XmlData.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // Clients find this response under a GetControllers element.
            XmlResult = @"<Integration><GetControllers><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetControllers></Integration>";
            ErrorLog.Write("GetControllers,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 判断是否使用卡
        /// <summary>
        /// 判断是否使用卡
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string IsUsedCard(string AppKey, string TimeStamp, string CardNo, string ValidCode)
        {
            // Logs the caller and the card number before validation.
            ErrorLog.Write("IsUsedCard,判断卡是否正常使用，入参，AppKey：" + AppKey + "，卡号：" + CardNo);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The card status is looked up by card number with no rights filtering.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCardStatus(CardNo);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first row counts. The card is usable when IsDelete, IsLose and
                    // IsStop all parse as False; bool.Parse accepts only True or False text, so a
                    // value such as 1 or an empty cell throws out of the method.
                    if (!bool.Parse(dt.Rows[0]["IsDelete"].ToString()) && !bool.Parse(dt.Rows[0]["IsLose"].ToString()) && !bool.Parse(dt.Rows[0]["IsStop"].ToString()))
                    {
                        // For a usable card, the holder's PersonnelID is returned.
                        XmlData = "<Item><PersonnelID>" + dt.Rows[0]["PersonnelID"].ToString() + "</PersonnelID></Item>";
                    }
                    else
                    {
                        // A deleted, lost or stopped card yields PersonnelID 0 while ErrCode stays
                        // 0, so callers tell usable cards apart by the ID.
                        XmlData = "<Item><PersonnelID>0</PersonnelID></Item>";
                    }
                    ErrCode = "0";
                    ErrMessage = "成功";
                }
                else
                {
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                    // An unknown card also yields PersonnelID 0, but with ErrCode -1.
                    XmlData = "<Item><PersonnelID>0</PersonnelID></Item>";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><IsUsedCard><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></IsUsedCard></Integration>";
            ErrorLog.Write("IsUsedCard,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion


        #region 系统维护

        #region 操作部门(增删改)
        /// <summary>
        /// 操作部门(增删改)
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">操作类型，1-新增、2-修改、3-删除</param>
        /// <param name="DeptID">部门序号,新增时为0</param>
        /// <param name="DeptName">部门名称,修改及新增时必输</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string DeptOperations(string AppKey, string TimeStamp, int Type, int DeptID, string DeptName, string ValidCode)
        {
            // Logs the operation type together with the department ID and name.
            ErrorLog.Write("DeptOperations,操作部门(增删改)，入参，AppKey：" + AppKey + "，操作类型：" + Type + "，部门序号：" + DeptID + "，部门名称：" + DeptName);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Modify and delete need a real DeptID; Type 3 with DeptID 0 is refused with -9, a
                // code the result mapping below also uses for a duplicate name.
                if ((Type == 2 || Type == 3) && DeptID == 0)
                {
                    ErrCode = "-9";
                    ErrMessage = "提示：不能修改或删除序号为0的数据";
                }
                else
                {
                    DataTable deptRights = null;
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        // Department rights again come from table 0.
                        TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (_tl != null && _tl.Count > 0)
                        {
                            deptRights = _tl.TableArray[0];
                        }
                        // For a positive DeptID the department must be among those rights; an
                        // insert with DeptID 0 skips this check.
                        if (DeptID > 0)
                        {
                            DataRow[] drsDept = deptRights.Select("DeptID=" + DeptID);
                            if (drsDept.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该部门信息";
                            }
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // Types outside 1 to 3 end with -4 without touching the database.
                    if (Type >= 1 && Type <= 3)
                    {
                        // Type, DeptID and DeptName go to the business layer, which reports its
                        // outcome in an rtn column.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.DeptOperations(Type, DeptID, DeptName);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn from the first row is translated into this service's codes: 0
                            // stays 0, -1 becomes -5, -2 becomes -6, -4 becomes -8, -5 becomes -9,
                            // and anything else becomes -7.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    // On success DeptID is replaced by the returned value, so the
                                    // Body of an insert reports the new ID.
                                    DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                    string strWriteLogString = string.Empty;
                                    switch (Type)
                                    {
                                        case 1:
                                            strWriteLogString = "新增部门";
                                            break;
                                        case 2:
                                            strWriteLogString = "修改部门,ID:" + DeptID;
                                            break;
                                        case 3:
                                            strWriteLogString = "删除部门,ID:" + DeptID;
                                            break;
                                    }
                                    // Each successful change is written to the operator log with
                                    // the AppKey, a description chosen by Type, and the host name
                                    // of the machine running the service.
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：没有该部门信息";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMessage = "提示：没有该操作类型";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMessage = "提示：该部门有子部门不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMessage = "提示：该部门名称已存在";
                                    break;
                                default:
                                    ErrCode = "-7";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMessage = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-4";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // Body holds DeptID: the new or confirmed ID on success, otherwise the value the
            // caller sent.
            XmlResult = @"<Integration><DeptOperations><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body><DeptID>" + DeptID + "</DeptID></Body></DeptOperations></Integration>";
            ErrorLog.Write("DeptOperations,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion
        #region 人员信息操作(增改)
        /// <summary>
        /// 人员信息操作(增改)
        /// </summary>
        /// <param name="Type">操作类型，1-新增、2-修改</param>
        /// <param name="PersonnelID">人员序号,新增PersonnelID=0，修改为＞0的编号</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="GroupID">组序号</param>
        /// <param name="LastName">姓</param>
        /// <param name="FirstName">名</param>
        /// <param name="PersonnelCode">人员编号</param>
        /// <param name="Gender">性别</param>
        /// <param name="IDCard">身份证</param>
        /// <param name="Birthday">生日</param>
        /// <param name="Marriage">是否结婚</param>
        /// <param name="NativePlace">原籍</param>
        /// <param name="Nation">国别</param>
        /// <param name="AccessionDate">入职时间</param>
        /// <param name="DimissionDate">离职时间</param>
        /// <param name="Duty">职务</param>
        /// <param name="Diploma">学历</param>
        /// <param name="School">毕业院校</param>
        /// <param name="Speciality">专业</param>
        /// <param name="Address">地址</param>
        /// <param name="Phone">电话</param>
        /// <param name="Email">Email</param>
        /// <param name="Remark">备注</param>
        /// <param name="HasPhoto">是否有照片</param>
        /// <param name="Photo">图片</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string PersonOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, int DeptID, int GroupID, string LastName, string FirstName, string PersonnelCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace, string Nation, string AccessionDate, string DimissionDate, string Duty, string Diploma, string School, string Speciality,
            string Address, string Phone, string Email, string Remark, bool HasPhoto, byte[] Photo, string ValidCode)
        {
            // Every field is logged except the photo bytes, which appear only through HasPhoto.
            ErrorLog.Write("PersonOperations,人员信息操作(增改)，入参，AppKey：" + AppKey + "，操作类型：" + Type + "，人员序号：" + PersonnelID + "，部门序号：" + DeptID + "，组序号：" + GroupID + "，姓：" + LastName
 + "，名：" + FirstName + "，人员编号：" + PersonnelCode + "，性别：" + Gender + "，身份证：" + IDCard + "，生日：" + Birthday + "，是否结婚：" + Marriage + "，原籍：" + NativePlace + "，国别：" + Nation + "，入职时间：" + AccessionDate + "，离职时间：" + DimissionDate + "，职务：" + Duty + "，学历：" + Diploma + "，毕业院校：" + School + "，专业：" + Speciality + "，地址：" + Address + "，电话：" + Phone + "，Email：" + Email + "，备注：" + Remark + "，是否有照片：" + HasPhoto);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            // strPersonnelID carries the ID returned by the business layer into the Head.
            string strPersonnelID = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // Two tables are required, but the check below uses table 0, the department
                    // rights, against the target DeptID.
                    if (_tl != null && _tl.Count > 1)
                    {
                        secRights = _tl.TableArray[0];
                        // For both insert and update, the person's DeptID must be a department the
                        // operator may manage; moving someone into department 8 needs 8 in the
                        // rights.
                        DataRow[] drsDept = secRights.Select("DeptID=" + DeptID);
                        if (drsDept.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作部门序号为" + DeptID + "的人员信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Only 1 (insert) and 2 (update) are accepted; anything else ends with -3, the
                    // same code as a rights failure.
                    if (Type >= 1 && Type <= 2)
                    {
                        // Each date string is parsed separately. Text that DateTime.Parse rejects,
                        // such as an empty string, is replaced by the fixed fallback date in the
                        // catch, and the call does not fail.
                        DateTime dtBirthday = DateTime.MinValue;
                        try
                        {
                            dtBirthday = DateTime.Parse(Birthday);
                        }
                        catch
                        {
                            dtBirthday = DateTime.Parse("1753-01-01");
                        }
                        DateTime dtAccessionDate = DateTime.MinValue;
                        try
                        {
                            dtAccessionDate = DateTime.Parse(AccessionDate);
                        }
                        catch
                        {
                            dtAccessionDate = DateTime.Parse("1753-01-01");
                        }
                        DateTime dtDimissionDate = DateTime.MinValue;
                        try
                        {
                            dtDimissionDate = DateTime.Parse(DimissionDate);
                        }
                        catch
                        {
                            dtDimissionDate = DateTime.Parse("1753-01-01");
                        }
                        // The parsed dates go to the business layer together with every other
                        // field and the raw photo bytes.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.PersonOperations(Type, PersonnelID, DeptID, GroupID, LastName, FirstName, PersonnelCode, Gender, IDCard, dtBirthday, Marriage, NativePlace, Nation, dtAccessionDate, dtDimissionDate, Duty, Diploma, School, Speciality,
             Address, Phone, Email, Remark, 0, HasPhoto, Photo);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            // The PersonnelID column is read whatever rtn says, so the Head
                            // carries it on failures as well.
                            strPersonnelID = dt.Rows[0]["PersonnelID"].ToString();
                            // rtn mapping: 0 stays 0, -1 becomes -4, -2 becomes -5, -3 stays -3,
                            // and anything else becomes -6.
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    string strWriteLogString = string.Empty;
                                    // An update is logged by the returned ID, and an insert by the
                                    // name, written first name then last name.
                                    if (Type != 1)
                                    {
                                        strWriteLogString = "修改人员,人员ID:" + strPersonnelID;
                                    }
                                    else
                                    {
                                        strWriteLogString = "新增人员,姓名:" + FirstName + LastName;
                                    }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-4";
                                    ErrMessage = "提示：该人员序号已存在";
                                    break;
                                case "-2":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：不存该人员信息";
                                    break;
                                case "-3":
                                    ErrCode = "-3";
                                    ErrMessage = "提示：操作类型参数不正确";
                                    break;
                                default:
                                    ErrCode = "-6";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMessage = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The returned PersonnelID sits in the Head, and this response has no Body element.
            XmlResult = @"<Integration><PersonOperations><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg><PersonnelID>" + strPersonnelID + "</PersonnelID></Head></PersonOperations></Integration>";
            ErrorLog.Write("PersonOperations,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion
        #region 删除人员信息
        /// <summary>
        /// 删除人员信息
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string DeletePersonInfo(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // Logs the caller and the person to delete.
            ErrorLog.Write("DeletePersonInfo,删除人员信息，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // PersonnelID 0 is refused with -4 before any rights lookup.
                if (PersonnelID == 0)
                {
                    ErrCode = "-4";
                    ErrMessage = "提示：人员序号不能为0";
                }
                else
                {
                    DataTable secRights = null;
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (_tl != null && _tl.Count > 1)
                        {
                            // The person must be in table 1, the operator's personnel rights.
                            secRights = _tl.TableArray[1];
                            DataRow[] drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                            if (drsSec.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该人员信息";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作该人员信息";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    DataTable dtroup;
                    dtroup = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                    // The deletion runs only when the checks above left ErrCode at 0.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.DeletePersonInfo(PersonnelID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {

                        // rtn mapping: 0 stays 0, -1 becomes -3, and anything else becomes -1. So
                        // -3 can mean either a missing right or an unknown person, told apart only
                        // by the message.
                        string rtn = dt.Rows[0]["rtn"].ToString();
                        switch (rtn)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMessage = "成功";
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "删除人员,人员ID:" + PersonnelID, 0, 0, 0, Dns.GetHostName());
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMessage = "提示：没有该人员信息";
                                break;
                            default:
                                ErrCode = "-1";
                                ErrMessage = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：数据操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The response has a Head only.
            XmlResult = @"<Integration><DeletePersonInfo><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></DeletePersonInfo></Integration>";
            ErrorLog.Write("DeletePersonInfo,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion
        #region 人员卡发卡、修改操作
        /// <summary>
        /// 人员卡发卡、修改操作
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">操作类型，1-发卡、2-修改</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Foregift">开卡押金</param>
        /// <param name="Charge">收费金额</param>
        /// <param name="Cardtype">卡类型</param>
        /// <param name="ExpiryDate">人员卡有效期</param>
        /// <param name="AreaID">区域ID</param>
        /// <param name="Seat">车位编号</param>
        /// <param name="CarTypeID">车型ID</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="CarColor">车颜色</param>
        /// <param name="HasCarPhoto">是否有图片</param>
        /// <param name="CarPhoto">车辆图片</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string EditPersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string CardNo, decimal Foregift, decimal Charge, int Cardtype, DateTime ExpiryDate, int AreaID, string Seat, int CarTypeID, string CarNum, string CarColor, bool HasCarPhoto, byte[] CarPhoto, string ValidCode)
        {
            // Logs the card, charge and car fields; the car photo bytes appear only through
            // HasCarPhoto.
            ErrorLog.Write("EditPersonnelCardOperations,人员卡发卡、修改操作，入参，AppKey：" + AppKey + "，操作类型：" + Type + "，人员序号：" + PersonnelID + "，卡号：" + CardNo + ",押金:" + Foregift + ",收费：" + Charge + ",卡类型：" + Cardtype + ",有效期：" + ExpiryDate + "，区域序号：" + AreaID + ",车位编号：" + Seat + ",车类型：" + CarTypeID + ",车牌号：" + CarNum + ",车颜色：" + CarColor + "是否有图片:" + HasCarPhoto);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            long cardno = 0;
            string XmlResult;
            try
            {
                // CardNo must parse as an unsigned 64-bit number; text such as "12A" or a negative
                // number sets -1 here.
                cardno = (long)ulong.Parse(CardNo);
            }
            catch (Exception)
            {
                ErrCode = "-1";
                ErrMessage = "提示：卡号超出范围(ulong)或者类型错误";
            }
            // Validation still runs after a failed card-number parse. Later steps need ErrCode
            // "0", so the call then ends with -1 unless validation fails (-2) or the rights check
            // overwrites it with -3.
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        secRights = _tl.TableArray[1];
                        // The card holder must be one of the operator's personnel.
                        DataRow[] drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作该人员卡信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Only 1 (issue) and 2 (modify) are accepted; anything else gives -4.
                    if (Type >= 1 && Type <= 2)
                    {
                        DataTable dtroup = null;
                        if (Type == 2)
                        {
                            dtroup = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // The business call receives CardNo parsed again as a signed long,
                        // together with the charges, expiry, area, seat, car details, the optional
                        // car photo and the caller's AppKey.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.EditPersonnelCardOperations_PRWS(AppKey, Type, PersonnelID, long.Parse(CardNo), Foregift, Charge, Cardtype, ExpiryDate, AreaID, Seat, CarTypeID, CarNum, CarColor, HasCarPhoto, CarPhoto, "");
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn mapping: 0 stays 0, -1 becomes -5, -2 becomes -6, -3 becomes -8,
                            // -5 becomes -9, and anything else becomes -7.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    string strWriteLogString = string.Empty;
                                    if (Type != 1)
                                    {
                                        strWriteLogString = "修改人员卡,人员ID:" + PersonnelID + ",卡号:" + CardNo;
                                    }
                                    else
                                    {
                                        strWriteLogString = "发卡,人员ID:" + PersonnelID + ",卡号:" + CardNo;
                                    }
                                    // The log entry names the person and the card for both issue
                                    // and modify.
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：没有该人员信息";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMessage = "提示：该卡号已发给其他人员";
                                    break;
                                case "-3":
                                    ErrCode = "-8";
                                    ErrMessage = "提示：该人员已分配其他卡号";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMessage = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-7";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-7";
                            ErrMessage = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-4";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The response has a Head only.
            XmlResult = @"<Integration><EditPersonnelCardOperations><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></EditPersonnelCardOperations></Integration>";
            ErrorLog.Write("EditPersonnelCardOperations,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 人员卡删除等操作
        /// <summary>
        /// 人员卡删除等操作
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">操作类型，3-删除、4-挂失、5-解挂、6-激活、7-停用</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string PersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string ValidCode)
        {
            // Logs the operation type and the person.
            ErrorLog.Write("PersonnelCardOperations,人员卡删除等操作，入参，AppKey：" + AppKey + ",Type:" + Type + "，人员序号：" + PersonnelID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        // Personnel rights come from table 1.
                        secRights = _tl.TableArray[1];
                        // The person whose card is changed must be one of the operator's
                        // personnel.
                        DataRow[] drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作序号为" + PersonnelID + "的人员信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Types 3 to 7 are accepted; anything else gives -3.
                    if (Type >= 3 && Type <= 7)
                    {
                        DataTable dtroup = null;
                        if (Type >= 3 && Type <= 7)
                        {
                            dtroup = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // The business layer receives only Type and PersonnelID, so the card is
                        // identified through its holder.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.PersonnelCardOperations(Type, PersonnelID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn mapping: 0 stays 0, -1 becomes -4, -2 becomes -5, and anything
                            // else becomes -6.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    string strWriteLogString = string.Empty;
                                    // The log text is chosen by Type and then followed by the
                                    // person's ID.
                                    if (Type == 3)
                                    {
                                        strWriteLogString = "删除人员卡";
                                    }
                                    else if (Type == 4)
                                    {
                                        strWriteLogString = "挂失人员卡";
                                    }
                                    else if (Type == 5)
                                    {
                                        strWriteLogString = "解挂人员卡";
                                    }
                                    else if (Type == 6)
                                    {
                                        strWriteLogString = "激活人员卡";
                                    }
                                    else if (Type == 7)
                                    {
                                        strWriteLogString = "停用人员卡";
                                    }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString + ",人员ID:" + PersonnelID, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-4";
                                    ErrMessage = "提示：没有该人员卡信息";
                                    break;
                                case "-2":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-6";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMessage = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><PersonnelCardOperations><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></PersonnelCardOperations></Integration>";
            ErrorLog.Write("PersonnelCardOperations,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 复制人员权限给其他人员
        /// <summary>
        /// 复制人员权限给其他人员
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="SourcePersonnelID">被复制者的人员序号</param>
        /// <param name="DestPersonnelID">复制者的人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATG(string AppKey, string TimeStamp, int SourcePersonnelID, int DestPersonnelID, string ValidCode)
        {
            // Logs the source and destination persons.
            ErrorLog.Write("PastePersonATG,复制人员权限给其他人员，入参，AppKey：" + AppKey + "，源人员序号：" + SourcePersonnelID + "，目标人员序号：" + DestPersonnelID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        // Both persons are checked against table 1, the personnel rights.
                        secRights = _tl.TableArray[1];
                        // The source person must be one of the operator's personnel.
                        DataRow[] drsSec = secRights.Select("PersonnelID=" + SourcePersonnelID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作人员序号为" + SourcePersonnelID + "的信息";
                        }
                        // The destination must be too. This second check runs whatever the first
                        // found, so when both fail the message names the destination.
                        drsSec = secRights.Select("PersonnelID=" + DestPersonnelID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作人员序号为" + DestPersonnelID + "的信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The business layer copies the source person's rights to the destination.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.PastePersonATG(SourcePersonnelID, DestPersonnelID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {
                        // rtn mapping: 0 stays 0, -1 becomes -3, -2 becomes -4, -3 becomes -5, and
                        // anything else becomes -6.
                        string rtn = dt.Rows[0]["rtn"].ToString();
                        switch (rtn)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMessage = "成功";
                                // The log entry records both person IDs.
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "复制人员权限,从" + SourcePersonnelID + "到" + DestPersonnelID, 0, 0, 0, Dns.GetHostName());
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMessage = "提示：复制源人员序号不存在";
                                break;
                            case "-2":
                                ErrCode = "-4";
                                ErrMessage = "提示：目标人员序号不存在";
                                break;
                            case "-3":
                                ErrCode = "-5";
                                ErrMessage = "提示：复制源人员序号没有权限信息";
                                break;
                            default:
                                ErrCode = "-6";
                                ErrMessage = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-6";
                        ErrMessage = "提示：操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><PastePersonATG><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></PastePersonATG></Integration>";
            ErrorLog.Write("PastePersonATG,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 复制部门权限给个人
        /// <summary>
        /// 复制部门权限给个人
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATGFromDept(string AppKey, string TimeStamp, int DeptID, int PersonnelID, string ValidCode)
        {
            // Logs the source department and the target person.
            ErrorLog.Write("PastePersonATGFromDept,复制部门权限给个人，入参，AppKey：" + AppKey + "，部门序号：" + DeptID + "，人员序号：" + PersonnelID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dept = null;
                DataTable secRights = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        // dept takes the department rights from table 0, and secRights the
                        // personnel rights from table 1.
                        dept = _tl.TableArray[0];
                        secRights = _tl.TableArray[1];
                        // The source department must be one of the operator's departments.
                        DataRow[] drsSec = dept.Select("DeptID=" + DeptID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作部门序号为" + DeptID + "的信息";
                        }
                        // The target person must be in the personnel rights; when both checks
                        // fail, the personnel message wins.
                        drsSec = secRights.Select("PersonnelID=" + PersonnelID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作人员序号为" + PersonnelID + "的信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The business layer copies the department's rights to the person.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.PastePersonATGFromDept(DeptID, PersonnelID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {
                        // rtn mapping: 0 stays 0, -1 becomes -3, -2 becomes -4, -3 becomes -5, and
                        // anything else becomes -6.
                        string rtn = dt.Rows[0]["rtn"].ToString();
                        switch (rtn)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMessage = "成功";
                                // The log entry records the department and the person.
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "复制部门权限给个人,从部门" + DeptID + "到人员" + PersonnelID, 0, 0, 0, Dns.GetHostName());
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMessage = "提示：复制源部门序号不存在";
                                break;
                            case "-2":
                                ErrCode = "-4";
                                ErrMessage = "提示：目标人员序号不存在";
                                break;
                            case "-3":
                                ErrCode = "-5";
                                ErrMessage = "提示：复制源部门没有权限信息";
                                break;
                            default:
                                ErrCode = "-6";
                                ErrMessage = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><PastePersonATGFromDept><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></PastePersonATGFromDept></Integration>";
            ErrorLog.Write("PastePersonATGFromDept,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 应用部门权限
        /// <summary>
        /// 应用部门权限
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="IncludeSubDept">是否包括子部门</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string ApplyDeptATG(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // Logs the department and the sub-department flag.
            ErrorLog.Write("ApplyDeptATG,应用部门权限，入参，AppKey：" + AppKey + "，部门序号：" + DeptID + "，是否包括子部门：" + IncludeSubDept);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;

            // DeptID 0 is refused with -1 before ValidateParkMD5 runs, so such a call is answered
            // -1 even when its ValidCode is wrong.
            if (DeptID == 0)
            {
                ErrCode = "-1";
                ErrMessage = "提示：部门序号不能小于等于零";
            }
            else
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    DataTable deptRights = null;
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        // Department rights come from table 0.
                        TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (_tl != null && _tl.Count > 0)
                        {
                            deptRights = _tl.TableArray[0];
                        }
                        // The department must be among the operator's departments.
                        DataRow[] drsSec = deptRights.Select("DeptID=" + DeptID);
                        if (drsSec.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作该部门信息";
                        }
                    }
                    if (ErrCode == "0")
                    {
                        // IncludeSubDept is forwarded, while the rights check covered only the
                        // given department.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.ApplyDeptATG(DeptID, IncludeSubDept);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn mapping: 0 stays 0, -1 becomes -5, -2 becomes -6, and anything
                            // else becomes -4.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    // A successful apply is logged with the department ID.
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "应用部门权限,部门" + DeptID, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：该部门序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMessage = "提示：该部门没有权限信息";
                                    break;
                                default:
                                    ErrCode = "-4";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-4";
                            ErrMessage = "提示：操作失败";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMessage = "提示：验证校验码失败";
                }
            }
            XmlResult = @"<Integration><ApplyDeptATG><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></ApplyDeptATG></Integration>";
            ErrorLog.Write("ApplyDeptATG,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 添加/删除部门门禁权限
        /// <summary>
        /// 添加/删除部门门禁权限
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">操作类型，1-新增、2-删除</param>
        /// <param name="DeptID">部门序号</param>
        /// <param name="SecurityGroupID">权限组序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string OperateDeptSecurityGroupID(string AppKey, string TimeStamp, int Type, int DeptID, int SecurityGroupID, string ValidCode)
        {
            // Logs the operation type, department and security group.
            ErrorLog.Write("OperateDeptSecurityGroupID,添加/删除部门门禁权限，入参，AppKey：" + AppKey + "，操作类型：" + Type + "，部门序号：" + DeptID + "，权限组序号：" + SecurityGroupID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                DataTable deptRights = null;
                // drsDept is reused for both the department and the security-group check.
                DataRow[] drsDept = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 0)
                    {
                        deptRights = _tl.TableArray[0];
                        // A non-zero DeptID must be among the operator's departments.
                        if (DeptID != 0)
                        {
                            drsDept = deptRights.Select("DeptID=" + DeptID);
                            if (drsDept.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该人员信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                    // Security-group rights are fetched separately and matched on SecurityGroupID.
                    secRights = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    // A non-zero SecurityGroupID must be one of the operator's groups. Either
                    // failure leaves -3, and the group message wins when both fail.
                    if (SecurityGroupID != 0)
                    {
                        drsDept = secRights.Select("SecurityGroupID=" + SecurityGroupID);
                        if (drsDept.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作该权限组";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // Only 1 (add) and 2 (remove) are accepted; anything else gives -3.
                    if (Type >= 1 && Type <= 2)
                    {
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.OperateDeptSecurityGroupID(Type, DeptID, SecurityGroupID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn mapping: 0 stays 0, -1 becomes -5, -2 becomes -6, -3 becomes -7,
                            // -4 becomes -8, -5 becomes -9, and anything else becomes -1.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    string strWriteLogString = string.Empty;
                                    // The log text depends on Type and names both the department
                                    // and the group.
                                    if (Type == 1)
                                    {
                                        strWriteLogString = "新增部门权限,部门" + DeptID + ",权限:" + SecurityGroupID;
                                    }
                                    else if (Type == 2)
                                    {
                                        strWriteLogString = "删除部门权限,部门" + DeptID + ",权限:" + SecurityGroupID;
                                    }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：该部门序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMessage = "提示：该权限组序号不存在";
                                    break;
                                case "-3":
                                    ErrCode = "-7";
                                    ErrMessage = "提示：该部门已有该权限组数据，不需再添加";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMessage = "提示：该部门没有该权限组数据，不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMessage = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-1";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-4";
                            ErrMessage = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><OperateDeptSecurityGroupID><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></OperateDeptSecurityGroupID></Integration>";
            ErrorLog.Write("OperateDeptSecurityGroupID,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 添加/删除人员门禁权限
        /// <summary>
        /// 添加/删除人员门禁权限
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">操作类型，1-新增、2-删除</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="SecurityGroupID">权限组序号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string OperatePersonSecurityGroupID(string AppKey, string TimeStamp, int Type, int PersonnelID, int SecurityGroupID, string ValidCode)
        {
            // Logs the operation type, person and security group.
            ErrorLog.Write("OperatePersonSecurityGroupID,添加/删除人员门禁权限,入参：操作类型" + Type + ",人员序号" + PersonnelID + ",权限组序号" + SecurityGroupID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                DataTable deptRights = null;
                DataRow[] drsDept = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 0)
                    {
                        // deptRights here holds table 1, the personnel rights, and is matched on
                        // PersonnelID.
                        deptRights = _tl.TableArray[1];
                        // A non-zero PersonnelID must be one of the operator's personnel.
                        if (PersonnelID != 0)
                        {
                            drsDept = deptRights.Select("PersonnelID=" + PersonnelID);
                            if (drsDept.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMessage = "提示：没有权限操作该人员信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员信息";
                    }
                    // Security-group rights are fetched separately.
                    secRights = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    // A non-zero SecurityGroupID must be one of the operator's groups; when both
                    // checks fail, the group message wins.
                    if (SecurityGroupID != 0)
                    {
                        drsDept = secRights.Select("SecurityGroupID=" + SecurityGroupID);
                        if (drsDept.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：没有权限操作该权限组";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // Only 1 (add) and 2 (remove) are accepted.
                    if (Type >= 1 && Type <= 2)
                    {
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.OperatePersonSecurityGroupID(Type, PersonnelID, SecurityGroupID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn mapping: 0 stays 0, -1 becomes -5, -2 becomes -6, -3 becomes -7,
                            // -4 becomes -8, -5 becomes -9, and anything else becomes -1.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "成功";
                                    string strWriteLogString = string.Empty;
                                    if (Type == 1)
                                    {
                                        strWriteLogString = "新增人员权限,人员" + PersonnelID + ",权限:" + SecurityGroupID;
                                    }
                                    else if (Type == 2)
                                    {
                                        strWriteLogString = "删除人员权限,人员" + PersonnelID + ",权限:" + SecurityGroupID;
                                    }
                                    // The log text names the person and the group.
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, strWriteLogString, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMessage = "提示：该人员序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMessage = "提示：该权限组序号不存在";
                                    break;
                                case "-3":
                                    ErrCode = "-7";
                                    ErrMessage = "提示：该人员已有该权限组数据，不需再添加";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMessage = "提示：该人员没有该权限组数据，不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMessage = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-1";
                                    ErrMessage = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><OperatePersonSecurityGroupID><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></OperatePersonSecurityGroupID></Integration>";
            ErrorLog.Write("OperatePersonSecurityGroupID,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion

        #region 停车场
        #region 车辆进出场
        /// <summary>
        /// 车辆进场记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">开始时间，为空时，取全部时间段</param>
        /// <param name="EndTime">结束时间，为空时，取全部时间段</param>
        /// <param name="PersonnelID">人员ID，为0时取全部</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="CardType">车型，-1为全部,0为临时卡，1为月卡，2为年卡，3为储值卡，4为免费卡，5为固定卡,6为白名单车,7为黑名单车</param>
        /// <param name="GateID">GateID</param>
        /// <param name="PageIdx">页码</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitInHisRecord(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnelID, string CarNum, int CardType, int GateID, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the filters and the paging values.
            ErrorLog.Write("GetTransitInHisRecord,车辆进场记录，入参，AppKey：" + AppKey + ",TimeStamp:" + TimeStamp + "，开始时间：" + StartTime + "，结束时间：" + EndTime
 + "，人员序号：" + PersonnelID + "，车型：" + CardType + "，GateID：" + GateID + "，页码：" + PageIdx + "，每页记录数：" + NumPerPage);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            // A StringBuilder collects the items here instead of the string concatenation used by
            // the lookup methods, so a large page does not recopy the whole text on every append.
            StringBuilder XmlData = new StringBuilder();
            string GroupName = string.Empty;
            int totalPage = 0;
            int totalRecord = 0;
            string XmlResult;
            // No rights filter is applied to passage records.
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // All filters and the paging values are forwarded; the business layer returns the
                // page's rows and the totals.
                InfoFacadePageingUnit _ifp = ServiceFactory.ParkCommQueryBLL.GetTransitInHisRecord(StartTime, EndTime, PersonnelID, CarNum, CardType, GateID, PageIdx, NumPerPage);
                if (_ifp != null && _ifp.ResultDataTable != null && _ifp.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = _ifp.ResultDataTable;
                    totalPage = _ifp.TotalPage;
                    totalRecord = _ifp.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // The entry plate, colour and car type come from the incarnum,
                                // incarcolor and incartypeid columns; the card type name, gate
                                // name and exit area are escaped.
                                XmlData.Append("<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                 + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName><CardNo>" + dt.Rows[i]["CardNo"].ToString()
                 + "</CardNo><CardType>" + StringUnit.GetXmlValue(dt.Rows[i]["CardTypeName"].ToString()) + "</CardType><CarNum>" + dt.Rows[i]["incarnum"].ToString()
                 + "</CarNum><CarColor>" + dt.Rows[i]["incarcolor"].ToString()
                 + "</CarColor><CarType>" + dt.Rows[i]["incartypeid"].ToString() + "</CarType><InTime>" + dt.Rows[i]["InTime"].ToString()
                 + "</InTime><GateName>" + StringUnit.GetXmlValue(dt.Rows[i]["GateName"].ToString()) + "</GateName><EnterArea>" + dt.Rows[i]["EnterArea"].ToString()
                 + "</EnterArea><ExitArea>" + StringUnit.GetXmlValue(dt.Rows[i]["ExitArea"].ToString()) + "</ExitArea></Item>");
                            }
                            catch (Exception ex)
                            {
                                // A failing row is logged with the filters and left out.
                                ErrorLog.Write("GetTransitInHisRecord,出现异常:" + ex.Message + "，入参：StartTime " + StartTime + ",EndTime " + EndTime + ",PersonnelID " + PersonnelID + ",CarNum " + CarNum + ",CardType " + CardType + ",GateID " + GateID);
                            }
                        }
                        if (XmlData.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
                else
                {
                    // -1 is returned when the paged result or its table is missing or empty.
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // Head adds TotalPage, CurrentPage and TotalRecord, as in the department card listing.
            XmlResult = @"<Integration><GetTransitInHisRecord><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg><TotalPage>" + totalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + totalRecord + "</TotalRecord></Head><Body>" + XmlData.ToString() + "</Body></GetTransitInHisRecord></Integration>";
            ErrorLog.Write("GetTransitInHisRecord,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取车辆进场实时记录
        /// <summary>
        /// 获取车辆进场实时记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">开始时间，为空时，取全部时间段</param>
        /// <param name="EndTime">结束时间，为空时，取全部时间段</param>
        /// <param name="PersonnelID">人员ID，为0时取全部</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="CardType">车型，-1为全部,0为临时卡，1为月卡，2为年卡，3为储值卡，4为免费卡，5为固定卡,6为白名单车,7为黑名单车</param>
        /// <param name="GateID">GateID</param>
        /// <param name="Num">數量</param>
        /// <param name="AutoID">AutoID</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitInRealRecord(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnelID, string CarNum, int CardType, int GateID, int Num, int AutoID, string ValidCode)
        {
            // Logs the filters, the row count and the starting AutoID.
            ErrorLog.Write("GetTransitInRealRecord,获取车辆进场实时记录，入参，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，开始时间：" + StartTime + "，结束时间：" + EndTime + "，人员序号：" + PersonnelID + "，车牌：" + CarNum + "，车型：" + CardType + "，GateID：" + GateID + "，數量：" + Num + "，AutoID：" + AutoID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            StringBuilder XmlData = new StringBuilder();
            string GroupName = string.Empty;
            // intAutoID starts at -1 and becomes the largest AutoID among the returned rows. It is
            // sent back in the Head, so -1 means no row had a parseable AutoID.
            int intAutoID = -1;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Num and AutoID are forwarded to the query together with the filters.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransitInRealRecord(StartTime, EndTime, PersonnelID, CarNum, CardType, GateID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string strInTime = string.Empty;
                            string strResponeTime = string.Empty;
                            try
                            {
                                // The entry time is normalised to yyyy-MM-dd HH:mm:ss, or kept as
                                // raw text when it cannot be parsed.
                                strInTime = DateTime.Parse(dt.Rows[i]["INTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                strInTime = dt.Rows[i]["INTime"].ToString();
                            }
                            try
                            {
                                // A running maximum: rows with AutoID 10, 12 and 11 leave 12. A
                                // non-numeric AutoID is skipped without affecting the row itself.
                                if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > intAutoID)
                                {
                                    intAutoID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch
                            { }
                            // Among the text columns, only the plate is escaped.
                            XmlData.Append("<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><InTime>" + strInTime + "</InTime><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                 + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString()
                 + "</PersonnelName><DeptName>" + dt.Rows[i]["DeptName"].ToString()
                 + "</DeptName><CarNum>" + StringUnit.GetXmlValue(dt.Rows[i]["inCarNum"].ToString()) + "</CarNum><CarColor>" + dt.Rows[i]["inCarColor"].ToString()
                 + "</CarColor><GateName>" + dt.Rows[i]["GateName"].ToString() + "</GateName><CardTypeName>" + dt.Rows[i]["CardTypeName"].ToString()
                 + "</CardTypeName></Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransitInRealRecord,出现异常:" + ex.Message + "，入参：StartTime " + StartTime + ",EndTime " + EndTime + ",PersonnelID " + PersonnelID + ",CarNum " + CarNum + ",CardType " + CardType + ",GateID " + GateID + ",Num " + Num + ",AutoID " + AutoID);
                        }
                    }
                    if (XmlData.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMessage = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The largest AutoID is returned in the Head next to ErrCode and ErrMsg.
            XmlResult = @"<Integration><GetTransitInRealRecord><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg><AutoID>" + intAutoID.ToString() + "</AutoID></Head><Body>" + XmlData.ToString() + "</Body></GetTransitInRealRecord></Integration>";
            ErrorLog.Write("GetTransitInRealRecord,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 车辆出场记录
        /// <summary>
        /// 车辆出场记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">开始时间，为空时，取全部时间段</param>
        /// <param name="EndTime">结束时间，为空时，取全部时间段</param>
        /// <param name="PersonnelID">人员ID，为0时取全部</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="CardType">车型，-1为全部,0为临时卡，1为月卡，2为年卡，3为储值卡，4为免费卡，5为固定卡,6为白名单车,7为黑名单车</param>
        /// <param name="GateID">GateID</param>
        /// <param name="PageIdx">页码</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitOutHisRecord(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnelID, string CarNum, int CardType, int GateID, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the filters and the paging values.
            ErrorLog.Write("GetTransitOutHisRecord,车辆出场记录，入参，AppKey：" + AppKey + ",TimeStamp:" + TimeStamp + "，开始时间：" + StartTime + "，结束时间：" + EndTime + "，人员序号：" + PersonnelID + "，车型：" + CardType + "，GateID：" + GateID + "，页码：" + PageIdx + "，每页记录数：" + NumPerPage);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            StringBuilder XmlData = new StringBuilder();
            string GroupName = string.Empty;
            int totalPage = 0;
            int totalRecord = 0;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Paging and filtering happen in the business layer, as for entry records.
                InfoFacadePageingUnit _ifp = ServiceFactory.ParkCommQueryBLL.GetTransitOutHisRecord(StartTime, EndTime, PersonnelID, CarNum, CardType, GateID, PageIdx, NumPerPage);
                if (_ifp != null && _ifp.ResultDataTable != null && _ifp.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = _ifp.ResultDataTable;
                    totalPage = _ifp.TotalPage;
                    totalRecord = _ifp.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // The exit record takes the plate from inCarNum, and the colour
                                // and car type from outCarColor and outcartypeid; the card type
                                // name and both gate names are escaped.
                                XmlData.Append("<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                 + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName><CardNo>" + dt.Rows[i]["CardNo"].ToString()
                 + "</CardNo><CardType>" + StringUnit.GetXmlValue(dt.Rows[i]["CardTypeName"].ToString()) + "</CardType><CarNum>" + dt.Rows[i]["inCarNum"].ToString()
                 + "</CarNum><CarColor>" + dt.Rows[i]["outCarColor"].ToString()
                 + "</CarColor><CarType>" + dt.Rows[i]["outcartypeid"].ToString() + "</CarType><InTime>" + dt.Rows[i]["InTime"].ToString()
                 + "</InTime><InGateName>" + StringUnit.GetXmlValue(dt.Rows[i]["InGateName"].ToString()) + "</InGateName><OutTime>" + dt.Rows[i]["OutTime"].ToString()
                 + "</OutTime><OutGateName>" + StringUnit.GetXmlValue(dt.Rows[i]["OutGateName"].ToString()) + "</OutGateName></Item>");
                            }
                            catch (Exception ex)
                            {
                                // A failing row is logged with the filters and left out.
                                ErrorLog.Write("GetTransitOutHisRecord,出现异常:" + ex.Message + "，入参：StartTime " + StartTime + ",EndTime " + EndTime + ",PersonnelID " + PersonnelID + ",CarNum " + CarNum + ",CardType " + CardType + ",GateID " + GateID);
                            }
                        }
                        if (XmlData.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // Head adds the paging totals and echoes PageIdx.
            XmlResult = @"<Integration><GetTransitOutHisRecord><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg><TotalPage>" + totalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + totalRecord + "</TotalRecord></Head><Body>" + XmlData.ToString() + "</Body></GetTransitOutHisRecord></Integration>";
            ErrorLog.Write("GetTransitOutHisRecord,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 获取车辆出场实时记录
        /// <summary>
        /// 获取车辆出场实时记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">开始时间，为空时，取全部时间段</param>
        /// <param name="EndTime">结束时间，为空时，取全部时间段</param>
        /// <param name="PersonnelID">人员ID，为0时取全部</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="CardType">车型，-1为全部,0为临时卡，1为月卡，2为年卡，3为储值卡，4为免费卡，5为固定卡,6为白名单车,7为黑名单车</param>
        /// <param name="GateID">GateID</param>
        /// <param name="Num">數量</param>
        /// <param name="AutoID">AutoID</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitOutRealRecord(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnelID, string CarNum, int CardType, int GateID, int Num, int AutoID, string ValidCode)
        {
            ErrorLog.Write("GetTransitOutRealRecord,获取车辆进场实时记录，入参，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，开始时间：" + StartTime + "，结束时间：" + EndTime + "，人员序号：" + PersonnelID + "，车牌：" + CarNum + "，CardType：" + CardType + "，GateID：" + GateID + "，數量：" + Num + "，AutoID：" + AutoID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            StringBuilder XmlData = new StringBuilder();
            string GroupName = string.Empty;
            // Tracks the largest AutoID returned, starting from -1, as for entry records.
            int intAutoID = -1;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransitOutRealRecord(StartTime, EndTime, PersonnelID, CarNum, CardType, GateID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string strInTime = string.Empty;
                            string strResponeTime = string.Empty;
                            try
                            {
                                // The entry time falls back to raw text when it cannot be parsed.
                                strInTime = DateTime.Parse(dt.Rows[i]["INTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                strInTime = dt.Rows[i]["INTime"].ToString();
                            }
                            try
                            {
                                // A running maximum of AutoID across the rows.
                                if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > intAutoID)
                                {
                                    intAutoID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch
                            { }
                            // OutTime is parsed without its own try, so an unparseable exit time
                            // throws to the outer catch and the row is dropped, whereas the entry
                            // time falls back to raw text.
                            XmlData.Append("<Item><AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID><InTime>" + strInTime + "</InTime>"
                 + "<OutTime>" + DateTime.Parse(dt.Rows[i]["OutTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</OutTime><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                 + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString()
                + "</PersonnelName><DeptName>" + dt.Rows[i]["DeptName"].ToString()
                 + "</DeptName><CarNum>" + StringUnit.GetXmlValue(dt.Rows[i]["outCarNum"].ToString()) + "</CarNum><CarColor>" + dt.Rows[i]["outCarColor"].ToString()
                 + "</CarColor><InGateName>" + dt.Rows[i]["inGateName"].ToString() + "</InGateName>"
                + "<OutGateName>" + dt.Rows[i]["OutGateName"].ToString()
                 + "</OutGateName><CardTypeName>" + dt.Rows[i]["CardTypeName"].ToString()
                  + "</CardTypeName></Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransitOutRealRecord,出现异常:" + ex.Message + "，入参：StartTime " + StartTime + ",EndTime " + EndTime + ",PersonnelID " + PersonnelID + ",CarNum " + CarNum + ",CardType " + CardType + ",GateID " + GateID + ",Num " + Num + ",AutoID " + AutoID);
                        }
                    }
                    if (XmlData.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMessage = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            // The largest AutoID goes into the Head.
            XmlResult = @"<Integration><GetTransitOutRealRecord><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg><AutoID>" + intAutoID.ToString() + "</AutoID></Head><Body>" + XmlData.ToString() + "</Body></GetTransitOutRealRecord></Integration>";
            ErrorLog.Write("GetTransitOutRealRecord,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion
        #endregion


        #region 车辆报表
        #region 获取车辆每日记录
        /// <summary>
        /// 获取车辆每日记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetTrafficDayList(string AppKey, string TimeStamp, DateTime StartDate, DateTime EndDate, string ValidCode)
        {
            // Logs the date range.
            ErrorLog.Write("GetTrafficDayList,每日车流量统计，入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartDate：" + StartDate + "，EndDate：" + EndDate);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // ErrCode is still "0" here, so this branch always runs after validation.
                if (ErrCode == "0")
                {
                    // Daily totals for the date range, with no rights filtering.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTrafficDayList(StartDate, EndDate);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each Item carries the day plus counts for card types 0 to 6, alarms
                            // and a total, first for entries and then for exits; every count is
                            // escaped.
                            XmlData = XmlData + "<Item><TrafficDate>" + dt.Rows[i]["TrafficDate"].ToString()
                + "</TrafficDate><InCardType0>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType0"].ToString()) + "</InCardType0><InCardType1>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType1"].ToString())
                + "</InCardType1><InCardType2>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType2"].ToString()) + "</InCardType2><InCardType3>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType3"].ToString())
                + "</InCardType3><InCardType4>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType4"].ToString()) + "</InCardType4><InCardType5>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType5"].ToString())
                + "</InCardType5><InCardType6>" + StringUnit.GetXmlValue(dt.Rows[i]["InCardType6"].ToString()) + "</InCardType6><InAlarm>" + StringUnit.GetXmlValue(dt.Rows[i]["InAlarm"].ToString())
                + "</InAlarm><InTotal>" + StringUnit.GetXmlValue(dt.Rows[i]["InTotal"].ToString())
                + "</InTotal><OutCardType0>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType0"].ToString()) + "</OutCardType0><OutCardType1>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType1"].ToString())
                + "</OutCardType1><OutCardType2>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType2"].ToString()) + "</OutCardType2><OutCardType3>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType3"].ToString())
                + "</OutCardType3><OutCardType4>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType4"].ToString()) + "</OutCardType4><OutCardType5>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType5"].ToString())
                + "</OutCardType5><OutCardType6>" + StringUnit.GetXmlValue(dt.Rows[i]["OutCardType6"].ToString()) + "</OutCardType6><OutAlarm>" + StringUnit.GetXmlValue(dt.Rows[i]["OutAlarm"].ToString())
                + "</OutAlarm><OutTotal>" + StringUnit.GetXmlValue(dt.Rows[i]["OutTotal"].ToString()) + "</OutTotal></Item>";
                        }
                        if (XmlData.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetTrafficDayList><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetTrafficDayList></Integration>";
            ErrorLog.Write("GetTrafficDayList,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 车辆识别记录
        /// <summary>
        /// 车辆识别记录
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="GateID">GateID</param>
        /// <param name="StartDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetVehicleIdentityRecord(string AppKey, string TimeStamp, string CarNum, int GateID, DateTime StartDate, DateTime EndDate, string ValidCode)
        {
            // Logs the plate, gate and date range.
            ErrorLog.Write("GetVehicleIdentityRecord,车辆识别记录，入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CarNum：" + CarNum + "，GateID：" + GateID + "，StartDate：" + StartDate + "，EndDate：" + EndDate);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                if (ErrCode == "0")
                {
                    // Plate-recognition records filtered by plate, gate and date range in the
                    // business layer.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransCarPlatelist(CarNum, GateID, StartDate, EndDate);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // EVTime is parsed without a guard, and there is no per-row try here,
                            // so one unparseable time throws out of the whole call.
                            XmlData = XmlData + "<Item><EVTime>" + DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</EVTime>"
                                + "<CarNum>" + StringUnit.GetXmlValue(dt.Rows[i]["CarNum"].ToString()) + "</CarNum>"
                                + "<CarColor>" + StringUnit.GetXmlValue(dt.Rows[i]["carcolor"].ToString()) + "</CarColor>"
                                + "<PlateColor>" + StringUnit.GetXmlValue(dt.Rows[i]["platecolor"].ToString()) + "</PlateColor>"
                                + "<GateName>" + StringUnit.GetXmlValue(dt.Rows[i]["GateName"].ToString()) + "</GateName>"
                                + "<GateType>" + StringUnit.GetXmlValue(dt.Rows[i]["GateType"].ToString()) + "</GateType>"
                                + "<EnterArea>" + StringUnit.GetXmlValue(dt.Rows[i]["EnterArea"].ToString()) + "</EnterArea>"
                                + "<ExitArea>" + StringUnit.GetXmlValue(dt.Rows[i]["ExitArea"].ToString()) + "</ExitArea></Item>";
                        }
                        if (XmlData.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }

            // The response uses GetTrafficDayList as its root element and log label, so clients
            // read it under that name.
            XmlResult = @"<Integration><GetTrafficDayList><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetTrafficDayList></Integration>";
            ErrorLog.Write("GetTrafficDayList,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion
        #endregion


        #region 收费管理

        #region 获取车型列表
        /// <summary>
        /// 获取车型列表
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CarTypeID">车型序号，为0时获取所有</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetCarTypes(string AppKey, string TimeStamp, int CarTypeID, string ValidCode)
        {
            // Logs the requested car type.
            ErrorLog.Write("GetCarTypes,获取车型列表，入参，AppKey：" + AppKey + "，车型序号：" + CarTypeID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                if (ErrCode == "0")
                {
                    // CarTypeID is forwarded with no rights filtering.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCarTypes(CarTypeID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each car type gives its ID, code, Chinese name and English name;
                            // only the two names are escaped.
                            XmlData = XmlData + "<Item><CarTypeID>" + dt.Rows[i]["cartypeid"].ToString() + "</CarTypeID><CarTypeCode>" + dt.Rows[i]["cartypecode"].ToString() + "</CarTypeCode><NameCHS>" + StringUnit.GetXmlValue(dt.Rows[i]["CarTypeCHSName"].ToString()) + "</NameCHS><NameENG>" + StringUnit.GetXmlValue(dt.Rows[i]["CarTypeENGName"].ToString()) + "</NameENG></Item>";
                        }
                        if (XmlData.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMessage = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMessage = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetCarTypes><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>"
             + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetCarTypes></Integration>";
            ErrorLog.Write("GetCarTypes,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 临时卡收费
        /// <summary>
        /// 临时卡收费
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ChargeType">收费类型，0-物理卡收费、1-条码收费</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="BarcodeNo">条码号</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="InTime">入场时间</param>
        /// <param name="LateOutTime">最迟出场时间</param>
        /// <param name="CarType">车型</param>
        /// <param name="Fee">收费</param>
        /// <param name="FreeType">减免原因，0-无、1-优惠、2-免费、3-欠费</param>
        /// <param name="FreeMoney">优惠金额</param>
        /// <param name="FreeMinute">多长时间段免费</param>
        /// <param name="Remark">备注</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string TempCardCharge(string AppKey, string TimeStamp, int ChargeType, string CardNo, string BarcodeNo, string CarNum, DateTime InTime, DateTime LateOutTime, int CarType, decimal Fee, int FreeType, decimal FreeMoney, int FreeMinute, string Remark, string ValidCode)
        {
            // Logs every charge field.
            ErrorLog.Write("TempCardCharge,临时卡缴费，入参，AppKey：" + AppKey + "，收费类型：" + ChargeType + "，卡号：" + CardNo + "，条码号：" + BarcodeNo
 + "，CarNum：" + CarNum + "，InTime：" + InTime + "，CarNum：" + CarNum + "，LateOutTime：" + LateOutTime
 + "，CarType：" + CarType + "，Fee：" + Fee + "，FreeType：" + FreeType + "，FreeMoney：" + FreeMoney + "，FreeMinute：" + FreeMinute + "，Remark：" + Remark);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                // A non-super user needs a TabList with at least two tables, otherwise -3 is
                // returned before any fee check.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        secRights = _tl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    DataTable dt1 = null;
                    // The expected fee is recalculated on the server. When FreeMinute is above 0,
                    // the end of the charged window moves back by that many minutes, so a
                    // 120-minute stay with FreeMinute 30 is priced as 90 minutes.
                    if (FreeMinute > 0)
                    {
                        dt1 = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime.AddMinutes(-FreeMinute), CarType);
                    }
                    else
                    {
                        dt1 = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime, CarType);
                    }
                    decimal chargeMoto;
                    // chargeMoto stays 0 when the lookup returns nothing or a first cell that is
                    // not a number.
                    chargeMoto = 0;
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        try
                        {
                            // The fee is the first column of the first row.
                            chargeMoto = decimal.Parse(dt1.Rows[0][0].ToString());
                        }
                        catch
                        {
                        }
                    }
                    // The caller's Fee must equal the server's figure as a decimal: 5.00 and 5 are
                    // equal, but 4.99 against 5.00 is refused with -7. A Fee of 0 matches whenever
                    // the lookup left chargeMoto at 0.
                    if (chargeMoto != Fee)
                    {
                        ErrCode = "-7";
                        ErrMessage = "提示：收费金额不正确";
                    }
                    else
                    {
                        // The charge is recorded with the request as sent, including the original
                        // LateOutTime and FreeMinute, plus the caller's AppKey.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.InsertTempCardChargeRecord(ChargeType, CardNo, BarcodeNo, CarNum, InTime, LateOutTime, CarType, Fee, FreeType, FreeMoney, FreeMinute, Remark,AppKey);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // ErrCode becomes whatever the first cell of the insert result holds,
                            // and the message is the success text for any such value.
                            ErrCode = dt.Rows[0][0].ToString();
                            ErrMessage ="写入成功";
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMessage = "写入失败";
                        }
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><TempCardCharge><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></TempCardCharge></Integration>";
            ErrorLog.Write("TempCardCharge,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 月租卡/充值卡缴费
        /// <summary>
        /// 月租卡/充值卡缴费
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ChargeType">收费类型，0-月租卡续租,1-新办月租卡、2-新办报装卡、3-新办一次性卡、4-报装卡登记、5-充值卡充值、6-更换月租类型、7-车辆变更</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="PersonnelName">人员姓名</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="CarTypeID">车辆类型（买月租卡有效）</param>
        /// <param name="EffectiveTime">生效时间</param>
        /// <param name="ExpireTime">失效时间</param>
        /// <param name="BuyDays">购买月数</param>
        /// <param name="Fee">收费-新办月租卡收取本金，初始化写0</param>
        /// <param name="Remark">备注</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string MonthCardCharge(string AppKey, string TimeStamp, int ChargeType, string CardNo, string PersonnelName, string CarNum, int CarTypeID, DateTime EffectiveTime, DateTime ExpireTime, int BuyDays, decimal Fee, string Remark, string ValidCode)
        {
            // Only the charge type and card number are logged among the charge details.
            ErrorLog.Write("MonthCardCharge,月租卡/充值卡缴费，入参，AppKey：" + AppKey + "，收费类型：" + ChargeType + "，卡号：" + CardNo);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            long cardno = 0;
            try
            {
                // CardNo must parse as an unsigned 64-bit number. A failure sets -1 and blocks the
                // insert; validation can still overwrite it with -2, and a missing rights table
                // with -3.
                cardno = (long)ulong.Parse(CardNo);
            }
            catch (Exception)
            {
                ErrCode = "-1";
                ErrMessage = "提示：卡号超出范围(ulong)或者类型错误";
            }

            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable secRights = null;
                // A non-super user needs at least two rights tables; no particular person is
                // checked.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    TabList _tl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (_tl != null && _tl.Count > 1)
                    {
                        secRights = _tl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMessage = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // There is no fee check here: the request goes to the business layer as given,
                    // with AppKey last.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.InsertMonthCardChargeRecord(ChargeType, CardNo, PersonnelName, CarNum, CarTypeID, EffectiveTime, ExpireTime, BuyDays, Fee, Remark, AppKey);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // ErrCode becomes the first cell of the result, with the success text as
                        // message.
                        ErrCode = dt.Rows[0][0].ToString();
                        ErrMessage="写入成功";
                    }
                    else
                    {
                        // A missing or empty result gives -4.
                        ErrCode = "-4";
                        ErrMessage = "写入失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><MonthCardCharge><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></MonthCardCharge></Integration>";
            ErrorLog.Write("MonthCardCharge,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 入场时间
        /// <summary>
        /// 入场时间
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ChargeType">收费类型，0-卡收费、1-条码收费</param>
        /// <param name="No">卡号、条码号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetInTime(string AppKey, string TimeStamp, int ChargeType, string No, string ValidCode)
        {
            // Logs the charge type and the card or barcode number.
            ErrorLog.Write("GetInTime,入场时间，入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，ChargeType：" + ChargeType + "，No：" + No);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The first cell of the first row is emitted as InTime exactly as the database
                // text, with no date formatting.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetInTime(ChargeType, No);
                XmlData = "<Item><InTime>" + dt.Rows[0][0].ToString() + "</InTime></Item>";
            }
            XmlResult = @"<Integration><GetInTime><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetInTime></Integration>";
            ErrorLog.Write("GetInTime,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 根据车牌号应收停车费

        /// <summary>
        /// 根据车牌号应收停车费
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetFee(string AppKey, string TimeStamp, string CarNum, string ValidCode)
        {
            // Logs the plate whose fee is requested.
            ErrorLog.Write("GetFee,根据车牌号应收停车费，入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CarNum：" + CarNum);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dt = null;
                // The fee is looked up by plate alone, through GetTempCardCharge_PRWS.
                dt = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge_PRWS(CarNum);
                decimal chargeMoto;
                chargeMoto = 0;
                string strStartTime = "";
                string strEndTime = "";
                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        // The first column is the fee; a value that is not a number leaves 0.
                        chargeMoto = decimal.Parse(dt.Rows[0][0].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        // starttime and endtime become InTime and OutTime in yyyy-MM-dd HH:mm:ss,
                        // or stay empty when missing or unparseable.
                        strStartTime = DateTime.Parse(dt.Rows[0]["starttime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    {
                    }
                    try
                    {
                        strEndTime = DateTime.Parse(dt.Rows[0]["endtime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                    }
                    catch
                    {
                    }
                    // The fee is printed with decimal ToString, so its scale follows the parsed
                    // text: 5.00 stays 5.00 and 5 stays 5.
                    XmlData = "<Item><Fee>" + chargeMoto.ToString() + "</Fee><InTime>" + strStartTime + "</InTime><OutTime>" + strEndTime + "</OutTime></Item>";
                }
                else
                {
                    // An empty result gives -1 with an empty Body.
                    ErrCode = "-1";
                    ErrMessage = "没有数据";
                }
            }
            XmlResult = @"<Integration><GetFee><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetFee></Integration>";
            ErrorLog.Write("GetFee,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion

        #region 远程开闸

        #region 查询车辆信息
        /// <summary>
        /// 查询车辆入场信息
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string QueryCarInfo(string AppKey, string TimeStamp, string CarNum, string ValidCode)
        {
            // Logs the caller and the plate.
            ErrorLog.Write("QueryCarInfo,入参，AppKey：" + AppKey + "，车牌号：" + CarNum);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Current admission records for the plate.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetAdmissionInfo(CarNum);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strInTime = string.Empty;
                        string strGateName = string.Empty;
                        string strInText = string.Empty;
                        string strInDo = string.Empty;
                        string strphoto = string.Empty;
                        string strId = string.Empty;
                        byte[] photo = null;
                        // Each optional column is read inside its own try, so a missing or
                        // unparseable value becomes an empty element rather than an error.
                        try
                        {
                            strInTime = DateTime.Parse(dt.Rows[i]["intime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        catch
                        {
                        }
                        try
                        {
                            strGateName = dt.Rows[i]["gatename"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            strInText = dt.Rows[i]["intext"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            strInDo = dt.Rows[i]["indo"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            // The entry photo is base64-encoded in CDATA, and left empty when the
                            // column holds no bytes.
                            photo = (byte[])dt.Rows[i]["inPhoto"];
                            strphoto = Convert.ToBase64String(photo);
                        }
                        catch
                        {
                        }
                        try
                        {
                            // inAutoID is reported as the item's AutoID.
                            strId = dt.Rows[i]["inAutoID"].ToString();
                        }
                        catch
                        {
                        }
                        // carnum, CarTypeName, PersonnelName and InAreaName are read outside those
                        // tries, and this loop has no catch of its own, so a missing one throws
                        // out of the method.
                        XmlData = XmlData + "<Item><CarNum>" + dt.Rows[i]["carnum"].ToString() + "</CarNum><CarType>" + dt.Rows[i]["CarTypeName"].ToString() + "</CarType>"
                             + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>"
                                + "<InTime>" + strInTime + "</InTime><GateName>" + strGateName + "</GateName><AreaName>" + dt.Rows[i]["InAreaName"].ToString() + "</AreaName><Text>" + strInText + "</Text>"
                                + "<Photo>" + String.Format("<![CDATA[{0}]]>", strphoto) + "</Photo><AutoID>" + strId + "</AutoID>"
                            + "</Item>";
                    }
                }
                else
                {
                    // No data is reported as -3 here, not -1.
                    ErrCode = "-3";
                    ErrMessage = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><QueryCarInfo><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></QueryCarInfo></Integration>";
            ErrorLog.Write("QueryCarInfo,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 停车场余位数
        /// <summary>
        /// 停车场余位数
        /// </summary>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string GetSeatNum(string AppKey, string TimeStamp, string ValidCode)
        {
            // Logs the caller; this method takes no filter.
            ErrorLog.Write("GetSeatNum,入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            string XmlResult;
            if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Seat counts are not rights-filtered.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetSeatNum();
                // One Item per row with total and remaining seats; an empty table gives an empty
                // Body with ErrCode 0.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    XmlData = XmlData + "<Item><SeatNum>" + dt.Rows[i]["SeatNum"].ToString() + "</SeatNum><RemainSeatNum>" + dt.Rows[i]["remainseatnum"].ToString() + "</RemainSeatNum></Item>";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMessage = "提示：验证校验码失败";
            }
            XmlResult = @"<Integration><GetSeatNum><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + XmlData + "</Body></GetSeatNum></Integration>";
            ErrorLog.Write("GetSeatNum,返回数据:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 远程开闸
        /// <summary>
        /// 远程开闸
        /// </summary>
        /// <param name="Type">开闸类型</param>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="GateID">出入口ID</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string OpenGateManual(string AppKey, string TimeStamp, int Type, int GateID, string ValidCode)
        {
            // Logs the gate command request; messages from this method are in English.
            ErrorLog.Write("OpenGateManual,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type + "，GateID：" + GateID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string GroupName = string.Empty;
            // The shared _tcpClient field gets a fresh client on each call, so GetTcpClient and
            // LoginSphinx below work on this request's own connection, which the finally block
            // closes.
            _tcpClient = new TcpClient();
            // A negative GateID sets -1, which the checks below can still overwrite with -99 or
            // -2.
            if (GateID < 0)
            {
                ErrCode = "-1";
                ErrMessage = "message：parameter error";
            }
            string XmlResult;
            // Web-service use must be allowed first, otherwise the call gets -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    if (ErrCode == "0")
                    {
                        try
                        {
                            // A failed connect is only logged by GetTcpClient; the failure
                            // surfaces in LoginSphinx.
                            GetTcpClient();
                            // The operator's password is read for the AppKey and sent in the login
                            // packet.
                            string strPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            // If the connection could not be made, LoginSphinx tries again,
                            // GetStream then throws inside it, and it returns false, which gives
                            // -3.
                            if (LoginSphinx(AppKey, strPwd))
                            {
                                ErrorLog.Write("GetTcpClient,连接开始.");

                                // The gate's LocalName becomes the packet's receiver; an unknown
                                // GateID leaves it empty, and the command is still sent.
                                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetGates(GateID);
                                string LocalName = string.Empty;
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    LocalName = dt.Rows[0]["LocalName"].ToString();
                                }
                                object[] th = null;
                                // Type is compared as text. 2, 4, 8 and 16 each pick their own
                                // sub-command value, and any other Type uses the same value as 2.
                                switch (Type.ToString())
                                {
                                    case "2":
                                        // Array layout for Combination: main command, sub-command,
                                        // eight numeric parameters with GateID first, then sender
                                        // (this host's name), receiver and message text.
                                        th = new object[] { 34359738368, 9007199254740992, GateID, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                        break;
                                    case "4":
                                        th = new object[] { 34359738368, 18014398509481984, GateID, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                        break;
                                    case "8":
                                        th = new object[] { 34359738368, 36028797018963968, GateID, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                        break;
                                    case "16":
                                        th = new object[] { 34359738368, 72057594037927936, GateID, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                        break;
                                    default:
                                        th = new object[] { 34359738368, 9007199254740992, GateID, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                        break;
                                }
                                // The command goes out on the same stream as the login packet,
                                // directly after it. No reply is read, so success means only that
                                // the write did not throw.
                                Socket.TParkCommBlock Packet = Combination(th);
                                byte[] byPacket = Socket.StructToBytes(Packet);
                                NetworkStream streamToSphinx = _tcpClient.GetStream();
                                streamToSphinx.Write(byPacket, 0, byPacket.Length);
                                ErrCode = "0";
                                ErrMessage = "success";
                            }
                            else
                            {
                                ErrCode = "-3";
                                ErrMessage = "message：login access system failure";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Connection, lookup or write errors end up here as -4, with the
                            // exception message logged.
                            ErrCode = "-4";
                            ErrMessage = "message：link access system failure";
                            ErrorLog.Write("OpenGateManual,exception：" + ex.Message);
                        }
                        finally
                        {
                            // Once the try block has run, the client is closed whatever happened
                            // inside it.
                            _tcpClient.Close();
                        }
                    }
                }
                else
                {
                    // A bad ValidCode gives -2 with an English message.
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            XmlResult = @"<Integration><OpenGateManual><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></OpenGateManual></Integration>";
            ErrorLog.Write("OpenGateManual,output:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion

        #region 预约停车

        #region 预约停车
        /// <summary>
        /// 预约停车
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="CarNum">车牌</param>
        /// <param name="BeginTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="OperateType">操作类型，1-添加预约、2-延长授权时间、3-重置预约有效开始时间点</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string PresetParking(string AppKey, string TimeStamp, int PersonnelID, string CarNum, string BeginTime, string EndTime, int OperateType, string ValidCode)
        {
            // Logs every input of the reservation request.
            ErrorLog.Write("PresetParking,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID + "，CarNnum：" + CarNum + "，BeginTime：" + BeginTime + "，EndTime：" + EndTime + "，OperateType：" + OperateType);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string XmlData = string.Empty;
            string GroupName = string.Empty;
            _tcpClient = new TcpClient();
            // A null or empty CarNum sets -1; later checks can still overwrite it with -99 or -2.
            if (String.IsNullOrEmpty(CarNum))
            {
                ErrCode = "-1";
                ErrMessage = "message：parameter error";
            }
            string XmlResult;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    if (ErrCode == "0")
                    {
                        // Only operation types 1 to 3 are accepted; anything else gives -3.
                        if (OperateType >= 1 && OperateType <= 3)
                        {
                            // BeginTime and EndTime are passed as the caller's strings without
                            // parsing, so their format is left to the business layer.
                            DataTable dt = ServiceFactory.ParkCommQueryBLL.PresetPark(PersonnelID, CarNum, OperateType, BeginTime, EndTime);
                            if (dt != null && dt.Rows.Count >= 0)
                            {
                                // Any rtn other than "0" is returned in the message after the
                                // prompt prefix, with ErrCode -1.
                                string rtn = dt.Rows[0]["rtn"].ToString();
                                switch (rtn)
                                {
                                    case "0":
                                        ErrCode = "0";
                                        ErrMessage = "成功";
                                        break;
                                    default:
                                        ErrCode = "-1";
                                        ErrMessage = "提示：" + rtn;
                                        break;
                                }
                            }
                            else
                            {
                                ErrCode = "-4";
                                ErrMessage = "提示：数据操作失败";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMessage = "提示：操作类型参数不正确";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            XmlResult = @"<Integration><PresetParking><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></PresetParking></Integration>";
            ErrorLog.Write("PresetParking,output:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion

        #region 门禁权限

        #region 门禁权限组操作
        /// <summary>
        /// 门禁权限组操作
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="OperateType">操作类型，1-新增、2-修改、3-删除</param>
        /// <param name="SecurityGroupID">门禁权限组ID</param>
        /// <param name="SecurityGroupName">门禁权限组名称</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string SetSecurityGroup(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, string SecurityGroupName, string ValidCode)
        {
            string XmlResult = "";
            // Logs the operation type, group ID and group name.
            ErrorLog.Write("SetSecurityGroup,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType + "，SecurityGroupID:" + SecurityGroupID + "，SecurityGroupName:" + SecurityGroupName);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            // Records collects the Body items, and only a successful call fills it.
            string Records = string.Empty;
            string GroupName = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // A caller with a non-empty AppKey whose group is not the super user gets -3
                    // and cannot change groups.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        ErrCode = "-3";
                        ErrMessage = "message：you don't have permission to operate Access Security Groups.";
                    }
                    if (ErrCode == "0")
                    {
                        // OperateType, the group ID and the group name are forwarded.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.SetSecurityGroup(OperateType, SecurityGroupID, SecurityGroupName);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // This result reports its outcome in an error column. Values other
                            // than 0, -1 and -2 match no case and leave ErrCode "0" with an empty
                            // message.
                            string rtn = dt.Rows[0]["error"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "message：success";
                                    // On success the group ID from the result is put into the
                                    // Body.
                                    Records = Records + "<Item><SecurityGroupID>" + dt.Rows[0]["SecurityGroupID"].ToString() + "</SecurityGroupID></Item>";
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMessage = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMessage = "message：data not exists or this security group ID is in use!";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "message：save failure";
                        }
                    }
                }
                else
                {
                    // A bad ValidCode gives -3 here, the same code as a missing right, not -2.
                    ErrCode = "-3";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            XmlResult = "<Integration><SetSecurityGroup><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head><Body>" + Records + "</Body></SetSecurityGroup></Integration>";
            ErrorLog.Write("SetSecurityGroup,output:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #region 门禁权限组子项操作
        /// <summary>
        /// 门禁权限组子项操作
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="OperateType">操作类型，1-新增、2-修改、3-删除</param>
        /// <param name="SecurityGroupID">门禁权限组ID</param>
        /// <param name="GateID">出入口ID</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <returns></returns>
        [WebMethod]
        public string SetSecurityGroupItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int GateID, string ValidCode)
        {
            string XmlResult = "";
            // Logs the operation type and the group.
            ErrorLog.Write("SetSecurityGroupItem,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType + "，SecurityGroupID:" + SecurityGroupID);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0";
            string ErrMessage = string.Empty;
            string GroupName = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateParkMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // The same super-user rule as for groups applies to group items.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) //超级管理员不过滤
                    {
                        ErrCode = "-3";
                        ErrMessage = "message：you don't have permission to operate Access Security Groups.";
                    }
                    if (ErrCode == "0")
                    {
                        // Adds, changes or removes the link between the gate and the group,
                        // according to OperateType.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.SetSecurityGroupItem(OperateType, SecurityGroupID, GateID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The outcome is read from the error column; unmatched values leave
                            // ErrCode "0" with an empty message.
                            string rtn = dt.Rows[0]["error"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMessage = "message：success";
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMessage = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMessage = "message：data not exists!";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "message：save failure";
                        }
                    }
                }
                else
                {
                    // A bad ValidCode gives -3 here as well.
                    ErrCode = "-3";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            // The response has a Head only.
            XmlResult = "<Integration><SetSecurityGroupItem><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMessage + "</ErrMsg></Head></SetSecurityGroupItem></Integration>";
            ErrorLog.Write("SetSecurityGroupItem,output:" + XmlResult);
            return XmlResult;
        }
        #endregion

        #endregion
        #region 连接系统
        /// <summary>
        /// 连接设备
        /// </summary>
        public void GetTcpClient()
        {
            // Connecting only when the client is not yet connected lets later steps in the same
            // request reuse the connection; the address and port come from BusinessConfigObject.
            if (!_tcpClient.Connected)
            {
                try
                {
                    // Park_Port is text and is parsed here; a non-numeric port throws inside the
                    // try and is logged like a failed connect.
                    _tcpClient.Connect(BusinessConfigObject.Park_IPAddress, int.Parse(BusinessConfigObject.Park_Port));
                }
                catch (Exception ex)
                {
                    // The error is not rethrown, so callers only find out when GetStream fails on
                    // the unconnected client.
                    ErrorLog.Write("GetTcpClient,tcpClient连接失败：" + ex.Message);
                }
            }
        }


        /// <summary>
        /// 登陆系统监控端
        /// </summary>
        /// <param name="LoginUserName"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        private bool LoginSphinx(string LoginUserName, string Password)
        {
            bool blnResult = false;
            try
            {
                // Calling GetTcpClient again does nothing when the client is already connected.
                GetTcpClient();
                //创建访问网络对象
                NetworkStream streamToSphinx = _tcpClient.GetStream();

                // The stamp is fixed text followed by the current local time as yyyyMMddHHmmss, 14
                // digits.
                string strstamp = "ParkLPWS Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");
                // The login text is three fixed-width fields padded with NUL characters: user name
                // to 20, stamp to 40 and password to 20, 80 characters in all. Longer values are
                // not cut, so a 25-character user name shifts the later fields by five.
                string LoginData = LoginUserName.PadRight(20, '\0') + strstamp.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // The login packet has its own main and sub-command values, zero parameters, this
                // host's name as sender, an empty receiver and the login text as message.
                object[] th = { (ulong)(0x01), (ulong)0x40000000, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", LoginData };
                Socket.TParkCommBlock Packet = Combination(th);
                byte[] byPacket = Socket.StructToBytes(Packet);
                streamToSphinx.Write(byPacket, 0, byPacket.Length);
                // true means only that the packet was written; no answer is read.
                blnResult = true;
            }
            catch (Exception ex)
            {
                // Any failure, including GetStream on an unconnected client, is logged and
                // reported as false.
                ErrorLog.Write("Login ParkLPWS,login access system exception：" + ex.Message);
            }
            return blnResult;
        }

        /// <summary>
        /// Maps a 13-element array by position onto a Socket.TParkCommBlock: index 0 main command,
        /// 1 sub-command, 2 to 9 the eight uint parameters, 10 sender, 11 receiver, 12 message.
        /// Every element is read through ToString and then parsed.
        /// </summary>
        public Socket.TParkCommBlock Combination(object[] Parameters)
        {
            Socket.TParkCommBlock Park3100 = new Socket.TParkCommBlock();
            try
            {
                // The command values are parsed as signed 64-bit numbers and then cast to ulong,
                // so their text must lie within the long range.
                Park3100.MainCommand = (ulong)long.Parse(Parameters[0].ToString());
                Park3100.SubCommand = (ulong)long.Parse(Parameters[1].ToString());
                // uint.Parse rejects negative text such as a GateID of -1, and the catch then
                // returns a partly filled block; OpenGateManual refuses negative GateIDs before
                // reaching here.
                Park3100.Parameter1 = uint.Parse(Parameters[2].ToString());
                Park3100.Parameter2 = uint.Parse(Parameters[3].ToString());
                Park3100.Parameter3 = uint.Parse(Parameters[4].ToString());
                Park3100.Parameter4 = uint.Parse(Parameters[5].ToString());
                Park3100.Parameter5 = uint.Parse(Parameters[6].ToString());
                Park3100.Parameter6 = uint.Parse(Parameters[7].ToString());
                Park3100.Parameter7 = uint.Parse(Parameters[8].ToString());
                Park3100.Parameter8 = uint.Parse(Parameters[9].ToString());
                // Each length byte holds the unpadded character count; Convert.ToByte throws above
                // 255, which also lands in the catch.
                Park3100.Senderlength = Convert.ToByte(Parameters[10].ToString().Length);
                // Sender and receiver are padded with NUL to 100 characters and the message to
                // 101, then ASCII-encoded, so characters outside ASCII become question marks;
                // longer strings are not cut.
                Park3100.Sender = System.Text.Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));
                Park3100.Receiverlength = Convert.ToByte(Parameters[11].ToString().Length);
                Park3100.Receiver = System.Text.Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0'));
                Park3100.Messageslength = Convert.ToByte(Parameters[12].ToString().Length);
                Park3100.Messages = System.Text.Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0'));
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the partly filled block is still returned for the
                // caller to send.
                ErrorLog.Write("组合Park3100结构体异常，" + ex.Message);
            }
            return Park3100;
        }

        #region 停车场
        /// <summary>
        /// 登录停车场
        /// </summary>
        /// <param name="LoginUserName"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        private bool LoginParkClient(string LoginUserName, string Password)
        {
            bool blnResult = false;
            try
            {
                // This checks Connected before calling GetTcpClient, which makes the same check
                // itself.
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }
                NetworkStream streamToSphinx = _tcpClient.GetStream();

                // Same stamp format as LoginSphinx, with different fixed text in front.
                string strstamp = "Park Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");

                string LoginData = LoginUserName.PadRight(20, '\0') + strstamp.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // Same packet layout as LoginSphinx, with a different sub-command value.
                object[] th = { (ulong)(0x01), (ulong)0x400, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", LoginData };
                Socket.TParkCommBlock Packet = Combination(th);
                byte[] byPacket = Socket.StructToBytes(Packet);
                streamToSphinx.Write(byPacket, 0, byPacket.Length);
                // As in LoginSphinx, true means only that the write succeeded.
                blnResult = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("Login Park,连接登陆停车场发卡端异常：" + ex.Message);
            }
            return blnResult;
        }

        /// <summary>
        /// 登出停车场
        /// </summary>
        /// <param name="LoginUserName"></param>
        /// <param name="Password"></param>
        private void StopLinkParkClient(string LoginUserName, string Password)
        {
            try
            {
                // Connects first if needed, so the logout packet can be written on a fresh client.
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }
                //创建访问网络对象
                NetworkStream streamToSphinx = _tcpClient.GetStream();

                string strstamp = "Park Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string LoginData = LoginUserName.PadRight(20, '\0') + strstamp.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // The sub-command differs from both logins, while the message carries the same
                // login text layout.
                object[] th = { (ulong)(0x01), (ulong)0x80000000, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", LoginData };
                Socket.TParkCommBlock Packet = Combination(th);
                byte[] byPacket = Socket.StructToBytes(Packet);
                streamToSphinx = _tcpClient.GetStream();
                streamToSphinx.Write(byPacket, 0, byPacket.Length);

                // The stream is closed after the write and the client in finally, so the
                // connection cannot be reused after this call.
                streamToSphinx.Close();
            }
            catch (Exception ex)
            {
                // Failures are logged, and the client is still closed.
                ErrorLog.Write("Stop Link Park,断开连接停车场发卡端异常：" + ex.Message);
            }
            finally
            {
                _tcpClient.Close();
            }
        }
        #endregion
        #endregion

        #region 验证清求合法性
        /// <summary>
        /// 验证清求合法性
        /// </summary>
        /// <param name="AppKey">登录系统账号</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ValidCode">校验码，备注：必输</param>
        /// <param name="GroupName">组名</param>
        /// <returns></returns>
        private bool ValidateParkMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            bool blnResult = false;
            int Result = -1;
            // A setting of exactly "1" turns on the check through
            // DataCatch.CompareClientPasswordForPark, which also supplies GroupName; only a result
            // of 1 is accepted.
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                Result = DataCatch.CompareClientPasswordForPark(AppKey, ValidCode, out GroupName);
                if (Result == 1)
                {
                    blnResult = true;
                }
            }
            else
            {
                // With any other setting, every call is accepted and GroupName becomes the
                // upper-cased super user name, so every rights filter is skipped; with
                // IsValidateMD5 "0", every caller acts as super user.
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                blnResult = true;
            }
            return blnResult;
        }
        #endregion

    }
}
