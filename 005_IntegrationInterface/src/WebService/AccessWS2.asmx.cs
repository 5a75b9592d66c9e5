using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Net;
using System.Net.Sockets;
using MADTL.ORM;
using MADTL.UI;
using System.Configuration;
using System.Threading;
using System.Data;
using System.Security.Cryptography;
using Integration.Interface;
using Integration.Business;
using Integration.Interface.Business;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        #region 打开或者关闭一个门 ChangeOneDotStatus

        /// <summary>
        /// Sends one open or close command for a single dot and answers only after the command is
        /// written and a five-second wait has passed. Status and BacktoNormal go into the command
        /// as given, except for models 6 and 34, which override both. ErrCode "0" means the write
        /// did not throw; a nonzero code names the stage that stopped the call.
        /// </summary>
        [WebMethod]
        public string ChangeOneDotStatus(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("GetTcpClient,begin1");
            // Logs the raw inputs, ValidCode included, before any check, so rejected calls also
            // leave a trace in the error log.
            ErrorLog.Write("ChangeOneDotStatus,input，AppKey：" + AppKey
                + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString()
                + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString()
                + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString()
                + "，ValidCode：" + ValidCode);
            // The connection string is reloaded from the ConnectString app setting on every
            // request, before any business-layer query in this method.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode starts at "0", and each later stage checks that it is still "0" before
            // running. A failing stage writes its own code and message, and later checks can
            // overwrite an earlier failure code.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string model = string.Empty;
            string empty = "[]";
            // The client is created here but only connected inside the try below; the finally
            // block closes it on every path through that try, including paths where no connection
            // was made.
            TcpClient MyTcpClient = new TcpClient();
            // A negative LineID, DpuID or DotID sets -1, but the support and ValidCode gates below
            // still run and replace it with -99 or -2 if they fail. -1 is reported only when both
            // gates pass. Zero is accepted for all three IDs.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                ErrCode = "-1";
                ErrMsg = "message：parameter error";
            }
            // First gate: the web service must be enabled (-99 otherwise). Second gate:
            // ValidateMD5 must accept AppKey, TimeStamp and ValidCode (-2 otherwise). ValidateMD5
            // also returns UserName, which is used later to skip the permission checks for the
            // superuser.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    // Database and network work start only when the parameter check left ErrCode
                    // at "0". Inside the try, any unexpected exception becomes -4.
                    if (ErrCode == "0")
                    {
                        int ia_buttonID = DotID;
                        try
                        {
                            // The controller row decides which protocol branch is used. If
                            // GetControllers returns no row, Rows[0] throws and the outer catch
                            // reports -4 "link access system failure" rather than a
                            // missing-controller code.
                            DataTable dtDpu = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                            int modelid = int.Parse(dtDpu.Rows[0]["ModelID"].ToString());
                            model = dtDpu.Rows[0]["Model"].ToString();
                            // ia_buttonID starts as DotID and is replaced by model. Cases 6 and 34
                            // use a fixed offset. Models 200–206 keep DotID and trim LineID
                            // instead. Every other model looks up the dot configuration in
                            // V_WS_Access_Dots.
                            switch (modelid)
                            {
                                #region 以前的协议取消任意控制器的继电器
                                // Models 6 and 34 always receive button 80 + DotID, with
                                // BacktoNormal forced to true and Status forced to 1, whatever the
                                // caller sent; DotID 2 gives button 82. This branch runs none of
                                // the permission checks that the default branch performs.
                                case 6:
                                case 34:
                                    ia_buttonID = 80 + DotID;
                                    BacktoNormal = true;
                                    Status = 1;
                                    break;
                                #endregion
                                default:
                                    // Models 200 through 206 also skip the permission checks.
                                    // Their LineID is shortened when it has more than three
                                    // decimal digits, keeping only the last two: 1205 becomes
                                    // "05", parsed as 5, while 120 stays 120. The shortened value
                                    // feeds GetLines, GetFaceDevices, the command and the operator
                                    // log.
                                    if (modelid >= 200 && modelid <= 206)
                                    {
                                        if (LineID.ToString().Length > 3)
                                        {
                                            LineID = int.Parse(LineID.ToString().Substring(LineID.ToString().Length - 2));
                                        }
                                    }
                                    else
                                    {
                                        DataTable dt = null;
                                        #region 判断用户是否有此操作需及权限
                                        // Permission checks apply only when AppKey is non-blank
                                        // and UserName differs from the superuser name, compared
                                        // case-insensitively. A blank AppKey or the superuser
                                        // skips both checks.
                                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                                        {
                                            //判断组员是否具有操作此门的权限
                                            dt = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                            // A null or empty rights table means no access at all
                                            // and gives -3. Otherwise the table must hold a row
                                            // that matches this LineID, DpuID and DotID exactly;
                                            // the filter is a DataTable.Select expression built
                                            // from the three integers.
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                if (dt.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString()).Length == 0)
                                                {
                                                    ErrCode = "-3";
                                                    ErrMsg = "message：don't have permission to operate this dot";
                                                }
                                            }
                                            else
                                            {
                                                ErrCode = "-3";
                                                ErrMsg = "message：don't have permission to operate this dot";
                                            }
                                            // This check runs after the per-dot check and
                                            // overwrites its result, so a caller lacking both the
                                            // dot row and the acDotState right gets -1011, not -3.
                                            if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                            {
                                                ErrCode = "-1011";
                                                ErrMsg = "message：don't have permission";
                                            }
                                        }
                                        #endregion 用户是否有此操作需及权限
                                        try
                                        {
                                            // Reads the dot configuration for this line and
                                            // controller. Only the first row's doorcount and
                                            // dputype are used, so the mapping rule below does not
                                            // depend on which dot was asked for.
                                            QueryModel q = new QueryModel("V_WS_Access_Dots");
                                            q.Add("lineid", LineID);
                                            q.Add("DpuID", DpuID);
                                            DataTable dtDots = ServiceFactory.CommQueryBLL.GetData(q);
                                            if (dtDots != null && dtDots.Rows.Count > 0)
                                            {
                                                int doorcount = int.Parse(dtDots.Rows[0]["doorcount"].ToString());
                                                int dputype = int.Parse(dtDots.Rows[0]["dputype"].ToString());
                                                // When doorcount equals dputype, each dot has its
                                                // own button: DotID up to 16 maps to 95 + DotID, so
                                                // DotID 3 gives 98 and DotID 0 gives 95. DotIDs
                                                // above 16 are sent unchanged.
                                                if (doorcount == dputype)
                                                {
                                                    if (DotID <= 16)
                                                    {
                                                        ia_buttonID = 95 + DotID;
                                                    }
                                                    else
                                                    {
                                                        ia_buttonID = DotID;
                                                    }
                                                }
                                                else if (DotID <= 16)
                                                {
                                                    // Otherwise two dots share one button: 95 + (DotID +
                                                    // 1) / 2 with integer division, so DotID 1 gives 96
                                                    // and DotIDs 3 and 4 both give 97.
                                                    ia_buttonID = 95 + (DotID + 1) / 2;
                                                }
                                                else
                                                {
                                                    ia_buttonID = DotID;
                                                }
                                            }
                                            else
                                            {
                                                // With no dot rows for this line and controller, the
                                                // call ends with -5 and no command is sent. Because
                                                // this runs after the permission checks, it also
                                                // replaces an earlier -3 or -1011.
                                                ErrCode = "-5";
                                                ErrMsg = "message：this dot is not exist";
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed lookup or parse is only logged. ErrCode
                                            // keeps its value, and the raw DotID is sent as the
                                            // button number.
                                            ErrorLog.Write("ChangeOneDotStatus,ex，" + ex.Message);
                                            ia_buttonID = DotID;
                                        }
                                    }
                                    break;
                            }
                            // Any code set by the permission or dot lookups stops the call here,
                            // before a connection is opened.
                            if (ErrCode == "0")
                            {

                                #region 与门禁建立连接
                                // The client connects first, then logs in with the password stored
                                // for this AppKey. A false return from LoginSphinx gives -3 with a
                                // login message; an exception from either call goes to the outer
                                // catch as -4.
                                Socket.GetTcpClient(MyTcpClient);
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(MyTcpClient, AppKey, pwd))
                                {
                                    #endregion

                                    ErrorLog.Write("GetTcpClient,连接开始5");

                                    #region 获取上位机信息
                                    // ReceiverHostName defaults to the line's LocalName, or stays
                                    // empty when GetLines returns no row. The face-device cases
                                    // below can replace it.
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string ReceiverHostName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    #endregion 获取上位机信息
                                    object[] paras = null;
                                    // Face-device models build a different command: the button
                                    // slot is 0, the second value is 16ul, and the first value
                                    // depends on the model. Cases 203, 204 and 205 each look up
                                    // their own device type by the shortened LineID.
                                    if (modelid >= 200 && modelid <= 206)
                                    {
                                        switch (modelid)
                                        {
                                            case 203:
                                                // The device's LocalName replaces the line's, with
                                                // this server's own host name used when it is blank.
                                                // With no device row, the line's LocalName from
                                                // above is kept.
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                // Thirteen values are passed by position: command
                                                // code, second value, line, controller, button,
                                                // Status, BacktoNormal as 1 or 0, three zeros,
                                                // sending host, receiving host and an empty string.
                                                // Every branch keeps this same layout for
                                                // Socket.Combination.
                                                paras = new object[] { 274877906944ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,宇泛UF参数命令");
                                                break;

                                            case 204:
                                                // Same pattern as case 203, with device type NF5000
                                                // and its own first command value; case 205 below
                                                // does the same with NF6000.
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                paras = new object[] { 2199023255552ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,答案CY参数命令");
                                                break;

                                            case 205:
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                paras = new object[] { 140737488355328ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,宇视UNV参数命令");
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // Ordinary controllers get first value 8 and the mapped
                                        // ia_buttonID in the button slot. They also carry Status
                                        // and BacktoNormal, which for models 6 and 34 were already
                                        // forced to 1 and true.
                                        paras = new object[] { 8, 137438953472ul, LineID, DpuID, ia_buttonID, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" }; //ChangeDotStatus
                                        ErrorLog.Write("GetTcpClient,执行开门参数命令");
                                    }
                                    // Logs the values actually sent, which can differ from the
                                    // inputs: LineID may be shortened and the button number
                                    // mapped.
                                    ErrorLog.Write("ChangeOneDotStatus,paras,LineID:" + LineID.ToString()
                                        + ",DpuID:" + DpuID.ToString() + ",buttonID:" + ia_buttonID.ToString()
                                        + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString()
                                        + ",HostName:" + Dns.GetHostName() + ",ReceiverHostName:" + ReceiverHostName);

                                    // The command array is combined, converted to bytes and
                                    // written to the logged-in stream in one call. No reply is
                                    // read, so success only means the write did not throw.
                                    Byte[] array = Socket.StructToBytes(Socket.Combination(paras));

                                    MyTcpClient.GetStream().Write(array, 0, array.Length);

                                    ErrCode = "0";

                                    ErrMsg = "success";

                                    // The operator log records the caller's DotID, not the mapped
                                    // button number, under the action name ChangeDotStatus.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());

                                    // The response is held for five seconds after the write; only
                                    // then does the finally block close the connection.
                                    Delay(5000);
                                }
                                else
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：login access system failure";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from the controller lookup, connection, login, command
                            // building or write becomes -4. The exception text goes to the error
                            // log, and the response carries only the fixed message.
                            ErrCode = "-4";
                            ErrMsg = "message：link access system failure";
                            ErrorLog.Write("ChangeOneDotStatus,exception：" + ex.Message);
                        }
                        finally
                        {
                            // Runs whether or not the client ever connected or the command was
                            // sent.
                            MyTcpClient.Close();
                        }
                    }
                }
                else
                {
                    // -2 also replaces a -1 set earlier by the parameter check.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The response JSON is built by string concatenation. OutputData is always the empty
            // array in this method, and ErrMsg comes only from literals set above.
            string data = "{\"OutputFlag\":{\"Function\":\"ChangeOneDotStatus\",\"ErrCode\":\""
                + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + empty + "}";
            ErrorLog.Write("ChangeOneDotStatus,output:" + data);
            return data;
        }

        /// <summary>
        /// Waits by reading the millisecond tick count and calling Windows Forms DoEvents in a loop
        /// until the absolute difference from the start reaches milliSecond. For example,
        /// Delay(5000) started at tick 1000 returns once the count reaches 6000. It has no
        /// [WebMethod] attribute, so it is not exposed as a service operation.
        /// </summary>
        public void Delay(int milliSecond)
        {
            int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        #endregion

        #region 打开或者关闭一个门（描述多出的参数用_Des） ChangeOneDotStatus_Des

        /// <summary>
        /// Works like ChangeOneDotStatus, with the same model mapping, permission checks and
        /// five-second wait. The extra Remark is added to the diagnostic logs and is used as the
        /// action text in the operator log.
        /// </summary>
        [WebMethod]
        public string ChangeOneDotStatus_Des(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string Remark, string ValidCode)
        {
            ErrorLog.Write("GetTcpClient,begin1");
            // Remark is logged together with the other raw inputs before any validation.
            ErrorLog.Write("ChangeOneDotStatus_Des,input，AppKey：" + AppKey
                + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString()
                + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString()
                + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString()
                + "，Remark：" + Remark + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string model = string.Empty;
            string empty = "[]";
            TcpClient MyTcpClient = new TcpClient();
            // As in the other door methods, a negative ID sets -1, which is reported only if the
            // support and ValidCode gates pass.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                ErrCode = "-1";
                ErrMsg = "message：parameter error";
            }
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    if (ErrCode == "0")
                    {
                        int ia_buttonID = DotID;
                        try
                        {
                            // A controller with no row throws at Rows[0] and is reported as -4 by
                            // the outer catch.
                            DataTable dtDpu = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                            int modelid = int.Parse(dtDpu.Rows[0]["ModelID"].ToString());
                            model = dtDpu.Rows[0]["Model"].ToString();
                            switch (modelid)
                            {
                                #region 以前的协议取消任意控制器的继电器
                                // Models 6 and 34 take button 80 + DotID and ignore the caller's
                                // Status and BacktoNormal, sending 1 and true instead; DotID 5
                                // gives 85.
                                case 6:
                                case 34:
                                    ia_buttonID = 80 + DotID;
                                    BacktoNormal = true;
                                    Status = 1;
                                    break;
                                #endregion
                                default:
                                    if (modelid >= 200 && modelid <= 206)//人脸识别控制器
                                    {
                                        // A LineID of four or more digits keeps only its last two;
                                        // for example, 30012 becomes 12 for every later lookup and
                                        // for the command.
                                        if (LineID.ToString().Length > 3)
                                        {
                                            LineID = int.Parse(LineID.ToString().Substring(LineID.ToString().Length - 2));
                                        }
                                    }
                                    else
                                    {
                                        DataTable dt = null;
                                        #region 判断用户是否有此操作需及及权限
                                        // Non-superuser callers with a non-blank AppKey need a
                                        // rights row for this exact LineID, DpuID and DotID (-3)
                                        // and the acDotState right (-1011). When both fail, -1011
                                        // is reported because it is set last.
                                        if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                                        {
                                            //判断组员是否具有操作此门的权限
                                            dt = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                if (dt.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString()).Length == 0)
                                                {
                                                    ErrCode = "-3";
                                                    ErrMsg = "message：don't have permission to operate this dot";
                                                }
                                            }
                                            else
                                            {
                                                ErrCode = "-3";
                                                ErrMsg = "message：don't have permission to operate this dot";
                                            }
                                            if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                            {
                                                ErrCode = "-1011";
                                                ErrMsg = "message：don't have permission";
                                            }
                                        }
                                        #endregion 用户是否有此操作需及权限
                                        try
                                        {
                                            QueryModel q = new QueryModel("V_WS_Access_Dots");
                                            q.Add("lineid", LineID);
                                            q.Add("DpuID", DpuID);
                                            DataTable dtDots = ServiceFactory.CommQueryBLL.GetData(q);
                                            if (dtDots != null && dtDots.Rows.Count > 0)
                                            {
                                                int doorcount = int.Parse(dtDots.Rows[0]["doorcount"].ToString());
                                                int dputype = int.Parse(dtDots.Rows[0]["dputype"].ToString());
                                                // The dot-to-button mapping is the same as in
                                                // ChangeOneDotStatus. With one button per dot, DotID
                                                // up to 16 gives 95 + DotID. With shared buttons it
                                                // gives 95 + (DotID + 1) / 2, so DotID 7 gives 99.
                                                // DotIDs above 16 are sent as they are.
                                                if (doorcount == dputype)
                                                {
                                                    if (DotID <= 16)
                                                    {
                                                        ia_buttonID = 95 + DotID;
                                                    }
                                                    else
                                                    {
                                                        ia_buttonID = DotID;
                                                    }
                                                }
                                                else if (DotID <= 16)
                                                {
                                                    ia_buttonID = 95 + (DotID + 1) / 2;
                                                }
                                                else
                                                {
                                                    ia_buttonID = DotID;
                                                }
                                            }
                                            else
                                            {
                                                // -5 here overrides any permission code set just
                                                // above.
                                                ErrCode = "-5";
                                                ErrMsg = "message：this dot is not exist";
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A lookup failure falls back to the raw DotID and
                                            // leaves ErrCode unchanged.
                                            ErrorLog.Write("ChangeOneDotStatus_Des,ex，" + ex.Message);
                                            ia_buttonID = DotID;
                                        }
                                    }
                                    break;
                            }
                            if (ErrCode == "0")
                            {

                                #region 与门禁建立连接

                                // The connection, password lookup and login happen only if every
                                // lookup above left ErrCode at "0".
                                Socket.GetTcpClient(MyTcpClient);
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(MyTcpClient, AppKey, pwd))
                                {
                                    #endregion

                                    ErrorLog.Write("GetTcpClient,连接开始5");

                                    #region 获取上位机信息
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string ReceiverHostName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    #endregion 获取上位机信息
                                    object[] paras = null;
                                    // As in ChangeOneDotStatus, only cases 203, 204 and 205 set
                                    // their own first command value and device-type lookup; the
                                    // button slot is 0.
                                    if (modelid >= 200 && modelid <= 206)//人脸识别控制器
                                    {
                                        switch (modelid)
                                        {
                                            case 203:
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                paras = new object[] { 274877906944ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,宇泛UF参数命令");
                                                break;

                                            case 204:
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                paras = new object[] { 2199023255552ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,答案CY参数命令");
                                                break;

                                            case 205:
                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                {
                                                    ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                                    if (string.IsNullOrEmpty(ReceiverHostName))
                                                    {
                                                        ReceiverHostName = Dns.GetHostName();
                                                    }
                                                }
                                                paras = new object[] { 140737488355328ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" };
                                                ErrorLog.Write("GetTcpClient,宇视UNV参数命令");
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // The standard command carries the mapped button and the
                                        // Status and BacktoNormal values as they stand after the
                                        // model switch.
                                        paras = new object[] { 8, 137438953472ul, LineID, DpuID, ia_buttonID, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" }; //ChangeDotStatus
                                        ErrorLog.Write("GetTcpClient,执行开门参数命令");
                                    }
                                    ErrorLog.Write("ChangeOneDotStatus_Des,paras,LineID:" + LineID.ToString()
                                        + ",DpuID:" + DpuID.ToString() + ",buttonID:" + ia_buttonID.ToString()
                                        + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString()
                                        + ",Remark:" + Remark + ",HostName:" + Dns.GetHostName() + ",ReceiverHostName:" + ReceiverHostName);

                                    // The command is written once and no reply is read; success is
                                    // reported as long as the write does not throw.
                                    Byte[] array = Socket.StructToBytes(Socket.Combination(paras));

                                    MyTcpClient.GetStream().Write(array, 0, array.Length);

                                    ErrCode = "0";

                                    ErrMsg = "success";

                                    // Remark, rather than a fixed action name, is passed to the
                                    // operator log, unchanged even if it is null or empty.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, Remark, LineID, DpuID, DotID, Dns.GetHostName());

                                    // Holds the response for five seconds before the finally block
                                    // closes the connection.
                                    Delay(5000);
                                }
                                else
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：login access system failure";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure inside the try becomes -4, with only the exception
                            // message written to the error log.
                            ErrCode = "-4";
                            ErrMsg = "message：link access system failure";
                            ErrorLog.Write("ChangeOneDotStatus_Des,exception：" + ex.Message);
                        }
                        finally
                        {
                            MyTcpClient.Close();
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
            // Same response shape as ChangeOneDotStatus, with the Function value set to this
            // method's name and OutputData always empty.
            string data = "{\"OutputFlag\":{\"Function\":\"ChangeOneDotStatus_Des\",\"ErrCode\":\""
                + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + empty + "}";
            ErrorLog.Write("ChangeOneDotStatus_Des,output:" + data);
            return data;
        }

        #endregion 打开或者关闭一个门（描述多出的参数用_Des） ChangeOneDotStatus_Des
        #region 打开或者关闭一个门 ChangeOneDotStatus2：不延时，这样后调用的方法就不会超时

        /// <summary>
        /// Sends a door command without reading the controller model or dot configuration. DotID
        /// goes directly into the button slot, Status and BacktoNormal are never overridden, and
        /// LineID is never shortened. Every non-superuser caller goes through the per-dot and
        /// acDotState checks whatever the model. The method returns right after the write, with no
        /// wait.
        /// </summary>
        [WebMethod]
        public string ChangeOneDotStatus2(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("ChangeOneDotStatus2,input，AppKey：" + AppKey
                + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString()
                + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString()
                + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString()
                + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string empty = "[]";
            TcpClient MyTcpClient = new TcpClient();
            // A negative ID sets -1, which is reported only if the two gates that follow pass.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                ErrCode = "-1";
                ErrMsg = "message：parameter error";
            }
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    if (ErrCode == "0")
                    {
                        try
                        {
                            // The permission checks run inside the try here, so an exception from
                            // the rights queries is reported as -4 instead of propagating out of
                            // the method.
                            DataTable dt = null;
                            #region 判断用户是否有此操作需及权限
                            if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                            {
                                //判断组员是否具有操作此门的权限
                                dt = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    if (dt.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString()).Length == 0)
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "message：don't have permission to operate this dot";
                                    }
                                }
                                else
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate this dot";
                                }
                                if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                {
                                    ErrCode = "-1011";
                                    ErrMsg = "message：don't have permission";
                                }
                            }
                            #endregion 用户是否有此操作需及权限
                            // With no model lookup, the only codes that can stop the call at this
                            // point are -3 and -1011.
                            if (ErrCode == "0")
                            {

                                #region 与门禁建立连接

                                Socket.GetTcpClient(MyTcpClient);
                                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                if (Socket.LoginSphinx(MyTcpClient, AppKey, pwd))
                                {
                                    #endregion
                                    #region 获取上位机信息
                                    // The receiver host is the line's LocalName, or empty when the
                                    // line has no row; there is no face-device lookup in this
                                    // method.
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string ReceiverHostName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        ReceiverHostName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    #endregion 获取上位机信息
                                    // Same thirteen-value layout as the standard command in
                                    // ChangeOneDotStatus, but with the caller's DotID unmapped in
                                    // the button slot.
                                    object[] paras = new object[] { 8, 137438953472ul, LineID, DpuID, DotID, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), ReceiverHostName, "" }; //ChangeDotStatus

                                    Byte[] array = Socket.StructToBytes(Socket.Combination(paras));

                                    // After this single write, the finally block closes the client
                                    // at once, with no delay.
                                    MyTcpClient.GetStream().Write(array, 0, array.Length);

                                    ErrCode = "0";

                                    ErrMsg = "success";

                                    // The operator log entry uses the fixed action name
                                    // ChangeDotStatus and the caller's DotID.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());
                                }
                                else
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：login access system failure";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrCode = "-4";
                            ErrMsg = "message：link access system failure";
                            ErrorLog.Write("ChangeOneDotStatus2,exception：" + ex.Message);
                        }
                        finally
                        {
                            MyTcpClient.Close();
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
            // The Function value in this JSON is the literal shown here and is not derived from
            // the method name. OutputData is always the empty array.
            string data = "{\"OutputFlag\":{\"Function\":\"ChangeDotsStatus2\",\"ErrCode\":\""
                + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + empty + "}";
            ErrorLog.Write("ChangeOneDotStatus2,output:" + data);
            return data;
        }

        #endregion
        #region 删除人员信息

        /// <summary>
        /// Deletes one person through the business layer and starts background threads that push
        /// the change to devices. The gates form an if/else chain, so -99 or -2 ends the call
        /// before any input check. The threads are started but never joined, so the response does
        /// not show whether the device updates succeeded.
        /// </summary>
        [WebMethod]
        public string DeletePersonInfo(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            ErrorLog.Write("DeletePersonInfo,input，AppKey：" + AppKey
                + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString()
                + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string empty = "[]";

            if (!DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                #region 入参判断
                // Only zero is rejected; a negative PersonnelID goes on to the permission and
                // delete steps.
                if (PersonnelID == 0)
                {
                    ErrCode = "-4";
                    ErrMsg = "message：PersonnelID can not be 0";
                }
                else
                {
                    DataTable dt = null;
                    #region 判断用户是否有此操作需及权限
                    // For non-superuser callers with a non-blank AppKey, the rights result must
                    // contain at least two tables. The second table lists the personnel the
                    // operator may manage, and the person must appear in it (-3 otherwise).
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tl = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tl != null && tl.Count > 1)
                        {
                            dt = tl.TableArray[1];//人员包括的部门
                            if (dt.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnel info";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        string RightName = string.Empty;
                        RightName = "acPersonDelete";

                        // acPersonDelete is checked last and overwrites -3 with -1011 when both
                        // checks fail.
                        if (!ValidateUserOperationRight(AppKey, RightName))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }
                    }
                    #endregion 用户是否有此操作需及权限
                }
                #endregion 入参判断

                if (ErrCode == "0")
                {
                    #region 调用存储过程，删除人员信息
                    // Card records are read before the delete call and passed to the post-delete
                    // thread, so that thread works from the cards as they were before deletion.
                    DataTable dtCard = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");

                    // proc_JudgeFaceDevice can return several tables. Each non-empty table starts
                    // its own thread, using that table's first row for PersonnelType and
                    // FaceDevice. These threads start before the delete is attempted and run
                    // whether or not it succeeds.
                    TabList tl2 = ServiceFactory.CommQueryBLL.proc_JudgeFaceDevice(PersonnelID);
                    if (tl2 != null)
                    {
                        for (int i = 0; i < tl2.TableArray.Length; i++)
                        {
                            DataTable dt = tl2.TableArray[i];
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                myThreadClass m = new myThreadClass();
                                m.AppKey = AppKey; m.PersonnelID = PersonnelID;
                                m.PersonnelType = int.Parse(dt.Rows[0]["PersonnelType"].ToString());
                                Thread t = null;
                                string model = dt.Rows[0]["FaceDevice"].ToString();
                                // Device model strings map to FaceDeviceType codes: NF2000 to 0,
                                // NF1000 to 1, NF3000 to 2, NF4000 to 3, NF5000 to 4 and NF6000 to
                                // 5. Any other string leaves FaceDeviceType as the new object had
                                // it.
                                switch (model)
                                {
                                    case "NF1000":
                                        m.FaceDeviceType = 1;
                                        break;
                                    case "NF2000":
                                        m.FaceDeviceType = 0;
                                        break;
                                    case "NF3000":
                                        m.FaceDeviceType = 2;
                                        break;
                                    case "NF4000":
                                        m.FaceDeviceType = 3;
                                        break;
                                    case "NF5000":
                                        m.FaceDeviceType = 4;
                                        break;
                                    case "NF6000":
                                        m.FaceDeviceType = 5;
                                        break;
                                }
                                // Each face-device thread runs AutoDownLoadPersonDPUParameter2 on
                                // its own myThreadClass instance and is not joined; the request
                                // continues at once.
                                t = new Thread(m.AutoDownLoadPersonDPUParameter2);
                                t.Start();
                            }
                        }
                    }

                    // A null result from the delete procedure is reported as -1. Otherwise the
                    // outcome is read from the rtn column of the first row: "0" means success,
                    // "-1" means no such person (-3), and any other value gives -1.
                    DataTable dtRtn = ServiceFactory.CommQueryBLL.DeletePersonInfo(PersonnelID);
                    if (dtRtn == null || dtRtn.Rows.Count < 0)
                    {
                        ErrCode = "-1";
                        ErrMsg = "message：operate failure";
                    }
                    else
                    {
                        string rtn = dtRtn.Rows[0]["rtn"].ToString();
                        if (rtn != "0")
                        {
                            if (rtn == "-1")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：no such person";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：operate data failure";
                            }
                        }
                        else
                        {
                            ErrCode = "0";
                            ErrMsg = "success";

                            // After a successful delete, a second kind of thread, with Type 2 and
                            // the card table read earlier, runs AutoDownLoadPersonDPUParameter.
                            // Like the face-device threads, it is not awaited.
                            myThreadClass m = new myThreadClass();
                            m.AppKey = AppKey; m.PersonnelID = PersonnelID;
                            m.Type = 2;
                            m.dtCardInfo = dtCard;
                            Thread t = new Thread(m.AutoDownLoadPersonDPUParameter);
                            t.Start();

                            // The operator log entry carries zeros in the line, controller and dot
                            // positions, with the PersonnelID in the text.
                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey
                                , "delete person,PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                        }
                    }
                    #endregion
                }
            }
            // OutputData is always the empty array for this operation, whatever the outcome.
            string data = "{\"OutputFlag\":{\"Function\":\"DeletePersonInfo\",\"ErrCode\":\""
            + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + empty + "}";
            ErrorLog.Write("DeletePersonInfo,output:" + data);
            return data;
        }
        #endregion 删除人员信息

        #region 部门的增改删 DeptOperations

        /// <summary>
        /// Adds (Type 1), edits (Type 2) or deletes (Type 3) a department through a stored
        /// procedure, as the right names chosen below show. On success, OutputData holds the DeptID
        /// returned by the procedure; for an add, this is the procedure's value, not the input.
        /// </summary>
        [WebMethod]
        public string DeptOperations(string AppKey, string TimeStamp, int Type, int DeptID, string DeptName, string ValidCode)
        {
            ErrorLog.Write("DeptOperations,input,AppKey：" + AppKey
                + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() + "，DeptID：" + DeptID.ToString()
                + "，DeptName：" + DeptName + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;
            string empty = "[]";

            if (!DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                #region 入参判断
                // Edit and delete need a DeptID, so passing 0 with Type 2 or 3 gives -9, although
                // the message text speaks of Type. An add may pass 0. Code -9 is also returned
                // below for a duplicate department name.
                if ((Type == 2 || Type == 3) && DeptID == 0)
                {
                    ErrCode = "-9";
                    ErrMsg = "message：Type can not be 0";
                }
                else
                {
                    DataTable dt = null;
                    #region 判断用户是否有此操作需及权限
                    // Only non-superuser callers with a non-blank AppKey are checked. The first
                    // table of the rights result lists the departments the operator may manage. A
                    // positive DeptID must appear in it (-3 otherwise), while DeptID 0 skips that
                    // test.
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tl = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tl != null && tl.Count > 0)
                        {
                            dt = tl.TableArray[0];//管理员具有组权限下的操作
                        }
                        if (DeptID > 0 && dt.Select("DeptID=" + DeptID.ToString()).Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this department";
                        }

                        string RightName = string.Empty;
                        // Type selects which right to test. For a Type outside 1–3, RightName
                        // stays empty and is still passed to ValidateUserOperationRight. A failure
                        // here gives -1011 and overrides -3.
                        if (Type == 1)
                        {
                            RightName = "acDeptAdd";
                        }
                        else if (Type == 2)
                        {
                            RightName = "acDeptEdit";
                        }
                        else if (Type == 3)
                        {
                            RightName = "acDeptDelete";
                        }

                        if (!ValidateUserOperationRight(AppKey, RightName))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }
                    }
                    #endregion 用户是否有此操作需及权限
                }
                #endregion 入参判断

                if (ErrCode == "0")
                {
                    #region 调用存储过程，增删改部门信息
                    // The Type range is checked only here, after the permission block. An
                    // out-of-range Type from a non-superuser can therefore be reported as -1011 or
                    // -3 instead of -4.
                    if (Type < 1 || Type > 3)
                    {
                        ErrCode = "-4";
                        ErrMsg = "message：type of operate is incorrect";
                    }
                    else
                    {
                        // A null table gives -6. Otherwise the first row carries rtn and, on
                        // success, DeptID. Nonzero rtn values map as follows: -1 to -5 (no such
                        // department), -2 to -6 (no such operation), -4 to -8 (department in use),
                        // -5 to -9 (name exists), and any other value to -7.
                        DataTable dt = ServiceFactory.CommQueryBLL.DeptOperations(Type, DeptID, DeptName);
                        if (dt == null || dt.Rows.Count < 0)
                        {
                            ErrCode = "-6";
                            ErrMsg = "message：operate failure";
                        }
                        else
                        {
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            if (rtn != "0")
                            {
                                if (rtn == "-1")
                                {
                                    ErrCode = "-5";
                                    ErrMsg = "message：no such department";
                                }
                                else if (rtn == "-2")
                                {
                                    ErrCode = "-6";
                                    ErrMsg = "message：no such type of operation";
                                }
                                else if (rtn == "-4")
                                {
                                    ErrCode = "-8";
                                    ErrMsg = "message：this department is in use";
                                }
                                else if (rtn == "-5")
                                {
                                    ErrCode = "-9";
                                    ErrMsg = "message：this department name already exists";
                                }
                                else
                                {
                                    ErrCode = "-7";
                                    ErrMsg = "message：operate data failure";
                                }
                            }
                            else
                            {
                                ErrCode = "0";
                                ErrMsg = "success";

                                // On success, DeptID is re-read from the procedure result and
                                // echoed as [{"DeptID":n}]. This is the only place in these
                                // operations where OutputData is not the empty array.
                                DeptID = int.Parse(dt.Rows[0]["DeptID"].ToString());
                                string StrOperation = string.Empty;
                                empty = "[{\"DeptID\":" + DeptID.ToString() + "}]";
                                // The operator log text names the department for an add and uses
                                // the re-read DeptID for an edit or delete.
                                if (Type == 1)
                                {
                                    StrOperation = "add department,DeptName:" + DeptName;
                                }
                                else if (Type == 2)
                                {
                                    StrOperation = "edit department,DeptID:" + DeptID.ToString();
                                }
                                else if (Type == 3)
                                {
                                    StrOperation = "delete department,DeptID:" + DeptID.ToString();
                                }

                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey
                                    , StrOperation, 0, 0, 0, Dns.GetHostName());
                            }
                        }
                    }
                    #endregion
                }
            }
            // ErrMsg in this response comes only from literals set in this method; OutputData is
            // either the empty array or the single DeptID object built above.
            string data = "{\"OutputFlag\":{\"Function\":\"DeptOperations\",\"ErrCode\":\""
            + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + empty + "}";
            ErrorLog.Write("DeptOperations,output:" + data);
            return data;
        }

        #endregion 部门的增改删
    }
}
