/*
 * Sends per-person parameter blocks to a socket server, and exposes web methods that change a
 * person's cards, copy access-group grants, and edit department grants. The two
 * AutoDownLoadDPUParameter overloads and AutoDownLoadFaceDeviceParameter each open or take a
 * TcpClient and log in with the password looked up for the AppKey. They then pack an object array
 * through Socket.Combination and Socket.StructToBytes and write the bytes to the stream. Each web
 * method runs the same steps in order: log the input, set the connection string, check the service
 * switch, check the signature with ValidateMD5, and check rights unless the operator is the super
 * user. It then runs one CommQueryBLL call, maps its rtn column to an ErrCode, and returns a small
 * XML envelope.
 */
using Integration.Business;
using Integration.Business.Facade;
using Integration.Entities;
using MADTL.ORM;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Web.Services;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        #region 按人员自动下载口令

        /// <summary>
        /// Sends one block for each of the person's access-group rows that match LineID and DpuID,
        /// over a TcpClient created for this call. Returns false when the table is null or empty,
        /// when the login fails, or when an exception escapes the row loop. Otherwise the result
        /// holds only the outcome of the last row processed, because each row's try sets it to true
        /// or false in turn.
        /// </summary>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnelID,
            DataTable dtPersonAccessSecurityGroups, int LineID, int DpuID)
        {
            // Logs the AppKey, person, line and DPU before any check, so a call that is later
            // rejected is still traced.
            ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数，入参，AppKey："
                + AppKey + "，人员序号：" + PersonnelID.ToString()
                + ",LineID：" + LineID.ToString()
                + ",DpuID：" + DpuID.ToString());
            bool result = false;
            // A null table or one with no rows returns false without opening a connection.
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // A new client is created for every call and closed at the end of the outer
                    // try. Socket.GetTcpClient is given this instance to set up. It is called a
                    // second time only if the client still reports not connected after the first
                    // call.
                    TcpClient tcpClient = new TcpClient();
                    Socket.GetTcpClient(tcpClient);
                    if (!tcpClient.Connected)
                    {
                        Socket.GetTcpClient(tcpClient);
                    }
                    // GetStream throws when the client is not connected. That lands in the outer
                    // catch, and the method returns false without sending anything.
                    NetworkStream stream = tcpClient.GetStream();
                    // The password is looked up for this AppKey and passed with it to LoginSphinx.
                    // No row is sent unless that login returns true; a false login sets result to
                    // false and goes straight to closing the client.
                    string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(tcpClient, AppKey, pwd))
                    {
                        // The filter is set on the caller's table's DefaultView, so it stays in
                        // place after this method returns and affects later reads of that view.
                        // With LineID 3 and DpuID 12 the expression is lineid=3 and dpuid=12.
                        dtPersonAccessSecurityGroups.DefaultView.RowFilter = "lineid="
                            + LineID.ToString() + " and dpuid=" + DpuID.ToString();
                        if (dtPersonAccessSecurityGroups.DefaultView != null &&
                            dtPersonAccessSecurityGroups.DefaultView.Count > 0)
                        {
                            // Indexes the filtered view rather than Rows, so only rows for the
                            // requested line and DPU are sent. A row that throws is logged and the
                            // loop moves on to the next row.
                            for (int i = 0; i < dtPersonAccessSecurityGroups.DefaultView.Count; i++)
                            {
                                try
                                {
                                    // The row's LineID is parsed back to int to fetch that line.
                                    // The first row of the result supplies LocalName for the
                                    // block, and an empty result leaves LocalName empty.
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString()));
                                    string cardNO = dtPersonAccessSecurityGroups.DefaultView[0]["CardNo"].ToString();
                                    ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO："
                                        + cardNO + "，PersonnelID："
                                        + PersonnelID.ToString() + ", LineID:"
                                        + dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString()
                                        + ", DPUID:"
                                        + dtPersonAccessSecurityGroups.DefaultView[i]["DPUID"].ToString());
                                    // An empty card number leaves cardCSN at 0. A non-numeric or
                                    // out-of-range value makes ulong.Parse throw, which the
                                    // per-row catch logs as exception 1.
                                    ulong cardCSN = 0;
                                    if (!string.IsNullOrEmpty(cardNO))
                                    {
                                        cardCSN = ulong.Parse(cardNO);
                                    }
                                    // An empty CardPINID leaves 0. A non-integer value throws into
                                    // the per-row catch in the same way as a bad card number.
                                    int CardPINID = 0;
                                    if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.DefaultView[0]["CardPINID"].ToString()))
                                    {
                                        CardPINID = int.Parse(dtPersonAccessSecurityGroups.DefaultView[0]["CardPINID"].ToString());
                                    }
                                    string localName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        localName = dtLine.Rows[0]["LocalName"].ToString();
                                    }
                                    // The array order is the order Socket.Combination receives the
                                    // values in. It holds: fixed values 4U and 1UL; LineID and
                                    // DPUID as strings; the card serial split into high and low
                                    // 32-bit halves; the PIN id; three zeros; this server's host
                                    // name; the line's local name; and an empty string. For
                                    // cardCSN 4294967297 (0x100000001), the high half is 1 and the
                                    // low half is 1.
                                    object[] values = new object[]{4U,
                                        1UL,
                                        dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString(),
                                        dtPersonAccessSecurityGroups.DefaultView[i]["DPUID"].ToString(),
                                        (cardCSN & 0xFFFFFFFF00000000) >> 32,
                                        cardCSN & 0xFFFFFFFF,
                                        CardPINID,
                                        0,
                                        0,
                                        0,
                                        Dns.GetHostName(),
                                        localName,
                                        ""};
                                    // The values are combined into a structure, which is
                                    // serialized to bytes. The whole byte array is written to the
                                    // stream in one Write call.
                                    var tcommblock = Socket.Combination(values);
                                    byte[] command_yes = Socket.StructToBytes(tcommblock);
                                    stream.Write(command_yes, 0, command_yes.Length);
                                    // Set only after the write returns, so a throw at any earlier
                                    // step of this row leaves the false set by the catch.
                                    result = true;
                                }
                                catch (Exception ex)
                                {
                                    result = false;
                                    // Failures inside a row are logged as exception 1, and those
                                    // around the connection and login as exception 2. This shows
                                    // in the log whether the login had already succeeded.
                                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常1："
                                        + ex.Message);
                                }
                            }
                        }
                        // The stream is closed on the login-success path after all rows. The
                        // client is closed below on both the success and the failed-login paths.
                        stream.Close();
                        stream.Dispose();
                    }
                    else
                    {
                        result = false;
                    }
                    tcpClient.Close();
                }
                catch (Exception ex)
                {
                    // Any connection, stream or password-lookup failure ends here with false, and
                    // no further rows are sent.
                    result = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常2："
                        + ex.Message);
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Takes the client from the caller and sends a block for every row of the table, with no
        /// line or DPU filter. The caller's client is set up again through Socket.GetTcpClient and
        /// is closed before a normal return, so the caller cannot reuse that instance. As in the
        /// filtered overload, the result reflects only the last row processed.
        /// </summary>
        public bool AutoDownLoadDPUParameter(TcpClient _tcpClient, string AppKey, int PersonnelID,
            DataTable dtPersonAccessSecurityGroups)
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,input,AppKey：" + AppKey
                + "，PersonnelID：" + PersonnelID.ToString());
            bool result = false;
            // A null or empty table returns false without touching the caller's client.
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // The client is set up once, with no check that it is connected before
                    // GetStream. A failure there ends in the outer catch.
                    Socket.GetTcpClient(_tcpClient);
                    NetworkStream stream = _tcpClient.GetStream();
                    string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(_tcpClient, AppKey, pwd))
                    {

                        // Walks Rows directly, so every row is sent in table order, and each row
                        // reads its own CardNo and CardPINID.
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                // Each row's LineID is parsed and looked up separately, so rows
                                // for different lines get their own LocalName.
                                DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));
                                string cardNO = dtPersonAccessSecurityGroups.Rows[i]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO + "，PersonnelID："
                                    + PersonnelID.ToString() + ", LineID:"
                                    + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()
                                    + ", DPUID:"
                                    + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());
                                ulong cardCSN = 0;
                                if (!string.IsNullOrEmpty(cardNO))
                                {
                                    cardCSN = ulong.Parse(cardNO);
                                }
                                int CardPINID = 0;
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString()))
                                {
                                    CardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString());
                                }
                                string localName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    localName = dtLine.Rows[0]["LocalName"].ToString();
                                }
                                // Same layout as the filtered overload: 4U, 1UL, LineID, DPUID,
                                // the high and low card halves, the PIN id, three zeros, host
                                // name, local name and an empty string.
                                object[] values = new object[]{4U,
                                    1UL,
                                    dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(),
                                    dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(),
                                    (cardCSN & 0xFFFFFFFF00000000) >> 32,
                                    cardCSN & 0xFFFFFFFF,
                                    CardPINID,
                                    0,
                                    0,
                                    0,
                                    Dns.GetHostName(),
                                    localName,
                                    ""};
                                var tcommblock = Socket.Combination(values);
                                byte[] command_yes = Socket.StructToBytes(tcommblock);
                                stream.Write(command_yes, 0, command_yes.Length);
                                result = true;
                                // Waits 200 ms after each successful write before the next row; a
                                // row that throws skips the wait. Ten rows that all succeed
                                // therefore add at least two seconds to the call.
                                Thread.Sleep(200);
                            }
                            catch (Exception ex)
                            {
                                // A failing row sets false, but a later row that succeeds sets it
                                // back to true.
                                result = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + ex.Message);
                            }
                        }
                        stream.Close();
                        stream.Dispose();
                    }
                    else
                    {
                        result = false;
                    }
                    // Closing the client here means the caller needs a new TcpClient for any later
                    // send.
                    _tcpClient.Close();
                }
                catch (Exception ex)
                {
                    result = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,exception2：" + ex.Message);
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sends one block for a person to face devices of the given model on a line. It returns
        /// true only after the block is written. A missing card row, a parse error, a failed login
        /// or a connection error returns false.
        /// </summary>
        public bool AutoDownLoadFaceDeviceParameter(string AppKey, int PersonnelID, int LineID, int DeviceID,
            string FaceDeviceType)
        {
            ErrorLog.Write("AutoDownLoadFaceDeviceParameter,input,AppKey：" + AppKey
                + "，PersonnelID：" + PersonnelID.ToString()
                + "，LineID：" + LineID.ToString()
                + "，DeviceID：" + DeviceID.ToString());
            bool result = false;
            try
            {
                // Unlike the DPU method, the connection is attempted once, with no connected check
                // before GetStream.
                TcpClient _tcpClient = new TcpClient();
                Socket.GetTcpClient(_tcpClient);
                NetworkStream stream = _tcpClient.GetStream();
                string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(_tcpClient, AppKey, pwd))
                {

                    try
                    {
                        // Only the first device row's LocalName is used, even when the line has
                        // several devices of this model.
                        DataTable dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, FaceDeviceType);
                        // Rows[0] is read without a count check. A person with no card row, or a
                        // null result, makes it throw, and the inner catch returns false.
                        DataTable dtCardInfo = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");
                        string cardNO = dtCardInfo.Rows[0]["CardNo"].ToString();
                        ErrorLog.Write("AutoDownLoadFaceDeviceParameter,input,cardNO：" + cardNO
                            + "，PersonnelID："
                            + PersonnelID.ToString() + ", LineID:"
                            + LineID.ToString() + ", DeviceID:" + DeviceID.ToString());
                        // An empty CardNo leaves 0. A non-numeric value throws into the inner
                        // catch before anything is written.
                        ulong cardCSN = 0;
                        if (!string.IsNullOrEmpty(cardNO))
                        {
                            cardCSN = ulong.Parse(cardNO);
                        }
                        int CardPINID = 0;
                        if (!string.IsNullOrEmpty(dtCardInfo.Rows[0]["CardPINID"].ToString()))
                        {
                            CardPINID = int.Parse(dtCardInfo.Rows[0]["CardPINID"].ToString());
                        }
                        string localName = string.Empty;
                        if (dtLine != null && dtLine.Rows.Count > 0)
                        {
                            localName = dtLine.Rows[0]["LocalName"].ToString();
                        }
                        // The default of 1 means a model not listed below is sent with the same
                        // value as NF2000. The mapping does not follow model-number order: for
                        // example, NF1500 is 6, NF8000 is 7 and NF7000 is 8.
                        int ControllerType = 1;
                        switch (FaceDeviceType)
                        {
                            case "NF1000":
                                ControllerType = 0;
                                break;
                            case "NF2000":
                                ControllerType = 1;
                                break;
                            case "NF3000":
                                ControllerType = 2;
                                break;
                            case "NF4000":
                                ControllerType = 3;
                                break;
                            case "NF5000":
                                ControllerType = 4;
                                break;
                            case "NF6000":
                                ControllerType = 5;
                                break;
                            case "NF1500":
                                ControllerType = 6;
                                break;
                            case "NF8000":
                                ControllerType = 7;
                                break;
                            case "NF7000":
                                ControllerType = 8;
                                break;
                            case "NF3500":
                                ControllerType = 9;
                                break;
                            case "NF9000":
                                ControllerType = 10;
                                break;
                            case "NF9500":
                                ControllerType = 11;
                                break;
                            default:
                                break;
                        }
                        // The second slot is 8UL here instead of the 1UL used by the DPU methods.
                        // Slots three and four carry ControllerType and PersonnelID, and the six
                        // slots after them are zero. The last three are the host name, the
                        // device's local name and an empty string.
                        object[] values = new object[]{4U,
                        8UL,
                        ControllerType,
                        PersonnelID,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        Dns.GetHostName(),
                        localName,
                        ""};
                        var tcommblock = Socket.Combination(values);
                        byte[] command_yes = Socket.StructToBytes(tcommblock);
                        stream.Write(command_yes, 0, command_yes.Length);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        // Inner failures are logged as exception 1, and connection or login
                        // failures as exception 2.
                        ErrorLog.Write("AutoDownLoadFaceDeviceParameter,exception1："
                            + ex.Message);
                    }

                    // Reached after the inner try or its catch, so the stream is closed whether or
                    // not the block was built and written.
                    stream.Close();
                    stream.Dispose();
                }
                else
                {
                    result = false;
                }
                _tcpClient.Close();
            }
            catch (Exception ex)
            {
                result = false;
                ErrorLog.Write("AutoDownLoadFaceDeviceParameter,exception2："
                    + ex.Message);
            }
            return result;
        }

        #endregion


        #region 对卡操作（非卡片接口WS）

        /// <summary>
        /// 对卡操作
        /// </summary>
        /// <param name="AppKey">AppKey 信任码</param>
        /// <param name="Type">操作类型:
        ///                         3删除卡,
        ///                         4挂失卡,
        ///                         5解除挂失卡,
        ///                         6激活卡,
        ///                         7冻结卡</param>
        /// <param name="PersonnelID">人员序号</param>
        /// <param name="ValidCode">签名码</param>
        /// <returns></returns>
        [WebMethod]
        public string PersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string ValidCode)
        {
            // Every parameter, including ValidCode, is logged before any check runs.
            ErrorLog.Write("PersonnelCardOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",Type:" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            // retCode starts at "0", and each failing check overwrites both retCode and msg. When
            // several checks fail, the last one decides the reply. The card operation runs only if
            // retCode is still "0".
            string retCode = "0";
            string msg = string.Empty;
            string operatorID = string.Empty;
            string optName = string.Empty;
            // The connection string is set from the ConnectString app setting on every call,
            // before any data access. A missing key makes Trim throw before any reply is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // The service switch is checked first. When it fails, the reply is -99 and no other
            // check or data call runs.
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 takes AppKey, TimeStamp and ValidCode and outputs the operator id
                // used in the super-user test below. A false result gives -2.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    #region 权限验证
                    DataTable dt = null;
                    // Rights are checked only when AppKey is not blank and the operator is not the
                    // configured super user, compared case-insensitively. The super user therefore
                    // skips both the data check and the function check.
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabDataRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Count must exceed 1 because index 1 of the returned list is read. That
                        // table holds the personnel rows the operator may manage, and fewer than
                        // two tables counts as no permission.
                        if (tabDataRight != null && tabDataRight.Count > 1)
                        {
                            dt = tabDataRight.TableArray[1];
                            // The filter expression reads, for example, PersonnelID=15. No
                            // matching row means the person is outside the operator's range, which
                            // gives -3.
                            DataRow[] drs = dt.Select("PersonnelID=" + PersonnelID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate this personnelid " + PersonnelID.ToString();
                            }

                        }
                        else
                        {
                            retCode = "-3";
                            msg = "message：don't have permission to operate this personnel info";
                        }
                        string funNO = string.Empty;
                        // Maps the operation type to the function code checked below: 3 uses the
                        // access-edit code, 4 and 5 the loss code, and 6 and 7 the stop code. Any
                        // other type leaves funNO empty, which still goes to
                        // ValidateUserOperationRight.
                        if (Type == 3)
                        {
                            funNO = "acPersonAccessEdit";
                        }
                        else if (Type == 4 || Type == 5)
                        {
                            funNO = "acPersonLose";
                        }
                        else if (Type == 6 || Type == 7)
                        {
                            funNO = "acPersonStop";
                        }
                        // A function-right failure overwrites any earlier -3, so the reply then
                        // reports -1011 with the generic message.
                        if (!ValidateUserOperationRight(AppKey, funNO))
                        {
                            retCode = "-1011";
                            msg = "message：don't have permission to operate";
                        }
                    }
                    #endregion

                    #region 对卡操作
                    if (retCode == "0")
                    {
                        // The range check comes after the rights block. So for an operator who is
                        // not the super user, an invalid type can come back as a rights error
                        // instead of the type error below.
                        if (Type >= 3 && Type <= 7)
                        {
                            DataTable dtPersonAccessSecurityGroups = null;
                            if (Type >= 3 && Type <= 7)
                            {
                                dtPersonAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                            }
                            // The person's cards are read before the operation is applied, so
                            // dtCards holds the rows as they were before a delete, loss, activate
                            // or stop. That table is what is passed to the download on success.
                            DataTable dtCards = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");
                            // The data call returns a table, and the rtn column of its first row
                            // carries the outcome code mapped below.
                            DataTable dtReturn = ServiceFactory.CommQueryBLL.PersonnelCardOperations(Type, PersonnelID);
                            if (dtReturn != null && dtReturn.Rows.Count >= 0)
                            {
                                string rtn = dtReturn.Rows[0]["rtn"].ToString();
                                // Maps rtn to the reply code: "0" is success, "-1" becomes -4 (no
                                // card for the person), "-2" becomes -5 (unknown type), and
                                // anything else becomes -6.
                                switch (rtn)
                                {
                                    case "0":
                                        retCode = "0";
                                        msg = "success";
                                        if (Type >= 3 && Type <= 7)
                                        {
                                            // After success, AutoDownLoadPersonDPUParameter is
                                            // called with 2 and the pre-operation card table. Its
                                            // outcome does not change retCode, so the reply still
                                            // says success.
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 2, dtCards);
                                        }
                                        string str = string.Empty;
                                        if (Type == 3)
                                        {
                                            str = "Delete Personnel Card";
                                        }
                                        else if (Type == 4)
                                        {
                                            str = "Lose Personnel Card";
                                        }
                                        else if (Type == 5)
                                        {
                                            str = "Remove the loss of Personnel Card";
                                        }
                                        else if (Type == 6)
                                        {
                                            str = "Activate Personnel Card";
                                        }
                                        else if (Type == 7)
                                        {
                                            str = "Stop Personnel Card";
                                        }
                                        // The log text is the type's description plus the person
                                        // id. For type 4 and person 15 it reads Lose Personnel
                                        // Card,PersonnelID:15.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, str + ",PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        retCode = "-4";
                                        msg = "message：this personnel card info is not exist";
                                        break;
                                    case "-2":
                                        retCode = "-5";
                                        msg = "message：no such operate type";
                                        break;
                                    default:
                                        retCode = "-6";
                                        msg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                retCode = "-6";
                                msg = "message：operate failure";
                            }
                        }
                        else
                        {
                            // -3 is shared with the rights failures, so only the message tells a
                            // bad type apart from missing permission.
                            retCode = "-3";
                            msg = "message：type of operate is incorrect";
                        }
                    }
                    #endregion
                }
                else
                {
                    retCode = "-2";
                    msg = "message：invalid validcode";
                }
            }
            else
            {
                retCode = "-99";
                msg = "message：don't have permission to use the web service";
            }

            // The reply is a fixed XML envelope built by concatenation, with retCode in ErrCode
            // and msg in ErrMsg. The same string is logged and returned.
            string strRtn = "<Integration><PersonnelCardOperations><Head><ErrCode>" + retCode
                + "</ErrCode><ErrMsg>" + msg + "</ErrMsg></Head></PersonnelCardOperations></Integration>";
            ErrorLog.Write("PersonnelCardOperations,output:" + strRtn);
            return strRtn;
        }

        #endregion

        #region 授权操作（非卡片接口WS）
        /// <summary>
        /// 授权操作
        /// </summary>
        /// <param name="AppKey">AppKey 信任码</param>
        /// <param name="SourcePersonnelID">被复制权限人员序号</param>
        /// <param name="DestPersonnelID">复制权限人员序号</param>
        /// <param name="ValidCode">签名码</param>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATG(string AppKey, string TimeStamp, int SourcePersonnelID, int DestPersonnelID, string ValidCode)
        {
            ErrorLog.Write("PastePersonATG,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SourcePersonnelID：" + SourcePersonnelID.ToString() + "，DestPersonnelID：" + DestPersonnelID.ToString() + "，ValidCode：" + ValidCode);
            string retCode = "0";
            string msg = string.Empty;
            string operatorID = string.Empty;
            string optName = string.Empty;
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    #region 权限验证
                    DataTable dt = null;
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabDataRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Both the source and the destination person must appear in the operator's
                        // personnel table at index 1. If both are missing, the destination message
                        // overwrites the source one.
                        if (tabDataRight != null && tabDataRight.Count > 1)
                        {
                            dt = tabDataRight.TableArray[1];
                            DataRow[] drs = dt.Select("PersonnelID=" + SourcePersonnelID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate this personnel " + SourcePersonnelID.ToString();
                            }
                            drs = dt.Select("PersonnelID=" + DestPersonnelID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate this personnelid " + DestPersonnelID.ToString();
                            }
                        }
                        else
                        {
                            retCode = "-3";
                            msg = "message：don't have permission to operate this personnel info";
                        }
                        string funNO = string.Empty;
                        // The same function code guards this method and the department-to-person
                        // copy.
                        funNO = "acAccessRightPersonEdit";

                        if (!ValidateUserOperationRight(AppKey, funNO))
                        {
                            retCode = "-1011";
                            msg = "message：don't have permission to operate";
                        }
                    }
                    #endregion

                    #region 授权操作
                    // The copy runs only when every check left retCode at "0"; the super user
                    // always reaches it after a valid signature.
                    if (retCode == "0")
                    {
                        // Source and destination are passed in that order. Going by the messages
                        // below, rtn "-1" means no source, "-2" no destination, and "-3" a source
                        // without grants.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.PastePersonATG(SourcePersonnelID, DestPersonnelID);
                        if (dtReturn != null && dtReturn.Rows.Count >= 0)
                        {
                            string rtn = dtReturn.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    retCode = "0";
                                    msg = "success";
                                    DataTable dtCardInfo = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(DestPersonnelID);
                                    // On success, the download is started only for the destination
                                    // person, with 1 and no card table. Its outcome does not
                                    // change the reply.
                                    AutoDownLoadPersonDPUParameter(AppKey, DestPersonnelID, 1, null);
                                    // The ids are joined without a space before "to". For source 5
                                    // and destination 9 the text reads PastePersonATG,from
                                    // personnelid 5to personnelid9.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "PastePersonATG,from personnelid " + SourcePersonnelID.ToString() + "to personnelid" + DestPersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    retCode = "-3";
                                    msg = "message：the SourcePersonnelID is not exist";
                                    break;
                                case "-2":
                                    retCode = "-4";
                                    msg = "message：the DestPersonnelID is not exist";
                                    break;
                                case "-3":
                                    retCode = "-5";
                                    msg = "message：the SourcePersonnelID don't have security info";
                                    break;
                                default:
                                    retCode = "-6";
                                    msg = "message：operate data failure";
                                    break;
                            }
                        }
                        else
                        {
                            retCode = "-6";
                            msg = "message：operate failure";
                        }
                    }
                    #endregion
                }
                else
                {
                    retCode = "-2";
                    msg = "message：invalid validcode";
                }
            }
            else
            {
                retCode = "-99";
                msg = "message：don't have permission to use the WebService";
            }

            string strRtn = "<Integration><PastePersonATG><Head><ErrCode>" + retCode
                + "</ErrCode><ErrMsg>" + msg + "</ErrMsg></Head></PastePersonATG></Integration>";
            ErrorLog.Write("PastePersonATG,output:" + strRtn);
            return strRtn;
        }

        /// <summary>
        /// 授权操作
        /// </summary>
        /// <param name="AppKey">AppKey 信任码</param>
        /// <param name="DeptID">被复制权限部门</param>
        /// <param name="PersonnelID">复制权限人员序号</param>
        /// <param name="ValidCode">签名码</param>
        /// <returns></returns>
        [WebMethod]
        public string PastePersonATGFromDept(string AppKey, string TimeStamp, int DeptID, int PersonnelID, string ValidCode)
        {
            ErrorLog.Write("PastePersonATGFromDept,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);
            string retCode = "0";
            string msg = string.Empty;
            string operatorID = string.Empty;
            string optName = string.Empty;
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    #region 权限验证
                    DataTable dt = null;
                    DataTable dtDept = null;
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabDataRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Index 0 of the list holds the department rows and index 1 the personnel
                        // rows. The department check runs first, so a failing person check
                        // replaces its message.
                        if (tabDataRight != null && tabDataRight.Count > 1)
                        {
                            dtDept = tabDataRight.TableArray[0];
                            dt = tabDataRight.TableArray[1];
                            DataRow[] drs = dtDept.Select("DeptID=" + DeptID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate DeptID " + DeptID.ToString();
                            }
                            drs = dt.Select("PersonnelID=" + PersonnelID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate personnelid " + PersonnelID.ToString();
                            }

                        }
                        else
                        {
                            retCode = "-3";
                            msg = "message：don't have permission to operate this personnel info";
                        }
                        string funNO = string.Empty;
                        funNO = "acAccessRightPersonEdit";
                        if (!ValidateUserOperationRight(AppKey, funNO))
                        {
                            retCode = "-1011";
                            msg = "message：don't have the permission to operate security info";
                        }
                    }
                    #endregion

                    #region 授权操作
                    if (retCode == "0")
                    {
                        // Going by the messages below, rtn "-1" means the department is missing,
                        // "-2" the person is missing, and "-3" the department has no grants to
                        // copy.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.PastePersonATGFromDept(DeptID, PersonnelID);
                        if (dtReturn != null && dtReturn.Rows.Count >= 0)
                        {
                            string rtn = dtReturn.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    retCode = "0";
                                    msg = "success";
                                    DataTable dtCardInfo = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                    // Only the receiving person's parameters are downloaded, with
                                    // 1 and no card table. The result does not change the reply.
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "PastePersonATGFromDept,from department " + DeptID.ToString() + "to personnel " + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    retCode = "-3";
                                    msg = "message：DeptID is not exist";
                                    break;
                                case "-2":
                                    retCode = "-4";
                                    msg = "message：PersonnelID is not exist";
                                    break;
                                case "-3":
                                    retCode = "-5";
                                    msg = "message：the source department don't have security info";
                                    break;
                                default:
                                    retCode = "-6";
                                    msg = "message：operate data failure";
                                    break;
                            }
                        }
                        else
                        {
                            // This branch answers -1, where PastePersonATG answers -6 for the same
                            // case.
                            retCode = "-1";
                            msg = "message：operate failure";
                        }
                    }
                    #endregion
                }
                else
                {
                    retCode = "-2";
                    msg = "message：invalid validcode";
                }
            }
            else
            {
                retCode = "-99";
                msg = "message：don't have permission to use the web service";
            }

            string strRtn = "<Integration><PastePersonATGFromDept><Head><ErrCode>" + retCode
                + "</ErrCode><ErrMsg>" + msg + "</ErrMsg></Head></PastePersonATGFromDept></Integration>";
            ErrorLog.Write("PastePersonATGFromDept,output:" + strRtn);
            return strRtn;
        }

        /// <summary>
        /// 应用部门权限
        /// </summary>
        /// <param name="AppKey">AppKey 信任码</param>
        /// <param name="DeptID">部门表ID,不能为0</param>
        /// <param name="IncludeSubDept">是否包含子部门</param>
        /// <param name="Type">操作类型</param>
        /// <param name="ValidCode">签名码</param>
        /// <returns></returns>
        [WebMethod]
        public string ApplyDeptATG(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, int Type, string ValidCode)
        {
            ErrorLog.Write("ApplyDeptATG,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，Type：" + Type.ToString() + "，ValidCode：" + ValidCode);
            string retCode = "0";
            string msg = string.Empty;
            string operatorID = string.Empty;
            string optName = string.Empty;
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // DeptID 0 is rejected with -1 before the signature is checked. Negative ids pass
                // this test and go on to the later checks.
                if (DeptID == 0)
                {
                    retCode = "-1";
                    msg = "message：DeptID can not less than ro equal to 0";
                }
                else
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                    {
                        #region 权限验证
                        DataTable dtDept = null;
                        if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            TabList tabDataRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // Only the department table at index 0 is read here, so one table in
                            // the list is enough.
                            if (tabDataRight != null && tabDataRight.Count > 0)
                            {
                                dtDept = tabDataRight.TableArray[0];
                            }
                            DataRow[] drs = dtDept.Select("DeptID=" + DeptID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate this department info";
                            }
                            string funNO = string.Empty;

                            funNO = "acAccessRightDeptEdit";
                            if (!ValidateUserOperationRight(AppKey, funNO))
                            {
                                retCode = "-1011";
                                msg = "message：don't have permission to operate";
                            }
                        }
                        #endregion

                        #region 授权操作
                        if (retCode == "0")
                        {
                            // ApplyDeptATGNew receives the department, the sub-department flag and
                            // Type unchanged; Type is not range-checked in this method.
                            DataTable dtReturn = ServiceFactory.CommQueryBLL.ApplyDeptATGNew(DeptID, IncludeSubDept, Type);
                            if (dtReturn != null && dtReturn.Rows.Count >= 0)
                            {
                                string rtn = dtReturn.Rows[0]["rtn"].ToString();
                                switch (rtn)
                                {
                                    case "0":
                                        retCode = "0";
                                        msg = "success";
                                        // On success, DownloadControllerAllParameters is called
                                        // with this request's AppKey, TimeStamp and ValidCode and
                                        // -1 for both ids. Its outcome does not change the reply.
                                        DownloadControllerAllParameters(AppKey, TimeStamp, -1, -1, ValidCode);
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Apply Department Security,DeptID" + DeptID.ToString(), 0, 0, 0, Dns.GetHostName());
                                        break;
                                    // rtn "-1" becomes -5, "-2" becomes -6, "-3" becomes -7, and
                                    // anything else becomes -4. This -5 is distinct from the -1
                                    // returned when DeptID is 0.
                                    case "-1":
                                        retCode = "-5";
                                        msg = "message：this DeptID is not exist";
                                        break;
                                    case "-2":
                                        retCode = "-6";
                                        msg = "message：this department don't have this security";
                                        break;
                                    case "-3":
                                        retCode = "-7";
                                        msg = "message：this department don't have this security detail";
                                        break;
                                    default:
                                        retCode = "-4";
                                        msg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                retCode = "-4";
                                msg = "message：operate failure";
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        retCode = "-2";
                        msg = "message：invalid validcode";
                    }
                }
            }
            else
            {
                retCode = "-99";
                msg = "message：don't have permission to use the WebService";
            }

            string strRtn = "<Integration><ApplyDeptATG><Head><ErrCode>" + retCode
                + "</ErrCode><ErrMsg>" + msg + "</ErrMsg></Head></ApplyDeptATG></Integration>";
            ErrorLog.Write("ApplyDeptATG,output:" + strRtn);
            return strRtn;
        }

        /// <summary>
        /// 添加或删除部门权限组
        /// </summary>
        /// <param name="AppKey">AppKey 信任码</param>
        /// <param name="Type">
        ///                         1添加部门权限组,
        ///                         2删除部门权限组
        ///                     </param>
        /// <param name="DeptID">部门表ID</param>
        /// <param name="ValidCode">签名码</param>
        /// <returns></returns>
        [WebMethod]
        public string OperateDeptSecurityGroupID(string AppKey, string TimeStamp, int Type, int DeptID, int SecurityGroupID, string ValidCode)
        {
            ErrorLog.Write("OperateDeptSecurityGroupID,input，AppKey："
                + AppKey + "，TimeStamp：" + TimeStamp + "，Type："
                + Type.ToString() + "，DeptID：" + DeptID.ToString()
                + "，SecurityGroupID：" + SecurityGroupID.ToString()
                + "，ValidCode：" + ValidCode);
            string retCode = "0";
            string msg = string.Empty;
            string operatorID = string.Empty;
            string optName = string.Empty;
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    #region 权限验证
                    DataTable dtDept = null;
                    DataTable dtSecurity = null;
                    DataRow[] drs = null;
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabDataRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Count above 0 is enough here because only the department table is read.
                        // A DeptID of 0 skips the department check entirely.
                        if (tabDataRight != null && tabDataRight.Count > 0)
                        {
                            dtDept = tabDataRight.TableArray[0];
                            if (DeptID != 0)
                            {
                                drs = dtDept.Select("DeptID=" + DeptID.ToString());
                                if (drs.Length == 0)
                                {
                                    retCode = "-3";
                                    msg = "message：don't have permission to operate this personnel info";
                                }
                            }
                        }
                        else
                        {
                            retCode = "-3";
                            msg = "message：don't have permission to operate this personnel info";
                        }
                        // The security groups the operator may use are read separately, and a
                        // SecurityGroupID of 0 skips this check. It runs even when the department
                        // table was missing, and its -3 message then replaces the earlier one.
                        dtSecurity = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        if (SecurityGroupID != 0)
                        {
                            drs = dtSecurity.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            if (drs.Length == 0)
                            {
                                retCode = "-3";
                                msg = "message：don't have permission to operate";
                            }
                        }
                        string funNO = string.Empty;

                        funNO = "acAccessRightDeptEdit";
                        if (!ValidateUserOperationRight(AppKey, funNO))
                        {
                            retCode = "-1011";
                            msg = "message：don't have permission operate";
                        }
                    }
                    #endregion

                    #region 操作部门权限组
                    if (retCode == "0")
                    {
                        // Only types 1 (add) and 2 (delete) reach the data call. Other types get
                        // -3 if the rights checks passed.
                        if (Type >= 1 && Type <= 2)
                        {
                            DataTable dtReturn = ServiceFactory.CommQueryBLL.OperateDeptSecurityGroupID(Type, DeptID, SecurityGroupID);
                            if (dtReturn != null && dtReturn.Rows.Count >= 0)
                            {
                                string rtn = dtReturn.Rows[0]["rtn"].ToString();
                                // Going by the messages, rtn "-1" means no department, "-2" no
                                // group, "-3" already assigned, "-4" not assigned, and "-5" an
                                // unknown type. Each is shifted by one to the reply code, and any
                                // other value gives -1.
                                switch (rtn)
                                {
                                    case "0":
                                        retCode = "0";
                                        msg = "success";
                                        string str = string.Empty;
                                        // Unlike the other web methods, success here starts no
                                        // parameter download. For type 1, DeptID 4 and group 7,
                                        // the log text is add department security
                                        // group,DeptID:4,SecurityGroupID:7. The delete text has no
                                        // colon after DeptID.
                                        if (Type == 1)
                                        {
                                            str = "add department security group,DeptID:" + DeptID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        if (Type == 2)
                                        {
                                            str = "delete department security group,DeptID" + DeptID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, str, 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        retCode = "-5";
                                        msg = "message：this DeptID is not exist";
                                        break;
                                    case "-2":
                                        retCode = "-6";
                                        msg = "message：this SecurityGroupID is not exist";
                                        break;
                                    case "-3":
                                        retCode = "-7";
                                        msg = "message：the department already have this security group";
                                        break;
                                    case "-4":
                                        retCode = "-8";
                                        msg = "message：the department don't have this security group";
                                        break;
                                    case "-5":
                                        retCode = "-9";
                                        msg = "message：type of this operation is not exist";
                                        break;
                                    default:
                                        retCode = "-1";
                                        msg = "message：operate failure";
                                        break;
                                }
                            }
                            else
                            {
                                retCode = "-4";
                                msg = "message：operate failure";
                            }
                        }
                        else
                        {
                            retCode = "-3";
                            msg = "message：type of operation is incorrect";
                        }
                    }
                    #endregion
                }
                else
                {
                    retCode = "-2";
                    msg = "message：invalid validcode";
                }
            }
            else
            {
                retCode = "-99";
                msg = "message：don't have permission to use the web service";
            }
            // The same envelope shape as the other web methods, with this method's name as the
            // inner element; the string is logged and returned unchanged.
            string strRtn = "<Integration><OperateDeptSecurityGroupID><Head><ErrCode>" + retCode
                + "</ErrCode><ErrMsg>" + msg + "</ErrMsg></Head></OperateDeptSecurityGroupID></Integration>";
            ErrorLog.Write("OperateDeptSecurityGroupID,output:" + strRtn);
            return strRtn;
        }

        #endregion

    }
}
