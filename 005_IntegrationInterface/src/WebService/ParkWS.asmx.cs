/*
 * Exposes an ASMX web service through which outside systems read and change the parking and
 * door-access database and push access changes out to controllers. Every web method follows one
 * pattern. It logs its inputs, sets the shared connection string from AppSettings and checks the
 * caller with ValidateMD5. It can narrow the work to the operator's department, personnel,
 * security-group or device rights, calls ServiceFactory.ParkCommQueryBLL, and then builds an
 * <Integration><Method><Head>…</Head><Body>…</Body> string by hand, which it logs and returns.
 * ErrCode in the head is "0" on success, mostly "-1" for no data, "-2" for a failed checksum and
 * "-3" for missing rights, and single methods add their own codes. Methods that change a person's
 * access call AutoDownLoadDPUParameter. It logs into a parking client over the instance's
 * _tcpClient, writes fixed binary command blocks built by Combination, and then logs out, which
 * closes the connection.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using Integration.Interface.EntityInterface;
using System.Xml;
using System.Data;
using System.Text;
using Integration.Business.Facade.Entity;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Net;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// ParkWS is the service class itself. The _tcpClient field declared below is created
    /// unconnected along with each service instance. GetTcpClient connects it only when a
    /// controller download or login needs it, and StopLinkParkClient closes it in its finally
    /// block. ASMX creates a service instance for each call, so the field's state lasts for one
    /// request.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class ParkWS : System.Web.Services.WebService
    {
        #region 接口说明
        //通讯协议
        //支持Http协议采用Post或Get请求获取到接口请求的XML数据
        //支持通过向WebService接口提交XML数据获取响应
        //请求需提供XML数据格式如下：
        //<dradarex>
        //    <head>
        //        <tradeId>{IP}</tradeId>              <!--交易编号：IP-->
        //        <appKey>{appKey}</appKey>            <!--appKey-->
        //        <timeStamp>{timeStamp}</timeStamp>   <!--时间戳-->
        //        <valiCode />                         <!--验证码：预留 当BusinessConfigObject.cs中的IsValidateMD5参数设置为1时，valiCode=(AppKey+SecretKey+TimeStamp)的MD5值-->
        //    </head>
        //    <body>
        //        <deviceId>001</deviceId>
        //        <plate>粤B12345</plate>
        //    </body>
        //</dradarex>
        //请求时必须提交的参数：
        //①：appKey
        //②：tradeId
        //③：timeStamp（YYYY-MM-DD HH:mm:ss:fff）
        //④：操作业务相关参数：详情参考相关接口描述
        #endregion
        TcpClient _tcpClient = new TcpClient();
        #region 提供的接口

        /// <summary>
        /// 获取部门列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetDepartments(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // The raw inputs are logged before anything can throw, so a request that fails later
            // (for example on a missing configuration key) still leaves its AppKey and DeptID in
            // the error log.
            ErrorLog.Write("GetDepartments,获取部门列表，入参，AppKey：" + AppKey + "，部门序号：" + DeptID.ToString());
            // Every web method first copies the ParkConnectString app setting into the static
            // BusinessConfigObject, because each ServiceFactory call below reads its connection
            // from there. If the key is missing, Trim throws a NullReferenceException, and this
            // happens after the input log line and before any response is built.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            // ErrCode starts at "0" and also serves as the "still OK" flag for the stages below.
            // Each later stage runs only while it is still "0", and whatever value it ends with is
            // written straight into the response head.
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // ValidateMD5 both authenticates the caller and returns the caller's GroupName through
            // its out parameter. When MD5 checking is switched off in configuration, GroupName
            // comes back as the super user name, so every rights filter below is skipped.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserDeptRight = null;
                // Rights are loaded only when AppKey is non-empty and the group is not the super
                // user, compared case-insensitively through ToUpper. If AppKey is blank,
                // dtLocalUserDeptRight stays null, no row can pass the filter in the loop, and a
                // non-super caller ends with -1 no data.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    // GetOperatorsDeptRight returns a TabList with several tables. Index 0 holds
                    // the operator's department rights with a DeptID column. The other methods
                    // read index 1 as personnel rights with a PersonnelID column.
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // An operator who has no department-rights rows at all is refused with -3
                    // before the department query runs, instead of getting an empty list back.
                    if (tbl != null && tbl.Count > 0 && tbl.TableArray[0].Rows.Count > 0)
                    {
                        dtLocalUserDeptRight = tbl.TableArray[0];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限获取部门数据";
                    }
                }
                // This stage runs only if the rights step did not set -3. For the super user the
                // rights step is skipped, so the query always runs.
                if (ErrCode == "0")
                {
                    // DeptID goes to the business layer unchanged. Rights are then applied row by
                    // row in memory against dtLocalUserDeptRight, not inside the query.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetDepartments(DeptID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // rows is declared once outside the loop, and it is reassigned only when
                        // the rights table has rows. For the super user it stays null, and the
                        // GroupName test alone decides whether a row is emitted.
                        DataRow[] rows = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dtLocalUserDeptRight != null && dtLocalUserDeptRight.Rows.Count > 0)
                            {
                                // DataTable.Select with the expression "DeptID=<value>" looks for
                                // the operator's right to this row's department. The value comes
                                // from the database row, so it is plain numeric text in the filter
                                // expression.
                                rows = dtLocalUserDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // A row is emitted when the caller is the super user or holds a right
                            // for that department. For example, an operator with rights to
                            // departments 2 and 5, facing query rows for 1, 2 and 5, receives only
                            // items 2 and 5.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                            {
                                // Names and remarks go through StringUnit.GetXmlValue before they
                                // are placed between tags. IDs, codes, Director and PersonNum are
                                // concatenated as they are, so their text ends up in the XML
                                // verbatim.
                                Body += "<Item>"
                                  + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                  + "<DeptCode>" + dt.Rows[i]["DeptCode"].ToString() + "</DeptCode>"
                                  + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                  + "<Director>" + dt.Rows[i]["Director"].ToString() + "</Director>"
                                  + "<ParentDeptID>" + dt.Rows[i]["ParentDeptID"].ToString() + "</ParentDeptID>"
                                  + "<ParentDeptCode>" + dt.Rows[i]["ParentDeptCode"].ToString() + "</ParentDeptCode>"
                                  + "<ParentDeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["ParentDeptName"].ToString()) + "</ParentDeptName>"
                                  + "<PersonNum>" + dt.Rows[i]["PersonNum"].ToString() + "</PersonNum>"
                                  + "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>"
                                  + "</Item>";
                            }
                        }
                        // Body can be empty even when the query returned rows, if every row failed
                        // the rights filter. That case reports -1 no data, the same as an empty
                        // query result.
                        if (Body.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        // Both a null table and a table with zero rows end here as -1 no data.
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                // A checksum failure skips every database call apart from the connection-string
                // setup, and the response carries an empty Body.
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The envelope is assembled by plain concatenation, so for -2 and -3 results it
            // contains an empty <Body></Body>. The head of this method holds only ErrCode and
            // ErrMsg.
            XML = "<Integration>"
                + "<GetDepartments>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetDepartments>"
                + "</Integration>";
            // The complete response, including every item, is written to the error log before it
            // is returned. Log size therefore grows with the size of each result.
            ErrorLog.Write("GetDepartments,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取部门门禁权限表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetDeptAccessSecurityGroups(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // Lists the security groups attached to departments. Both the department and the
            // security group of a row must be within the operator's rights.
            ErrorLog.Write("GetDeptAccessSecurityGroups,获取部门门禁权限表，入参，AppKey：" + AppKey + "，部门序号：" + DeptID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // GroupName from ValidateMD5 decides below whether the caller bypasses both rights
            // tables.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserSecurityRight = null;
                DataTable dtLocalUserDeptRight = null;
                // Rights loading is skipped for a blank AppKey or for the super user, in the same
                // way as in GetDepartments.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // Index 0 of the TabList (department rights) must exist and hold rows.
                    // Otherwise the operator is refused with -3.
                    if (tbl != null && tbl.Count > 0 && tbl.TableArray[0].Rows.Count > 0)
                    {
                        dtLocalUserDeptRight = tbl.TableArray[0];
                        // DeptID 0 asks for no particular department, so only a non-zero DeptID is
                        // checked up front. For example, DeptID 7 with no "DeptID=7" right returns
                        // -3 without running the main query.
                        if (DeptID != 0)
                        {
                            DataRow[] rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该部门权限组信息";
                            }
                        }
                        // Security-group rights come from a separate call,
                        // GetOperatorsSecurityRight. Here that call is made only when department
                        // rights were found.
                        dtLocalUserSecurityRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该部门权限组信息";
                    }
                }
                // The main query runs only when the up-front department check did not set -3.
                if (ErrCode == "0")
                {
                    // DeptID is forwarded unchanged. The result rows carry both a DeptID and a
                    // SecurityGroupID, which the loop filters on.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetDeptAccessSecurityGroups(DeptID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] rows = null;
                        DataRow[] rows2 = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The security-group match is looked up only when that rights table
                            // has rows. Otherwise rows keeps its previous value, which for a first
                            // row is null.
                            if (dtLocalUserSecurityRight != null && dtLocalUserSecurityRight.Rows.Count > 0)
                            {
                                rows = dtLocalUserSecurityRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            // The department match is computed independently into rows2, again
                            // only when the department rights table has rows.
                            if (dtLocalUserDeptRight != null && dtLocalUserDeptRight.Rows.Count > 0)
                            {
                                rows2 = dtLocalUserDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // A non-super caller needs both matches at once. For example, a row
                            // for group 4 in department 2 is dropped when the operator has group 4
                            // but not department 2, and also when the operator has department 2
                            // but not group 4.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || ((rows != null && rows.Length > 0) && (rows2 != null && rows2.Length > 0)))
                            {
                                // Each item holds DeptID, SecurityGroupID and the escaped
                                // SecurityGroupName, one <Item> per department–group pair returned
                                // by the query.
                                Body += "<Item>"
                                  + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                  + "<SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString() + "</SecurityGroupID>"
                                  + "<SecurityGroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName>"
                                  + "</Item>";
                            }
                        }
                        // Trim makes no difference here because Body only ever holds tags. An
                        // empty Body after filtering becomes -1 no data.
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The wrapper element has the same name as the method, and the head carries only the
            // code and message.
            XML = "<Integration>"
                + "<GetDeptAccessSecurityGroups>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetDeptAccessSecurityGroups>"
                + "</Integration>";
            ErrorLog.Write("GetDeptAccessSecurityGroups,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetGroups(string AppKey, string TimeStamp, int GroupID, string ValidCode)
        {
            // Returns the groups table. No operator rights are applied, so any caller that passes
            // the checksum sees every group the query returns.
            ErrorLog.Write("GetGroups,获取组列表，入参，AppKey：" + AppKey + "，组序号：" + GroupID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // GroupName is still written by ValidateMD5 but is not read in this method.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // GroupID is forwarded to GetGroups unchanged, and every row returned is emitted.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetGroups(GroupID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each item holds the group ID and the escaped group name.
                        Body += "<Item>"
                          + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                          + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                          + "</Item>";
                    }
                    // Because no row is filtered out, any non-empty table always results in
                    // success.
                    ErrCode = "0";
                    ErrMsg = "成功";
                }
                else
                {
                    // The no-data code is set only when the query returns null or zero rows.
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetGroups>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetGroups>"
                + "</Integration>";
            ErrorLog.Write("GetGroups,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取门禁权限表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroups(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Returns each security group with its member doors. Items are grouped under one
            // <Group> element per group name, and only security-group rights apply.
            ErrorLog.Write("GetAccessSecurityGroups,获取门禁权限表，入参，AppKey：" + AppKey + "，门禁权限组序号：" + SecurityGroupID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserSecurityRight = null;
                // Only security-group rights are involved here. Department and personnel rights
                // are not loaded for this method.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    // The security-rights table is fetched directly. A null or empty table refuses
                    // the operator with -3.
                    dtLocalUserSecurityRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    if (dtLocalUserSecurityRight != null && dtLocalUserSecurityRight.Rows.Count > 0)
                    {
                        // SecurityGroupID 0 asks for all groups and skips the up-front check. A
                        // non-zero ID must appear in the operator's security rights.
                        if (SecurityGroupID != 0)
                        {
                            DataRow[] rows = dtLocalUserSecurityRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作权限组信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作权限组信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The query returns one row per door (line, device, dot) in each group, so a
                    // group with three doors appears three times.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // dtCopy is a snapshot of the same rows. While dt is walked row by row,
                        // dtCopy is used to pull out all rows sharing the current group name in
                        // one Select.
                        DataTable dtCopy = dt.Copy();
                        // SecurityGroupName accumulates a "name," entry for every group already
                        // written. This lets the later rows of a group be skipped, so each group's
                        // block is emitted only once.
                        string SecurityGroupName = string.Empty;
                        DataRow[] rows = null;
                        // The loop walks every door row, but it writes output only on the first
                        // row of each group name, which passes the filter.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dtLocalUserSecurityRight != null && dtLocalUserSecurityRight.Rows.Count > 0)
                            {
                                // Each row's SecurityGroupID is matched against the operator's
                                // security rights before its group can be written.
                                rows = dtLocalUserSecurityRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                            {
                                // Rows whose group name has already been recorded are ignored,
                                // because their doors were written with the first row of that
                                // group.
                                if (!SecurityGroupName.Contains(dt.Rows[i]["SecurityGroupName"].ToString() + ","))
                                {
                                    // The name is recorded before its rows are written, so the
                                    // same group is never written twice.
                                    SecurityGroupName = SecurityGroupName + dt.Rows[i]["SecurityGroupName"].ToString() + ",";
                                    // Single quotes inside the name are doubled, which is the
                                    // escape DataTable.Select expects inside a quoted string
                                    // literal. A group name containing an apostrophe therefore
                                    // still matches its own rows.
                                    DataRow[] row = dtCopy.Select("SecurityGroupName='" + dt.Rows[i]["SecurityGroupName"].ToString().Replace("'", "''") + "'");
                                    if (row.Length > 0)
                                    {
                                        // The group's ID and raw name are written as attributes.
                                        // The ID comes from the first row seen for that name. For
                                        // example, rows (G1, door A), (G1, door B) and (G2, door
                                        // A) yield two groups, the first holding two items.
                                        Body += "<Group SecurityGroupID='" + dt.Rows[i]["SecurityGroupID"].ToString() + "' SecurityGroupName='" + dt.Rows[i]["SecurityGroupName"].ToString() + "'>";
                                        for (int j = 0; j < row.Length; j++)
                                        {
                                            Body += "<Item>";
                                            // Each item describes one door of the group: its line,
                                            // device, dot and ParkATG values.
                                            Body += "<LineID>" + row[j]["LineID"].ToString() + "</LineID>";
                                            Body += "<LineName>" + StringUnit.GetXmlValue(row[j]["LineName"].ToString()) + "</LineName>";
                                            // Device columns are renamed on output: DeviceID is
                                            // written as DpuID and, on the next line, DeviceName
                                            // as DpuName.
                                            Body += "<DpuID>" + row[j]["DeviceID"].ToString() + "</DpuID>";
                                            Body += "<DpuName>" + StringUnit.GetXmlValue(row[j]["DeviceName"].ToString()) + "</DpuName>";
                                            Body += "<DotID>" + row[j]["DotID"].ToString() + "</DotID>";
                                            Body += "<DotName>" + StringUnit.GetXmlValue(row[j]["DotName"].ToString()) + "</DotName>";
                                            // ParkATG and ParkATGName are copied as raw text
                                            // without escaping.
                                            Body += "<ParkATG>" + row[j]["ParkATG"].ToString() + "</ParkATG>";
                                            Body += "<ParkATGName>" + row[j]["ParkATGName"].ToString() + "</ParkATGName>";
                                            Body += "</Item>";
                                        }
                                        // The group element is closed after all of the group's
                                        // rows from dtCopy have been written.
                                        Body += "</Group>";
                                    }
                                }
                            }
                        }
                        // If every group failed the rights filter, Body is empty and the result is
                        // -1 no data.
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The head carries only the code and message. The Body holds <Group> elements rather
            // than flat items.
            XML = "<Integration>"
                + "<GetAccessSecurityGroups>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetAccessSecurityGroups>"
                + "</Integration>";
            ErrorLog.Write("GetAccessSecurityGroups,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取停车场区域数据
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetParkAreas(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Returns parking areas without any operator rights check.
            ErrorLog.Write("GetParkAreas,获取停车场区域数据，入参，AppKey：" + AppKey + "，区域序号：" + AreaID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // Only the checksum guards this method. GroupName is not used afterwards.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Nothing above this line changes ErrCode, so this test always passes inside the
                // validated branch.
                if (ErrCode == "0")
                {
                    // AreaID is forwarded to GetParkArea unchanged.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetParkArea(AreaID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Columns are renamed on output: AreaCHSName becomes NameCHS,
                            // AreaEngName becomes NameEng and SeatNum becomes ParkingSpace. Only
                            // the Chinese name is escaped.
                            Body += "<Item>"
                              + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                              + "<NameCHS>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</NameCHS>"
                              + "<NameEng>" + dt.Rows[i]["AreaEngName"].ToString() + "</NameEng>"
                              + "<ParkingSpace>" + dt.Rows[i]["SeatNum"].ToString() + "</ParkingSpace>"
                              + "</Item>";
                        }
                        // Every row is emitted, so a non-empty result always leads to success
                        // here.
                        if (Body.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetParkAreas>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetParkAreas>"
                + "</Integration>";
            ErrorLog.Write("GetParkAreas,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取人员信息列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonInfos(string AppKey, string TimeStamp, int PersonnalID, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // Returns full person records, optionally including sub-departments. Rights apply to
            // the person and to the department, and at least one of the two IDs must be given.
            ErrorLog.Write("GetPersonInfos,获取人员信息列表，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString() + "，部门序号：" + DeptID.ToString() + "，是否包括子部门：" + IncludeSubDept.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // Validation comes first. The ID requirement below is checked only for authenticated
            // callers.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // At least one of PersonnalID and DeptID must be positive. With both at 0 (or
                // below) the call returns -2, the same code that a checksum failure uses, without
                // touching the database.
                if ((PersonnalID <= 0) && (DeptID <= 0))
                {
                    ErrCode = "-2";
                    ErrMsg = "提示：人员序号和部门序号不能同时小于等于0";
                }
                else
                {
                    DataTable dtLocalUserPeronnalRight = null;
                    DataTable dtLocalUserDeptRight = null;
                    DataRow[] rows = null;

                    // Both rights tables are loaded for ordinary operators, and the super user
                    // skips this block.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // More than one table is required, because department rights (index 0) and
                        // personnel rights (index 1) are both used. A TabList with a single table
                        // refuses the operator with -3.
                        if (tbl != null && tbl.Count > 1)
                        {
                            //TableArray中的顺序是根据数据库的Query语句决定
                            dtLocalUserDeptRight = tbl.TableArray[0];
                            dtLocalUserPeronnalRight = tbl.TableArray[1];
                            // A positive PersonnalID must appear in the personnel rights. For
                            // example, asking for person 12 without a "PersonnelID=12" right gives
                            // -3.
                            if (PersonnalID > 0)
                            {
                                rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                                if (rows.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "提示：没有权限操作人员信息";
                                }
                            }
                            // A positive DeptID must also appear in the department rights. When
                            // both checks fail, this department message replaces the personnel
                            // one.
                            if (DeptID > 0)
                            {
                                rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                                if (rows.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "提示：没有权限操作部门信息";
                                }
                            }

                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作人员信息";
                        }
                    }
                    if (ErrCode == "0")
                    {
                        // IncludeSubDept is forwarded to the query together with both IDs, and
                        // rows are filtered afterwards.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonInfos(PersonnalID, DeptID, IncludeSubDept);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] rowsPersonal = null;
                            DataRow[] rowsDept = null;
                            // Each returned row is checked and formatted separately, and failures
                            // are confined to the row where they occur.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // The whole row is built inside its own try block. A row that
                                // throws, for instance on a non-numeric Balance, is logged and
                                // left out while the remaining rows are still returned.
                                try
                                {
                                    // The personnel match is tried only when a PersonnalID was
                                    // requested, and the department match only when a DeptID was
                                    // requested. A row passes if either one matches.
                                    if (PersonnalID != 0 && dtLocalUserPeronnalRight != null && dtLocalUserPeronnalRight.Rows.Count > 0)
                                    {
                                        rowsPersonal = dtLocalUserPeronnalRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                    }
                                    // With DeptID 5 and IncludeSubDept true, rows from other
                                    // departments returned by the query pass only if their own
                                    // DeptID is also in the operator's department rights.
                                    if (DeptID != 0 && dtLocalUserDeptRight != null && dtLocalUserDeptRight.Rows.Count > 0)
                                    {
                                        rowsDept = dtLocalUserDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                    }

                                    // rowsPersonal and rowsDept are declared outside the loop.
                                    // When a lookup is skipped, the earlier value, or null on the
                                    // first row, is what the test reads.
                                    if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rowsPersonal != null && rowsPersonal.Length > 0) || (rowsDept != null && rowsDept.Length > 0))
                                    {
                                        string Birthday = string.Empty, AccessionDate = string.Empty, DimissionDate = string.Empty;
                                        string PhotoStr = string.Empty;
                                        byte[] mybyte = null;
                                        try
                                        {
                                            // A date is shortened to yyyy-MM-dd when its text
                                            // parses as a DateTime, so a value that carries a time
                                            // of day loses the time. Otherwise the raw column text
                                            // is written, which is an empty string for a database
                                            // null.
                                            Birthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            // The fallback writes the column text exactly as
                                            // stored, so odd formats pass through to the caller
                                            // unchanged.
                                            Birthday = dt.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            AccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            DimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }
                                        try
                                        {
                                            // The cast to byte[] fails for a DBNull photo. The
                                            // empty catch then leaves PhotoStr empty, so <Photo>
                                            // holds an empty CDATA section.
                                            mybyte = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                            // Photo bytes are sent as Base64 inside CDATA, which
                                            // keeps the characters safe within the hand-built XML.
                                            PhotoStr = Convert.ToBase64String(mybyte);
                                        }
                                        catch
                                        {

                                        }
                                        // Name is LastName followed directly by PersonnelName with
                                        // no separator. Balance is parsed as a decimal and written
                                        // with two decimals ("f2"), so 12.5 becomes 12.50, and an
                                        // empty Balance throws and drops the row.
                                        Body += "<Item>"
                                          + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                          + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                          + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                          + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                          + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                          + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                          + "<Gender>" + dt.Rows[i]["Sex"].ToString() + "</Gender>"
                                          + "<IDCard>" + dt.Rows[i]["IDCard"].ToString() + "</IDCard>"
                                          + "<Birthday>" + Birthday + "</Birthday>"
                                          + "<Marriage>" + dt.Rows[i]["Marriage"].ToString() + "</Marriage>"
                                          + "<Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace>"
                                          + "<Nation>" + dt.Rows[i]["Nation"].ToString() + "</Nation>"
                                          + "<AccessionDate>" + AccessionDate + "</AccessionDate>"
                                          + "<DimissionDate>" + DimissionDate + "</DimissionDate>"
                                          + "<Duty>" + dt.Rows[i]["Duty"].ToString() + "</Duty>"
                                          + "<Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma>"
                                          + "<School>" + dt.Rows[i]["School"].ToString() + "</School>"
                                          + "<Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality>"
                                          + "<Address>" + dt.Rows[i]["Address"].ToString() + "</Address>"
                                          + "<Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone>"
                                          + "<Email>" + dt.Rows[i]["Email"].ToString() + "</Email>"
                                          + "<FloorNumber>" + dt.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>"
                                          + "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                          + "<Photo>" + string.Format("<![CDATA[{0}]]>", PhotoStr) + "</Photo>"
                                          + "<IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose>"
                                          + "<IsStop>" + dt.Rows[i]["IsStop"].ToString() + "</IsStop>"
                                          + "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                          + "<Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark>"
                                          + "</Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception message is logged together with the request
                                    // parameters and not the row's data, so a dropped row is
                                    // identified only by the failure text.
                                    ErrorLog.Write("GetPersonInfos,异常：" + ex.Message + ",入参:PersonnalID " + PersonnalID.ToString() + ",DeptID:" + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                }
                            }
                            // An empty Body after row filtering and row failures is reported as -1
                            // no data, even though the query returned rows.
                            if (Body.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "成功";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "提示：没有数据";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // This is the standard envelope. Large photos make both the returned string and the
            // logged copy below large.
            XML = "<Integration>"
                + "<GetPersonInfos>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetPersonInfos>"
                + "</Integration>";
            ErrorLog.Write("GetPersonInfos,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取卡信息列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetCardInfos(string AppKey, string TimeStamp, int PersonnalID, string CardNo, string ValidCode)
        {
            // Returns card records for a person and/or card number. Every returned row is checked
            // against the operator's personnel rights.
            ErrorLog.Write("GetCardInfos,获取卡信息列表，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString() + "，卡号：" + CardNo);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    // Only the personnel rights table at index 1 is used, but the TabList still
                    // needs more than one table to get past this check.
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (tbl != null && tbl.Count > 1)
                    {
                        //TableArray中的顺序是根据数据库的Query语句决定
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        // A positive PersonnalID must appear in the personnel rights. PersonnalID
                        // 0 skips the up-front check, and filtering then happens per row.
                        if (PersonnalID > 0)
                        {
                            rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该人员卡信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // PersonnalID and the CardNo text are forwarded unchanged to GetCardInfos.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCardInfos(PersonnalID, CardNo);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // Unlike GetPersonInfos, every row is matched on its PersonnelID
                                // whatever the request asked for. rows reuses the variable from
                                // the up-front check until this line first reassigns it.
                                if (dtLocalUserPeronnalRight != null && dtLocalUserPeronnalRight.Rows.Count > 0)
                                {
                                    rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                }
                                // Rows whose holder is outside the operator's personnel rights are
                                // dropped quietly.
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                                {
                                    string Birthday = string.Empty, AccessionDate = string.Empty, DimissionDate = string.Empty;
                                    string LastCardEVTime = string.Empty;
                                    try
                                    {
                                        // Only LastCardEVTime is reformatted to a date. ExpiryDate
                                        // and the other columns are written as raw column text.
                                        LastCardEVTime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                    }
                                    // Columns are renamed on output (CardNO to CardNo, cardtype to
                                    // CardType, expirydate to ExpiryDate, AreaCHSName to
                                    // AreaName). The names are escaped and the other values are
                                    // not.
                                    Body += "<Item>"
                                      + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                      + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                      + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                      + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                      + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                      + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                      + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                      + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                                      + "<CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo>"
                                      + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                      + "<IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose>"
                                      + "<IsStop>" + dt.Rows[i]["IsStop"].ToString() + "</IsStop>"
                                      + "<CardType>" + dt.Rows[i]["cardtype"].ToString() + "</CardType>"
                                      + "<ExpiryDate>" + dt.Rows[i]["expirydate"].ToString() + "</ExpiryDate>"
                                      + "<Deactivate>" + dt.Rows[i]["Deactivate"].ToString() + "</Deactivate>"
                                      + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                      + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"
                                      + "</Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                // A row that throws, for example on a missing column, is logged
                                // together with the request's PersonnalID and CardNo and then
                                // skipped.
                                ErrorLog.Write("GetCardInfos,异常：" + ex.Message + ",入参:PersonnalID " + PersonnalID.ToString() + ",CardNo:" + CardNo);
                            }
                        }
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetCardInfos>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetCardInfos>"
                + "</Integration>";
            ErrorLog.Write("GetCardInfos,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取人员卡信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfos(string AppKey, string TimeStamp, int StartPersonnalID, int EndPersonnalID, string ValidCode)
        {
            // Returns combined person and card records for a range of personnel IDs. The operator
            // must hold personnel rights, and each row is filtered on them.
            ErrorLog.Write("GetPersonCardInfos,获取人员卡信息，入参，AppKey：" + AppKey + "，开始人员序号：" + StartPersonnalID.ToString() + "，结束人员序号：" + EndPersonnalID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                DataRow[] rows = null;
                // Rights loading is skipped for a blank AppKey or for the super user.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The operator is refused with -3 unless the personnel rights table (index 1)
                    // exists and has at least one row.
                    if (tbl != null && tbl.Count > 1 && tbl.TableArray[1].Rows.Count > 0)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // StartPersonnalID and EndPersonnalID are passed straight to the query, with
                    // no ordering or range check in this method.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonCardInfos(StartPersonnalID, EndPersonnalID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                if (dtLocalUserPeronnalRight != null && dtLocalUserPeronnalRight.Rows.Count > 0)
                                {
                                    // Each row is kept only if its PersonnelID appears in the
                                    // personnel rights.
                                    rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                }
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows != null && rows.Length > 0))
                                {
                                    string Birthday = string.Empty, AccessionDate = string.Empty, DimissionDate = string.Empty;
                                    string LastCardEVTime = string.Empty;
                                    string CreateCardTime = string.Empty, ExpiryDate = string.Empty;
                                    string PhotoStr = string.Empty;
                                    byte[] mybyte = null;
                                    string CarPhotoStr = string.Empty;
                                    byte[] mybyteCarPhoto = null;
                                    // The three personal dates and LastCardEVTime are reduced to
                                    // yyyy-MM-dd when they parse, and otherwise written raw.
                                    try
                                    {
                                        Birthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        Birthday = dt.Rows[i]["Birthday"].ToString();
                                    }
                                    try
                                    {
                                        AccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        AccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                    }
                                    try
                                    {
                                        DimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        DimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                    }
                                    try
                                    {
                                        LastCardEVTime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                    }
                                    catch
                                    {
                                        LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                    }
                                    try
                                    {
                                        // Both the person's photo and the car photo are Base64
                                        // encoded. A null or non-binary value leaves its string
                                        // empty.
                                        mybyte = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                        PhotoStr = Convert.ToBase64String(mybyte);
                                    }
                                    catch
                                    {

                                    }
                                    try
                                    {
                                        mybyteCarPhoto = (byte[])dt.Rows[i]["CarPhoto"];
                                        CarPhotoStr = Convert.ToBase64String(mybyteCarPhoto);
                                    }
                                    catch
                                    {

                                    }
                                    // Deactivate defaults to false and changes only when the
                                    // column text parses with bool.Parse ("True"/"False", in any
                                    // case). A null column therefore outputs False, never an empty
                                    // value.
                                    bool Deactivate = false;
                                    try
                                    {
                                        Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                    }
                                    catch
                                    {
                                    }
                                    // Balance, Cash and FactCash are each parsed as decimal and
                                    // written with two decimals. If any one of them is empty or
                                    // non-numeric, the whole row is dropped by the catch below and
                                    // no partial item is written.
                                    Body += "<Item>"
                                         + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                         + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                         + "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>"
                                         + "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>"
                                         + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                         + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                         + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                         + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                         + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                         + "<Gender>" + dt.Rows[i]["Sex"].ToString() + "</Gender>"
                                         + "<IDCard>" + dt.Rows[i]["IDCard"].ToString() + "</IDCard>"
                                         + "<Birthday>" + Birthday + "</Birthday>"
                                         + "<Marriage>" + dt.Rows[i]["Marriage"].ToString() + "</Marriage>"
                                         + "<Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace>"
                                         + "<Nation>" + dt.Rows[i]["Nation"].ToString() + "</Nation>"
                                         + "<AccessionDate>" + AccessionDate + "</AccessionDate>"
                                         + "<DimissionDate>" + DimissionDate + "</DimissionDate>"
                                         + "<Duty>" + dt.Rows[i]["Duty"].ToString() + "</Duty>"
                                         + "<Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma>"
                                         + "<School>" + dt.Rows[i]["School"].ToString() + "</School>"
                                         + "<Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality>"
                                         + "<Address>" + dt.Rows[i]["Address"].ToString() + "</Address>"
                                         + "<Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone>"
                                         + "<Email>" + dt.Rows[i]["Email"].ToString() + "</Email>"
                                         + "<Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark>"
                                         + "<FloorNumber>" + dt.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>"
                                         + "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                         + "<Photo>" + string.Format("<![CDATA[{0}]]>", PhotoStr) + "</Photo>"
                                         + "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                         + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                         + "<CreateCardTime>" + dt.Rows[i]["CreateCardTime"].ToString() + "</CreateCardTime>"
                                         + "<CardType>" + dt.Rows[i]["cardtype"].ToString() + "</CardType>"
                                         + "<CarType>" + dt.Rows[i]["CarTypeCHSName"].ToString() + "</CarType>"
                                         + "<CarNo>" + dt.Rows[i]["carnum"].ToString() + "</CarNo>"
                                         + "<CarColor>" + dt.Rows[i]["carcolor"].ToString() + "</CarColor>"
                                         + "<CarPhoto>" + string.Format("<![CDATA[{0}]]>", CarPhotoStr) + "</CarPhoto>"
                                         + "<ExpiryDate>" + dt.Rows[i]["ExpiryDate"].ToString() + "</ExpiryDate>"
                                         + "<InOrOut>" + dt.Rows[i]["InOrOut"].ToString() + "</InOrOut>"
                                         + "<Cash>" + decimal.Parse(dt.Rows[i]["Cash"].ToString()).ToString("f2") + "</Cash>"
                                         + "<FactCash>" + decimal.Parse(dt.Rows[i]["FactCash"].ToString()).ToString("f2") + "</FactCash>"
                                         + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                         + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                         + "<Deactivate>" + Deactivate + "</Deactivate>"
                                         + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                         + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"
                                         + "<IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose>"
                                         + "<IsStop>" + dt.Rows[i]["IsStop"].ToString() + "</IsStop>"
                                         + "</Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                // The failure is logged with the requested range, not with the
                                // failing row's ID.
                                ErrorLog.Write("GetPersonCardInfos,异常：" + ex.Message + ",入参:StartPersonalID " + StartPersonnalID.ToString() + ",EndPersonalID:" + EndPersonnalID.ToString());
                            }
                        }
                        // An empty Body after filtering or row failures is reported as -1 no data.
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetPersonCardInfos>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetPersonCardInfos>"
                + "</Integration>";
            ErrorLog.Write("GetPersonCardInfos,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 根据部门编号获取人员卡信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfosByDeptID(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Returns one page of person and card records for a department. Only department rights
            // apply, and photos are optional.
            ErrorLog.Write("GetPersonCardInfosByDeptID,根据部门编号获取人员卡信息，入参，AppKey：" + AppKey + "，部门序号：" + DeptID.ToString() + "，是否包括子部门：" + IncludeSubDept.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // TotalPage and TotalRecord stay 0 unless the paged query returns rows. They are
            // written to the head together with PageIdx as CurrentPage.
            int TotalPage = 0, TotalRecord = 0;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserDeptRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // A single table is enough here, because only the department rights at index 0
                    // are read.
                    if (tbl != null && tbl.Count > 0)
                    {
                        dtLocalUserDeptRight = tbl.TableArray[0];
                        // A positive DeptID must be in the department rights. DeptID 0 or below
                        // skips the up-front check, and the rows are still filtered one by one.
                        if (DeptID > 0)
                        {
                            rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该部门人员卡信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该部门人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Paging is done by the business layer, which returns one page in
                    // ResultDataTable along with the totals. PageIdx and NumPerPage are passed
                    // unchanged.
                    InfoFacadePageingUnit pu = ServiceFactory.ParkCommQueryBLL.GetPersonCardInfosByDeptID(DeptID, IncludeSubDept, PageIdx, NumPerPage);
                    if (pu != null && pu.ResultDataTable != null && pu.ResultDataTable.Rows.Count > 0)
                    {
                        // The page totals are copied only after a non-empty page is confirmed, so
                        // an empty page reports 0 and 0.
                        DataTable dt = pu.ResultDataTable;
                        TotalPage = pu.TotalPage;
                        TotalRecord = pu.TotalRecord;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] rowsDept = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // Each row is filtered on its own DeptID against the
                                    // department rights.
                                    if (dtLocalUserDeptRight != null && dtLocalUserDeptRight.Rows.Count > 0)
                                    {
                                        rowsDept = dtLocalUserDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                    }
                                    // Rows the operator cannot see are removed from the page after
                                    // paging. A page can therefore hold fewer than NumPerPage
                                    // items while TotalRecord still counts the removed rows.
                                    if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rowsDept != null && rowsDept.Length > 0))
                                    {
                                        // EndTime is formatted here along with the other dates,
                                        // but no tag in the item below carries it.
                                        string Birthday = string.Empty, AccessionDate = string.Empty, DimissionDate = string.Empty, EndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PhotoStr = string.Empty;
                                        byte[] mybyte = null;
                                        string CarPhotoStr = string.Empty;
                                        byte[] mybyteCarPhoto = null;
                                        try
                                        {
                                            Birthday = DateTime.Parse(dt.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            Birthday = dt.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            AccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            DimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }
                                        try
                                        {
                                            EndTime = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            EndTime = dt.Rows[i]["EndTime"].ToString();
                                        }
                                        try
                                        {
                                            LastCardEVTime = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        try
                                        {
                                            // The person's photo is encoded only when
                                            // IsReturnPhoto is true. The car photo below is always
                                            // encoded when present.
                                            if (IsReturnPhoto)
                                            {
                                                mybyte = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                                PhotoStr = Convert.ToBase64String(mybyte);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            // When the car photo cast fails, for example on a
                                            // database null, CarPhotoStr stays empty and the
                                            // CarPhoto tag holds an empty CDATA section.
                                            mybyteCarPhoto = (byte[])dt.Rows[i]["CarPhoto"];
                                            CarPhotoStr = Convert.ToBase64String(mybyteCarPhoto);
                                        }
                                        catch
                                        {

                                        }
                                        bool Deactivate = false;
                                        try
                                        {
                                            // Deactivate is parsed with bool.Parse and stays false
                                            // when the text is not a boolean.
                                            Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        // The item layout matches GetPersonCardInfos, so callers
                                        // can parse both responses with the same code.
                                        Body += "<Item>"
                                          + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                          + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                          + "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>"
                                          + "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>"
                                          + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                          + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                          + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                          + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                          + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                          + "<Gender>" + dt.Rows[i]["Sex"].ToString() + "</Gender>"
                                          + "<IDCard>" + dt.Rows[i]["IDCard"].ToString() + "</IDCard>"
                                          + "<Birthday>" + Birthday + "</Birthday>"
                                          + "<Marriage>" + dt.Rows[i]["Marriage"].ToString() + "</Marriage>"
                                          + "<Nativeplace>" + dt.Rows[i]["Nativeplace"].ToString() + "</Nativeplace>"
                                          + "<Nation>" + dt.Rows[i]["Nation"].ToString() + "</Nation>"
                                          + "<AccessionDate>" + AccessionDate + "</AccessionDate>"
                                          + "<DimissionDate>" + DimissionDate + "</DimissionDate>"
                                          + "<Duty>" + dt.Rows[i]["Duty"].ToString() + "</Duty>"
                                          + "<Diploma>" + dt.Rows[i]["Diploma"].ToString() + "</Diploma>"
                                          + "<School>" + dt.Rows[i]["School"].ToString() + "</School>"
                                          + "<Speciality>" + dt.Rows[i]["Speciality"].ToString() + "</Speciality>"
                                          + "<Address>" + dt.Rows[i]["Address"].ToString() + "</Address>"
                                          + "<Phone>" + dt.Rows[i]["Phone"].ToString() + "</Phone>"
                                          + "<Email>" + dt.Rows[i]["Email"].ToString() + "</Email>"
                                          + "<Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark>"
                                          + "<FloorNumber>" + dt.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>"
                                          + "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                          + "<Photo>" + string.Format("<![CDATA[{0}]]>", PhotoStr) + "</Photo>"
                                          + "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                          + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                          + "<CreateCardTime>" + dt.Rows[i]["CreateCardTime"].ToString() + "</CreateCardTime>"
                                          + "<CardType>" + dt.Rows[i]["cardtype"].ToString() + "</CardType>"
                                          + "<CarType>" + dt.Rows[i]["CarTypeCHSName"].ToString() + "</CarType>"
                                          + "<CarNo>" + dt.Rows[i]["carnum"].ToString() + "</CarNo>"
                                          + "<CarColor>" + dt.Rows[i]["carcolor"].ToString() + "</CarColor>"
                                          + "<CarPhoto>" + string.Format("<![CDATA[{0}]]>", CarPhotoStr) + "</CarPhoto>"
                                          + "<ExpiryDate>" + dt.Rows[i]["ExpiryDate"].ToString() + "</ExpiryDate>"
                                          + "<InOrOut>" + dt.Rows[i]["InOrOut"].ToString() + "</InOrOut>"
                                          + "<Cash>" + decimal.Parse(dt.Rows[i]["Cash"].ToString()).ToString("f2") + "</Cash>"
                                          + "<FactCash>" + decimal.Parse(dt.Rows[i]["FactCash"].ToString()).ToString("f2") + "</FactCash>"
                                          + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                          + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                          + "<Deactivate>" + Deactivate + "</Deactivate>"
                                          + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                          + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"
                                          + "<IsLose>" + dt.Rows[i]["IsLose"].ToString() + "</IsLose>"
                                          + "<IsStop>" + dt.Rows[i]["IsStop"].ToString() + "</IsStop>"
                                          + "</Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log label here reuses "GetPersonCardInfos" and records
                                    // DeptID and IncludeSubDept for the failed row.
                                    ErrorLog.Write("GetPersonCardInfos,异常：" + ex.Message + ",入参:DeptID " + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString());
                                }
                            }
                            if (Body.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "成功";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "提示：没有数据";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The head carries TotalPage, CurrentPage and TotalRecord after ErrCode and ErrMsg.
            // For example, PageIdx 2 of a 45-record result at 20 per page reports whatever totals
            // the business layer supplied, together with CurrentPage 2.
            XML = "<Integration>"
                + "<GetPersonCardInfosByDeptID>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetPersonCardInfosByDeptID>"
                + "</Integration>";
            ErrorLog.Write("GetPersonCardInfosByDeptID,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取人员门禁权限信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonAccessSecurityGroups(string AppKey, string TimeStamp, int PersonnalID, string ValidCode)
        {
            // Returns the security groups held by a person. Each row needs a security-group right
            // and a match in the second rights table.
            ErrorLog.Write("GetPersonAccessSecurityGroups,获取人员门禁权限信息，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                DataTable dtLocalUserSecurityRight = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The TabList is used when it has at least one table, and personnel rights are
                    // read from index 1.
                    if (tbl != null && tbl.Count > 0)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        // A non-zero PersonnalID must appear in the personnel rights. PersonnalID
                        // 0 skips the up-front check.
                        if (PersonnalID != 0)
                        {
                            DataRow[] rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该人员权限组信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员权限组信息";
                    }
                    // Security-group rights are fetched for every non-super caller, including one
                    // who has already been given -3.
                    dtLocalUserSecurityRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                }
                if (ErrCode == "0")
                {
                    // PersonnalID is forwarded unchanged to GetPersonAccessSecurityGroups.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroups(PersonnalID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] rowsSecurity = null;
                        DataRow[] rowsPersonal = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dtLocalUserSecurityRight != null && dtLocalUserSecurityRight.Rows.Count > 0)
                            {
                                // The row's SecurityGroupID must be in the operator's security
                                // rights.
                                rowsSecurity = dtLocalUserSecurityRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                            }
                            if (dtLocalUserPeronnalRight != null && dtLocalUserPeronnalRight.Rows.Count > 0)
                            {
                                // Here the second rights table is matched on the row's DeptID
                                // column rather than on PersonnelID.
                                rowsPersonal = dtLocalUserPeronnalRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                            }
                            // A non-super caller needs both matches. The super user receives every
                            // row.
                            if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || ((rowsSecurity != null && rowsSecurity.Length > 0) && (rowsPersonal != null && rowsPersonal.Length > 0)))
                            {
                                // SecurityGroupName is written without GetXmlValue escaping here,
                                // unlike in GetDeptAccessSecurityGroups.
                                Body += "<Item>"
                                  + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                  + "<SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString() + "</SecurityGroupID>"
                                  + "<SecurityGroupName>" + dt.Rows[i]["SecurityGroupName"].ToString() + "</SecurityGroupName>"
                                  + "</Item>";
                            }
                        }
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetPersonAccessSecurityGroups>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetPersonAccessSecurityGroups>"
                + "</Integration>";
            ErrorLog.Write("GetPersonAccessSecurityGroups,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取控制器信息列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetControllers(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            // Returns controllers (lines and devices), filtered by the operator's device access
            // rights.
            ErrorLog.Write("GetControllers,获取控制器信息列表，入参，AppKey：" + AppKey + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserAccessRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    // Device rights come from GetOperatorsAccessRight as one table with LineID and
                    // DpuID columns, and also DotID for dots.
                    dtLocalUserAccessRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsAccessRight(AppKey);
                    if (dtLocalUserAccessRight != null && dtLocalUserAccessRight.Rows.Count > 0)
                    {
                        // The up-front check runs only when at least one of LineID and DpuID is
                        // non-zero.
                        if ((LineID != 0) || (DpuID != 0))
                        {
                            string query = string.Empty;
                            // The filter expression is assembled from the positive IDs. LineID 3
                            // with DpuID 0 gives "LineID=3", LineID 3 with DpuID 7 gives "LineID=3
                            // and DpuID=7", and LineID 0 with DpuID 7 gives "DpuID=7".
                            if (LineID > 0)
                            {
                                query = "LineID=" + LineID.ToString();
                            }
                            if (DpuID > 0)
                            {
                                query += string.IsNullOrEmpty(query) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                            }
                            // Negative IDs pass the non-zero test but add no clause, so the
                            // expression stays empty and no up-front check happens.
                            if (!string.IsNullOrEmpty(query))
                            {
                                // Any matching rights row is enough to pass the check. The
                                // operator does not need rights to every device on the line.
                                rows = dtLocalUserAccessRight.Select(query);
                                if (rows.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "提示：没有权限操作控制器信息";
                                }
                            }

                        }

                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作控制器信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // LineID and DpuID are forwarded to GetControllers unchanged.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetControllers(LineID, DpuID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] rows2 = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                if (dtLocalUserAccessRight != null && dtLocalUserAccessRight.Rows.Count > 0)
                                {
                                    // Each controller row must match both its LineID and its
                                    // DeviceID (checked as DpuID) in the access rights.
                                    rows2 = dtLocalUserAccessRight.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DeviceID"].ToString());
                                }
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows2 != null && rows2.Length > 0))
                                {
                                    // LineName, DeviceName, Model, Version, PeerIP (output as
                                    // DpuIP), HostName and Connected are written raw, without
                                    // GetXmlValue escaping.
                                    Body += "<Item>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + dt.Rows[i]["LineName"].ToString() + "</LineName>"
                                  + "<DpuID>" + dt.Rows[i]["DeviceID"].ToString() + "</DpuID>"
                                  + "<DpuName>" + dt.Rows[i]["DeviceName"].ToString() + "</DpuName>"
                                  + "<Model>" + dt.Rows[i]["Model"].ToString() + "</Model>"
                                  + "<Version>" + dt.Rows[i]["Version"].ToString() + "</Version>"
                                  + "<DpuIP>" + dt.Rows[i]["PeerIP"].ToString() + "</DpuIP>"
                                  + "<HostName>" + dt.Rows[i]["HostName"].ToString() + "</HostName>"
                                  + "<Connected>" + dt.Rows[i]["Connected"].ToString() + "</Connected>"
                                  + "</Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                // A row that throws is logged with the requested IDs and skipped.
                                ErrorLog.Write("GetControllers,出现异常:" + ex.Message + "，入参：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                            }
                        }
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetControllers>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetControllers>"
                + "</Integration>";
            ErrorLog.Write("GetControllers,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取控制器门点信息列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetControllerDots(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Returns door points of controllers, filtered by the operator's device access rights
            // on the full line/controller/dot triple.
            ErrorLog.Write("GetControllerDots,获取控制器门点信息列表，入参，AppKey：" + AppKey + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserAccessRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    dtLocalUserAccessRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsAccessRight(AppKey);
                    if (dtLocalUserAccessRight != null && dtLocalUserAccessRight.Rows.Count > 0)
                    {
                        // Up to three clauses are joined with " and ". LineID 1, DpuID 0 and DotID
                        // 4 give "LineID=1 and DotID=4", and all three at zero leave the
                        // expression empty, which skips the check.
                        string query = string.Empty;
                        if (LineID > 0)
                        {
                            query = "LineID=" + LineID.ToString();
                        }
                        if (DpuID > 0)
                        {
                            query += string.IsNullOrEmpty(query) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                        }
                        if (DotID > 0)
                        {
                            query += string.IsNullOrEmpty(query) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                        }
                        if (!string.IsNullOrEmpty(query))
                        {
                            // The operator passes if any rights row matches the combined
                            // expression.
                            rows = dtLocalUserAccessRight.Select(query);
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作门点信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作门点信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The three IDs are forwarded to GetControllerDots unchanged.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetControllerDots(LineID, DpuID, DotID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow[] rows2 = null;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                if (dtLocalUserAccessRight != null && dtLocalUserAccessRight.Rows.Count > 0)
                                {
                                    // Each dot row needs an exact line/controller/dot match. The
                                    // row's DpuID column is used for matching, while its DeviceID
                                    // column feeds the output.
                                    rows2 = dtLocalUserAccessRight.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DpuID"].ToString() + " and DotID=" + dt.Rows[i]["DotID"].ToString());
                                }
                                if (GroupName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rows2 != null && rows2.Length > 0))
                                {
                                    // Output tags use the upper-case DPUID and DPUName here. DotST
                                    // is written as DotState and STHand as DotByHand, and none of
                                    // the text fields is escaped.
                                    Body += "<Item>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + dt.Rows[i]["LineName"].ToString() + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + dt.Rows[i]["DeviceName"].ToString() + "</DPUName>"
                                  + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                                  + "<DotName>" + dt.Rows[i]["DotName"].ToString() + "</DotName>"
                                  + "<DotType>" + dt.Rows[i]["DotType"].ToString() + "</DotType>"
                                  + "<DotState>" + dt.Rows[i]["DotST"].ToString() + "</DotState>"
                                  + "<DotByHand>" + dt.Rows[i]["STHand"].ToString() + "</DotByHand>"
                                  + "<StAlarm>" + dt.Rows[i]["StAlarm"].ToString() + "</StAlarm>"
                                  + "<StTime>" + dt.Rows[i]["StTime"].ToString() + "</StTime>"
                                  + "</Item>";
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetControllerDots,出现异常:" + ex.Message + "，入参：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                            }
                        }
                        // IsNullOrEmpty on the trimmed Body works the same as the length tests in
                        // the other methods.
                        if (!string.IsNullOrEmpty(Body.Trim()))
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetControllerDots>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetControllerDots>"
                + "</Integration>";
            ErrorLog.Write("GetControllerDots,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 判断卡是否正常使用
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string IsUsedCard(string AppKey, string TimeStamp, string CardNo, string ValidCode)
        {
            // Reports whether a card is currently usable. No operator rights apply, so any
            // validated caller can test any card number.
            ErrorLog.Write("IsUsedCard,判断卡是否正常使用，入参，AppKey：" + AppKey + "，卡号：" + CardNo);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // GetCardStatus is looked up by the CardNo string, and only the first returned row
                // is read.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCardStatus(CardNo);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A card counts as usable only when IsDelete, IsLose and IsStop are all false.
                    // bool.Parse accepts "True"/"False" in any case and throws on an empty value,
                    // and nothing in this method catches that exception.
                    if (!bool.Parse(dt.Rows[0]["IsDelete"].ToString()) && !bool.Parse(dt.Rows[0]["IsLose"].ToString()) && !bool.Parse(dt.Rows[0]["IsStop"].ToString()))
                    {
                        // A usable card returns its holder's PersonnelID.
                        Body = "<Item>"
                                      + "<PersonnalID>" + dt.Rows[0]["PersonnelID"].ToString() + "</PersonnalID>"
                                      + "</Item>";
                    }
                    else
                    {
                        // A deleted, lost or stopped card returns PersonnalID 0 while ErrCode
                        // stays "0", so the item value alone separates usable from unusable cards.
                        Body = "<Item>"
                                      + "<PersonnalID>0</PersonnalID>"
                                      + "</Item>";
                    }
                    ErrCode = "0";
                    ErrMsg = "成功";
                }
                else
                {
                    // An unknown card also returns an item with PersonnalID 0, but with ErrCode
                    // -1, which tells it apart from a known but unusable card.
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                    Body = "<Item>"
                                      + "<PersonnalID>0</PersonnalID>"
                                      + "</Item>";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<IsUsedCard>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</IsUsedCard>"
                + "</Integration>";
            ErrorLog.Write("IsUsedCard,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 操作部门(增删改)
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string DeptOperations(string AppKey, string TimeStamp, int Type, int DeptID, string DeptName, string ValidCode)
        {
            // Adds, modifies or deletes a department. The log text written on success maps Type 1
            // to add, 2 to modify and 3 to delete.
            ErrorLog.Write("DeptOperations,操作部门(增删改)，入参，AppKey：" + AppKey + "，操作类型：" + Type.ToString() + "，部门序号：" + DeptID.ToString() + "，部门名称：" + DeptName);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Modify and delete need a real DeptID. Type 2 or 3 with DeptID 0 returns -9
                // without touching the database or the rights.
                if ((Type == 2 || Type == 3) && DeptID == 0)
                {
                    ErrCode = "-9";
                    ErrMsg = "提示：不能修改或删除序号为0的数据";
                }
                else
                {
                    DataTable dtLocalUserDeptRight = null;
                    // Department rights are loaded for ordinary operators only.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The department rights table at index 0 is taken when the TabList has any
                        // tables.
                        if (tbl != null && tbl.Count > 0)
                        {
                            dtLocalUserDeptRight = tbl.TableArray[0];
                        }
                        // DeptID 0, as used when adding a department, skips the rights check. A
                        // positive DeptID must be in the department rights.
                        if (DeptID > 0)
                        {
                            DataRow[] rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该部门信息";
                            }
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // Type outside 1–3 returns -4. This check comes after the rights check, so an
                    // unauthorised operator sees -3 first.
                    if (Type >= 1 && Type <= 3)
                    {
                        // The business layer performs the change and reports its outcome in an
                        // "rtn" column.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.DeptOperations(Type, DeptID, DeptName);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // The procedure's status is read from the "rtn" column of the first
                            // row and remapped to this service's codes. rtn -1 becomes -5 (no such
                            // department), -2 becomes -6, -4 becomes -8 (has sub-departments), -5
                            // becomes -9 (name exists), and anything else becomes -7.
                            string Status = dt.Rows[0]["rtn"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    string Logdesc = string.Empty;
                                    // The log text names the action. Modify and delete add the
                                    // department ID, while add records none because no new ID is
                                    // returned here.
                                    Logdesc = Type == 1 ? "新增部门" : Type == 2 ? "修改部门,ID:" + DeptID.ToString() : "删除部门,ID:" + DeptID.ToString();
                                    // The operator log records the service's own host name from
                                    // Dns.GetHostName, not the remote caller's host.
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：没有该部门信息";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMsg = "提示：没有该操作类型";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMsg = "提示：该部门有子部门不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMsg = "提示：该部门名称已存在";
                                    break;
                                // Any rtn value not listed above, including an unexpected positive
                                // value, is reported as -7, data operation failed.
                                default:
                                    ErrCode = "-7";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMsg = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-4";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // Write operations return a head only, without a Body element.
            XML = "<Integration>"
                + "<DeptOperations>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</DeptOperations>"
                + "</Integration>";
            ErrorLog.Write("DeptOperations,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 人员信息操作(增改)
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string PersonOperations(string AppKey, string TimeStamp, int Type, int PersonnalID, int DeptID, int GroupID, string LastName, string FirstName, string PersonnalCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace, string Nation, string AccessionDate, string DimissionDate, string Duty, string Diploma, string School, string Speciality, string Address, string Phone, string Email, string Remark, bool HasPhoto, byte[] Photo, string ValidCode)
        {
            // Every input field except the photo bytes is written to the log, including contact
            // and ID-card details.
            ErrorLog.Write("PersonOperations,人员信息操作(增改)，入参，AppKey：" + AppKey + "，操作类型：" + Type.ToString() + "，人员序号：" + PersonnalID.ToString() + "，部门序号：" + DeptID.ToString() + "，组序号：" + GroupID.ToString() + "，姓：" + LastName + "，名：" + FirstName + "，人员编号：" + PersonnalCode + "，性别：" + Gender + "，身份证：" + IDCard + "，生日：" + Birthday + "，是否结婚：" + Marriage.ToString() + "，原籍：" + NativePlace + "，国别：" + Nation + "，入职时间：" + AccessionDate + "，离职时间：" + DimissionDate + "，职务：" + Duty + "，学历：" + Diploma + "，毕业院校：" + School + "，专业：" + Speciality + "，地址：" + Address + "，电话：" + Phone + "，Email：" + Email + "，备注：" + Remark + "，是否有照片：" + HasPhoto.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // PersonalID receives the PersonnelID column returned by the procedure. It is echoed
            // in the head for every outcome that reached the procedure, and stays empty otherwise.
            string PersonalID = string.Empty;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                // Rights loading is skipped for the super user and for a blank AppKey.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The TabList needs more than one table. Index 0, the department rights, is
                    // then checked against the target DeptID, so an operator may add or edit
                    // people in any department they manage.
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[0];
                        // For example, an operator with rights to department 4 trying to place a
                        // person in department 9 receives -3 with the message naming department 9.
                        DataRow[] rows = dtLocalUserPeronnalRight.Select("DeptID=" + DeptID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作部门序号为" + DeptID.ToString() + "的人员信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Only Type 1 (add) and Type 2 (modify) are accepted here. Other values return
                    // -3, the same code as missing rights, with a different message.
                    if (Type >= 1 && Type <= 2)
                    {
                        // Each date string falls back to the fixed literal value when
                        // DateTime.Parse throws, including for null or empty input. The procedure
                        // therefore always receives a DateTime for birth, accession and dimission.
                        DateTime Birth = System.DateTime.MinValue;
                        try
                        {
                            Birth = DateTime.Parse(Birthday);
                        }
                        catch
                        {
                            Birth = DateTime.Parse("1753-01-01");
                        }
                        DateTime Access = System.DateTime.MinValue;
                        try
                        {
                            Access = DateTime.Parse(AccessionDate);
                        }
                        catch
                        {
                            Access = DateTime.Parse("1753-01-01");
                        }
                        DateTime Dimission = System.DateTime.MinValue;
                        try
                        {
                            Dimission = DateTime.Parse(DimissionDate);
                        }
                        catch
                        {
                            Dimission = DateTime.Parse("1753-01-01");
                        }
                        // The parsed dates replace the raw strings, a literal 0 is passed after
                        // Remark, and the HasPhoto flag and photo bytes are forwarded as received.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.PersonOperations(Type, PersonnalID, DeptID, GroupID, LastName, FirstName, PersonnalCode, Gender, IDCard, Birth, Marriage, NativePlace, Nation, Access, Dimission, Duty, Diploma, School, Speciality, Address, Phone, Email, Remark, 0, HasPhoto, Photo);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // Status and PersonnelID are both read from the first result row, and
                            // the ID is kept even when the status is a failure.
                            string Status = dt.Rows[0]["rtn"].ToString();
                            PersonalID = dt.Rows[0]["PersonnelID"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    string Logdesc = string.Empty;
                                    // For an add, the log records FirstName followed by LastName.
                                    // For a modify, it records the returned person ID.
                                    Logdesc = Type == 1 ? "新增人员,姓名:" + FirstName + LastName : "修改人员,人员ID:" + PersonalID;
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc, 0, 0, 0, Dns.GetHostName());
                                    break;
                                // rtn -1 (ID already exists) becomes -4, -2 (no such person)
                                // becomes -5, -3 stays -3, and anything else becomes -6.
                                case "-1":
                                    ErrCode = "-4";
                                    ErrMsg = "提示：该人员序号已存在";
                                    break;
                                case "-2":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：不存该人员信息";
                                    break;
                                case "-3":
                                    ErrCode = "-3";
                                    ErrMsg = "提示：操作类型参数不正确";
                                    break;
                                default:
                                    ErrCode = "-6";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMsg = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<PersonOperations>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><PersonnalID>" + PersonalID + "</PersonnalID></Head>"
                + "</PersonOperations>"
                + "</Integration>";
            ErrorLog.Write("PersonOperations,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 删除人员信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string DeletePersonInfo(string AppKey, string TimeStamp, int PersonnalID, string ValidCode)
        {
            // Deletes a person and then pushes the change to the controllers the person had access
            // to.
            ErrorLog.Write("DeletePersonInfo,删除人员信息，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // PersonnalID 0 is refused with -4 before rights are loaded.
                if (PersonnalID == 0)
                {
                    ErrCode = "-4";
                    ErrMsg = "提示：人员序号不能为0";
                }
                else
                {
                    DataTable dtLocalUserPeronnalRight = null;
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // More than one table is needed, and the personnel rights at index 1 must
                        // contain the person.
                        if (tbl != null && tbl.Count > 1)
                        {
                            dtLocalUserPeronnalRight = tbl.TableArray[1];
                            DataRow[] rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该人员信息";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作该人员信息";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // The person's access details are read before the delete call.
                    // AutoDownLoadDPUParameter then receives these pre-delete rows to know which
                    // lines and controllers to address.
                    DataTable dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.DeletePersonInfo(PersonnalID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {
                        // The outcome comes from the "rtn" column of the first row of the delete
                        // result.
                        string Status = dt.Rows[0]["rtn"].ToString();
                        switch (Status)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "成功";
                                // The controller push runs only after a successful delete. Its
                                // true/false result is not written to ErrCode, so the response
                                // reports success even if the push fails.
                                AutoDownLoadDPUParameter(AppKey, PersonnalID, dtTemp);
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "删除人员,人员ID:" + PersonnalID.ToString(), 0, 0, 0, Dns.GetHostName());
                                break;
                            // rtn -1 (no such person) maps to -3 here. Every other non-zero status
                            // maps to -1.
                            case "-1":
                                ErrCode = "-3";
                                ErrMsg = "提示：没有该人员信息";
                                break;
                            default:
                                ErrCode = "-1";
                                ErrMsg = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：数据操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<DeletePersonInfo>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</DeletePersonInfo>"
                + "</Integration>";
            ErrorLog.Write("DeletePersonInfo,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 人员卡发卡、修改操作
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string EditPersonnalCardOperations(string AppKey, string TimeStamp, int Type, int PersonnalID, string CardNo, bool Deactivate, int DeactivateDays, string LastCardEVTime, decimal Foregift, decimal Charge, int Cardtype, DateTime ExpiryDate, int AreaID, string Seat, int CarTypeID, string CarNum, string CarColor, bool HasCarPhoto, byte[] CarPhoto, string ValidCode)
        {
            // Issues (Type 1) or modifies (Type 2) a person's card. Card, vehicle and charging
            // details are logged, apart from the car photo bytes.
            ErrorLog.Write("EditPersonnalCardOperations,人员卡发卡、修改操作，入参，AppKey：" + AppKey + "，操作类型：" + Type.ToString() + "，人员序号：" + PersonnalID.ToString() + "，卡号：" + CardNo
                + "，Deactivate：" + Deactivate.ToString() + "，DeactivateDays：" + DeactivateDays.ToString() + "，最后一次刷卡时间：" + LastCardEVTime + ",押金:" + Foregift.ToString() + ",收费：" + Charge.ToString() + ",卡类型：" + Cardtype.ToString() + ",有效期：" + ExpiryDate.ToString() + "，区域序号：" + AreaID.ToString() + ",车位编号：" + Seat + ",车类型：" + CarTypeID.ToString() + ",车牌号：" + CarNum + ",车颜色：" + CarColor + "是否有图片:" + HasCarPhoto.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;

            // CardNo must parse as an unsigned 64-bit number. On failure ErrCode becomes -1, which
            // keeps the later ErrCode == "0" gate closed, although a checksum failure (-2) or a
            // rights failure (-3) overwrites the -1.
            long CardNumber;
            try
            {
                // The parsed value is stored in CardNumber but is not passed on. The procedure
                // call below parses CardNo again.
                CardNumber = (long)System.UInt64.Parse(CardNo);
            }
            catch (Exception)
            {
                ErrCode = "-1";
                ErrMsg = "提示：卡号超出范围(ulong)或者类型错误";
            }
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                // Rights loading is skipped for a blank AppKey or for the super user.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The TabList needs more than one table, and the person must appear in the
                    // personnel rights at index 1.
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        DataRow[] rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作该人员卡信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // Types other than 1 and 2 return -4.
                    if (Type >= 1 && Type <= 2)
                    {
                        DataTable dtTemp = null;
                        // Only a modify captures the person's access details before the change, so
                        // that the controllers listed there can be updated once the change
                        // succeeds.
                        if (Type == 2)
                        {
                            dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                        }
                        // CardNo is parsed with long.Parse at this point, and the remaining card,
                        // charging and vehicle arguments are forwarded as received.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.EditPersonnelCardOperations(AppKey, Type, PersonnalID, long.Parse(CardNo), Deactivate, DeactivateDays, LastCardEVTime, Foregift, Charge, Cardtype, ExpiryDate, AreaID, Seat, CarTypeID, CarNum, CarColor, HasCarPhoto, CarPhoto, "");
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn 0 is success. -1 maps to -5 (no such person), -2 to -6 (card
                            // already issued to someone else), -3 to -8 (person already has
                            // another card), -5 to -9, and anything else to -7.
                            string Status = dt.Rows[0]["rtn"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    // Issuing a card does not push to controllers here. Only a
                                    // modify does, using the details captured before the change.
                                    if (Type == 2)
                                    {
                                        AutoDownLoadDPUParameter(AppKey, PersonnalID, dtTemp);
                                    }
                                    string Logdesc = string.Empty;
                                    // The log records the person ID and the card number text for
                                    // both issue and modify.
                                    Logdesc = Type == 1 ? "发卡,人员ID:" + PersonnalID.ToString() + ",卡号:" + CardNo : "修改人员卡,人员ID:" + PersonnalID.ToString() + ",卡号:" + CardNo;
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：没有该人员信息";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMsg = "提示：该卡号已发给其他人员";
                                    break;
                                case "-3":
                                    ErrCode = "-8";
                                    ErrMsg = "提示：该人员已分配其他卡号";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMsg = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-7";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-7";
                            ErrMsg = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-4";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<EditPersonnalCardOperations>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</EditPersonnalCardOperations>"
                + "</Integration>";
            ErrorLog.Write("EditPersonnalCardOperations,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 人员卡删除等操作
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string PersonnalCardOperations(string AppKey, string TimeStamp, int Type, int PersonnalID, string ValidCode)
        {
            // Applies a card state change to a person's card and pushes the result to the person's
            // controllers.
            ErrorLog.Write("PersonnalCardOperations,人员卡删除等操作，入参，AppKey：" + AppKey + ",Type:" + Type.ToString() + "，人员序号：" + PersonnalID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The TabList needs more than one table, and the person must appear in the
                    // personnel rights at index 1. A failure message names the person ID.
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        DataRow[] rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作序号为" + PersonnalID.ToString() + "的人员信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }

                }
                if (ErrCode == "0")
                {
                    // Types 3 to 7 are accepted. The log text below maps them to deleting,
                    // reporting lost, cancelling the loss report, activating and deactivating the
                    // card.
                    if (Type >= 3 && Type <= 7)
                    {
                        DataTable dtTemp = null;
                        // This repeats the range test above, so the details are always read,
                        // before the change is made.
                        if (Type >= 3 && Type <= 7)
                        {
                            dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                        }
                        // Only Type and PersonnalID are passed, and the procedure finds the
                        // person's card itself.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.PersonnelCardOperations(Type, PersonnalID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            string Status = dt.Rows[0]["rtn"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    // Every accepted type pushes to controllers after success,
                                    // using the details read before the change.
                                    if (Type >= 3 && Type <= 7)
                                    {
                                        AutoDownLoadDPUParameter(AppKey, PersonnalID, dtTemp);
                                    }
                                    string Logdesc = string.Empty;
                                    // Each type from 3 to 7 has its own log text, and the person
                                    // ID is appended below.
                                    if (Type == 3)
                                    {
                                        Logdesc = "删除人员卡";
                                    }
                                    else if (Type == 4)
                                    {
                                        Logdesc = "挂失人员卡";
                                    }
                                    else if (Type == 5)
                                    {
                                        Logdesc = "解挂人员卡";
                                    }
                                    else if (Type == 6)
                                    {
                                        Logdesc = "激活人员卡";
                                    }
                                    else if (Type == 7)
                                    {
                                        Logdesc = "停用人员卡";
                                    }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc + ",人员ID:" + PersonnalID.ToString(), 0, 0, 0, Dns.GetHostName());
                                    break;
                                // rtn -1 (no card for the person) maps to -4, -2 maps to -5, and
                                // anything else maps to -6.
                                case "-1":
                                    ErrCode = "-4";
                                    ErrMsg = "提示：没有该人员卡信息";
                                    break;
                                case "-2":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-6";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-6";
                            ErrMsg = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<PersonnalCardOperations>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</PersonnalCardOperations>"
                + "</Integration>";
            ErrorLog.Write("PersonnalCardOperations,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 复制人员权限给其他人员
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATG(string AppKey, string TimeStamp, int SourcePersonnalID, int DestPersonnalID, string ValidCode)
        {
            // Copies one person's access rights to another person. Both people must be within the
            // operator's personnel rights.
            ErrorLog.Write("PastePersonATG,复制人员权限给其他人员，入参，AppKey：" + AppKey + "，源人员序号：" + SourcePersonnalID.ToString() + "，目标人员序号：" + DestPersonnalID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        // The source person is checked first.
                        DataRow[] rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + SourcePersonnalID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作人员序号为" + SourcePersonnalID.ToString() + "的信息";
                        }
                        // The destination is checked next. When both fail, the destination's
                        // message replaces the source's message and ErrCode stays -3.
                        rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + DestPersonnalID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作人员序号为" + DestPersonnalID.ToString() + "的信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The copy is done by the business layer. No controller push follows in this
                    // method, unlike PastePersonATGFromDept.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.PastePersonATG(SourcePersonnalID, DestPersonnalID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {
                        // rtn -1 (source missing) maps to -3, -2 (destination missing) to -4, -3
                        // (source has no rights) to -5, and anything else to -6.
                        string Status = dt.Rows[0]["rtn"].ToString();
                        switch (Status)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "成功";
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "复制人员权限,从" + SourcePersonnalID.ToString() + "到" + DestPersonnalID.ToString(), 0, 0, 0, Dns.GetHostName());
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMsg = "提示：复制源人员序号不存在";
                                break;
                            case "-2":
                                ErrCode = "-4";
                                ErrMsg = "提示：目标人员序号不存在";
                                break;
                            case "-3":
                                ErrCode = "-5";
                                ErrMsg = "提示：复制源人员序号没有权限信息";
                                break;
                            default:
                                ErrCode = "-6";
                                ErrMsg = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-6";
                        ErrMsg = "提示：操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<PastePersonATG>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</PastePersonATG>"
                + "</Integration>";
            ErrorLog.Write("PastePersonATG,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 复制部门权限给个人
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATGFromDept(string AppKey, string TimeStamp, int DeptID, int PersonnalID, string ValidCode)
        {
            // Copies a department's access rights onto one person, then pushes the person's new
            // access to the controllers.
            ErrorLog.Write("PastePersonATGFromDept,复制部门权限给个人，入参，AppKey：" + AppKey + "，部门序号：" + DeptID.ToString() + "，人员序号：" + PersonnalID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserDeptRight = null; DataTable dtLocalUserPeronnalRight = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (tbl != null && tbl.Count > 1)
                    {
                        // Both tables are used here: department rights at index 0 for the source
                        // department and personnel rights at index 1 for the target person.
                        dtLocalUserDeptRight = tbl.TableArray[0];
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                        DataRow[] rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作部门序号为" + DeptID.ToString() + "的信息";
                        }
                        // When both checks fail, the person message overwrites the department
                        // message.
                        rows = dtLocalUserPeronnalRight.Select("PersonnelID=" + PersonnalID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作人员序号为" + PersonnalID.ToString() + "的信息";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The copy runs in the business layer and reports its outcome through "rtn".
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.PastePersonATGFromDept(DeptID, PersonnalID);
                    if (dt != null && dt.Rows.Count >= 0)
                    {
                        string Status = dt.Rows[0]["rtn"].ToString();
                        switch (Status)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "成功";
                                // The person's access details are read after the copy succeeds, so
                                // the push covers the rights the person holds now.
                                DataTable dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                                AutoDownLoadDPUParameter(AppKey, PersonnalID, dtTemp);
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "复制部门权限给个人,从部门" + DeptID.ToString() + "到人员" + PersonnalID.ToString(), 0, 0, 0, Dns.GetHostName());
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMsg = "提示：复制源部门序号不存在";
                                break;
                            case "-2":
                                ErrCode = "-4";
                                ErrMsg = "提示：目标人员序号不存在";
                                break;
                            case "-3":
                                ErrCode = "-5";
                                ErrMsg = "提示：复制源部门没有权限信息";
                                break;
                            default:
                                ErrCode = "-6";
                                ErrMsg = "提示：数据操作失败";
                                break;
                        }
                    }
                    else
                    {
                        // A null result maps to -1 here, while an unknown rtn maps to -6.
                        ErrCode = "-1";
                        ErrMsg = "提示：操作失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<PastePersonATGFromDept>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</PastePersonATGFromDept>"
                + "</Integration>";
            ErrorLog.Write("PastePersonATGFromDept,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 应用部门权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string ApplyDeptATG(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // Applies a department's access rights to its members, optionally including
            // sub-departments.
            ErrorLog.Write("ApplyDeptATG,应用部门权限，入参，AppKey：" + AppKey + "，部门序号：" + DeptID.ToString() + "，是否包括子部门：" + IncludeSubDept.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            // DeptID 0 is rejected before the checksum is checked, so such a request gets -1 even
            // with a bad ValidCode. Only the value 0 is tested here.
            if (DeptID == 0)
            {
                ErrCode = "-1";
                ErrMsg = "提示：部门序号不能小于等于零";
            }
            else
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    DataTable dtLocalUserDeptRight = null;
                    // Rights loading is skipped for the super user and for a blank AppKey.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The department rights at index 0 are taken when the TabList has any
                        // tables, and the target department must be listed in them.
                        if (tbl != null && tbl.Count > 0)
                        {
                            dtLocalUserDeptRight = tbl.TableArray[0];
                        }
                        DataRow[] rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作该部门信息";
                        }
                    }
                    if (ErrCode == "0")
                    {
                        // IncludeSubDept is forwarded unchanged. This method does no per-person
                        // work and no controller push.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.ApplyDeptATG(DeptID, IncludeSubDept);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            // rtn -1 (no such department) maps to -5, -2 (department has no
                            // rights) to -6, and anything else to -4.
                            string Status = dt.Rows[0]["rtn"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "应用部门权限,部门" + DeptID.ToString(), 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：该部门序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMsg = "提示：该部门没有权限信息";
                                    break;
                                default:
                                    ErrCode = "-4";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-4";
                            ErrMsg = "提示：操作失败";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "提示：验证校验码失败";
                }
            }
            XML = "<Integration>"
                + "<ApplyDeptATG>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</ApplyDeptATG>"
                + "</Integration>";
            ErrorLog.Write("ApplyDeptATG,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 添加/删除部门门禁权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string OperateDeptSecurityGroupID(string AppKey, string TimeStamp, int Type, int DeptID, int SecurityGroupID, string ValidCode)
        {
            // Adds (Type 1) or removes (Type 2) a security group on a department. The operator
            // needs rights to both the department and the group.
            ErrorLog.Write("OperateDeptSecurityGroupID,添加/删除部门门禁权限，入参，AppKey：" + AppKey + "，操作类型：" + Type.ToString() + "，部门序号：" + DeptID.ToString() + "，权限组序号：" + SecurityGroupID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserSecurityRight = null;
                DataTable dtLocalUserDeptRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (tbl != null && tbl.Count > 0)
                    {
                        dtLocalUserDeptRight = tbl.TableArray[0];
                        // A non-zero DeptID must be in the department rights. DeptID 0 skips this
                        // check.
                        if (DeptID != 0)
                        {
                            rows = dtLocalUserDeptRight.Select("DeptID=" + DeptID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该人员信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }
                    // Security-group rights are fetched for every non-super caller, including one
                    // who has already been refused. A non-zero SecurityGroupID must be listed in
                    // them.
                    dtLocalUserSecurityRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    if (SecurityGroupID != 0)
                    {
                        rows = dtLocalUserSecurityRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                        // A group failure overwrites any department failure. Both cases use -3,
                        // with different messages.
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作该权限组";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    // Types other than 1 and 2 return -3, the same code used for missing rights.
                    if (Type >= 1 && Type <= 2)
                    {
                        // No controller push follows a department change here, unlike the
                        // person-level variant.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.OperateDeptSecurityGroupID(Type, DeptID, SecurityGroupID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            string Status = dt.Rows[0]["rtn"].ToString();
                            // rtn -1 (no department) maps to -5, -2 (no group) to -6, -3 (already
                            // attached) to -7, -4 (not attached) to -8, -5 (bad type) to -9, and
                            // anything else to -1.
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    string Logdesc = string.Empty;
                                    // Each type writes its own log text with the department and
                                    // group IDs.
                                    if (Type == 1) { Logdesc = "新增部门权限,部门" + DeptID.ToString() + ",权限:" + SecurityGroupID.ToString(); }
                                    if (Type == 2) { Logdesc = "删除部门权限,部门" + DeptID.ToString() + ",权限:" + SecurityGroupID.ToString(); }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：该部门序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMsg = "提示：该权限组序号不存在";
                                    break;
                                case "-3":
                                    ErrCode = "-7";
                                    ErrMsg = "提示：该部门已有该权限组数据，不需再添加";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMsg = "提示：该部门没有该权限组数据，不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMsg = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-1";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-4";
                            ErrMsg = "提示：数据操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<OperateDeptSecurityGroupID>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</OperateDeptSecurityGroupID>"
                + "</Integration>";
            ErrorLog.Write("OperateDeptSecurityGroupID,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 添加/删除人员门禁权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string OperatePersonSecurityGroupID(string AppKey, string TimeStamp, int Type, int PersonnalID, int SecurityGroupID, string ValidCode)
        {
            // Adds or removes a security group on a person, then pushes the person's resulting
            // access to the controllers. Unlike the other methods, the log line here omits the
            // AppKey.
            ErrorLog.Write("OperatePersonSecurityGroupID,添加/删除人员门禁权限,入参：操作类型" + Type.ToString() + ",人员序号" + PersonnalID.ToString() + ",权限组序号" + SecurityGroupID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserSecurityRight = null;
                DataTable dtLocalUserPersonalRight = null;
                DataRow[] rows = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // Personnel rights at index 1 are read when the TabList has any tables. A
                    // non-zero PersonnalID must be listed there.
                    if (tbl != null && tbl.Count > 0)
                    {
                        dtLocalUserPersonalRight = tbl.TableArray[1];
                        if (PersonnalID != 0)
                        {
                            rows = dtLocalUserPersonalRight.Select("PersonnelID=" + PersonnalID.ToString());
                            if (rows.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "提示：没有权限操作该人员信息";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员信息";
                    }
                    // Security-group rights are fetched for every non-super caller. A non-zero
                    // SecurityGroupID must be listed there, and a failure here overwrites the
                    // person's -3 message.
                    dtLocalUserSecurityRight = ServiceFactory.ParkCommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    if (SecurityGroupID != 0)
                    {
                        rows = dtLocalUserSecurityRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                        if (rows.Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：没有权限操作该权限组";
                        }
                    }
                }
                if (ErrCode == "0")
                {
                    if (Type >= 1 && Type <= 2)
                    {
                        // Type 1 adds and Type 2 removes, as the log text below shows.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.OperatePersonSecurityGroupID(Type, PersonnalID, SecurityGroupID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            string Status = dt.Rows[0]["rtn"].ToString();
                            switch (Status)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    // After success the person's current access details are read
                                    // again and pushed, so a removal is sent using the rights that
                                    // remain.
                                    DataTable dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                                    AutoDownLoadDPUParameter(AppKey, PersonnalID, dtTemp);
                                    string Logdesc = string.Empty;
                                    if (Type == 1) { Logdesc = "新增人员权限,人员" + PersonnalID.ToString() + ",权限:" + SecurityGroupID.ToString(); }
                                    if (Type == 2) { Logdesc = "删除人员权限,人员" + PersonnalID.ToString() + ",权限:" + SecurityGroupID.ToString(); }
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, Logdesc, 0, 0, 0, Dns.GetHostName());
                                    break;
                                // The rtn mapping matches OperateDeptSecurityGroupID: -1 to -5, -2
                                // to -6, -3 to -7, -4 to -8, -5 to -9, and anything else to -1.
                                case "-1":
                                    ErrCode = "-5";
                                    ErrMsg = "提示：该人员序号不存在";
                                    break;
                                case "-2":
                                    ErrCode = "-6";
                                    ErrMsg = "提示：该权限组序号不存在";
                                    break;
                                case "-3":
                                    ErrCode = "-7";
                                    ErrMsg = "提示：该人员已有该权限组数据，不需再添加";
                                    break;
                                case "-4":
                                    ErrCode = "-8";
                                    ErrMsg = "提示：该人员没有该权限组数据，不能删除";
                                    break;
                                case "-5":
                                    ErrCode = "-9";
                                    ErrMsg = "提示：没有该操作类型";
                                    break;
                                default:
                                    ErrCode = "-1";
                                    ErrMsg = "提示：数据操作失败";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：操作失败";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：操作类型参数不正确";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<OperatePersonSecurityGroupID>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</OperatePersonSecurityGroupID>"
                + "</Integration>";
            ErrorLog.Write("OperatePersonSecurityGroupID,返回数据:" + XML);
            return XML;
        }

        #region 自动下载
        /// <summary>
        /// 下载DPU参数
        /// </summary>
        /// <returns>true 成功 false 失败</returns>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnalID, DataTable dtPersonAccessSecurityGroups)
        {
            // Pushes a person's access to every controller listed in dtPersonAccessSecurityGroups.
            // It opens the TCP link, logs in, writes one command block per row, then logs out. The
            // return value is true only if the last row's write succeeded.
            ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString() + ",rowsNum:" + dtPersonAccessSecurityGroups.Rows.Count.ToString());
            bool flag = false;
            // An empty table returns false without opening a connection.
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // _tcpClient is connected lazily. GetTcpClient only logs a failed connect, and
                    // the GetStream call below then throws, which is caught at the end of this
                    // method and returns false.
                    if (!_tcpClient.Connected)
                    {
                        GetTcpClient();
                    }
                    NetworkStream stream = _tcpClient.GetStream();
                    // The login password is looked up from AppKey, and the same password is used
                    // again for the logout block.
                    string pwd = ServiceFactory.ParkCommQueryBLL.GetLoginPwd(AppKey);
                    // LoginParkClient returns true once its block has been written. No reply is
                    // read, so a rejected login is not detected here.
                    if (LoginParkClient(AppKey, pwd))
                    {
                        // One command block is written for each access row, on the same stream and
                        // within one login session.
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                // The row's LineID selects the line whose LocalName becomes the
                                // receiver field of the command block. LocalName stays empty when
                                // the line is not found.
                                DataTable dtLine = ServiceFactory.ParkCommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));
                                // CardNo and CardPINID are read from row 0 on every pass, so all
                                // blocks carry the same card and PIN. An empty card number sends
                                // 0.
                                string CardNo = dtPersonAccessSecurityGroups.Rows[0]["CardNo"].ToString();
                                ulong CardNum = 0;
                                if (!string.IsNullOrEmpty(CardNo))
                                {
                                    CardNum = ulong.Parse(CardNo);
                                }
                                int Pin = 0;
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString()))
                                {
                                    Pin = int.Parse(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString());
                                }
                                string LocalName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    LocalName = dtLine.Rows[0]["LocalName"].ToString();
                                }
                                // param fills Combination's slots in order: main command,
                                // sub-command 10, LineID, DPUID, the card's high and low 32 bits,
                                // the PIN, three zeros, sender host, receiver LocalName and an
                                // empty message. For example, card number 4294967301 splits into
                                // high 1 and low 5.
                                object[] param = { 8589934592, 10, dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(), ((UInt64)CardNum & 0xFFFFFFFF00000000) >> 32, (UInt64)CardNum & 0x00000000FFFFFFFF, Pin, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                Socket.TParkCommBlock tparkstruct = Combination(param);
                                // Socket.StructToBytes turns the filled block into the bytes
                                // written to the stream.
                                Byte[] bytes = Socket.StructToBytes(tparkstruct);
                                stream.Write(bytes, 0, bytes.Length);
                                // flag is overwritten on every row. A failing row followed by a
                                // successful one returns true, and only the failure is logged.
                                flag = true;
                            }
                            catch (Exception ex)
                            {
                                flag = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数1：" + ex.Message);
                            }
                        }
                        // StopLinkParkClient sends the logout block, closes the stream and closes
                        // _tcpClient in its finally block. The stream is then closed a second time
                        // here.
                        StopLinkParkClient(AppKey, pwd);
                        stream.Close();
                        stream.Dispose();
                    }
                    else
                    {
                        flag = false;
                    }
                }
                catch (Exception ex)
                {
                    flag = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数2：" + ex.Message);
                }
            }
            else
            {
                flag = false;
            }
            return flag;
        }
        #endregion

        /// <summary>
        /// 下载控制器所有参数
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string DownloadControllerAllParameters(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            // Asks the parking client to download all parameters to one controller. No operator
            // rights are checked, and only the checksum guards the call.
            ErrorLog.Write("DownloadControllerAllParameters,下载控制器所有参数，入参，AppKey：" + AppKey + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;

            // A negative LineID or DpuID sets -1 before the checksum is checked, and a later
            // checksum failure replaces it with -2.
            if (LineID < 0 || DpuID < 0)
            {
                ErrCode = "-1";
                ErrMsg = "提示：线路和控制器参数不能小于0";
            }
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The download is attempted only when both IDs were non-negative.
                if (ErrCode == "0")
                {
                    try
                    {
                        if (!_tcpClient.Connected)
                        {
                            GetTcpClient();
                        }
                        // The stream is taken before login. If the connection failed, GetStream
                        // throws and the catch below reports -4.
                        NetworkStream stream = _tcpClient.GetStream();
                        string pwd = ServiceFactory.ParkCommQueryBLL.GetLoginPwd(AppKey);
                        if (LoginParkClient(AppKey, pwd))
                        {
                            // The line's LocalName, or an empty string, becomes the receiver field
                            // of the block.
                            DataTable dtLine = ServiceFactory.ParkCommQueryBLL.GetLines(LineID);
                            string LocalName = string.Empty;
                            if (dtLine != null && dtLine.Rows.Count > 0)
                            {
                                LocalName = dtLine.Rows[0]["LocalName"].ToString();
                            }
                            // Sub-command 1 is sent with LineID and DpuID as Parameter1 and
                            // Parameter2 and every other numeric slot at 0.
                            object[] param = { 8589934592, 1, LineID, DpuID, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                            Socket.TParkCommBlock tparkstruct = Combination(param);
                            Byte[] bytes = Socket.StructToBytes(tparkstruct);
                            // GetStream is called again and returns the client's stream for the
                            // write.
                            stream = _tcpClient.GetStream();
                            stream.Write(bytes, 0, bytes.Length);
                            // Success means only that the bytes were written. No acknowledgement
                            // is read from the client.
                            ErrCode = "0";
                            ErrMsg = "成功";
                            // The logout is sent before the operator log entry is written, so the
                            // log records a request that has already been sent.
                            StopLinkParkClient(AppKey, pwd);
                            stream.Close();
                            stream.Dispose();
                            ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "下载控制器所有参数,LineID:" + LineID.ToString() + ",ControllerID：" + DpuID.ToString(), 0, 0, 0, Dns.GetHostName());
                        }
                        else
                        {
                            // LoginParkClient returns false only when it caught an exception,
                            // which is reported here as -3.
                            ErrCode = "-3";
                            ErrMsg = "提示：登陆Park3100系统失败";
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrCode = "-4";
                        ErrMsg = "提示：连接Park3100系统失败";
                        ErrorLog.Write("DownloadControllerAllParameters,下载控制器参数异常：" + ex.Message);
                    }
                    finally
                    {
                        // The finally block closes _tcpClient whatever happened, including after
                        // StopLinkParkClient has already closed it.
                        _tcpClient.Close();
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<DownloadControllerAllParameters>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</DownloadControllerAllParameters>"
                + "</Integration>";
            ErrorLog.Write("DownloadControllerAllParameters,返回数据:" + XML);
            return XML;

        }

        /// <summary>
        /// 按个人下载控制器参数
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUByPersonnel(string AppKey, string TimeStamp, int PersonnalID, string ValidCode)
        {
            // Asks the parking client to download parameters to each controller the person has
            // access to, with one block per access row.
            ErrorLog.Write("DownloadDPUByPersonnel,按个人下载控制器参数，入参，AppKey：" + AppKey + "，人员序号：" + PersonnalID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The person's access details decide which controllers are addressed. No rows
                // gives -1 without connecting.
                DataTable dtTemp = ServiceFactory.ParkCommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnalID);
                if (dtTemp != null && dtTemp.Rows.Count > 0)
                {
                    try
                    {
                        if (!_tcpClient.Connected)
                        {
                            GetTcpClient();
                        }
                        string pwd = ServiceFactory.ParkCommQueryBLL.GetLoginPwd(AppKey);
                        // Login happens before the stream is taken here, whereas the other
                        // download methods take the stream first.
                        if (LoginParkClient(AppKey, pwd))
                        {
                            NetworkStream stream = _tcpClient.GetStream();
                            for (int i = 0; i < dtTemp.Rows.Count; i++)
                            {
                                // int.Parse on the row's LineID throws for non-numeric text. With
                                // no per-row catch, that stops the loop and lands in the outer
                                // catch as -4.
                                DataTable dtLine = ServiceFactory.ParkCommQueryBLL.GetLines(int.Parse(dtTemp.Rows[i]["LineID"].ToString()));
                                string LocalName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    LocalName = dtLine.Rows[0]["LocalName"].ToString();
                                }
                                // This block differs from the security-group download only in
                                // Parameter3, which is 1 here and 0 there. Lines and devices come
                                // from the row's LineID and DeviceID columns.
                                object[] param = { 8589934592, 1, dtTemp.Rows[i]["LineID"].ToString(), dtTemp.Rows[i]["DeviceID"].ToString(), 1, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                Socket.TParkCommBlock tparkstruct = Combination(param);
                                Byte[] bytes = Socket.StructToBytes(tparkstruct);
                                stream.Write(bytes, 0, bytes.Length);
                                ErrCode = "0";
                                ErrMsg = "成功";
                                // An operator log entry is written for every controller row, not
                                // once per request.
                                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "按个人下载控制器参数", 0, 0, 0, Dns.GetHostName());
                            }
                            StopLinkParkClient(AppKey, pwd);
                            stream.Close();
                            stream.Dispose();
                        }
                        else
                        {
                            // A failed login is reported as -4 here, where the other download
                            // methods use -3.
                            ErrCode = "-4";
                            ErrMsg = "提示：连接Park3100系统失败";
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrCode = "-4";
                        ErrMsg = "提示：连接Park3100系统失败";
                        ErrorLog.Write("DownloadDPUByPersonnel,按个人下载控制器参数异常：" + ex.Message);
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有个人权限数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<DownloadDPUByPersonnel>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</DownloadDPUByPersonnel>"
                + "</Integration>";
            ErrorLog.Write("DownloadDPUByPersonnel,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 按照门禁权限组下载控制器参数
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUBySecurityGroup(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Asks the parking client to download parameters to every controller used by a
            // security group.
            ErrorLog.Write("DownloadDPUBySecurityGroup,按照门禁权限组下载控制器参数，入参，AppKey：" + AppKey + "，权限组序号：" + SecurityGroupID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // GetAccessSecurityGroupsForDownLoad lists the lines and devices of the group. No
                // rows gives -1 without connecting.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetAccessSecurityGroupsForDownLoad(SecurityGroupID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        if (!_tcpClient.Connected)
                        {
                            GetTcpClient();
                        }
                        NetworkStream stream = _tcpClient.GetStream();
                        string pwd = ServiceFactory.ParkCommQueryBLL.GetLoginPwd(AppKey);
                        if (LoginParkClient(AppKey, pwd))
                        {
                            // Each row is written inside its own try block, so one bad row does
                            // not stop the rest.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    DataTable dtLine = ServiceFactory.ParkCommQueryBLL.GetLines(int.Parse(dt.Rows[i]["LineID"].ToString()));
                                    string LocalName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        LocalName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    object[] param = { 8589934592, 1, dt.Rows[i]["LineID"].ToString(), dt.Rows[i]["DeviceID"].ToString(), 0, 0, 0, 0, 0, 0, Dns.GetHostName(), LocalName, "" };
                                    Socket.TParkCommBlock tparkstruct = Combination(param);
                                    Byte[] bytes = Socket.StructToBytes(tparkstruct);
                                    stream.Write(bytes, 0, bytes.Length);
                                    // ErrCode is reset to "0" after each successful row. A failed
                                    // row followed by a successful one therefore ends as success,
                                    // and ErrCode reflects the last row.
                                    ErrCode = "0";
                                    ErrMsg = "成功";
                                    ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "按照门禁权限组下载控制器参数", 0, 0, 0, Dns.GetHostName());
                                }
                                catch (Exception ex)
                                {
                                    // A failed row sets -4. The log label reuses the
                                    // DownloadDPUByPersonnel name.
                                    ErrCode = "-4";
                                    ErrMsg = "提示：连接Park3100系统失败";
                                    ErrorLog.Write("DownloadDPUByPersonnel,按照门禁权限组下载控制器参数异常：" + ex.Message);
                                }
                            }
                            StopLinkParkClient(AppKey, pwd);
                            stream.Close();
                            stream.Dispose();
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "提示：登陆Park3100系统失败";
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrCode = "-4";
                        ErrMsg = "提示：连接Park3100系统失败";
                        ErrorLog.Write("DownloadDPUByPersonnel,按照门禁权限组下载控制器参数异常2：" + ex.Message);
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有权限数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<DownloadDPUBySecurityGroup>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</DownloadDPUBySecurityGroup>"
                + "</Integration>";
            ErrorLog.Write("DownloadDPUBySecurityGroup,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取刷卡记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransCardLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnalID, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Returns card-swipe records for a time window of at most 90 days, with optional
            // person, line, controller and dot filters. No operator rights apply.
            ErrorLog.Write("GetTransCardLog,获取刷卡记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，人员序号：" + PersonnalID.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            // Log queries build the body with a StringBuilder instead of string +=, because they
            // can return many rows.
            StringBuilder Body = new StringBuilder("");

            // The window is limited through TimeSpan.Days, which counts whole days. 90 days and 23
            // hours gives Days 90 and is accepted, 91 days is rejected with -1 before the
            // checksum, and an EndTime before StartTime gives a negative count and passes.
            if ((EndTime - StartTime).Days > 90)
            {
                ErrCode = "-1";
                ErrMsg = "提示：查询间隔时间不能超过90天。";
            }
            else
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // All filters are forwarded as received. Zero values are left for the business
                    // layer to interpret.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransCardLog(StartTime, EndTime, PersonnalID, LineID, DpuID, DotID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                string EvTime = string.Empty;
                                try
                                {
                                    // EVTime keeps the time of day, formatted as yyyy-MM-dd
                                    // HH:mm:ss. Unparsable text is written raw.
                                    EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                    EvTime = dt.Rows[i]["EVTime"].ToString();
                                }
                                // Names, device, dot, event and address names are escaped, while
                                // card values and codes are written raw.
                                Body.Append("<Item>"
                                  + "<EVTime>" + EvTime + "</EVTime>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                                  + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                                  + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                  + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                  + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                                  + "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                  + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                  + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                  + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                  + "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>"
                                  + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                                  + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                  + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                  + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                  + "<EVName>" + StringUnit.GetXmlValue(dt.Rows[i]["EVCHSName"].ToString()) + "</EVName>"
                                  + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                  + "</Item>");
                            }
                            catch (Exception ex)
                            {
                                // A failing row is logged with the request's time window and
                                // device filters, then skipped.
                                ErrorLog.Write("GetTransCardLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                            }
                        }
                        if (Body.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "提示：验证校验码失败";
                }
            }
            XML = "<Integration>"
                + "<GetTransCardLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransCardLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransCardLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取门禁设备事件记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransEventLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Returns device event records for a time window. There is no 90-day limit here and no
            // operator rights filter.
            ErrorLog.Write("GetTransEventLog,获取门禁设备事件记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder("");

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The window and device filters are forwarded unchanged.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransEventLog(StartTime, EndTime, LineID, DpuID, DotID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string EvTime = string.Empty;
                            try
                            {
                                // The event time keeps hours, minutes and seconds, as in
                                // GetTransCardLog.
                                EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                EvTime = dt.Rows[i]["EVTime"].ToString();
                            }
                            // Each item describes a device event without any person or card
                            // fields.
                            Body.Append("<Item>"
                              + "<EVTime>" + EvTime + "</EVTime>"
                              + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                              + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                              + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                              + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                              + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                              + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                              + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                              + "<EVName>" + StringUnit.GetXmlValue(dt.Rows[i]["EVCHSName"].ToString()) + "</EVName>"
                              + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                              + "</Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransEventLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }
                    if (Body.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransEventLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransEventLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransEventLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 用户登陆
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string UserLogin(string AppKey, string TimeStamp, string HostName, string ValidCode)
        {
            // Records a login for AppKey from HostName once the checksum passes.
            ErrorLog.Write("UserLogin,用户登陆，入参，AppKey：" + AppKey);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;

            // Success depends only on ValidateMD5. With MD5 checking off, every login succeeds.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                ErrCode = "0";
                ErrMsg = "用户登陆成功";
                // The value 1 passed to UserLoginOrLogout marks a login, and UserLogout passes 2.
                ServiceFactory.ParkCommQueryBLL.UserLoginOrLogout(AppKey, HostName, 1);
                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "用户登陆", 0, 0, 0, Dns.GetHostName());
            }
            else
            {
                // A failed checksum gives -1 here, not the -2 that the data methods use.
                ErrCode = "-1";
                ErrMsg = "提示：用户登陆失败";
            }
            XML = "<Integration>"
                + "<UserLogin>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</UserLogin>"
                + "</Integration>";
            ErrorLog.Write("UserLogin,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 用户注销登陆
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string UserLogout(string AppKey, string TimeStamp, string HostName, string ValidCode)
        {
            // Records a logout for AppKey from HostName once the checksum passes.
            ErrorLog.Write("UserLogout,用户注销登陆，入参，AppKey：" + AppKey);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                ErrCode = "0";
                ErrMsg = "用户注销登陆成功";
                // The value 2 marks a logout for the same host-based record.
                ServiceFactory.ParkCommQueryBLL.UserLoginOrLogout(AppKey, HostName, 2);
                ServiceFactory.ParkCommQueryBLL.WriteOperatorLog(AppKey, "用户注销登陆", 0, 0, 0, Dns.GetHostName());
            }
            else
            {
                // As with login, a checksum failure is reported as -1.
                ErrCode = "-1";
                ErrMsg = "提示：用户注销登陆失败";
            }
            XML = "<Integration>"
                + "<UserLogout>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</UserLogout>"
                + "</Integration>";
            ErrorLog.Write("UserLogout,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 分页获取刷卡记录
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Language"></param>
        /// <param name="PageIdx"></param>
        /// <param name="NumPerPage"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransCardLogPagination(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnalID, int LineID, int DpuID, int DotID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Returns one page of swipe records. The event name is chosen by Language, and there
            // is no 90-day limit.
            ErrorLog.Write("GetTransCardLogPagination,分页获取刷卡记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，人员序号：" + PersonnalID.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString() + "，页码：" + PageIdx.ToString() + "，每页记录数：" + NumPerPage.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder("");
            // The page totals stay 0 when the page is empty and are echoed in the head with
            // PageIdx.
            int TotalPage = 0, TotalRecord = 0;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Paging and filtering happen in the business layer. This method only formats rows
                // and copies the totals.
                InfoFacadePageingUnit pu = ServiceFactory.ParkCommQueryBLL.GetTransCardLogPagination(StartTime, EndTime, PersonnalID, LineID, DpuID, DotID, PageIdx, NumPerPage);
                if (pu != null && pu.ResultDataTable != null && pu.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = pu.ResultDataTable;
                    TotalPage = pu.TotalPage;
                    TotalRecord = pu.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {

                                string EvTime = string.Empty;
                                string EvName = string.Empty;
                                try
                                {
                                    EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                    EvTime = dt.Rows[i]["EVTime"].ToString();
                                }
                                // Language is trimmed and upper-cased, so " eng " selects the
                                // English name, "CHT" the traditional-Chinese name, and anything
                                // else the simplified-Chinese name. A null Language throws inside
                                // the row's try block, so every row is logged and skipped.
                                switch (Language.Trim().ToUpper())
                                {
                                    case "ENG":
                                        EvName = dt.Rows[i]["EVENGName"].ToString();
                                        break;
                                    case "CHS":
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                    case "CHT":
                                        EvName = dt.Rows[i]["EVCHTName"].ToString();
                                        break;
                                    default:
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                }
                                // Only LastName is written unescaped among the name fields, and
                                // EVName carries the language-selected text.
                                Body.Append("<Item>"
                                  + "<EVTime>" + EvTime + "</EVTime>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                                  + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                                  + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                  + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                  + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                                  + "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                  + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                  + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                  + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                  + "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>"
                                  + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                                  + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                  + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                  + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                  + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                                  + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                  + "</Item>");
                            }
                            catch (Exception ex)
                            {
                                // The log label here reads "GetTransCardLog", the name of the
                                // non-paged method.
                                ErrorLog.Write("GetTransCardLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                            }
                        }
                        if (Body.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The wrapper element is GetTransCardLog, not the method's own name. The head carries
            // the page totals.
            XML = "<Integration>"
                + "<GetTransCardLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransCardLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransCardLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取刷卡记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransCardRealTimeLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnalID, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Returns up to Num swipe records selected by AutoID. The head carries the highest
            // AutoID in the batch.
            ErrorLog.Write("GetTransCardRealTimeLog,分页获取刷卡记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，人员序号：" + PersonnalID.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString() + "，數量：" + Num.ToString() + "，语言：" + Language + "，AutoID：" + AutoID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder("");
            // MaxAutoID starts at -1 and is reported as -1 when the batch is empty or no row has a
            // parsable AutoID.
            int MaxAutoID = -1;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Num and AutoID are forwarded to the business layer, which selects the records.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransCardRealTimeLog(StartTime, EndTime, PersonnalID, LineID, DpuID, DotID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {

                            string EvTime = string.Empty;
                            string EvName = string.Empty;
                            try
                            {
                                EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                EvTime = dt.Rows[i]["EVTime"].ToString();
                            }
                            // The Language switch behaves as in the paged method, with simplified
                            // Chinese as the default.
                            switch (Language.Trim().ToUpper())
                            {
                                case "ENG":
                                    EvName = dt.Rows[i]["EVENGName"].ToString();
                                    break;
                                case "CHS":
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                                case "CHT":
                                    EvName = dt.Rows[i]["EVCHTName"].ToString();
                                    break;
                                default:
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                            }
                            try
                            {
                                // The largest AutoID in the batch is kept. Rows with 101, 105 and
                                // 103 report 105, and a non-numeric AutoID is skipped by the empty
                                // catch.
                                if (Int32.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxAutoID)
                                {
                                    MaxAutoID = Int32.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch
                            {
                            }
                            // The item layout matches GetTransCardLogPagination.
                            Body.Append("<Item>"
                              + "<EVTime>" + EvTime + "</EVTime>"
                              + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                              + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                              + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                              + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                              + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                              + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                              + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                              + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                              + "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                              + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                              + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                              + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                              + "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>"
                              + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                              + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                              + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                              + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                              + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                              + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                              + "</Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransCardRealTimeLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }
                    if (Body.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The head reports the batch's highest AutoID instead of paging totals.
            XML = "<Integration>"
                + "<GetTransCardRealTimeLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><AutoID>" + MaxAutoID + "</AutoID></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransCardRealTimeLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransCardRealTimeLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 分页获取门禁设备事件记录
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Language"></param>
        /// <param name="PageIdx"></param>
        /// <param name="NumPerPage"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransEventLogPagination(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int LineID, int DpuID, int DotID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Returns one page of device event records, with the event name chosen by Language.
            ErrorLog.Write("GetTransEventLogPagination,分页获取门禁设备事件记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString() + "，页码：" + PageIdx.ToString() + "，每页记录数：" + NumPerPage.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            StringBuilder Body = new StringBuilder("");
            string GroupName = string.Empty;
            // The totals default to 0. The stray second semicolon is an empty statement.
            int TotalPage = 0, TotalRecord = 0; ;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The window, device filters and paging are forwarded to the business layer.
                InfoFacadePageingUnit pu = ServiceFactory.ParkCommQueryBLL.GetTransEventLogPagination(StartTime, EndTime, LineID, DpuID, DotID, PageIdx, NumPerPage);
                if (pu != null && pu.ResultDataTable != null && pu.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = pu.ResultDataTable;
                    TotalPage = pu.TotalPage;
                    TotalRecord = pu.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                string EvTime = string.Empty;
                                string EvName = string.Empty;
                                try
                                {
                                    EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                    EvTime = dt.Rows[i]["EVTime"].ToString();
                                }
                                // Unrecognised or lower-case-padded codes fall back to, or
                                // normalise towards, the simplified-Chinese name, in the same way
                                // as the swipe methods.
                                switch (Language.Trim().ToUpper())
                                {
                                    case "ENG":
                                        EvName = dt.Rows[i]["EVENGName"].ToString();
                                        break;
                                    case "CHS":
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                    case "CHT":
                                        EvName = dt.Rows[i]["EVCHTName"].ToString();
                                        break;
                                    default:
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                }
                                Body.Append("<Item>"
                                  + "<EVTime>" + EvTime + "</EVTime>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                                  + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                                  + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                                  + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                  + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                                  + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                  + "</Item>");
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetTransEventLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                            }
                        }
                        if (Body.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            // The wrapper element here is GetTransEventLog, not the method's own name.
            XML = "<Integration>"
                + "<GetTransEventLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransEventLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransEventLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取门禁设备事件实时记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransEventRealTimeLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int LineID, int DpuID, int DotID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Returns up to Num device event records selected by AutoID, and reports the highest
            // AutoID in the head.
            ErrorLog.Write("GetTransEventRealTimeLog,获取门禁设备事件实时记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，门点序号：" + DotID.ToString() + "，数量：" + Num.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            StringBuilder Body = new StringBuilder("");
            string GroupName = string.Empty;
            // MaxAutoID stays -1 unless a row has a parsable AutoID.
            int MaxAutoID = -1;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Num and AutoID are forwarded to GetTransEventLogRealTime.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransEventLogRealTime(StartTime, EndTime, LineID, DpuID, DotID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string EvTime = string.Empty;
                            string EvName = string.Empty;
                            try
                            {
                                EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                EvTime = dt.Rows[i]["EVTime"].ToString();
                            }
                            switch (Language.Trim().ToUpper())
                            {
                                case "ENG":
                                    EvName = dt.Rows[i]["EVENGName"].ToString();
                                    break;
                                case "CHS":
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                                case "CHT":
                                    EvName = dt.Rows[i]["EVCHTName"].ToString();
                                    break;
                                default:
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                            }
                            try
                            {
                                // Each row's AutoID is compared with the running maximum, and
                                // non-numeric values are ignored.
                                if (Int32.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxAutoID)
                                {
                                    MaxAutoID = Int32.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch { }

                            Body.Append("<Item>"
                              + "<EVTime>" + EvTime + "</EVTime>"
                              + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                              + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                              + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                              + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                              + "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>"
                              + "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>"
                              + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                              + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                              + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                              + "</Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransEventRealTimeLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }
                    if (Body.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransEventRealTimeLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><AutoID>" + MaxAutoID + "</AutoID></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransEventRealTimeLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransEventRealTimeLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 分页获取车辆进出记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitLogPagination(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int InOrOut, int PersonnalID, int CardType, int LineID, int DpuID, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Returns one page of vehicle in/out records. The TimeStamp is logged here, unlike in
            // most methods.
            ErrorLog.Write("GetTransitLogPagination,分页获取车辆进出记录，入参，AppKey：" + AppKey + ",TimeStamp:" + TimeStamp + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + ",InOrOut:" + InOrOut.ToString() + "，人员序号：" + PersonnalID.ToString() + "，卡类型：" + CardType.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，页码：" + PageIdx.ToString() + "，每页记录数：" + NumPerPage.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder();
            int TotalPage = 0, TotalRecord = 0;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The direction (InOrOut), person, card type, line and controller filters are
                // forwarded together with the paging values.
                InfoFacadePageingUnit pu = ServiceFactory.ParkCommQueryBLL.GetTransitLogPagination(StartTime, EndTime, InOrOut, PersonnalID, CardType, LineID, DpuID, PageIdx, NumPerPage);
                if (pu != null && pu.ResultDataTable != null && pu.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = pu.ResultDataTable;
                    TotalPage = pu.TotalPage;
                    TotalRecord = pu.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                string EvTime = string.Empty;
                                string EvName = string.Empty;
                                try
                                {
                                    // The event time keeps the time of day.
                                    EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                    EvTime = dt.Rows[i]["EVTime"].ToString();
                                }

                                // Columns are renamed on output: Evttext becomes Description,
                                // opname becomes OperatorName, CarNum becomes CarNo and
                                // CardTypeName becomes CardType. Cash and FactCash are written raw
                                // here, not reformatted.
                                Body.Append("<Item>"
                                  + "<EVTime>" + EvTime + "</EVTime>"
                                  + "<InOrOutName>" + dt.Rows[i]["InOrOutName"].ToString() + "</InOrOutName>"
                                  + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                  + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                  + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                                  + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                  + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                                  + "<CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo>"
                                  + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                  + "<CardType>" + dt.Rows[i]["CardTypeName"].ToString() + "</CardType>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                                  + "<Description>" + dt.Rows[i]["Evttext"].ToString() + "</Description>"
                                  + "<OperatorName>" + StringUnit.GetXmlValue(dt.Rows[i]["opname"].ToString()) + "</OperatorName>"
                                  + "<StayTime>" + dt.Rows[i]["StayTime"].ToString() + "</StayTime>"
                                  + "<Cash>" + dt.Rows[i]["Cash"].ToString() + "</Cash>"
                                  + "<FactCash>" + dt.Rows[i]["FactCash"].ToString() + "</FactCash>"
                                  + "<CarNo>" + dt.Rows[i]["CarNum"].ToString() + "</CarNo>"
                                  + "<VisitCompany>" + dt.Rows[i]["VisitCompany"].ToString() + "</VisitCompany>"
                                  + "</Item>");
                            }
                            catch (Exception ex)
                            {
                                // A failing row is logged with the window and device filters, then
                                // skipped.
                                ErrorLog.Write("GetTransitLogPagination,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                            }
                        }
                        if (Body.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransitLogPagination>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransitLogPagination>"
                + "</Integration>";
            ErrorLog.Write("GetTransitLogPagination,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取车辆进出实时记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransitRealTimeLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int InOrOut, int PersonnalID, int CardType, int LineID, int DpuID, int Num, int AutoID, string ValidCode)
        {
            // Returns up to Num vehicle in/out records selected by AutoID, with the highest AutoID
            // reported in the head.
            ErrorLog.Write("GetTransitRealTimeLog,获取车辆进出实时记录，入参，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，InOrOut：" + InOrOut.ToString() + "，人员序号：" + PersonnalID.ToString() + "，卡类型：" + CardType.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，數量：" + Num.ToString() + "，AutoID：" + AutoID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder();
            int MaxAutoID = -1;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // All filters plus Num and AutoID are forwarded unchanged.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransitRealTimeLog(StartTime, EndTime, InOrOut, PersonnalID, CardType, LineID, DpuID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string EvTime = string.Empty;
                            string EvName = string.Empty;
                            try
                            {
                                EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                EvTime = dt.Rows[i]["EVTime"].ToString();
                            }
                            try
                            {
                                // The running maximum of AutoID goes into the head. A batch
                                // without a parsable AutoID reports -1.
                                if (Int32.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxAutoID)
                                {
                                    MaxAutoID = Int32.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch { }

                            // The item layout matches GetTransitLogPagination.
                            Body.Append("<Item>"
                              + "<EVTime>" + EvTime + "</EVTime>"
                              + "<InOrOutName>" + dt.Rows[i]["InOrOutName"].ToString() + "</InOrOutName>"
                              + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                              + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                              + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                              + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                              + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                              + "<CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo>"
                              + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                              + "<CardType>" + dt.Rows[i]["CardTypeName"].ToString() + "</CardType>"
                              + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                              + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                              + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                              + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                              + "<Description>" + dt.Rows[i]["Evttext"].ToString() + "</Description>"
                              + "<OperatorName>" + StringUnit.GetXmlValue(dt.Rows[i]["opname"].ToString()) + "</OperatorName>"
                              + "<StayTime>" + dt.Rows[i]["StayTime"].ToString() + "</StayTime>"
                              + "<Cash>" + dt.Rows[i]["Cash"].ToString() + "</Cash>"
                              + "<FactCash>" + dt.Rows[i]["FactCash"].ToString() + "</FactCash>"
                              + "<CarNo>" + dt.Rows[i]["CarNum"].ToString() + "</CarNo>"
                              + "<VisitCompany>" + dt.Rows[i]["VisitCompany"].ToString() + "</VisitCompany>"
                              + "</Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransitRealTimeLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                        }
                    }
                    if (Body.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransitRealTimeLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><AutoID>" + MaxAutoID + "</AutoID></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransitRealTimeLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransitRealTimeLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 分页获取区域变动记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransAreaLogPagination(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnalID, int CardType, int LineID, int DpuID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Returns one page of area-change records, with the event name chosen by Language.
            ErrorLog.Write("GetTransAreaLogPagination,分页获取区域变动记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，人员序号：" + PersonnalID.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，卡类型：" + CardType.ToString() + "，页码：" + PageIdx.ToString() + "，每页记录数：" + NumPerPage.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder("");
            int TotalPage = 0, TotalRecord = 0;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The window, person, card type and device filters are forwarded together with the
                // paging values.
                InfoFacadePageingUnit pu = ServiceFactory.ParkCommQueryBLL.GetTransAreaLogPagination(StartTime, EndTime, PersonnalID, CardType, LineID, DpuID, PageIdx, NumPerPage);
                if (pu != null && pu.ResultDataTable != null && pu.ResultDataTable.Rows.Count > 0)
                {
                    DataTable dt = pu.ResultDataTable;
                    TotalPage = pu.TotalPage;
                    TotalRecord = pu.TotalRecord;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                string EvTime = string.Empty;
                                string EvName = string.Empty;
                                try
                                {
                                    EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                    EvTime = dt.Rows[i]["EVTime"].ToString();
                                }
                                // The event name column is chosen by the trimmed, upper-cased
                                // Language code, with simplified Chinese as the default.
                                switch (Language.Trim().ToUpper())
                                {
                                    case "ENG":
                                        EvName = dt.Rows[i]["EVENGName"].ToString();
                                        break;
                                    case "CHS":
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                    case "CHT":
                                        EvName = dt.Rows[i]["EVCHTName"].ToString();
                                        break;
                                    default:
                                        EvName = dt.Rows[i]["EVCHSName"].ToString();
                                        break;
                                }
                                // Each item holds the event, the person, the card and the device
                                // fields. Names are escaped.
                                Body.Append("<Item>"
                                  + "<EVTime>" + EvTime + "</EVTime>"
                                  + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                                  + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                                  + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                                  + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                                  + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                                  + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                  + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                  + "<CardType>" + dt.Rows[i]["CardTypeName"].ToString() + "</CardType>"
                                  + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                                  + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                                  + "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                                  + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                                  + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                                  + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                                  + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                                  + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                                  + "</Item>");
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetTransAreaLogPagination,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                            }
                        }
                        if (Body.ToString().Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransAreaLogPagination>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransAreaLogPagination>"
                + "</Integration>";
            ErrorLog.Write("GetTransAreaLogPagination,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 分页获取区域变动记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetTransAreaRealTimeLog(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int PersonnalID, int CardType, int LineID, int DpuID, int Num, string Language, int AutoID, string ValidCode)
        {
            // Returns up to Num area-change records selected by AutoID. The log text here
            // describes it with the paged wording.
            ErrorLog.Write("GetTransAreaRealTimeLog,分页获取区域变动记录，入参，AppKey：" + AppKey + "，开始时间：" + StartTime.ToString() + "，结束时间：" + EndTime.ToString() + "，人员序号：" + PersonnalID.ToString() + "，线路序号：" + LineID.ToString() + "，控制器序号：" + DpuID.ToString() + "，數量：" + Num.ToString() + "，语言：" + Language + "，AutoID：" + AutoID.ToString());

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string XML = string.Empty;
            string GroupName = string.Empty;
            StringBuilder Body = new StringBuilder("");
            int MaxAutoID = -1;

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Num and AutoID are forwarded to GetTransAreaRealTimeLog.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetTransAreaRealTimeLog(StartTime, EndTime, PersonnalID, CardType, LineID, DpuID, Num, AutoID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            string EvTime = string.Empty;
                            string EvName = string.Empty;
                            try
                            {
                                EvTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            catch
                            {
                                EvTime = dt.Rows[i]["EVTime"].ToString();
                            }
                            switch (Language.Trim().ToUpper())
                            {
                                case "ENG":
                                    EvName = dt.Rows[i]["EVENGName"].ToString();
                                    break;
                                case "CHS":
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                                case "CHT":
                                    EvName = dt.Rows[i]["EVCHTName"].ToString();
                                    break;
                                default:
                                    EvName = dt.Rows[i]["EVCHSName"].ToString();
                                    break;
                            }
                            try
                            {
                                // The highest AutoID in the batch is reported in the head, or -1
                                // if none parses.
                                if (Int32.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxAutoID)
                                {
                                    MaxAutoID = Int32.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch { }
                            // In this variant the full name appears as PersonnalName rather than
                            // Name.
                            Body.Append("<Item>"
                              + "<EVTime>" + EvTime + "</EVTime>"
                              + "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode>"
                              + "<EVName>" + StringUnit.GetXmlValue(EvName) + "</EVName>"
                              + "<PersonnalID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnalID>"
                              + "<PersonnalCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnalCode>"
                              + "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnalName>"
                              + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                              + "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>"
                              + "<CardType>" + dt.Rows[i]["CardTypeName"].ToString() + "</CardType>"
                              + "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>"
                              + "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>"
                              + "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>"
                              + "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>"
                              + "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>"
                              + "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>"
                              + "<DPUID>" + dt.Rows[i]["DeviceID"].ToString() + "</DPUID>"
                              + "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DPUName>"
                              + "</Item>");
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetTransAreaRealTimeLog,出现异常:" + ex.Message + "，入参：StartTime " + StartTime.ToString() + ",EndTime " + EndTime.ToString() + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                        }
                    }
                    if (Body.ToString().Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "成功";
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "提示：没有数据";
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetTransAreaRealTimeLog>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><AutoID>" + MaxAutoID + "</AutoID></Head>"
                    + "<Body>" + Body.ToString() + "</Body>"
                + "</GetTransAreaRealTimeLog>"
                + "</Integration>";
            ErrorLog.Write("GetTransAreaRealTimeLog,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取车型列表
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetCarTypes(string AppKey, string TimeStamp, int CarTypeID, string ValidCode)
        {
            // Returns car types without any operator rights check.
            ErrorLog.Write("GetCarTypes,获取车型列表，入参，AppKey：" + AppKey + "，车型序号：" + CarTypeID.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // ErrCode is unchanged since initialisation, so this branch always runs after
                // validation.
                if (ErrCode == "0")
                {
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.GetCarTypes(CarTypeID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The lower-case source columns cartypeid and cartypecode are written
                            // under the CarTypeID and CarTypeCode tags, and both names are
                            // escaped.
                            Body += "<Item>"
                              + "<CarTypeID>" + dt.Rows[i]["cartypeid"].ToString() + "</CarTypeID>"
                              + "<CarTypeCode>" + dt.Rows[i]["cartypecode"].ToString() + "</CarTypeCode>"
                              + "<NameCHS>" + StringUnit.GetXmlValue(dt.Rows[i]["CarTypeCHSName"].ToString()) + "</NameCHS>"
                              + "<NameENG>" + StringUnit.GetXmlValue(dt.Rows[i]["CarTypeENGName"].ToString()) + "</NameENG>"
                              + "</Item>";
                        }
                        if (Body.Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "成功";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "提示：没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "提示：没有数据";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetCarTypes>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetCarTypes>"
                + "</Integration>";
            ErrorLog.Write("GetCarTypes,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 临时卡缴费
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string TempCardCharge(string AppKey, string TimeStamp, int ChargeType, string CardNo, string BarcodeNo, string CarNum, DateTime InTime, DateTime LateOutTime, int CarType, decimal Fee, int FreeType, decimal FreeMoney, int FreeMinute, string Remark, string ValidCode)
        {
            // Records a temporary-card payment after recomputing the fee on the server side and
            // comparing it with the submitted Fee.
            ErrorLog.Write("TempCardCharge,临时卡缴费，入参，AppKey：" + AppKey + "，收费类型：" + ChargeType.ToString() + "，卡号：" + CardNo + "，条码号：" + BarcodeNo);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPeronnalRight = null;
                // Rights loading is skipped for the super user and for a blank AppKey.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The operator only needs a TabList with more than one table. The personnel
                    // table is taken but not matched against any person.
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPeronnalRight = tbl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    DataTable dt1 = null;
                    // Free minutes shorten the charged period by moving the exit time earlier. An
                    // exit at 10:30 with FreeMinute 15 is charged up to 10:15, and zero or
                    // negative FreeMinute uses LateOutTime as given.
                    if (FreeMinute > 0)
                    {
                        dt1 = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime.AddMinutes((-FreeMinute)), CarType);
                    }
                    else
                    {
                        dt1 = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime, CarType);
                    }
                    // Fee1 stays 0 when the query returns nothing or its first cell does not parse
                    // as decimal.
                    decimal Fee1 = 0;
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        try
                        {
                            Fee1 = decimal.Parse(dt1.Rows[0][0].ToString());
                        }
                        catch
                        {
                        }
                    }
                    // The submitted Fee must equal the recomputed amount exactly. Decimal equality
                    // ignores trailing zeros, so 10 and 10.00 match, but 10.01 against 10 is
                    // refused with -7 and nothing is written.
                    if (Fee1 != Fee)
                    {
                        ErrCode = "-7";
                        ErrMsg = "提示：收费金额不正确";
                    }
                    else
                    {
                        // The payment record is written with every submitted value and the
                        // operator's AppKey.
                        DataTable dt = ServiceFactory.ParkCommQueryBLL.InsertTempCardChargeRecord(ChargeType, CardNo, BarcodeNo, CarNum, InTime, LateOutTime, CarType, Fee, FreeType, FreeMoney, FreeMinute, Remark, AppKey);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // ErrCode is whatever the first cell of the insert result holds, while
                            // ErrMsg reads "written successfully" for any returned row, so the
                            // outcome is carried by ErrCode alone.
                            ErrCode = dt.Rows[0][0].ToString();
                            ErrMsg = "写入成功";
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "写入失败";
                        }
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<TempCardCharge>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</TempCardCharge>"
                + "</Integration>";
            ErrorLog.Write("TempCardCharge,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 月租卡/充值卡缴费
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string MonthCardCharge(string AppKey, string TimeStamp, int ChargeType, string CardNo, string PersonnalName, string CarNum, int CarTypeID, DateTime EffectiveTime, DateTime ExpireTime, int BuyDays, decimal Fee, string Remark, string ValidCode)
        {
            // Records a monthly or stored-value card payment. Unlike the temporary-card payment,
            // the amount is not recomputed here.
            ErrorLog.Write("MonthCardCharge,月租卡/充值卡缴费，入参，AppKey：" + AppKey + "，收费类型：" + ChargeType.ToString() + "，卡号：" + CardNo);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;

            // CardNo must parse as an unsigned 64-bit number. Otherwise ErrCode is -1, which
            // blocks the insert unless a later -2 or -3 replaces it.
            long CardNumber;
            try
            {
                CardNumber = (long)System.UInt64.Parse(CardNo);
            }
            catch (Exception)
            {
                ErrCode = "-1";
                ErrMsg = "提示：卡号超出范围(ulong)或者类型错误";
            }
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dtLocalUserPersonalRight = null;
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    MADTL.ORM.TabList tbl = ServiceFactory.ParkCommQueryBLL.GetOperatorsDeptRight(AppKey);
                    // The operator only needs a TabList with more than one table. No per-person
                    // match is made.
                    if (tbl != null && tbl.Count > 1)
                    {
                        dtLocalUserPersonalRight = tbl.TableArray[1];
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "提示：没有权限操作该人员卡信息";
                    }
                }
                if (ErrCode == "0")
                {
                    // The charge type, card, person name, vehicle, validity period, days bought,
                    // fee and remark are written together with the AppKey.
                    DataTable dt = ServiceFactory.ParkCommQueryBLL.InsertMonthCardChargeRecord(ChargeType, CardNo, PersonnalName, CarNum, CarTypeID, EffectiveTime, ExpireTime, BuyDays, Fee, Remark, AppKey);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // As in TempCardCharge, the first result cell becomes ErrCode and the
                        // message reads "written successfully".
                        ErrCode = dt.Rows[0][0].ToString();
                        ErrMsg = "写入成功";
                    }
                    else
                    {
                        ErrCode = "-4";
                        ErrMsg = "写入失败";
                    }
                }
            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<MonthCardCharge>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "</MonthCardCharge>"
                + "</Integration>";
            ErrorLog.Write("MonthCardCharge,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 查询入场时间
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ChargeType"></param>
        /// <param name="No"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetInTime(string AppKey, string TimeStamp, int ChargeType, string No, string ValidCode)
        {
            // Looks up an entry time by charge type and number, logging all inputs.
            ErrorLog.Write("GetInTime,入场时间入参，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，ChargeType：" + ChargeType.ToString() + "，No：" + No);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // The first cell of the first result row is returned as InTime.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetInTime(ChargeType, No);
                Body = "<Item>"
                                + "<InTime>" + dt.Rows[0][0].ToString() + "</InTime>"
                                + "</Item>";
            }
            XML = "<Integration>"
                + "<GetInTime>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetInTime>"
                + "</Integration>";
            ErrorLog.Write("GetInTime,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取应收费用
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        public string GetFee(string AppKey, string TimeStamp, DateTime InTime, DateTime LateOutTime, int FreeMinute, int CarType, string ValidCode)
        {
            // This overload carries no [WebMethod] attribute, so the service does not expose it.
            // Only the plate-number overload below is callable as a web method.
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dt = null;
                // Free minutes move the exit time earlier, in the same way as in TempCardCharge.
                if (FreeMinute > 0)
                {
                    dt = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime.AddMinutes((-FreeMinute)), CarType);
                }
                else
                {
                    dt = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(InTime, LateOutTime, CarType);
                }
                // The parsed Fee is not used in the output. The body writes the first result cell
                // as raw text.
                decimal Fee = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        Fee = decimal.Parse(dt.Rows[0][0].ToString());
                    }
                    catch
                    {
                    }
                }
                Body = "<Item>"
                                + "<Fee>" + dt.Rows[0][0].ToString() + "</Fee>"
                                + "</Item>";
            }
            XML = "<Integration>"
                + "<GetFee>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetFee>"
                + "</Integration>";
            ErrorLog.Write("GetFee,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 根据车牌号应收停车费
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="CarNo"></param>
        /// <param name="CarType"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetFee(string AppKey, string TimeStamp, string CarNo, int CarType, string ValidCode)
        {
            // Computes the parking fee for a plate number and car type and returns it as raw text.
            ErrorLog.Write("GetFee,根据车牌号应收停车费，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CarNo：" + CarNo + "，CarType：" + CarType.ToString());
            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                DataTable dt = null;
                // The fee is calculated entirely by the business layer from CarNo and CarType.
                dt = ServiceFactory.ParkCommQueryBLL.GetTempCardCharge(CarNo, CarType);
                decimal Fee = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        Fee = decimal.Parse(dt.Rows[0][0].ToString());
                    }
                    catch
                    {
                    }
                }
                // The <Fee> tag carries the first cell of the result exactly as the business layer
                // returned it.
                Body = "<Item>"
                                + "<Fee>" + dt.Rows[0][0].ToString() + "</Fee>"
                                + "</Item>";
            }
            XML = "<Integration>"
                + "<GetFee>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetFee>"
                + "</Integration>";
            ErrorLog.Write("GetFee,返回数据:" + XML);
            return XML;
        }

        /// <summary>
        /// 获取车辆入场记录
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="CarNo"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetCarAdmissionInfo(string AppKey, string TimeStamp, string CarNo, string ValidCode)
        {
            // Returns the entry records of a vehicle by plate number, including the entry photo.
            ErrorLog.Write("GetCarAdmissionInfo,入参，AppKey：" + AppKey + "，车牌号：" + CarNo);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ParkConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty;
            string Body = string.Empty;
            string GroupName = string.Empty;
            string XML = string.Empty;
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                // Every returned row becomes an item. There is no rights filter and no no-data
                // code, so an empty result gives success with an empty Body.
                DataTable dt = ServiceFactory.ParkCommQueryBLL.GetAdmissionInfo(CarNo);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string IniTime = string.Empty;
                    string LineID = string.Empty;
                    string DeviceID = string.Empty;
                    string DotID = string.Empty;
                    string DotName = string.Empty;
                    string Text = string.Empty;
                    string Record = string.Empty;
                    string PhotoStr = string.Empty;
                    string AutoID = string.Empty;


                    byte[] mybyte = null;

                    // Each column is read in its own try block, so a missing column or an
                    // unparsable time leaves that one field empty rather than dropping the record.
                    // Unlike the other methods, a time that does not parse is written as empty,
                    // not as its raw text.
                    try
                    {
                        IniTime = DateTime.Parse(dt.Rows[i]["intime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    {

                    }
                    try
                    {
                        LineID = dt.Rows[i]["inlineid"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        DeviceID = dt.Rows[i]["inDeviceID"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        DotID = dt.Rows[i]["indotid"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        DotName = dt.Rows[i]["dotname"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        Text = dt.Rows[i]["intext"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        Record = dt.Rows[i]["indo"].ToString();
                    }
                    catch
                    {

                    }
                    try
                    {
                        // The entry photo is Base64 encoded when present. A null photo leaves the
                        // Photo tag with an empty CDATA section.
                        mybyte = (byte[])dt.Rows[i]["inPhoto"];
                        PhotoStr = Convert.ToBase64String(mybyte);
                    }
                    catch
                    {
                    }
                    try
                    {
                        AutoID = dt.Rows[i]["inAutoID"].ToString();
                    }
                    catch
                    {
                    }

                    // carnum is the only column read outside a try block. The other values are
                    // written raw, without escaping.
                    Body += "<Item>"
                                + "<CarNo>" + dt.Rows[i]["carnum"].ToString() + "</CarNo>"
                                + "<InTime>" + IniTime + "</InTime>"
                                + "<LineID>" + LineID + "</LineID>"
                                + "<DeviceID>" + DeviceID + "</DeviceID>"
                                + "<DotID>" + DotID + "</DotID>"
                                + "<DotName>" + DotName + "</DotName>"
                                + "<Text>" + Text + "</Text>"
                                + "<Photo>" + string.Format("<![CDATA[{0}]]>", PhotoStr) + "</Photo>"
                                + "<AutoID>" + AutoID + "</AutoID>"
                                + "</Item>";
                }

            }
            else
            {
                ErrCode = "-2";
                ErrMsg = "提示：验证校验码失败";
            }
            XML = "<Integration>"
                + "<GetCarAdmissionInfo>"
                    + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                    + "<Body>" + Body + "</Body>"
                + "</GetCarAdmissionInfo>"
                + "</Integration>";
            ErrorLog.Write("GetCarAdmissionInfo,返回数据:" + XML);
            return XML;
        }
        #endregion

        #region 通讯基础
        /// <summary>
        /// 初始化Socket连接客户端
        /// </summary>
        public void GetTcpClient()
        {
            // The connect is attempted only when the client is not connected yet.
            if (!_tcpClient.Connected)
            {
                try
                {
                    // The host and port come from BusinessConfigObject. A non-numeric Port throws
                    // inside this try block and is logged like a failed connection.
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, Int32.Parse(BusinessConfigObject.Port));
                }
                catch (Exception ex)
                {
                    // Connection failures are not rethrown. Callers find out through the exception
                    // that GetStream then throws.
                    ErrorLog.Write("GetTcpClient,tcpClient连接失败：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Socket监听通讯
        /// </summary>
        public void AcceptSocket()
        {

        }

        /// <summary>
        /// 组合Park3100结构体
        /// </summary>
        /// <param name="Parameters"></param>
        /// <returns></returns>
        public Socket.TParkCommBlock Combination(object[] Parameters)
        {
            // The block starts with default field values. If any parse below throws, the remaining
            // fields keep those defaults and the half-filled block is still returned.
            Socket.TParkCommBlock tparkstruct = new Socket.TParkCommBlock();
            try
            {
                // Each slot is turned into text and parsed again, so int, long and string values
                // in the param arrays all work. MainCommand and SubCommand pass through Int64
                // before the cast to ulong.
                tparkstruct.MainCommand = (ulong)Int64.Parse(Parameters[0].ToString());//Byte 
                tparkstruct.SubCommand = (ulong)Int64.Parse(Parameters[1].ToString());//Byte 
                // uint.Parse throws for negative or non-numeric text, such as a LineID of -1 or an
                // empty DPUID. That stops filling at this slot, and the exception is logged.
                tparkstruct.Parameter1 = uint.Parse(Parameters[2].ToString());//UINT32
                tparkstruct.Parameter2 = uint.Parse(Parameters[3].ToString());//UINT32
                tparkstruct.Parameter3 = uint.Parse(Parameters[4].ToString());//UINT32
                tparkstruct.Parameter4 = uint.Parse(Parameters[5].ToString());//UINT32
                tparkstruct.Parameter5 = uint.Parse(Parameters[6].ToString());//UINT32
                tparkstruct.Parameter6 = uint.Parse(Parameters[7].ToString());//UINT32
                tparkstruct.Parameter7 = uint.Parse(Parameters[8].ToString());//UINT32
                tparkstruct.Parameter8 = uint.Parse(Parameters[9].ToString());//UINT32
                // Each length byte holds the unpadded character count. Convert.ToByte throws when
                // a string is longer than 255 characters.
                tparkstruct.Senderlength = Convert.ToByte(Parameters[10].ToString().Length);//byte
                // The text is padded with NUL characters to 100 characters and ASCII-encoded,
                // which turns non-ASCII characters into '?'. Longer text is not cut, so the array
                // grows beyond 100 bytes.
                tparkstruct.Sender = System.Text.Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));//char[100]
                tparkstruct.Receiverlength = Convert.ToByte(Parameters[11].ToString().Length);//byte
                tparkstruct.Receiver = System.Text.Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0'));//char[100]
                tparkstruct.Messageslength = Convert.ToByte(Parameters[12].ToString().Length);//byte
                // The message field is padded to 101 characters instead of 100.
                tparkstruct.Messages = System.Text.Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0'));//char[101]
            }
            catch (Exception ex)
            {
                ErrorLog.Write("组合Park3100结构体异常，" + ex.Message);
            }
            return tparkstruct;
        }

        /// <summary>
        /// 登陆Park3100客户端
        /// </summary>
        /// <returns>登陆是否成功</returns>
        private bool LoginParkClient(string LoginUserName, string Password)
        {
            // flag becomes true only once the login block has been written without an exception.
            bool flag = false;
            try
            {
                // Login connects on its own if the client is not connected yet.
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }
                NetworkStream stream = _tcpClient.GetStream();
                // The equipment identifier is a fixed prefix plus a 14-digit local timestamp, so
                // it changes every second.
                string EquipmentGUID = "Park Web Service" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                // The credential is built from fixed-width fields: the user name padded to 20, the
                // identifier to 40 and the password to 20. A two-character user name gets 18 NUL
                // characters after it, and with short values the whole block is 80 characters
                // long. Longer values are not truncated and move the later fields.
                string POST1_EquipmentGUIDPassword = LoginUserName.PadRight(20, '\0') + EquipmentGUID.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // The block uses main command 1 and sub-command 0x00000400. The credential goes in
                // the message slot, and the receiver is empty.
                object[] param = { 1, 0x00000400, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", POST1_EquipmentGUIDPassword };
                Socket.TParkCommBlock tparkstruct = Combination(param);
                Byte[] bytes = Socket.StructToBytes(tparkstruct);
                stream.Write(bytes, 0, bytes.Length);
                // No reply is read from the stream, so success here means only that the write
                // completed.
                flag = true;
            }
            catch (Exception ex)
            {
                // The log label here is "LoginSphinx".
                ErrorLog.Write("LoginSphinx,连接登陆停车场发卡端异常：" + ex.Message);
            }
            return flag;
        }

        /// <summary>
        /// 断开与Park3100客户端的连接
        /// </summary>
        private void StopLinkParkClient(string LoginUserName, string Password)
        {
            try
            {
                // Logout reconnects if needed, so it can be called even after the connection has
                // dropped.
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }
                NetworkStream stream = _tcpClient.GetStream();
                string EquipmentGUID = "Park Web Service" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                // The logout carries a credential in the same layout as the login, with a freshly
                // stamped identifier.
                string POST1_EquipmentGUIDPassword = LoginUserName.PadRight(20, '\0') + EquipmentGUID.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // The block is the same as the login block except for sub-command 0x80000000.
                object[] param = { 1, 0x80000000, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", POST1_EquipmentGUIDPassword };
                Socket.TParkCommBlock tparkstruct = Combination(param);
                Byte[] bytes = Socket.StructToBytes(tparkstruct);
                stream = _tcpClient.GetStream();
                stream.Write(bytes, 0, bytes.Length);
                // Closing the stream comes before closing the client in the finally block below.
                stream.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Write("StopLinkPark,断开连接停车场发卡端异常：" + ex.Message);
            }
            finally
            {
                // The client is closed even when the logout write fails. Once closed, this
                // instance's _tcpClient cannot connect again.
                _tcpClient.Close();
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 通过AppKey和TimeStamp判断是否有权限操作数据
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <returns></returns>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            // flag starts false, so anything other than a status of 1 from the password comparison
            // rejects the caller.
            bool flag = false;
            int status = -1;
            // IsValidateMD5 is compared with the string "1". Any other value, including "0" or an
            // empty value, switches checking off.
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                // CompareClientPassword receives the raw AppKey, TimeStamp and ValidCode and also
                // sets GroupName. Only a status of exactly 1 is accepted.
                status = Integration.Interface.Business.DataCatch.CompareClientPassword(AppKey, TimeStamp, ValidCode, out GroupName);
                if (status == 1)
                {
                    flag = true;
                }
            }
            else
            {
                // With checking off, every caller gets the super user name as its group. Callers
                // compare it case-insensitively, so this turns off all rights filtering.
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Returns an error envelope only when param is null or empty. Any other input returns an
        /// empty string, and the request is not parsed.
        /// </summary>
        public string GetHttpRequstResult(string param)
        {
            string tradeId = "";
            string timestamp = "";
            string appKey = "";
            string valiCode = "";
            string resultXML = string.Empty;

            if (string.IsNullOrEmpty(param))
            {
                // The error head carries an empty tradeId, a yyyyMMddHHmmss timestamp and errCode
                // -1.
                resultXML = @"<Integration><head><tradeId></tradeId><timestamp>" + DateTime.Now.ToString("yyyyMMddHHmmss") + @"</timestamp><errCode>-1</errCode><errMsg>参数为空</errMsg></head></Integration>";
            }
            return resultXML;
        }

        /// <summary>
        /// 通过IP调用相应的方法
        /// </summary>
        /// <param name="tradeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private string getResult(string tradeId, string[] info)
        {
            // Only the tradeId "GetDepartments" is mapped. For it, info holds AppKey, TimeStamp,
            // the DeptID text and ValidCode in that order, and int.Parse throws on a non-numeric
            // DeptID. Any other tradeId returns an empty string.
            string str = "";
            switch (tradeId)
            {
                case "GetDepartments":
                    str = GetDepartments(info[0].ToString(), info[1].ToString(), int.Parse(info[2].ToString()), info[3].ToString());
                    break;
            }
            return str;
        }

        /// <summary>
        /// 解析XML数据
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        private InfoRequestParam GetRequery(string xmlString)
        {
            // The returned object always holds a header. On a parse failure its errCode and errMsg
            // are set instead of an exception being thrown.
            InfoRequestParam temp = new InfoRequestParam();
            try
            {
                XmlDocument xddocument = new XmlDocument();
                // LoadXml throws on malformed text, and the catch below turns that into errCode
                // -1.
                xddocument.LoadXml(xmlString);
                // The path dradarex/head must match exactly, since XPath element names are
                // case-sensitive. A missing head leaves every header field at its default.
                XmlNode xnhead = xddocument.SelectSingleNode("dradarex/head");
                XmlNodeList htxls = null;
                if (xnhead != null && xnhead.ChildNodes != null && xnhead.ChildNodes.Count > 0)
                {
                    htxls = xnhead.ChildNodes;
                    foreach (XmlNode headNode in htxls)
                    {
                        // Each head child updates only the field whose element name it matches,
                        // and the other three fields keep their values. If an element is repeated,
                        // the last occurrence wins.
                        temp.header.timestamp = (headNode.Name == "timeStamp") ? headNode.InnerText : temp.header.timestamp;
                        temp.header.tradeId = (headNode.Name == "tradeId") ? headNode.InnerText : temp.header.tradeId;
                        temp.header.validCode = (headNode.Name == "valiCode") ? headNode.InnerText : temp.header.validCode;
                        temp.header.ClientID = (headNode.Name == "appKey") ? headNode.InnerText : temp.header.ClientID;
                    }
                }
                // The body is read from a second parse of the same string.
                XmlDocument dtdoc = new XmlDocument();
                dtdoc.LoadXml(xmlString);
                XmlNode dtxn = dtdoc.SelectSingleNode("dradarex/body");
                XmlNodeList htls = null;
                DataTable dt = new DataTable();
                // All body values go into one row of a new table, with one column per body
                // element, named after it.
                DataRow dr = dt.NewRow();
                if (dtxn != null && dtxn.ChildNodes != null && dtxn.ChildNodes.Count > 0)
                {
                    htls = dtxn.ChildNodes;
                    if (htls != null && htls.Count > 0)
                    {
                        foreach (XmlNode headNode in htls)
                        {
                            // A repeated body element name makes Columns.Add throw, which lands in
                            // the catch and marks the whole request as malformed.
                            dt.Columns.Add(headNode.Name);
                            // An empty element leaves its cell at DBNull. Any other element stores
                            // its InnerText.
                            dr[headNode.Name] = string.IsNullOrEmpty(headNode.InnerText) ? dr[headNode.Name] : headNode.InnerText;
                        }
                        // The row is added only when the body has child elements, so a request
                        // without a body yields an empty table.
                        dt.Rows.Add(dr);
                    }
                }
                // dtbody is set only when parsing succeeds. After an exception it keeps whatever
                // the constructor gave it.
                temp.dtbody = dt;
            }
            catch (Exception ex)
            {
                ErrorLog.Write(string.Format("解析提交请求的XML数据异常，解析方法为：GetRequery，解析字符串为：{0}", xmlString, "解析错误信息：" + ex.Message + ex.Source));
                // errCode -1 and the fixed message mark a request whose XML could not be read or
                // turned into a table.
                temp.header.errCode = -1;
                temp.header.errMsg = "请求的XML数据格式不正确";
            }
            return temp;
        }
        #endregion
    }
}
