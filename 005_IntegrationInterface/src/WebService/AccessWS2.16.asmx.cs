/*
 * Exposes ASMX web methods that maintain access-control security groups and their floor and door
 * items, toggle day-type flags in a stored special-date byte map, check a caller's login, and push
 * configuration to access controllers over TCP. Each web method follows the same path: log the raw
 * input, point the shared BusinessConfigObject at the ConnectString app setting, pass
 * DataCatch.ValidateSuppportWebService and then ValidateMD5, call ServiceFactory.CommQueryBLL, map
 * the returned error code to ErrCode and ErrMsg, and return a hand-built JSON string. The
 * connection string has to be set before any DataCatch or BLL call in the same request. Controller
 * pushes open a TcpClient through the Socket helper, log in with LoginSphinx, and write one
 * serialized TCommBlock per target. GetDoorATGInfo and DecreaseBytes decode a door's stored
 * time-group blob into readable names and schedules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.Services;
using System.Configuration;
using MADTL.UI;
using System.Data;
using System.Net;
using System.Net.Sockets;
using Integration.Business.Facade;
using Integration.DTO;
using Integration.Business.Comm;
using QRCodeLibrary.utils;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Drawing;
using Integration;
using Integration.Business;
using LitJson;
using AopSdk;
using System.Windows.Forms;
using Integration.BusinessFacade;
using System.Web.Script.Serialization;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// Summary description for AccessWS2
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        #region 用户、访问控制组

        /// <summary>
        /// SetSecurityGroup，Interface No: OA0029
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType">1-Add,2-Del,3-Update</param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="SecurityGroupName"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetSecurityGroup(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, string SecurityGroupName, string ValidCode)
        {
            // Adds, deletes or updates a security group depending on OperateType (1, 2 or 3,
            // passed through unchanged to the BLL). The response wraps OutputData in OutputFlag
            // and OutputData; only a successful database call puts an object inside the array.
            string OutputResult = "";
            // Every input, including ValidCode, is logged before any check, so rejected calls
            // leave a trace too.
            ErrorLog.Write("SetSecurityGroup,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType + "，SecurityGroupID:" + SecurityGroupID + "，SecurityGroupName:" + SecurityGroupName + ",ValidCode：" + ValidCode);

            // The connection string lives in shared static configuration and is reset on every
            // call, because the support check and the BLL call that follow read it.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode starts at "0" and doubles as the "all checks passed so far" flag that gates
            // the database call further down.
            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string GroupName = string.Empty;
            string OutputData = string.Empty;
            #region 公共验证

            // Checks run in a fixed order: the service-enabled switch first (-99), then the
            // ValidCode check (-3); a failure at either stage skips everything after it.
            if (!Business.DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                ErrCode = "-3";
                ErrMsg = "message：invalid validcode";
                OutputData = "[]";
            }
            else
            {
                // Only a caller whose group matches the configured super user name, compared
                // case-insensitively through ToUpper, may change groups. An empty or whitespace
                // AppKey skips this group test and relies on ValidateMD5 alone.
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    ErrCode = "-3";
                    ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                }
                #endregion
                #region 公共验证通过
                // Reached only when the super-user test did not set ErrCode to -3.
                if (ErrCode == "0")
                {
                    // The brackets are added around whatever the switch below writes, so errors -1
                    // and -2 still return "[]". An unrecognised error value also yields "[]" while
                    // ErrCode stays "0" and ErrMsg stays empty.
                    OutputData += "[";
                        // The BLL returns a one-row table whose "error" column carries the outcome
                        // and, on success, the "SecurityGroupID" column carries the group's ID.
                        DataTable dtResult = ServiceFactory.CommQueryBLL.SetSecurityGroup(OperateType, SecurityGroupID, SecurityGroupName);
                        if (dtResult != null && dtResult.Rows.Count > 0)
                        {
                            string error = dtResult.Rows[0]["error"].ToString();
                            if (error == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：success";
                                // The ID is inserted as a bare JSON number, e.g. ID 12 gives
                                // [{"SecurityGroupID":12}].
                                OutputData += "{\"SecurityGroupID\":" + dtResult.Rows[0]["SecurityGroupID"].ToString() + "}";
                            }
                            else if (error == "-1")
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：data already exists!";
                            }
                            else if (error == "-2")
                            {
                                ErrCode = "-2";
                                ErrMsg = "message：data not exists or this security group ID is in use!";
                            }
                        }
                        else
                        {
                            // A null or empty result table is reported as a save failure with the
                            // same code as "already exists".
                            ErrCode = "-1";
                            ErrMsg = "message：save failure";
                        }
                    OutputData += "]";
                }
                else
                {
                    // Any validation failure inside this branch returns an empty array.
                    OutputData = "[]";
                }
                #endregion
            }
            // The JSON is built by string concatenation, so ErrMsg and OutputData are inserted
            // exactly as they stand; the ErrCode is sent as a quoted string such as "-3".
            OutputResult = "{\"OutputFlag\":{\"Function\":\"SetSecurityGroup\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("SetSecurityGroup,output:" + OutputResult);
            return OutputResult;
        }

        /// <summary>
        /// SetSecurityGroupFloorItem，Interface No: OA0030
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType">1-Add,2-Del</param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="FloorID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetSecurityGroupFloorItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DpuID, int DotID, int FloorID, string ValidCode)
        {
            // Adds or deletes one floor entry (line, DPU, dot and floor) in a security group and,
            // on success, pushes the group's configuration to the controllers. OutputData is never
            // filled here, so every response carries "[]".
            string OutputResult = "";
            ErrorLog.Write("SetSecurityGroupFloorItem,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType + "，SecurityGroupID:" + SecurityGroupID + "，LineID:" + LineID + "，DpuID:" + DpuID + "，DotID:" + DotID + "，FloorID:" + FloorID + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string GroupName = string.Empty;
            // OutputData keeps this value on every path through the method.
            string OutputData = "[]";
            #region 公共验证

            if (!Business.DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                ErrCode = "-3";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    ErrCode = "-3";
                    ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                }
                #endregion
                #region 公共验证通过
                if (ErrCode == "0")
                {
                    // The outcome comes back in the "error" column of the first row: "0" success,
                    // "-1" exists, "-2" not found.
                    DataTable dtResult = ServiceFactory.CommQueryBLL.SetSecurityGroupFloorItem(OperateType, SecurityGroupID, LineID, DpuID, DotID, FloorID);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        string error = dtResult.Rows[0]["error"].ToString();
                        if (error == "0")
                        {
                            ErrCode = "0";
                            ErrMsg = "message：success";
                            // The controller push runs only after the database change succeeded;
                            // its return value is not used, so the response reflects only the
                            // database result.
                            DownloadDPUBySecurityGroup(AppKey, TimeStamp, SecurityGroupID, ValidCode);
                        }
                        else if (error == "-1")
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：data already exists!";
                        }
                        else if (error == "-2")
                        {
                            ErrCode = "-2";
                            ErrMsg = "message：data not exists!";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "message：save failure";
                    }
                }
                #endregion
            }
            // The response shape matches SetSecurityGroup except that OutputData is the fixed
            // empty array.
            OutputResult = "{\"OutputFlag\":{\"Function\":\"SetSecurityGroupFloorItem\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("SetSecurityGroupFloorItem,output:" + OutputResult);
            return OutputResult;
        }

        /// <summary>
        /// SetSecurityGroupItem，Interface No: OA0031
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType">1-Add,2-Del</param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="DoorATG"></param>
        /// <param name="FloorID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetSecurityGroupItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DpuID, int DotID, int DoorATG, int FloorID, string ValidCode)
        {
            // Adds or deletes one door entry of a security group, identified by line, DPU, dot,
            // door time group (DoorATG) and floor. Validation, error mapping and the follow-up
            // controller push match SetSecurityGroupFloorItem.
            string OutputResult = "";
            ErrorLog.Write("SetSecurityGroupItem,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType + "，SecurityGroupID:" + SecurityGroupID + "，LineID:" + LineID + "，DpuID:" + DpuID + "，DotID:" + DotID + "，DoorATG:" + DoorATG + "，FloorID:" + FloorID + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string GroupName = string.Empty;
            string OutputData = "[]";
            #region 公共验证

            if (!Business.DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
            {
                ErrCode = "-3";
                ErrMsg = "message：invalid validcode";
            }
            else
            {
                if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    ErrCode = "-3";
                    ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                }
                #endregion
                #region 公共验证通过
                if (ErrCode == "0")
                {
                    // Unlike the floor variant, DoorATG is passed through as well, so the stored
                    // item records which door time group applies.
                    DataTable dtResult = ServiceFactory.CommQueryBLL.SetSecurityGroupItem(OperateType, SecurityGroupID, LineID, DpuID, DotID, DoorATG, FloorID);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        string error = dtResult.Rows[0]["error"].ToString();
                        if (error == "0")
                        {
                            ErrCode = "0";
                            ErrMsg = "message：success";
                            // As in the floor variant, controllers are refreshed only after a
                            // successful database change and the push result is discarded.
                            DownloadDPUBySecurityGroup(AppKey, TimeStamp, SecurityGroupID, ValidCode);
                        }
                        else if (error == "-1")
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：data already exists!";
                        }
                        else if (error == "-2")
                        {
                            ErrCode = "-2";
                            ErrMsg = "message：data not exists!";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "message：save failure";
                    }
                }
                #endregion
            }
            OutputResult = "{\"OutputFlag\":{\"Function\":\"SetSecurityGroupItem\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("SetSecurityGroupItem,output:" + OutputResult);
            return OutputResult;
        }

        #endregion
        #region 节假日

        /// <summary>
        /// SetSpecialDate，Interface No: OA0044
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType">1-Add,2-Del</param>
        /// <param name="SpecialDate"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetSpecialDate(string AppKey, string TimeStamp, int OperateType, string SpecialDate, int DayType, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Sets or clears one day-type bit for a single calendar date inside the stored
            // special-date byte map, saves the whole map, and then tells the controllers to reload
            // their configuration. Only dates in the current or the next calendar year are
            // accepted.
            ErrorLog.Write("SetSpecialDate,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",OperateType：" + OperateType + ",SpecialDate：" + SpecialDate + ",DayType：" + DayType + ",LineID：" + LineID + ",DpuID：" + DpuID + ",DotID：" + DotID + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string OutputData = "[]";
            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string GroupName = string.Empty;
            // Holds the whole special-date map read from the database; it is edited in place and
            // written back as a whole.
            byte[] byte_SpecialDates = null;
            // Year becomes 0 for the current year and 1 for the next year; -1 means the date falls
            // outside both.
            int Year = -1;
            int Month = -1;
            int Day = -1;
            //extra
            TcpClient client = new TcpClient();
            #region 公共验证
            // Validation is nested here rather than chained, and a bad ValidCode maps to -2
            // instead of the -3 used by the security-group methods.
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    #region  Validate by SpecialDate
                    DateTime RealTime = DateTime.MinValue;
                    // SpecialDate must be a string DateTime.Parse accepts, such as "2024-03-02";
                    // the parse sits before the try block below.
                    RealTime = DateTime.Parse(SpecialDate);
                    int tYear = RealTime.Year;
                    // The year is compared with the server clock, so the same date can be accepted
                    // before New Year and refused after it.
                    if (tYear == DateTime.Now.Year)
                    {
                        Year = 0;
                    }
                    else if (tYear == DateTime.Now.AddYears(1).Year)
                    {
                        Year = 1;
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "message:SpecialDate is not right";
                    }
                    // Month and Day become zero-based offsets: 2 March gives Month 1 and Day 1.
                    // They are computed even when the year check failed, but are then not used.
                    Month = RealTime.Month - 1;
                    Day = RealTime.Day - 1;
                    #endregion
                    if (ErrCode == "0")
                    {
                        try
                        {
                            // Only the first row's "SpecialDates" column is read; an empty or null
                            // table is reported as "no data" (-1).
                            DataTable dtGetDate = ServiceFactory.CommQueryBLL.GetSpecialDates();
                            if (dtGetDate != null && dtGetDate.Rows.Count > 0)
                            {
                                // Each pass reads the same first row again and rewrites the same
                                // slot with the same DayType and OperateType, so one pass decides
                                // the result.
                                for (int i = 0; i < dtGetDate.Rows.Count; i++)
                                {
                                    byte_SpecialDates = (byte[])dtGetDate.Rows[0]["SpecialDates"];
                                    string str_83BinarySpecialDates = string.Empty;
                                    if (Year == 0)
                                    {
                                        // Each month owns 32 bytes, one per day plus one spare: 2
                                        // March of the current year reads index 1*32+1 = 33. The
                                        // byte is turned into a binary digit string and
                                        // left-padded to seven characters, one character per day
                                        // type.
                                        str_83BinarySpecialDates = StringUnit.DecimalToBinary(byte_SpecialDates[Month * 32 + Day]).PadLeft(7, '0');
                                    }
                                    else if (Year == 1)
                                    {
                                        // Next-year entries start 384 bytes in (12 months of 32
                                        // bytes), so 2 March next year is index 33+384 = 417; 31
                                        // December next year reaches 11*32+30+384 = 766, so the
                                        // map must hold at least 767 bytes.
                                        str_83BinarySpecialDates = StringUnit.DecimalToBinary(byte_SpecialDates[Month * 32 + Day + 384]).PadLeft(7, '0');
                                    }
                                    // DayType n rewrites the n-th character counted from the right
                                    // of the seven-character string; OperateType 1 writes "1" and
                                    // 2 writes "0", and any other OperateType leaves the string
                                    // unchanged.
                                    switch (DayType)
                                    {
                                        case 1:
                                            if (OperateType == 1)
                                            {
                                                // DayType 1 replaces only the last character:
                                                // "0000101" with OperateType 2 becomes "0000100".
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 6) + "1";
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 6) + "0";
                                            }
                                            break;
                                        case 2:
                                            if (OperateType == 1)
                                            {
                                                // DayType 2 keeps characters 0-4 and 6 and replaces
                                                // character 5: "0000101" with OperateType 1 becomes
                                                // "0000111".
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 5) + "1" + str_83BinarySpecialDates.Substring(6, 1);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 5) + "0" + str_83BinarySpecialDates.Substring(6, 1);
                                            }
                                            break;
                                        case 3:
                                            if (OperateType == 1)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 4) + "1" + str_83BinarySpecialDates.Substring(5, 2);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 4) + "0" + str_83BinarySpecialDates.Substring(5, 2);
                                            }
                                            break;
                                        case 4:
                                            if (OperateType == 1)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 3) + "1" + str_83BinarySpecialDates.Substring(4, 3);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 3) + "0" + str_83BinarySpecialDates.Substring(4, 3);
                                            }
                                            break;
                                        case 5:
                                            if (OperateType == 1)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 2) + "1" + str_83BinarySpecialDates.Substring(3, 4);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 2) + "0" + str_83BinarySpecialDates.Substring(3, 4);
                                            }
                                            break;
                                        case 6:
                                            if (OperateType == 1)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 1) + "1" + str_83BinarySpecialDates.Substring(2, 5);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = str_83BinarySpecialDates.Substring(0, 1) + "0" + str_83BinarySpecialDates.Substring(2, 5);
                                            }
                                            break;
                                        case 7:
                                            if (OperateType == 1)
                                            {
                                                // DayType 7 replaces the leftmost of the seven
                                                // characters.
                                                str_83BinarySpecialDates = "1" + str_83BinarySpecialDates.Substring(1, 6);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                str_83BinarySpecialDates = "0" + str_83BinarySpecialDates.Substring(1, 6);
                                            }
                                            break;
                                        // Any other DayType leaves the byte untouched, yet the
                                        // unchanged map is still saved and the controllers are
                                        // still notified.
                                        default:
                                            break;
                                    }
                                    // The edited string is converted back and stored at the same
                                    // index it was read from, so only one byte of the map changes.
                                    if (Year == 0)
                                    {
                                        byte_SpecialDates[Month * 32 + Day] = (byte)StringUnit.BinaryToDecimal(str_83BinarySpecialDates);
                                    }
                                    else if (Year == 1)
                                    {
                                        byte_SpecialDates[Month * 32 + Day + 384] = (byte)StringUnit.BinaryToDecimal(str_83BinarySpecialDates);
                                    }
                                }
                                // The whole map is saved together with LineID and DpuID; its
                                // "error" column decides whether the controller notification runs.
                                DataTable dtResult = ServiceFactory.CommQueryBLL.SetSpecialDates(LineID, DpuID, byte_SpecialDates);
                                if (dtResult != null && dtResult.Rows.Count > 0)
                                {
                                    string error = dtResult.Rows[0]["error"].ToString();
                                    if (error == "0")
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "message：succeed";

                                        #region Extra Execute
                                        //带参数
                                        if (LineID > 0 && DpuID > 0)
                                        {
                                            // With a specific line and DPU, the controller list
                                            // view is narrowed to that pair so each matching
                                            // controller gets its own notification.
                                            QueryModel Query = new QueryModel("v_Access_CtrlList");
                                            Query.Add("LineID", LineID);
                                            Query.Add("DpuID", DpuID);
                                            var dtControllers = ServiceFactory.CommQueryBLL.GetData(Query);
                                            #region Extra
                                            // The Socket helper connects the shared client; the
                                            // stream is taken before logging in, and the login
                                            // uses the password the BLL stores for AppKey.
                                            Socket.GetTcpClient(client);
                                            NetworkStream networkStream = client.GetStream();
                                            string Pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                            // A failed login leaves ErrCode -3 and no blocks are
                                            // sent.
                                            if (Socket.LoginSphinx(client, AppKey, Pwd))
                                            {

                                                // Zero matching controllers sends nothing and leaves
                                                // the earlier "message：succeed" result in place.
                                                for (int j = 0; j < dtControllers.Rows.Count; j++)
                                                {
                                                    try
                                                    {
                                                        string LocalName = dtControllers.Rows[j]["LocalName"].ToString();
                                                        // The thirteen values fill a TCommBlock in order;
                                                        // LineID and DpuID go in the third and fourth slots
                                                        // and the controller's LocalName fills two text
                                                        // slots.
                                                        object[] objs = new object[] { 8, (ulong)8, LineID, DpuID, 0, 0, 0, 0, 0, 0, LocalName, LocalName, "" };
                                                        // The block is built, serialized to raw bytes and
                                                        // written straight onto the open TCP stream.
                                                        Socket.TCommBlock Blk = Socket.Combination(objs);
                                                        byte[] bBlk = Socket.StructToBytes(Blk);
                                                        networkStream.Write(bBlk, 0, bBlk.Length);
                                                        // ErrCode and ErrMsg are overwritten on each
                                                        // controller, so the response reports the last
                                                        // controller's send; a success message here lacks
                                                        // the "message：" prefix.
                                                        ErrCode = "0";
                                                        ErrMsg = "success";
                                                        // Negative IDs are logged as 0, e.g. DotID -1 is
                                                        // recorded as 0.
                                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", LineID < 0 ? 0 : LineID, DpuID < 0 ? 0 : DpuID, DotID < 0 ? 0 : DotID, LocalName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // A send error on one controller is logged and the
                                                        // loop moves on to the next one.
                                                        ErrCode = "-4";
                                                        ErrMsg = "message：link access system failure";
                                                        ErrorLog.Write("SetSpecialDate DownloadDPU,exception：" + ex.Message);
                                                    }
                                                }
                                                // The stream and client are closed once, after all
                                                // controllers have been tried.
                                                networkStream.Close();
                                                networkStream.Dispose();
                                                client.Close();
                                            }
                                            else
                                            {
                                                ErrCode = "-3";
                                                ErrMsg = "message：login access system failure";
                                            }
                                            #endregion Extra
                                        }
                                        else//不带参数
                                        {
                                            #region Extra
                                            // Without both a line and a DPU, a single block with
                                            // zeroed line and DPU and an empty name is sent
                                            // instead of one per controller.
                                            Socket.GetTcpClient(client);
                                            NetworkStream networkStream = client.GetStream();
                                            string Pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                            if (Socket.LoginSphinx(client, AppKey, Pwd))
                                            {
                                                try
                                                {
                                                    string LocalName = "";
                                                    // The same thirteen-value layout as the
                                                    // per-controller branch, with every ID zero and
                                                    // every text field empty.
                                                    object[] objs = new object[] { 8, (ulong)8, 0, 0, 0, 0, 0, 0, 0, 0, LocalName, LocalName, "" };
                                                    Socket.TCommBlock Blk = Socket.Combination(objs);
                                                    byte[] bBlk = Socket.StructToBytes(Blk);
                                                    networkStream.Write(bBlk, 0, bBlk.Length);
                                                    ErrCode = "0";
                                                    ErrMsg = "success";
                                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", LineID < 0 ? 0 : LineID, DpuID < 0 ? 0 : DpuID, DotID < 0 ? 0 : DotID, LocalName);
                                                    // The stream and client are closed only when the
                                                    // write and the log call both succeed.
                                                    networkStream.Close();
                                                    networkStream.Dispose();
                                                    client.Close();
                                                }
                                                catch (Exception ex)
                                                {
                                                    ErrCode = "-4";
                                                    ErrMsg = "message：link access system failure";
                                                    ErrorLog.Write("SetSpecialDate DownloadDPU,exception2：" + ex.Message);
                                                }
                                            }
                                            else
                                            {
                                                ErrCode = "-3";
                                                ErrMsg = "message：login access system failure";
                                            }
                                            #endregion Extra
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        // The save returned a non-zero error code.
                                        ErrCode = "-3";
                                        ErrMsg = "message：failure";
                                    }
                                }
                                else
                                {
                                    // The save returned no rows at all.
                                    ErrCode = "-3";
                                    ErrMsg = "message：failure";
                                }
                            }
                            else
                            {
                                // No special-date row exists to edit, so nothing is saved or sent.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from reading, editing, saving or notifying is logged
                            // and reported as -4.
                            ErrorLog.Write("SetSpecialDate,ex:" + ex.Message);
                            ErrCode = "-4";
                            ErrMsg = "message：occure an exception";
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
            #endregion
            // Same JSON envelope as the other methods; OutputData is never filled and stays "[]".
            string OutputResult = "{\"OutputFlag\":{\"Function\":\"SetSpecialDate\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("SetSpecialDate,output:" + OutputResult);
            return OutputResult;
        }

        #endregion
        #region 系统登录

        /// <summary>
        /// UserLogin，Interface No:OA0064
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string UserLogin(string AppKey, string TimeStamp, string ValidCode)
        {
            // Reports whether the AppKey, TimeStamp and ValidCode triple passes ValidateMD5 and
            // records a login entry on success. It returns no data beyond the status.
            ErrorLog.Write("UserLogin,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string GroupName = string.Empty;
            string OutputData = "[]";
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    ErrCode = "0";
                    ErrMsg = "Login Success";
                    // The logged host name is that of the machine running this service, not the
                    // caller's.
                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "User Login", 0, 0,0, Dns.GetHostName());
                }
                else
                {
                    // Any validation failure is reported as -1 with no further detail.
                    ErrCode = "-1";
                    ErrMsg = "message：login failure";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            string OutputResult = "{\"OutputFlag\":{\"Function\":\"UserLogin\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("UserLogin,output:" + OutputResult);
            return OutputResult;
        }
        /// <summary>
        /// Validate users
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            // Returns true only when validation is switched off in configuration or the DataCatch
            // comparison returns exactly 1. GroupName is the caller's group on success and drives
            // the super-user checks in the security-group methods.
            bool ret = false;
            int flag = -1;
            // Validation runs only when IsValidateMD5 is the string "1"; any other value skips it
            // entirely.
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                // The comparison also produces the caller's group name through the out parameter;
                // any flag other than 1 leaves ret false.
                flag = Business.DataCatch.CompareClientPasswordForEnglish(AppKey, TimeStamp, ValidCode, out GroupName);
                if (flag == 1)
                {
                    ret = true;
                }
            }
            else
            {
                // With validation off, every caller is treated as the super user, so the
                // super-user permission checks pass for any AppKey.
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// judge is right
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="ActionName"></param>
        /// <returns></returns>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // Returns true when the BLL reports a positive ActionID for this AppKey and action
            // name, and false otherwise.
            bool ret = false;
            try
            {
                DataTable dt = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                // A null table, no rows, a zero or negative ActionID, or a non-numeric value all
                // leave ret false.
                if (dt != null && dt.Rows.Count > 0 && int.Parse(dt.Rows[0]["ActionID"].ToString()) > 0)
                {
                    ret = true;
                }
            }
            catch { }
            // Exceptions are swallowed by the empty catch above, so a database or parse error also
            // yields false.
            return ret;
        }
        /// <summary>
        /// 通知硬件更新权限数据
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="PersonnelID"></param>
        /// <returns></returns>
        public bool DownloadDPUByPersonnel(string AppKey, int PersonnelID)
        {
            // Tells the access system to reload each controller that the person's security groups
            // cover, sending one block per row of the person's group detail. The caller only sees
            // the bool result.
            bool ret = false;
            ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID);
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string Name = string.Empty;
            string CardNumber = string.Empty;
            // Each row must carry "LineID" and "DPUID"; an empty or null table sends nothing and
            // returns false.
            DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetailFP(PersonnelID);
            if (dt != null && dt.Rows.Count > 0)
            {
                #region otherbusiness
                try
                {
                    // A fresh client is opened per call and connected and logged in with the
                    // password stored for AppKey.
                    TcpClient client = new TcpClient();
                    Socket.GetTcpClient(client);
                    string Pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    // Blocks are sent only after a successful login; a failed login returns false
                    // without writing anything.
                    if (Socket.LoginSphinx(client, AppKey, Pwd))
                    {
                        NetworkStream networkStream = client.GetStream();
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The line's LocalName is looked up for each row and left empty when
                            // the line is not found.
                            DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dt.Rows[i]["LineID"].ToString()));
                            string lineName = string.Empty;
                            if (dtLine != null && dtLine.Rows.Count > 0)
                            {
                                lineName = dtLine.Rows[0]["LocalName"].ToString();
                            }
                            // Besides line and DPU, the block carries PersonnelID in the fifth
                            // slot and this server's host name and the line name in the text
                            // slots.
                            object[] objs = new object[] { (ulong)0x08000000, (ulong)0x008000000000, dt.Rows[i]["LineID"].ToString(), dt.Rows[i]["DPUID"].ToString(), PersonnelID, 0, 0, 0, 0, 0, Dns.GetHostName(), lineName, "" };
                            Socket.TCommBlock Blk = Socket.Combination(objs);
                            byte[] bBlk = Socket.StructToBytes(Blk);
                            networkStream.Write(bBlk, 0, bBlk.Length);
                            ErrCode = "0";
                            ErrMsg = "success";
                            // One operator-log entry is written per block sent, all with zero IDs
                            // and the host name.
                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnelID:" + PersonnelID, 0, 0, 0, Dns.GetHostName());
                        }
                        networkStream.Close();
                        networkStream.Dispose();
                        // True means every row was sent; an exception on any row jumps to the
                        // catch and the method returns false, even if earlier rows were already
                        // written.
                        ret = true;
                        client.Close();
                    }
                    else
                    {
                        // Login failure leaves ret false.
                        ErrCode = "-4";
                        ErrMsg = "message：link access system failure";
                    }
                }
                catch (Exception ex)
                {
                    ErrCode = "-4";
                    ErrMsg = "message：link access system failure";
                    ErrorLog.Write("PersonnelID:" + PersonnelID + "DownloadDPUByPersonnel,exception：" + ex.Message);
                }
                #endregion
            }
            else
            {
                // A person with no security-group detail is logged and reported as false.
                ErrCode = "-1";
                ErrMsg = "message：no data of security";
                ErrorLog.Write("PersonnelID:" + PersonnelID + "没有权限数据");
            }
            return ret;
        }
        /// <summary>
        /// 获取某设备下某门点的开门时间组和名称
        /// </summary>
        /// <param name="lineid"></param>
        /// <param name="dpuid"></param>
        /// <param name="dotid"></param>
        /// <returns></returns>
        public static Dictionary<string, string[]> GetDoorATGInfo(int lineid, int dpuid, int dotid)
        {
            // Reads the DoorATG blob of one DPU and decodes, for one door dot, 15 time-group names
            // and 15 groups of seven schedules. The result holds "Name" (15 strings) and "Time"
            // (105 strings); on any failure it is returned with whatever keys were added before
            // the error.
            Dictionary<string, string[]> dicAllDay = new Dictionary<string, string[]>();
            // One door's names take 15 records of 21 bytes, 315 bytes in all.
            byte[] byteNameDoorATG = new byte[15 * 21];
            // One door's schedules take 15 groups of 7 slots at 6 bytes each, 630 bytes in all.
            byte[] byteTimeDoorATG = new byte[7 * 15 * 6];
            string[] stArrName = new string[15]; //名称
            // 105 schedule strings, filled in blob order, seven per time group.
            string[] stArrTime = new string[15 * 7];//时间
            DataTable dt = new DataTable();//门禁时间组列表
            dt.Columns.Add("timeid", typeof(string));
            dt.Columns.Add("timename", typeof(string));
            dt.Columns.Add("updtime", typeof(string));
            dt.Columns.Add("desc", typeof(string));
            dt.Columns.Add("operflag", typeof(string));
            try
            {
                // The DPU row is fetched by both keys; the RowFilter applied afterwards narrows
                // the same view again on the same keys.
                QueryModel query = new QueryModel("dbo.Access_Dpues");
                query.Add("LineID", lineid, MADTL.QueryType.Equal);
                query.Add("DpuID", dpuid, MADTL.QueryType.Equal);
                DataTable dtDatabase = ServiceFactory.CommQueryBLL.GetData(query);
                if (dtDatabase != null && dtDatabase.Rows.Count > 0)
                {
                    dtDatabase.DefaultView.RowFilter = "lineid=" + lineid + " and dpuid=" + dpuid;
                    // Splits the blob into "Time" (first 5040 bytes) and "Name" (next 2520 bytes).
                    Dictionary<string, byte[]> dic = DecreaseBytes(dtDatabase.DefaultView);
                    // These zero-filled buffers stay in use when the dictionary has no keys,
                    // because the lookup below throws and the empty catch keeps them.
                    byte[] DoorATG_name = new byte[2520];//门禁时间组名长
                    byte[] DoorATG_time = new byte[5040];//时间组长
                    try
                    {
                        DoorATG_name = dic["Name"];
                        DoorATG_time = dic["Time"];
                    }
                    catch
                    {
                    }
                    //截取--时间组名称
                    #region 时间组名名称
                    for (int i = 0; i < 15 * 21; ++i)
                    {
                        // Each dot owns a 2520/8 = 315-byte slice of the name area: dotid 1 starts
                        // at 0, dotid 3 at 630. A dotid below 1 or above 8 indexes outside the
                        // 2520 bytes and lands in the outer catch, which returns an empty
                        // dictionary.
                        byteNameDoorATG[i] = DoorATG_name[i + ((dotid - 1) * 2520) / 8];
                    }
                    #endregion
                    //截取--时间组时间
                    for (int i = 0; i < 15 * 6 * 7; ++i)
                    {
                        // Each dot owns a 5040/8 = 630-byte slice of the time area, e.g. dotid 2
                        // starts at 630.
                        byteTimeDoorATG[i] = DoorATG_time[i + ((dotid - 1) * 5040) / 8];
                    }
                    #region 取时间组名称
                    StringBuilder sb = new StringBuilder("");
                    byte[] binName = new byte[21];
                    object tObj = null;
                    int k = 0;
                    // Bytes are gathered into 21-byte records; a record is complete when i % 21 ==
                    // 20, i.e. at i = 20, 41, and so on up to 314, giving exactly 15 names.
                    for (int i = 0; i < byteNameDoorATG.Length; i++)
                    {
                        binName[i % 21] = byteNameDoorATG[i];
                        if (i != 0 && i % 21 == 20)
                        {
                            // The first byte of each record is skipped and the next 20 are decoded
                            // with the system's default code page; NUL padding is then removed.
                            tObj = System.Text.Encoding.Default.GetString(binName, 1, 20);//去掉第一个字节
                            sb.Append(tObj.ToString().Replace("\0", ""));
                            stArrName[k] = sb.ToString();
                            k++;
                            sb = new StringBuilder("");
                        }
                    }
                    // Name strings are added before the schedules are decoded, so an exception
                    // during decoding still leaves "Name" in the result.
                    dicAllDay.Add("Name", stArrName);
                    #endregion
                    //7天时间组：a.取7天开始时间结束时间  b.构造时间数组 —— 00:00-23:59(Sat, Fri, Thu, Wed, Tue, Mon, Sun)
                    //byteTimeDoorATG
                    #region 取7天时间组 开始结束时间

                    byte[] binTimeDoor7 = new byte[6];
                    object tObj1 = null;
                    int k1 = 0;
                    // Bytes are gathered into 6-byte records completed at i % 6 == 5, giving 105
                    // records for the 630 bytes.
                    for (int i = 0; i < byteTimeDoorATG.Length; i++)
                    {
                        binTimeDoor7[i % 6] = byteTimeDoorATG[i];
                        if (i != 0 && i % 6 == 5)
                        {
                            // Each 6-byte record is mapped onto TParklock to read StartTime,
                            // EndTime and the Remark bytes.
                            tObj1 = Socket.BytesToStruct(binTimeDoor7, typeof(Socket.TParklock));

                            int tStartTime = ((Socket.TParklock)tObj1).StartTime;
                            int tEndTime = ((Socket.TParklock)tObj1).EndTime;
                            byte[] tRemark = ((Socket.TParklock)tObj1).Remark;
                            #region 起始时间
                            // The two bytes are swapped before use: a stored 0x3C05 becomes
                            // "3C05", then "053C", i.e. 1340 minutes, shown as 22:20.
                            string BitInfo = Convert.ToString(tStartTime, 16).PadLeft(4, '0').ToUpper();
                            BitInfo = BitInfo.Substring(2) + BitInfo.Substring(0, 2);
                            tStartTime = Convert.ToInt32(BitInfo, 16);
                            int h = 0;
                            int m = 0;
                            // Values are minutes since midnight; zero or negative values print as
                            // 00:00.
                            if (tStartTime > 0)
                            {
                                h = tStartTime / 60;
                                m = tStartTime % 60;
                            }
                            // The string is built as "hh:mm-hh:mm-" and the day list is appended
                            // after the second dash.
                            sb.Append(Convert.ToString(h).PadLeft(2, '0') + ":" + Convert.ToString(m).PadLeft(2, '0') + "-");
                            #endregion
                            #region 结束时间
                            BitInfo = Convert.ToString(tEndTime, 16).PadLeft(4, '0').ToUpper();
                            BitInfo = BitInfo.Substring(2) + BitInfo.Substring(0, 2);
                            tEndTime = Convert.ToInt32(BitInfo, 16);
                            int he = 0;
                            int me = 0;
                            if (tEndTime > 0)
                            {
                                he = tEndTime / 60;
                                me = tEndTime % 60;
                            }
                            sb.Append(Convert.ToString(he).PadLeft(2, '0') + ":" + Convert.ToString(me).PadLeft(2, '0') + "-");
                            #endregion
                            #region 添加时间

                            string xx = string.Empty;
                            // Each Remark byte becomes eight binary digits; at least two bytes are
                            // needed for the 14 characters read below.
                            for (int j = 0; j < tRemark.Length; j++)
                            {
                                xx += Convert.ToString((int.Parse(tRemark[j].ToString())), 2).PadLeft(8, '0');
                            }
                            // Characters 0 to 6 are weekday flags read from right to left:
                            // character 6 is Sunday and character 0 is Saturday, so days are
                            // listed Sun first.
                            string x1 = xx.Substring(0, 7);
                            string x2 = string.Empty;
                            if (x1.Substring(6, 1) == "1")
                            {
                                x2 += "Sun,";
                            }
                            if (x1.Substring(5, 1) == "1")
                            {
                                x2 += "Mon,";
                            }
                            if (x1.Substring(4, 1) == "1")
                            {
                                x2 += "Tue,";
                            }
                            if (x1.Substring(3, 1) == "1")
                            {
                                x2 += "Wed,";
                            }
                            if (x1.Substring(2, 1) == "1")
                            {
                                x2 += "Thu,";
                            }
                            if (x1.Substring(1, 1) == "1")
                            {
                                x2 += "Fri,";
                            }
                            if (x1.Substring(0, 1) == "1")
                            {
                                x2 += "Sat,";
                            }
                            // Characters 7 to 13 are the seven holiday-type flags, with character
                            // 13 giving H1 and character 7 giving H7.
                            string yy = xx.Substring(7, 7);
                            if (yy.Substring(6, 1) == "1")
                            {
                                x2 += "H1,";
                            }
                            if (yy.Substring(5, 1) == "1")
                            {
                                x2 += "H2,";
                            }
                            if (yy.Substring(4, 1) == "1")
                            {
                                x2 += "H3,";
                            }
                            if (yy.Substring(3, 1) == "1")
                            {
                                x2 += "H4,";
                            }
                            if (yy.Substring(2, 1) == "1")
                            {
                                x2 += "H5,";
                            }
                            if (yy.Substring(1, 1) == "1")
                            {
                                x2 += "H6,";
                            }
                            if (yy.Substring(0, 1) == "1")
                            {
                                x2 += "H7,";
                            }
                            // With at least one flag the trailing comma is dropped, giving e.g.
                            // "08:00-17:30-Mon,Tue,H1".
                            if (x2.Length > 0 && x2.Substring(x2.Length - 1) == ",")
                            {
                                x2 = x2.Substring(0, x2.Length - 1);
                                sb.Append(x2);
                                stArrTime[k1] = sb.ToString();
                            }
                            else
                            {
                                // With no flags set, the trailing dash is dropped instead, giving
                                // e.g. "08:00-17:30".
                                stArrTime[k1] = sb.ToString().Substring(0, sb.ToString().Length - 1);
                            }
                            #endregion
                            k1++;
                            // The builder is reset so the next record starts empty.
                            sb = new StringBuilder("");
                        }
                    }
                    // Times are stored in record order, seven consecutive entries per time group.
                    dicAllDay.Add("Time", stArrTime);
                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers must check which keys are present in
                // the returned dictionary.
                ErrorLog.Write("获取门禁时间组异常:", ex);
            }
            return dicAllDay;
        }
        /// <summary>
        /// 截取Byte
        /// </summary>
        /// <param name="dtView"></param>
        private static Dictionary<string, byte[]> DecreaseBytes(DataView dtView)
        {
            // Splits the first row's DoorATG blob into a 5040-byte "Time" array and a 2520-byte
            // "Name" array. An empty DoorATG value, which includes a database null, returns an
            // empty dictionary.
            Dictionary<string, byte[]> ArrBytes = new Dictionary<string, byte[]>();
            // With no blob there is nothing to split, and the caller keeps its zero-filled
            // buffers.
            if (dtView[0]["DoorATG"].ToString() == "") return ArrBytes;
            StringBuilder sb = new StringBuilder("");
            byte[] arrDateTimeGroup = null;
            if (dtView[0]["DoorATG"].ToString() == "" || dtView[0]["DoorATG"] != null)
            {
                arrDateTimeGroup = (byte[])dtView[0]["DoorATG"];
            }
            else
            {
                arrDateTimeGroup = new byte[5040 + 2520];
                for (int i = 0; i < arrDateTimeGroup.Length; i++)
                {
                    arrDateTimeGroup[i] = 0x00;
                }
            }

            //每天43位，7天有301位（7天用6个字节，缺一位）时间组名称有42位
            //构造21字节数组  =》3个7天的时间数组和1个时间组名称的数组  7*21=21*7=147个数组

            #region 对绑定
            #region 时间数组

            byte[] arrDateTimeGroup2 = new byte[5040];
            // The first 5040 bytes are copied as the schedule area; the blob must hold at least
            // 7560 bytes for both copies.
            for (int i = 0; i < 5040; i++)
            {
                arrDateTimeGroup2[i] = arrDateTimeGroup[i];

            }
            // The copy is independent of the blob, so later edits to either array do not affect
            // the other.
            ArrBytes.Add("Time", arrDateTimeGroup2);
            #endregion
            #region 时间组名称
            sb = new StringBuilder("");
            byte[] arrDateTimeGroup3 = new byte[2520];
            // Bytes 5040 to 7559 are moved to positions 0 to 2519 of the name array.
            for (int i = 5040; i < 5040 + 2520; i++)
            {
                arrDateTimeGroup3[i - 5040] = arrDateTimeGroup[i];
            }
            // The caller reads both "Time" and "Name" from this dictionary.
            ArrBytes.Add("Name", arrDateTimeGroup3);
            #endregion

            return ArrBytes;
            #endregion
        }
       
        #endregion
    }
}
