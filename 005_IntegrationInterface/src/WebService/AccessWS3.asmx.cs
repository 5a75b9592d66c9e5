/*
 * Serves access-control data as ASMX web methods that return XML strings, and adds helpers for
 * byte handling and for pushing controller configuration over TCP. Every web method follows the
 * same path: log the input, set the business-layer connection string from the ConnectString app
 * setting, check ValidateSuppportWebService, check ValidateMD5, query ServiceFactory.CommQueryBLL,
 * then append one element per row to a body string. The reply wraps an ErrCode and ErrMsg head and
 * that body in an Integration root, under a child element named after the method, and is logged
 * before it is returned. ErrCode is 0 on success, -1 when the body is empty, -2 when validation
 * fails and -99 when the web service is not enabled. DownloadDPUByPersonnel instead logs in to the
 * access system over a TcpClient and writes one packed command for each of a person's
 * security-group detail rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Configuration;

using Integration.Business;
using Integration.Business.Facade;
using Integration.Interface.Business;
using Integration.BLLFactory;

using MADTL.UI;
using System.IO.Ports;

namespace Integration.Interface.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public partial class AccessWS3 : System.Web.Services.WebService
    {

        #region 通用

        /// <summary>
        /// 字符转换为字节（实用）
        /// </summary>
        /// <param name="c">字符</param>
        /// <returns></returns>
        public static byte charToByte(char c)
        {
            // IndexOf returns the character's position in the uppercase hex alphabet, so 'A' gives
            // 10 and '7' gives 7. A character that is not found, including lowercase 'a', yields
            // -1, which the byte cast turns into 255.
            return (byte)"0123456789ABCDEF".IndexOf(c);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="dtView"></param>
        /// <returns></returns>
        private static Dictionary<string, byte[]> DecreaseBytes(DataView dtView)
        {
            // Splits the DoorATG byte column of the view's first row into two fixed blocks: bytes
            // 0 to 5039 under the key "Time" and bytes 5040 to 7559 under the key "Name". The view
            // must hold at least one row, and the stored array must be at least 7560 bytes long,
            // or the copies throw.
            Dictionary<string, byte[]> hasPara = new Dictionary<string, byte[]>();

            //如果为空，返回，
            if (dtView[0]["DoorATG"].ToString() == "")
            {
                // A DBNull or empty value converts to an empty string, so a row with no stored
                // data gets an empty dictionary rather than zero-filled blocks.
                return hasPara;
            }
            else
            {
                StringBuilder strTime = new StringBuilder("");
                byte[] dataBuffer = null;

                //获取数据
                if (dtView[0]["DoorATG"].ToString() != "" && dtView[0]["DoorATG"] != null)
                {
                    // For a byte array, ToString returns the type name, which is never empty, so
                    // any stored array passes the check and reaches this cast.
                    dataBuffer = (byte[])dtView[0]["DoorATG"];
                }
                else
                {
                    // A zero-filled buffer of 7560 bytes matches the combined size of the two
                    // blocks copied below.
                    dataBuffer = new byte[7560];
                    for (int i = 0; i < dataBuffer.Length; i++)
                    {
                        dataBuffer[i] = 0;
                    }
                }

                //STime
                byte[] STimeBytes = new byte[5040];
                // Copies the leading 5040 bytes into the Time block. 5040 is twice the 2520-byte
                // Name block, and the two blocks together fill 7560 bytes.
                for (int i = 0; i < 5040; i++)
                {
                    STimeBytes[i] = dataBuffer[i];
                }
                hasPara.Add("Time", STimeBytes);

                //Name
                StringBuilder strName = new StringBuilder("");
                byte[] NameBytes = new byte[2520];
                for (int i = 0; i < 2520; i++)
                {
                    // The 5040 offset skips past the Time block, so Name index 0 reads buffer byte
                    // 5040 and index 2519 reads byte 7559.
                    NameBytes[i] = dataBuffer[i + 5040];
                }
                hasPara.Add("Name", NameBytes);
                return hasPara;
            }
        }

        /// <summary>
        /// Produces each output byte by XORing the source byte with the low eight bits of a
        /// shifting key that advances once per byte. distbuf is filled in place and also returned,
        /// and both arrays need at least len elements.
        /// </summary>
        protected byte[] DecryptBuffer(byte[] srcbuf, byte[] distbuf, uint len, uint init_key)
        {
            // The init_key argument is overwritten here, so every call starts from the same fixed
            // seed and identical input always decrypts the same way.
            init_key = 0x5A69;
            uint key = init_key;

            for (UInt16 i = 0; i < len; i++)
            {
                byte t = 0;
                UInt16 tt = 0;
                byte bit = 0;
                // The four passes test key bits 1, 2, 4 and 15 (masks 2, 4, 16 and 32768) and flip
                // bit once for each set bit, so bit ends as the parity of those four bits.
                for (t = 0; t < 4; t++)
                {
                    switch (t)
                    {
                        case 0:
                            tt = 2;
                            break;
                        case 1:
                            tt = 4;
                            break;
                        case 2:
                            tt = 16;
                            break;
                        case 3:
                            tt = 32768;
                            break;
                    }

                    if (Convert.ToBoolean(key & tt))
                    {
                        bit ^= 1;
                    }
                }

                // Shifting left and placing the parity in bit 0 advances the key. With the seed
                // 0x5A69 none of the four tapped bits is set, so the parity is 0 and the first key
                // is 0xB4D2, whose low byte 0xD2 is XORed with srcbuf[0]. Bits above 15 are kept
                // but are never tapped.
                key = key << 1 | bit;//小于或等于255   
                // The string round-trip leaves the value unchanged.
                key = uint.Parse(key.ToString());
                // Masking with 0xff keeps the XOR within 0 to 255, so byte.Parse cannot overflow
                // here.
                distbuf[i] = byte.Parse((srcbuf[i] ^ (key & 0xff)).ToString());
            }

            return distbuf;
        }

        /// <summary>
        /// 延迟时间(毫秒)
        /// </summary>
        /// <param name="milliSecond">毫秒</param>
        public void Delay(int milliSecond)
        {
            // Busy-waits for the given number of milliseconds, measured from
            // Environment.TickCount, and calls Application.DoEvents on every pass so queued
            // Windows Forms messages are still processed. The calling thread stays fully occupied
            // for the whole wait.
            int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount - start) < milliSecond)//毫秒
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns true only when the login succeeds and every detail row has been written to the
        /// stream. An empty permission table, a rejected login or any exception returns false; only
        /// the empty-table and exception cases are written to ErrorLog.
        /// </summary>
        public bool DownloadDPUByPersonnel(string AppKey, int PersonnelID)
        {
            bool IsDown = false;
            ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
            string xmlTemp = string.Empty;

            //按照人员ID查询所有权限
            DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetailFP(PersonnelID);
            // Rows come from the person's security-group details, and each row must carry the
            // LineID and DPUID columns used to build a command.
            if (dt != null && dt.Rows.Count > 0)
            {
                try
                {
                    // The client is passed to Socket.GetTcpClient before use, and GetStream is
                    // called only after the login succeeds, so all commands go over that one
                    // stream.
                    TcpClient client = new TcpClient();
                    Socket.GetTcpClient(client);

                    //没连接，先判断是否密碼正確
                    String strPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    // The stored login password for AppKey is looked up and sent with the key. If
                    // the login is rejected, nothing is written and the method returns false.
                    if (Socket.LoginSphinx(client, AppKey, strPwd))
                    {
                        NetworkStream NwStream = client.GetStream();
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            //控制器名称
                            DataTable dtOpt = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dt.Rows[i]["LineID"].ToString()));
                            string strCtrlName = string.Empty;
                            // The controller name is the LocalName of the first row returned for
                            // the LineID, or an empty string when the line lookup returns no rows.
                            if (dtOpt != null && dtOpt.Rows.Count > 0)
                            {
                                strCtrlName = dtOpt.Rows[0]["LocalName"].ToString();
                            }
                            // Socket.Combination receives the fields in this order: two fixed
                            // ulong constants, the line ID, the DPU ID, the person ID, five zero
                            // fields, this host's name, the controller name and an empty trailing
                            // string.
                            object[] objGroup = { 134217728UL, 549755813888UL,
                                dt.Rows[i]["LineID"].ToString(),dt.Rows[i]["DPUID"].ToString(),PersonnelID,0,0,0,0,0, Dns.GetHostName(), strCtrlName,""};
                            // The packed bytes are written in full, with one write per detail row.
                            Byte[] buffByte = Socket.StructToBytes(Socket.Combination(objGroup));
                            NwStream.Write(buffByte, 0, buffByte.Length);
                            xmlTemp = "success";

                            // An operator-log entry is written for every row sent, so a person
                            // with three detail rows produces three identical entries.
                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                        }
                        // The stream is closed only after all rows are written, and IsDown becomes
                        // true only when execution reaches this point.
                        NwStream.Close();
                        NwStream.Dispose();
                        IsDown = true;
                        client.Close();
                    }
                    else
                    {
                        xmlTemp = "message：link access system failure";
                    }
                }
                catch (Exception ex)
                {
                    // A failure in connecting, logging in, a lookup or a write lands here. IsDown
                    // stays false and the message is logged together with the person ID.
                    xmlTemp = "message：link access system failure";
                    ErrorLog.Write("PersonnelID:" + PersonnelID.ToString() + "DownloadDPUByPersonnel,exception：" + ex.Message);
                }
            }
            else
            {
                xmlTemp = "message：no data of security";
                ErrorLog.Write("PersonnelID:" + PersonnelID.ToString() +"没有权限数据");
            }
            return IsDown;
        }

        /// <summary>
        /// 获取权限组信息
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="SecurityGroupID">权限组ID(ID为-1查取全部)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、SecurityGroupID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroups(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Returns security groups with their line, DPU and door items as XML. The super user
            // is recognised by comparing UserType with BusinessConfigObject.SuperUserName,
            // ignoring case, and sees every group. Other operators see only the groups found in
            // their own security rights.
            ErrorLog.Write("GetAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID：" + SecurityGroupID.ToString() + ",ValidCode：" + ValidCode);

            // The connection string is set from configuration on every call, before any query. If
            // the ConnectString setting is missing, the Trim call throws here.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // returnResult starts at 0 and acts as a gate: groups are built into xmlTemp only
            // while it stays 0.
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {
                    DataTable dt = null;
                    // The rights check applies only to a non-empty AppKey that is not the super
                    // user. With an empty AppKey, dt stays null, neither build branch runs and the
                    // reply ends as -1, no data.
                    if (AppKey.Trim().Length > 0 && UserType.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        dt = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);

                        //验证是否有权限判断
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] drs = null;
                            // -1 selects every rights row, and any other value filters to that
                            // group ID, so 5 keeps only the rows with SecurityGroupID 5.
                            if (SecurityGroupID == -1)
                            {
                                // Select with no filter returns every row, so the Length test
                                // below fails only when the operator holds no rights at all.
                                drs = dt.Select();
                            }
                            else
                            {
                                drs = dt.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            }
                            if (drs.Length == 0)
                            {
                                // Setting -3 here keeps the build block below from running for
                                // this operator.
                                returnResult = "-3";
                                message = "message：don't have permission to operate security groups";
                            }
                        }
                        else
                        {
                            returnResult = "-3";
                            message = "message：don't have permission to operate security groups";
                        }
                    }

                    if (returnResult == "0")
                    {
                        // This branch does not use dt, because the super user skips the rights
                        // lookup entirely.
                        if (UserType.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            //是否处理的超级管理员,或是要获取所有权限组信息的权限组，直接获取权限组数据
                            QueryModel aqm = new QueryModel("Access_SecurityGroup");
                            // Only positive IDs filter the group table, so -1 and 0 both return
                            // every group, while the detail query always receives the raw ID.
                            if (SecurityGroupID > 0)
                            {
                                aqm.Add("SecurityGroupID", SecurityGroupID);
                            }
                            //获取权限组
                            DataTable dtGroups = ServiceFactory.CommQueryBLL.GetData(aqm);

                            //获取权限组详细信息
                            DataTable dtGroupDetail = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);

                            // With no group rows, nothing is added and the empty body later
                            // becomes -1.
                            if (dtGroups != null && dtGroups.Rows.Count > 0)
                            {
                                // Each group picks its detail rows out of this one copied table by
                                // SecurityGroupID, so a group with no detail rows still emits an
                                // empty Group element.
                                DataTable dtss = dtGroupDetail.Copy();
                                for (int i = 0; i < dtGroups.Rows.Count; i++)
                                {
                                    int SecurityGroupId = int.Parse(dtGroups.Rows[i]["SecurityGroupID"].ToString());
                                    DataRow[] drSecurityGroup = dtss.Select("SecurityGroupID=" + dtGroups.Rows[i]["SecurityGroupID"].ToString());
                                    // The group name goes into a single-quoted attribute exactly
                                    // as stored, while the item names below pass through
                                    // StringUnit.GetXmlValue.
                                    xmlTemp += "<Group SecurityGroupID='" + dtGroups.Rows[i]["SecurityGroupID"].ToString() + "' SecurityGroupName='" + dtGroups.Rows[i]["SecurityGroupName"].ToString() + "'>";
                                    for (int j = 0; j < drSecurityGroup.Length; j++)
                                    {
                                        xmlTemp += "<Item>";
                                        xmlTemp += "<LineID>" + drSecurityGroup[j]["LineID"].ToString() + "</LineID>";
                                        xmlTemp += "<LineName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["LineName"].ToString()) + "</LineName>";
                                        xmlTemp += "<DpuID>" + drSecurityGroup[j]["DpuID"].ToString() + "</DpuID>";
                                        xmlTemp += "<DpuName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["DpuName"].ToString()) + "</DpuName>";
                                        xmlTemp += "<DotID>" + drSecurityGroup[j]["DotID"].ToString() + "</DotID>";
                                        xmlTemp += "<DotName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["DotName"].ToString()) + "</DotName>";
                                        xmlTemp += "<DoorATG>" + drSecurityGroup[j]["DoorATG"].ToString() + "</DoorATG>";
                                        xmlTemp += "<SuperPWD>" + drSecurityGroup[j]["SuperPWD"].ToString() + "</SuperPWD>";
                                        xmlTemp += "<ShowID>" + drSecurityGroup[j]["ShowID"].ToString() + "</ShowID>";
                                        xmlTemp += "<SuperFloorID>" + drSecurityGroup[j]["SuperFloorID"].ToString() + "</SuperFloorID>";
                                        // DirectFloorID and FloorID are read inside empty catches.
                                        // When the detail table lacks the column, the DataRow
                                        // indexer throws and that element is left out of the item,
                                        // so callers must treat both elements as optional.
                                        try
                                        {
                                            xmlTemp += "<DirectFloorID>" + drSecurityGroup[j]["DirectFloorID"].ToString() + "</DirectFloorID>";
                                        }
                                        catch { }
                                        try
                                        {
                                            // The FloorID column is emitted under the VisitFloorID
                                            // tag.
                                            xmlTemp += "<VisitFloorID>" + drSecurityGroup[j]["FloorID"].ToString() + "</VisitFloorID>";
                                        }
                                        catch { }
                                        xmlTemp += "</Item>";
                                    }
                                    xmlTemp += "</Group>";
                                }
                            }
                        }
                        else if (dt != null && dt.Rows.Count > 0)
                        {
                            //根据ID查询权限组信息
                            DataRow[] drsGroups = null;
                            // For non-super operators the groups come from their own rights rows,
                            // filtered the same way as in the check above, so only the groups they
                            // hold appear.
                            if (SecurityGroupID == -1)
                            {
                                drsGroups = dt.Select();
                            }
                            else
                            {
                                drsGroups = dt.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            }

                            //获取所有权限组详细信息
                            DataTable dtDetail = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);

                            // Each group gets a fresh copy of the detail table and selects its own
                            // rows from it.
                            for (int i = 0; i < drsGroups.Length; i++)
                            {
                                DataTable dtss = dtDetail.Copy();
                                if (drsGroups.Length > 0)
                                {
                                    int SecurityGroupId = int.Parse(drsGroups[i]["SecurityGroupID"].ToString());
                                    DataRow[] drSecurityGroup = dtss.Select("SecurityGroupID=" + drsGroups[i]["SecurityGroupID"].ToString());
                                    xmlTemp += "<Group SecurityGroupID='" + drsGroups[i]["SecurityGroupID"].ToString() + "' SecurityGroupName='" + drsGroups[i]["SecurityGroupName"].ToString() + "'>";
                                    for (int j = 0; j < drSecurityGroup.Length; j++)
                                    {
                                        xmlTemp += "<Item>";
                                        xmlTemp += "<LineID>" + drSecurityGroup[j]["LineID"].ToString() + "</LineID>";
                                        xmlTemp += "<LineName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["LineName"].ToString()) + "</LineName>";
                                        xmlTemp += "<DpuID>" + drSecurityGroup[j]["DpuID"].ToString() + "</DpuID>";
                                        xmlTemp += "<DpuName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["DpuName"].ToString()) + "</DpuName>";
                                        xmlTemp += "<DotID>" + drSecurityGroup[j]["DotID"].ToString() + "</DotID>";
                                        xmlTemp += "<DotName>" + StringUnit.GetXmlValue(drSecurityGroup[j]["DotName"].ToString()) + "</DotName>";
                                        xmlTemp += "<DoorATG>" + drSecurityGroup[j]["DoorATG"].ToString() + "</DoorATG>";
                                        xmlTemp += "<SuperPWD>" + drSecurityGroup[j]["SuperPWD"].ToString() + "</SuperPWD>";
                                        xmlTemp += "<ShowID>" + drSecurityGroup[j]["ShowID"].ToString() + "</ShowID>";
                                        // In this branch SuperFloorID is optional as well, so each
                                        // of the three floor elements is skipped when its column
                                        // is absent.
                                        try
                                        {
                                            xmlTemp += "<SuperFloorID>" + drSecurityGroup[j]["SuperFloorID"].ToString() + "</SuperFloorID>";
                                        }
                                        catch { }
                                        try
                                        {
                                            xmlTemp += "<DirectFloorID>" + drSecurityGroup[j]["DirectFloorID"].ToString() + "</DirectFloorID>";
                                        }
                                        catch { }
                                        try
                                        {
                                            xmlTemp += "<VisitFloorID>" + drSecurityGroup[j]["FloorID"].ToString() + "</VisitFloorID>";
                                        }
                                        catch { }
                                        xmlTemp += "</Item>";
                                    }
                                    xmlTemp += "</Group>";
                                }
                            }
                        }
                    }
                    //拼接结果
                    if (xmlTemp.Trim().Length > 0)
                    {
                        // The final code depends only on whether the body is empty: a non-empty
                        // body gives 0 and success, and an empty body gives -1 and no data.
                        returnResult = "0";
                        message = "success";
                    }
                    else
                    {
                        returnResult = "-1";
                        message = "message：no data";
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            // The head carries the code and message, and the body carries the concatenated Group
            // elements. An empty body still produces the full envelope.
            string returnValue = "<Integration><GetAccessSecurityGroups><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAccessSecurityGroups></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAccessSecurityGroups,output:" + returnValue);
            return returnValue;
        }

        /// <summary>
        /// 获取权限组名称
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="SecurityGroupID">权限组ID(ID为-1查取全部)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、SecurityGroupID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroupsNames(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Lists security group IDs and names only, as empty Group elements. No per-operator
            // rights filter is applied: any caller that passes ValidateMD5 sees all groups, and
            // UserType is not used.
            ErrorLog.Write("GetAccessSecurityGroupsNames,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID：" + SecurityGroupID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {
                    //直接获取权限组数据
                    QueryModel aqm = new QueryModel("Access_SecurityGroup");
                    // Here any value other than -1, including 0, filters by ID, so 0 matches only
                    // a group whose ID is 0.
                    if (SecurityGroupID != -1)
                    {
                        aqm.Add("SecurityGroupID", SecurityGroupID);
                    }
                    //获取权限组
                    DataTable dtGroups = ServiceFactory.CommQueryBLL.GetData(aqm);
                    //拼接权限数据
                    if (dtGroups != null && dtGroups.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtGroups.Rows.Count; i++)
                        {
                            int SecurityGroupId = int.Parse(dtGroups.Rows[i]["SecurityGroupID"].ToString());
                            // Each group becomes an element pair such as <Group
                            // SecurityGroupID='3' SecurityGroupName='Lobby'></Group>, with no Item
                            // children.
                            xmlTemp += "<Group SecurityGroupID='" + dtGroups.Rows[i]["SecurityGroupID"].ToString() + "' SecurityGroupName='" + dtGroups.Rows[i]["SecurityGroupName"].ToString() + "'></Group>";
                        }
                    }

                    //拼接结果
                    if (xmlTemp.Trim().Length > 0)
                    {
                        // A body with at least one group reports 0, and no matching group reports
                        // -1.
                        returnResult = "0";
                        message = "success";
                    }
                    else
                    {
                        returnResult = "-1";
                        message = "message：no data";
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            string returnValue = "<Integration><GetAccessSecurityGroupsNames><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAccessSecurityGroupsNames></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAccessSecurityGroups,output:" + returnValue);
            return returnValue;
        }

        /// <summary>
        /// 获取区域,部门人数信息
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="AreaID">区域ID(ID为-1查询所有)</param>
        /// <param name="DeptID">部门ID(ID为-1查询所有)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、AreaID、DeptID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaDepartmentPersonNum(string AppKey, string TimeStamp, int AreaID, int DeptID, string ValidCode)
        {
            // Reports head counts for each area and department pair as Item elements. AreaID and
            // DeptID are passed unchanged to the BLL query.
            ErrorLog.Write("GetAreaDepartmentPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + "，DeptID：" + DeptID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {
                    //查询
                    DataTable dt = ServiceFactory.CommQueryBLL.GetAreaDeptIDPersonCount(AreaID, DeptID);

                    // A null or empty table skips the loop and reports -1 directly.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each row is built inside its own try, so a row whose columns cannot
                            // be read is logged with the requested IDs and the loop moves on to
                            // the next row.
                            try
                            {
                                xmlTemp += "<Item>";
                                xmlTemp += "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>";
                                // The English area name is read from the AreaEngName column but
                                // emitted under the AreaENGName tag, while GetAreas emits
                                // AreaEngName.
                                xmlTemp += "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>";
                                xmlTemp += "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>";
                                xmlTemp += "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>";
                                xmlTemp += "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>";
                                xmlTemp += "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>";
                                xmlTemp += "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum>";
                                xmlTemp += "</Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetAreaDepartmentPersonNum,exception:" + ex.Message + "，AreaID " + AreaID.ToString() + ",DeptID " + DeptID.ToString());
                            }
                        }

                        if (xmlTemp.Trim().Length > 0)
                        {
                            returnResult = "0";
                            // The success message here is the capitalised "Success", while the
                            // security-group methods use lowercase "success".
                            message = "Success";
                        }
                        else
                        {
                            returnResult = "-1";
                            message = "message：no data";
                        }
                    }
                    else
                    {
                        returnResult = "-1";
                        message = "message：no data";
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            // The envelope has the same shape as the other methods, with a root child named
            // GetAreaDepartmentPersonNum.
            string returnValue = "<Integration><GetAreaDepartmentPersonNum><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAreaDepartmentPersonNum></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAreaDepartmentPersonNum,output:" + returnValue);
            return returnValue;
        }

        /// <summary>
        /// 获取区域,群组人数信息
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="AreaID">区域ID(ID为-1查询所有)</param>
        /// <param name="GroupID">群组ID(ID为-1查询所有)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、AreaID、GroupID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaGroupPersonNum(string AppKey, string TimeStamp, int AreaID, int GroupID, string ValidCode)
        {
            // Follows the same flow as GetAreaDepartmentPersonNum, but its rows come from
            // GetAreaGroupPersonCount and each item carries GroupID and GroupName in place of the
            // department fields.
            ErrorLog.Write("GetAreaGroupPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + "，GroupID：" + GroupID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {
                    DataTable dt = ServiceFactory.CommQueryBLL.GetAreaGroupPersonCount(AreaID, GroupID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // A failing row is logged with the requested AreaID and GroupID, not
                            // the row's own values, and processing continues with the next row.
                            try
                            {
                                xmlTemp += "<Item>";
                                xmlTemp += "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>";
                                xmlTemp += "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>";
                                xmlTemp += "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>";
                                xmlTemp += "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>";
                                xmlTemp += "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>";
                                xmlTemp += "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>";
                                xmlTemp += "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum>";
                                xmlTemp += "</Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetAreaGroupPersonNum,exception:" + ex.Message + "，AreaID " + AreaID.ToString() + ",GroupID " + GroupID.ToString());
                            }
                        }

                        if (xmlTemp.Trim().Length > 0)
                        {
                            returnResult = "0";
                            message = "Success";
                        }
                        else
                        {
                            returnResult = "-1";
                            // This method's no-data message uses an ASCII colon, while the other
                            // methods use a full-width colon, so callers that compare ErrMsg text
                            // get a different string here.
                            message = "message:no data";
                        }
                    }
                    else
                    {
                        returnResult = "-1";
                        message = "message:no data";
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            // The envelope has the same shape as the other methods, with a root child named
            // GetAreaGroupPersonNum.
            string returnValue = "<Integration><GetAreaGroupPersonNum><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAreaGroupPersonNum></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAreaGroupPersonNum,output:" + returnValue);
            return returnValue;
        }

        /// <summary>
        /// 获取区域人数信息
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="AreaID">区域ID(ID为-1查询所有)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、AreaID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaPersonNum(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Returns person counts per area only. Each Item holds the area ID, the area's three
            // names and PersonCount under the PersonNum tag.
            ErrorLog.Write("GetAreaPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {
                    // AreaID is passed to the BLL unchanged; a null or empty result reports -1.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetAreaPersonCount(AreaID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // A row whose columns cannot be read is logged with the requested
                            // AreaID and skipped, and the remaining rows are still emitted.
                            try
                            {
                                xmlTemp += "<Item>";
                                xmlTemp += "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>";
                                xmlTemp += "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>";
                                xmlTemp += "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>";
                                xmlTemp += "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>";
                                xmlTemp += "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum>";
                                xmlTemp += "</Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("GetAreaPersonNum,exception:" + ex.Message + "，AreaID " + AreaID.ToString());
                            }
                        }

                        if (xmlTemp.Trim().Length > 0)
                        {
                            returnResult = "0";
                            message = "Success";
                        }
                        else
                        {
                            returnResult = "-1";
                            message = "message：no data";
                        }
                    }
                    else
                    {
                        returnResult = "-1";
                        message = "message：no data";
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            // The envelope has the same shape as the other methods, with a root child named
            // GetAreaPersonNum.
            string returnValue = "<Integration><GetAreaPersonNum><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAreaPersonNum></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAreaPersonNum,output:" + returnValue);
            return returnValue;
        }

        /// <summary>
        /// 获取区域信息
        /// </summary>
        /// <param name="AppKey">操作员帐号</param>
        /// <param name="TimeStamp">时间戳 Timestamp+ AppSecret</param>
        /// <param name="AreaID">区域ID(ID为-1查询所有)</param>
        /// <param name="ValidCode">检验码：AppKey、TimeStamp、AreaID连接成字符串后，必须先用UTF-8格式进行编码，再使用MD5算法对编码后的字符串进行加密得到检验码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreas(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Lists areas with their ID, English name and simplified Chinese name. There is no
            // per-row try, so an exception while reading a row propagates to the caller and no
            // envelope is returned.
            ErrorLog.Write("GetAreas,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",AreaID：" + AreaID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnResult = "0";
            string message = string.Empty;
            string UserType = string.Empty;
            string xmlTemp = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                //验证
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserType))
                {

                    if (returnResult == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.GetAreas(AreaID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                xmlTemp += "<Item>";
                                xmlTemp += "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>";
                                // Here the tag is AreaEngName, matching the column, while the
                                // head-count methods emit AreaENGName.
                                xmlTemp += "<AreaEngName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaEngName>";
                                xmlTemp += "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>";
                                xmlTemp += "</Item>";
                            }
                            // This check uses the untrimmed length. With at least one row the body
                            // always contains Item tags, so it reports 0.
                            if (xmlTemp.Length > 0)
                            {
                                returnResult = "0";
                                message = "success";
                            }
                            else
                            {
                                returnResult = "-1";
                                message = "message：no data";
                            }
                        }
                        else
                        {
                            returnResult = "-1";
                            message = "message：no data";
                        }
                    }
                }
                else
                {
                    returnResult = "-2";
                    message = "message：invalid validcode";
                }
            }
            else
            {
                returnResult = "-99";
                message = "message：don't have permission to use the web service";
            }

            // The envelope has the same shape as the other methods, with a root child named
            // GetAreas.
            string returnValue = "<Integration><GetAreas><Head><ErrCode>" + returnResult + "</ErrCode><ErrMsg>" + message + "</ErrMsg></Head><Body>" + xmlTemp + "</Body></GetAreas></Integration>";//返回命令执行结果
            ErrorLog.Write("GetAreas,output:" + returnValue);
            return returnValue;
        }

        #endregion
    }
}
