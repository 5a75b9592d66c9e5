/*
 * Serves SOAP web methods that grant or restore a card's access at one door point, list a card's
 * access entries or a controller's door points, and unlock a door remotely; each returns a
 * hand-built XML string whose Head carries ErrCode and ErrMsg. Each web method first sets the
 * database connection string from the ConnectString app setting, then works through
 * ServiceFactory.CommQueryBLL. Changes reach the controller host over the TCP connection in
 * _tcpClient, in the order GetTcpClient, LoginSphinx, then one command block per item, built by
 * Combination and serialised by Socket.StructToBytes. AuthSingleCard and ReleaseSingleCard push
 * the person's access groups through AutoDownLoadDPUParameter only after the database reports
 * status 0. ReleaseBytes and DecreaseBytes work on a DoorATG layout of a 5040-byte time area
 * followed by a 2520-byte name area.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Web.Services;
using Integration.Interface.Business;
using Integration.Interface.DataAccess;
using Integration.Interface.Model;
using LitJson;
using MADTL.UI;
using System.Configuration;
using System.Net;
namespace Integration.Interface.WebService
{
    /// <summary>
    /// ASMX creates a new instance of this class for each request, so _tcpClient lives only for one
    /// web method call and the pushes it makes.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class BJAccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Connection to the access controller host, used by OpenDoor, LoginSphinx and the download
        /// helpers. OpenDoor replaces it with a fresh client; the other paths create it through
        /// GetTcpClient, and each push path closes it when it finishes.
        /// </summary>
        private TcpClient _tcpClient = null;
        /// <summary>
        /// Grants one card access to one door point for a validity window: validates the card and
        /// times, writes the grant through SetPresetPersonATG, and on status 0 pushes the person's
        /// access groups to the controllers. ErrCode is "1" on success and "0" on any failure.
        /// </summary>
        [WebMethod]
        public string AuthSingleCard(string CardNo, int LineID, int DpuID, int DotID, string StartTime, string EndTime)
        {
            string Message = "";
            // Fixed at 1 here, so the group read before the database change is skipped and the
            // groups are read in the success branch instead, after the change.
            int iAuthBehaviour = 1;//3是恢复，1是授权
            string AppKey = "administrator";
            int iOperateFlag = 1; ;//*授权授权操作标志(1-授权，2-删除权限，3-状态恢复,現場授權用.)

            ErrorLog.Write("AuthSingleCard,input，，CardNo:" + CardNo + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", StartTime:" + StartTime + ", EndTime:" + EndTime);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode and ErrMsg start as success; each failing check below overwrites both and
            // none stops the others, so the last failing check's message is returned. For example,
            // a missing card with an end time already past returns the end-time message, not the
            // card message.
            string ErrCode = "1";
            string ErrMsg = string.Empty;
            string strMacName = string.Empty;

            #region 数据验证
            int iPersonID = -1;
            //数据验证
            DataTable dtCard = ServiceFactory.CommQueryBLL.GetCardInfos(CardNo, StartTime, EndTime);
            // Only the first matching card row is used, and GetCardInfos is given the validity
            // window as well as the card number. A PersonnelID that is not an integer makes
            // int.Parse throw outside any try block.
            if (dtCard != null && dtCard.Rows.Count > 0)
            {
                iPersonID = int.Parse(dtCard.Rows[0]["PersonnelID"].ToString());
            }
            else
            {
                ErrCode = "0";
                ErrMsg = "卡号不存在";
            }
            // Any unparsable StartTime or EndTime lands in the catch and yields the time error.
            // The comparison with DateTime.Now uses the server's local clock; when the end is both
            // before the start and already past, the second message wins.
            try
            {
                //验证有效时间是否早于结束时间
                if (DateTime.Parse(StartTime) > DateTime.Parse(EndTime))
                {
                    ErrCode = "0";
                    ErrMsg = "有效开始时间不能大于结束时间";
                }

                //有效结束时间不能小于当前时间
                if (DateTime.Parse(EndTime) < DateTime.Now)
                {
                    ErrCode = "0";
                    ErrMsg = "有效结束时间不能小于当前时间";
                }
            }
            catch
            {
                ErrCode = "0";
                ErrMsg = "授权时间错误";
            }
            #endregion
            // The database change runs only if every check above passed.
            if (ErrCode == "1")
            {
                DataTable dtAccessSecurityGroups = null;
                // Skipped while iAuthBehaviour is 1; dtAccessSecurityGroups stays null until the
                // success branch fills it.
                if (iAuthBehaviour == 3)//无权限转有时下发权限,查询出有权限
                {
                    dtAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(iPersonID);
                }
                // iAuthBehaviour：1，2(这两个功能复用为授权)，3（将无权限转有用）
                DataTable rtnTable = ServiceFactory.CommQueryBLL.SetPresetPersonATG(iPersonID, LineID, DpuID, DotID, iOperateFlag,
                                  StartTime, EndTime, iAuthBehaviour);
                // Only the first row's status column decides the outcome. Status 0 to 5 are mapped
                // below; any other value leaves ErrCode "1" with an empty ErrMsg, and a null or
                // empty table gives the generic failure.
                if (rtnTable != null && rtnTable.Rows.Count > 0)
                {
                    string status = rtnTable.Rows[0]["status"].ToString();
                    if (status == "0")//succeed
                    {
                        ErrCode = "1";
                        ErrMsg = "message：succeed";//succeed
                        if (iAuthBehaviour == 1 || iAuthBehaviour == 2)
                        {
                            dtAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(iPersonID);
                        }

                        // The push result is not checked: ErrCode stays "1" even when
                        // AutoDownLoadDPUParameter returns false, as it does for a null or empty
                        // group table or a failed login.
                        AutoDownLoadDPUParameter(AppKey, iPersonID, dtAccessSecurityGroups);
                    }
                    else if (status == "1")//person has this access
                    {
                        ErrCode = "0";
                        ErrMsg = "人员已有该门点权限";
                    }
                    else if (status == "2")//person not exist
                    {
                        ErrCode = "0";
                        ErrMsg = "message：person is not exist";
                    }
                    else if (status == "3")//not exist this dot
                    {
                        ErrCode = "0";
                        ErrMsg = "message：not exist this dot";
                    }
                    else if (status == "4")//this dooratg is not exist 
                    {
                        ErrCode = "0";
                        ErrMsg = "message：this dooratg is not exist";
                    }
                    else if (status == "5")//person don't have this access
                    {
                        ErrCode = "0";
                        ErrMsg = "message：person don't have this access";
                    }
                }
                else
                {
                    ErrCode = "0";
                    ErrMsg = "message：failure";
                }
            }
            // The reply is built by concatenation, so ErrMsg goes into the XML as it stands;
            // callers read ErrCode to tell success (1) from failure (0).
            string rtn = "<Integration><AuthSingleCard><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></AuthSingleCard></Integration>";

            ErrorLog.Write("AuthSingleCard,output:" + rtn);
            return rtn;
        }

        /// <summary>
        /// Restores the card's access at one door point: same card lookup and status mapping as
        /// AuthSingleCard, but with no caller-supplied window and iAuthBehaviour 3.
        /// </summary>
        [WebMethod]
        public string ReleaseSingleCard(string CardNo, int LineID, int DpuID, int DotID)
        {
            string Message = "";
            int iAuthBehaviour = 3;//3是恢复，1是授权
            string AppKey = "administrator";
            int iOperateFlag = 1; ;//*授权授权操作标志(1-授权，2-删除权限，3-状态恢复)

            ErrorLog.Write("ReleaseSingleCard,input，，CardNo:" + CardNo + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "1";
            string ErrMsg = string.Empty;
            string strMacName = string.Empty;

            #region 数据验证
            int iPersonID = -1;
            //数据验证
            DataTable dtCard = ServiceFactory.CommQueryBLL.GetCardInfos(-1, CardNo);
            // Card lookup here uses the overload taking -1 and the card number, with no validity
            // window; only the first row's PersonnelID is used.
            if (dtCard != null && dtCard.Rows.Count > 0)
            {
                iPersonID = int.Parse(dtCard.Rows[0]["PersonnelID"].ToString());
            }
            else
            {
                ErrCode = "0";
                ErrMsg = "卡号不存在";
            }
            #endregion
            if (ErrCode == "1")
            {
                DataTable dtAccessSecurityGroups = null;
                // With iAuthBehaviour 3 this runs, so the groups pushed later are read before
                // SetPresetPersonATG changes the database; the re-read in the success branch is
                // skipped for 3.
                if (iAuthBehaviour == 3)//无权限转有时下发权限
                {
                    dtAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(iPersonID);
                }
                //iAuthBehaviour：1，2(这两个功能复用为授权)，3（将有权限转无用）
                DataTable rtnTable = ServiceFactory.CommQueryBLL.SetPresetPersonATG(iPersonID, LineID, DpuID, DotID, iOperateFlag,
                    DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"), iAuthBehaviour);
                // Status handling matches AuthSingleCard. The two dates passed above are both
                // today's date from the server clock, in yyyy-MM-dd form.
                if (rtnTable != null && rtnTable.Rows.Count > 0)
                {
                    string status = rtnTable.Rows[0]["status"].ToString();
                    if (status == "0")//succeed
                    {
                        ErrCode = "1";
                        ErrMsg = "message：succeed";//succeed
                        if (iAuthBehaviour == 1 || iAuthBehaviour == 2)
                        {
                            dtAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(iPersonID);
                        }

                        // As in AuthSingleCard, a failed push does not change the success reply.
                        AutoDownLoadDPUParameter(AppKey, iPersonID, dtAccessSecurityGroups);
                    }
                    else if (status == "1")//person has this access
                    {
                        ErrCode = "0";
                        ErrMsg = "该卡号已有该门点权限";
                    }
                    else if (status == "2")//person not exist
                    {
                        ErrCode = "0";
                        ErrMsg = "message：person is not exist";
                    }
                    else if (status == "3")//not exist this dot
                    {
                        ErrCode = "0";
                        ErrMsg = "message：not exist this dot";
                    }
                    else if (status == "4")//this dooratg is not exist 
                    {
                        ErrCode = "0";
                        ErrMsg = "message：this dooratg is not exist";
                    }
                    else if (status == "5")//person don't have this access
                    {
                        ErrCode = "0";
                        ErrMsg = "message：person don't have this access";
                    }
                }
                else
                {
                    ErrCode = "0";
                    ErrMsg = "message：failure";
                }
            }
            string rtn = "<Integration><ReleaseSingleCard><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></ReleaseSingleCard></Integration>";

            ErrorLog.Write("ReleaseSingleCard,output:" + rtn);
            return rtn;
        }

        /// <summary>
        /// Sends an unlock command for one door point straight to the controller host over TCP
        /// after logging in, then records an operator log entry.
        /// </summary>
        [WebMethod]
        public string OpenDoor(int LineID, int DpuID, int DotID)
        {
            ErrorLog.Write("OpenDoor,input，，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "1";
            string ErrMsg = string.Empty;
            string strResult = string.Empty;
            string strMacName = string.Empty;

            int iElockClass = 1;
            bool IsNext = true;
            // A fresh client is created on every call, so GetTcpClient below connects this one
            // rather than reusing an older connection.
            _tcpClient = new TcpClient();
            // Rejects the request when any of the three IDs is negative; zero is accepted.
            if (!(LineID >= 0 && DpuID >= 0) || DotID < 0)
            {
                ErrCode = "0";
                ErrMsg = "门点参数错误";
            }

            string AppKey = "administrator";

            if (ErrCode == "1")
            {
                try
                {
                    if (ErrCode == "1")
                    {
                        GetTcpClient();
                        // The login password is fetched from the database by AppKey, which is
                        // fixed to the administrator key in this method.
                        string spwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);

                        // Door numbers sent to the controller are 95 plus a door index; the value
                        // stays 0 if the view returns no row.
                        int iformatdotid = 0;
                        

                        try
                        {
                            QueryModel qmDots = new QueryModel("V_WS_Access_Dots");
                            qmDots.Add("lineid", LineID);
                            qmDots.Add("DpuID", DpuID);
                            DataTable dtDotsCount = ServiceFactory.CommQueryBLL.GetData(qmDots);
                            if (dtDotsCount != null && dtDotsCount.Rows.Count > 0)
                            {
                                int iDotCount = int.Parse(dtDotsCount.Rows[0]["doorcount"].ToString());
                                int iDpuType = int.Parse(dtDotsCount.Rows[0]["dputype"].ToString());
                                // Worked example: doorcount 4 and dputype 4 with DotID 3 gives 98.
                                // With doorcount 2 and dputype 4, integer division pairs the
                                // doors: DotID 1 or 2 gives 95 + 1 = 96, DotID 3 or 4 gives 95 + 2
                                // = 97.
                                if (iDotCount == iDpuType)
                                {
                                    //(95+DotID)，具体门点号是数据库中获取，DotID是网页上选择的门点号
                                    //DotID：1，2，3，4。如果门点个数=产品型号（2门，4门），则dotid=门id；
                                    //如果门点个数！=产品型号（2门，4门），dotid只有1，2的门，则dotid=（门id+1）/2
                                    iformatdotid = 95 + DotID;
                                }
                                else
                                {
                                    iformatdotid = 95 + (DotID + 1) / 2;
                                }
                            }
                        }
                        catch
                        {
                            // If the query or either int.Parse throws, the raw DotID is sent
                            // without the 95 offset.
                            iformatdotid = DotID;
                        }

                        // LoginSphinx reports success once its login block is written; no reply
                        // from the host is read before the open command follows on the same
                        // stream.
                        if (LoginSphinx(AppKey, spwd))
                        {
                            DataTable dtLines = ServiceFactory.CommQueryBLL.GetLines(LineID);
                            string sLinesLocalName = string.Empty;
                            if (dtLines != null && dtLines.Rows.Count > 0)
                            {
                                sLinesLocalName = dtLines.Rows[0]["LocalName"].ToString();
                            }
                            // Slots follow Combination's order: main command, sub command,
                            // Parameter1 to Parameter8, sender, receiver, message. Here Parameter1
                            // to Parameter5 carry line, controller, mapped door, iElockClass and
                            // IsNext as 1; the host name is the sender and the line's LocalName
                            // the receiver.
                            object[] paras = new object[] { 8u, 137438953472UL, LineID, DpuID, iformatdotid, iElockClass, IsNext ? 1 : 0, 0, 0, 0, Dns.GetHostName(), sLinesLocalName, "" };
                            Socket.TCommBlock pc = Combination(paras);
                            byte[] order = Socket.StructToBytes(pc);
                            NetworkStream networkStream = _tcpClient.GetStream();
                            networkStream.Write(order, 0, order.Length);

                            // Success means only that the bytes were written; no acknowledgement
                            // is awaited.
                            ErrCode = "1";
                            ErrMsg = "下发成功";
                            // The operator log records the DotID as the caller gave it, not the
                            // mapped door number.
                            ServiceFactory.CommQueryBLL.WriteOperatorLog("Administrator", "OpenDoor", LineID, DpuID, DotID, Dns.GetHostName());//查询成功后写日志
                            _tcpClient.Close();
                        }
                        else
                        {
                            // This is also the path when the TCP connect failed: GetTcpClient only
                            // logs the error, and LoginSphinx then catches the GetStream exception
                            // and returns false.
                            ErrCode = "0";
                            ErrMsg = "登录门禁系统失败";
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrCode = "0";
                    ErrMsg = "连接门禁系统失败";
                    ErrorLog.Write("OpenDoor,exception：" + ex.Message);
                }
                finally
                {
                    _tcpClient.Close();
                }
            }
            string rtn = "<Integration><OpenDoor><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></OpenDoor></Integration>";
            ErrorLog.Write("OpenDoor,output:" + rtn);
            return rtn;
        }

        /// <summary>
        /// Lists the card's access entries for one door point as Item elements in the Body. ErrCode
        /// "-1" means the person has no entry for this door point or none at all, "0" means the
        /// door list lookup returned null.
        /// </summary>
        [WebMethod]
        public string QuerySingleCard(string CardNo, int LineID, int DpuID, int DotID)
        {
            string strResult = "";
            string AppKey = "administrator";
            ErrorLog.Write("QuerySingleCard,input，，CardNo:" + CardNo);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "1";
            string ErrMsg = string.Empty;
            string strMacName = string.Empty;
            string strData = string.Empty;
            #region 数据验证
            int iPersonID = -1;
            //数据验证
            DataTable dtCard = ServiceFactory.CommQueryBLL.GetCardInfos(-1, CardNo);
            if (dtCard != null && dtCard.Rows.Count > 0)
            {
                iPersonID = int.Parse(dtCard.Rows[0]["PersonnelID"].ToString());
            }
            else
            {
                ErrCode = "0";
                ErrMsg = "卡号不存在";
            }
            #endregion
            //需通过卡号和门点查询权限信息
            DataTable dtCardSect = ServiceFactory.CommQueryBLL.GetPresetPersonAccessDoorList(iPersonID);
            if (dtCardSect != null && dtCardSect.Rows.Count > 0)
            {
                // The filter narrows the person's door list to the requested line, controller and
                // door; it is built from integers, so no quoting is needed.
                dtCardSect.DefaultView.RowFilter = "lineid=" + LineID.ToString() + " and dpuid=" + DpuID.ToString() + " and DotID=" + DotID.ToString();
                if (dtCardSect.DefaultView.Count > 0)
                {
                    for (int i = 0; i < dtCardSect.DefaultView.Count; i++)
                    {
                        string sStartTime = string.Empty;
                        try
                        {
                            // A start or stop time that fails to parse is reported as an empty
                            // element instead of failing the item.
                            sStartTime = DateTime.Parse(dtCardSect.DefaultView[i]["StartTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        catch
                        { }
                        string sStopTime = string.Empty;
                        try
                        {
                            sStopTime = DateTime.Parse(dtCardSect.DefaultView[i]["StopTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        catch
                        { }
                        try
                        {
                            // Each matching row adds one Item; if building it throws, the error is
                            // logged and that row is left out.
                            strData = strData + "<Item>"
                                           + "<LineID>" + dtCardSect.DefaultView[i]["LineID"].ToString() + "</LineID>"
                                           + "<DpuID>" + dtCardSect.DefaultView[i]["DpuID"].ToString()
                                           + "</DpuID><DotID>" + dtCardSect.DefaultView[i]["DotID"].ToString()
                                           + "</DotID><StartTime>" + sStartTime
                                           + "</StartTime><StopTime>" + sStopTime + "</StopTime></Item>";
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("QuerySingleCard,exception:" + ex.Message);
                        }
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "未授权";
                }
            }
            else if (dtCardSect == null)
            {
                ErrCode = "0";
                ErrMsg = "未查询到数据";
            }
            else
            {
                ErrCode = "-1";
                ErrMsg = "未授权";
            }

            strResult = "<Integration><QuerySingleCard><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                + "<Body>" + strData + "</Body>"
                + "</QuerySingleCard></Integration>";

            ErrorLog.Write("QuerySingleCard,output:" + strResult);
            return strResult;
        }

        /// <summary>
        /// Pushes each of the person's access-group rows to the controllers over one TCP session:
        /// connect, log in, then one block per row. Returns false for a null or empty table or a
        /// failed login; otherwise the result reflects only the last row, so with three rows where
        /// the second fails and the third succeeds it returns true.
        /// </summary>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnalID, DataTable dtPersonAccessSecurityGroups)//下发人员权限到系统
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,input,AppKey：" + AppKey + "，PersonnalID：" + PersonnalID.ToString());
            bool result = false;
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // Connect errors are only logged by GetTcpClient, so GetStream below throws on
                    // an unconnected client and the outer catch returns false.
                    GetTcpClient();
                    NetworkStream networkStream = _tcpClient.GetStream();
                    string spwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (LoginSphinx(AppKey, spwd))
                    {
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                DataTable dtLines = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));

                                string sCardNo = dtPersonAccessSecurityGroups.Rows[i]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + sCardNo + "，PersonnalID：" + PersonnalID.ToString() + ", LineID:" + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());
                                ulong ulong_sID = 0;
                                if (!string.IsNullOrEmpty(sCardNo))
                                {
                                    // ulong.Parse throws for a non-numeric card number; the
                                    // per-row catch logs it and moves on to the next row. An empty
                                    // card number is sent as 0.
                                    ulong_sID = ulong.Parse(sCardNo);
                                }
                                int iCardPINID = 0;
                                // An empty CardPINID is sent as 0.
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString()))
                                {
                                    iCardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString());
                                }
                                string sLinesLocalName = string.Empty;
                                if (dtLines != null && dtLines.Rows.Count > 0)
                                {
                                    sLinesLocalName = dtLines.Rows[0]["LocalName"].ToString();
                                }

                                // The 64-bit card number is split into two 32-bit slots, high half
                                // in Parameter3 and low half in Parameter4: card 4294967297 gives
                                // 1 and 1. LineID and DPUID go in as strings and are parsed to
                                // uint by Combination.
                                object[] paras = new object[] { 4u, 1UL, dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()
                                , dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(), (ulong_sID & 0XFFFFFFFF00000000) >> 32, ulong_sID & 0x00000000FFFFFFFF, iCardPINID, 0, 0, 0, Dns.GetHostName(), sLinesLocalName, "" };
                                Socket.TCommBlock pc = Combination(paras);
                                byte[] order = Socket.StructToBytes(pc);
                                networkStream.Write(order, 0, order.Length);
                                result = true;
                            }
                            catch (Exception e)
                            {
                                result = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + e.Message);
                            }
                        }
                        // After the loop the stream and client are closed, ending the session
                        // LoginSphinx started; every row was sent on that one connection.
                        networkStream.Close();
                        networkStream.Dispose();
                        _tcpClient.Close();
                    }
                    else
                    {
                        result = false;
                    }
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
        /// Lists the door points matching the line, controller and door IDs as Item elements, with
        /// the names passed through StringUnit.GetXmlValue. ErrCode is "1" only when at least one
        /// item was built.
        /// </summary>
        [WebMethod]
        public string GetControllerDots(int LineID, int DpuID, int DotID)
        {
            ErrorLog.Write("GetControllerDots,input,，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "1";
            string ErrMsg = string.Empty;
            string strResult = string.Empty;
            string strMacName = string.Empty;
            string strData = string.Empty;
            if (ErrCode == "1")
            {
                DataTable dtDots = ServiceFactory.CommQueryBLL.GetControllerDots(LineID, DpuID, DotID);
                if (dtDots != null && dtDots.Rows.Count > 0)
                {

                    for (int i = 0; i < dtDots.Rows.Count; i++)
                    {
                        try
                        {
                            strData = strData + "<Item>"
                                   + "<LineID>" + dtDots.Rows[i]["LineID"].ToString() + "</LineID>"
                                   + "<LineName>" + StringUnit.GetXmlValue(dtDots.Rows[i]["LineName"].ToString()) + "</LineName>"
                                   + "<DPUID>" + dtDots.Rows[i]["DPUID"].ToString() + "</DPUID>"
                                   + "<DPUName>" + StringUnit.GetXmlValue(dtDots.Rows[i]["DPUName"].ToString()) + "</DPUName>"
                                   + "<DotID>" + dtDots.Rows[i]["DotID"].ToString() + "</DotID>"
                                   + "<DotName>" + StringUnit.GetXmlValue(dtDots.Rows[i]["DotName"].ToString()) + "</DotName>"
                                   + "</Item>";
                        }
                        catch (Exception ex)
                        {
                            // A row that throws while being formatted is logged and skipped; if
                            // every row fails, the check below reports no data.
                            ErrorLog.Write("GetControllerDots,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }
                    if (!string.IsNullOrEmpty(strData.Trim()))
                    {
                        ErrCode = "1";
                        ErrMsg = "success";
                    }
                    else
                    {
                        ErrCode = "0";
                        ErrMsg = "message：no data";
                    }
                }
                else
                {
                    ErrCode = "0";
                    ErrMsg = "message：no data";
                }
            }
            strResult = "<Integration><GetControllerDots><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>"
                 + "<Body>" + strData + "</Body>"
                 + "</GetControllerDots></Integration>";
            ErrorLog.Write("GetControllerDots,output:" + strResult);
            return strResult;
        }
        #region 功能函数
        /// <summary>
        /// 建立连接
        /// </summary>
        public void GetTcpClient()
        {
            // Creates the client only when none exists and connects only when it is not connected,
            // to the host and port from BusinessConfigObject. Any failure, including a non-numeric
            // Port, is logged and swallowed, so callers find out when GetStream throws.
            if (_tcpClient == null) _tcpClient = new TcpClient();
            if (!_tcpClient.Connected)
            {
                try
                {
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, int.Parse(BusinessConfigObject.Port));
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("GetTcpClient,tcpClient link failure：" + ex.Message);
                }
            }
        }

        public void AcceptSocket()
        {
        }

        /// <summary>
        /// 包装命令结构
        /// </summary>
        /// <param name="Parameters"></param>
        /// <returns></returns>
        public Socket.TCommBlock Combination(object[] Parameters)
        {
            // Maps the 13 slots by position: 0 main command, 1 sub command, 2 to 9 Parameter1 to
            // Parameter8, 10 sender, 11 receiver, 12 message. Every value goes through ToString
            // and Parse, so int, uint, ulong and numeric strings are all accepted.
            Socket.TCommBlock tCommBlock = new Socket.TCommBlock();
            try
            {
                tCommBlock.MainCommand = uint.Parse(Parameters[0].ToString());
                // Parsed as long and then cast, so a value above long.MaxValue throws here.
                tCommBlock.SubCommand = (ulong)long.Parse(Parameters[1].ToString());//到了PAD上是负数
                // A negative, non-numeric or too-large value throws; the catch logs it and the
                // block is returned with the fields set so far and the rest at their defaults, and
                // callers still send it.
                tCommBlock.Parameter1 = uint.Parse(Parameters[2].ToString());
                tCommBlock.Parameter2 = uint.Parse(Parameters[3].ToString());
                tCommBlock.Parameter3 = uint.Parse(Parameters[4].ToString());
                tCommBlock.Parameter4 = uint.Parse(Parameters[5].ToString());
                tCommBlock.Parameter5 = uint.Parse(Parameters[6].ToString());
                tCommBlock.Parameter6 = uint.Parse(Parameters[7].ToString());
                tCommBlock.Parameter7 = uint.Parse(Parameters[8].ToString());
                tCommBlock.Parameter8 = uint.Parse(Parameters[9].ToString());
                // Each length byte holds the unpadded string length, and Convert.ToByte throws
                // above 255. The text is padded with NULs to 100 characters (101 for Messages)
                // before ASCII encoding, giving that many bytes for shorter strings; longer
                // strings are not cut, and non-ASCII characters become '?'.
                tCommBlock.Senderlength = Convert.ToByte(Parameters[10].ToString().Length);
                tCommBlock.Sender = Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));
                tCommBlock.Receiverlength = Convert.ToByte(Parameters[11].ToString().Length);
                tCommBlock.Receiver = Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0'));
                tCommBlock.Messageslength = Convert.ToByte(Parameters[12].ToString().Length);
                tCommBlock.Messages = Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0'));
            }
            catch (Exception e)
            {
                ErrorLog.Write("Combination the struct of the access system,exception，" + e.Message);
            }
            return tCommBlock;
        }
        /// <summary>
        /// 登陆门禁系统
        /// </summary>
        /// <returns></returns>
        private bool LoginSphinx(string LoginUserName, string Password)
        {
            bool bReturn = false;
            try
            {
                // The login message packs three NUL-padded fields: user name to 20 characters,
                // session ID to 40 and password to 20, so 80 characters when each fits. The
                // session ID is the 18-character prefix plus a 14-digit timestamp, 32 characters.
                // Returns true as soon as the write succeeds; no reply is read.
                GetTcpClient();
                NetworkStream networkStream = _tcpClient.GetStream();
                string SessionID = "Access Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string paraMessage = LoginUserName.PadRight(20, '\0') + SessionID.PadRight(40, '\0') + Password.PadRight(20, '\0');
                object[] paras = new object[] { 1u, 1073741824UL, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", paraMessage };
                Socket.TCommBlock pc = Combination(paras);
                byte[] order = Socket.StructToBytes(pc);
                networkStream.Write(order, 0, order.Length);
                bReturn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("LoginSphinx,login access system exception：" + ex.Message);
            }
            return bReturn;
        }

        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            bool result = false;
            int iMD5Validation = -1;
            // When IsValidateMD5 is "1", success requires CompareClientPasswordForEnglish to
            // return 1, and GroupName comes from that call; otherwise the check passes and
            // GroupName is the upper-cased SuperUserName.
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                iMD5Validation = DataCatch.CompareClientPasswordForEnglish(AppKey, TimeStamp, ValidCode, out GroupName);
                if (iMD5Validation == 1) { result = true; }
            }
            else
            {
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                result = true;
            }
            return result;
        }

        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            bool result = false;
            try
            {
                DataTable dtTemp = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                // True only when the first row's ActionID parses to a positive number; a null or
                // empty table, a parse error or a query exception all give false.
                if (dtTemp != null && dtTemp.Rows.Count > 0 && int.Parse(dtTemp.Rows[0]["ActionID"].ToString()) > 0)
                {
                    result = true;
                }
            }
            catch
            {
                //do nothing
            }
            return result;
        }

        /// <summary>
        /// Sends one block per access-group row of the person, carrying line, controller and
        /// personnel ID, and writes an operator log entry per row. Returns true only when login
        /// succeeds and every row is sent; an exception in any row ends the loop and returns false.
        /// </summary>
        public bool DownloadDPUByPersonnel(string AppKey, int PersonnalID)
        {
            bool result = false;
            ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，PersonnalID：" + PersonnalID.ToString());
            string strState = "0";
            string strMessage = string.Empty;
            string strFlag = string.Empty;
            string strXML = string.Empty;
            DataTable dtCardSecGrup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetailFP(PersonnalID);
            if (dtCardSecGrup != null && dtCardSecGrup.Rows.Count > 0)
            {
                try
                {
                    GetTcpClient();
                    string spwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (LoginSphinx(AppKey, spwd))
                    {
                        NetworkStream networkStream = _tcpClient.GetStream();
                        for (int i = 0; i < dtCardSecGrup.Rows.Count; i++)
                        {
                            DataTable dtLines = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtCardSecGrup.Rows[i]["LineID"].ToString()));
                            string sLinesLocalName = string.Empty;
                            if (dtLines != null && dtLines.Rows.Count > 0)
                            {
                                sLinesLocalName = dtLines.Rows[0]["LocalName"].ToString();
                            }
                            // Slot order is as in Combination; the personnel ID goes in
                            // Parameter3, where AutoDownLoadDPUParameter sends the card halves
                            // instead.
                            object[] paras = new object[] { 134217728UL
                            , 549755813888UL
                            , dtCardSecGrup.Rows[i]["LineID"].ToString(), dtCardSecGrup.Rows[i]["DPUID"].ToString(), PersonnalID, 0, 0, 0, 0, 0, Dns.GetHostName(), sLinesLocalName, "" };
                            Socket.TCommBlock pc = Combination(paras);
                            byte[] order = Socket.StructToBytes(pc);
                            networkStream.Write(order, 0, order.Length);
                            strState = "0";
                            strMessage = "success";
                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnalID:" + PersonnalID.ToString(), 0, 0, 0, Dns.GetHostName());//查询成功后写日志
                        }
                        networkStream.Close();
                        networkStream.Dispose();
                        _tcpClient.Close();
                        result = true;
                    }
                    else
                    {
                        strState = "-4";
                        strMessage = "message：link access system failure";
                    }
                }
                catch (Exception ex)
                {
                    strState = "-4";
                    strMessage = "message：link access system failure";
                    ErrorLog.Write("PersonnalID:" + PersonnalID.ToString() + "DownloadDPUByPersonnel,exception：" + ex.Message);
                }
            }
            else
            {
                strState = "-1";
                strMessage = "message：no data of security";
                ErrorLog.Write("PersonnalID:" + PersonnalID.ToString() + "没有权限数据");
            }
            return result;
        }


        #endregion

        /// <summary>
        /// Splits the DoorATG blob of the view's first row into a 5040-byte "Time" area and the
        /// following 2520-byte "Name" area, the layout ReleaseBytes decodes. A DoorATG whose text
        /// is empty, as for DBNull, returns an empty dictionary.
        /// </summary>
        private static Dictionary<string, byte[]> DecreaseBytes(DataView dtView)//得到权限数据
        {
            Dictionary<string, byte[]> retList = new Dictionary<string, byte[]>();
            if (dtView[0]["DoorATG"].ToString() == "") return retList;

            StringBuilder stb = new StringBuilder("");
            byte[] mm = null;
            if (dtView[0]["DoorATG"].ToString() == "" || dtView[0]["DoorATG"] != null)
            {
                // The cast needs a byte[] of at least 7560 bytes; a shorter array makes the copies
                // below throw IndexOutOfRangeException.
                mm = (byte[])dtView[0]["DoorATG"];
            }
            else
            {
                mm = new byte[7560];
                for (int i1 = 0; i1 < mm.Length; i1++)
                {
                    mm[i1] = 0;
                }
            }
            byte[] timeGroun = new byte[5040];
            for (int i = 0; i < timeGroun.Length; i++)
            {
                timeGroun[i] = mm[i];
            }
            retList.Add("Time", timeGroun);
            StringBuilder nameviews = new StringBuilder("");
            byte[] NameGroup = new byte[2520];
            for (int i = 0; i < NameGroup.Length; i++)
            {
                NameGroup[i] = mm[i + 5040];
            }
            retList.Add("Name", NameGroup);
            return retList;
        }

        /// <summary>
        /// Decodes a raw access blob: the first 5040 bytes hold 840 six-byte time entries, the
        /// rest, up to 2520 bytes, holds 120 name entries of 21 bytes. Each time entry becomes
        /// "HH:mm-HH:mm-" followed by a 16-character bit string.
        /// </summary>
        private static Dictionary<string, string[]> ReleaseBytes(byte[] mm)
        {
            Dictionary<string, string[]> retList = new Dictionary<string, string[]>();

            StringBuilder stb = new StringBuilder("");

            byte[] timeGroun = new byte[5040];
            string[] timeList = new string[840];
            for (int i = 0; i < 5040; i++)
            {
                timeGroun[i] = mm[i];
            }
            byte[] _singletimeGroun = new byte[6];
            object entrycon = null;
            int timeI = 0;
            for (int j = 0; j < timeGroun.Length; j++)
            {
                _singletimeGroun[j % 6] = timeGroun[j];
                // Fires on every sixth byte (j = 5, 11, ...), when _singletimeGroun holds one
                // whole entry.
                if (j != 0 &&
                    j % 6 == 5)
                {
                    entrycon = Socket.BytesToStruct(_singletimeGroun, typeof(Socket.TParklock));
                    int StartTime = ((Socket.TParklock)entrycon).StartTime;
                    int EndTime = ((Socket.TParklock)entrycon).EndTime;
                    byte[] Remark = ((Socket.TParklock)entrycon).Remark;
                    string shexTime = Convert.ToString(StartTime, 16).PadLeft(4, '0').ToUpper();
                    // The two bytes of each time are swapped by rotating the four hex digits: raw
                    // 0x3C00 gives "3C00", then "003C", which is 60 minutes and prints 01:00.
                    shexTime = shexTime.Substring(2) + shexTime.Substring(0, 2);
                    StartTime = Convert.ToInt32(shexTime, 16);
                    int hours = 0;
                    int mins = 0;
                    // The value counts minutes since midnight; zero prints 00:00.
                    if (StartTime > 0)
                    {
                        hours = StartTime / 60;
                        mins = StartTime % 60;
                    }
                    stb.Append(Convert.ToString(hours).PadLeft(2, '0')
                        + ":" + Convert.ToString(mins).PadLeft(2, '0') + "-");
                    string ehexTime = Convert.ToString(EndTime, 16).PadLeft(4, '0').ToUpper();
                    ehexTime = ehexTime.Substring(2) + ehexTime.Substring(0, 2);
                    EndTime = Convert.ToInt32(ehexTime, 16);
                    int hourss = 0;
                    int minss = 0;
                    if (EndTime > 0)
                    {
                        hourss = EndTime / 60;
                        minss = EndTime % 60;
                    }
                    stb.Append(Convert.ToString(hourss).PadLeft(2, '0')
                        + ":" + Convert.ToString(minss).PadLeft(2, '0') + "-");
                    string sValidity = string.Empty;
                    for (int i = 0; i < Remark.Length; i++)
                    {
                        // Each Remark byte is written in binary without leading zeros and the
                        // joined string is left-padded to 16: bytes 1 and 3 give "111", padded to
                        // "0000000000000111".
                        sValidity = sValidity + Convert.ToString(int.Parse(Remark[i].ToString()), 2);
                    }
                    stb.Append(sValidity.PadLeft(16, '0'));

                    timeList[timeI] = stb.ToString();
                    timeI++;
                    stb = new StringBuilder("");
                }
                else
                {
                }
            }
            retList.Add("Time", timeList);
            StringBuilder nameviews = new StringBuilder("");
            string[] nameList = new string[120];
            byte[] NameGroup = new byte[2520];

            // Copies everything after offset 5040; a blob longer than 7560 bytes overruns
            // NameGroup and throws, while a shorter one leaves the last names zero-filled, which
            // decode to empty strings.
            for (int i = 0; i < mm.Length - 5040; i++)
            {
                NameGroup[i] = mm[i + 5040];
            }
            byte[] _singleNameGroup = new byte[21];
            object obj = null;
            int nameI = 0;
            for (int j = 0; j < NameGroup.Length; j++)
            {
                _singleNameGroup[j % 21] = NameGroup[j];
                if (j != 0 && j % 21 == 20)
                {
                    // Each 21-byte entry skips its first byte and decodes the other 20 with the
                    // system default code page, then has its NUL padding removed.
                    obj = System.Text.Encoding.Default.GetString(_singleNameGroup, 1, 20);
                    nameviews.Append(obj.ToString().Replace("\0", ""));
                    nameList[nameI] = nameviews.ToString();
                    nameI++;
                    nameviews = new StringBuilder("");
                }
                else
                {
                }
            }
            retList.Add("Name", nameList);
            return retList;
        }
    }
}
