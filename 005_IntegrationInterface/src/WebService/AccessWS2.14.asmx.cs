using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Data;
using System.Configuration;
using MADTL.ORM;
using MADTL.UI;
using System.Net;
using System.Net.Sockets;
using MADTL.Model;
using Integration.Interface.Business;
using Integration.Interface.WebService;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the time zones of one face device as a JSON array whose item shape depends on
        /// FaceDeviceType. A non-superuser passes the rights step if GetOperatorsAccessRight
        /// returns any row for the AppKey; those rows are not matched against LineID or DeviceID
        /// here. Codes: "0" with data, "-1" when QryFaceDeviceTimeZone returns nothing, "-2" bad
        /// ValidCode, "-3" no access rights at all, "-99" service disabled; every failure returns
        /// OutputData "[]".
        /// </summary>
        [WebMethod]
        public string QryFaceAccessTimes(string AppKey, string TimeStamp, int LineID, int DeviceID, string FaceDeviceType, string ValidCode)
        {
            string strRet = "";
            // Inputs, including ValidCode, are written to the error log as they arrive, so the log
            // shows each call even when it fails later.
            ErrorLog.Write("QryFaceAccessTimes,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp + "，LineID:" +
                            LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + "，FaceDeviceType:" + FaceDeviceType +
                            "，ValidCode:" + ValidCode);

            // Sets the database connection used by the ServiceFactory calls from the ConnectString
            // app setting on every call; the setting must be present, because Trim on a missing
            // (null) value throws before any reply is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // strErrCode starts at "0" and later steps run only while it is still "0", so the
            // first failing check decides the code sent back.
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = string.Empty;
            // The service-enabled check runs first, so a disabled service answers "-99" without
            // ValidCode ever being checked.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 checks ValidCode against AppKey and TimeStamp and also returns the
                // operator ID that the superuser comparison below relies on.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    DataTable dtable = null;
                    // The superuser comparison is case-insensitive through ToUpper on both sides;
                    // an AppKey that is empty after trimming skips the rights lookup entirely.
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Only the presence of rows matters here; the table contents are not
                        // filtered against the requested device.
                        dtable = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtable == null || dtable.Rows.Count <= 0)
                        {
                            strErrCode = "-3";
                            strErrMsg = "message：don't have permission to operate this dot";
                        }
                    }
                    if (strErrCode == "0")
                    {
                        // The device is identified by the triple LineID, DeviceID and
                        // FaceDeviceType, and the returned columns differ by type, as read in the
                        // switch below.
                        DataTable dtTimeZone = ServiceFactory.CommQueryBLL.QryFaceDeviceTimeZone(LineID, DeviceID, FaceDeviceType);
                        if (dtTimeZone != null && dtTimeZone.Rows.Count > 0)
                        {
                            strErrCode = "0";
                            strErrMsg = "message：succeed";
                            // Each row is appended as an object followed by a comma, and the last
                            // comma is removed after the loop.
                            strOutputData += "[";
                            for (int i = 0; i < dtTimeZone.Rows.Count; i++)
                            {
                                // NF4000 rows carry three start/end pairs, NF6000 rows a ZoneID
                                // with one BeginTime/EndTime pair, and every other type, listed or
                                // not, gets an empty object per row, so the array length still
                                // equals the row count.
                                switch (FaceDeviceType)
                                {
                                    case "NF4000":
                                        // TimeZoneID is written without quotes, so it appears as a
                                        // JSON number as long as the column text is numeric; the
                                        // name and the six times are quoted strings.
                                        strOutputData += "{\"TimeZoneID\":" + dtTimeZone.Rows[i]["TimeZoneID"].ToString() +
                                                "," +
                                                "\"TimeZoneName\":\"" + dtTimeZone.Rows[i]["TimeZoneName"].ToString() + "\"" + "," +
                                                "\"Start1\":\"" + dtTimeZone.Rows[i]["TimeZoneStart1"].ToString() + "\"" + "," +
                                                "\"End1\":\"" + dtTimeZone.Rows[i]["TimeZoneEnd1"].ToString() + "\"" + "," +
                                                "\"Start2\":\"" + dtTimeZone.Rows[i]["TimeZoneStart2"].ToString() + "\"" + "," +
                                                "\"End2\":\"" + dtTimeZone.Rows[i]["TimeZoneEnd2"].ToString() + "\"" + "," +
                                                "\"Start3\":\"" + dtTimeZone.Rows[i]["TimeZoneStart3"].ToString() + "\"" + "," +
                                                "\"End3\":\"" + dtTimeZone.Rows[i]["TimeZoneEnd3"].ToString() + "\"" + "}" + ",";
                                        break;
                                    case "NF6000":
                                        // ZoneID is likewise unquoted and TimeZoneName, BeginTime
                                        // and EndTime quoted; the NF4000 start/end columns are not
                                        // read for this type.
                                        strOutputData += "{\"TimeZoneID\":" + dtTimeZone.Rows[i]["TimeZoneID"].ToString() + "," +
                                                        "\"TimeZoneName\":\"" + dtTimeZone.Rows[i]["TimeZoneName"].ToString() + "\"" + "," +
                                                        "\"ZoneID\":" + dtTimeZone.Rows[i]["ZoneID"].ToString() + "," +
                                                        "\"BeginTime\":\"" + dtTimeZone.Rows[i]["BeginTime"].ToString() + "\"" + "," +
                                                        "\"EndTime\":\"" + dtTimeZone.Rows[i]["EndTime"].ToString() + "\"" + "}" + ",";
                                        break;
                                    case "NF1000":
                                    case "NF2000":
                                    case "NF3000":
                                    case "NF5000":
                                      strOutputData +=  "{},";
                                      break;
                                    default:
                                       strOutputData += "{},";
                                      break;
                                }
                            }
                            // Length is at least 1 because "[" was appended and every row appends
                            // an object with a trailing comma, so this always drops that last
                            // comma: for two rows "[{..},{..}," becomes "[{..},{..}" and then "]"
                            // closes it.
                            if (strOutputData.Length > 0)
                            {
                                strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                            }
                            strOutputData += "]";
                        }
                        else
                        {
                            // An empty time-zone table is reported as "-1" here, unlike the
                            // personnel list queries, which answer "0" with "[]".
                            strErrCode = "-1";
                            strErrMsg = "message：no data";
                            strOutputData = "[]";
                        }
                    }
                    else
                    {
                        // Reached only after the rights check set "-3"; its message is kept and
                        // the data is an empty array.
                        strOutputData = "[]";
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }
            // OutputData is inserted without quotes, so each path above must leave it as array
            // text, at least "[]".
            strRet = "{\"OutputFlag\":{\"Function\":\"QryFaceAccessTimes\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("QryFaceAccessTimes,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Lists the doors, with direct and visit floor IDs, that one personnel record can access.
        /// Only the service gate and ValidCode are checked; no operator-rights filtering is
        /// applied, and ErrMsg stays empty on success. A null or empty result still answers "0"
        /// with "[]".
        /// </summary>
        [WebMethod]
        public string QryPersonnelAccessDoorList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            string strRet = "";
            ErrorLog.Write("QryPersonnelAccessDoorlist,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                           "，PersonnelID:" + PersonnelID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());


            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    // Each row must provide LineID, DpuID, DotID and DoorATG; DirectFloorID and
                    // VisitFloor are read separately below so that their absence does not drop the
                    // row.
                    DataTable dtQry = ServiceFactory.CommQueryBLL.GetPersonAccessDoorList(PersonnelID);
                    if (dtQry != null && dtQry.Rows.Count > 0)
                    {
                        strOutputData += "[";
                        for (int i = 0; i < dtQry.Rows.Count; i++)
                        {
                            //直达楼层
                            string vPersonIsCrossDept = string.Empty;
                            // When the DirectFloorID column is absent, the value stays an empty
                            // string; VisitFloor, by contrast, falls back to "0".
                            try
                            {
                                vPersonIsCrossDept = dtQry.Rows[i]["DirectFloorID"].ToString();
                            }
                            catch
                            {
                            }

                            //访问楼层
                            string nFloorLevel = string.Empty;
                            try
                            {
                                nFloorLevel = dtQry.Rows[i]["VisitFloor"].ToString();
                            }
                            catch
                            {
                                nFloorLevel = "0";
                            }

                            // The whole object text is evaluated before the append, so a row whose
                            // column read throws is logged and left out entirely rather than
                            // half-written into the output.
                            try
                            {
                                // LineID, DpuID, DotID, DoorAccess and both floor IDs are written
                                // unquoted, so they appear as JSON numbers when the column text is
                                // numeric.
                                strOutputData += "{" + "\"LineID\":" + dtQry.Rows[i]["LineID"].ToString() + "," +
                                                    "\"DpuID\":" + dtQry.Rows[i]["DpuID"].ToString() + "," +
                                                    "\"DotID\":" + dtQry.Rows[i]["DotID"].ToString() + "," +
                                                    "\"DoorAccess\":" + dtQry.Rows[i]["DoorATG"].ToString() + "," +
                                                    "\"DirectFloorID\":" + vPersonIsCrossDept +","+
                                                    "\"VisitFloorID\":" + nFloorLevel +
                                                    "}" + ",";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("QryPersonnelAccessDoorlist,exception:" + ex.Message);
                            }
                        }
                        // After at least one appended object, the last character is that object's
                        // trailing comma, which this removes before the closing bracket.
                        if (strOutputData.Length > 0)
                        {
                            strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                        }
                        strOutputData += "]";
                    }
                    else
                    {
                        strOutputData = "[]";
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }
            // The Function name in the reply is spelled "QryPersonnelAccessDoorlist", with a
            // lower-case l, which is not the same as the web method name.
            strRet = "{\"OutputFlag\":{\"Function\":\"QryPersonnelAccessDoorlist\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("QryPersonnelAccessDoorlist,output:" + strRet);

            return strRet;
        }
        
        /// <summary>
        /// Same flow as QryPersonnelAccessDoorList but over GetPersonAccessLiftList, adding
        /// building and floor fields per row. There is no operator-rights check, failed rows are
        /// logged and skipped, and a null or empty result answers "0" with "[]".
        /// </summary>
        [WebMethod]
        public string QryPersonnelAccessLiftList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            string strRet = "";
            ErrorLog.Write("QryPersonnelAccessLiftList,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                            "，PersonnelID:" + PersonnelID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());


            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    // Each row must provide LineID, DpuID, DotID, DoorATG, FloorID and FloorName;
                    // a missing column makes that row throw and be skipped.
                    DataTable dtQry = ServiceFactory.CommQueryBLL.GetPersonAccessLiftList(PersonnelID);
                    if (dtQry != null && dtQry.Rows.Count > 0)
                    {
                        strOutputData += "[";
                        for (int i = 0; i < dtQry.Rows.Count; i++)
                        {
                            try
                            {
                                // BuildingName and FloorName are both filled from the FloorName
                                // column, so the two fields always carry the same text; FloorID is
                                // unquoted.
                                strOutputData += "{" + "\"LineID\":" + dtQry.Rows[i]["LineID"].ToString() + "," +
                                                "\"DpuID\":" + dtQry.Rows[i]["DpuID"].ToString() + "," +
                                                "\"DotID\":" + dtQry.Rows[i]["DotID"].ToString() + "," +
                                                "\"DoorAccess\":" + dtQry.Rows[i]["DoorATG"].ToString() + "," +
                                                "\"BuildingName\":\"" + dtQry.Rows[i]["FloorName"].ToString() + "\"" + "," +
                                                "\"FloorID\":" + dtQry.Rows[i]["FloorID"].ToString() + "," +
                                                "\"FloorName\":\"" + dtQry.Rows[i]["FloorName"].ToString() + "\"" +
                                                "}" + ",";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("QryPersonnelAccessLiftList,exception:" + ex.Message);
                            }
                        }
                        // The test is Length > 1, so a lone "[" left when every row failed is not
                        // trimmed and the result becomes "[]"; with appended rows, "[{a},{b},"
                        // loses its final comma.
                        if (strOutputData.Length > 1)
                        {
                            strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                        }
                        strOutputData += "]";
                    }
                    else
                    {
                        strOutputData = "[]";
                    }
                }
                else
                {
                    strErrCode = "-2";
                    strErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }
            // On success ErrMsg stays empty, since nothing in the success path assigns it.
            strRet = "{\"OutputFlag\":{\"Function\":\"QryPersonnelAccessLiftList\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("QryPersonnelAccessLiftList,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Saves an access-time setting for one dot and then sends every matching controller a
        /// command. Any validated non-superuser with a non-empty AppKey is refused with "-3", so
        /// only the superuser, or an empty AppKey that passes ValidateMD5, reaches the save.
        /// TimaName is split on commas and TimeContent on semicolons before SetDoorATGInfo packs
        /// them, with LineID, DpuID and DotID, into the bytes stored by
        /// CommQueryBLL.SetAccessTimes.
        /// </summary>
        [WebMethod]
        public string SetAccessTimes(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string TimaName, string TimeContent, string ValidCode)
        {
            ErrorLog.Write("SetAccessTimes,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                            ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // OutputData never changes in this method, so every reply carries an empty array.
            string strOutputData = "[]";
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    // Unlike the query methods there is no rights lookup here: every non-superuser
                    // with a non-empty AppKey is refused outright.
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        strErrCode = "-3";
                        strErrMsg = "message：don't have permission to operate this";
                    }
                    if (strErrCode == "0")
                    {
                        char[] chr1 = { ',' };
                        char[] chr2 = { ';' };
                        // The arrays come straight from String.Split, so an empty TimaName yields
                        // one empty element rather than none.
                        byte[] DoorATGInfo = SetDoorATGInfo(LineID, DpuID, DotID, TimaName.Split(chr1), TimeContent.Split(chr2));
                        DataTable dtQry = ServiceFactory.CommQueryBLL.SetAccessTimes(LineID, DpuID, DoorATGInfo);
                        // The save counts as successful only when the returned table has at least
                        // one row; null or empty gives "-1" and nothing is sent to controllers.
                        if (dtQry != null && dtQry.Rows.Count > 0)
                        {
                            strErrCode = "0";
                            strErrMsg = "message：success";

                            QueryModel model = new QueryModel("v_Access_CtrlList");
                            if (LineID >= 0)
                            {
                                model.Add("LineID", LineID);
                            }
                            if (DpuID > 0)
                            {
                                model.Add("DpuID", DpuID);
                            }

                            DataTable dtDPUList = ServiceFactory.CommQueryBLL.GetData(model);
                            // One TCP connection is opened and its stream taken before login; the
                            // same stream carries the command for every controller and is closed
                            // after the loop.
                            TcpClient client = new TcpClient();
                            Socket.GetTcpClient(client);
                            NetworkStream stream = client.GetStream();
                            // The login password is looked up per AppKey, and the login must
                            // succeed before any command is written.
                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(client, AppKey, pwd))
                            {
                                // With no matching controllers nothing is sent, and the reply
                                // keeps "0" with "message：success" from the save step.
                                for (int i = 0; i < dtDPUList.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // LocalName is read per controller row and used both as a
                                        // command field and in the operator log.
                                        string strPCName = dtDPUList.Rows[i]["LocalName"].ToString();

                                        // The initial 0x4000000 and 4 are overwritten by every
                                        // branch of the switch, including default, so each command
                                        // goes out with Action 8.
                                        UInt64 DotID64 = 0x4000000;
                                        UInt32 Action = 4;
                                        // Each dot maps to one bit: dot n gives 0x400000 shifted
                                        // left by n - 1, so dot 3 gives 0x1000000 and dot 8 gives
                                        // 0x20000000; any other DotID gets the dot 1 bit.
                                        switch (DotID)
                                        {
                                            case 1:
                                                DotID64 = 0x400000;
                                                Action = 8;
                                                break;
                                            case 2:
                                                DotID64 = 0x800000;
                                                Action = 8;
                                                break;
                                            case 3:
                                                DotID64 = 0x1000000;
                                                Action = 8;
                                                break;
                                            case 4:
                                                DotID64 = 0x2000000;
                                                Action = 8;
                                                break;
                                            case 5:
                                                DotID64 = 0x4000000;
                                                Action = 8;
                                                break;
                                            case 6:
                                                DotID64 = 0x8000000;
                                                Action = 8;
                                                break;
                                            case 7:
                                                DotID64 = 0x10000000;
                                                Action = 8;
                                                break;
                                            case 8:
                                                DotID64 = 0x20000000;
                                                Action = 8;
                                                break;
                                            default:
                                                DotID64 = 0x400000;
                                                Action = 8;
                                                break;
                                        }
                                        // Fields in order: Action, the dot bit mask, the
                                        // controller row's LineID and DPUID as strings, six zeros,
                                        // this host's name, the row's LocalName and an empty
                                        // string.
                                        object[] Parameters1 ={Action, 
															  DotID64, 
															  dtDPUList.Rows[i]["LineID"].ToString(), 
															  dtDPUList.Rows[i]["DPUID"].ToString(), 
															  0, 
															  0, 
															  0, 
															  0, 
															  0, 
															  0, 
															  Dns.GetHostName(), //工作站名
															  strPCName, //工作站名
															  ""
														  };
                                        // Socket.Combination and Socket.StructToBytes turn the
                                        // parameter list into the byte buffer written whole to the
                                        // shared stream.
                                        byte[] buffer = Socket.StructToBytes(Socket.Combination(Parameters1));
                                        stream.Write(buffer, 0, buffer.Length);
                                        // Each successful write resets the code to "0", so when
                                        // some controllers fail the reply reflects only the last
                                        // controller processed.
                                        strErrCode = "0";
                                        strErrMsg = "success";
                                        // The operator log clamps negative LineID, DpuID and DotID
                                        // to 0 and records the target controller's LocalName as
                                        // the PC name.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", (LineID < 0 ? 0 : LineID), (DpuID < 0 ? 0 : DpuID), (DotID < 0 ? 0 : DotID), strPCName);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A failure for one controller is logged with "-4" and the
                                        // loop moves on to the next one.
                                        strErrCode = "-4";
                                        strErrMsg = "message：link access system failure";
                                        ErrorLog.Write("SetAccessTimes DownloadDPU,exception：" + ex.Message);
                                    }
                                }
                                // Stream and client are closed only on this path, after every
                                // controller has been tried.
                                stream.Close();
                                stream.Dispose();
                                client.Close();
                            }
                            else
                            {
                                // Login failure is reported as "-3", the same code as the
                                // permission refusal above; only ErrMsg tells them apart.
                                strErrCode = "-3";
                                strErrMsg = "message：login access system failure";
                            }
                        }
                        else
                        {
                            strErrCode = "-1";
                            strErrMsg = "message：save failure";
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
            string strRet = "{\"OutputFlag\":{\"Function\":\"SetAccessTimes\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetAccessTimes,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Changes the validity date-time of one card. CardNo and ValidTime are checked first, then
        /// the card must exist before ValidCode is checked, so an unknown card is reported as "-3"
        /// even when the code is also wrong. Non-superusers may only change cards whose personnel
        /// appear in their department rights.
        /// </summary>
        [WebMethod]
        public string SetCardValidTime(string AppKey, string TimeStamp, string CardNo, string ValidTime, string ValidCode)
        {
            ErrorLog.Write("SetCardValidTime,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CardNo：" +
                            CardNo + "，ValidTime：" + ValidTime);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = "[]";


            // Here the input checks and the card lookup run inside the service gate but ahead of
            // ValidateMD5.
            if (DataCatch.ValidateSuppportWebService())
            {
                try
                {
                    // The parse only tests that CardNo is an unsigned 64-bit number; the result is
                    // discarded and the original string is used for lookup and update. Non-numeric
                    // text, a negative value or one beyond UInt64.MaxValue lands in the catch.
                    Int64 tmpcardno = (Int64)UInt64.Parse(CardNo);
                }
                catch (Exception ex)
                {
                    strErrCode = "-1";
                    strErrMsg = "message：card no is out of range";
                }

                // Both input checks run regardless of each other; when both fail, the ValidTime
                // error "-2" overwrites the card-number error.
                string dtValid = string.Empty;
                try
                {
                    // Any text DateTime.Parse accepts under the server's current culture is
                    // rewritten in the single "yyyy-MM-dd HH:mm:ss" 24-hour form before it is
                    // stored.
                    dtValid = DateTime.Parse(ValidTime).ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch (Exception ex)
                {
                    strErrCode = "-2";
                    strErrMsg = "message：ValidTime parameter format error.";
                }

                // Only when both inputs parsed does the method touch the database.
                if (strErrCode == "0")
                {
                    // The card is looked up with -1 as the first argument, and only the first
                    // matching row's PersonnelID is used for the rights check.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetCardInfos2(-1, CardNo);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        int personnelId = int.Parse(dt.Rows[0]["PersonnelID"].ToString());
                        if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                        {
                            DataTable dtable = null;
                            if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                            {
                                // Refusal occurs when the result holds fewer than two tables or
                                // when the card's PersonnelID is not among the rows of the second
                                // table.
                                TabList deptPersonTL = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                                if (deptPersonTL != null && deptPersonTL.Count > 1)
                                {
                                    dtable = deptPersonTL.TableArray[1]; //All personnel of departments which the operators can operate.
                                    // The Select filter is built from the parsed integer, so it is
                                    // always a plain numeric comparison.
                                    if (dtable.Select("PersonnelID=" + personnelId.ToString()).Length == 0)
                                    {
                                        strErrCode = "-3";
                                        strErrMsg = "message：don't have permission to operate this personnel card info";
                                    }
                                }
                                else
                                {
                                    strErrCode = "-3";
                                    strErrMsg = "message：don't have permission to operate this personnel card info";
                                }
                            }
                            if (strErrCode == "0")
                            {
                                DataTable dtQry = ServiceFactory.CommQueryBLL.SetCardValidTime(CardNo, dtValid);
                                // Rows.Count >= 0 holds for any table, so only a null result from
                                // SetCardValidTime yields "-7".
                                if (dtQry != null && dtQry.Rows.Count >= 0)
                                {
                                    strErrCode = "0";
                                    strErrMsg = "success";
                                }
                                else
                                {
                                    strErrCode = "-7";
                                    strErrMsg = "message：operate failure";
                                }
                            }
                            else
                            {
                                // Reached when the department check above set "-3"; the reply then
                                // carries "-4" with this message instead.
                                strErrCode = "-4";
                                strErrMsg = "message：type of operate is incorrect";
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
                        strErrCode = "-3";
                        strErrMsg = "message：card no is not exist";
                    }
                }
            }
            else
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            string strRet = "{\"OutputFlag\":{\"Function\":\"SetCardValidTime\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetCardValidTime,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Changes a department's access to one door through SetDeptATGDetail, with OperateType
        /// passed through unchanged. The status column of the first result row picks the reply: "0"
        /// success, "1" already has access (-2), "2" department missing (-3), "3" dot missing (-4),
        /// "4" DoorATG missing (-5), "5" lacks this access (-6). An unlisted status leaves "0" with
        /// an empty ErrMsg, and "-2" also means a bad ValidCode, so callers must read ErrMsg.
        /// </summary>
        [WebMethod]
        public string SetDeptAccessDoorList(string AppKey, string TimeStamp, int OperateType, int DeptID, int LineID, int DpuID, int DotID, int DoorAccess, string ValidCode)
        {
            string strRet = "";
            ErrorLog.Write("SetDeptAccessDoorList,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                          "，OperateType:" + OperateType.ToString() + "，DeptID:" + DeptID.ToString() +
                          "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());


            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = "[]";

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
                {
                    DataTable dtable = null;
                    // For a non-superuser the rights table must exist and contain this exact dot;
                    // an empty or null table refuses with "-3".
                    if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        dtable = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtable != null && dtable.Rows.Count > 0)
                        {
                            if (dtable.Select("LineID=" + LineID + " and DpuID=" + DpuID + " and DotID=" + DotID).Length == 0)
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
                    }
                    if (strErrCode == "0")
                    {
                        // DoorAccess and OperateType are passed straight to the database call;
                        // their meaning is decided there, not here.
                        DataTable dtQry = ServiceFactory.CommQueryBLL.SetDeptATGDetail(DeptID, LineID, DpuID, DotID, DoorAccess, OperateType);
                        if (dtQry != null && dtQry.Rows.Count > 0)
                        {
                            switch (dtQry.Rows[0]["status"].ToString())
                            {
                                case "0":
                                    strErrCode = "0";
                                    strErrMsg = "message：succeed";
                                    // Only status "0" applies the department's access, reusing the
                                    // caller's AppKey, TimeStamp and ValidCode with the fixed
                                    // arguments true and 1; ApplyDeptATG's return value is not
                                    // used.
                                    ApplyDeptATG(AppKey, TimeStamp, DeptID, true, 1, ValidCode);
                                    break;
                                case "1":
                                    strErrCode = "-2";
                                    strErrMsg = "message：department already have this access";
                                    break;
                                case "2":
                                    strErrCode = "-3";
                                    strErrMsg = "message：department is not exist";
                                    break;
                                case "3":
                                    strErrCode = "-4";
                                    strErrMsg = "message：not exist this dot";
                                    break;
                                case "4":
                                    strErrCode = "-5";
                                    strErrMsg = "message：this dooratg is not exist";
                                    break;
                                case "5":
                                    strErrCode = "-6";
                                    strErrMsg = "message：department don't have this access";
                                    break;
                            }
                        }
                        else
                        {
                            strErrCode = "-1";
                            strErrMsg = "message：failure";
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
            strRet = "{\"OutputFlag\":{\"Function\":\"SetDeptAccessDoorList\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetDeptAccessDoorList,output:" + strRet);
            return strRet;
        }

        /// <summary>
        /// Writes a new password into one door's block of a controller's stored configuration,
        /// saves the block back, then sends that controller a command with the door's bit. Only the
        /// service gate and ValidCode are checked. If the configuration row is missing, or the save
        /// returns nothing or a non-zero error, the reply still carries "0" with an empty ErrMsg.
        /// </summary>
        [WebMethod]
        public string SetDoorProperties(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Password, string ValidCode)
        {
            ErrorLog.Write("SetDoorProperties,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                           "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + "，DotID:" + DotID.ToString() +
                           "，Password:******" + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strRet = "";
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string pwd = string.Empty;
            string strOutputData = "[]";

            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            else
            {
                // The configuration is read by line and controller; the door count is parsed but
                // the door index below is not checked against it.
                QueryModel model = new QueryModel("v_ws_GetDpuCFG");
                model.Add("lineid", LineID);
                model.Add("dpuid", DpuID);
                DataTable dtCFG = ServiceFactory.CommQueryBLL.GetData(model);
                if (dtCFG != null && dtCFG.Rows.Count > 0)
                {
                    int DotCount = int.Parse(dtCFG.Rows[0]["doorcount"].ToString());
                    // The doorcfg blob is indexed in 32-byte steps per door, so door n's block
                    // starts at (n - 1) * 32; DotID must be at least 1 and its block must lie
                    // inside the array, or the writes below throw.
                    byte[] CFGBuf = (byte[])dtCFG.Rows[0]["doorcfg"];

                    // Password is padded to 8 digits and split into four two-character pairs
                    // stored in bytes 10 to 13 of the door's block: 1234 becomes "00001234", pairs
                    // "00","00","12","34", written for DotID 2 at bytes 42 to 45. A longer value
                    // such as 123456789 uses only its first 8 digits.
                    string Password2 = Password.ToString().PadLeft(8, '0');
                    CFGBuf[(DotID - 1) * 32 + 10] = (byte)StringUnit.HexToDecimal(Password2.Substring(0, 2));
                    CFGBuf[(DotID - 1) * 32 + 11] = (byte)StringUnit.HexToDecimal(Password2.Substring(2, 2));
                    CFGBuf[(DotID - 1) * 32 + 12] = (byte)StringUnit.HexToDecimal(Password2.Substring(4, 2));
                    CFGBuf[(DotID - 1) * 32 + 13] = (byte)StringUnit.HexToDecimal(Password2.Substring(6, 2));
                    // CFGBuf is the same array held by the DataTable row, changed in place and
                    // then written back whole through updateDpuCFG.
                    DataTable dtResult = ServiceFactory.CommQueryBLL.updateDpuCFG(LineID, DpuID, CFGBuf);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // The controller is contacted only when the update reports error "0".
                        if (dtResult.Rows[0]["error"].ToString() == "0")
                        {
                            TcpClient client = new TcpClient();

                            Socket.GetTcpClient(client);
                            pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            // A failed login gives "-3" and nothing is sent.
                            if (!Socket.LoginSphinx(client, AppKey, pwd))
                            {
                                strErrCode = "-3";
                                strErrMsg = "message：login access system failure";
                            }
                            else
                            {
                                ErrorLog.Write("GetTcpClient,连接开始5");
                                // The workstation name comes from the line's LocalName, and stays
                                // empty if GetLines returns no row.
                                DataTable aa = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                string pcname = string.Empty;
                                if (aa != null && aa.Rows.Count > 0)
                                {
                                    pcname = aa.Rows[0]["LocalName"].ToString();
                                }
                                // Door n maps to 0x40 shifted left by n - 1, so door 4 gives
                                // 0x200; a DotID outside 1 to 8 keeps the door 1 value 0x40.
                                UInt64 DotID64 = 0x40;
                                switch (DotID)
                                {
                                    case 1:
                                        DotID64 = 0x40;
                                        break;
                                    case 2:
                                        DotID64 = 0x80;
                                        break;
                                    case 3:
                                        DotID64 = 0x100;
                                        break;
                                    case 4:
                                        DotID64 = 0x200;
                                        break;
                                    case 5:
                                        DotID64 = 0x400;
                                        break;
                                    case 6:
                                        DotID64 = 0x800;
                                        break;
                                    case 7:
                                        DotID64 = 0x1000;
                                        break;
                                    case 8:
                                        DotID64 = 0x2000;
                                        break;
                                }
                                // Same layout as the command in SetAccessTimes, but Action is the
                                // literal 8 and LineID and DpuID are passed as integers from the
                                // arguments rather than strings from a table row.
                                object[] Parameters1 ={8,
                                                     DotID64,
                                                      LineID,    
                                                      DpuID,   
                                                      0,
                                                      0,
                                                      0,
                                                      0,
                                                      0,
                                                      0,
                                                      Dns.GetHostName(),  //工作站名
                                                      pcname,
                                                      ""
                                                  };
                                ErrorLog.Write("SetDoorProperties,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString());
                                byte[] buffer = Socket.StructToBytes(Socket.Combination(Parameters1));
                                // The buffer is written on the client's stream and the client is
                                // closed right after; the operator log then records this host's
                                // name as the PC name.
                                client.GetStream().Write(buffer, 0, buffer.Length);
                                strErrCode = "0";
                                strErrMsg = "success";
                                client.Close();
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "SetDoorProperties", LineID, DpuID, DotID, Dns.GetHostName());
                            }
                        }
                    }
                }
            }
            strRet = "{\"OutputFlag\":{\"Function\":\"SetDoorProperties\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetDoorProperties,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Renames one dot through SetDotName in the database. Only the service gate and ValidCode
        /// are checked. A null or empty result gives "-3"; error "0" is success, "-1" means the dot
        /// does not exist, and any other value leaves "0" with an empty ErrMsg.
        /// </summary>
        [WebMethod]
        public string SetDotName(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string DotName, string ValidCode)
        {
            ErrorLog.Write("SetDotName,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp +
                            "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" +
                            DotID.ToString() + "，DotName：" + DotName + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = "[]";

            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            else
            {
                // The dot is addressed by the triple LineID, DpuID, DotID, and only the first
                // result row's error column is read.
                DataTable dt = ServiceFactory.CommQueryBLL.SetDotName(LineID, DpuID, DotID, DotName);
                if (dt == null || dt.Rows.Count <= 0)
                {
                    strErrCode = "-3";
                    strErrMsg = "message：set failure!";
                }
                else
                {
                    string error = dt.Rows[0]["error"].ToString();
                    switch (error)
                    {
                        case "0":
                            strErrCode = "0";
                            strErrMsg = "SUCCESS";
                            break;
                        case "-1":
                            strErrCode = "-1";
                            strErrMsg = "message：dot is not exist!";
                            break;
                    }
                }
            }
            string strRet = "{\"OutputFlag\":{\"Function\":\"SetDotName\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetDotName,output:" + strRet);

            return strRet;
        }

        /// <summary>
        /// Applies SetFaceSecurityGroupItem for the given group, line, device and device type, with
        /// OperateType passed through. An invalid ValidCode answers "-3" here, the same code as the
        /// superuser refusal, not the "-2" used elsewhere. Only the superuser, or an empty AppKey
        /// that passes ValidateMD5, gets past the rights check. Error "-1" reports existing data
        /// and "-2" missing data; any other value leaves "0" with an empty ErrMsg.
        /// </summary>
        [WebMethod]
        public string SetFaceSecurityGroupItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DeviceID, string FaceDeviceType, string ValidCode)
        {
            string strRet = "";
            ErrorLog.Write("SetFaceSecurityGroupItem,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp +
                          "，OperateType:" + OperateType.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，LineID:" +
                          LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + ",FaceDeviceType：" + FaceDeviceType +
                          ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string operatorID = string.Empty;
            string strOutputData = "[]";

            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorID))
            {
                strErrCode = "-3";
                strErrMsg = "message：invalid validcode";
            }
            else
            {
                // No rights lookup is done: every non-superuser with a non-empty AppKey is
                // refused.
                if (AppKey.Trim().Length > 0 && operatorID.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    strErrCode = "-3";
                    strErrMsg = "message：you don't have permission to operate Access Security Groups.";
                }
                if (strErrCode == "0")
                {
                    DataTable dtResult = ServiceFactory.CommQueryBLL.SetFaceSecurityGroupItem(OperateType, SecurityGroupID, LineID, DeviceID, FaceDeviceType);
                    // A null or empty result from the save gives "-1", the same code as the
                    // data-already-exists case.
                    if (dtResult == null || dtResult.Rows.Count <= 0)
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：save failure";
                    }
                    else
                    {
                        string error = dtResult.Rows[0]["error"].ToString();
                        switch (error)
                        {
                            case "0":
                                strErrCode = "0";
                                strErrMsg = "message：success";
                                // The download runs only after the database step succeeds, with
                                // the same arguments as this call; its result does not change the
                                // reply.
                                DownloadFaceDPUBySecurityGroup(AppKey, TimeStamp, OperateType, SecurityGroupID, LineID, DeviceID, FaceDeviceType, ValidCode);
                                break;
                            case "-1":
                                strErrCode = "-1";
                                strErrMsg = "message：data already exists!";
                                break;
                            case "-2":
                                strErrCode = "-2";
                                strErrMsg = "message：data not exists!";
                                break;
                        }
                    }
                }
            }
            // OutputData is never reassigned here, so the reply always ends with an empty array.
            strRet = "{\"OutputFlag\":{\"Function\":\"SetFaceSecurityGroupItem\",\"ErrCode\":\"" + strErrCode + "\",\"ErrMsg\":\"" + strErrMsg + "\"},\"OutputData\":" + strOutputData + "}";
            ErrorLog.Write("SetFaceSecurityGroupItem,output:" + strRet);
            return strRet;
        }

    }

}
