/*
 * Exposes web operations that change which security groups a person belongs to, send controller
 * downloads over TCP, and read card transaction logs; each one returns an XML string with an
 * ErrCode and ErrMsg head. Every operation runs the same opening steps: log the input, point
 * BusinessConfigObject at the configured connection string, check
 * DataCatch.ValidateSuppportWebService, then check the caller with ValidateMD5. Only after those
 * checks pass does it reach ServiceFactory.CommQueryBLL. The download operations read rows from
 * the business layer and log in through Socket.LoginSphinx with the password stored for the
 * AppKey. They then write one Socket.TCommBlock per row, turned into bytes by
 * Socket.StructToBytes, to the TcpClient's network stream. Result codes are strings that later
 * steps overwrite, so the last value assigned before the envelope is built is the one the caller
 * sees.
 */
using Integration.Interface.Business;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI;

using System.Configuration;

namespace Integration.Interface.WebService {
    /// <summary>
    /// AccessWS 的摘要说明
    /// </summary>
    public partial class AccessWS : System.Web.Services.WebService {
        /// <summary>
        /// Type 1 adds and Type 2 removes the pairing of PersonnelID and SecurityGroupID, going by
        /// the operator log text. The reply is "0" on success. Other codes are -99 (service not
        /// enabled), -2 (bad ValidCode), -3 (permission denied or Type outside 1..2), -1011 (no
        /// operation right), -5 to -9 (mapped from the stored result) and -1 (any other failure).
        /// </summary>
        [WebMethod]
        public string OperatePersonSecurityGroupID(string AppKey, string TimeStamp, int Type, int PersonnelID, int SecurityGroupID, string ValidCode) {
            // Writes every argument, ValidCode included, to the error log before any check runs,
            // so rejected calls can still be traced.
            ErrorLog.Write("OperatePersonSecurityGroupID,input:，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "Type：" + Type.ToString() + ",PersonnelID：" + PersonnelID.ToString() + ",SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            // Starts at "0" and stays there unless a check or the stored result replaces it; the
            // later test on "0" relies on this starting value.
            string rtnCode = "0";
            string rtnMsg = string.Empty;

            string superUser = string.Empty;
            string loginName = string.Empty;
            string loginPwd = string.Empty;

            // Runs on every call, before validation. If the ConnectString key is absent, the
            // indexer returns null and Trim throws before any reply is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // The first gate; when it fails, no business call is made and the reply is -99.
            if (DataCatch.ValidateSuppportWebService()) {
                // On success, ValidateMD5 fills loginName, which the next check uses to tell the
                // super user apart from other operators.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginName)) {//验证通过
                    System.Data.DataTable operDepts = null;
                    System.Data.DataTable opreSecuritys = null;
                    DataRow[] drs = null;
                    // Rights are checked only for a non-empty AppKey whose login name is not the
                    // super user; the name match ignores case. A super user skips all three checks
                    // below and goes straight to the operation.
                    if (AppKey.Trim().Length > 0 && loginName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) {
                        // Index 1 of the returned TabList is taken as the table of personnel this
                        // operator may manage, and the later Select filters it on PersonnelID.
                        MADTL.ORM.TabList opts = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (opts != null && opts.Count > 0) {
                            operDepts = opts.TableArray[1];
                            // A PersonnelID of 0 skips the personnel check, so an empty TabList is
                            // the only way this block denies access for such a call.
                            if (PersonnelID != 0) {
                                drs = operDepts.Select("PersonnelID=" + PersonnelID.ToString());
                                if (drs.Length == 0) {
                                    rtnCode = "-3";
                                    rtnMsg = "message：don't have permission to operate this personnel info";
                                }
                            }
                        }
                        else {
                            // An empty or null TabList denies access. The security group and
                            // operation-right checks below still run and may replace this code.
                            rtnCode = "-3";
                            rtnMsg = "message：don't have permission to operate this personnel info";
                        }

                        // Unlike the TabList above, this table is used without a null test, so a
                        // null return ends in an exception.
                        opreSecuritys = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        // A SecurityGroupID of 0 skips the group check. Because each failing check
                        // overwrites the code, the last failure wins. For example, if both the
                        // personnel and the operation-right checks fail, the reply is -1011, not
                        // -3.
                        if (SecurityGroupID != 0) {
                            drs = opreSecuritys.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            if (drs.Length == 0) {
                                rtnCode = "-3";
                                rtnMsg = "message：don't have permission to operate security group";
                            }
                        }

                        string ReportDatasetCode = "";
                        ReportDatasetCode = "acAccessRightPersonEdit";
                        // The right is checked against the fixed dataset code set just above,
                        // which ties this operation to that permission entry.
                        if (!ValidateUserOperationRight(AppKey, ReportDatasetCode)) {
                            rtnCode = "-1011";
                            rtnMsg = "message：don't have permission to operate";
                        }
                    }
                    // Any denial above leaves a non-zero code, so nothing is changed in the
                    // database unless every applicable check passed.
                    if (rtnCode == "0") {
                        // Only 1 and 2 are accepted. Other values get -3, the same code used for
                        // permission denials; only the message tells the two apart.
                        if (Type >= 1 && Type <= 2) {
                            System.Data.DataTable perSecuritys = null;
                            // For a removal, the person's group details are read before the delete
                            // call. The list then still covers the pairing being removed, and the
                            // download at the end of the removal uses it.
                            if (Type == 2) {
                                perSecuritys = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID, SecurityGroupID);//取得对应的控制器
                            }

                            // The stored operation returns a table whose first row holds an "rtn"
                            // column; an empty or null table gives -1 "operate failure".
                            DataTable table = ServiceFactory.CommQueryBLL.OperatePersonSecurityGroupID(Type, PersonnelID, SecurityGroupID);
                            if (table != null && table.Rows.Count > 0) {
                                string rtn = table.Rows[0]["rtn"].ToString();
                                // Maps the stored result to the reply code: "0" to "0", "-1" to
                                // "-5", "-2" to "-6", "-3" to "-7", "-4" to "-8", "-5" to "-9",
                                // and anything else to "-1".
                                switch (rtn) {
                                    case "0":
                                        rtnCode = "0";
                                        rtnMsg = "success";
                                        if (Type == 1) {
                                            // After an add, the person's details are read again
                                            // using only PersonnelID, so the list includes the
                                            // group just added. The person-level download that
                                            // follows is passed 1 and null rather than this table.
                                            perSecuritys = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);//重新取得包括这次下载的控制器
                                            //下载人员到控制器
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);

                                        }
                                        //自动下载到对应控制器
                                        if (Type == 2) {
                                            // The download for a removal receives the details
                                            // captured before the delete call.
                                            AutoDownLoadDPUParameter(AppKey, PersonnelID, perSecuritys);
                                        }
                                        // The operator log text records which operation ran and
                                        // the two IDs involved. Type can only be 1 or 2 here,
                                        // because of the range check above.
                                        string rtnmsg = string.Empty;
                                        if (Type == 1) {
                                            rtnmsg = "add personnel security,PersonnelID" + PersonnelID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        else if (Type == 2) {
                                            rtnmsg = "delete personnel security,PersonnelID" + PersonnelID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        // Only the success branch writes an operator log entry,
                                        // tagged with this server's host name from
                                        // Dns.GetHostName.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, rtnmsg, 0, 0, 0, Dns.GetHostName());

                                        break;
                                    // The remaining cases only set the code and message; nothing
                                    // is downloaded or logged for them.
                                    case "-1":
                                        rtnCode = "-5";
                                        rtnMsg = "message：the personnelid is not exist";

                                        break;
                                    case "-2":
                                        rtnCode = "-6";
                                        rtnMsg = "message：the security id is exists";

                                        break;
                                    case "-3":
                                        rtnCode = "-7";
                                        rtnMsg = "message：data is already exist";

                                        break;
                                    case "-4":
                                        rtnCode = "-8";
                                        rtnMsg = "message：don't have this data,can't delete";

                                        break;
                                    case "-5":
                                        rtnCode = "-9";
                                        rtnMsg = "message：type of operation is not exist";

                                        break;
                                    default:
                                        rtnCode = "-1";
                                        rtnMsg = "message：operation data failure";

                                        break;
                                }
                            }
                            else {
                                // Reached when the stored operation returns no table or no rows.
                                rtnCode = "-1";
                                rtnMsg = "message：operate failure";
                            }
                        }
                        else {
                            rtnCode = "-3";
                            rtnMsg = "message：the type of operation is incorrect";
                        }
                    }
                }
                else {
                    // ValidCode failed validation for this AppKey and TimeStamp; no rights check
                    // or data access was done.
                    rtnCode = "-2";
                    rtnMsg = "message：invalid validcode";
                }
            }
            else {
                // The service switch from DataCatch is off; this is checked before the caller's
                // credentials.
                rtnCode = "-99";
                rtnMsg = "message：don't have permission to use the web service";
            }
            // The envelope repeats the operation name as an element and carries only the head;
            // this operation has no body.
            string rtnstr = "<Integration><OperatePersonSecurityGroupID><Head><ErrCode>" + rtnCode +
            "</ErrCode><ErrMsg>" + rtnMsg +
            "</ErrMsg></Head></OperatePersonSecurityGroupID></Integration>";

            ErrorLog.Write("OperatePersonSecurityGroupID,output:" + rtnstr);

            return rtnstr;
        }


        /// <summary>
        /// 按人员下载DPU 参数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUByPersonnel(string AppKey, string TimeStamp, int PersonnelID, string ValidCode) {
            // Sends one download block per security-group row of the given person, using the row's
            // LineID and DPUID plus the person's card number and PIN. The reply is -1 when the
            // person has no rows and -4 when the connection, login or any row fails. Because there
            // is no try inside the loop, an error on one row stops the remaining rows.
            ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            string rtnCode = "0";
            string rtnMsg = string.Empty;

            string superUser = string.Empty;
            string loginName = string.Empty;
            string loginPwd = string.Empty;

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // The client is created before validation but is connected only inside the try below,
            // by Socket.GetTcpClient.
            TcpClient client = new TcpClient();

            if (DataCatch.ValidateSuppportWebService()) {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginName)) {//验证通过
                    // The rows come from the same query that OperatePersonSecurityGroupID uses to
                    // rebuild a person's controller list after an add.
                    System.Data.DataTable dtGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                    if (dtGroups != null && dtGroups.Rows.Count > 0) {
                        try {
                            Socket.GetTcpClient(client);
                            // The login password is looked up by AppKey, so the socket session
                            // runs under the calling operator's account.
                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            // Here the stream is opened only after a successful login, while the
                            // two other download operations open it before logging in.
                            if (Socket.LoginSphinx(client, AppKey, pwd)) {
                                NetworkStream stream = client.GetStream();
                                for (int i = 0; i < dtGroups.Rows.Count; i++) {
                                    // Each row's LineID is parsed as an int, and a non-numeric
                                    // value throws into the outer catch. Only the first matching
                                    // line supplies LocalName, which stays empty when the line is
                                    // not found.
                                    System.Data.DataTable Lines = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtGroups.Rows[i]["LineID"].ToString()));
                                    string from_card_id = dtGroups.Rows[i]["CardNo"].ToString();
                                    // An empty CardNo sends card number 0. A non-numeric or
                                    // negative value makes Convert.ToUInt64 throw, which ends the
                                    // whole loop with -4.
                                    ulong mu_sCardNO = 0;
                                    if (!string.IsNullOrEmpty(from_card_id)) {
                                        mu_sCardNO = Convert.ToUInt64(from_card_id);
                                    }
                                    int PinID = 0;
                                    // An empty CardPINID sends PIN 0; otherwise int.Parse must
                                    // succeed or the loop ends.
                                    if (!string.IsNullOrEmpty(dtGroups.Rows[i]["CardPINID"].ToString())) {
                                        PinID = int.Parse(dtGroups.Rows[i]["CardPINID"].ToString());
                                    }
                                    string lcoalName = string.Empty;
                                    if (Lines != null && Lines.Rows.Count > 0) {
                                        lcoalName = Lines.Rows[0]["LocalName"].ToString();
                                    }
                                    // The 64-bit card number is split into a high and a low 32-bit
                                    // half. For example, 4294967301 (0x100000005) sends 1 as the
                                    // high half and 5 as the low half. LineID and DPUID are passed
                                    // as strings, and the local host name and line LocalName are
                                    // passed along with them.
                                    Socket.TCommBlock objTBlock = Socket.Combination(4u, 1ul, dtGroups.Rows[i]["LineID"].ToString(), dtGroups.Rows[i]["DPUID"].ToString(), ((mu_sCardNO & 0xFFFFFFFF00000000) >> 32), (mu_sCardNO & 0xFFFFFFFF), PinID, 0, 0, 0, Dns.GetHostName(), lcoalName, "");
                                    // The block is converted to bytes and written straight to the
                                    // stream; no reply is read back from the socket here.
                                    Byte[] buffer = Socket.StructToBytes(objTBlock);
                                    stream.Write(buffer, 0, buffer.Length);


                                    // Success is set again for each row, so the code only means
                                    // that every write so far went through without an exception.
                                    rtnCode = "0";
                                    rtnMsg = "success";

                                    // One operator log entry is written per row sent, all with the
                                    // same text for this person.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());


                                }
                                // The stream is closed only on the normal path; an exception jumps
                                // to the catch without reaching these lines.
                                stream.Close();
                                stream.Dispose();


                            }
                            else {
                                // A failed login gives -4 here, the same code as a connection
                                // exception, while the security-group downloads use -3 for this
                                // case.
                                rtnCode = "-4";
                                rtnMsg = "message：link access system failure";
                            }
                            // Closed on both the login-success and login-failure paths; an
                            // exception skips this line.
                            client.Close();
                        }
                        catch (Exception ex) {
                            // Any exception from connecting, parsing or writing ends up here, and
                            // only its message is logged.
                            rtnCode = "-4";
                            rtnMsg = "message：link access system failure";
                            ErrorLog.Write("DownloadDPUByPersonnel,exception：" + ex.Message);
                        }
                    }
                    else {
                        // Reached when the person has no group rows, so no connection is opened at
                        // all.
                        rtnCode = "-1";
                        rtnMsg = "message：no data of security";
                    }


                }
                else {
                    rtnCode = "-2";
                    rtnMsg = "message：invalid validcode";
                }
            }
            else {
                rtnCode = "-99";
                rtnMsg = "message：don't have permission to use the web service";
            }
            string rtnstr = "<Integration><DownloadDPUByPersonnel><Head><ErrCode>" + rtnCode +
            "</ErrCode><ErrMsg>" + rtnMsg +
            "</ErrMsg></Head></DownloadDPUByPersonnel></Integration>";

            ErrorLog.Write("DownloadDPUByPersonnel,output:" + rtnstr);

            return rtnstr;
        }



        /// <summary>
        /// 按权限组下载DPU 参数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="SecurityGroupID">权限ID</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUBySecurityGroup(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode) {
            // Sends one block per row returned for the security group, using only each row's
            // LineID and DPUID; no card data is sent. Unlike the per-person download, each row has
            // its own try, so a bad row is logged and the loop goes on.
            ErrorLog.Write("DownloadDPUBySecurityGroup,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            string rtnCode = "0";
            string rtnMsg = string.Empty;

            string superUser = string.Empty;
            string loginName = string.Empty;
            string loginPwd = string.Empty;

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // Connected later by Socket.GetTcpClient inside the try, only after validation passes
            // and rows exist.
            TcpClient client = new TcpClient();

            if (DataCatch.ValidateSuppportWebService()) {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginName)) {//验证通过
                    // The rows come from GetAccessSecurityGroupsForDownLoad; a null or empty
                    // result gives -1 and no connection.
                    System.Data.DataTable dtGroups = ServiceFactory.CommQueryBLL.GetAccessSecurityGroupsForDownLoad(SecurityGroupID);
                    if (dtGroups != null && dtGroups.Rows.Count > 0) {
                        try {
                            Socket.GetTcpClient(client);
                            // The stream is opened before login, so a connection failure here
                            // lands in the outer catch with -4 before any password is read.
                            NetworkStream stream = client.GetStream();
                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(client, AppKey, pwd)) {

                                for (int i = 0; i < dtGroups.Rows.Count; i++) {
                                    // Because each row has its own try, the final code reflects
                                    // the last row only. If row 1 fails and row 2 succeeds, the
                                    // reply is "0"; if row 2 fails, the reply is -4 even though
                                    // row 1 was sent.
                                    try {
                                        System.Data.DataTable Lines = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtGroups.Rows[i]["LineID"].ToString()));
                                        string lcoalName = string.Empty;
                                        if (Lines != null && Lines.Rows.Count > 0) {
                                            lcoalName = Lines.Rows[0]["LocalName"].ToString();
                                        }
                                        // The card, PIN and trailing numeric arguments are all 0
                                        // here; the two leading command values differ from the
                                        // per-person call. The host name and line LocalName fill
                                        // the text fields.
                                        Socket.TCommBlock objTBlock = Socket.Combination(8u, 4194304ul, dtGroups.Rows[i]["LineID"].ToString(), dtGroups.Rows[i]["DPUID"].ToString(), 0, 0, 0, 0, 0, 0, Dns.GetHostName(), lcoalName, "");
                                        Byte[] buffer = Socket.StructToBytes(objTBlock);
                                        stream.Write(buffer, 0, buffer.Length);
                                        // Reset to success after each write, which is what lets a
                                        // later good row replace an earlier failure.
                                        rtnCode = "0";
                                        rtnMsg = "success";
                                        // The same log text is written once per row, so a group
                                        // spanning three controllers logs three identical entries.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download all controllers configuration.", 0, 0, 0, Dns.GetHostName());

                                    }
                                    catch (Exception ex) {
                                        // Only the message is logged; the loop continues with the
                                        // next row on the same stream.
                                        rtnCode = "-4";
                                        rtnMsg = "message：link access system failure";
                                        ErrorLog.Write("DownloadDPUByPersonnel,exception：" + ex.Message);

                                    }

                                }

                                // Reached after all rows, whether they succeeded or not.
                                stream.Close();
                                stream.Dispose();
                            }
                            else {
                                // A failed login is reported as -3 here, not as -4.
                                rtnCode = "-3";
                                rtnMsg = "message：login access system failure";
                            }
                            client.Close();
                        }
                        catch (Exception ex) {
                            // Catches errors outside the row loop: connecting, opening the stream,
                            // reading the password or logging in.
                            rtnCode = "-4";
                            rtnMsg = "message：link access system failure";
                            ErrorLog.Write("DownloadDPUByPersonnel,exception2：" + ex.Message);
                        }
                    }
                    else {
                        // No rows for this group, so nothing is sent and the socket is never
                        // connected.
                        rtnCode = "-1";
                        rtnMsg = "message：no data of security";
                    }


                }
                else {
                    rtnCode = "-2";
                    rtnMsg = "message：invalid validcode";
                }
            }
            else {
                rtnCode = "-99";
                rtnMsg = "message：don't have permission to use the web service";
            }
            string rtnstr = "<Integration><DownloadDPUBySecurityGroup><Head><ErrCode>" + rtnCode +
            "</ErrCode><ErrMsg>" + rtnMsg +
            "</ErrMsg></Head></DownloadDPUBySecurityGroup></Integration>";


            ErrorLog.Write("DownloadDPUBySecurityGroup,output:" + rtnstr);

            return rtnstr;
        }



        /// <summary>
        /// 按权限组下载DPU 参数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="SecurityGroupID">权限ID</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        public string DownloadFaceDPUBySecurityGroup(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DeviceID, string FaceDeviceType, string ValidCode) {
            // Has no WebMethod attribute, so ASMX does not publish it as an operation; it can only
            // be called as an ordinary method. OperateType 1 and 2 send per-group face-device
            // blocks, and 3 sends per-person blocks to the one device given by LineID and
            // DeviceID. Any other OperateType sends nothing and replies with code 0 and an empty
            // message.
            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            string rtnCode = "0";
            string rtnMsg = string.Empty;

            string superUser = string.Empty;
            string loginName = string.Empty;
            string loginPwd = string.Empty;

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            TcpClient client = new TcpClient();

            if (DataCatch.ValidateSuppportWebService()) {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginName)) {//验证通过
                    // Types 1 and 2 take the same path: the value picks the branch but is not
                    // passed into the block. The LineID, DeviceID and FaceDeviceType arguments are
                    // not used in this branch; each row supplies its own.
                    if (OperateType == 1 || OperateType == 2) {
                        // Rows come from the face-specific query; a null or empty result gives -1
                        // without connecting.
                        System.Data.DataTable dtGroups = ServiceFactory.CommQueryBLL.GetFaceSecurityGroupsForDownLoad(SecurityGroupID);
                        if (dtGroups != null && dtGroups.Rows.Count > 0) {
                            try {
                                Socket.GetTcpClient(client);
                                NetworkStream stream = client.GetStream();
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(client, AppKey, pwd)) {
                                    for (int i = 0; i < dtGroups.Rows.Count; i++) {
                                        try {
                                            // The row's own LineID and FaceDeviceType pick the
                                            // face devices, and the first device found supplies
                                            // LocalName.
                                            System.Data.DataTable dtFaceDevices = ServiceFactory.CommQueryBLL.GetFaceDevices(int.Parse(dtGroups.Rows[i]["LineID"].ToString()), dtGroups.Rows[i]["FaceDeviceType"].ToString());
                                            string lcoalName = string.Empty;
                                            if (dtFaceDevices != null && dtFaceDevices.Rows.Count > 0) {
                                                lcoalName = dtFaceDevices.Rows[0]["LocalName"].ToString();
                                            }
                                            // Math.Pow returns a double, and powers of two this
                                            // small are exact, so the casts give whole values. The
                                            // first command argument works out to 32 × 4294967296
                                            // = 137438953472 and the second to 1 × 1048576 =
                                            // 1048576. Card, PIN and the other numeric fields are
                                            // 0.
                                            Socket.TCommBlock objTBlock = Socket.Combination(32 * (ulong)Math.Pow(2, 32), 1 * (ulong)(Math.Pow(2, 20)), dtGroups.Rows[i]["LineID"].ToString(), dtGroups.Rows[i]["DPUID"].ToString(), 0, 0, 0, 0, 0, 0, Dns.GetHostName(), lcoalName, "");
                                            Byte[] buffer = Socket.StructToBytes(objTBlock);
                                            stream.Write(buffer, 0, buffer.Length);
                                            rtnCode = "0";
                                            rtnMsg = "success";
                                            // Unlike the other group download, each log entry
                                            // names the row's LineID and DPUID.
                                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download face controllers configuration.lineid" + dtGroups.Rows[i]["LineID"].ToString() + ",dpuid:" + dtGroups.Rows[i]["DPUID"].ToString(), 0, 0, 0, Dns.GetHostName());

                                        }
                                        catch (Exception ex) {
                                            // As in DownloadDPUBySecurityGroup, a failed row is
                                            // logged and the loop continues, so the final code
                                            // reflects the last row.
                                            rtnCode = "-4";
                                            rtnMsg = "message：link access system failure";
                                            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,exception：" + ex.Message);

                                        }

                                    }
                                    // Closed only after the loop finishes normally; an exception
                                    // outside the row try skips this.
                                    stream.Close();
                                    stream.Dispose();
                                }
                                else {
                                    // Login failure is -3, the same as in
                                    // DownloadDPUBySecurityGroup.
                                    rtnCode = "-3";
                                    rtnMsg = "message：login access system failure";
                                }
                                client.Close();
                            }
                            catch (Exception ex) {
                                rtnCode = "-4";
                                rtnMsg = "message：link access system failure";
                                ErrorLog.Write("DownloadFaceDPUBySecurityGroup,exception2：" + ex.Message);
                            }
                        }
                        else {
                            // No face-group rows for this group, so no connection is made.
                            rtnCode = "-1";
                            rtnMsg = "message：no data of security";
                        }
                    }
                    else if (OperateType == 3) {//修改用户的时候
                        // In this branch every failure, including a failed login, is only logged.
                        // The reply code stays "0" and the message stays empty whatever happens,
                        // and the finally block closes the client on every path.
                        try {
                            Socket.GetTcpClient(client);
                            NetworkStream stream = client.GetStream();
                            // The SecurityGroupID argument is passed to GetPersonInfos, and each
                            // returned row supplies CardNo, CardPINID and PersonnelID. The table
                            // is used without a null test, so a null result throws into the outer
                            // catch.
                            System.Data.DataTable dtPersonInfos = ServiceFactory.CommQueryBLL.GetPersonInfos(SecurityGroupID);
                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(client, AppKey, pwd)) {
                                // Every person is sent to the same device given by the caller's
                                // LineID and DeviceID.
                                for (int i = 0; i < dtPersonInfos.Rows.Count; i++) {
                                    try {
                                        // The device lookup uses only the caller's arguments, so
                                        // it returns the same result on every pass.
                                        System.Data.DataTable dtFaceDevices = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, FaceDeviceType);

                                        string from_card_id = dtPersonInfos.Rows[i]["CardNo"].ToString();
                                        
                                        // The entry is logged under the AutoDownLoadDPUParameter
                                        // label, before the card number is parsed, so a bad CardNo
                                        // can be traced from the log.
                                        ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + from_card_id + "，PersonnelID：" + dtPersonInfos.Rows[i]["PersonnelID"].ToString() + ", LineID:" + LineID.ToString() + ", DeviceID:"+ DeviceID.ToString());
                                        ulong mu_sCardNO = 0;
                                        if (!string.IsNullOrEmpty(from_card_id)) {
                                            mu_sCardNO = Convert.ToUInt64(from_card_id);
                                        }
                                        int PinID = 0;
                                        if (!string.IsNullOrEmpty(dtPersonInfos.Rows[i]["CardPINID"].ToString())) {
                                            PinID = int.Parse(dtPersonInfos.Rows[i]["CardPINID"].ToString());
                                        }
                                        string lcoalName = string.Empty;
                                        if (dtFaceDevices != null && dtFaceDevices.Rows.Count > 0) {
                                            lcoalName = dtFaceDevices.Rows[0]["LocalName"].ToString();
                                        }
                                        // The card number is split into high and low 32-bit halves
                                        // as in DownloadDPUByPersonnel. The second command
                                        // argument is 512 × 1024 = 524288. LineID and DeviceID are
                                        // passed as ints here, while the other calls pass row
                                        // values as strings.
                                        Socket.TCommBlock objTBlock = Socket.Combination(32 * (ulong)Math.Pow(2, 32), 512 * (ulong)(Math.Pow(2, 10)),  LineID, DeviceID, ((mu_sCardNO & 0xFFFFFFFF00000000) >> 32), (mu_sCardNO & 0xFFFFFFFF), PinID, 0, 0, 0, Dns.GetHostName(), lcoalName, "");
                                        Byte[] buffer = Socket.StructToBytes(objTBlock);
                                        stream.Write(buffer, 0, buffer.Length);

                                    }
                                    catch (Exception ex) {
                                        // A bad card number or failed write skips only that
                                        // person; the loop goes on.
                                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + ex.Message);

                                    }

                                }
                                stream.Close();
                                stream.Dispose();
                            }
                            else {



                            }
                        }
                        catch (Exception ex) {
                            // Catches connection, stream, query and login errors; the reply code
                            // is not changed.
                            ErrorLog.Write("AutoDownLoadDPUParameter,exception2：" + ex.Message);
                        }
                        finally {
                            // Runs on every path of the OperateType 3 branch, so the client is
                            // closed even after an exception.
                            client.Close();
                        }
                    }

                }
                else {
                    rtnCode = "-2";
                    rtnMsg = "message：invalid validcode";
                }
            }
            else {
                rtnCode = "-99";
                rtnMsg = "message：don't have permission to use the web service";
            }
            // The reply has only a head and is written to the error log before it is returned.
            string rtnstr = "<Integration><DownloadFaceDPUBySecurityGroup><Head><ErrCode>" + rtnCode +
            "</ErrCode><ErrMsg>" + rtnMsg +
            "</ErrMsg></Head></DownloadFaceDPUBySecurityGroup></Integration>";


            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,output:" + rtnstr);

            return rtnstr;
        }


        /// <summary>
        /// 获取进出账记录
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnelID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetTransCardLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, string ValidCode) {
            // Returns card transaction rows filtered by time range, person, line, DPU and dot, as
            // Item elements inside a Body. The reply is -1 when no rows are found or every row
            // fails to format, and -100 with the exception text when validation or the query
            // throws.
            ErrorLog.Write("GetTransCardLog,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，ValidCode：" + ValidCode);
            string rtnCode = "0";
            string rtnMsg = string.Empty;

            string superUser = string.Empty;
            string loginName = string.Empty;
            string loginPwd = string.Empty;

            // Stays empty when anything fails, so error replies still carry an empty Body element.
            string rtnbody = string.Empty;

            // This line runs outside the try below, so a missing ConnectString key throws instead
            // of giving -100.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // Everything inside this try, including DateTime.Parse of StartTime and EndTime,
            // reports its exception as -100 with the message text.
            try {
                if (DataCatch.ValidateSuppportWebService()) {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginName)) {//验证通过

                        // StartTime and EndTime are parsed with the server's current culture, and
                        // text that does not parse throws into the -100 handler. The four integer
                        // filters are passed to the query as they are.
                        DataTable dtSources = ServiceFactory.CommQueryBLL.GetTransCardLog(DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID);
                        if (dtSources != null && dtSources.Rows.Count > 0) {
                            for (int j = 0; j < dtSources.Rows.Count; j++) {
                                // Each row has its own try, so a row that fails to format is
                                // logged and left out while the others are still returned.
                                try {
                                    string EVTime = string.Empty;
                                    string AckTime = string.Empty;
                                    string EndTime1 = string.Empty;
                                    // Each timestamp is reformatted to yyyy-MM-dd HH:mm:ss when it
                                    // parses. If it does not, for example when the column is
                                    // empty, the raw text is kept, so an empty value becomes an
                                    // empty element.
                                    try {
                                        EVTime = DateTime.Parse(dtSources.Rows[j]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch { EVTime = dtSources.Rows[j]["EVTime"].ToString(); }

                                    try {
                                        AckTime = DateTime.Parse(dtSources.Rows[j]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch { AckTime = dtSources.Rows[j]["AckTime"].ToString(); }

                                    try {
                                        EndTime1 = DateTime.Parse(dtSources.Rows[j]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch { EndTime1 = dtSources.Rows[j]["EndTime"].ToString(); }

                                    // The text fields for line, DPU, dot, names, department, event
                                    // name, address and operators go through
                                    // StringUnit.GetXmlValue. The IDs, codes, flags, card fields
                                    // and Description are inserted with plain ToString. Name joins
                                    // LastName and PersonnelName with no separator, and EVName
                                    // takes the EVCHSName column.
                                    rtnbody = rtnbody + "<Item><AutoID>" + dtSources.Rows[j]["AutoID"].ToString() +
                                                         "</AutoID><EVTime>" + EVTime +
                                                         "</EVTime><LineID>" + dtSources.Rows[j]["LineID"].ToString() +
                                                         "</LineID><LineName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["LineName"].ToString()) +
                                                         "</LineName><DPUID>" + dtSources.Rows[j]["DPUID"].ToString() +
                                                         "</DPUID><DPUName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["DPUName"].ToString()) +
                                                         "</DPUName><DotID>" + dtSources.Rows[j]["DotID"].ToString() +
                                                         "</DotID><DotName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["DotName"].ToString()) +
                                                         "</DotName><CardZN>" + dtSources.Rows[j]["CardZN"].ToString() +
                                                         "</CardZN><CardID>" + dtSources.Rows[j]["CardID"].ToString() +
                                                         "</CardID><CardNO>" + dtSources.Rows[j]["CardNO"].ToString() +
                                                         "</CardNO><CardHex>" + dtSources.Rows[j]["CardHex"].ToString() +
                                                         "</CardHex><PersonnelID>" + dtSources.Rows[j]["PersonnelID"].ToString() +
                                                         "</PersonnelID><PersonnelCode>" + dtSources.Rows[j]["PersonnelCode"].ToString() +
                                                         "</PersonnelCode><LastName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["LastName"].ToString()) +
                                                         "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["PersonnelName"].ToString()) +
                                                         "</PersonnelName><Name>" + StringUnit.GetXmlValue(dtSources.Rows[j]["LastName"].ToString() + dtSources.Rows[j]["PersonnelName"].ToString()) +
                                                         "</Name><DeptName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["DeptName"].ToString()) +
                                                         "</DeptName><EVCode>" + dtSources.Rows[j]["EVCode"].ToString() +
                                                         "</EVCode><EVName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["EVCHSName"].ToString()) +
                                                         "</EVName><AddressName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["AddressName"].ToString()) +
                                                         "</AddressName><HaveCardPhoto>" + dtSources.Rows[j]["HaveCardPhoto"].ToString() +
                                                         "</HaveCardPhoto><Manual>" + dtSources.Rows[j]["Manual"].ToString() +
                                                         "</Manual><EVStatus>" + dtSources.Rows[j]["EVStatus"].ToString() +
                                                         "</EVStatus><EVSeverity>" + dtSources.Rows[j]["EVSeverity"].ToString() +
                                                         "</EVSeverity><AckTime>" + AckTime +
                                                         "</AckTime><AckOPName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["AckOPName"].ToString()) +
                                                         "</AckOPName><EndTime>" + EndTime1 +
                                                         "</EndTime><EndOPName>" + StringUnit.GetXmlValue(dtSources.Rows[j]["EndOPName"].ToString()) +
                                                         "</EndOPName><Description>" + dtSources.Rows[j]["Description"].ToString() +
                                                         "</Description></Item>";
                                }
                                catch (Exception ex) {
                                    // The log entry records the filter arguments next to the
                                    // message, so the failing query can be repeated.
                                    ErrorLog.Write("GetTransCardLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                }

                            }
                            // Success needs at least one formatted Item. If the query returned
                            // rows but all of them failed, the reply is -1 "no data".
                            if (rtnbody.Trim().Length > 0) {
                                rtnCode = "0";
                                rtnMsg = "success";
                            }
                            else {
                                rtnCode = "-1";
                                rtnMsg = "message：no data";
                            }
                        }
                        else {
                            rtnCode = "-1";
                            rtnMsg = "message：no data";
                        }
                    }
                    else {
                        rtnCode = "-2";
                        rtnMsg = "message：invalid validcode";
                    }
                }
                else {
                    rtnCode = "-99";
                    rtnMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex) {
                // Catches exceptions from validation, date parsing and the query; row-level errors
                // are handled inside the loop.
                rtnCode = "-100";
                rtnMsg = "message：exception " + ex.Message;
            }
            // Unlike the other operations, this reply is not written to the error log before it is
            // returned.
            string rtnstr = "<Integration><GetTransCardLog><Head><ErrCode>" + rtnCode +
            "</ErrCode><ErrMsg>" + rtnMsg +
            "</ErrMsg></Head><Body>" + rtnbody + "</Body></GetTransCardLog></Integration>";
            return rtnstr;
        }
    }
}
