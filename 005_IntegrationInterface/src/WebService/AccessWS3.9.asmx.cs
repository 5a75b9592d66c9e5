/*
 * Serves XML-string answers for supply-money records, device time zones, and a person's door and
 * lift rights, plus static helpers that read and build a 7560-byte controller block. Each web
 * method takes the same path: log the input, set the business connection string, check that the
 * web service is enabled, check the caller's code through ValidateMD5, query through
 * ServiceFactory.CommQueryBLL, then concatenate rows into a Head/Body envelope that is logged and
 * returned. ErrCode "0" means success, "-1" no data, "-2" a failed code check, "-3" missing
 * operator rights, and "-99" a disabled service. ReleaseBytes and SetDoorATGInfo use one layout:
 * 840 six-byte time records followed by 120 names of 21 bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Configuration;

using Integration.Interface.Business;

using MADTL.UI;
using Midevel;


namespace Integration.Interface.WebService
{
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns supply-money rows for a time range, department and card number. PageIdx and
        /// NumPerPage go unchanged to qryEaterySupplyDetail, and every row of the returned
        /// ResultDataTable becomes one Item element.
        /// </summary>
        [WebMethod]
        public string QryEaterySupplyDetail(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int DeptID, string CardNo, int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEaterySupplyDetail,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // sErrCode starts at "0" and each failing check below overwrites it. sbody collects
            // the Item elements and stays empty on every failure path.
            string sErrCode = "0";
            string sErrMsg = string.Empty;
            string sbody = string.Empty;
            string g = string.Empty;
            string returnXml = string.Empty;

            // The connection string is set on every call, before any query runs. A missing
            // ConnectString app setting makes Trim throw a NullReferenceException, which leaves
            // the method unhandled.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//初始化连接变量

            // This is the service-level switch. When it returns false, the method answers -99
            // without checking the code or touching data.
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // When MD5 checking is turned off in configuration, ValidateMD5 returns true
                // without looking at the code, so this branch is then always taken.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out g))
                {
                    #region 获取数据

                    // A null result and a TotalRecord of zero both lead to the same -1 "no data"
                    // answer below.
                    Integration.Business.Facade.Entity.InfoFacadePageingUnit InfoFpU = ServiceFactory.CommQueryBLL.qryEaterySupplyDetail(StartTime, EndTime, DeptID, CardNo, PageIdx, NumPerPage);
                    if (InfoFpU != null)
                    {
                        if (InfoFpU.TotalRecord > 0)
                        {
                            DataTable dt = InfoFpU.ResultDataTable;

                            // Each row is built inside its own try. A row whose SupplyTime cannot
                            // be parsed, or that lacks a column, is logged and left out, and the
                            // remaining rows still go into the reply.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // SupplyTime is parsed with the server's current culture and
                                    // rewritten as yyyy-MM-dd HH:mm:ss. CardNo, SupplyMoney,
                                    // GroupID and GroupName pass through
                                    // Business.StringUnit.GetXmlValue; the other fields are
                                    // inserted as read.
                                    sbody = sbody + "<Item>" +
                                               "<SupplyTime>" + DateTime.Parse(dt.Rows[i]["SupplyTime"].ToString()).ToString(@"yyyy-MM-dd HH:mm:ss") + "</SupplyTime>" +
                                               "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                               "<DeptName>" + dt.Rows[i]["DeptName"].ToString() + "</DeptName>" +
                                               "<CardNo>" + Business.StringUnit.GetXmlValue(dt.Rows[i]["CardNO"].ToString()) + "</CardNo>" +
                                               "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>" +
                                               "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>" +
                                               "<SupplyMoney>" + Business.StringUnit.GetXmlValue(dt.Rows[i]["SupplyMoney"].ToString()) + "</SupplyMoney>" +
                                               "<GroupID>" + Business.StringUnit.GetXmlValue(dt.Rows[i]["GroupID"].ToString()) + "</GroupID>" +
                                               "<GroupName>" + Business.StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"+
                                               "</Item>";
                                }
                                catch (Exception exp)
                                {
                                    // Only the exception message and the query filters are logged;
                                    // the failing row's index is not.
                                    ErrorLog.Write("QryEaterySupplyDetail,exception:" + exp.Message + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo);
                                }
                            }

                            // Success is judged by the built text rather than TotalRecord. If
                            // every row failed inside the try, the answer is -1 even though the
                            // query reported records.
                            if (sbody.Trim().Length > 0)
                            {
                                sErrCode = "0";
                                sErrMsg = "Success";
                            }
                            else
                            {
                                sErrCode = "-1";
                                sErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            sErrCode = "-1";
                            sErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        sErrCode = "-1";
                        sErrMsg = "message：no data";
                    }
                    #endregion
                }
                else
                {
                    sErrCode = "-2";
                    sErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                sErrCode = "-99";
                sErrMsg = "message：don't have permission to use the web service";
            }

            // The envelope is assembled on every path, so the Head is present even when Body is
            // empty. The whole reply is logged before it is returned.
            returnXml = "<Integration><QryEaterySupplyDetail><Head><ErrCode>" + sErrCode + "</ErrCode><ErrMsg>" + sErrMsg + "</ErrMsg></Head><Body>" + sbody + "</Body></QryEaterySupplyDetail></Integration>";
            ErrorLog.Write("QryEaterySupplyDetail,output:" + returnXml);
            return returnXml;
        }

        /// <summary>
        /// NF OR FK通行时段配置信息
        /// </summary>
        /// <param name="LineID"></param>
        /// <param name="DeviceID"></param>
        /// <param name="FaceDeviceType"></param>
        /// <returns></returns>
        [WebMethod]
        public string QryFaceAccessTimes(string AppKey, string TimeStamp, int LineID, int DeviceID, string FaceDeviceType, string ValidCode)
        {
            string returnXml = "";
            // The input, including ValidCode, is logged before any check runs.
            ErrorLog.Write("QryFaceAccessTimes,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp + "，LineID:" + LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + "，FaceDeviceType:" + FaceDeviceType + "，ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//初始化连接变量

            string sErrCode = "0";
            string sErrMsg = string.Empty;
            string g = string.Empty;
            string Body = string.Empty;

            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out g))
                {
                    #region   get table data

                    DataTable qryTable = null;
                    // Operator rights are checked only when an AppKey is given and the group from
                    // ValidateMD5 differs from the configured super user, compared through ToUpper
                    // on both sides. With MD5 checking off, ValidateMD5 sets g to the upper-cased
                    // super user name, so this check is skipped.
                    if (AppKey.Trim().Length > 0 && g.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        qryTable = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        // An operator with no access-right rows gets -3, and the device query
                        // below is not run.
                        if (qryTable == null || qryTable.Rows.Count <= 0)
                        {
                            sErrCode = "-3";
                            sErrMsg = "message：don't have permission to operate this dot";
                        }
                    }


                    // sErrCode is still "0" here only when the rights check passed or was skipped.
                    if (sErrCode == "0")//下述操作步骤
                    {
                        // FaceDeviceType is passed to the query and also decides, in the switch
                        // below, which columns each row contributes.
                        DataTable dt = ServiceFactory.CommQueryBLL.QryFaceDeviceTimeZone(LineID, DeviceID, FaceDeviceType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            sErrCode = "0";
                            sErrMsg = "message：succeed";

                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // NF4000 rows carry three start/end pairs, and NF6000 rows carry
                                // one ZoneID with a begin and end time. For any other type, Body
                                // is overwritten rather than appended, so the reply holds a single
                                // empty Item whatever the row count, still with ErrCode 0.
                                switch (FaceDeviceType)
                                {
                                    case "NF4000":

                                        Body = Body + "<Item>" +
                                          "<TimeZoneID>" + dt.Rows[i]["TimeZoneID"].ToString() + "</TimeZoneID>" +
                                          "<TimeZoneName>" + dt.Rows[i]["TimeZoneName"].ToString() + "</TimeZoneName>" +
                                          "<Start1>" + dt.Rows[i]["TimeZoneStart1"].ToString() + "</Start1>" +
                                          "<End1>" + dt.Rows[i]["TimeZoneEnd1"].ToString() + "</End1>" +
                                          "<Start2>" + dt.Rows[i]["TimeZoneStart2"].ToString() + "</Start2>" +
                                          "<End2>" + dt.Rows[i]["TimeZoneEnd2"].ToString() + "</End2>" +
                                          "<Start3>" + dt.Rows[i]["TimeZoneStart3"].ToString() + "</Start3>" +
                                          "<End3>" + dt.Rows[i]["TimeZoneEnd3"].ToString() + "</End3>" +
                                          "</Item>";
                                        break;
                                    case "NF6000":
                                        Body = Body + "<Item>" +
                                          "<TimeZoneID>" + dt.Rows[i]["TimeZoneID"].ToString() + "</TimeZoneID>" +
                                          "<TimeZoneName>" + dt.Rows[i]["TimeZoneName"].ToString() + "</TimeZoneName>" +
                                          "<ZoneID>" + dt.Rows[i]["ZoneID"].ToString() + "</ZoneID>" +
                                          "<BeginTime>" + dt.Rows[i]["BeginTime"].ToString() + "</BeginTime>" +
                                          "<EndTime>" + dt.Rows[i]["EndTime"].ToString() + "</EndTime>" +
                                          "</Item>";
                                        break;
                                    case "NF1000":
                                        Body = "<Item></Item>";
                                        break;
                                    case "NF2000":
                                        Body = "<Item></Item>";
                                        break;
                                    case "NF3000":
                                        Body = "<Item></Item>";
                                        break;
                                    case "NF5000":
                                        Body = "<Item></Item>";
                                        break;
                                    default:
                                        Body = "<Item></Item>";
                                        break;

                                }

                            }
                        }
                        else
                        {
                            // When the device has no rows, the answer is -1 and Body stays empty;
                            // unlike the door and lift lists, no empty Item is added.
                            sErrCode = "-1";
                            sErrMsg = "message：no data";
                        }
                    }
                    #endregion
                }
                else
                {
                    sErrCode = "-2";
                    sErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                sErrCode = "-99";
                sErrMsg = "message：don't have permission to use the web service";
            }

            returnXml = "<Integration><QryFaceAccessTimes><Head><ErrCode>" + sErrCode + "</ErrCode><ErrMsg>" + sErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></QryFaceAccessTimes></Integration>";
            ErrorLog.Write("QryFaceAccessTimes,output:" + returnXml);
            return returnXml;
        }


        /// <summary>
        /// 人员门禁权限列表
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string QryPersonnelAccessDoorList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            string returnXml = "";
            ErrorLog.Write("QryPersonnelAccessDoorlist,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//初始化连接变量

            string sErrCode = "0";
            string sErrMsg = string.Empty;
            string g = string.Empty;
            string Body = string.Empty;

            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out g))
                {
                    #region 获取数据
                    // No operator-rights check runs here. The only gates are the service switch
                    // and ValidateMD5.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessDoorList(PersonnelID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // DirectFloorID and VisitFloorID are read in their own try blocks. A
                            // table without these columns still yields the row, with those two
                            // elements left empty.
                            string DirectFloorID = string.Empty;
                            try
                            {
                                DirectFloorID = dt.Rows[i]["DirectFloorID"].ToString();
                            }
                            catch { }

                            string VisitFloorID = string.Empty;
                            try
                            {
                                VisitFloorID = dt.Rows[i]["VisitFloorID"].ToString();
                            }
                            catch { }

                            // Any other missing column or read failure drops only this row and
                            // logs the message.
                            try
                            {
                                Body = Body + "<Item>" +
                                           "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>" +
                                           "<DpuID>" + dt.Rows[i]["DpuID"].ToString() + "</DpuID>" +
                                           "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>" +
                                           "<DoorAccess>" + dt.Rows[i]["DoorATG"].ToString() + "</DoorAccess>" +
                                           "<DirectFloorID>" + DirectFloorID + "</DirectFloorID>" +
                                           "<VisitFloorID>" + VisitFloorID + "</VisitFloorID>" +
                                           "</Item>";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("QryPersonnelAccessDoorlist,exception:" + exp.Message);
                            }
                        }

                    }
                    else
                    {
                        // With no rows, the reply carries ErrCode 0, an empty ErrMsg, and one
                        // empty Item in Body, rather than a -1 answer.
                        Body += "<Item></Item>";
                    }
                    #endregion
                }
                else
                {
                    sErrCode = "-2";
                    sErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                sErrCode = "-99";
                sErrMsg = "message：don't have permission to use the web service";
            }

            // The root element is QryPersonnelAccessDoorlist with a lower-case l, which differs
            // from the method name; the log lines use the same spelling.
            returnXml = "<Integration><QryPersonnelAccessDoorlist><Head><ErrCode>" + sErrCode + "</ErrCode><ErrMsg>" + sErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></QryPersonnelAccessDoorlist></Integration>";
            ErrorLog.Write("QryPersonnelAccessDoorlist,output:" + returnXml);
            return returnXml;
        }

        [WebMethod]
        public string QryPersonnelAccessLiftList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            string returnXml = "";
            ErrorLog.Write("QryPersonnelAccessLiftList,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());//初始化连接变量

            string sErrCode = "0";
            string sErrMsg = string.Empty;
            string g = string.Empty;
            string Body = string.Empty;

            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out g))
                {
                    #region 获取数据

                    // This follows the same flow as the door list, but reads
                    // GetPersonAccessLiftList and has no optional columns.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetPersonAccessLiftList(PersonnelID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // BuildingName and FloorName are both filled from the row's
                                // FloorName column. DoorAccess comes from the DoorATG column, as
                                // in the door list.
                                Body = Body + "<Item>" +
                                           "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>" +
                                           "<DpuID>" + dt.Rows[i]["DpuID"].ToString() + "</DpuID>" +
                                           "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>" +
                                           "<DoorAccess>" + dt.Rows[i]["DoorATG"].ToString() + "</DoorAccess>" +
                                           "<BuildingName>" + dt.Rows[i]["FloorName"].ToString() + "</BuildingName>" +
                                           "<FloorID>" + dt.Rows[i]["FloorID"].ToString() + "</FloorID>" +
                                            "<FloorName>" + dt.Rows[i]["FloorName"].ToString() + "</FloorName>" +
                                           "</Item>";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("QryPersonnelAccessLiftList,exception:" + exp.Message);
                            }
                        }
                    }
                    else
                    {
                        // As with doors, an empty result is answered with ErrCode 0 and one empty
                        // Item.
                        Body += "<Item></Item>";
                    }
                    #endregion
                }
                else
                {
                    sErrCode = "-2";
                    sErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                sErrCode = "-99";
                sErrMsg = "message：don't have permission to use the web service";
            }

            returnXml = "<Integration><QryPersonnelAccessLiftList><Head><ErrCode>" + sErrCode + "</ErrCode><ErrMsg>" + sErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></QryPersonnelAccessLiftList></Integration>";
            ErrorLog.Write("QryPersonnelAccessLiftList,output:" + returnXml);
            return returnXml;
        }

        #region 一卡通的方法


        /// <summary>
        /// Splits a controller block into a dictionary. "Time" holds 840 strings of the form
        /// HH:mm-HH:mm-bits taken from the first 5040 bytes, and "Name" holds 120 strings from the
        /// 21-byte records that follow. mm must be between 5040 and 7560 bytes long, or a copy loop
        /// throws IndexOutOfRangeException. A shorter name area leaves trailing names as empty
        /// strings.
        /// </summary>
        private static Dictionary<string, string[]> ReleaseBytes(byte[] mm)
        {
            Dictionary<string, string[]> mDic = new Dictionary<string, string[]>();
            System.Text.StringBuilder sbtml = new System.Text.StringBuilder(""); //临时变量
            // The time area is 840 records of 6 bytes, which is 5040 bytes.
            byte[] _6bytes = new byte[840 * 6];
            {
                //切割时间
                string[] Timearr = new string[840]; //定义一个840节点的时间的容器

                for (int i = 0; i < 5040; i++)
                {
                    _6bytes[i] = mm[i];
                }
                byte[] tmpbytes = new byte[6];
                object tmpObject = null;
                int Timearri = 0;

                // tmpbytes is refilled in place. A record is complete when i % 6 == 5, so records
                // close at i = 5, 11, 17 and so on, and each one is decoded only after all six of
                // its bytes are in.
                for (int i = 0; i < _6bytes.Length; i++)
                {
                    tmpbytes[i % 6] = _6bytes[i];
                    if ((i) != 0 && (i) % 6 == 5)
                    {
                        // Socket.BytesToStruct maps the six bytes onto a TParklock, whose
                        // StartTime, EndTime and Remark fields are read next.
                        tmpObject = Socket.BytesToStruct(tmpbytes, typeof(Socket.TParklock));
                        int A = ((Socket.TParklock)tmpObject).StartTime;
                        int B = ((Socket.TParklock)tmpObject).EndTime;
                        byte[] C = ((Socket.TParklock)tmpObject).Remark;

                        // The value is written as four hex digits and its two halves are swapped
                        // before it is parsed back. For example, 0x1E02 becomes "1E02", then
                        // "021E", which is 542 minutes; that splits into 9 hours and 2 minutes and
                        // is written as 09:02. SetDoorATGInfo swaps the same way when writing.
                        string A16 = System.Convert.ToString(A, 16).PadLeft(4, '0').ToUpper();
                        A = Convert.ToInt32(A16.Substring(2) + A16.Substring(0, 2), 16);
                        int Hour = 0;         //小时
                        int Minute = 0;     //分钟
                        if (A > 0)
                        {
                            Hour = A / 60;         //小时
                            Minute = A % 60;     //分钟
                        }
                        sbtml.Append(Convert.ToString(Hour).PadLeft(2, '0') + ":" + Convert.ToString(Minute).PadLeft(2, '0') + "-");
                        //B是 结束时间
                        string B16 = System.Convert.ToString(B, 16).PadLeft(4, '0').ToUpper();
                        // The end time goes through the same half-swap and minute split as the
                        // start time.
                        B = Convert.ToInt32(B16.Substring(2) + B16.Substring(0, 2), 16);
                        int Hour2 = 0;         //小时
                        int Minute2 = 0;     //分钟
                        if (B > 0)
                        {
                            Hour2 = B / 60;         //小时
                            Minute2 = B % 60;     //分钟
                        }
                        sbtml.Append(Convert.ToString(Hour2).PadLeft(2, '0') + ":" + Convert.ToString(Minute2).PadLeft(2, '0') + "-");
                        //C是时间特征
                        string C10 = string.Empty;
                        // Each Remark byte becomes eight binary digits, so a two-byte Remark gives
                        // 16 digits. For example, bytes 12 and 0 give 0000110000000000.
                        // PadLeft(16) only matters when Remark is shorter than two bytes.
                        for (int j = 0; j < C.Length; j++)
                        {
                            C10 += System.Convert.ToString(int.Parse(C[j].ToString()), 2).PadLeft(8, '0');
                        }
                        sbtml.Append(C10.PadLeft(16, '0'));

                        //[Write it to the container
                        Timearr[Timearri] = sbtml.ToString();
                        Timearri++;
                        // A new builder for each record keeps one record's text from running into
                        // the next.
                        sbtml = new System.Text.StringBuilder("");
                    }

                }
                mDic.Add("Time", Timearr);
            }


            {
                //切割名称
                System.Text.StringBuilder sbtmlName = new System.Text.StringBuilder("");
                string[] Namearr = new string[120]; //定义一个120节点的名称的容器
                byte[] tmpbytes = new byte[120 * 21];
                // The bytes after the first 5040 form the name area. tmpbytes has room for exactly
                // 2520 of them.
                for (int i = 0; i < mm.Length - 5040; i++)
                {
                    tmpbytes[i] = mm[i + 5040];
                }
                byte[] _21bytes = new byte[21]; //每21个字节形成一个字符串即为名称
                object tmpObject = null;
                int Namei = 0;
                for (int i = 0; i < tmpbytes.Length; i++)
                {
                    _21bytes[i % 21] = tmpbytes[i];
                    // Every 21 bytes form one name. Byte 0 is the length that SetDoorATGInfo
                    // writes and is skipped here; the next 20 bytes are decoded with
                    // Encoding.Default, and NUL characters are removed.
                    if ((i) != 0 && (i) % 21 == 20)
                    {
                        tmpObject = Encoding.Default.GetString(_21bytes, 1, 20);
                        sbtmlName.Append(tmpObject.ToString().Replace("\0", ""));
                        Namearr[Namei] = sbtmlName.ToString();
                        Namei++;
                        sbtmlName = new System.Text.StringBuilder("");

                    }

                }
                mDic.Add("Name", Namearr);
            }


            return mDic;
        }

        /// <summary>
        /// Builds a 7560-byte controller block: bytes 0 to 5039 hold time records and bytes 5040 to
        /// 7559 hold names. name (up to 15 entries) and content (up to 105 entries) describe one
        /// slot of 315 name bytes and 630 time bytes; eight slots fill the block. The slot is
        /// either merged into one dot's position in data read back through DecreaseBytes, or copied
        /// into all eight slots. Any other id combination, or a controller that is not found,
        /// returns an all-zero block.
        /// </summary>
        public static byte[] SetDoorATGInfo(int lineid, int dpuid, int dotid, string[] name, string[] content)
        {
            byte[] Parklockbuf = new byte[7560];
            //定义一个名称的容器
            byte[] _30dharr = new byte[15 * 21];
            //定义一个时段的容器
            byte[] _30daarr = new byte[105 * 6];

            #region 一天的值装入名称数组
            // Each name becomes a 21-byte record: byte 0 holds the encoded byte length, and the
            // text starts at byte 1. A name longer than 20 bytes, or more than 15 names, overflows
            // the arrays and makes CopyTo throw.
            for (int i = 0; i < name.Length; i++)
            {
                string tname = name[i].ToString();
                byte[] arrsub = Encoding.Default.GetBytes(tname);
                byte[] arr = new byte[21];
                arr[0] = (byte)arrsub.Length;
                arrsub.CopyTo(arr, 1);
                arr.CopyTo(_30dharr, i * 21);
            }
            #endregion

            #region 一天的值装入时段数组
            // An empty content entry leaves its six bytes zero, so every later entry still lands
            // at offset i × 6.
            for (int i = 0; i < content.Length; i++)
            {

                string Timecontent = content[i].ToString();
                if (Timecontent.Length > 0)
                {
                    // The expected form is HH:mm-HH:mm-flags, for example "08:30-17:00-Mon,Tue". A
                    // missing second time throws, while a missing flags part just gives all-zero
                    // flags.
                    string[] arrinfo = Timecontent.Split('-');
                    Socket.TParklock BThreePa;
                    BThreePa = new Socket.TParklock();
                    // The start time becomes minutes since midnight (08:30 gives 510). It is
                    // padded to four characters through StringUnit.DecimalToHEX, and its first and
                    // last two characters are swapped before StringUnit.HexToDecimal turns it back
                    // into a number. This mirrors the swap in ReleaseBytes.
                    string HH1 = System.Convert.ToString(int.Parse(arrinfo[0].Split(':')[0]) * 60 + int.Parse(arrinfo[0].Split(':')[1]));
                    HH1 = StringUnit.DecimalToHEX(int.Parse(HH1)).PadLeft(4, '0').ToUpper();
                    string HH2 = System.Convert.ToString(int.Parse(arrinfo[1].Split(':')[0]) * 60 + int.Parse(arrinfo[1].Split(':')[1]));
                    HH2 = StringUnit.DecimalToHEX(int.Parse(HH2)).PadLeft(4, '0').ToUpper();
                    HH1 = HH1.Substring(2) + HH1.Substring(0, 2);
                    HH2 = HH2.Substring(2) + HH2.Substring(0, 2);
                    BThreePa.StartTime = Convert.ToUInt16(StringUnit.HexToDecimal(HH1));
                    BThreePa.EndTime = Convert.ToUInt16(StringUnit.HexToDecimal(HH2));
                    //时间特征
                    string Remark10 = string.Empty;
                    // Flag digits are built in a fixed order: Sat, Fri, Thu, Wed, Tue, Mon, Sun,
                    // then H7 down to H1, each matched by substring, giving 14 digits. For
                    // example, flags "Mon,Tue" give 0000110 followed by seven zeros.
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Sat"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Fri"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Thu"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Wed"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Tue"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Mon"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("Sun"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H7"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H6"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H5"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H4"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H3"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H2"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    if (arrinfo.Length >= 3 && arrinfo[2].Contains("H1"))
                    {
                        Remark10 += "1";
                    }
                    else
                    {
                        Remark10 += "0";
                    }
                    // Two zeros are appended to reach 16 digits. The first eight and the last
                    // eight digits become the two Remark bytes; "Mon,Tue" gives 00001100 and
                    // 00000000, the same digit string ReleaseBytes produces when reading.
                    Remark10 = Remark10.PadRight(16, '0');
                    byte[] Remark16 = new byte[2];
                    Remark16[0] = (byte)StringUnit.BinaryToDecimal(Remark10.Substring(0, 8));
                    Remark16[1] = (byte)StringUnit.BinaryToDecimal(Remark10.Substring(8, 8));

                    BThreePa.Remark = Remark16;

                    // Socket.StructToBytes turns the record into the bytes copied at offset i × 6.
                    // More than 105 content entries run past the 630-byte slot and throw.
                    byte[] B = Socket.StructToBytes(BThreePa);
                    //这里将6个字节装入容器
                    B.CopyTo(_30daarr, i * 6);

                }
            }
            #endregion

            //旧：上层传下来的值都是 单台lineid！=-1 dpuid!=-1 dotid!=-1
            //新：传下来的值不再是 单台，可能是多台甚至全体，如下 lineid==-1 dpuid==-1 dotid==-1

            if (lineid >= 0 && dpuid > 0 && dotid > 0) {

                // Single-dot case: a controller row with this LineID and DpuID and a DpuType other
                // than 0 must exist. If none is found, the block is returned all zeros.
                QueryModel DpuQuery = new QueryModel("dbo.Access_Dpues");
                DpuQuery.Add("DpuType", 0, MADTL.QueryType.NotEqual);
                DpuQuery.Add("LineID", lineid, MADTL.QueryType.Equal);
                DpuQuery.Add("DpuID", dpuid, MADTL.QueryType.Equal);
                DataTable dpudt = ServiceFactory.CommQueryBLL.GetData(DpuQuery);

                if (dpudt != null && dpudt.Rows.Count > 0)
                {
                    // The dot lookup filters on DotType 1 and the exact line, controller and dot
                    // ids, ordered by those ids.
                    QueryModel Dotquery = new QueryModel("dbo.Access_Dots");
                    Dotquery.Add("DotType", 1);
                    Dotquery.Add("LineID", lineid);
                    Dotquery.Add("DpuID", dpuid);
                    Dotquery.Add("DotID", dotid);
                    Dotquery.OrderField = "lineid,dpuid,dotid";
                    Dotquery.OrderType = MADTL.OrderType.Asending;
                    DataTable Dotdt = ServiceFactory.CommQueryBLL.GetData(Dotquery);
                    // The row filter narrows the view to this line and controller before
                    // DecreaseBytes reads the stored block from it.
                    dpudt.DefaultView.RowFilter = "lineid=" + lineid + " and dpuid=" + dpuid;


                    Dictionary<string, byte[]> mDic = DecreaseBytes(dpudt.DefaultView);

                    byte[] objName = new byte[120 * 21];
                    byte[] objTime = new byte[840 * 6];
                    // If the dictionary lacks "Name" or "Time", the lookup throws and the
                    // exception is swallowed. Any array already assigned is kept, and the rest
                    // stay zero-filled at full size, so the new slot is merged into empty data.
                    try
                    {
                        objName = mDic["Name"];
                        objTime = mDic["Time"];
                    }
                    catch
                    {

                    }
                    //赋值为名称,重新组合新的一天
                    for (int i = 0; i < 21 * 15; i++)
                    {
                        // The dot's name slot starts at (dotid - 1) × 2520 / 8, which is 315 bytes
                        // per dot. For example, dotid 3 writes bytes 630 to 944 and leaves the
                        // other dots' names as read. With a 2520-byte array, a dotid above 8 runs
                        // past the end.
                        objName[i + (dotid - 1) * 2520 / 8] = _30dharr[i];
                    }
                    //赋值为时段,重新组合新的一天
                    for (int i = 0; i < 6 * 105; i++)
                    {
                        // The time slot offset is (dotid - 1) × 630, so dotid 3 writes bytes 1260
                        // to 1889.
                        objTime[i + (dotid - 1) * 5040 / 8] = _30daarr[i];
                    }

                    //将时段赋值到断电器
                    for (int i = 0; i < 6 * 840; i++)
                    {
                        // Times fill the first 5040 bytes and names the 2520 bytes after them,
                        // which is the layout ReleaseBytes reads.
                        Parklockbuf[i] = objTime[i];
                    }
                    //将名称赋值到断电器
                    for (int i = 0; i < 21 * 120; i++)
                    {
                        Parklockbuf[5040 + i] = objName[i];
                    }
                }
            }
            else if (lineid >= 0 && dpuid > 0 && dotid < 0 || lineid < 0 && dpuid < 0 && dotid < 0)
            {
                // Whole-controller or all-controllers case: nothing is read back, and the one day
                // is copied into all eight slots of fresh zero-filled arrays.
                byte[] objName = new byte[120 * 21];
                byte[] objTime = new byte[840 * 6];
                // loop1 is the 1-based slot number, matching dotid in the single-dot case. Slot 8
                // ends exactly at byte 2520 for names and byte 5040 for times.
                for (int loop1 = 1; loop1 <= 8; loop1++)
                {
                    for (int loop2 = 0; loop2 < 315; loop2++)
                    {

                        objName[loop2 + (loop1 - 1) * 2520 / 8] = _30dharr[loop2];

                    }


                }
                for (int loop1 = 1; loop1 <= 8; loop1++)
                {
                    for (int loop2 = 0; loop2 < 630; loop2++)
                    {
                        objTime[loop2 + (loop1 - 1) * 5040 / 8] = _30daarr[loop2];
                    }
                }
                //将时段赋值到断电器
                for (int i = 0; i < 5040; i++)
                {
                    Parklockbuf[i] = objTime[i];
                }
                //将名称赋值到断电器
                for (int i = 0; i < 2520; i++)
                {
                    Parklockbuf[5040 + i] = objName[i];
                }
            }
            return Parklockbuf;
        }


        #endregion

        #region Sevice private method

        /// <summary>
        /// 验证MD5是否合法
        /// </summary>
        /// <param name="AppKey">登录用户</param>
        /// <param name="TimeStamp">当前时间</param>
        /// <param name="ValidCode">MD5参数</param>
        /// <returns></returns>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode,out string GroupName)
        {
            // Checking is active only when IsValidateMD5 is exactly "1". In that case the result
            // is true only when CompareClientPasswordForEnglish returns 1, and GroupName is
            // whatever that call sets.
            bool b = false;
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                if (Business.DataCatch.CompareClientPasswordForEnglish(AppKey, TimeStamp, ValidCode, out GroupName) == 1)
                {
                    b = true;
                }
                return b;
            }
            else
            {
                // With checking off, every call succeeds and the group is the upper-cased super
                // user name. This makes QryFaceAccessTimes skip its operator-rights check.
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                return true;
            }
        }

        /// <summary>
        /// 验证用户的一些操作权限
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="ActionName"></param>
        /// <returns></returns>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // A right is granted only when the first returned row has an ActionID above 0. A null
            // or empty table, a missing column, a non-numeric ActionID, or any thrown exception
            // all give false.
            bool bRight = false;

            try
            {
                DataTable dt = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                if (dt != null && dt.Rows.Count > 0 && int.Parse(dt.Rows[0]["ActionID"].ToString()) > 0)
                {
                    bRight = true;
                }
            }
            catch
            {

            }

            return bRight;
        }

        #endregion

    }
}
