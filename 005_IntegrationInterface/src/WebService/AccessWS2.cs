/*
 * Exposes access-control operations as ASMX web methods, plus public helpers that push commands to
 * an access server over TCP. ApplyDeptATG and ChangeDotsStatus first check the service licence
 * through DataCatch and the client's validation code through ValidateMD5. They then check the
 * operator's department or dot rights, call the business layer, and return a hand-built JSON
 * string carrying ErrCode and ErrMsg. The download helpers open a TcpClient with
 * Socket.GetTcpClient and log in with Socket.LoginSphinx, using the password looked up for the
 * AppKey. Each command is packed from an object array into a Socket.TCommBlock and its bytes are
 * written to the stream, without reading a reply.
 */
using Integration.Interface.Business;
using Common;
using MADTL.ORM;
using MADTL.UI;
using System;
using System.Configuration;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web.Services;

namespace Integration.Interface.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        #region ApplyDeptATG 发放部门门禁

        /// <summary>
        /// 发放部门门禁
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string ApplyDeptATG(string AppKey, string TimeStamp, int DeptID, bool IncludeSubDept, int Type, string ValidCode)
        {
            // Every input, including the validation code, is written to the error log before any
            // check runs.
            ErrorLog.Write("ApplyDeptATG,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，Type：" + Type.ToString() + "，ValidCode：" + ValidCode);
            // "0" means success. Each failed check overwrites errCode and errMsg, and the JSON at
            // the end is built from whatever values they hold, whichever branch ran.
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorID = string.Empty;
            // Nothing in this method fills outputData, so the response always carries an empty
            // JSON array as OutputData.
            string outputData = "[]";

            // The connection string is reset from the ConnectString app setting on every call,
            // before any business call. If the key is missing, Trim throws, and no handler here
            // turns that into the JSON envelope.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // The licence check comes first. When it fails, no other input is looked at and the
            // caller gets "-99".
            if (!DataCatch.ValidateSuppportWebService())
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the WebService";
            }
            else
            {
                // Only a value of exactly zero is rejected here. Every other DeptID goes on to the
                // validation-code and rights checks.
                if (DeptID == 0)
                {
                    errCode = "-1";
                    errMsg = "message：DeptID can not less than ro equal to 0";
                }
                else
                {
                    // Besides validating the code, ValidateMD5 yields the operator ID. That ID
                    // decides below whether the rights checks apply.
                    if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                    {
                        errCode = "-2";
                        errMsg = "message：invalid validcode";
                    }
                    else
                    {
                        DataTable dtUserRight = null;
                        // Rights are checked only for a non-blank AppKey whose operator is not the
                        // configured super user. The comparison ignores case, so the super user
                        // skips both the department check and the operation check.
                        if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            // The first table of the returned TabList is taken as the set of
                            // departments the operator may manage. When the list is null or empty,
                            // dtUserRight stays null and the department check below fails.
                            TabList tlOperatorJurisdiction = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tlOperatorJurisdiction != null && tlOperatorJurisdiction.Count > 0)
                            {
                                dtUserRight = tlOperatorJurisdiction.TableArray[0];
                            }

                            // The filter string is built from the ID. For DeptID 12 it becomes
                            // "DeptID=12", and zero matching rows means the operator may not touch
                            // that department.
                            if (dtUserRight == null || dtUserRight.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this department info";
                            }

                            string strOperationCode = string.Empty;
                            strOperationCode = "acAccessRightDeptEdit";
                            // The operation right is checked even when the department check has
                            // already failed. Because this check runs second, an operator failing
                            // both sees "-1011" rather than "-3".
                            if (!ValidateUserOperationRight(AppKey, strOperationCode))
                            {
                                errCode = "-1011";
                                errMsg = "message：don't have permission to operate";
                            }
                        }

                        // The stored procedure runs only when every earlier check left errCode at
                        // "0".
                        if (errCode == "0")
                        {
                            #region calling stored procedure

                            // The result is expected to hold at least one row with an "rtn"
                            // column. A null or empty table is reported as "-4".
                            DataTable dt = ServiceFactory.CommQueryBLL.ApplyDeptATGNew(DeptID, IncludeSubDept, Type);


                            if (dt == null || dt.Rows.Count <= 0)
                            {
                                errCode = "-4";
                                errMsg = "message：operate failure";
                            }
                            else
                            {
                                // The procedure's code is mapped to the service's own codes. For
                                // example, rtn "-1" becomes "-5", "-2" becomes "-6" and "-3"
                                // becomes "-7". Any other non-zero value, such as "-9", falls
                                // through to "-4".
                                string strrtn = dt.Rows[0]["rtn"].ToString();
                                if (strrtn != "0")
                                {
                                    if (strrtn == "-1")
                                    {
                                        errCode = "-5";
                                        errMsg = "message：this DeptID is not exist";
                                    }
                                    else if (strrtn == "-2")
                                    {
                                        errCode = "-6";
                                        errMsg = "message：this department don't have this security";
                                    }
                                    else if (strrtn == "-3")
                                    {
                                        errCode = "-7";
                                        errMsg = "message：this department don't have this security detail";
                                    }
                                    else
                                    {
                                        errCode = "-4";
                                        errMsg = "message：operate data failure";
                                    }
                                }
                                else
                                {
                                    errCode = "0";
                                    errMsg = "success";

                                    // After a successful apply, all controller parameters are
                                    // pushed with -1 for both IDs. Its result is not checked, so
                                    // the response says success whatever this call does.
                                    DownloadControllerAllParameters(AppKey, TimeStamp, -1, -1, ValidCode);

                                    // The operation is recorded against the AppKey together with
                                    // the department ID and this server's host name.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Apply Department Security,DeptID" + DeptID.ToString(), 0, 0, 0, Dns.GetHostName());
                                }

                            }


                            #endregion
                        }
                    }
                }
            }

            // The JSON is concatenated by hand, with no escaping. Every errMsg here is a fixed
            // literal. A success looks like
            // {"OutputFlag":{"Function":"ApplyDeptATG","ErrCode":"0","ErrMsg":"success"},"OutputData":[]}.
            string output = "{\"OutputFlag\":{\"Function\":\"ApplyDeptATG\",\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + outputData + "}";
            ErrorLog.Write("ApplyDeptATG,output:" + output);
            return output;
        }


        #endregion

        #region 自动下载DPU控制参数

        /// <summary>
        /// Sends one parameter command per row of the person's security-group table over a fresh
        /// connection. Each iteration overwrites blResult, so the return value reflects only the
        /// last row. With three rows where the second throws and the third succeeds, the result is
        /// true. A null or empty table returns false without connecting.
        /// </summary>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnelID, System.Data.DataTable dtPersonAccessSecurityGroups)
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID.ToString());
            bool blResult = false;
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // The client is created here and connected by Socket.GetTcpClient. If it is
                    // still not connected afterwards, exactly one more attempt is made.
                    TcpClient socketSend = new TcpClient();
                    Socket.GetTcpClient(socketSend);
                    if (!socketSend.Connected)
                    {
                        Socket.GetTcpClient(socketSend);
                    }
                    // GetStream throws on a client that never connected. The outer catch turns
                    // that into a false result.
                    NetworkStream networkStream = socketSend.GetStream();



                    // The login password is looked up per AppKey, so each caller logs in to the
                    // access server under its own key.
                    string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(socketSend, AppKey, loginPwd))
                    {
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                // The line lookup only supplies the line's display name. A LineID
                                // that is not a number throws here, and only that row is skipped.
                                DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));

                                // Card number and PIN ID are read from row 0 on every iteration.
                                // Each command in this loop therefore carries the first row's
                                // card, while LineID and DPUID come from the current row.
                                string cardNO = dtPersonAccessSecurityGroups.Rows[0]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID.ToString() + ", LineID:" + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());
                                ulong cardNO_ul256 = 0;
                                if (!string.IsNullOrEmpty(cardNO))
                                {
                                    // An empty card number leaves the value at 0. A non-numeric
                                    // one throws, which skips the row and sets blResult to false.
                                    cardNO_ul256 = ulong.Parse(cardNO);
                                }

                                int cardPINID = 0;
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString()))
                                {
                                    cardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString());
                                }

                                string LineName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    LineName = dtLine.Rows[0]["LocalName"].ToString();
                                }

                                // Layout: the pair 4u, 1ul leads, followed by LineID and DPUID as
                                // strings, then the card number split into its high and low 32
                                // bits, the PIN ID, three zeros, the host name, the line name and
                                // an empty string. For card 4294967301, the high half is 1 and the
                                // low half is 5.
                                object[] parasDPUParameter = { 4u, 1ul, dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(),
                                        (cardNO_ul256 & 0xFFFFFFFF00000000) >> 32 , cardNO_ul256 & 0xFFFFFFFF, cardPINID, 0,0, 0,
                                        Dns.GetHostName(),LineName, "" };

                                // The array is packed into a TCommBlock and serialized to bytes.
                                // The write is fire-and-forget: no reply is read, so true only
                                // means the bytes were handed to the stream.
                                Socket.TCommBlock DPUParameterCommBlock = Socket.Combination(parasDPUParameter);
                                byte[] DPUParameterByte = Socket.StructToBytes(DPUParameterCommBlock);
                                networkStream.Write(DPUParameterByte, 0, DPUParameterByte.Length);
                                blResult = true;
                            }
                            catch (Exception exp)
                            {
                                blResult = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常1：" + exp.Message);
                            }
                        }
                        // The stream is closed only when login succeeded. The client itself is
                        // closed on both the success and the failed-login path.
                        networkStream.Close();
                        networkStream.Dispose();
                    }
                    else
                    {
                        blResult = false;
                    }

                    socketSend.Close();
                }
                catch (Exception ex)
                {
                    blResult = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常2：" + ex.Message);
                }

            }
            else
            {
                blResult = false;
            }

            return blResult;
        }

        /// <summary>
        /// Same as the previous overload, but only rows matching the given LineID and DpuID are
        /// sent. The filter goes through the table's DefaultView rather than a copy.
        /// </summary>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnelID, System.Data.DataTable dtPersonAccessSecurityGroups, int LineID, int DpuID)
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID.ToString() + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString());
            bool blResult = false;
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    TcpClient socketSend = new TcpClient();
                    Socket.GetTcpClient(socketSend);
                    if (!socketSend.Connected)
                    {
                        Socket.GetTcpClient(socketSend);
                    }
                    NetworkStream networkStream = socketSend.GetStream();



                    string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(socketSend, AppKey, loginPwd))
                    {
                        // Setting RowFilter changes the caller's table. The filter stays on its
                        // DefaultView after this method returns. For LineID 3 and DpuID 7, the
                        // filter is "lineid=3 and dpuid=7".
                        dtPersonAccessSecurityGroups.DefaultView.RowFilter = "lineid=" + LineID.ToString() + " and dpuid=" + DpuID.ToString();

                        // When no row matches, nothing is written and blResult stays false, but
                        // the stream is still closed below.
                        if (dtPersonAccessSecurityGroups.DefaultView != null && dtPersonAccessSecurityGroups.DefaultView.Count > 0)
                        {
                            for (int i = 0; i < dtPersonAccessSecurityGroups.DefaultView.Count; i++)
                            {
                                try
                                {
                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString()));

                                    // Card number and PIN ID come from the first filtered row.
                                    // LineID and DPUID come from the current filtered row.
                                    string cardNO = dtPersonAccessSecurityGroups.DefaultView[0]["CardNo"].ToString();
                                    ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID.ToString() + ", LineID:" + dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.DefaultView[i]["DPUID"].ToString());
                                    ulong cardNO_ul256 = 0;
                                    if (!string.IsNullOrEmpty(cardNO))
                                    {
                                        cardNO_ul256 = ulong.Parse(cardNO);
                                    }


                                    int cardPINID = 0;
                                    if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.DefaultView[0]["CardPINID"].ToString()))
                                    {
                                        cardPINID = int.Parse(dtPersonAccessSecurityGroups.DefaultView[0]["CardPINID"].ToString());
                                    }

                                    string LineName = string.Empty;
                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                    {
                                        LineName = dtLine.Rows[0]["LocalName"].ToString();
                                    }

                                    object[] parasDPUParameter = { 4u, 1ul, dtPersonAccessSecurityGroups.DefaultView[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.DefaultView[i]["DPUID"].ToString(),
                                        (cardNO_ul256 & 0xFFFFFFFF00000000) >> 32 , cardNO_ul256 & 0xFFFFFFFF, cardPINID, 0,0, 0,
                                        Dns.GetHostName(),LineName, "" };

                                    Socket.TCommBlock DPUParameterCommBlock = Socket.Combination(parasDPUParameter);
                                    byte[] DPUParameterByte = Socket.StructToBytes(DPUParameterCommBlock);
                                    networkStream.Write(DPUParameterByte, 0, DPUParameterByte.Length);
                                    blResult = true;
                                }
                                catch (Exception exp)
                                {
                                    blResult = false;
                                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常1：" + exp.Message);
                                }
                            }
                        }
                        networkStream.Close();
                        networkStream.Dispose();
                    }
                    else
                    {
                        blResult = false;
                    }

                    socketSend.Close();
                }
                catch (Exception ex)
                {
                    blResult = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常2：" + ex.Message);
                }

            }
            else
            {
                blResult = false;
            }

            return blResult;
        }

        /// <summary>
        /// Variant that uses a TcpClient supplied by the caller and reads card number and PIN ID
        /// from each row. It closes that client at the end, so the caller cannot reuse it
        /// afterwards.
        /// </summary>
        public bool AutoDownLoadDPUParameter(TcpClient _tcpClient, string AppKey, int PersonnelID, System.Data.DataTable dtPersonAccessSecurityGroups)
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());

            bool blResult = false;
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // Unlike the other overloads, there is no second connection attempt. If the
                    // supplied client is not connected, GetStream throws and the method returns
                    // false.
                    Socket.GetTcpClient(_tcpClient);

                    NetworkStream networkStream = _tcpClient.GetStream();

                    string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(_tcpClient, AppKey, loginPwd))
                    {
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));

                                // Card number and PIN ID are taken from the current row, so each
                                // command can carry a different card.
                                string cardNO = dtPersonAccessSecurityGroups.Rows[i]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID.ToString() + ", LineID:" + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());

                                ulong cardNO_ul256 = 0;
                                if (!string.IsNullOrEmpty(cardNO))
                                {
                                    cardNO_ul256 = ulong.Parse(cardNO);
                                }

                                int cardPINID = 0;
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString()))
                                {
                                    cardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString());
                                }

                                string LineName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    LineName = dtLine.Rows[0]["LocalName"].ToString();
                                }

                                object[] parasDPUParameter = { 4u, 1ul, dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(),
                                        (cardNO_ul256 & 0xFFFFFFFF00000000) >> 32 , cardNO_ul256 & 0xFFFFFFFF, cardPINID, 0,0, 0,
                                        Dns.GetHostName(),LineName, "" };

                                Socket.TCommBlock DPUParameterCommBlock = Socket.Combination(parasDPUParameter);
                                byte[] DPUParameterByte = Socket.StructToBytes(DPUParameterCommBlock);
                                networkStream.Write(DPUParameterByte, 0, DPUParameterByte.Length);
                                blResult = true;
                                // A 200 ms pause follows each successful write. Ten rows therefore
                                // keep the call busy for at least two seconds.
                                Thread.Sleep(200);
                            }
                            catch (Exception exp)
                            {
                                blResult = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + exp.Message);
                            }
                        }
                        networkStream.Close();
                        networkStream.Dispose();
                    }
                    else
                    {
                        blResult = false;
                    }

                    // The caller's client is closed here on both the success and the failed-login
                    // path. It is not closed if an exception reaches the outer catch.
                    _tcpClient.Close();
                }
                catch (Exception ex)
                {
                    blResult = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,exception2：" + ex.Message);
                }

            }
            else
            {
                blResult = false;
            }

            return blResult;
        }

        #endregion

        #region 自动下载FaceDevice控制参数

        /// <summary>
        /// Sends one face-device command for a person over a fresh connection. It returns true once
        /// the bytes are written, and false if login fails or anything throws.
        /// </summary>
        public bool AutoDownLoadFaceDeviceParameter(string AppKey, int PersonnelID, int LineID, int DeviceID, string FaceDeviceType)
        {
            ErrorLog.Write("AutoDownLoadFaceDeviceParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString() + "，DeviceID：" + DeviceID.ToString());
            bool blResult = false;
            try
            {
                TcpClient socketSend = new TcpClient();
                // Only one connection attempt is made. If it fails, GetStream throws and the outer
                // catch returns false.
                Socket.GetTcpClient(socketSend);

                NetworkStream networkStream = socketSend.GetStream();



                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(socketSend, AppKey, loginPwd))
                {
                    try
                    {
                        // The face-device table is used only for the display name sent in the
                        // command. No matching device leaves the name empty.
                        DataTable dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, FaceDeviceType);

                        // The person's first card row is read directly. An empty or null result
                        // throws, which is caught below, and the method returns false without
                        // sending anything.
                        DataTable dtPersonCardInfo = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");

                        string cardNO = dtPersonCardInfo.Rows[0]["CardNo"].ToString();
                        ErrorLog.Write("AutoDownLoadFaceDeviceParameter,input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID.ToString() + ", LineID:" + LineID.ToString() + ", DeviceID:" + DeviceID.ToString());
                        ulong cardNO_ul256 = 0;
                        if (!string.IsNullOrEmpty(cardNO))
                        {
                            // A card number that is not numeric throws here, which also aborts the
                            // command.
                            cardNO_ul256 = ulong.Parse(cardNO);
                        }


                        int cardPINID = 0;
                        if (!string.IsNullOrEmpty(dtPersonCardInfo.Rows[0]["CardPINID"].ToString()))
                        {
                            cardPINID = int.Parse(dtPersonCardInfo.Rows[0]["CardPINID"].ToString());
                        }

                        string LineName = string.Empty;
                        if (dtLine != null && dtLine.Rows.Count > 0)
                        {
                            LineName = dtLine.Rows[0]["LocalName"].ToString();
                        }

                        // The device-type string is mapped to an index sent as the third element.
                        // An unknown or null type falls back to 1, the same index as the second
                        // listed type.
                        int FaceTypeID = 1;
                        switch (FaceDeviceType)
                        {
                            case "NF1000":
                                FaceTypeID = 0;
                                break;
                            case "NF2000":
                                FaceTypeID = 1;
                                break;
                            case "NF3000":
                                FaceTypeID = 2;
                                break;
                            case "NF4000":
                                FaceTypeID = 3;
                                break;
                            case "NF5000":
                                FaceTypeID = 4;
                                break;
                            case "NF6000":
                                FaceTypeID = 5;
                                break;
                            case "NF1500":
                                FaceTypeID = 6;
                                break;
                            case "NF8000":
                                FaceTypeID = 7;
                                break;
                            case "NF7000":
                                FaceTypeID = 8;
                                break;
                            case "NF3500":
                                FaceTypeID = 9;
                                break;
                            case "NF9000":
                                FaceTypeID = 10;
                                break;
                            case "NF9500":
                                FaceTypeID = 11;
                                break;
                            default:
                                FaceTypeID = 1;
                                break;
                        }

                        // Layout: the pair 4u, 8ul leads, followed by the type index, the person
                        // ID, six zeros, the host name, the line name and an empty string.
                        object[] parasDPUParameter = { 4u, 8ul, FaceTypeID,PersonnelID,0,0,0,0,
                                        0,0,
                                        Dns.GetHostName(),LineName, "" };

                        Socket.TCommBlock DPUParameterCommBlock = Socket.Combination(parasDPUParameter);
                        byte[] DPUParameterByte = Socket.StructToBytes(DPUParameterCommBlock);
                        networkStream.Write(DPUParameterByte, 0, DPUParameterByte.Length);
                        blResult = true;
                    }
                    catch (Exception exp)
                    {
                        blResult = false;
                        ErrorLog.Write("AutoDownLoadFaceDeviceParameter,exception1：" + exp.Message);
                    }
                    // The stream is closed even after the inner catch has handled a failure. The
                    // connection is closed next.
                    networkStream.Close();
                    networkStream.Dispose();
                }
                else
                {
                    blResult = false;
                }

                socketSend.Close();
            }
            catch (Exception ex)
            {
                blResult = false;
                ErrorLog.Write("AutoDownLoadFaceDeviceParameter,exception2：" + ex.Message);
            }


            return blResult;
        }

        #endregion

        #region 下载人员信息到控制器

        /// <summary>
        /// Sends one person command chosen by Type. Type 1 sends the person ID and ignores
        /// dtCardInfo, which may then be null. Type 2 sends the first card row's number and PIN ID.
        /// The return value says only whether the write happened.
        /// </summary>
        public bool AutoDownLoadPersonDPUParameter(string AppKey, int PersonnelID, int Type, System.Data.DataTable dtCardInfo)
        {
            ErrorLog.Write("AutoDownLoadPersonDPUParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());

            bool blResult = false;
            try
            {
                TcpClient socketSend = new TcpClient();
                Socket.GetTcpClient(socketSend);

                NetworkStream networkStream = socketSend.GetStream();

                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(socketSend, AppKey, loginPwd))
                {
                    try
                    {
                        object[] parasDelPersonDPUParameter = null;
                        // For any Type other than 1 or 2, the array stays null and is handed to
                        // Socket.Combination as it is.
                        if (Type == 1)
                        {
                            parasDelPersonDPUParameter = new object[] { 4u, 2ul
                                                                                           , PersonnelID,0,0,0,0,0,0,0,"","","" };
                        }
                        else if (Type == 2)
                        {
                            // A null or empty dtCardInfo throws here. The inner catch logs it and
                            // returns false.
                            string cardNO = dtCardInfo.Rows[0]["CardNo"].ToString();
                            ErrorLog.Write("AutoDownLoadPersonDPUParameter,type=2, input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID.ToString());
                            ulong cardNO_ul256 = 0;
                            if (!string.IsNullOrEmpty(cardNO))
                            {
                                cardNO_ul256 = ulong.Parse(cardNO);
                            }

                            int cardPINID = 0;
                            if (!string.IsNullOrEmpty(dtCardInfo.Rows[0]["CardPINID"].ToString()))
                            {
                                cardPINID = int.Parse(dtCardInfo.Rows[0]["CardPINID"].ToString());
                            }

                            // The card number is split into its high and low 32-bit halves. For
                            // 8589934594, the high half is 2 and the low half is 2.
                            parasDelPersonDPUParameter = new object[] { 4u, 4ul
                                                                                           , (cardNO_ul256 & 0xFFFFFFFF00000000)>>32 ,cardNO_ul256 & 0xFFFFFFFF,cardPINID,0,0,0,0,0,"","","" };
                        }


                        Socket.TCommBlock DelPersonDPUCommBlock = Socket.Combination(parasDelPersonDPUParameter);
                        byte[] DelPersonDPUByte = Socket.StructToBytes(DelPersonDPUCommBlock);
                        networkStream.Write(DelPersonDPUByte, 0, DelPersonDPUByte.Length);
                        blResult = true;
                    }
                    catch (Exception exp)
                    {
                        blResult = false;
                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + exp.Message);
                    }
                    networkStream.Close();
                    networkStream.Dispose();
                }
                else
                {
                    blResult = false;
                }

                socketSend.Close();
            }
            catch (Exception ex)
            {
                blResult = false;
                ErrorLog.Write("AutoDownLoadPersonDPUParameter,exception2：" + ex.Message);
            }

            return blResult;
        }

        #endregion

        #region 修改指定出入口的按钮状态

        /// <summary>
        /// ChangeDotsStatus 修改指定出入口的按钮状态
        /// </summary>
        /// <param name="AppKey">默认构造值或者长整型常规值</param>
        /// <param name="TimeStamp">默认构造值不可能为空,可以为空或长整型常规值</param>
        /// <param name="DotList">逗号相隔的字符串</param>
        /// <param name="Status">门状态</param>
        /// <param name="BacktoNormal">是否回复正常状态,true or false</param>
        /// <param name="ValidCode">客户端生成的校验码</param>
        /// <returns>返回Json格式状态，包括状态码和错误消息描述</returns>
        [WebMethod]
        public string ChangeDotsStatus(string AppKey, string TimeStamp, string DotList, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("ChangeDotsStatus,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DotList：" + DotList + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString() + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errCode = "0";
            string errMsg = string.Empty;
            string operatorID = string.Empty;
            string deviceModel = string.Empty;
            string outputData = "[]";

            // All dots in the list share this one connection and one login. Each dot gets its own
            // command written on the same stream.
            TcpClient socketSend = new TcpClient();
            char mark = ',';
            // DotList is a comma-separated list of LineID_DpuID_DotID entries, such as
            // "1_2_3,1_2_4". Split always returns at least one element, so an empty string becomes
            // one empty entry that fails to parse inside the loop. A null DotList throws here,
            // before any handler.
            string[] dotListArray = DotList.Split(mark);
            if (dotListArray.Length > 0)
            {
                ErrorLog.Write("GetTcpClient,begin1");
                // The connection result is not checked. If login then fails, nothing is sent and
                // the response still carries ErrCode "0" with an empty ErrMsg.
                Socket.GetTcpClient(socketSend);

                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(socketSend, AppKey, loginPwd))
                {
                    NetworkStream networkStream = socketSend.GetStream();

                    for (int i = 0; i < dotListArray.Length; i++)
                    {
                        try
                        {
                            char sep = '_';
                            // Each entry must have three underscore-separated integers. A missing
                            // part or a non-number throws, and the per-dot catch at the end only
                            // logs it.
                            int LineID = int.Parse(dotListArray[i].Split(sep)[0]);

                            char sep1 = '_';
                            int DpuID = int.Parse(dotListArray[i].Split(sep1)[1]);

                            char sep2 = '_';
                            int DotID = int.Parse(dotListArray[i].Split(sep2)[2]);

                            // errCode is shared by every dot in the list. Once any dot sets it to
                            // a non-zero value, no later dot reaches the send step.
                            if (LineID < 0 || DpuID < 0 || DotID < 0)
                            {
                                errCode = "-1";
                                errMsg = "message：parameter error";
                            }

                            // The licence and the validation code are checked again for every dot.
                            // With an invalid code, every dot fails and the response reports "-2".
                            if (DataCatch.ValidateSuppportWebService())
                            {
                                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                                {
                                    if (errCode == "0")
                                    {
                                        int buttonID = DotID;

                                        try
                                        {
                                            // The controller row supplies ModelID, which selects
                                            // the button numbering and command format, and Model.
                                            // When no controller row exists, nothing is sent for
                                            // that dot and errCode is unchanged.
                                            DataTable dt = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                int deviceModelID = int.Parse(dt.Rows[0]["ModelID"].ToString());

                                                deviceModel = dt.Rows[0]["Model"].ToString();

                                                // Model IDs 6 and 34 number buttons from 81 upwards,
                                                // so DotID 3 becomes button 83. These models also
                                                // force BacktoNormal to true and Status to 1.
                                                // Because these are method parameters, the forced
                                                // values stay in effect for every later dot in the
                                                // list.
                                                switch (deviceModelID)
                                                {
                                                    case 6:
                                                    case 34:
                                                        buttonID = 80 + DotID;

                                                        BacktoNormal = true;     //设置单个门为特殊状态时，需要在下一个指令再设置为正常状态
                                                        Status = 1;
                                                        break;
                                                    case 200:
                                                    case 201:
                                                    case 202:
                                                    case 203:
                                                    case 204:
                                                    case 205:
                                                    case 206:
                                                        // For model IDs 200 to 206, a LineID of more than
                                                        // three digits is cut to its last two digits. For
                                                        // example, 1205 becomes "05", which parses to 5.
                                                        // That shortened LineID is used for the lookups, the
                                                        // command and the log.
                                                        if (LineID.ToString().Length > 3)            //大于3位，人脸验证
                                                        {
                                                            string tmpLineIDStr = LineID.ToString();
                                                            LineID = int.Parse(tmpLineIDStr.Substring(tmpLineIDStr.Length - 2));
                                                        }
                                                        break;
                                                    default:
                                                        // Only this branch checks dot rights and the
                                                        // operation right. The models handled in the cases
                                                        // above skip both checks.
                                                        DataTable dtUserRight = null;
                                                        if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                                                        {
                                                            dtUserRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);

                                                            if (dtUserRight != null && dtUserRight.Rows.Count > 0)
                                                            {
                                                                // The operator's access table must contain a row
                                                                // matching all three IDs, for example "LineID=1 and
                                                                // DpuID=2 and DotID=3".
                                                                if (dtUserRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString()).Length == 0)
                                                                {
                                                                    errCode = "-3";
                                                                    errMsg = "message：don't have permission to operate this dot";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                errCode = "-3";
                                                                errMsg = "message：don't have permission to operate this dot";
                                                            }

                                                            // This check runs after the dot check, so an
                                                            // operator failing both ends with "-1011".
                                                            if (!ValidateUserOperationRight(AppKey, "acDotState"))
                                                            {
                                                                errCode = "-1011";
                                                                errMsg = "message：don't have permission";
                                                            }
                                                        }

                                                        try
                                                        {
                                                            QueryModel qm = new QueryModel("V_WS_Access_Dots");
                                                            qm.Add("lineid", LineID);
                                                            qm.Add("DpuID", DpuID);
                                                            DataTable dtDpu = ServiceFactory.CommQueryBLL.GetData(qm);
                                                            if (dtDpu != null && dtDpu.Rows.Count > 0)
                                                            {
                                                                // The dot view gives the controller's door count and
                                                                // type. When they are equal, each dot has its own
                                                                // button. Otherwise two dots share one button.
                                                                int doorCount = int.Parse(dtDpu.Rows[0]["doorcount"].ToString());

                                                                int dpuType = int.Parse(dtDpu.Rows[0]["dputype"].ToString());

                                                                if (doorCount == dpuType)
                                                                {
                                                                    // With matching counts, dots 1 to 16 map to buttons
                                                                    // 96 to 111, so DotID 5 becomes 100. Dots above 16
                                                                    // keep their own number.
                                                                    if (DotID <= 16)
                                                                    {
                                                                        buttonID = 95 + DotID;
                                                                    }
                                                                    else
                                                                    {
                                                                        buttonID = DotID;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (DotID <= 16)
                                                                    {
                                                                        // Integer division pairs the dots. DotID 3 and DotID
                                                                        // 4 both become 95 + 2 = 97, and DotID 1 becomes 96.
                                                                        buttonID = 95 + (DotID + 1) / 2;
                                                                    }
                                                                    else
                                                                    {
                                                                        buttonID = DotID;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                errCode = "-5";
                                                                errMsg = "message：this dot is not exist";
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            ErrorLog.Write("ChangeOneDotStatus,ex，" + ex.Message);
                                                            buttonID = DotID;
                                                        }
                                                        break;
                                                }

                                                // Any non-zero errCode reaching this point is
                                                // replaced by "-3" with a login-failure message. A
                                                // "-1011" or "-5" set above is therefore reported as
                                                // "-3".
                                                if (errCode == "0")
                                                {
                                                    ErrorLog.Write("GetTcpClient,连接开始5");
                                                    DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                                    string LineName = string.Empty;
                                                    if (dtLine != null && dtLine.Rows.Count > 0)
                                                    {
                                                        LineName = dtLine.Rows[0]["LocalName"].ToString();
                                                    }

                                                    object[] parasChangeDotsStatus = null;

                                                    // Model IDs 203, 204 and 205 each get their own
                                                    // leading constant and button slot 0. For 200 to 202
                                                    // and 206, the array stays null and goes to
                                                    // Socket.Combination as it is.
                                                    if (deviceModelID >= 200 && deviceModelID <= 206)
                                                    {
                                                        switch (deviceModelID)
                                                        {
                                                            case 203:
                                                                // The face device's name replaces the line name when
                                                                // a device row exists. An empty name falls back to
                                                                // this server's host name.
                                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                                {
                                                                    LineName = dtLine.Rows[0]["LocalName"].ToString();

                                                                    if (string.IsNullOrEmpty(LineName))
                                                                    {
                                                                        LineName = Dns.GetHostName();
                                                                    }
                                                                }

                                                                // The array keeps the same order as the other
                                                                // command arrays. It holds a per-model leading
                                                                // constant and the pair 16ul, then LineID, DpuID,
                                                                // button 0, Status and BacktoNormal as 1 or 0,
                                                                // followed by padding, the host name, the line name
                                                                // and an empty string.
                                                                parasChangeDotsStatus = new object[] { 274877906944ul, 16ul, LineID, DpuID,0 , Status, BacktoNormal ? 1 : 0, 0 
                                                                                                     ,0,0, 
                                                                                                     Dns.GetHostName(),LineName, "" };
                                                                break;
                                                            case 204:
                                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                                {
                                                                    LineName = dtLine.Rows[0]["LocalName"].ToString();

                                                                    if (string.IsNullOrEmpty(LineName))
                                                                    {
                                                                        LineName = Dns.GetHostName();
                                                                    }
                                                                }

                                                                parasChangeDotsStatus = new object[] { 2199023255552ul, 16ul, LineID, DpuID, 0, Status, BacktoNormal ? 1 : 0, 0 
                                                                                                    ,0,0, 
                                                                                                     Dns.GetHostName(),LineName, "" };

                                                                break;
                                                            case 205:
                                                                dtLine = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                                                if (dtLine != null && dtLine.Rows.Count > 0)
                                                                {
                                                                    LineName = dtLine.Rows[0]["LocalName"].ToString();

                                                                    if (string.IsNullOrEmpty(LineName))
                                                                    {
                                                                        LineName = Dns.GetHostName();
                                                                    }
                                                                }

                                                                parasChangeDotsStatus = new object[] { 140737488355328ul, 16ul, LineID, DpuID, 0 , Status, BacktoNormal ? 1 : 0, 0 
                                                                                                     ,0,0, 
                                                                                                     Dns.GetHostName(),LineName, "" };

                                                                break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Other models lead with 8 and a fixed constant, and
                                                        // send the computed buttonID instead of 0. Status
                                                        // and BacktoNormal may already have been forced by
                                                        // the model 6/34 case.
                                                        parasChangeDotsStatus = new object[] { 8, 137438953472ul, LineID, DpuID, buttonID, Status, BacktoNormal ? 1 : 0, 0
                                                ,0,0,
                                                Dns.GetHostName(),LineName, "" };
                                                    }



                                                    ErrorLog.Write("ChangeOneDotStatus,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString() + ",buttonID:" + buttonID.ToString() + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString());
                                                    Socket.TCommBlock parasBlockChangeDotsStatus = Socket.Combination(parasChangeDotsStatus);
                                                    byte[] byteChangeDotsStatus = Socket.StructToBytes(parasBlockChangeDotsStatus);
                                                    // The command is written without reading any reply.
                                                    // Success below therefore means only that the bytes
                                                    // were handed to the stream.
                                                    networkStream.Write(byteChangeDotsStatus, 0, byteChangeDotsStatus.Length);
                                                    errCode = "0";
                                                    errMsg = "success";

                                                    // The log records the original DotID. For face
                                                    // models, it records the possibly shortened LineID.
                                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());

                                                    // A five-second pause follows each sent dot. A list
                                                    // of four dots keeps the request busy for at least
                                                    // twenty seconds.
                                                    Thread.Sleep(5000);
                                                }
                                                else
                                                {
                                                    errCode = "-3";
                                                    errMsg = "message：login access system failure";
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any exception from the controller lookup onwards
                                            // reports "-4". That code also stops every later dot
                                            // in the list.
                                            errCode = "-4";
                                            errMsg = "message：link access system failure";
                                            ErrorLog.Write("ChangeDotsStatus,exception：" + ex.Message);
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
                        }
                        catch (Exception ex)
                        {
                            // Failures outside the inner handlers, such as a malformed entry, are
                            // only logged. errCode keeps its previous value.
                            ErrorLog.Write("ChangeDotsStatus,ex:" + ex.Message);
                        }
                    }
                    socketSend.Close();

                }
            }
            // One ErrCode and ErrMsg describe the whole list. They reflect the last value assigned
            // across all dots, not a result per dot.
            string output = "{\"OutputFlag\":{\"Function\":\"ChangeDotsStatus\",\"ErrCode\":\"" + errCode + "\",\"ErrMsg\":\"" + errMsg + "\"},\"OutputData\":" + outputData + "}";
            ErrorLog.Write("ChangeDotsStatus,output:" + output);
            return output;
        }
        #endregion
    }
}
