/*
 * Exposes access-control web methods that read and change door time settings, card validity,
 * holidays and special dates, each returning an XML string shaped as Integration, then the method
 * name, then a Head with ErrCode and ErrMsg. Most methods follow one order: log the input, set the
 * business connection string from the ConnectString app setting, require
 * DataCatch.ValidateSuppportWebService (else -99), require ValidateMD5 (else -2), then call
 * ServiceFactory.CommQueryBLL for the data work. Error state is a local errcode/errmsg pair
 * starting at "0"; later steps run only while errcode is still "0", and each failure overwrites
 * it. SetAccessTimes and SetSpecialDate then log in to the access server over TCP and send command
 * blocks so the saved settings are downloaded to controllers.
 */
using Integration.Business;
using Integration.Interface.Business;
using MADTL;
using MADTL.ORM;
using MADTL.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Web;
using System.Configuration;
using System.Web.Script.Serialization;
using System.Web.Services;
using Integration.Interface;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the DPU rows matching LineID and DpuID, each with the time names and contents
        /// that GetDoorATGInfo reads for the given DotID. The names come back comma-joined and the
        /// contents semicolon-joined, which is the format SetAccessTimes splits on. ErrCode is 0 on
        /// success, -1 when no rows exist, -2 for a rejected ValidCode, -3 for missing permission
        /// or any exception while reading, and -99 when the service is disabled.
        /// </summary>
        [WebMethod]
        public string QryAccessTimes(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            ErrorLog.Write("QryAccessTimes,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + ",ValidCode：" + ValidCode);
            // The connection string is set on every call before any data access. The ConnectString
            // app setting must exist, because Trim is called on it directly.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // "0" means no error so far; each check below runs only while errcode still holds "0".
            string errcode = "0";
            string errmsg = string.Empty;

            string md5 = string.Empty;

            string retxml = string.Empty;

            string TimeName = string.Empty;
            string TimeContent = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 gives both the pass/fail result and, through md5, a value that is
                // compared with the super user name below.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                {
                    // A non-empty AppKey is allowed only when md5 matches
                    // BusinessConfigObject.SuperUserName, ignoring case. An empty or all-blank
                    // AppKey skips this check.
                    if (AppKey.Trim().Length > 0 && md5.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        errcode = "-3";
                        errmsg = "message：don't have permission to operate this";
                    }
                    if (errcode == "0")
                    {

                        try
                        {
                            // The dictionary is expected to hold "Name" and "Time" string arrays.
                            // DotID is used only here and not in the DPU query below.
                            Dictionary<string, string[]> dictTimes = GetDoorATGInfo(LineID, DpuID, DotID);

                            // The view is filtered by exact LineID and DpuID, so it returns at
                            // most the rows of that one DPU.
                            QueryModel q = new QueryModel("dbo.V_WEB_DPU");
                            q.Add("LineID", LineID, QueryType.Equal);
                            q.Add("DpuID", DpuID, QueryType.Equal);
                            DataTable dtResult = ServiceFactory.CommQueryBLL.GetData(q);
                            if (dtResult != null && dtResult.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtResult.Rows.Count; i++)
                                {
                                    // A missing "Name" or "Time" key throws KeyNotFoundException,
                                    // which the catch below turns into -3.
                                    string[] TimeNames = dictTimes["Name"];
                                    string[] TimeContents = dictTimes["Time"];

                                    // Names are joined with a trailing comma after each. For
                                    // example, {"A","B"} becomes "A,B," and then "A,B" once the
                                    // last character is cut.
                                    for (int j = 0; j < TimeNames.Length; j++)
                                    {
                                        TimeName += TimeNames[j].ToString() + ",";
                                    }
                                    // The check keeps Substring from being called on an empty
                                    // string when the array is empty.
                                    if (TimeName.Length > 0)
                                        TimeName = TimeName.Substring(0, TimeName.Length - 1);

                                    // Contents use ';' instead of ',', so one content entry may
                                    // itself contain commas without breaking SetAccessTimes'
                                    // split.
                                    for (int k = 0; k < TimeContents.Length; k++)
                                    {
                                        TimeContent += TimeContents[k].ToString() + ";";
                                    }
                                    if (TimeContent.Length > 0)
                                        TimeContent = TimeContent.Substring(0, TimeContent.Length - 1);


                                    retxml += "<Item>";
                                    retxml += "<LineID>" + dtResult.Rows[i]["LineID"].ToString() + "</LineID>";
                                    // Names pass through StringUnit.GetXmlValue, while TimeName
                                    // and TimeContent are wrapped in CDATA instead.
                                    retxml += "<LineName>" + StringUnit.GetXmlValue(dtResult.Rows[i]["LineName"].ToString()) + "</LineName>";
                                    retxml += "<DpuID>" + dtResult.Rows[i]["DpuID"].ToString() + "</DpuID>";
                                    retxml += "<DpuName>" + StringUnit.GetXmlValue(dtResult.Rows[i]["DpuName"].ToString()) + "</DpuName>";
                                    retxml += "<TimeName>" + string.Format("<![CDATA[{0}]]>", TimeName) + "</TimeName>";
                                    retxml += "<TimeContent>" + string.Format("<![CDATA[{0}]]>", TimeContent) + "</TimeContent>";
                                    retxml += "</Item>";
                                }

                                // Each row appends an Item element, so retxml is non-empty
                                // whenever the view returned at least one row.
                                if (retxml.Trim().Length > 0)
                                {
                                    errcode = "0";
                                    errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-1";
                                    errmsg = "message：no data";
                                }
                            }
                            else
                            {
                                errcode = "-1";
                                errmsg = "message：no data";
                            }
                        }
                        catch (Exception)
                        {
                            // Every exception in the read, including a missing dictionary key or a
                            // null dtResult column, is reported as -3 with a "no data" message.
                            errcode = "-3";
                            errmsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }


            // Body holds the concatenated Item elements and is empty on any error.
            string resultxml = "<Integration><QryAccessTimes><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head><Body>" + retxml + "</Body></QryAccessTimes></Integration>";
            ErrorLog.Write("QryAccessTimes,output:" + resultxml);
            return resultxml;
        }

        /// <summary>
        /// Saves door time settings for one DPU and then pushes them to the matching controllers.
        /// TimaName is comma-separated and TimeContent semicolon-separated, mirroring
        /// QryAccessTimes' output. ErrCode is 0 on success, -1 when the save returns no rows, -2
        /// for a rejected ValidCode, -3 for missing permission or a failed access-server login, -4
        /// when sending to a controller fails, and -99 when the service is disabled.
        /// </summary>
        [WebMethod]
        public string SetAccessTimes(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string TimaName, string TimeContent, string ValidCode)
        {
            ErrorLog.Write("SetAccessTimes,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;

            string md5 = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                {
                    // The same super-user rule as in QryAccessTimes applies: a non-empty AppKey
                    // passes only when md5 matches SuperUserName.
                    if (AppKey.Trim().Length > 0 && md5.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        errcode = "-3";
                        errmsg = "message：don't have permission to operate this";
                    }
                    if (errcode == "0")
                    {

                        // For example, TimaName "A,B" and TimeContent "x;y" become {"A","B"} and
                        // {"x","y"} before SetDoorATGInfo packs them into the byte array that is
                        // stored.
                        byte[] bResult = SetDoorATGInfo(LineID, DpuID, DotID, TimaName.Split(','), TimeContent.Split(';'));

                        // Any non-empty result table counts as a successful save. The controller
                        // download below runs only in that case.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetAccessTimes(LineID, DpuID, bResult);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            errcode = "0";
                            errmsg = "message：success";

                            #region 下载配置

                            // LineID is filtered when it is 0 or more, and DpuID only when it is
                            // above 0. So LineID -1 with DpuID 0 selects every row of
                            // v_Access_CtrlList.
                            QueryModel q = new QueryModel("v_Access_CtrlList");
                            if (LineID >= 0)
                            {
                                q.Add("LineID", LineID);
                            }

                            if (DpuID > 0)
                            {
                                q.Add("DpuID", DpuID);
                            }
                            DataTable dtResult = ServiceFactory.CommQueryBLL.GetData(q);

                            // Socket.GetTcpClient connects this client. GetStream throws
                            // InvalidOperationException if the client is not connected.
                            TcpClient m_ = new TcpClient();
                            //连接门禁服务器
                            Socket.GetTcpClient(m_);

                            //建立流
                            NetworkStream ntwks = m_.GetStream();
                            // The login password is looked up by AppKey. The login must succeed on
                            // the same client before any command block is written to its stream.
                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(m_, AppKey, pwd))
                            {


                                for (int i = 0; i < dtResult.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // The LocalName of the first controller row is used as
                                        // regserver for each row sent.
                                        string regserver = dtResult.Rows[0]["LocalName"].ToString();
                                        // These starting values are replaced in every branch of
                                        // the switch below, so the command is always
                                        // DOWNLOAD_TIME.
                                        ulong OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.PowerBaseCode;
                                        uint CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_CARD;
                                        // DotID 1 to 8 selects DL1 to DL8. Any other value,
                                        // including 0 and -1, falls to the default and uses DL1.
                                        switch (DotID)
                                        {
                                            case 1:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL1;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 2:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL2;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 3:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL3;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 4:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL4;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 5:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL5;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 6:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL6;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 7:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL7;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            case 8:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL8;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                            default:
                                                OperateCode = (ulong)Integration.Interface.InterfaceOperatorCode.DL1;
                                                CmdID = (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_TIME;
                                                break;
                                        }
                                        // The field order is what Socket.Combination receives:
                                        // command id, operator code, the row's LineID and DPUID as
                                        // strings, six zeros, this machine's host name, regserver,
                                        // and an empty string.
                                        object[] objData = { CmdID, OperateCode, dtResult.Rows[i]["LineID"].ToString(), dtResult.Rows[i]["DPUID"].ToString(), 0, 0, 0, 0, 0, 0, System.Net.Dns.GetHostName(), regserver, "" };
                                        Socket.TCommBlock m_tcb = Socket.Combination(objData);

                                        // The struct is turned into bytes and written on the
                                        // stream that was used for the login, one block per
                                        // controller row.
                                        byte[] bytes = Socket.StructToBytes(m_tcb);
                                        //发送数据
                                        ntwks.Write(bytes, 0, bytes.Length);

                                        // Each row overwrites errcode, so after the loop the
                                        // result reflects the last row. An earlier -4 is cleared
                                        // if a later row succeeds.
                                        errcode = "0";
                                        errmsg = "success";
                                        // Negative ids are logged as 0. For example, DotID -1 is
                                        // recorded as 0.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", LineID < 0 ? 0 : LineID, DpuID < 0 ? 0 : DpuID, DotID < 0 ? 0 : DotID, regserver);



                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure on one row is logged and the loop goes on with
                                        // the next row.
                                        errcode = "-4";
                                        errmsg = "message：link access system failure";
                                        ErrorLog.Write("SetAccessTimes DownloadDPU,exception：" + ex.Message);
                                    }
                                }

                                // The stream and client are closed once, after every row has been
                                // sent.
                                ntwks.Close();
                                ntwks.Dispose();
                                m_.Close();

                            }
                            else
                            {
                                // -3 is reused here for a failed access-server login, so callers
                                // cannot tell it from a permission refusal by code alone.
                                errcode = "-3";
                                errmsg = "message：login access system failure";
                            }
                            #endregion
                        }
                        else
                        {
                            // Reached when the save returns null or an empty table. No controller
                            // download is attempted.
                            errcode = "-1";
                            errmsg = "message：save failure";
                        }
                    }
                }
                else
                {
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }
            // This response carries no Body element, only the Head.
            string resultxml = "<Integration><SetAccessTimes><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head></SetAccessTimes></Integration>";
            ErrorLog.Write("SetAccessTimes,output:" + resultxml);
            return resultxml;
        }

        /// <summary>
        /// 某人卡有效期的操作接口
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="ValidTime">设置的有效时间</param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod]
        public string SetCardValidTime(string AppKey, string TimeStamp, string CardNo, string ValidTime, string ValidCode)
        {
            ErrorLog.Write("SetCardValidTime,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，CardNo：" + CardNo + "，ValidTime：" + ValidTime);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // Unlike the other methods, this one checks its parameters before ValidateMD5, so a
            // bad card number or time is reported even when the ValidCode is also wrong.
            string errcode = "0";
            string errmsg = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                #region 参数检查

                try
                {
                    // Parsing as UInt64 only checks the range and the result is discarded. Text
                    // such as "-5", "abc", or a number above UInt64.MaxValue fails and gives -1.
                    long l = (long)UInt64.Parse(CardNo);
                }
                catch (Exception)
                {
                    errcode = "-1";
                    errmsg = "message：card no is out of range";
                }


                string sValidTime = string.Empty;
                try
                {
                    // Any ValidTime that DateTime.Parse accepts is rewritten in the fixed 24-hour
                    // pattern before it reaches the data layer. If both this parse and the card
                    // parse fail, -2 wins because it is set last.
                    sValidTime = DateTime.Parse(ValidTime).ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch (Exception)
                {
                    errcode = "-2";
                    errmsg = "message：ValidTime parameter format error.";
                }

                #endregion 参数检查 

                #region 后续检查

                // The card is looked up by number with -1 as the first argument. Only the first
                // row's PersonnelID is used.
                if (errcode == "0")
                {
                    //检查卡号是否存在：
                    //1.不存在，返回错误
                    //2.如果存在，则返回人员ID
                    DataTable dtCardInfo = ServiceFactory.CommQueryBLL.GetCardInfos2(-1, CardNo);
                    if (dtCardInfo != null && dtCardInfo.Rows.Count > 0)
                    {
                        int PersonnelID = int.Parse(dtCardInfo.Rows[0]["PersonnelID"].ToString());


                        //检查AppKey和ValidCode
                        string md5 = string.Empty;
                        // The code check comes after the card lookup, so an unknown card with a
                        // bad ValidCode is reported as -3 "card no is not exist" rather than -2.
                        if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                        {
                            //检查val权限范围
                            DataTable perDT = null;
                            // An empty AppKey, or one whose md5 matches SuperUserName, skips the
                            // department rights check. Any other AppKey must have rights to this
                            // person.
                            if (AppKey.Trim().Length > 0 && md5.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                            {
                                TabList tabControl = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                                // The rights result must contain at least two tables. The table at
                                // index 1 lists the PersonnelIDs this operator may change, and
                                // fewer tables means no permission.
                                if (tabControl != null && tabControl.Count > 1)
                                {
                                    perDT = tabControl.TableArray[1];
                                    // The filter reads, for example, "PersonnelID=42". No matching
                                    // row sets -3.
                                    if (perDT.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                                    {
                                        errcode = "-3";
                                        errmsg = "message：don't have permission to operate this personnel card info";
                                    }
                                }
                                else
                                {
                                    errcode = "-3";
                                    errmsg = "message：don't have permission to operate this personnel card info";
                                }
                            }

                            // When the rights check above set -3, the else branch replaces it with
                            // -4 "type of operate is incorrect", and that is the code the caller
                            // receives.
                            if (errcode == "0")
                            {
                                DataTable dtResult = ServiceFactory.CommQueryBLL.SetCardValidTime(CardNo, sValidTime);
                                // A row count is never negative, so any non-null table from
                                // SetCardValidTime is reported as success. Only a null result
                                // gives -7.
                                if (dtResult != null && dtResult.Rows.Count >= 0)
                                {
                                    errcode = "0";
                                    errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-7";
                                    errmsg = "message：operate failure";
                                }
                            }
                            else
                            {
                                errcode = "-4";
                                errmsg = "message：type of operate is incorrect";
                            }
                        }
                        else
                        {
                            errcode = "-2";
                            errmsg = "message：invalid validcode";
                        }
                    }
                    else
                    {
                        // -3 here means the card number was not found, which is the same code the
                        // rights check uses.
                        errcode = "-3";
                        errmsg = "message：card no is not exist";
                    }
                }

                #endregion 后续检查
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }

            //返回XML数据
            string resultxml = "<Integration><SetCardValidTime><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head></SetCardValidTime></Integration>";
            // Only the Head is returned. Success has errcode "0" and the message "success".
            ErrorLog.Write("SetCardValidTime,output:" + resultxml);
            return resultxml;
        }

        /// <summary>
        /// 读取节假日
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetHolidays(string AppKey, string TimeStamp, string ValidCode)
        {
            ErrorLog.Write("GetHolidays,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;
            string retxml = string.Empty;
            string md5 = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                // No super-user or rights check follows, so any AppKey that passes ValidateMD5 may
                // read the holiday list.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                {
                    // errcode is still "0" at this point, so this block always runs once the code
                    // check passes.
                    if (errcode == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.GetHolidays();
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Each holiday row becomes one Item element. HolidayCode and
                                // HolidayName go through GetXmlValue, and HolidayDate is parsed
                                // and rewritten as a date only in the form yyyy-MM-dd.
                                retxml += "<Item><HolidayID>" + dt.Rows[i]["HolidayID"].ToString() + "</HolidayID><HolidayCode>" + StringUnit.GetXmlValue(dt.Rows[i]["HolidayCode"].ToString()) + "</HolidayCode><HolidayName>" + StringUnit.GetXmlValue(dt.Rows[i]["HolidayName"].ToString()) + "</HolidayName><HolidayDate>" + DateTime.Parse(dt.Rows[i]["HolidayDate"].ToString()).ToString("yyyy-MM-dd") + "</HolidayDate><HolidayFor>" + dt.Rows[i]["HolidayFor"].ToString() + "</HolidayFor><HolidayMultiple>" + dt.Rows[i]["HolidayMultiple"].ToString() + "</HolidayMultiple><HolidayType>" + dt.Rows[i]["HolidayType"].ToString() + "</HolidayType><Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark></Item>";
                            }

                            // Each row adds text, so this is non-empty whenever the table had
                            // rows.
                            if (retxml.Length > 0)
                            {
                                errcode = "0";
                                errmsg = "success";
                            }
                            else
                            {
                                errcode = "-1";
                                errmsg = "message：no data";
                            }
                        }
                        else
                        {
                            errcode = "-1";
                            errmsg = "message：no data";
                        }
                    }

                }
                else
                {
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }

            // Body holds the Item elements and is empty when an error code is returned.
            string resultxml = "<Integration><GetHolidays><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head><Body>" + retxml + "</Body></GetHolidays></Integration>";
            ErrorLog.Write("GetHolidays,output:" + resultxml);
            return resultxml;
        }

        /// <summary>
        /// Passes the holiday fields and the Type value straight to the data layer, which returns a
        /// single "error" column. Only ValidateMD5 gates this call; there is no super-user
        /// comparison.
        /// </summary>
        [WebMethod]
        public string SetHolidays(string AppKey, string TimeStamp, int Type, string HolidayCode, string HolidayName, string HolidayDate, int HolidayFor, decimal HolidayMultiple, int HolidayType, string Remark, string ValidCode)
        {
            ErrorLog.Write("SetHolidays,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "HolidayCode：" + HolidayCode + "HolidayName：" + HolidayName + "HolidayDate：" + HolidayDate + "HolidayFor：" + HolidayFor.ToString() + "HolidayMultiple：" + HolidayMultiple.ToString() + "HolidayType：" + HolidayType.ToString() + ",Remark：" + Remark + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;

            string md5 = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                {
                    if (errcode == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.SetHolidays(AppKey, Type, HolidayCode, HolidayName, HolidayDate, HolidayFor, HolidayMultiple, HolidayType, Remark);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The data layer's codes are shifted for the reply: 0 stays 0, -1
                            // becomes -2 "already exist", and -2 becomes -3 "not exist". Any other
                            // value leaves errcode "0" with an empty errmsg.
                            string error = dt.Rows[0]["error"].ToString();
                            if (error == "0")
                            {
                                errcode = "0";
                                errmsg = "message：succeed";
                            }
                            else if (error == "-1")
                            {
                                errcode = "-2";
                                errmsg = "message：holiday already exist";
                            }
                            else if (error == "-2")
                            {
                                errcode = "-3";
                                errmsg = "message：holiday is not exist";
                            }
                        }
                        else
                        {
                            // A null or empty result table is reported as a generic failure, -1.
                            errcode = "-1";
                            errmsg = "message：failure";
                        }
                    }
                }
                else
                {
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }
            string resultxml = "<Integration><SetHolidays><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head></SetHolidays></Integration>";
            ErrorLog.Write("SetHolidays,output:" + resultxml);
            return resultxml;
        }

        /*
         * 设置特殊日期
         * OperateType -->操作方式：1：增加，2：删除
         * SpecialDate -->当天交易日期
         * LineID,DpuID，DotID如果没有传递-1
         **/
        [WebMethod]
        public string SetSpecialDate(string AppKey, string TimeStamp, int OperateType, string SpecialDate, int DayType, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // The input log includes every parameter, the ValidCode among them.
            ErrorLog.Write("SetSpecialDate,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",OperateType：" + OperateType.ToString() + ",SpecialDate：" + SpecialDate + ",DayType：" + DayType.ToString() + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + ",DotID：" + DotID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errcode = "0";
            string errmsg = string.Empty;

            string md5 = string.Empty;

            // Holds the stored special-date bytes: one byte per day, with 32 slots per month and a
            // second block for the next year starting at offset 384.
            byte[] bDayTypes = null;

            //下标
            int y = -1;
            // y selects the year block (0 current, 1 next). m and d are zero-based month and day
            // used to index bDayTypes.
            int m = -1;
            int d = -1;

            // The client is created before any check but is connected only in one of the download
            // branches below.
            TcpClient m_ = new TcpClient();
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out md5))
                {
                    DateTime sDate = DateTime.MinValue;
                    // SpecialDate must be text that DateTime.Parse accepts. Only the current year
                    // or the next year is accepted; any other year gives -3.
                    sDate = DateTime.Parse(SpecialDate);
                    if (sDate.Year == DateTime.Now.Year)
                    {
                        y = 0;
                    }
                    else if (sDate.Year == DateTime.Now.AddYears(1).Year) //加一年
                    {
                        y = 1;
                    }
                    else
                    {
                        errcode = "-3";
                        errmsg = "message:SpecialDate is not right";
                    }
                    // These are computed even when the year was rejected, but they are only used
                    // while errcode is "0". For example, month 3 day 15 gives m 2 and d 14.
                    m = sDate.Month - 1;
                    d = sDate.Day - 1;

                    if (errcode == "0")
                    {
                        try
                        {
                            #region 读特殊日期,修改特殊日期

                            // The stored special dates come back as a byte array in the
                            // SpecialDates column. If no row exists, the method returns -1 and
                            // nothing is changed.
                            DataTable dt = ServiceFactory.CommQueryBLL.GetSpecialDates();

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // The array is taken from row 0 on each pass, so the same
                                    // buffer is read and changed every time.
                                    bDayTypes = (byte[])dt.Rows[0]["SpecialDates"];

                                    string bDayTypesString = string.Empty;

                                    // The byte index is m*32+d for the current year and 384 more
                                    // for the next year. For month 3 day 15 that is 2*32+14 = 78,
                                    // or 462 for the next year. The highest current-year index is
                                    // 11*32+30 = 382, so the two blocks do not overlap.
                                    if (y == 0)
                                        bDayTypesString = StringUnit.DecimalToBinary(bDayTypes[m * 32 + d]).PadLeft(7, '0');
                                    else if (y == 1)
                                        bDayTypesString = StringUnit.DecimalToBinary(bDayTypes[m * 32 + d + 384]).PadLeft(7, '0');

                                    // The padded string has seven characters. DayType 1 edits the
                                    // last character and each higher DayType moves one place left,
                                    // up to DayType 7 for the first. OperateType 1 writes "1" and
                                    // 2 writes "0"; other DayType or OperateType values leave the
                                    // string unchanged.
                                    switch (DayType)
                                    {
                                        case 1:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 6) + "1";
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 6) + "0";
                                            }
                                            break;
                                        case 2:
                                            if (OperateType == 1)
                                            {
                                                // Example: for "0000101", adding DayType 2 keeps
                                                // "00001", writes "1", and keeps the final "1",
                                                // giving "0000111".
                                                bDayTypesString = bDayTypesString.Substring(0, 5) + "1" + bDayTypesString.Substring(6, 1);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 5) + "0" + bDayTypesString.Substring(6, 1);
                                            }
                                            break;
                                        case 3:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 4) + "1" + bDayTypesString.Substring(5, 2);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 4) + "0" + bDayTypesString.Substring(5, 2);
                                            }
                                            break;
                                        case 4:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 3) + "1" + bDayTypesString.Substring(4, 3);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 3) + "0" + bDayTypesString.Substring(4, 3);
                                            }
                                            break;
                                        case 5:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 2) + "1" + bDayTypesString.Substring(3, 4);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 2) + "0" + bDayTypesString.Substring(3, 4);
                                            }
                                            break;
                                        case 6:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 1) + "1" + bDayTypesString.Substring(2, 5);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = bDayTypesString.Substring(0, 1) + "0" + bDayTypesString.Substring(2, 5);
                                            }
                                            break;
                                        case 7:
                                            if (OperateType == 1)
                                            {
                                                bDayTypesString = "1" + bDayTypesString.Substring(1, 6);
                                            }
                                            else if (OperateType == 2)
                                            {
                                                bDayTypesString = "0" + bDayTypesString.Substring(1, 6);
                                            }
                                            break;
                                    }

                                    // The edited string is converted back to a byte and written to
                                    // the same index it was read from.
                                    if (y == 0)
                                        bDayTypes[m * 32 + d] = (byte)StringUnit.BinaryToDecimal(bDayTypesString);
                                    else if (y == 1)
                                        bDayTypes[m * 32 + d + 384] = (byte)StringUnit.BinaryToDecimal(bDayTypesString);
                                }

                                // The whole array is saved in one call, together with LineID and
                                // DpuID, which may be -1 when the caller gave none.
                                DataTable dtRstCardZoneSpecialDates = ServiceFactory.CommQueryBLL.SetSpecialDates(LineID, DpuID, bDayTypes);
                                if (dtRstCardZoneSpecialDates != null && dtRstCardZoneSpecialDates.Rows.Count > 0)
                                {
                                    // Only an "error" value of "0" leads on to the download. Any
                                    // other value gives -3.
                                    string error = dtRstCardZoneSpecialDates.Rows[0]["error"].ToString();
                                    if (error == "0")
                                    {
                                        errcode = "0";
                                        errmsg = "message：succeed";

                                        #region 区域规则下载
                                        // With both LineID and DpuID positive, control settings
                                        // are sent to each controller row of that DPU. Otherwise
                                        // one system-wide command with zero ids is sent instead.
                                        if (LineID > 0 && DpuID > 0)
                                        {
                                            QueryModel qry_zone = new QueryModel("v_Access_CtrlList");
                                            qry_zone.Add("LineID", LineID);
                                            qry_zone.Add("DpuID", DpuID);
                                            DataTable dtRstZone = ServiceFactory.CommQueryBLL.GetData(qry_zone);

                                            //连接门禁服务器
                                            Socket.GetTcpClient(m_);

                                            //建立流
                                            NetworkStream ntwks = m_.GetStream();
                                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                            // Login uses the password stored for AppKey. If it
                                            // fails, nothing is sent and -3 is returned.
                                            if (Socket.LoginSphinx(m_, AppKey, pwd))
                                            {
                                                for (int i = 0; i < dtRstZone.Rows.Count; i++)
                                                {
                                                    try
                                                    {
                                                        // As in SetAccessTimes, the LocalName of the first
                                                        // row serves as regserver for every row.
                                                        string regserver = dtRstZone.Rows[0]["LocalName"].ToString();

                                                        // This block carries the request's own LineID and
                                                        // DpuID as numbers, DOWNLOAD_CONTROL with CNCS, six
                                                        // zeros, and regserver in both name slots.
                                                        object[] m_Sphinx_record = { (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_CONTROL, (ulong)Integration.Interface.InterfaceOperatorCode.CNCS, LineID, DpuID, 0, 0, 0, 0, 0, 0, regserver, regserver, "" };
                                                        Socket.TCommBlock m_tcb_Sphinx = Socket.Combination(m_Sphinx_record);

                                                        byte[] bytes_Sphinx = Socket.StructToBytes(m_tcb_Sphinx);
                                                        //发送数据
                                                        ntwks.Write(bytes_Sphinx, 0, bytes_Sphinx.Length);

                                                        // Each row overwrites the result, so a later success
                                                        // clears an earlier -4.
                                                        errcode = "0";
                                                        errmsg = "success";

                                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", LineID < 0 ? 0 : LineID, DpuID < 0 ? 0 : DpuID, DotID < 0 ? 0 : DotID, regserver);

                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        errcode = "-4";
                                                        errmsg = "message：link access system failure";
                                                        ErrorLog.Write("SetSpecialDate DownloadDPU,exception：" + ex.Message);
                                                    }
                                                }

                                                // The stream and client are closed after every zone
                                                // row has been sent.
                                                ntwks.Close();
                                                ntwks.Dispose();
                                                m_.Close();
                                            }
                                            else
                                            {
                                                errcode = "-3";
                                                errmsg = "message：login access system failure";
                                            }
                                        } 
                                        #endregion

                                        #region 系统下载

                                        else
                                        {
                                            //连接门禁服务器
                                            Socket.GetTcpClient(m_);

                                            //建立流
                                            NetworkStream ntwks = m_.GetStream();
                                            string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                            if (Socket.LoginSphinx(m_, AppKey, pwd))
                                            {
                                                try
                                                {
                                                    string regserver = "";

                                                    // The system-wide command uses 0 for LineID and
                                                    // DpuID and an empty regserver in both name slots.
                                                    object[] m_Sphinx_record = { (uint)Integration.Interface.InterfaceMsgType.DOWNLOAD_CONTROL, (ulong)Integration.Interface.InterfaceOperatorCode.CNCS, 0, 0, 0, 0, 0, 0, 0, 0, regserver, regserver, "" };
                                                    Socket.TCommBlock m_tcb_Sphinx = Socket.Combination(m_Sphinx_record);

                                                    byte[] bytes_Sphinx = Socket.StructToBytes(m_tcb_Sphinx);
                                                    //发送数据
                                                    ntwks.Write(bytes_Sphinx, 0, bytes_Sphinx.Length);

                                                    errcode = "0";
                                                    errmsg = "success";

                                                    // The operator log still records the request's ids,
                                                    // with negatives turned into 0.
                                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "Download controllers configuration.", LineID < 0 ? 0 : LineID, DpuID < 0 ? 0 : DpuID, DotID < 0 ? 0 : DotID, regserver);

                                                    // Here the stream and client are closed inside the
                                                    // try, right after the single send.
                                                    ntwks.Close();
                                                    ntwks.Dispose();
                                                    m_.Close();
                                                }
                                                catch (Exception ex)
                                                {
                                                    errcode = "-4";
                                                    errmsg = "message：link access system failure";
                                                    ErrorLog.Write("SetSpecialDate DownloadDPU,exception2：" + ex.Message);
                                                }

                                            }
                                            else
                                            {
                                                errcode = "-3";
                                                errmsg = "message：login access system failure";
                                            }
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        // The save returned a non-zero "error" value, so no
                                        // download is attempted.
                                        errcode = "-3";
                                        errmsg = "message：failure";
                                    }
                                }
                                else
                                {
                                    // A null or empty result from SetSpecialDates is also reported
                                    // as -3.
                                    errcode = "-3";
                                    errmsg = "message：failure";
                                }
                            }
                            else
                            {
                                // No stored special-date row exists, so nothing is changed or
                                // sent.
                                errcode = "-1";
                                errmsg = "message：no data";
                            }

                            #endregion
                        }
                        catch (Exception ex)
                        {
                            // Any exception during the read, edit, save or download ends up here
                            // with -4. An index outside the stored array would also land here.
                            ErrorLog.Write("SetSpecialDate,ex:" + ex.Message);
                            errcode = "-4";
                            errmsg = "message：occure an exception";
                        }


                    }

                }
                else
                {
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }
            // Only the Head is returned, reporting the last code that was set.
            string resultxml = "<Integration><SetSpecialDate><Head><ErrCode>" + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head></SetSpecialDate></Integration>";
            ErrorLog.Write("SetSpecialDate,output:" + resultxml);
            return resultxml;
        }
    }
}
