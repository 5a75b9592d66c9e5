/*
 * Exposes web methods that check a caller's app key, time stamp and validation code, check per-dot
 * operator rights from the database, and then send door-state or parameter commands to an access
 * server over TCP. Each command path looks up controller, line and device rows through
 * ServiceFactory.CommQueryBLL and fills a 13-slot object array. Socket.Combination packs that
 * array into a TCommBlock, Socket.StructToBytes serializes it, and the bytes are written to the
 * stream once Socket.LoginSphinx has returned true. The steps run in a fixed order: connection
 * string, web-service switch, signature, rights and lookups, then connect, login, write and
 * operator log. Every web method returns its outcome as an ErrCode and ErrMsg pair inside a small
 * XML string, and the card method adds a PersonnelID body.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Runtime.InteropServices;
using MADTL.Model;
using MADTL.Syscode;
using MADTL.Generation;
using MADTL.BusinessFacade;
using MADTL.UI;
using ZALSATO.DBA.Common;
using Integration.Business;
using Integration.Business.Facade;
using Integration.Interface.Business;
using System.Net;
using System.Net.Sockets;
using HQHardware.DataPacket;
using HQHardware.HardwareInterface;
using System.Threading;
using HQUFace.FaceInterface;
using LitJson;
using System.Data;
using System.Configuration;
using System.Windows.Forms;


namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Changes the state of one door point. It validates the ids and the caller, then reads the
        /// controller's ModelID to choose a button number and a command code pair. It then logs in
        /// to the access server, writes one command block, and waits five seconds before the
        /// connection is closed. Remark is only logged and stored with the operator log. Codes: -99
        /// web service off, -2 bad signature, -1 negative id, -3 no dot right or failed login,
        /// -1011 no acDotState right, -5 dot unknown, -4 any exception, 0 success.
        /// </summary>
        [WebMethod]
        //LineID=1
        //DpuID=125
        //DotID=8
        //Status=1
        //BacktoNormal=false
        public string ChangeOneDotStatus_Des(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string Remark, string ValidCode)
        {
            // Both log lines run before any check, so every call is recorded with all its
            // arguments, whatever the outcome.
            ErrorLog.Write("GetTcpClient,begin1");
            ErrorLog.Write("ChangeOneDotStatus,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString() + "，Remark：" + Remark + "，ValidCode：" + ValidCode);
            // The connection string is set on every call from the ConnectString app setting, and
            // it must be set before any CommQueryBLL query below.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0", strErrMsg = string.Empty, userName = string.Empty, hostName = string.Empty, sModel = string.Empty;
            // The client is created before the checks so that the finally block can close it on
            // every path that enters the try, whether or not a connection was made.
            TcpClient tc = new TcpClient();
            // A negative id only marks the code here and the checks below still run. A later -99
            // or -2 replaces this -1; otherwise the non-zero code skips all of the work.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                strErrCode = "-1";
                strErrMsg = "message：parameter error";
            }
            // When the web-service switch is off, -99 is returned and nothing else is checked.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Besides checking the signature, ValidateMD5 outputs the user name tied to the
                // app key, which the rights check below compares with the super user.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out userName))
                {
                    if (strErrCode == "0")
                    {
                        // btn starts as the raw dot id. Only the model branches below remap it,
                        // and the face-device path sends 0 in the button slot instead.
                        int btn = DotID;
                        try
                        {
                            // If GetControllers returns no rows, Rows[0] throws and the outer
                            // catch reports -4. Only the first row's ModelID and Model are read.
                            DataTable controller = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                            int intModel = int.Parse(controller.Rows[0]["ModelID"].ToString());
                            sModel = controller.Rows[0]["Model"].ToString();
                            // Models 6 and 34 skip both the rights check and the dot lookup. The
                            // button becomes 80 plus the dot, so dot 8 gives 88, and the request
                            // is forced to Status 1 with BacktoNormal true whatever the caller
                            // sent.
                            if (intModel == 6 || intModel == 34)
                            {
                                btn = 80 + DotID;
                                BacktoNormal = true;
                                Status = 1;
                            }
                            else if (intModel >= 200 && intModel <= 206)
                            {
                                // For models 200 to 206 only the line id is reshaped. A decimal
                                // form longer than three digits keeps its last two, so 1207
                                // becomes "07" and then 7, while 125 stays 125. These models also
                                // skip the rights check and the dot lookup.
                                if (LineID.ToString().Length > 3)
                                {
                                    LineID = Int32.Parse(LineID.ToString().Substring(LineID.ToString().Length - 2));
                                }
                            }
                            else
                            {
                                #region 验证权限
                                DataTable dtRights = null;
                                DataRow[] Rights = null;
                                // The rights check applies only when AppKey is not blank and the
                                // user is not the configured super user, compared
                                // case-insensitively. A blank AppKey therefore bypasses both right
                                // tests.
                                if (AppKey.Trim().Length > 0 && userName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                                {
                                    //判断权限
                                    dtRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                    // A caller with no rights rows at all gets -3, and so does a
                                    // caller with rows where none match this exact line,
                                    // controller and dot.
                                    if (dtRights != null && dtRights.Rows.Count > 0)
                                    {
                                        Rights = dtRights.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                                        if (Rights.Length == 0)
                                        {
                                            strErrCode = "-3";
                                            strErrMsg = "message：don't have permission to operate this dot";
                                        }
                                    }
                                    else
                                    {
                                        strErrCode = "-3";
                                        strErrMsg = "message：don't have permission to operate this dot";
                                    }

                                    // This runs after the dot-rights test, so a missing acDotState
                                    // right overwrites any -3 with -1011.
                                    if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                    {
                                        strErrCode = "-1011";
                                        strErrMsg = "message：don't have permission";
                                    }
                                }
                                #endregion
                                // An exception in this lookup is only logged. btn falls back to
                                // the raw dot id, and the send still goes ahead if no code was set
                                // before.
                                try
                                {
                                    // The view is filtered by line and controller only, and only
                                    // the first row's doorcount and dputype are compared.
                                    QueryModel qmodel = new QueryModel("V_WS_Access_Dots");
                                    qmodel.Add("lineid", LineID);
                                    qmodel.Add("DpuID", DpuID);
                                    DataTable checkdp = ServiceFactory.CommQueryBLL.GetData(qmodel);
                                    if (checkdp != null && checkdp.Rows.Count > 0)
                                    {
                                        int doors = int.Parse(checkdp.Rows[0]["doorcount"].ToString());
                                        int doords2 = int.Parse(checkdp.Rows[0]["dputype"].ToString());
                                        // When doorcount equals dputype, each dot from 1 to 16
                                        // gets its own button from 96 to 111, so dot 8 gives 103.
                                        if (doors == doords2)    //因为数据库存的是两门的情况，所以要进行转换
                                        {
                                            // Dots above 16 pass through unchanged in both
                                            // branches; for example, dot 20 stays 20.
                                            if (DotID > 16)
                                            {
                                                btn = DotID;
                                            }
                                            else
                                            {
                                                btn = 95 + DotID;
                                            }
                                        }
                                        else
                                        {
                                            if (DotID > 16)
                                            {
                                                btn = DotID;
                                            }
                                            else
                                            {
                                                // Otherwise two dots share one button. (DotID + 1) /
                                                // 2 uses integer division, so dot 1 gives 96 and
                                                // dots 7 and 8 both give 95 + 4 = 99.
                                                btn = 95 + (DotID + 1) / 2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No row for this line and controller gives -5, and that
                                        // code keeps the send below from running.
                                        strErrCode = "-5";
                                        strErrMsg = "message：this dot is not exist";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorLog.Write("ChangeOneDotStatus,ex，" + ex.Message);
                                    btn = DotID;
                                }
                            }

                            // Only a clean code reaches the network, so any -3, -1011 or -5 set
                            // above skips connecting entirely.
                            if (strErrCode == "0")
                            {
                                //连接到服务端
                                Socket.GetTcpClient(tc);
                                // The password is looked up per app key, and LoginSphinx must
                                // return true before anything is written. If it returns false, the
                                // caller gets -3.
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(tc, AppKey, pwd))
                                {
                                    ErrorLog.Write("GetTcpClient,连接开始5");

                                    // The receiving host starts as the LocalName of the line's
                                    // first row and stays empty if the line has no row.
                                    DataTable dt = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string hostnameByControl = string.Empty;
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                    }

                                    object[] buffer = null;

                                    // Face-device models send their own command code pair in place
                                    // of AccessOpen and XF, and always put 0 in the button slot.
                                    if (intModel >= 200 && intModel <= 206)
                                    {
                                        switch (intModel)
                                        {
                                            case 202:
                                                // The face-device row for this line and device type
                                                // string replaces the receiving host. An empty
                                                // LocalName there falls back to this machine's host
                                                // name, and no row at all keeps the line's value.
                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF3000");
                                                if (dt != null && dt.Rows.Count > 0)
                                                {
                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                        hostnameByControl = Dns.GetHostName();
                                                }

                                                // The slots are: two command codes, line,
                                                // controller, button, status, BacktoNormal as 0 or
                                                // 1, three zero slots, sending host, receiving host
                                                // and an empty string. The cases below keep this
                                                // layout and change only the code pair and the
                                                // device type string.
                                                buffer = new object[] { 34359738368UL, 268435456UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                ErrorLog.Write("GetTcpClient,宇泛UF参数命令");
                                                break;
                                            case 203:
                                                // Same steps as the case above, with the NF4000
                                                // device type and its own code pair.
                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                                if (dt != null && dt.Rows.Count > 0)
                                                {
                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                        hostnameByControl = Dns.GetHostName();
                                                }

                                                buffer = new object[] { 274877906944UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                ErrorLog.Write("GetTcpClient,宇泛UF参数命令");
                                                break;
                                            case 204:
                                                // Same steps with the NF5000 device type and a
                                                // different first code.
                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                                if (dt != null && dt.Rows.Count > 0)
                                                {
                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                        hostnameByControl = Dns.GetHostName();
                                                }

                                                buffer = new object[] { 2199023255552UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                ErrorLog.Write("GetTcpClient,答案CY参数命令");
                                                break;
                                            case 205:
                                                // Same steps with the NF6000 device type and another
                                                // first code.
                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                                if (dt != null && dt.Rows.Count > 0)
                                                {
                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                        hostnameByControl = Dns.GetHostName();
                                                }

                                                buffer = new object[] { 140737488355328UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                ErrorLog.Write("GetTcpClient,宇视UNV参数命令");
                                                break;
                                           case 209:
                                                // Same steps with the NF3500 device type, reusing
                                                // the code pair of case 202.
                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF3500");
                                                if (dt != null && dt.Rows.Count > 0)
                                                {
                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                        hostnameByControl = Dns.GetHostName();
                                                }
                                                buffer = new object[] { 34359738368UL, 268435456UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                ErrorLog.Write("GetTcpClient,宇视UNV参数命令");
                                                break;

                                        }
                                    }
                                    else
                                    {
                                        // Regular controllers get the AccessOpen command with the
                                        // XF code and the button remapped above.
                                        buffer = new object[] { (uint)Integration.Business.CommCode.NormalControl.AccessOpen, (ulong)Integration.Business.CommCode.AccessOpenCode.XF, LineID, DpuID, btn, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                        ErrorLog.Write("GetTcpClient,执行开门参数命令");
                                    }

                                    // The log shows the remapped button next to the line and
                                    // controller that are actually sent, which may differ from the
                                    // input after the line-id trimming.
                                    ErrorLog.Write("ChangeOneDotStatus,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString() + ",buttonID:" + btn.ToString() + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString() + ",Remark:" + Remark + ",HostName:" + Dns.GetHostName() + ",ReceiverHostName:" + hostnameByControl);

                                    // Structure sent to the server
                                    Socket.TCommBlock commBlock = Socket.Combination(buffer);
                                    // The block is serialized and written in a single Write call.
                                    // Success is reported as soon as Write returns, and no reply
                                    // is read from the server.
                                    byte[] outputBuffer = Socket.StructToBytes(commBlock);
                                    NetworkStream outStream = tc.GetStream();
                                    outStream.Write(outputBuffer, 0, outputBuffer.Length);

                                    strErrCode = "0";
                                    strErrMsg = "success";

                                    // The operator log stores the caller's original dot id, not
                                    // the remapped button, together with the Remark.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, Remark, LineID, DpuID, DotID, Dns.GetHostName());
                                    // Delay spins for five seconds with the socket still open, and
                                    // the finally block closes it only after that. A successful
                                    // call therefore takes at least five seconds.
                                    Delay(5000);
                                }
                                else
                                {
                                    // A false login result ends up here with -3, the same code
                                    // used for missing dot rights, but with its own message.
                                    strErrCode = "-3";
                                    strErrMsg = "message：login access system failure";
                                }
                            }


                        }
                        catch (Exception ex)
                        {
                            // Any exception from the lookups, int.Parse, connecting, logging in or
                            // writing lands here as -4, with its message logged.
                            strErrCode = "-4";
                            strErrMsg = "message：link access system failure";
                            ErrorLog.Write("ChangeOneDotStatus,exception：" + ex.Message);
                        }
                        finally
                        {
                            // The client is closed on every path that entered the try, including
                            // branches that never connected.
                            tc.Close();
                        }
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            // The reply is built by string concatenation, with ErrCode and ErrMsg inserted as they
            // are.
            string temp = "<Integration><ChangeOneDotStatus><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg></Head></ChangeOneDotStatus></Integration>";
            ErrorLog.Write("ChangeOneDotStatus,output:" + temp);
            return temp;
        }

        /// <summary>
        /// Applies one status to many dots over a single server login. DotList holds
        /// comma-separated line_controller_dot triples, such as "1_125_8,1_125_9". Each triple goes
        /// through the same model, rights and button steps as ChangeOneDotStatus_Des before a block
        /// is written on the shared stream. The returned code and message are whatever the last
        /// step that set them left behind.
        /// </summary>
        [WebMethod]
        public string ChangeDotsStatus(string AppKey, string TimeStamp, string DotList, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("ChangeDotsStatus,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DotList：" + DotList + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0", strErrMsg = string.Empty, userName = string.Empty, hostName = string.Empty, sModel = string.Empty;
            TcpClient tc = new TcpClient();

            // String.Split returns at least one element for any non-null string, so this test
            // passes for every non-null DotList, including an empty one.
            string[] dotlist = DotList.Split(',');
            if (dotlist.Length != 0)
            {
                // The connection and login happen once, before any triple is parsed or checked.
                ErrorLog.Write("GetTcpClient,begin1");
                //连接到服务端
                Socket.GetTcpClient(tc);
                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                // If the login fails, no dot is processed and the reply keeps its starting code 0
                // with an empty message.
                if (Socket.LoginSphinx(tc, AppKey, pwd))
                {
                    // One stream carries the blocks for every dot in the list.
                    NetworkStream outStream = tc.GetStream();
                    for (int i = 0; i < dotlist.Length; i++)
                    {
                        try
                        {
                            // A triple with fewer than three parts, or with a part that is not a
                            // number, throws here. That exception is only logged by this
                            // iteration's outer catch, and the loop moves on to the next entry.
                            int LineID = int.Parse(dotlist[i].Split('_')[0]);
                            int DpuID = int.Parse(dotlist[i].Split('_')[1]);
                            int DotID = int.Parse(dotlist[i].Split('_')[2]);
                            // strErrCode is declared outside the loop. Once any dot leaves it
                            // non-zero, every later dot fails the zero test below and is skipped.
                            if (LineID < 0 || DpuID < 0 || DotID < 0)
                            {
                                strErrCode = "-1";
                                strErrMsg = "message：parameter error";
                            }
                            // The web-service switch and the signature are checked again for each
                            // dot, not once per request.
                            if (DataCatch.ValidateSuppportWebService())
                            {
                                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out userName))
                                {
                                    if (strErrCode == "0")
                                    {
                                        int btn = DotID;
                                        try
                                        {
                                            DataTable controller = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                                            // A missing controller row skips this dot without
                                            // setting any code.
                                            if (controller != null && controller.Rows.Count > 0)
                                            {
                                                int intModel = int.Parse(controller.Rows[0]["ModelID"].ToString());
                                                sModel = controller.Rows[0]["Model"].ToString();
                                                // Status and BacktoNormal are method parameters.
                                                // Forcing them here means later dots in the same
                                                // list are also sent with Status 1 and BacktoNormal
                                                // true.
                                                if (intModel == 6 || intModel == 34)
                                                {
                                                    btn = 80 + DotID;
                                                    BacktoNormal = true;
                                                    Status = 1;
                                                }
                                                else if (intModel >= 200 && intModel <= 206)
                                                {
                                                    // LineID is local to this iteration, so trimming
                                                    // 1207 to 7 affects only this dot.
                                                    if (LineID.ToString().Length > 3)
                                                    {
                                                        LineID = Int32.Parse(LineID.ToString().Substring(LineID.ToString().Length - 2));
                                                    }
                                                }
                                                else
                                                {
                                                    #region 验证权限
                                                    DataTable dtRights = null;
                                                    DataRow[] Rights = null;
                                                    // Same rights rule as the single-dot method: it is
                                                    // skipped for a blank AppKey or for the super user.
                                                    if (AppKey.Trim().Length > 0 && userName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                                                    {
                                                        //判断权限
                                                        dtRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                                        if (dtRights != null && dtRights.Rows.Count > 0)
                                                        {
                                                            Rights = dtRights.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                                                            if (Rights.Length == 0)
                                                            {
                                                                strErrCode = "-3";
                                                                strErrMsg = "message：don't have permission to operate this dot";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            strErrCode = "-3";
                                                            strErrMsg = "message：don't have permission to operate this dot";
                                                        }

                                                        if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                                        {
                                                            strErrCode = "-1011";
                                                            strErrMsg = "message：don't have permission";
                                                        }
                                                    }
                                                    #endregion
                                                    try
                                                    {
                                                        QueryModel qmodel = new QueryModel("V_WS_Access_Dots");
                                                        qmodel.Add("lineid", LineID);
                                                        qmodel.Add("DpuID", DpuID);
                                                        DataTable checkdp = ServiceFactory.CommQueryBLL.GetData(qmodel);
                                                        if (checkdp != null && checkdp.Rows.Count > 0)
                                                        {
                                                            int doors = int.Parse(checkdp.Rows[0]["doorcount"].ToString());
                                                            int doords2 = int.Parse(checkdp.Rows[0]["dputype"].ToString());
                                                            // Same button mapping as the single-dot method: dot
                                                            // 8 gives 103 when doorcount equals dputype, and 99
                                                            // otherwise.
                                                            if (doors == doords2)    //因为数据库存的是两门的情况，所以要进行转换
                                                            {
                                                                if (DotID > 16)
                                                                {
                                                                    btn = DotID;
                                                                }
                                                                else
                                                                {
                                                                    btn = 95 + DotID;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (DotID > 16)
                                                                {
                                                                    btn = DotID;
                                                                }
                                                                else
                                                                {
                                                                    btn = 95 + (DotID + 1) / 2;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            strErrCode = "-5";
                                                            strErrMsg = "message：this dot is not exist";
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        ErrorLog.Write("ChangeOneDotStatus,ex，" + ex.Message);
                                                        btn = DotID;
                                                    }
                                                }

                                                if (strErrCode == "0")
                                                {
                                                    ErrorLog.Write("GetTcpClient,连接开始5");

                                                    // The receiving host is looked up again for each
                                                    // dot, from the possibly trimmed line id.
                                                    DataTable dt = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                                    string hostnameByControl = string.Empty;
                                                    if (dt != null && dt.Rows.Count > 0)
                                                    {
                                                        hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                    }

                                                    object[] buffer = null;
                                                    if (intModel >= 200 && intModel <= 206)
                                                    {
                                                        // Only the device types listed in this switch get a
                                                        // face-device code pair.
                                                        switch (intModel)
                                                        {
                                                            case 203:
                                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                                                if (dt != null && dt.Rows.Count > 0)
                                                                {
                                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                                        hostnameByControl = Dns.GetHostName();
                                                                }

                                                                buffer = new object[] { 274877906944UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                                break;
                                                            case 204:
                                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                                                if (dt != null && dt.Rows.Count > 0)
                                                                {
                                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                                        hostnameByControl = Dns.GetHostName();
                                                                }

                                                                buffer = new object[] { 2199023255552UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                                break;
                                                            case 205:
                                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                                                if (dt != null && dt.Rows.Count > 0)
                                                                {
                                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                                        hostnameByControl = Dns.GetHostName();
                                                                }

                                                                buffer = new object[] { 140737488355328UL, 16UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                                break;
                                                            case 209:
                                                                dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF3500");
                                                                if (dt != null && dt.Rows.Count > 0)
                                                                {
                                                                    hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                                                    if (string.IsNullOrEmpty(hostnameByControl))
                                                                        hostnameByControl = Dns.GetHostName();
                                                                }
                                                                buffer = new object[] { 34359738368UL, 268435456UL, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                                ErrorLog.Write("GetTcpClient,海清HQ参数命令");
                                                                break;

                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Regular controllers get AccessOpen with the XF
                                                        // code and this dot's remapped button.
                                                        buffer = new object[] { (uint)Integration.Business.CommCode.NormalControl.AccessOpen, (ulong)Integration.Business.CommCode.AccessOpenCode.XF, LineID, DpuID, btn, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };
                                                    }

                                                    ErrorLog.Write("ChangeOneDotStatus,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString() + ",buttonID:" + btn.ToString() + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString());

                                                    // Structure sent to the server
                                                    Socket.TCommBlock commBlock = Socket.Combination(buffer);
                                                    byte[] outputBuffer = Socket.StructToBytes(commBlock);
                                                    // Each block goes to the stream opened before the
                                                    // loop, and the connection is not reopened for each
                                                    // dot.
                                                    outStream.Write(outputBuffer, 0, outputBuffer.Length);

                                                    strErrCode = "0";
                                                    strErrMsg = "success";

                                                    // The operator log uses the fixed remark
                                                    // ChangeDotStatus, because this method takes no
                                                    // Remark argument.
                                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());
                                                    // The request thread blocks five seconds after each
                                                    // dot, so a list of three dots takes at least
                                                    // fifteen seconds.
                                                    System.Threading.Thread.Sleep(5000);
                                                }
                                                else
                                                {
                                                    // This is reached when a rights or lookup step above
                                                    // set a code. That code and its text are replaced by
                                                    // the -3 login message.
                                                    strErrCode = "-3";
                                                    strErrMsg = "message：login access system failure";
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Exceptions from the controller lookup through the
                                            // write are turned into -4 for this dot, and the loop
                                            // continues.
                                            strErrCode = "-4";
                                            strErrMsg = "message：link access system failure";
                                            ErrorLog.Write("ChangeDotsStatus,exception：" + ex.Message);
                                        }
                                        finally
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    strErrCode = "-2";
                                    strErrMsg = "message：invalid validcode";
                                }
                            }
                            else
                            {
                                strErrCode = "-99";
                                strErrMsg = "message：don't have permission to use the web service";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Parse errors and other exceptions thrown outside the inner try are
                            // only logged, and the reply code is left as it was.
                            ErrorLog.Write("ChangeDotsStatus,ex:" + ex.Message);
                        }
                    }
                    // The shared connection is closed once, after all dots, inside the
                    // successful-login branch.
                    tc.Close();
                }
            }
            // The reply reports a single code and message for the whole list, not one per dot.
            string temp = "<Integration><ChangeDotsStatus><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg></Head></ChangeDotsStatus></Integration>";
            ErrorLog.Write("ChangeDotsStatus,output:" + temp);
            return temp;
        }

        /// <summary>
        /// Simplest variant, with no controller or model lookup. DotID is sent as the button
        /// unchanged, the rights check applies to every non-super user with a non-blank AppKey, and
        /// no wait follows the write. Codes are the same as ChangeOneDotStatus_Des except -5, which
        /// cannot occur here.
        /// </summary>
        [WebMethod]
        //LineID=1
        //DpuID=125
        //DotID=8
        //Status=1
        //BacktoNormal=false
        public string ChangeOneDotStatus2(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("ChangeOneDotStatus2,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0", strErrMsg = string.Empty, userName = string.Empty, hostName = string.Empty;
            TcpClient tc = new TcpClient();
            // As in the other dot methods, a negative id gives -1 unless the web-service switch or
            // the signature check replaces it.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                strErrCode = "-1";
                strErrMsg = "message：parameter error";
            }
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out userName))
                {
                    if (strErrCode == "0")
                    {
                        try
                        {
                            #region 验证权限
                            DataTable dtRights = null;
                            DataRow[] Rights = null;
                            // The rights check is not split by model here, so every controller
                            // type needs a matching line, controller and dot row.
                            if (AppKey.Trim().Length > 0 && userName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                            {
                                //判断权限
                                dtRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                if (dtRights != null && dtRights.Rows.Count > 0)
                                {
                                    Rights = dtRights.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                                    if (Rights.Length == 0)
                                    {
                                        strErrCode = "-3";
                                        strErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                                else
                                {
                                    strErrCode = "-3";
                                    strErrMsg = "message：don't have permission to operate this dot";
                                }

                                // The acDotState test runs last, so -1011 overwrites a -3 from the
                                // dot rights.
                                if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                {
                                    strErrCode = "-1011";
                                    strErrMsg = "message：don't have permission";
                                }
                            }
                            #endregion

                            // Only a clean code leads to connecting and logging in.
                            if (strErrCode == "0")
                            {
                                //连接到服务端
                                Socket.GetTcpClient(tc);
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(tc, AppKey, pwd))
                                {
                                    // The receiving host is the line's LocalName, or empty when
                                    // the line has no row.
                                    DataTable dt = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string hostnameByControl = string.Empty;
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        hostnameByControl = dt.Rows[0]["LocalName"].ToString();
                                    }

                                    // Always the AccessOpen command with the XF code, and the raw
                                    // DotID in the button slot.
                                    object[] buffer = buffer = new object[] { (uint)Integration.Business.CommCode.NormalControl.AccessOpen, (ulong)Integration.Business.CommCode.AccessOpenCode.XF, LineID, DpuID, DotID, Status, BacktoNormal ? 1 : 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };

                                    // Structure sent to the server
                                    Socket.TCommBlock commBlock = Socket.Combination(buffer);
                                    byte[] outputBuffer = Socket.StructToBytes(commBlock);
                                    NetworkStream outStream = tc.GetStream();
                                    // The write returns without reading a reply, and the client is
                                    // closed right away in the finally block.
                                    outStream.Write(outputBuffer, 0, outputBuffer.Length);

                                    strErrCode = "0";
                                    strErrMsg = "success";

                                    // The operator log uses the fixed remark ChangeDotStatus.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());
                                }
                                else
                                {
                                    strErrCode = "-3";
                                    strErrMsg = "message：login access system failure";
                                }
                            }


                        }
                        catch (Exception ex)
                        {
                            // Any exception from the rights lookups through the write becomes -4.
                            strErrCode = "-4";
                            strErrMsg = "message：link access system failure";
                            ErrorLog.Write("ChangeOneDotStatus2,exception：" + ex.Message);
                        }
                        finally
                        {
                            // Closes the client on every path that entered the try.
                            tc.Close();
                        }
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            string temp = "<Integration><ChangeOneDotStatus2><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg></Head></ChangeOneDotStatus2></Integration>";
            ErrorLog.Write("ChangeOneDotStatus2,output:" + temp);
            return temp;
        }

        //定时器

        public void Delay(int milliSecond)
        {
            // Busy-waits by comparing Environment.TickCount with the start value, calling
            // Application.DoEvents on each pass. With milliSecond 5000 and a start of 1000, it
            // returns once TickCount reaches 6000. The thread stays busy for the whole wait rather
            // than sleeping.
            int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
                Application.DoEvents();
            }
        }




        /// <summary>
        /// Reports who owns a card if the card can be used, and sends nothing to the access server.
        /// A card row that is not deleted, lost or stopped returns its PersonnelID. Any other card
        /// row returns PersonnelID 0 with success, and an unknown card returns -1 with PersonnelID
        /// 0.
        /// </summary>
        [WebMethod]
        public string IsUsedCard(string AppKey, string TimeStamp, string CardNo, string ValidCode)
        {
            ErrorLog.Write("IsUsedCard,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CardNo：" + CardNo + "，ValidCode：" + ValidCode);
            // The connection string must be set before GetCardStatus runs.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0", strErrMsg = string.Empty, userName = string.Empty, hostName = string.Empty, buffer = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out userName))
                {
                    //Pass
                    DataTable dt = ServiceFactory.CommQueryBLL.GetCardStatus(CardNo);
                    // Only the first row returned for the card number is examined.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // bool.Parse reads the three flag columns as text, so each must render as
                        // True or False. Any one flag set to True makes the card count as
                        // unusable.
                        if (!bool.Parse(dt.Rows[0]["IsDelete"].ToString()) && !bool.Parse(dt.Rows[0]["IsLose"].ToString()) && !bool.Parse(dt.Rows[0]["IsStop"].ToString()))
                        {
                            buffer = "<Item><PersonnelID>" + dt.Rows[0]["PersonnelID"].ToString() + "</PersonnelID></Item>";
                        }
                        else
                        {
                            buffer = "<Item><PersonnelID>0</PersonnelID></Item>";
                        }
                        // Success is reported for both usable and unusable cards; the PersonnelID
                        // value alone tells them apart.
                        strErrCode = "0";
                        strErrMsg = "success";
                    }
                    else
                    {
                        // No card row gives -1 with PersonnelID 0, so callers can tell an unknown
                        // card from an unusable one only by ErrCode.
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                        buffer = "<Item><PersonnelID>0</PersonnelID></Item>";
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }

            // For -2 and -99 the Body is empty, because buffer keeps its empty starting value.
            string temp = "<Integration><IsUsedCard><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg></Head><Body>" + buffer + "</Body></IsUsedCard></Integration>";
            ErrorLog.Write("IsUsedCard,output:" + temp);
            return temp;
        }

        /// <summary>
        /// Asks the access server to send all parameters to each controller that GetControllers
        /// returns for the given line and controller id. One GetInfo command is sent per row, each
        /// after its own connect and login, using that row's LineID, DpuID and HostName. The reply
        /// code reflects the last row processed.
        /// </summary>
        [WebMethod]
        public string DownloadControllerAllParameters(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            ErrorLog.Write("DownloadControllerAllParameters,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0", strErrMsg = string.Empty, userName = string.Empty, hostName = string.Empty;
            TcpClient tc = new TcpClient();
            // Negative ids give -1 with a more specific message than the dot methods use.
            if (LineID < 0 || DpuID < 0)
            {
                strErrCode = "-1";
                strErrMsg = "message：LineID or DpuID can not less than 0";
            }
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out userName))
                {
                    if (strErrCode == "0")
                    {
                        // Every returned row is handled, and each gets its own connection attempt
                        // and operator log entry.
                        DataTable controller = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                        if (controller != null && controller.Rows.Count > 0)
                        {
                            for (int i = 0; i < controller.Rows.Count; i++)
                            {
                                // A failure on one row is caught inside the loop, so the remaining
                                // rows are still attempted.
                                try
                                {
                                    //连接到服务端
                                    Socket.GetTcpClient(tc);
                                    NetworkStream outStream = tc.GetStream();
                                    string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                    // Each row needs its own successful LoginSphinx before its
                                    // command is written; a failed login gives -3 for that row.
                                    if (Socket.LoginSphinx(tc, AppKey, pwd))
                                    {
                                        DataTable dt = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                        string hostnameByControl = string.Empty;
                                        // The receiving host comes from the controller row's
                                        // HostName column, not from the line's LocalName as in the
                                        // dot methods.
                                        hostnameByControl = controller.Rows[i]["HostName"].ToString();

                                        // The GetInfo command has zeros in the button, status and
                                        // flag slots. Line and controller come from the row and
                                        // may differ from the request's ids.
                                        object[] buffer = new object[] { (uint)CommCode.NormalControl.AccessOpen, (ulong)Integration.Business.CommCode.AccessOpenCode.GetInfo, int.Parse(controller.Rows[i]["LineID"].ToString()), int.Parse(controller.Rows[i]["DpuID"].ToString()), 0, 0, 0, 0, 0, 0, Dns.GetHostName(), hostnameByControl, "" };

                                        // Structure sent to the server
                                        Socket.TCommBlock commBlock = Socket.Combination(buffer);
                                        byte[] outputBuffer = Socket.StructToBytes(commBlock);
                                        outStream = tc.GetStream();
                                        outStream.Write(outputBuffer, 0, outputBuffer.Length);

                                        strErrCode = "0";
                                        strErrMsg = "success";
                                        // The stream is closed right after the write and before
                                        // the operator log, and the finally block then closes the
                                        // client.
                                        outStream.Close();
                                        outStream.Dispose();
                                        // This WriteOperatorLog overload takes a text description
                                        // naming the row's line and controller, plus a dot id of
                                        // 0.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.LineID:" + int.Parse(controller.Rows[i]["LineID"].ToString()).ToString() + ",ControllerID：" + int.Parse(controller.Rows[i]["DpuID"].ToString()).ToString(), int.Parse(controller.Rows[i]["LineID"].ToString()), int.Parse(controller.Rows[i]["DpuID"].ToString()), 0, Dns.GetHostName());
                                    }
                                    else
                                    {
                                        strErrCode = "-3";
                                        strErrMsg = "message：login access system failure";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on any row sets -4. A later row that succeeds sets
                                    // the code back to 0.
                                    strErrCode = "-4";
                                    strErrMsg = "message：link access system failure";
                                    ErrorLog.Write("DownloadControllerAllParameters,exception：" + ex.Message);
                                }
                                finally
                                {
                                    // The client is closed after every row, whether it succeeded
                                    // or not.
                                    tc.Close();
                                }
                            }
                        }
                        else
                        {
                            // No controller row gives -1 with "no data", the same code used for
                            // negative ids.
                            strErrCode = "-1";
                            strErrMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            // The reply contains only the head, with no per-controller results.
            string temp = "<Integration><DownloadControllerAllParameters><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg></Head></DownloadControllerAllParameters></Integration>";
            ErrorLog.Write("DownloadControllerAllParameters,output:" + temp);
            return temp;
        }
    }
}
