/*
 * Provides SOAP web methods that add, edit and delete departments, send controller-parameter and
 * card downloads over TCP to the access-control server, and issue or edit personnel cards. Each
 * method logs its raw input and sets BusinessConfigObject's connection string from the
 * ConnectString app setting. It then checks that web-service use is enabled and verifies the
 * ValidCode through ValidateMD5, which also returns the operator name. The department, fingerprint
 * and card methods then check the operator's rights unless that operator is the super user, and
 * call a CommQueryBLL routine. Outcomes pass through the errCode, errMsg and data locals, where a
 * nonzero errCode skips later work, and end as a hand-built JSON string that is logged and
 * returned.
 */
using Integration.Interface.Business;
using MADTL.BLL;
using MADTL.ORM;
using MADTL.UI;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;

namespace Integration.Interface.WebService {
    public partial class AccessWS2 : System.Web.Services.WebService {
        #region Dept

        /// <summary>
        /// 部门操作（通过部门号）
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="Type">1:添加;2:编辑;3:删除</param>
        /// <param name="DeptCode">部门号</param>
        /// <param name="DeptName">部门名称</param>
        /// <param name="ParentDeptCode">上级部门代号</param>
        /// <param name="Remark">描述</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DeptOperationsByDeptCode(string AppKey, string TimeStamp, int Type, string DeptCode, string DeptName, string ParentDeptCode, string Remark, string ValidCode) {
            // The raw arguments are logged before any check, so rejected calls also leave an input
            // line that pairs with the output line written at the end.
            ErrorLog.Write("DeptOperationsByDeptCode,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptName：" + DeptName + "，DeptCode：" + DeptCode + "，ParentDeptCode：" + ParentDeptCode + "，Remark：" + Remark + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errCode "0" means nothing has failed yet, and each later stage runs only while it is
            // still "0". data stays the empty JSON array [] unless the BLL operation succeeds.
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            int deptID = 0;
            // The first failure here skips all later work: -99 when web-service use is disabled,
            // -2 when the ValidCode does not verify. ValidateMD5 also fills operatorStr, which the
            // super-user test below uses.
            if (false == DataCatch.ValidateSuppportWebService()) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (false == this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr)) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {
                // An add (Type 1) may omit the code, but edit and delete need one. This path
                // reuses -9, the same code that the stored-procedure result -5 maps to further
                // down.
                if ((Type == 2 || Type == 3) && DeptCode.Length == 0) {
                    errCode = "-9";
                    errMsg = "message：dept code can not be empty";
                } else {
                    DataTable dtDeptRight = null;
                    // Rights are checked only when an AppKey is given and the operator is not the
                    // super user. Both names are upper-cased before comparing, so the super-user
                    // test ignores case.
                    if (AppKey.Trim().Length > 0 && operatorStr.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) {
                        // The first table returned for the operator lists the departments it may
                        // manage. When no table comes back, dtDeptRight stays null and any named
                        // department is refused.
                        TabList tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (null != tlOperatorDeptRight && tlOperatorDeptRight.Count > 0) {
                            dtDeptRight = tlOperatorDeptRight.TableArray[0];
                        }
                        // Single quotes are doubled so the code is a valid DataTable filter
                        // literal; for example, A'B becomes DeptCode='A''B'. An empty code, as on
                        // an add without one, skips this department check.
                        if (DeptCode.Length > 0 && (dtDeptRight == null || dtDeptRight.Select("DeptCode='" + DeptCode.Replace("'", "''") + "'").Length == 0)) {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this department";

                        }
                        //验证用户权限
                        string funcName = string.Empty;
                        // Maps the operation type to the function right the operator must hold. A
                        // Type outside 1 to 3 leaves funcName empty, and the empty name is still
                        // passed to the right check.
                        if (Type == 1) {
                            funcName = "acDeptAdd";
                        } else if (Type == 2) {
                            funcName = "acDeptEdit";
                        } else if (Type == 3) {
                            funcName = "acDeptDelete";
                        }
                        // This check runs even after a -3 result, so a missing function right
                        // replaces the department error with -1011.
                        if (false == this.ValidateUserOperationRight(AppKey, funcName)) {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                }
                // The Type range is tested only after the rights checks. For a restricted
                // operator, an unknown Type can therefore report a rights error rather than -4.
                if (errCode == "0") {
                    if (Type < 1 || Type > 3) {
                        errCode = "-4";
                        errMsg = "message：type of operate is incorrect";
                    } else {
                        // The BLL call performs the add, edit or delete and returns a row holding
                        // rtn and DeptID. The comment below lists what each rtn value means.
                        DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptName, DeptCode, ParentDeptCode, Remark);
                        if (dt == null || dt.Rows.Count < 0) {
                            errCode = "-6";
                            errMsg = "message：operate failure";
                        } else {
                            //返回值：0 保存成功  （成功时 DeptID为新部门ID） -1 未找到原部门（修改时） -2 operName(操作参数）不存在 -4 被移动的部门中存在门、组、层 （删除时） -5 部门已存在
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            // Procedure results are translated to this service's own codes: rtn -1
                            // becomes -5, -2 becomes -6, -4 becomes -8 and -5 becomes -9. Any
                            // other nonzero value falls to -7.
                            if (rtn != "0") {
                                if (rtn == "-1") {
                                    errCode = "-5";
                                    errMsg = "message：no such department";
                                } else if (rtn == "-2") {
                                    errCode = "-6";
                                    errMsg = "message：no such type of operation";
                                } else if (rtn == "-4") {
                                    errCode = "-8";
                                    errMsg = "message：this department is in use";
                                } else if (rtn == "-5") {
                                    errCode = "-9";
                                    errMsg = "message：this department already exists";
                                } else {
                                    errCode = "-7";
                                    errMsg = "message：operate data failure";
                                }
                            } else {
                                errCode = "0";
                                errMsg = "success";
                                // On success the DeptID is read from the result row, so an add
                                // reports the new department's ID. For example, an ID of 42 makes
                                // data [{"DeptID":42}].
                                deptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                data = "[{\"DeptID\":" + deptID.ToString() + "}]";
                                string operationType = string.Empty;
                                // Type is already known to be 1, 2 or 3 at this point, so the
                                // default branch handles delete only.
                                switch (Type) {
                                    case 1:
                                        operationType = "add department,DeptName:" + DeptName;
                                        break;
                                    case 2:
                                        operationType = "edit department,DeptID:" + deptID.ToString();
                                        break;
                                    default:
                                        operationType = "delete department,DeptID:" + deptID.ToString();
                                        break;
                                }
                                // The audit entry records the AppKey as operator and this server's
                                // host name, with the three numeric fields left at 0.
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationType, 0, 0, 0, System.Net.Dns.GetHostName());
                            }
                        }
                    }
                }
            }
            // The envelope is assembled by concatenation, so errMsg and data are inserted exactly
            // as they are. A refused department gives
            // {"OutputFlag":{"Function":"DeptOperationsByDeptCode","ErrCode":"-3","ErrMsg":"message：don't
            // have permission to operate this department"},"OutputData":[]}.
            string returnStr = "{\"OutputFlag\":{\"Function\":\"DeptOperationsByDeptCode\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DeptOperationsByDeptCode,output:" + returnStr);
            return returnStr;
        }


        /// <summary>
        /// 部门操作（通过部门ID）
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="Type">1:添加;2:编辑;3:删除</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="DeptName">部门名称</param>
        /// <param name="ParentDeptID">上级部门代号</param>
        /// <param name="Remark">描述</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DeptOperationsByDeptID(string AppKey, string TimeStamp, int Type, int DeptID, string DeptName, int ParentDeptID, string Remark, string ValidCode) {
            // Follows the same stages as DeptOperationsByDeptCode, but both the target and the
            // parent department are given as integer IDs, and the ID-based DeptOperations overload
            // is called.
            ErrorLog.Write("DeptOperationsByDeptID,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptName：" + DeptName + "，DeptID：" + DeptID.ToString() + "，ParentDeptID：" + ParentDeptID.ToString() + "，Remark：" + Remark + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            if (false == DataCatch.ValidateSuppportWebService()) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (false == this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr)) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {
                // Edit and delete need a nonzero DeptID, while an add passes 0 and receives the
                // new ID back from the result row.
                if ((Type == 2 || Type == 3) && DeptID == 0) {
                    errCode = "-9";
                    errMsg = "message：Type can not be 0";
                } else {
                    DataTable dtDeptRight = null;
                    // Rights checks are skipped for an empty AppKey or for the super user,
                    // compared without regard to case.
                    if (AppKey.Trim().Length > 0 && operatorStr.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) {
                        TabList tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (null != tlOperatorDeptRight && tlOperatorDeptRight.Count > 0) {
                            dtDeptRight = tlOperatorDeptRight.TableArray[0];
                        }
                        // DeptID is an int, so the filter needs no quoting. A DeptID of 0, as on
                        // an add, skips the department check entirely.
                        if (DeptID > 0 && (dtDeptRight == null || dtDeptRight.Select("DeptID=" + DeptID.ToString()).Length == 0)) {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this department";
                        }
                        //验证用户权限
                        string funcName = string.Empty;
                        if (Type == 1) {
                            funcName = "acDeptAdd";
                        } else if (Type == 2) {
                            funcName = "acDeptEdit";
                        } else if (Type == 3) {
                            funcName = "acDeptDelete";
                        }
                        // As in the code-based method, a missing function right replaces any
                        // earlier -3 with -1011.
                        if (false == this.ValidateUserOperationRight(AppKey, funcName)) {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                }
                // The Type range is only tested once every earlier check has left errCode at "0".
                if (errCode == "0") {
                    if (Type < 1 || Type > 3) {
                        errCode = "-4";
                        errMsg = "message：type of operate is incorrect";
                    } else {
                        // The rtn meanings match the code-based method, except that -5 is reported
                        // as a duplicate department name.
                        DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptID, DeptName, ParentDeptID, Remark);
                        if (dt == null || dt.Rows.Count < 0) {
                            errCode = "-6";
                            errMsg = "message：operate failure";
                        } else {
                            //返回值：0 保存成功  （成功时 DeptID为新部门ID） -1 未找到原部门（修改时） -2 operName(操作参数）不存在 -4 被移动的部门中存在门、组、层 （删除时） -5 部门已存在
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            if (rtn != "0") {
                                if (rtn == "-1") {
                                    errCode = "-5";
                                    errMsg = "message：no such department";
                                } else if (rtn == "-2") {
                                    errCode = "-6";
                                    errMsg = "message：no such type of operation";
                                } else if (rtn == "-4") {
                                    errCode = "-8";
                                    errMsg = "message：this department is in use";
                                } else if (rtn == "-5") {
                                    errCode = "-9";
                                    errMsg = "message：this department name already exists";
                                } else {
                                    errCode = "-7";
                                    errMsg = "message：operate data failure";
                                }
                            } else {
                                errCode = "0";
                                errMsg = "success";
                                // The DeptID parameter is overwritten with the ID from the result
                                // row, so the output and the audit text show the department ID
                                // that the procedure returned.
                                DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                data = "[{\"DeptID\":" + DeptID.ToString() + "}]";
                                string operationType = string.Empty;
                                switch (Type) {
                                    case 1:
                                        operationType = "add department,DeptName:" + DeptName;
                                        break;
                                    case 2:
                                        operationType = "edit department,DeptID:" + DeptID.ToString();
                                        break;
                                    default:
                                        operationType = "delete department,DeptID:" + DeptID.ToString();
                                        break;
                                }
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationType, 0, 0, 0, System.Net.Dns.GetHostName());
                            }
                        }
                    }
                }
            }
            string returnStr = "{\"OutputFlag\":{\"Function\":\"DeptOperationsByDeptID\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DeptOperationsByDeptID,output:" + returnStr);
            return returnStr;
        }
        #endregion

        #region Parameter
        /// <summary>
        /// 下载所有控制器的参数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="LineID">线路ID</param>
        /// <param name="DpuID">控制器ID 小于0的话 表示全部线路 全部控制器</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadControllerAllParameters(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode) {
            // LineID and DpuID must be 0 or more. The range error survives only if the service and
            // ValidCode checks both pass, since either failure overwrites it.
            ErrorLog.Write("DownloadControllerAllParameters,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            // A single TcpClient serves the whole call. Socket.GetTcpClient opens it at the start
            // of each loop pass, and the finally block closes it after each controller.
            System.Net.Sockets.TcpClient tc = new System.Net.Sockets.TcpClient();
            if (LineID < 0 || DpuID < 0) {
                errCode = "-1";
                errMsg = "message：LineID or DpuID can not less than 0";
            }
            if (DataCatch.ValidateSuppportWebService() == false) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr) == false) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {
                // Skips the download when the range check above has already set -1.
                if (errCode == "0") {
                    // Each row returned for LineID and DpuID describes one controller and supplies
                    // the LineID, DpuID and HostName used in its command.
                    DataTable dtControllers = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                    if (dtControllers != null && dtControllers.Rows.Count > 0) {
                        // Each controller gets its own try block, so a connection or login failure
                        // does not stop the remaining controllers. Because a success resets
                        // errCode to "0", the reply reflects only the last controller processed.
                        for (int i = 0; i < dtControllers.Rows.Count; i++) {
                            try {
                                Socket.GetTcpClient(tc);
                                System.Net.Sockets.NetworkStream ns = tc.GetStream();
                                // The login password is looked up from the AppKey and
                                // Socket.LoginSphinx is called again on every pass, once per
                                // controller.
                                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(tc, AppKey, loginPwd)) {
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string localName = string.Empty;
                                    // The controller row's HostName is what goes into the
                                    // local-name field of the command.
                                    localName = dtControllers.Rows[i]["HostName"].ToString();
                                    // The order of these values follows the struct fields named in
                                    // the inline comments. They are command 8 with the
                                    // full-download flag, the row's line and controller numbers,
                                    // and six zeroed time, card and source fields. Then come this
                                    // server's host name, the local name and an empty string.
                                    object[] param = new object[]{
                                    //ucmd
                                    8
                                ,(ulong)0x400000//由客户端命令模块定义,完整参数完整下载使用
                                //long nLine
                                ,int.Parse(dtControllers.Rows[i]["LineID"].ToString())
                                //long sControlID
                                ,int.Parse(dtControllers.Rows[i]["DpuID"].ToString())
                                //long dtUTCTIME
                                ,0
                                ,0//lHigh
                                ,0//lLow
                                ,0//lHtLow
                                ,0//cardPINID
                                //long from
                                ,0
                                ,System.Net.Dns.GetHostName()//lDpu
                                ,localName
                                ,""//shStared
                                };
                                    // The values pass through Socket.Combination and then
                                    // Socket.StructToBytes to produce the byte array, which is
                                    // written to the stream in one Write call.
                                    byte[] bSend = Socket.StructToBytes(Socket.Combination(param));
                                    ns = tc.GetStream();
                                    ns.Write(bSend, 0, bSend.Length);
                                    errCode = "0";
                                    errMsg = "success";
                                    // The stream is closed after each command. The audit entry
                                    // then records the controller's line and ID as both text and
                                    // numeric fields.
                                    ns.Close();
                                    ns.Dispose();
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.LineID:" + int.Parse(dtControllers.Rows[i]["LineID"].ToString()).ToString() + ",ControllerID：" + int.Parse(dtControllers.Rows[i]["DpuID"].ToString()).ToString(), int.Parse(dtControllers.Rows[i]["LineID"].ToString()), int.Parse(dtControllers.Rows[i]["DpuID"].ToString()), 0, System.Net.Dns.GetHostName());
                                } else {
                                    errCode = "-3";
                                    errMsg = "message：login access system failure";
                                }
                            } catch (Exception ex) {
                                // An exception from connecting, logging in, building the command
                                // or writing is logged with its message. It is reported as -4
                                // unless a later controller succeeds.
                                errCode = "-4";
                                errMsg = "message：link access system failure";
                                ErrorLog.Write("DownloadControllerAllParameters,exception：" + ex.Message);
                            } finally {
                                tc.Close();
                            }
                        }
                    } else {
                        // An empty controller list reports -1, the same code used by the range
                        // check.
                        errCode = "-1";
                        errMsg = "message：no data";
                    }
                }
            }
            string returnStr = "{\"OutputFlag\":{\"Function\":\"DownloadControllerAllParameters\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DownloadControllerAllParameters,output:" + returnStr);
            return returnStr;
        }

        /// <summary>
        /// 更新该卡号人员下载DPU
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUByPersonnel(string AppKey, string TimeStamp, int PersonnelID, string ValidCode) {
            // Sends the person's card data to each controller listed in that person's access
            // security group details, with one connection and one login shared by all rows.
            ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            System.Net.Sockets.TcpClient tc = new System.Net.Sockets.TcpClient();
            if (DataCatch.ValidateSuppportWebService() == false) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr) == false) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {
                // Each detail row supplies LineID, DPUID, CardNo and CardPINID for one command. If
                // no rows come back, the reply is -1 with a no-data message.
                DataTable dtDetail = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                if (dtDetail != null && dtDetail.Rows.Count > 0) {
                    try {
                        // Here the connection, login and stream are shared across all rows, so an
                        // exception on any row jumps to the outer catch and no further rows are
                        // sent.
                        Socket.GetTcpClient(tc);
                        string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                        if (Socket.LoginSphinx(tc, AppKey, loginPwd)) {
                            System.Net.Sockets.NetworkStream ns = tc.GetStream();
                            for (int i = 0; i < dtDetail.Rows.Count; i++) {
                                // When the row's line is found, its LocalName fills the local-name
                                // field; otherwise that field is sent empty.
                                DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtDetail.Rows[i]["LineID"].ToString()));
                                string cardNo = dtDetail.Rows[i]["CardNo"].ToString();
                                // An empty CardNo is sent as card 0, and an empty CardPINID as PIN
                                // ID 0. A non-numeric value throws and ends the loop through the
                                // catch with -4.
                                ulong ocardNo = 0;
                                if (!string.IsNullOrEmpty(cardNo)) {
                                    ocardNo = ulong.Parse(cardNo);
                                }
                                int cardPINID = 0;
                                if (!string.IsNullOrEmpty(dtDetail.Rows[i]["CardPINID"].ToString())) {
                                    cardPINID = int.Parse(dtDetail.Rows[i]["CardPINID"].ToString());
                                }
                                string localName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0) {
                                    localName = dtLine.Rows[0]["LocalName"].ToString();
                                }
                                // The 64-bit card number is split into two 32-bit halves, so
                                // 4294967298 sends high 1 and low 2. Command 4 with serial 1 goes
                                // to the row's line and controller, followed by the card PIN ID,
                                // three zero fields, the host name, the local name and an empty
                                // string.
                                object[] param = new object[]{
                                    4u//ucmd
                                ,(ulong)0x1//流水号
                                ,dtDetail.Rows[i]["LineID"].ToString()//nLine
                                ,dtDetail.Rows[i]["DPUID"].ToString()//nControllerID
                                ,((ocardNo & 0xFFFFFFFF00000000) >> 32)//高32位 //HiWord(umCardNo)
                                ,(ocardNo & 0xffffffff)//低32位 //LoWord(umCardNo)
                                ,cardPINID//cardPINID
                                ,0
                                ,0
                                ,0
                                ,System.Net.Dns.GetHostName()//lDpu
                                ,localName//sPC_Name
                                ,""//shStared
                                };
                                byte[] bSend = Socket.StructToBytes(Socket.Combination(param));
                                ns.Write(bSend, 0, bSend.Length);
                                errCode = "0";
                                errMsg = "success";
                                // One audit entry is written per row, and every entry names the
                                // same PersonnelID.
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, System.Net.Dns.GetHostName());
                            }
                            // The stream and client are closed only when the loop finishes or the
                            // login fails; an exception goes straight to the catch.
                            ns.Close();
                            ns.Dispose();
                        } else {
                            // A failed login here reports -4, whereas the other download methods
                            // report -3 for the same case.
                            errCode = "-4";
                            errMsg = "message：link access system failure";
                        }
                        tc.Close();
                    } catch (Exception ex) {
                        errCode = "-4";
                        errMsg = "message：link access system failure";
                        ErrorLog.Write("DownloadDPUByPersonnel,exception：" + ex.Message);
                    }
                } else {
                    errCode = "-1";
                    errMsg = "message：no data of security";
                }
            }
            string returnStr = "{\"OutputFlag\":{\"Function\":\"DownloadDPUByPersonnel\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DownloadDPUByPersonnel,output:" + returnStr);
            return returnStr;
        }

        /// <summary>
        /// 更新该存取组下的所有控制器参数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="SecurityGroupID">存取组ID</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadDPUBySecurityGroup(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode) {
            // Sends a full parameter download (command 8) to each line and controller returned for
            // the security group, over one connection and one login.
            ErrorLog.Write("DownloadDPUBySecurityGroup,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            System.Net.Sockets.TcpClient tc = new System.Net.Sockets.TcpClient();
            if (DataCatch.ValidateSuppportWebService() == false) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr) == false) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {

                // Each returned row supplies a LineID and DPUID. An empty result reports -1 with a
                // no-data message.
                DataTable dtLineDpu = ServiceFactory.CommQueryBLL.GetAccessSecurityGroupsForDownLoad(SecurityGroupID);
                if (dtLineDpu != null && dtLineDpu.Rows.Count > 0) {
                    try {
                        Socket.GetTcpClient(tc);
                        System.Net.Sockets.NetworkStream ns = tc.GetStream();
                        string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                        if (Socket.LoginSphinx(tc, AppKey, loginPwd)) {
                            // Each row has its own try block, so a failed row is logged and the
                            // loop moves on. The final errCode reflects only the last row.
                            for (int i = 0; i < dtLineDpu.Rows.Count; i++) {
                                try {
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtLineDpu.Rows[i]["LineID"].ToString()));
                                    string localName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0) {
                                        localName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    // Uses the same field layout as
                                    // DownloadControllerAllParameters, except that LineID and
                                    // DPUID are passed as the row's strings and the local name
                                    // comes from the line's LocalName.
                                    object[] param = new object[]{
                                     8//ucmd
                                    ,(ulong)0x400000//由客户端命令模块定义,完整参数完整下载使用
                                    ,dtLineDpu.Rows[i]["LineID"].ToString()//nLine
                                    ,dtLineDpu.Rows[i]["DPUID"].ToString()//sControlID
                                    ,0//dtUTCTIME
                                    ,0//lHigh
                                    ,0//lLow
                                    ,0//lHtLow
                                    ,0//cardPINID
                                    ,0//from
                                    ,System.Net.Dns.GetHostName()//lDpu
                                    ,localName//sPC_Name
                                    ,""//shStared
                                };
                                    byte[] bSend = Socket.StructToBytes(Socket.Combination(param));
                                    ns.Write(bSend, 0, bSend.Length);

                                    errCode = "0";
                                    errMsg = "success";
                                    // One generic audit entry is written per controller. Its line
                                    // and controller fields are left at 0.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download all controllers configuration.", 0, 
                                        0, 0, System.Net.Dns.GetHostName());
                                } catch (Exception ex) {
                                    errCode = "-4";
                                    errMsg = "message：link access system failure";
                                    ErrorLog.Write("DownloadDPUByPersonnel,exception：" + ex.Message);
                                }
                            }

                            ns.Close();
                            ns.Dispose();
                        } else {
                            // A failed login reports -3. Exceptions from connecting, opening the
                            // stream or GetLoginPwd are handled by the outer catch as -4.
                            errCode = "-3";
                            errMsg = "message：login access system failure";
                        }
                        tc.Close();
                    } catch (Exception ex) {
                        errCode = "-4";
                        errMsg = "message：link access system failure";
                        ErrorLog.Write("DownloadDPUByPersonnel,exception2：" + ex.Message);
                    }
                } else {
                    errCode = "-1";
                    errMsg = "message：no data of security";
                }
            }
            string returnStr = "{\"OutputFlag\":{\"Function\":\"DownloadDPUBySecurityGroup\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DownloadDPUBySecurityGroup,output:" + returnStr);
            return returnStr;
        }

        /// <summary>
        /// 跟据人员下载该人员的指纹卡
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="LineID">指纹控制器的线路ID</param>
        /// <param name="DpuID">指纹控制器的ID</param>
        /// <param name="CardATG">指定的标签</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string DownloadPersonnelFP(string AppKey, string TimeStamp, int PersonnelID, int LineID, int DpuID, byte[] CardATG, string ValidCode) {
            // Records which fingerprint tags apply to a person on one fingerprint controller, then
            // calls a two-argument DownloadDPUByPersonnel overload for that person.
            string returnStr = "";
            // CardATG is logged as hyphen-separated hex bytes; for example, {1,3} is logged as
            // 01-03.
            ErrorLog.Write("DownloadPersonnelFP,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", CardATG:" + BitConverter.ToString(CardATG, 0) + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            if (DataCatch.ValidateSuppportWebService() == false) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr) == false) {
                errCode = "-2";
                errMsg = "message：invalid validcode";
            } else {
                DataTable dtDeptRight = null;
                // Operators other than the super user need a non-empty department-rights table.
                // Only the table's presence is checked here, not a particular department.
                if (AppKey.Trim().Length > 0 && operatorStr.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) {
                    TabList tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                    if (null != tlOperatorDeptRight && tlOperatorDeptRight.Count > 0 && tlOperatorDeptRight.TableArray[0].Rows.Count > 0) {
                        dtDeptRight = tlOperatorDeptRight.TableArray[0];
                    } else {
                        errCode = "-3";
                        errMsg = "message：you don't have permission to get departments.";
                    }
                }
                if (errCode == "0") {
                    // Queries Access_StandalonePerson by personnelid to confirm the person has
                    // card data before any update is made.
                    QueryModel cmdQuery = new QueryModel("Access_StandalonePerson");
                    cmdQuery.Add("personnelid", PersonnelID);
                    DataTable dtCard = ServiceFactory.CommQueryBLL.GetData(cmdQuery);
                    if (dtCard != null && dtCard.Rows.Count > 0) {
                        int iCardStatus = 0;
                        // Each tag value n adds a 1 followed by n-1 zeros, so each tag sets one
                        // decimal digit. Tags {1,3} give 1 + 100 = 101, and tag 4 alone gives
                        // 1000. Tags 0 and 1 both add 1, because PadRight never shortens the
                        // string.
                        for (int i = 0; i < CardATG.Length; i++) {
                            iCardStatus += int.Parse("1".PadRight(int.Parse(CardATG[i].ToString()), '0'));
                        }
                        // Any non-null result table counts as success; its rows are not inspected.
                        DataTable dtResult = ServiceFactory.CommQueryBLL.DownloadPersonnelFP(PersonnelID, LineID, DpuID, iCardStatus);
                        if (dtResult != null) {
                            errCode = "0";
                            errMsg = "message：succeed";
                            // The overload's outcome does not affect this reply, which is already
                            // set to success.
                            DownloadDPUByPersonnel(AppKey, PersonnelID);
                        } else {
                            errCode = "-1";
                            errMsg = "message：failure";
                        }
                    } else {
                        errCode = "-1";
                        errMsg = "message：no card data";
                    }
                }
            }
            // Uses the same envelope as the other methods; data is always the empty array here.
            returnStr = "{\"OutputFlag\":{\"Function\":\"DownloadPersonnelFP\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("DownloadPersonnelFP,output:" + returnStr);
            return returnStr;
        }
        #endregion
        #region Card
        /// <summary>
        /// 发卡、编辑卡（指定卡号）
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="Type">1:发卡;2:编辑</param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="EndTime">卡结束有效期(发卡时必填)：格式为：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="AreaID">进出区域ID</param>
        /// <param name="CardPINID">卡PIN码ID(发卡时且IsTemp为N时必填):ID不能小于0</param>
        /// <param name="IsTemp">Y:临时;N:正式(发卡时必填)</param>
        /// <param name="IsSpecial">Y:特殊;N:正常(发卡时必填)</param>
        /// <param name="IsFirst">Y:首卡;N:非首卡(发卡时必填)</param>
        /// <param name="IsArea">Y:区域管理员;N:非区域管理员(发卡时必填)</param>
        /// <param name="Deactivate">Y:激活;N:无效(发卡时必填)</param>
        /// <param name="DeactivateDays">无效天数</param>
        /// <param name="LastCardEVTime">最 后卡事件的时间(发卡时必填)：格式为：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="CardPIN">卡PIN码明码(为空且IsTemp为N时根据卡PINID读取)</param>
        /// <param name="SuperCardPIN">超级卡PIN</param>
        /// <param name="TempCardStartTime">临时卡片有效期开始(发卡时且IsTemp为Y时必填)：格式为：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="TempCardEndTime">临时卡片有效期结束(发卡时且IsTemp为Y时必填)：格式为：yyyy-MM-dd HH:mm:ss</param>
        /// <param name="CustomID">标旗(发卡时必填):ID不能小于0</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string EditPersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string CardNo, string EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string SuperCardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, string ValidCode) {
            // Both PINs are masked as ****** when present, so they are not written to this log in
            // clear text. Every other argument is logged as given.
            ErrorLog.Write("EditPersonnelCardOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，CardNo：" + CardNo + "，EndTime：" + EndTime + "，AreaID：" + AreaID.ToString() + "，CardPINID：" + CardPINID.ToString() + "，IsTemp：" + IsTemp.ToString() + "，IsSpecial：" + IsSpecial.ToString() + "，IsFirst：" + IsFirst.ToString() + "，IsArea：" + IsArea.ToString() + "，Deactivate：" + Deactivate.ToString() + "，DeactivateDays：" + DeactivateDays.ToString() + "，LastCardEVTime：" + LastCardEVTime + "，CardPIN：" + (string.IsNullOrEmpty(CardPIN) ? "" : "******") + "，SuperCardPIN：" + (string.IsNullOrEmpty(SuperCardPIN) ? "" : "******") + "，TempCardStartTime：" + TempCardStartTime + "，TempCardEndTime：" + TempCardEndTime + "，CustomID：" + CustomID.ToString() + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0", errMsg = string.Empty, operatorStr = string.Empty, data = "[]";
            if (DataCatch.ValidateSuppportWebService() == false) {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            } else {
                // This parse only validates the card number. Non-numeric, negative or out-of-range
                // text sets -1, and the parsed value is thrown away.
                try {
                    long i = (long)ulong.Parse(CardNo);
                } catch (Exception) {
                    errCode = "-1";
                    errMsg = "message：card no is out of range";
                }
                // A temporary card is refused only when both its start and end times are empty;
                // supplying either one lets it through.
                if (IsTemp && string.IsNullOrEmpty(TempCardStartTime) && string.IsNullOrEmpty(TempCardEndTime)) {
                    errCode = "-10";
                    errMsg = "message：the time range of temp card is empty！";
                }
                // The ValidCode check is not gated by the card checks above, so -2 or a later
                // rights error can replace -1 or -10.
                if (false == ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorStr)) {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                } else {
                    DataTable dtPersonRight = null;
                    if (AppKey.Trim().Length > 0 && operatorStr.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()) {
                        TabList tlOperatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The second table returned for the operator lists the personnel it may
                        // manage. If fewer than two tables come back, the operator is refused with
                        // -3.
                        if (null != tlOperatorDeptRight && tlOperatorDeptRight.Count > 1) {
                            dtPersonRight = tlOperatorDeptRight.TableArray[1];
                            if (dtPersonRight.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0) {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this personnel card info";
                            }
                        } else {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this personnel card info";
                        }
                        //验证用户权限
                        string funcName = string.Empty;
                        // Issuing and editing both require the acPersonAccessEdit right. A missing
                        // right replaces any -3 set above with -1011.
                        funcName = "acPersonAccessEdit";
                        if (false == this.ValidateUserOperationRight(AppKey, funcName)) {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                    if (errCode == "0") {
                        // Only types 1 (issue) and 2 (edit) are accepted; anything else reports
                        // -4.
                        if (Type < 1 || Type > 2) {
                            errCode = "-4";
                            errMsg = "message：type of operate is incorrect";
                        } else {
                            DataTable dtDetail = null;
                            dtDetail = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);

                            // CardNo is parsed again as a long for the BLL call, and all other
                            // arguments are passed through unchanged. The result row's rtn carries
                            // the outcome listed in the comment below.
                            DataTable dt = ServiceFactory.CommQueryBLL.EditPersonnelCardOperations2(Type, PersonnelID, long.Parse(CardNo), EndTime
                                , AreaID, CardPINID, IsTemp, IsSpecial, IsFirst, IsArea, Deactivate, DeactivateDays, LastCardEVTime, CardPIN, SuperCardPIN, TempCardStartTime, TempCardEndTime, CustomID);
                            if (dt == null || dt.Rows.Count < 0) {
                                errCode = "-7";
                                errMsg = "message：operate failure";
                            } else {
                                //返回值：0 保存成功  -1 未找到原 personnelid -2 该卡号已存在 -3 该人员已存在另一张卡 -4 该卡PIN码不存在（发卡且IsTemp为N时） -5 无此操作类型 -6 自定义内容不存在
                                string rtn = dt.Rows[0]["rtn"].ToString();
                                // rtn -4 (PIN not found) and rtn -6 (custom value not found) have
                                // no branch of their own and fall through to -7.
                                if (rtn != "0") {
                                    if (rtn == "-1") {
                                        errCode = "-5";
                                        errMsg = "message：no such person";
                                    } else if (rtn == "-2") {
                                        errCode = "-6";
                                        errMsg = "message：this card belong to other person already";
                                    } else if (rtn == "-3") {
                                        errCode = "-8";
                                        errMsg = "message：this person already have other card";
                                    } else if (rtn == "-5") {
                                        errCode = "-9";
                                        errMsg = "message：no such operate type";
                                    } else {
                                        errCode = "-7";
                                        errMsg = "message：operate data failure";
                                    }
                                } else {
                                    errCode = "0";
                                    errMsg = "success";
                                    //增减部分下载
                                    if (Type == 1 || Type == 2) {
                                        // After a successful issue or edit,
                                        // AutoDownLoadPersonDPUParameter is called with the person
                                        // and the value 1, before the audit entry is written.
                                        AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                    }
                                    string operationType = string.Empty;
                                    if (Type == 1) {
                                        operationType = "Issue Card,PersonnelID:" + PersonnelID.ToString() + ",CardNo:" + CardNo;
                                    } else {
                                        operationType = "Edit Card,PersonnelID:" + PersonnelID.ToString() + ",CardNo:" + CardNo;
                                    }
                                    // The audit text names the operation, the person and the card
                                    // number as submitted.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationType, 0, 0, 0, System.Net.Dns.GetHostName());
                                }
                            }
                        }
                    }
                }
            }
            // The reply uses the shared envelope and carries no output data, even on success.
            string returnStr = "{\"OutputFlag\":{\"Function\":\"EditPersonnelCardOperations\"," + "\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + data + "}";
            ErrorLog.Write("EditPersonnelCardOperations,output:" + returnStr);
            return returnStr;
        }
        #endregion
    }
}
