/*
 * Exposes access-control operations as ASMX web methods, each returning a JSON envelope with
 * OutputFlag (Function, ErrCode, ErrMsg) and an OutputData that stays "[]". Every method follows
 * the same sequence. It logs its inputs, sets the BLL connection string from AppSettings, rejects
 * the call with "-99" when DataCatch.ValidateSuppportWebService is false, and with "-2" when
 * ValidateMD5 fails. Most methods then check the operator's rights for the target dot, call a
 * ServiceFactory.CommQueryBLL method whose first-row status is mapped to an ErrCode, and on
 * success call an AutoDownLoad helper that pushes parameters to controllers.
 * DownloadFaceDPUBySecurityGroup instead writes packets directly to the access system over a
 * TcpClient after logging in. It has no [WebMethod] attribute, so ASMX does not publish it as an
 * operation.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using Integration.Interface.Business;
using LitJson;
using System.Configuration;
using MADAL.Data;
using MADAL.DBAccess;
using VideoMonitorBLL;
using Integration.Business.Sphinx.Device;
using Integration.Business.Sphinx.Models;
using Integration.Business.Sphinx.Enum;
using Integration.Interface.Models;
using Integration.Business.Facade;
using Integration.Business.Sphinx.OutputModels;
using Integration.Business.Sphinx.Common;
using System.IO.Ports;
using System.Web.Services.Protocols;

namespace Integration.Interface.WebService
{
     public partial class AccessWS2 : System.Web.Services.WebService
    {
        #region 人脸设备
        /// <summary>
        /// 人员授权根据安全组
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType">1：新增2：修改3：删除</param>
        /// <param name="SecurityGroupID">安全组ID</param>
        /// <param name="LineID"></param>
        /// <param name="DeviceID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>          
        public string DownloadFaceDPUBySecurityGroup(string AppKey,
                                string  TimeStamp,
                                int OperateType,
                                int SecurityGroupID,
                                int LineID,
                                int DeviceID,
                                string FaceDeviceType,
                                string ValidCode)
        {
          
            // OperateType 1 and 2 send one packet per controller row of the security group.
            // OperateType 3 sends one packet per person in the group. Any other OperateType skips
            // both branches and returns ErrCode "0" with an empty ErrMsg. The OperateType 3 branch
            // never assigns result, so once validation passes its outcome is not reflected in
            // ErrCode; failures there only appear in the error log.
            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SecurityGroupID：" + SecurityGroupID.ToString() + "，ValidCode：" + ValidCode);
            // Each request sets the connection string before any BLL call. Every CommQueryBLL call
            // below depends on it. If the ConnectString key is absent, Trim on null throws before
            // anything else runs.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // result and Info feed the ErrCode and ErrMsg of the returned envelope. strData is
            // never changed, so OutputData is always an empty JSON array.
            string result = "0", Info = string.Empty;
            string strValidate = string.Empty;
            string strData = "[]";


            // A single TcpClient instance is created up front and handed to Socket.GetTcpClient in
            // whichever branch runs. That branch then takes its stream, so both branches share
            // this instance.
            TcpClient w = new TcpClient();
            if (DataCatch.ValidateSuppportWebService())
            {              
                // strValidate is filled by ValidateMD5 but this method does not use it. The other
                // methods compare it with the super user name.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {
                    // Add and modify take the same path: both resend the configuration for every
                    // controller row the security group returns.
                    if (OperateType == 1 || OperateType == 2)
                    {
                        // Each returned row must expose LineID, DPUID and FaceDeviceType columns.
                        // The loop below reads all three by name.
                        DataTable sqdt = ServiceFactory.CommQueryBLL.GetFaceSecurityGroupsForDownLoad(SecurityGroupID);
                        if (sqdt != null && sqdt.Rows.Count > 0)
                        {
                            try
                            {
                                // The connection, stream, password lookup and login happen once,
                                // before the loop. Every row's packet is then written on the same
                                // stream and the same logged-in session.
                                Socket.GetTcpClient(w);
                                NetworkStream ns = w.GetStream();
                                string loginpassword = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                // When login fails, no packets are written and the method reports
                                // "-3".
                                if (Socket.LoginSphinx(w, AppKey, loginpassword))
                                {                
                                    // Each row has its own try block, so one bad row does not stop
                                    // the rest. A later successful row resets result to "0". For
                                    // example, if row 1 throws and row 2 succeeds, the caller gets
                                    // "0" and "success". If only the last row fails, the caller
                                    // gets "-4".
                                    for (int i = 0; i < sqdt.Rows.Count; i++)
                                    {
                                        try
                                        {
                                            // LineID is parsed from text. A non-numeric value
                                            // throws, which is caught by the per-row catch and
                                            // turns into "-4" for that row.
                                            DataTable dt = ServiceFactory.CommQueryBLL.GetFaceDevices(int.Parse(sqdt.Rows[i]["LineID"].ToString()), sqdt.Rows[i]["FaceDeviceType"].ToString());
                                            string localName = string.Empty;
                                            // Only the first matching device row is used for
                                            // LocalName. With no device rows, an empty name goes
                                            // into the packet.
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                localName = dt.Rows[0]["LocalName"].ToString();
                                            }
                                            // The packet's fields, in order: two fixed leading
                                            // values, the row's LineID and DPUID as strings, six
                                            // zero fields, this machine's host name, the device's
                                            // local name, and an empty string. Socket.Combination
                                            // and Socket.StructToBytes turn this array into the
                                            // bytes sent.
                                            object[] packetInfo = { 137438953472ul, 1048576ul, sqdt.Rows[i]["LineID"].ToString(), sqdt.Rows[i]["DPUID"].ToString(), 0, 0, 0, 0, 0, 0, Dns.GetHostName(), localName, "" };
                                            Byte[] b = Socket.StructToBytes(Socket.Combination(packetInfo));
                                            // Each packet is written as soon as it is built, so
                                            // rows processed before a failure have already been
                                            // sent.
                                            ns.Write(b, 0, b.Length);

                                            result = "0";
                                            Info = "success";
                                            // One operator log entry is written per successfully
                                            // sent row. It records the LineID and DPUID and
                                            // attributes the action to AppKey.
                                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download face controllers configuration.lineid" + sqdt.Rows[i]["LineID"].ToString() + ",dpuid:" + sqdt.Rows[i]["DPUID"].ToString(), 0, 0, 0, Dns.GetHostName());


                                        }
                                        catch (Exception ex)
                                        {
                                            result = "-4";
                                            Info = "message：link access system failure";
                                            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,exception：" + ex.Message);
                                            // The continue keeps processing the remaining rows
                                            // after logging this row's failure.
                                            continue;
                                        }
                                    }
                                    // The stream is closed only after the loop, once every row has
                                    // been attempted.
                                    ns.Close();
                                    ns.Dispose();
                                }
                                else
                                {
                                    result = "-3";
                                    Info = "message：login access system failure";
                                }
                                w.Close();
                            }
                            catch (Exception ex1)
                            {
                                // This outer catch covers failures to connect, get the stream,
                                // look up the password or log in. All of them report "-4".
                                result = "-4";
                                Info = "message：link access system failure";
                                ErrorLog.Write("DownloadFaceDPUBySecurityGroup,exception2：" + ex1.Message);
                            }
                        }
                        else
                        {
                            // A null or empty group result means nothing is sent and the caller
                            // gets "-1".
                            result = "-1";
                            Info = "message：no data of security";
                        }
                    }
                    // This is a separate if rather than an else-if. It runs only for OperateType
                    // 3, because the first branch requires 1 or 2.
                    if (OperateType == 3)
                    {
                        try
                        {
                            Socket.GetTcpClient(w);
                            NetworkStream ns = w.GetStream();  
                            // The persons are looked up by the same SecurityGroupID. A null table
                            // makes the loop's Rows access throw, which the outer catch only logs.
                            DataTable pqdt = ServiceFactory.CommQueryBLL.GetPersonInfos(SecurityGroupID);
                            string loginpassword = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(w, AppKey, loginpassword))
                            {
                                for (int i = 0; i < pqdt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // The device lookup uses the method's LineID and
                                        // FaceDeviceType parameters, not values from the person
                                        // row. The same lookup repeats for every person.
                                        DataTable dt = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, FaceDeviceType);
                                        string strCardNO = pqdt.Rows[i]["CardNo"].ToString();
                                       

                                        // Logs the card number, personnel id and target line and
                                        // device for each person before the packet is built.
                                        ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + strCardNO + "，PersonnelID：" + pqdt.Rows[i]["PersonnelID"].ToString() + ", LineID:" + LineID.ToString() + ", DeviceID:" + DeviceID.ToString());
                                        ulong cardNO = 0;
                                        // An empty CardNo becomes 0. A non-numeric or negative
                                        // value makes ulong.Parse throw, and that person is
                                        // skipped by the per-person catch.
                                        if (!string.IsNullOrEmpty(strCardNO))
                                        {
                                            cardNO = ulong.Parse(strCardNO);
                                        }

                                        int cardPin = 0;

                                        // An empty CardPINID becomes 0. Otherwise it must parse as
                                        // int or the person is skipped.
                                        if (!string.IsNullOrEmpty(pqdt.Rows[i]["CardPINID"].ToString()))
                                            cardPin = int.Parse(pqdt.Rows[i]["CardPINID"].ToString());

                                        string localName = string.Empty;
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            localName = dt.Rows[0]["LocalName"].ToString();
                                        }

                                        // The 64-bit card number is split into high and low 32-bit
                                        // halves. For example, cardNO 4294967297 gives high part 1
                                        // and low part 1, and cardNO 123 gives high 0 and low 123.
                                        // The second leading value differs from the add/modify
                                        // packet, and LineID and DeviceID are passed here as ints
                                        // rather than strings.
                                        object[] packetInfo = { 137438953472ul, 524288ul, LineID, DeviceID, (cardNO & 0xFFFFFFFF00000000) >> 32, cardNO & 0xFFFFFFFF, cardPin, 0, 0, 0, Dns.GetHostName(), localName, "" };
                                        Byte[] b = Socket.StructToBytes(Socket.Combination(packetInfo));
                                        ns.Write(b, 0, b.Length);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed person is only logged. result is not changed
                                        // and the loop moves on to the next person.
                                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + ex.Message);
                                        continue;
                                    }
                                }
                                ns.Close();
                                ns.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Connection, login or lookup failures in this branch are only logged.
                            // The finally below closes the client either way.
                            ErrorLog.Write("AutoDownLoadDPUParameter,exception2：" + ex.Message);
                        }
                        finally { w.Close(); }
                    }
                }
                else
                {
                    // An invalid ValidCode skips both branches, so no connection is opened.
                    result = "-2";
                    Info = "message：invalid validcode";
                }
            }
            else
            {
                // This is the first check. When the service is not enabled, ValidateMD5 is never
                // called.
                result = "-99";
                Info = "message：don't have permission to use the web service";
            }
            // The envelope is built by string concatenation. ErrMsg is one of the fixed literals
            // set above, so no JSON escaping is applied.
            string datastr = "{\"OutputFlag\":{\"Function\":\"DownloadFaceDPUBySecurityGroup\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + Info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("DownloadFaceDPUBySecurityGroup,output:" + datastr);
            return datastr;
        }

        #endregion


        #region 人员权限与节假日
        /// <summary>
        /// 设置节假日集合
        /// </summary>   
        /// <returns></returns>
        [WebMethod]
        public string SetHolidays(string AppKey,string  TimeStamp,
                                  int Type, string HolidayCode,string HolidayName, string HolidayDate,                            
                                  int HolidayFor,decimal HolidayMultiple,int HolidayType, string Remark, string ValidCode)
        {
            // Passes the holiday fields straight to CommQueryBLL.SetHolidays after validation. The
            // "error" column of the first returned row is mapped to an ErrCode. ErrCode "-2" means
            // either an invalid ValidCode or an existing holiday, so callers need ErrMsg to tell
            // them apart.
            ErrorLog.Write("SetHolidays,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "HolidayCode：" + HolidayCode + "HolidayName：" + HolidayName + "HolidayDate：" + HolidayDate + "HolidayFor：" + HolidayFor.ToString() + "HolidayMultiple：" + HolidayMultiple.ToString() + "HolidayType：" + HolidayType.ToString() +  ",Remark：" + Remark + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strData = "[]";
            string result = "0";
            string info = string.Empty;
            string strValidate = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {                  
                    // result has not been changed since it was set to "0", so the BLL call always
                    // runs once validation succeeds.
                    if (result == "0")
                    {
                        // AppKey is passed along with the holiday fields, so the BLL receives the
                        // caller's key together with the change. Type goes through unchanged and
                        // its meaning is decided by the BLL.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetHolidays(AppKey,Type,HolidayCode,HolidayName, HolidayDate, HolidayFor, HolidayMultiple, 
                                                                                HolidayType, Remark);
                        // A null or empty result table reports "-1" failure.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Only the first row is examined. An error value other than "0", "-1"
                            // or "-2" matches no case and leaves ErrCode "0" with an empty ErrMsg.
                            switch (dt.Rows[0]["error"].ToString())
                            {
                                case "0":
                                    result = "0";
                                    info = "message：succeed";
                                    break;
                                case "-1":
                                    // The BLL's "-1" is shifted to ErrCode "-2". For example, an
                                    // error value of "-1" returns ErrCode "-2" with "holiday
                                    // already exist".
                                    result = "-2";
                                    info = "message：holiday already exist";
                                    break;
                                case "-2":
                                    // The BLL's "-2" is shifted to ErrCode "-3", meaning the
                                    // holiday was not found.
                                    result = "-3";
                                    info = "message：holiday is not exist";
                                    break;
                               
                            }
                        }
                        else
                        {
                            result = "-1";
                            info = "message：failure";
                        }
                    }
                   
                }
                else
                {
                    result = "-2";
                    info = "message：invalid validcode";
                }
            }
            else
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            // The Function field carries the method name so callers can match the response to the
            // call.
            string datastr = "{\"OutputFlag\":{\"Function\":\"SetHolidays\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetHolidays,output:" + datastr);
            return datastr;
        }
        [WebMethod]
        public string SetPersonnelAccessDoorByCode(string AppKey,
                                string  TimeStamp,int OperateType,
                                string PersonnelCode,
                                int LineID, int DpuID, int DotID, int DoorAccess,
                                string ValidCode)
        {
            // Resolves PersonnelCode to a PersonnelID, then applies the same door-access change as
            // SetPersonnelAccessDoorList. If no non-deleted person matches the code, iPersonnelID
            // stays -1 and nothing is changed. The response is then ErrCode "0" with an empty
            // ErrMsg.
            string datastr = "";
            ErrorLog.Write("SetPersonnelAccessDoorByCode,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelCode:" + PersonnelCode + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString() +", ValidCode:"+ValidCode+ ",ValidCode：" + ValidCode);
            // The connection string must be set before the rights lookup and person query below.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string result = "0";
            string info = string.Empty;
            string strValidate = string.Empty;
            // The initial value -1 is the "not found" marker tested by the iPersonnelID > 0 check.
            int iPersonnelID = -1;
            string strData = "[]";

            if (DataCatch.ValidateSuppportWebService())
            {              
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {
                    DataTable dtAccessRight = null;
                    // The dot permission check runs only when AppKey is non-blank and the
                    // validated user is not the super user. The comparison ignores case, and a
                    // super user skips the check entirely.
                    if (AppKey.Trim().Length > 0 && strValidate.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        //读取授权信息
                        dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                        {
                            DataRow[] drs = dtAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString() + "");
                            if (drs.Length == 0)
                            {
                                // ErrCode "-3" is shared with "person is not exist" below, so
                                // ErrMsg distinguishes the two.
                                result = "-3";
                                info = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            // An operator with no rights rows at all is refused in the same way as
                            // one whose rows do not match.
                            result = "-3";
                            info = "message：don't have permission to operate this dot";
                        }
                    }


                    //验证 
                    QueryModel qm = new QueryModel("Basic_Personnel");
                    // The query matches Basic_Personnel rows by code and IsDelete "0". If several
                    // rows match, the first one's PersonnelID is used. This lookup runs even after
                    // a permission failure, but the result check below stops the update.
                    qm.Add("PersonnelCode", PersonnelCode);
                    qm.Add("IsDelete", "0");
                    DataTable dtPerson = ServiceFactory.CommQueryBLL.GetData(qm);
                    if (dtPerson != null && dtPerson.Rows.Count > 0)
                    {
                        try
                        {
                            // A PersonnelID that does not parse as int reports "-7". That also
                            // prevents the update, because result is no longer "0".
                            iPersonnelID = int.Parse(dtPerson.Rows[0]["PersonnelID"].ToString());
                        }
                        catch (Exception ex)
                        {
                            result = "-7";
                            info = "message：data exception!";
                            ErrorLog.Write("SetPersonnelAccessDoorByCode,ex:" + ex.Message);
                        }
                    }
                    if (result == "0")
                    {

                        // Only a positive id proceeds, so the -1 marker and any id of 0 or below
                        // skip the update.
                        if (iPersonnelID > 0)
                        {
                            DataTable dtPersonRight = null;
                            // For removal, the person's security group details are read before
                            // SetPersonATGDetail runs, so the table reflects rights as they were
                            // before this change. It stays null for other operate types.
                            if (OperateType == 3)
                            {
                                dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(iPersonnelID);
                            }
                                // The BLL both applies the change and reports the outcome in the
                                // "status" column of its first row.
                                DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGDetail(iPersonnelID, LineID, DpuID, DotID, DoorAccess, OperateType);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    // Status values "0" to "5" map to ErrCodes "0" and "-2" to
                                    // "-6". Any other status leaves ErrCode "0" with an empty
                                    // ErrMsg.
                                    switch (dt.Rows[0]["status"].ToString())
                                    {
                                        case "0":
                                            result = "0";
                                            info = "message：succeed";
                                            // After a successful add or modify, the person's
                                            // parameters are downloaded with the flag 1. Every
                                            // other operate type uses AutoDownLoadDPUParameter
                                            // with the earlier rights table, which is null unless
                                            // OperateType is 3, for the given line and DPU.
                                            if (OperateType == 1 || OperateType == 2)
                                            {
                                                AutoDownLoadPersonDPUParameter(AppKey, iPersonnelID, 1);//时间表
                                            }
                                            else
                                            {
                                                AutoDownLoadDPUParameter(AppKey, iPersonnelID, dtPersonRight, LineID, DpuID);
                                            }
                                            break;
                                        case "1":
                                            result = "-2";
                                            info = "message：person already have this access";
                                            break;
                                        case "2":
                                            result = "-3";
                                            info = "message：person is not exist";
                                            break;
                                        case "3":
                                            // For example, status "3" returns ErrCode "-4": the
                                            // dot given by LineID, DpuID and DotID does not exist.
                                            result = "-4";
                                            info = "message：not exist this dot";
                                            break;
                                        case "4":
                                            result = "-5";
                                            info = "message：this dooratg is not exist";
                                            break;
                                        case "5":
                                            result = "-6";
                                            info = "message：person don't have this access";
                                            break;
                                    }
                                }
                                else
                                {
                                    // A null or empty BLL result reports "-1", and no download is
                                    // triggered.
                                    result = "-1";
                                    info = "message：failure";
                                }                           

                          
                        }

                    }                  
                }
                else
                {
                    result = "-2";
                    info = "message：invalid validcode";
                }
            }
            else
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            // The envelope uses the same fixed shape as the other methods. OutputData is always
            // "[]".
            datastr = "{\"OutputFlag\":{\"Function\":\"SetPersonnelAccessDoorByCode\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetPersonnelAccessDoorByCode,output:" + datastr);
            return datastr;
        }

        [WebMethod]
        public string SetPersonnelAccessDoorList(string AppKey,
                                string TimeStamp, int OperateType,
                                int PersonnelID,
                                int LineID, int DpuID, int DotID, int DoorAccess,
                                string ValidCode)
        {
            // Same flow as SetPersonnelAccessDoorByCode, but it takes PersonnelID directly without
            // a personnel lookup. Whether the person exists is reported by the BLL's status "2".
            string datastr = "";
            ErrorLog.Write("SetPersonnelAccessDoorlist,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString()+",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string result = "0";
            string info = string.Empty;
            string strValidate = string.Empty;
            string strData = "[]";
            if (DataCatch.ValidateSuppportWebService())
            {             
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {
                    DataTable dtAccessRight = null;
                    // Non-blank AppKey and a non-super user are both required for the dot
                    // permission check to run.
                    if (AppKey.Trim().Length > 0 && strValidate.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        //读取授权信息
                        dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                        {
                            // The operator needs a rights row matching all three of LineID, DpuID
                            // and DotID.
                            DataRow[] drs = dtAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString() + "");
                            if (drs.Length == 0)
                            {
                                result = "-3";
                                info = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            result = "-3";
                            info = "message：don't have permission to operate this dot";
                        }
                    }
                    
                    // Reaches the BLL only when the permission check did not set "-3".
                    if (result == "0")
                    {
                        DataTable dtPersonRight = null;
                        if (OperateType == 3)
                        {
                            // For removal, the security group details are captured before the
                            // change is applied. They are later passed to
                            // AutoDownLoadDPUParameter.
                            dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // SetPersonATGDetail applies the door access change and returns a status
                        // row.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGDetail(PersonnelID, LineID, DpuID, DotID, DoorAccess, OperateType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            switch (dt.Rows[0]["status"].ToString())
                            {
                                case "0":
                                    result = "0";
                                    info = "message：succeed";
                                    // Add and modify trigger AutoDownLoadPersonDPUParameter with
                                    // flag 1. Removal and any other type trigger
                                    // AutoDownLoadDPUParameter for this line and DPU.
                                    if (OperateType == 1 || OperateType == 2)
                                    {
                                        AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1);//时间表
                                    }
                                    else
                                    {
                                        AutoDownLoadDPUParameter(AppKey, PersonnelID, dtPersonRight, LineID, DpuID);
                                    }
                                    break;
                                case "1":
                                    // Status "1" means the person already holds this access,
                                    // reported as "-2".
                                    result = "-2";
                                    info = "message：person already have this access";
                                    break;
                                case "2":
                                    result = "-3";
                                    info = "message：person is not exist";
                                    break;
                                case "3":
                                    result = "-4";
                                    info = "message：not exist this dot";
                                    break;
                                case "4":
                                    result = "-5";
                                    info = "message：this dooratg is not exist";
                                    break;
                                case "5":
                                    result = "-6";
                                    info = "message：person don't have this access";
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty BLL result reports "-1", and no download is
                            // triggered.
                            result = "-1";
                            info = "message：failure";
                        }                       
                    }
                }
                else
                {
                    result = "-2";
                    info = "message：invalid validcode";
                }
            }
            else
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            // The Function value is "SetPersonnelAccessDoorlist" with a lowercase "l", so callers
            // matching on Function must use that spelling.
            datastr = "{\"OutputFlag\":{\"Function\":\"SetPersonnelAccessDoorlist\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetPersonnelAccessDoorlist,output:" + datastr);
            return datastr;
        }

        /// <summary>
        /// 设置用户直达楼层列表
        /// </summary>   
        /// <returns></returns>
        [WebMethod]
        public string SetPersonnelDirectFloorLift(string AppKey,
                                string TimeStamp, int OperateType,
                                int PersonnelID,
                                int LineID, int DpuID, int DotID, int LiftAccess,
                                string ValidCode)
        {
            // Grants or removes a person's direct-floor lift access on a dot, using LiftAccess in
            // place of a door access group. Validation, the permission check, status mapping and
            // the follow-up download match SetPersonnelAccessDoorList. The only differences are
            // the BLL call and the status "4" message, which names a floor.
            string datastr = "";
            ErrorLog.Write("SetPersonnelDirectFloorLift,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", LiftAccess:" + LiftAccess.ToString() +",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strData = "[]";
            string result = "0";
            string info = string.Empty;
            string strValidate = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {
                    DataTable dtAccessRight = null;
                    // The permission check is skipped for a blank AppKey or for the super user,
                    // compared without regard to case.
                    if (AppKey.Trim().Length > 0 && strValidate.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        //读取授权信息
                        dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                        {
                            // A rights row must match all three of LineID, DpuID and DotID, or the
                            // call reports "-3".
                            DataRow[] drs = dtAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString() + "");
                            if (drs.Length == 0)
                            {
                                result = "-3";
                                info = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            result = "-3";
                            info = "message：don't have permission to operate this dot";
                        }
                    }
                    
                    if (result == "0")
                    {
                        DataTable dtPersonRight = null;
                        // For removal, the rights are read before the change so the download below
                        // sees the state before this call.
                        if (OperateType == 3)
                        {
                            dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // SetPersonATGDirectFloorDetail applies the floor change and returns the
                        // status row mapped below.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGDirectFloorDetail(PersonnelID, LineID, DpuID, DotID, LiftAccess, OperateType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            switch (dt.Rows[0]["status"].ToString())
                            {
                                case "0":
                                    result = "0";
                                    info = "message：succeed";
                                    // On add or modify, the details are read again after the
                                    // change. AutoDownLoadPersonDPUParameter is called with flag 1
                                    // and is not given that table.
                                    if (OperateType == 1 || OperateType == 2)
                                    {
                                        dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                        AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1);//时间表
                                    }
                                    else
                                    {
                                        // Removal and any other operate type use the rights
                                        // captured before the change, for this line and DPU only.
                                        AutoDownLoadDPUParameter(AppKey, PersonnelID, dtPersonRight, LineID, DpuID);
                                    }
                                    break;
                                case "1":
                                    result = "-2";
                                    info = "message：person already have this access";
                                    break;
                                case "2":
                                    result = "-3";
                                    info = "message：person is not exist";
                                    break;
                                case "3":
                                    result = "-4";
                                    info = "message：not exist this dot";
                                    break;
                                case "4":
                                    // Status "4" means the floor id given in LiftAccess does not
                                    // exist, reported as "-5".
                                    result = "-5";
                                    info = "message：this floor ID is not exist";
                                    break;
                                case "5":
                                    result = "-6";
                                    info = "message：person don't have this access";
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty result reports "-1", and nothing is downloaded.
                            result = "-1";
                            info = "message：failure";
                        }                        
                    }
                }
                else
                {
                    result = "-2";
                    info = "message：invalid validcode";
                }
            }
            else
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            // Function is "SetPersonnelDirectFloorLift", matching the method name.
            datastr = "{\"OutputFlag\":{\"Function\":\"SetPersonnelDirectFloorLift\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetPersonnelDirectFloorLift,output:" + datastr);
            return datastr;
        }

        /// <summary>
        /// 人脸权限
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType"></param>
        /// <param name="PersonnelID"></param>
        /// <param name="LineID"></param>
        /// <param name="DeviceID"></param>
        /// <param name="DoorATG"></param>
        /// <param name="FaceDeviceType"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetPersonnelFaceAccessList(string AppKey,
                                string TimeStamp, int OperateType,
                                int PersonnelID,
                                int LineID, int DeviceID, int DoorATG,
                                string FaceDeviceType,
                                string ValidCode)
        {
            // Applies a face-device access change for a person and device. There is no operator
            // rights check here. On OperateType 1 it first generates an unused card number and
            // derives hexadecimal, PIN and data values from it. On success it downloads the face
            // device parameters for the given line, device and device type, whatever the operate
            // type.
            string datastr = "";
            ErrorLog.Write("SetPersonnelFaceAccessList,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + ", DoorATG:" + DoorATG.ToString() +", FaceDeviceType:"+ FaceDeviceType+ "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strData = "[]";
            string result = "0";
            string info = string.Empty, strValidate = string.Empty;
            // Checks are chained with else-if: service support gives "-99", then validation gives
            // "-2". Each failure stops before any BLL call.
            if (DataCatch.ValidateSuppportWebService() == false)
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate) == false)
            {
                result = "-2";
                info = "message：invalid validcode";
            }
            else
            {
                if (AppKey.Trim().Length > 0 && strValidate.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                }
                // result is still "0" after the validation branches, so this block always runs
                // once validation passes.
                if (result == "0")
                {
                    // For operate types other than 1, all four card values stay empty strings and
                    // are passed to the BLL that way.
                    string cardNO = string.Empty;
                    string cardPIN = string.Empty;
                    string cardDATA = string.Empty;
                    string cardFINGER = string.Empty;

                    // These widths are the mask lengths used below: a 16-bit mask for the PIN and,
                    // within 32 bits, a 16-bit upper mask for the data.
                    int cardFinger1 = 32;
                    int cardFinger2 = 16;
                    int cardVER = 1;
                    if (OperateType == 1)
                    {
                        // Up to 100 random 9-digit candidates, left-padded with zeros to 10
                        // characters, are tried. The loop stops at the first one absent from
                        // basic_cards. If every attempt is found, or the query returns null, the
                        // last candidate is kept anyway.
                        for (int i = 0; i < 100; i++)
                        {
                            cardNO = StringUnit.GetRandomNum(9).PadLeft(10, '0');
                            QueryModel qm = new QueryModel("dbo.basic_cards");
                            qm.Add("cardno", cardNO);
                            DataTable tab = ServiceFactory.CommQueryBLL.GetData(qm);
                            if (tab != null && tab.Rows.Count == 0)
                            {
                                break;
                            }
                        }
                        // The card number is written as uppercase hexadecimal padded to 8
                        // characters. For example, "0123456789" parses to 123456789, which is
                        // 75BCD15 in hex, giving "075BCD15".
                        cardFINGER =Convert.ToString( long.Parse(cardNO), 16).PadLeft(8,'0').ToUpper();
                        // The version digit is padded to sixteen 1-bits, giving 65535, and ANDed
                        // with the card number, so cardPIN holds its low 16 bits in decimal. For
                        // example, 123456789 & 65535 = 52501.
                        cardPIN = (Convert.ToUInt32(cardVER.ToString().PadLeft(cardFinger2, '1'), 2) & Convert.ToUInt32(cardNO.ToString().PadLeft(10, '0'))).ToString();
                        // The mask is sixteen 1-bits followed by sixteen 0-bits, which keeps bits
                        // 16 to 31 of the card number, and the result is written in binary. For
                        // example, 123456789 masks to 0x075B0000, a 27-character binary string.
                        cardDATA= Convert.ToString((Int64)(Convert.ToUInt32(cardVER.ToString().PadLeft(cardFinger1-cardFinger2, '1').PadRight(cardFinger1, '0'), 2) & Convert.ToUInt32(cardNO.ToString().PadLeft(10, '0'))),2);
                        // Dropping the last 16 binary digits shifts the value down, so cardDATA
                        // becomes the high 16 bits in decimal. In the example, 0x075B0000 becomes
                        // 1883. A masked value of 0 is the string "0", which is too short for this
                        // branch and stays "0".
                        if (cardDATA.Length > 16)
                        {
                            cardDATA = Convert.ToUInt32(cardDATA.Substring(0, cardDATA.Length - 16), 2).ToString();
                        }
                    }
                    // The BLL receives the device type and the four card values along with the
                    // person, line, device and access group, and returns a status row.
                    DataTable dt = ServiceFactory.CommQueryBLL.SetPersonFaceATGDetail(PersonnelID, LineID, DeviceID, DoorATG, OperateType, FaceDeviceType, cardNO, cardDATA, cardPIN, cardFINGER);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        switch (dt.Rows[0]["status"].ToString())
                        {
                            case "0":
                                result = "0";
                                info = "message：succeed";
                                // The face device download runs for any successful operate type
                                // and is scoped to the given LineID, DeviceID and FaceDeviceType.
                                AutoDownLoadFaceDeviceParameter(AppKey, PersonnelID, LineID, DeviceID, FaceDeviceType);
                                break;
                            case "1":
                                result = "-2";
                                info = "message：person already have this access";
                                break;
                            case "2":
                                result = "-3";
                                info = "message：person is not exist";
                                break;
                            // Status "3" returns ErrCode "-4", the same mapping the door and floor
                            // methods use.
                            case "3":
                                result = "-4";
                                info = "message：not exist this dot";
                                break;
                            case "4":
                                result = "-5";
                                info = "message：this dooratg is not exist";
                                break;
                            case "5":
                                result = "-6";
                                info = "message：person don't have this access";
                                break;
                        }
                    }
                    else
                    {
                        // A null or empty result reports "-1", and the device is not updated.
                        result = "-1";
                        info = "message：failure";
                    }
                   
                }
            }
            // Function is "SetPersonnelFaceAccessList". OutputData stays "[]" even when a card
            // number was generated.
            datastr = "{\"OutputFlag\":{\"Function\":\"SetPersonnelFaceAccessList\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetPersonnelFaceAccessList,output:" + datastr);
            return datastr;
        }

        /// <summary>
        /// 设置访客直达楼层列表
        /// </summary>   
        /// <returns></returns>
        [WebMethod]
        public string SetPersonnelVisitFloorLift(string AppKey,
                                string TimeStamp, int OperateType,
                                int PersonnelID,
                                int LineID, int DpuID, int DotID, int LiftAccess,
                                string ValidCode)
        {
            // Same flow as SetPersonnelDirectFloorLift, but it calls SetPersonATGVisitFloorDetail
            // for visitor floor access. It shares that method's permission check, status mapping
            // and follow-up downloads.
            string datastr = "";
            ErrorLog.Write("SetPersonnelVisitFloorLift,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", LiftAccess:" + LiftAccess.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strData = "[]";
            string result = "0";
            string info = string.Empty;
            string strValidate = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidate))
                {
                    DataTable dtAccessRight = null;
                    // Non-super users with a non-blank AppKey must hold a rights row for the exact
                    // LineID, DpuID and DotID.
                    if (AppKey.Trim().Length > 0 && strValidate.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        //读取授权信息
                        dtAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtAccessRight != null && dtAccessRight.Rows.Count > 0)
                        {
                            // DataTable.Select keeps only the rights rows where all three of
                            // LineID, DpuID and DotID equal the request's values.
                            DataRow[] drs = dtAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString() + "");
                            if (drs.Length == 0)
                            {
                                result = "-3";
                                info = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            result = "-3";
                            info = "message：don't have permission to operate this dot";
                        }
                    }
                    
                    if (result == "0")
                    {
                        DataTable dtPersonRight = null;
                        // For removal, the rights are captured before the BLL call so the later
                        // download uses the state before this change.
                        if (OperateType == 3)
                        {
                            dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // SetPersonATGVisitFloorDetail applies the visitor floor change, with
                        // LiftAccess as the floor id.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGVisitFloorDetail(PersonnelID, LineID, DpuID, DotID, LiftAccess, OperateType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            switch (dt.Rows[0]["status"].ToString())
                            {
                                case "0":
                                    result = "0";
                                    info = "message：succeed";
                                    // On add or modify, the rights are read again and
                                    // AutoDownLoadPersonDPUParameter is called with flag 1.
                                    if (OperateType == 1 || OperateType == 2)
                                    {
                                        dtPersonRight = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                        AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1);//时间表
                                    }
                                    else
                                    {
                                        // Removal and any other type use the rights captured
                                        // before the change, for this line and DPU.
                                        AutoDownLoadDPUParameter(AppKey, PersonnelID, dtPersonRight, LineID, DpuID);
                                    }
                                    break;
                                case "1":
                                    result = "-2";
                                    info = "message：person already have this access";
                                    break;
                                case "2":
                                    result = "-3";
                                    info = "message：person is not exist";
                                    break;
                                case "3":
                                    result = "-4";
                                    info = "message：not exist this dot";
                                    break;
                                case "4":
                                    // Status "4" means the floor id given in LiftAccess is
                                    // unknown, reported as "-5".
                                    result = "-5";
                                    info = "message：this floor ID is not exist";
                                    break;
                                case "5":
                                    result = "-6";
                                    info = "message：person don't have this access";
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty BLL result reports "-1", and no download is
                            // triggered.
                            result = "-1";
                            info = "message：failure";
                        }
                    }
                }
                else
                {
                    result = "-2";
                    info = "message：invalid validcode";
                }
            }
            else
            {
                result = "-99";
                info = "message：don't have permission to use the web service";
            }
            // Function is "SetPersonnelVisitFloorLift", and the envelope shape matches every other
            // method here.
            datastr = "{\"OutputFlag\":{\"Function\":\"SetPersonnelVisitFloorLift\",\"ErrCode\":\"" + result + "\",\"ErrMsg\":\"" + info + "\"},\"OutputData\":" + strData + "}";
            ErrorLog.Write("SetPersonnelVisitFloorLift,output:" + datastr);
            return datastr;
        }
        #endregion

    }
}
