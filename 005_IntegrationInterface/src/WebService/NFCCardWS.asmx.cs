/*
 * Answers SOAP and script calls from card clients with hand-built XML strings: signature login,
 * stored configuration bytes, card lists, single-card checks, action lists, saving consumption
 * records, and paged, incremental and summed record queries. Every web method sets the connection
 * string from the EntryPosConnectString setting, then requires
 * DataCatch.ValidateSuppportWebService (else -99) and ValidateMD5 (else a signature error). It
 * then calls ServiceFactory.CommQueryBLL, maps the result to ErrCode and ErrMsg, and logs and
 * returns <Integration><Method><Head>… text. After a successful save, saveEateryRecord,
 * GetTcpClient and LoginSphinx use the shared _tcpClient field, in that order, to send a notice
 * over TCP. Static helpers convert between hex and UTF-8 text and load XML into a DataSet.
 */
using Integration.Business.Facade.Entity;
using Integration.Business.Facade.Factory;
using Integration.Interface.Business;
using MADTL.UI;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Xml;
using System.Xml.Serialization;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// NFCCardWS 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class NFCCardWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Connection used for the notice sent after a saved record. It starts null and
        /// saveEateryRecord assigns a new TcpClient for each notice, so GetTcpClient and
        /// LoginSphinx can only run after that assignment.
        /// </summary>
        private System.Net.Sockets.TcpClient _tcpClient = null;

        /// <summary>
        /// Connects _tcpClient to the address and port held by BusinessConfigObject. The port
        /// string goes through int.Parse inside the try, so a non-numeric port, like a refused
        /// connection, is only logged and leaves the client unconnected. Callers then learn of the
        /// failure only when GetStream throws later.
        /// </summary>
        public void GetTcpClient()
        {
            // Nothing happens when the client is already connected, so repeated calls keep using
            // the same connection.
            if (!_tcpClient.Connected)
            {
                try
                {
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, int.Parse(BusinessConfigObject.Port));
                    ErrorLog.Write("GetTcpClient,tcpClient link ,IPAddress: " + BusinessConfigObject.IPAddress + ",Port:" + BusinessConfigObject.Port);
                    ErrorLog.Write("_tcpClient.Connect:" + _tcpClient.Connected.ToString());
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("GetTcpClient,tcpClient link failure：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Web Service 的用户登录方法
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="DeviceID">客户端设备ID</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string userLogin(string AppKey, string DeviceID, string TimeStamp, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("UserLogin,input,AppKey：" + AppKey + ",DeviceID:" + DeviceID + ",ValidCode:" + ValidCode);

            // Trim on the setting means a missing key throws NullReferenceException before any
            // reply is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            // ErrCode starts at "0". Each branch below assigns its own code, and whatever is left
            // at the end is what the XML reports.
            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, RefundPeriods = string.Empty;

            // Service-wide switch: when it is off, nothing else is checked and the reply is -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 also supplies GroupName. With signature checking turned off,
                // GroupName is the super-user name, so the eatery permission check below is
                // skipped.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // Only a non-blank AppKey whose group differs from the super user needs at
                    // least one row from qryActionEateryData. Both names are upper-cased before
                    // comparing, so case does not matter. An empty result gives -5.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        System.Data.DataTable dtAdmin = ServiceFactory.CommQueryBLL.qryActionEateryData(AppKey);

                        if (dtAdmin == null || dtAdmin.Rows.Count == 0)
                        {
                            ErrCode = "-5";
                            ErrMsg = "message:don't have eatery permission";
                        }
                        else
                        {
                            ErrCode = "0"; ErrMsg = "message:Login Success";
                        }
                    }
                    else
                    {
                        ErrCode = "0"; ErrMsg = "message:Login Success";
                    }

                    // License step: the Basic_SysRef row named MobileClientCount holds an
                    // encrypted client limit. A missing row or a stored "0" is refused with -2
                    // before any decryption.
                    MADTL.UI.QueryModel dtClientCount = new MADTL.UI.QueryModel("Basic_SysRef");
                    dtClientCount.Add("refname", "MobileClientCount");

                    DataTable dt = ServiceFactory.CommQueryBLL.GetData(dtClientCount);

                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["refvalue"].ToString() == "0"))
                    {
                        ErrCode = "-2"; ErrMsg = "message:don't have mobile client permission";
                    }
                    else
                    {
                        // The stored value is decrypted with the "mob" key and passed with AppKey
                        // and DeviceID to loginLicence, whose first cell decides the outcome.
                        string limitNum = DataCatch.DecryptPwd(dt.Rows[0]["refvalue"].ToString(), "mob");
                        ErrorLog.Write("UserLogin,limitNum:" + limitNum);
                        DataTable dtq = ServiceFactory.CommQueryBLL.loginLicence(AppKey, DeviceID, limitNum);
                        // No row back from loginLicence counts as a failed login (-3).
                        if (dtq == null || dtq.Rows.Count == 0)
                        {
                            ErrCode = "-3"; ErrMsg = "message:Login failure";
                        }
                        else
                        {
                            string value = dtq.Rows[0][0].ToString();
                            // loginLicence codes map as follows: "0" is success, and "-1" (no
                            // permission) and "-2" (limit reached) both become -2, told apart only
                            // by ErrMsg. Any other value is treated as success.
                            switch (value)
                            {
                                case "0":
                                    ErrCode = "0"; ErrMsg = "message:Login Success";
                                    break;
                                case "-1":
                                    ErrCode = "-2"; ErrMsg = "message:don't have mobile client permission";
                                    break;
                                case "-2":
                                    ErrCode = "-2"; ErrMsg = "message:mobile client limit";
                                    break;
                                default:
                                    ErrCode = "0"; ErrMsg = "message:Login Success";
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message:don't have permission to use the web service";
            }

            // The reply is plain concatenation. ErrMsg here is always one of the literal messages
            // above, so it carries no text taken from the request.
            string strMainInfo = "<Integration><UserLogin><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg></Head></UserLogin></Integration>";

            ErrorLog.Write("UserLogin,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的取出配置号接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string getConfigCardInfo(string AppKey, string TimeStamp, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("GetConfigCardInfo,input,AppKey：" + AppKey + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            // strRes collects the hex text of the stored bytes and stays empty on every error
            // path.
            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, strRes = string.Empty;
            byte[] havingArray = null;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    //有效性判断
                    DataTable dtConfigCardInfo =  ServiceFactory.CommQueryBLL.GetSysRef("CS9900ConfigCardInfo");

                    // The configuration comes from the refbin column of the system reference row
                    // read by GetSysRef. No row gives -1 "no data".
                    if (dtConfigCardInfo != null && dtConfigCardInfo.Rows.Count > 0)
                    {
                        try
                        {
                            // The cast needs refbin to hold a byte array. DBNull or any other type
                            // throws into the catch below.
                            havingArray = (byte[])dtConfigCardInfo.Rows[0]["refbin"];
                            // Each byte value is turned into text by StringUnit.DecimalToHEX and
                            // left-padded with '0' to at least two characters, and the results are
                            // joined in byte order. The int.Parse of the byte's own text only
                            // widens it to int.
                            for (int i=0; i<havingArray.Length; i++)
                            {
                                int num = int.Parse(havingArray[i].ToString());
                                strRes = strRes + (StringUnit.DecimalToHEX(num)).PadLeft(2, '0');
                            }
                        }
                        catch(Exception ex)
                        {
                            // A failure is only logged. The reply still carries ErrCode 0 with
                            // whatever hex text was built before the exception.
                            ErrorLog.Write("GetConfigCardInfo,ex:" + ex.Message);
                        }
                        
                        ErrCode = "0"; ErrMsg = "";
                    }
                    else
                    {
                        ErrCode = "-1"; ErrMsg = "message:no data";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message:don't have permission to use the web service";
            }

            // ConfigCardInfo is empty whenever ErrCode is not 0.
            string strMainInfo = "<Integration><GetConfigCardInfo><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg></Head>" +
                "<Body><ConfigCardInfo>" + strRes + "</ConfigCardInfo></Body>" +
                "</GetConfigCardInfo></Integration>";

            ErrorLog.Write("GetConfigCardInfo,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的取出白名单和黑名单接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Mode">0 正在使用;1 白名单;2 黑名单</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string getCardList(string AppKey, string TimeStamp, string Mode, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("GetCardList,input,AppKey：" + AppKey + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            // strownlist becomes the comma-separated card list placed in <List>. It stays empty
            // for Mode "0" and on every error.
            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, strownlist = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    QueryModel qm;
                    DataTable dt;
                    // Mode is compared as an exact string, so values such as " 1" or "01" fall to
                    // the default branch and get -1.
                    switch (Mode)
                    {
                        // Mode "0" succeeds without any query and returns an empty list.
                        case "0":
                            ErrCode = "0"; ErrMsg = "Success";
                            break;
                        case "1":
                            // Mode "1" reads every CardNo from the V_Pos_RedCardList view. An
                            // empty view is still ErrCode 0; only the message changes.
                            qm = new QueryModel("V_Pos_RedCardList");
                            dt = ServiceFactory.CommQueryBLL.GetData(qm);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each escaped card number is followed by a comma, and the
                                    // last comma is cut below. For example, rows 1001 and 1002
                                    // give "1001,1002," and then "1001,1002".
                                    strownlist = strownlist + StringUnit.GetXmlValue(dt.Rows[i]["CardNo"].ToString()) + ",";
                                }
                                if (strownlist.Length > 0)
                                    strownlist = strownlist.Substring(0, strownlist.Length - 1);

                                ErrCode = "0"; ErrMsg = "Get red list success";
                            }
                            else
                            {
                                ErrCode = "0"; ErrMsg = "The red list there is no data";
                            }
                            break;
                        case "2":
                            // Mode "2" builds the list the same way from V_Pos_BlackCardList.
                            qm = new QueryModel("V_Pos_BlackCardList");
                            dt = ServiceFactory.CommQueryBLL.GetData(qm);

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    strownlist = strownlist + StringUnit.GetXmlValue(dt.Rows[j]["CardNo"].ToString()) + ",";
                                }
                                if (strownlist.Length > 0)
                                    strownlist = strownlist.Substring(0, strownlist.Length - 1);

                                ErrCode = "0"; ErrMsg = "Get black list success";
                            }
                            else
                            {
                                ErrCode = "0"; ErrMsg = "The black list there is no data";
                            }
                            break;
                        default:
                            ErrCode = "-1"; ErrMsg = "Mode must between 0 and 2"; 
                            break;
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // List holds the comma-separated numbers as plain text, not as child elements.
            string strMainInfo = "<Integration><GetCardList><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg></Head><Body><List>" + strownlist + "</List></Body></GetCardList></Integration>";

            ErrorLog.Write("GetCardList,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的卡号验证服务
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string qryCardNo(string AppKey, string TimeStamp, string CardNo, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("qryCardNo,input,AppKey：" + AppKey + ",ValidCode:" + ValidCode + ",CardNo:" + CardNo);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());


            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // Only the first row's error column counts: "0" gives Yes, "-1" gives -2, any
                    // other value gives -4, and no row at all gives -2. Every refusal shares the
                    // message No.
                    System.Data.DataTable dt = ServiceFactory.CommQueryBLL.qryCardNo(CardNo);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string result = dt.Rows[0]["error"].ToString();

                        switch (result)
                        {
                            case "0":
                                ErrCode = "0"; ErrMsg = "message:Yes";
                                break;
                            case "-1":
                                ErrCode = "-2"; ErrMsg = "message:No";
                                break;
                            default:
                                ErrCode = "-4"; ErrMsg = "message:No";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-2"; ErrMsg = "message:No";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            string strMainInfo = "<Integration><qryCardNo><Head><ErrCode>" + ErrCode +
                    "</ErrCode><ErrMsg>" + ErrMsg +
                    "</ErrMsg></Head></qryCardNo></Integration>";

            ErrorLog.Write("qryCardNo,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service2 的取出最近在线支付的餐厅编号
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ActionID">操作编号</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string getActions(string AppKey, string TimeStamp, string ActionID, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("getActions,input,AppKey：" + AppKey + "ActionID：" + ActionID + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, Eaterys = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // Lists the rows that qryActionEateryData2 returns for AppKey and ActionID. No
                    // row is reported as -1 "no permission".
                    System.Data.DataTable dtEateryID = ServiceFactory.CommQueryBLL.qryActionEateryData2(AppKey, ActionID);

                    if (dtEateryID != null && dtEateryID.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtEateryID.Rows.Count; i++)
                        {
                            try
                            {
                                // ActionID goes through int.Parse and back, so it prints as a
                                // plain integer ("007" becomes "7"). A non-integer value throws,
                                // and only that row is left out and logged while ErrCode stays 0.
                                Eaterys = Eaterys + "<Item><ActionID>" + int.Parse(dtEateryID.Rows[i]["ActionID"].ToString()).ToString() +
                                    "</ActionID><ActionName>" + StringUnit.GetXmlValue(dtEateryID.Rows[i]["ActionName"].ToString()) + "</ActionName></Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("getActions,exception：" + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-1"; ErrMsg = "no permission";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // List holds one <Item> per action row, with ActionName escaped by
            // StringUnit.GetXmlValue.
            string strMainInfo = "<Integration><getActions><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg></Head><Body><List>" + Eaterys + "</List></Body></getActions></Integration>";

            ErrorLog.Write("getActions,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的餐厅消费数据上传接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">消费模式 1 本系统 2 饭堂系统</param>
        /// <param name="EatTime">消费时间</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Money">消费金额</param>
        /// <param name="Balance">消费后余额</param>
        /// <param name="SerialNumber">交易流水号</param>
        /// <param name="ActionID">操作编号</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string saveEateryRecord(string AppKey, string TimeStamp, Int32 Type, string EatTime, string CardNo, double Money, double Balance, string SerialNumber, string ActionID, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("SaveEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type + ",EatTime：" + EatTime + ",CardNo：" + CardNo + ",Money：" + Money + ",Balance：" + Balance + ",SerialNumber：" + SerialNumber + ",ActionID：" + ActionID + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // Permission is checked only when AppKey is non-blank, the group is not the
                    // super user and ActionID is not "-1". Otherwise the record is saved without
                    // consulting qryActionEateryData2.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper() && ActionID != "-1")
                    {
                        System.Data.DataTable dtEateryID = ServiceFactory.CommQueryBLL.qryActionEateryData2(AppKey, ActionID);
                        // No row for AppKey and ActionID blocks the save with -5, and the ErrCode
                        // test below then skips all conversion and storage.
                        if (dtEateryID == null || dtEateryID.Rows.Count == 0)
                        {
                            ErrCode = "-5";
                            ErrMsg = "message:don't have permission";
                        }
                    }

                    // Reached with "0" unless the permission check above failed.
                    if (ErrCode == "0")
                    {
                        #region 数据转换
                        // CardNo arrives as a decimal number and is stored in several forms: the
                        // number itself, its hex form (HEXCardNo), and a high part (DecimalCardNo)
                        // and a low Wiegand part (DecimalWiegandNo).
                        string DecimalCardNo = string.Empty,
                            DecimalWiegandNo = string.Empty,
                            HEXCardNo = string.Empty;

                        // These defaults apply when the system reference rows are missing. A row
                        // that is present but holds non-numeric text makes int.Parse throw, and
                        // this method does not catch it.
                        int CardNumberBit = 32;    //数值到达CS9900的位数是32bit 进行转化
                        int WiegandNumberBit = 16; //韦根卡的数值
                        // startValue only supplies the digit "1" that PadLeft extends into a run
                        // of ones for the bit masks below.
                        int startValue = 1;        //起始编码
                        
                        // The total bit width is read from refValue of the CardNumberBis row, and
                        // the Wiegand width from the WiegandCardIDLength row.
                        System.Data.DataTable dtCardNumberBit = ServiceFactory.CommQueryBLL.GetSysRef("CardNumberBis"); //读取的编码，如实配置
                        System.Data.DataTable dtWietCardValue = ServiceFactory.CommQueryBLL.GetSysRef("WiegandCardIDLength");

                        if (dtCardNumberBit != null && dtCardNumberBit.Rows.Count > 0)
                        {
                            CardNumberBit = int.Parse(dtCardNumberBit.Rows[0]["refValue"].ToString());
                        }
                        if (dtWietCardValue != null && dtWietCardValue.Rows.Count > 0)
                        {
                            WiegandNumberBit = int.Parse(dtWietCardValue.Rows[0]["refValue"].ToString());
                        }

                        // Only the widths 32, 40 and 64 are handled. Any other width leaves all
                        // three derived strings empty, and they are saved that way.
                        if (CardNumberBit == 32)
                        {
                            // Zero-padding to ten digits does not change the parsed value. This
                            // padded CardNo is also the one later passed to SaveEateryRecord.
                            CardNo = CardNo.Length < 10 ? CardNo.PadLeft(10, '0') : CardNo;
                            // Hex of the whole number with at least eight upper-case digits; for
                            // example, 305419896 gives 12345678.
                            HEXCardNo = Convert.ToString(long.Parse(CardNo), 16).PadLeft(8, '0').ToUpper();

                            #region CS8814只用作解码韦根卡,返回4字节密文
                            // The mask is WiegandNumberBit ones: with 16 it is 65535, so only the
                            // low 16 bits remain. For example, 0x12345678 & 0xFFFF = 22136.
                            DecimalWiegandNo = (Convert.ToInt64(startValue.ToString().PadLeft(WiegandNumberBit, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0'))).ToString(); //韦根卡只有32位
                            #endregion

                            // The mask is (CardNumberBit − WiegandNumberBit) ones followed by
                            // WiegandNumberBit zeros, which is 0xFFFF0000 for 32 and 16. The
                            // masked value is written in binary; for the example above it is
                            // 0x12340000.
                            DecimalCardNo = Convert.ToString(Convert.ToInt64((startValue.ToString()).PadLeft(CardNumberBit - WiegandNumberBit, '1').PadRight(CardNumberBit, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                            // Dropping the last WiegandNumberBit binary digits shifts the high
                            // part down, so 0x12340000 becomes 0x1234 = 4660. A masked value of 0
                            // stays as the text "0", which reads the same in decimal.
                            if (DecimalCardNo.Length > WiegandNumberBit)
                            {
                                DecimalCardNo = (Convert.ToInt64(DecimalCardNo.Substring(0, DecimalCardNo.Length - WiegandNumberBit), 2)).ToString();
                            }
                        }
                        else if (CardNumberBit == 40)
                        {
                            // The 40-bit branch pads the hex to ten digits and leaves CardNo
                            // itself unpadded for the save call.
                            HEXCardNo = Convert.ToString(long.Parse(CardNo), 16).PadLeft(10, '0').ToUpper();

                            #region CS8814只用作解码韦根卡,返回4字节密文
                            // This uses the same low-bit mask as the 32-bit case. Padding to 13
                            // digits does not change the value.
                            DecimalWiegandNo = (Convert.ToInt64(startValue.ToString().PadLeft(WiegandNumberBit, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString(); //韦根卡只有32位
                            #endregion

                            // With the defaults the mask is 24 ones over 16 zeros, so
                            // DecimalCardNo ends up as bits 16 to 39 of the number. For example,
                            // 0x1234567890 gives 0x123456 = 1193046.
                            DecimalCardNo = Convert.ToString(Convert.ToInt64((startValue.ToString()).PadLeft(CardNumberBit - WiegandNumberBit, '1').PadRight(CardNumberBit, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                            if (DecimalCardNo.Length > WiegandNumberBit)
                            {
                                DecimalCardNo = (Convert.ToInt64(DecimalCardNo.Substring(0, DecimalCardNo.Length - WiegandNumberBit), 2)).ToString();
                            }
                        }
                        else if (CardNumberBit == 64)
                        {
                            // The 64-bit branch splits the 16-digit hex in halves instead of
                            // masking and ignores WiegandNumberBit. The high 32 bits become
                            // DecimalCardNo and the low 32 bits DecimalWiegandNo; for example,
                            // 4294967297 gives 0000000100000001, so both parts are 1.
                            HEXCardNo = Convert.ToString(long.Parse(CardNo), 16).PadLeft(16, '0').ToUpper();
                            DecimalCardNo = (Convert.ToInt64(HEXCardNo.Substring(0, 8), 16)).ToString().ToUpper();
                            DecimalWiegandNo = (Convert.ToInt64(HEXCardNo.Substring(8, 8), 16)).ToString().ToUpper();
                        }
                        #endregion
                        // All forms are stored together with the request values, and the first
                        // error cell of the result decides the reply.
                        System.Data.DataTable dt = ServiceFactory.CommQueryBLL.SaveEateryRecord(AppKey, Type, EatTime, DecimalCardNo, DecimalWiegandNo, CardNo, HEXCardNo, Money, Balance, SerialNumber);

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string result = dt.Rows[0]["error"].ToString();

                            // Only error "0" triggers the TCP notice. "-1" means an unknown card
                            // (-2) and "-2" a save failure (-4); any other value counts as success
                            // with no notice, and an empty result gives -3.
                            switch (result)
                            {
                                case "0":
                                    ErrCode = "0"; ErrMsg = "message:Save success";
                                    #region 通告门禁系统卡变更
                                    try
                                    {
                                        //Sphinx 5.01需要连接上Tcp后才能识别访问
                                        ErrorLog.Write("saveEateryRecord, notice start.");
                                        // Each notice uses a fresh client. GetTcpClient connects
                                        // it, LoginSphinx writes a login block, the notice block
                                        // follows on the same stream, and then the stream and
                                        // client are closed.
                                        _tcpClient = new System.Net.Sockets.TcpClient();
                                        if (!_tcpClient.Connected)
                                        {
                                            GetTcpClient();
                                        }

                                        // The password for the login block comes from GetLoginPwd
                                        // for the same AppKey that made the request.
                                        string pwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);

                                        // LoginSphinx reports true as soon as its block is
                                        // written. No reply is read before the notice is sent.
                                        if (LoginSphinx(AppKey, pwd))
                                        {
                                            ErrorLog.Write("saveEateryRecord, LoginSphinx succeed.");
                                            System.Net.Sockets.NetworkStream networkStream = _tcpClient.GetStream();
                                            string SendBuffer = string.Empty;
                                            // Notice values in Combination's order: main command
                                            // 2, the sub-command value, eight zero parameters,
                                            // this machine's host name as sender, and an empty
                                            // receiver and message.
                                            object[] stdPara = { (uint)2, 268435456, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", "" };
                                            Socket.TCommBlock data = Combination(stdPara);
                                            // Socket.StructToBytes turns the filled block into the
                                            // bytes written to the stream.
                                            byte[] sendData = Socket.StructToBytes(data);
                                            networkStream.Write(sendData, 0, sendData.Length);

                                            ErrorLog.Write("saveEateryRecord, send data complete.");
                                            networkStream.Close();
                                            networkStream.Dispose();
                                            _tcpClient.Close();
                                        }
                                        else
                                        {
                                            ErrorLog.Write("saveEateryRecord, login Sphinx failure.");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any notice failure is only logged. ErrCode stays 0
                                        // because the record has already been saved.
                                        ErrorLog.Write("saveEateryRecord, exception：" + ex.Message);
                                    }
                                    #endregion

                                    break;
                                case "-1":
                                    ErrCode = "-2"; ErrMsg = "message:Card No is not exist";
                                    break;
                                case "-2":
                                    ErrCode = "-4"; ErrMsg = "message:Save failure";
                                    break;
                                default:
                                    ErrCode = "0"; ErrMsg = "message:Save success";
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-3"; ErrMsg = "message:Save failure";
                        }
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message:signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            string strMainInfo = "<Integration><SaveEateryRecord><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg></Head></SaveEateryRecord></Integration>";

            ErrorLog.Write("SaveEateryRecord,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的查询餐厅消费记录接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">消费模式 1 本系统 2 饭堂系统</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="PageIdx">当前页</param>
        /// <param name="PageSize">每页大小</param>
        /// <param name="LineID">生产线ID</param>
        /// <param name="DpuID">DpuID</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string qryEateryRecord(string AppKey, string TimeStamp, Int32 Type, string StartTime, string EndTime, string CardNo, int PageIdx, int PageSize,
            Int32 LineID, Int32 DpuID,
            string ValidCode)
        {
            //记录日志
            ErrorLog.Write("qryEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type + ",StartTime：" + StartTime + ",EndTime：" + EndTime + ",CardNo：" + CardNo + ",PageIdx：" + PageIdx + ",PageSize：" + PageSize + ",LineID：" + LineID + ",DpuID：" + DpuID +
                ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, Records = string.Empty;
            int TotalPage = 0, TotalRecord = 0;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    if (ErrCode == "0")
                    {
                        // qryEateryRecord does the paging and returns the rows for PageIdx and
                        // PageSize with TotalPage and TotalRecord. An empty page is reported as -1
                        // "no data" with both totals left at 0.
                        Integration.Business.Facade.Entity.InfoFacadePageingUnit ipu = ServiceFactory.CommQueryBLL.qryEateryRecord(AppKey, Type,
                            StartTime, EndTime, CardNo, PageIdx, PageSize, LineID, DpuID);

                        if (ipu != null && ipu.ResultDataTable != null && ipu.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable resultDt = ipu.ResultDataTable;

                            TotalPage = ipu.TotalPage;
                            TotalRecord = ipu.TotalRecord;

                            if (resultDt != null && resultDt.Rows.Count > 0)
                            {
                                DataRow[] drArray = null;
                                string EatMoneys = "0",
                                    Balances = "0";

                                for (int i = 0; i < resultDt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // Amounts are rewritten with two decimals, so 12.5 becomes
                                        // 12.50. A parse failure is logged and the row is still
                                        // emitted.
                                        EatMoneys = (decimal.Parse(resultDt.Rows[i]["EatMoney"].ToString())).ToString("f2");
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog.Write("qryEateryRecord,eatmoney exception：" + ex.Message);
                                    }

                                    try
                                    {
                                        Balances = (decimal.Parse(resultDt.Rows[i]["Balance"].ToString())).ToString("f2");
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog.Write("qryEateryRecord,balance exception：" + ex.Message);
                                    }
                                    // Text fields go through StringUnit.GetXmlValue. EatTime is
                                    // parsed and rewritten as yyyy-MM-dd HH:mm:ss outside any try,
                                    // so an unparsable time propagates out of the method.
                                    Records = Records + "<Item><AutoID>" + StringUnit.GetXmlValue(resultDt.Rows[i]["AutoID"].ToString()) + "</AutoID><PersonnelName>" + StringUnit.GetXmlValue(resultDt.Rows[i]["PersonnelName"].ToString()) +
                                        "</PersonnelName><CardNo>" + StringUnit.GetXmlValue(resultDt.Rows[i]["CardNo"].ToString()) + "</CardNo><EatTime>" + System.DateTime.Parse(resultDt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") +
                                        "</EatTime><Type>" + StringUnit.GetXmlValue(resultDt.Rows[i]["EatType"].ToString()) + "</Type><Money>" + EatMoneys + "</Money><Balance>" +
                                        Balances + "</Balance></Item>";
                                }
                            }

                            if (Records.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrCode = "-1"; ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrCode = "-1"; ErrMsg = "message：no data";
                        }
                    }
                }
                else {
                    ErrCode = "-1";
                    ErrMsg = "message：signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }


            // CurrentPage echoes PageIdx as sent, even when no rows came back.
            string strMainInfo = "<Integration><qryEateryRecord><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg>" +
                "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
                "</Head><Body>" + Records + "</Body></qryEateryRecord></Integration>";

            ErrorLog.Write("qryEateryRecord,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 取最后餐厅实时消费日志接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">消费模式 1 本系统 2 饭堂系统</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="Num">个数</param>
        /// <param name="AutoID">ID号</param>
        /// <param name="LineID">生产线ID</param>
        /// <param name="DpuID">DpuID</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string getEateryRealTimeLog(string AppKey, string TimeStamp, Int32 Type, string StartTime, string EndTime, Int32 Num, Int32 AutoID,
            Int32 LineID, Int32 DpuID, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("getEateryRealTimeLog,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type + ",StartTime：" + StartTime + "，EndTime：" + EndTime + ",Num：" + Num + ",AutoID：" + AutoID + ",LineID：" + LineID + ",DpuID：" + DpuID);


            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, Records = string.Empty;
            // MaxID reports the largest AutoID among the returned rows. It stays -1 when no row
            // has a parsable AutoID, including on every error path.
            int MaxID = -1;

            if (DataCatch.ValidateSuppportWebService())
            {
                // A failed signature gives -2 here, while the other methods use -1.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // StartTime and EndTime are parsed before the call and outside any try, so an
                    // unparsable time raises an exception instead of producing an error reply. Num
                    // and AutoID go to the query unchanged.
                    System.Data.DataTable dt = ServiceFactory.CommQueryBLL.getEateryRealTimeLog(AppKey, Type,
                        System.DateTime.Parse(StartTime), System.DateTime.Parse(EndTime), Num, AutoID,
                        LineID, DpuID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // A row whose AutoID fails to parse is left out of MaxID without
                                // logging but can still be emitted below.
                                if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxID)
                                {
                                    MaxID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch { }

                            try
                            {
                                string autoiddateTime = string.Empty,
                                EatType = string.Empty,
                                EatMoneys = string.Empty,
                                Balances = string.Empty;

                                // Empty money or balance text is replaced by "0", so it prints as
                                // 0.00. Any other failure in the row, including EatTime, drops
                                // only that row and logs the request's time range, Num and AutoID.
                                string strEatMoneys = dt.Rows[i]["EatMoney"].ToString()==""?"0": dt.Rows[i]["EatMoney"].ToString(), 
                                    strBalances = dt.Rows[i]["Balance"].ToString()==""?"0": dt.Rows[i]["Balance"].ToString();

                                Records = Records + "<Item><AutoID>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoID"].ToString()) + "</AutoID><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) +
                                    "</PersonnelName><CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNo"].ToString()) + "</CardNo><EatTime>" + System.DateTime.Parse(dt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") +
                                    "</EatTime><Type>" + StringUnit.GetXmlValue(dt.Rows[i]["EatType"].ToString()) + "</Type><Money>" + decimal.Parse(strEatMoneys).ToString("f2") + "</Money><Balance>" +
                                    decimal.Parse(strBalances).ToString("f2") + "</Balance></Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("getEateryRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",Num " + Num + ",AutoID " + AutoID);
                            }
                        }
                    }

                    // Success depends on at least one row having been emitted, not on the row
                    // count from the query.
                    if (Records.Trim().Length > 0)
                    {
                        ErrCode = "0";
                        ErrMsg = "success";
                    }
                    else
                    {
                        ErrCode = "-1"; ErrMsg = "message：no data";
                    }
                }
                else
                {
                    //签名验证失败
                    ErrCode = "-2"; ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }


            // MaxID is written into the Head even when ErrCode is not 0.
            string strMainInfo = "<Integration><getEateryRealTimeLog><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><MaxID>" + MaxID + "</MaxID></Head><Body>" + Records + "</Body></getEateryRealTimeLog></Integration>";

            ErrorLog.Write("getEateryRealTimeLog,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        /// Web Service 的查询消费统计结果接口
        /// </summary>
        /// <param name="AppKey">操作员编码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="Type">消费模式 1 本系统 2 饭堂系统</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="LineID">生产线ID</param>
        /// <param name="DpuID">DpuID</param>
        /// <param name="ValidCode">签名码串</param>
        /// <returns></returns>
        [WebMethod]
        public string statEateryRecord(string AppKey, string TimeStamp, Int32 Type, string StartTime, string EndTime, string CardNo,
            Int32 LineID, Int32 DpuID, string ValidCode)
        {
            //记录日志
            ErrorLog.Write("statEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type + ",StartTime：" + StartTime + ",EndTime：" + EndTime + ",CardNo：" + CardNo +
                "，LineID：" + LineID + "，DpuID：" + DpuID + ",ValidCode:" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string ErrCode = "0", ErrMsg = string.Empty, GroupName = string.Empty, Records = string.Empty;
            int RecordNum = 0;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    if (ErrCode == "0")
                    {
                        // Each returned row becomes one item. When CardNo is given, items also
                        // carry PersonnelName and CardNo; without it they hold only Type and
                        // TotalMoney.
                        System.Data.DataTable result = ServiceFactory.CommQueryBLL.statEateryRecord(AppKey, Type, StartTime, EndTime, CardNo, LineID,
                            DpuID);

                        if (result != null && result.Rows.Count > 0)
                        {
                            // RecordNum is the raw row count, so rows dropped by a formatting
                            // error below are still counted.
                            RecordNum = result.Rows.Count;
                            for (int i = 0; i < result.Rows.Count; i++)
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(CardNo))
                                    {
                                        Records = Records + "<Item><Type>" + StringUnit.GetXmlValue(result.Rows[i]["EatType"].ToString()) + "</Type>" +
                                            "<PersonnelName>" + StringUnit.GetXmlValue(result.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                            "<CardNo>" + StringUnit.GetXmlValue(result.Rows[i]["CardNo"].ToString()) + "</CardNo>" +
                                            "<TotalMoney>" + decimal.Parse(result.Rows[i]["TotalMoney"].ToString()).ToString("f2") + "</TotalMoney></Item>";
                                    }
                                    else
                                    {
                                        Records = Records + "<Item><Type>" + StringUnit.GetXmlValue(result.Rows[i]["EatType"].ToString()) + "</Type>" +
                                            "<TotalMoney>" + decimal.Parse(result.Rows[i]["TotalMoney"].ToString()).ToString("f2") + "</TotalMoney></Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorLog.Write("statEateryRecord,exception：" + ex.Message);
                                }
                            }

                        }

                        if (Records.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "success";
                        }
                        else
                        {
                            ErrCode = "-1"; ErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        ErrCode = "-1"; ErrMsg = "message：no data";
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "message：signature verification failed";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // RecordNum stays 0 on every error path.
            string strMainInfo = "<Integration><statEateryRecord><Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><RecordNum>" + RecordNum + "</RecordNum></Head><Body>" + Records + "</Body></statEateryRecord></Integration>";

            ErrorLog.Write("statEateryRecord,output:" + strMainInfo);

            return strMainInfo;
        }

        /// <summary>
        ///  组装远传报文结构体
        /// </summary>
        /// <param name="Parameters"></param>
        /// <returns></returns>
        public Socket.TCommBlock Combination(object[] Parameters)
        {
            // Fills a Socket.TCommBlock from a 13-element array: index 0 is MainCommand, 1 is
            // SubCommand, 2 to 9 are Parameter1 to Parameter8, then come the sender, receiver and
            // message text. An element that fails to parse, or a text over 255 bytes, throws into
            // the catch, which logs it and returns the block with only the fields set before the
            // failure.
            Socket.TCommBlock StdComBLock;
            StdComBLock = new Socket.TCommBlock();

            try
            {
                StdComBLock.MainCommand = uint.Parse(Parameters[0].ToString());
                // SubCommand is parsed as long and cast to ulong, so a negative value wraps to a
                // large unsigned number.
                StdComBLock.SubCommand = (ulong)long.Parse(Parameters[1].ToString());
                StdComBLock.Parameter1 = uint.Parse(Parameters[2].ToString());
                StdComBLock.Parameter2 = uint.Parse(Parameters[3].ToString());
                StdComBLock.Parameter3 = uint.Parse(Parameters[4].ToString());
                StdComBLock.Parameter4 = uint.Parse(Parameters[5].ToString());
                StdComBLock.Parameter5 = uint.Parse(Parameters[6].ToString());
                StdComBLock.Parameter6 = uint.Parse(Parameters[7].ToString());
                StdComBLock.Parameter7 = uint.Parse(Parameters[8].ToString());
                StdComBLock.Parameter8 = uint.Parse(Parameters[9].ToString());
                // Each length byte counts the text in Encoding.Default. The stored bytes are the
                // ASCII form, NUL-padded to 100 characters (101 for the message), and PadRight
                // never shortens longer text.
                StdComBLock.Senderlength = Convert.ToByte(Encoding.Default.GetBytes(Parameters[10].ToString()).Length);
                StdComBLock.Sender = Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));
                StdComBLock.Receiverlength = Convert.ToByte(Encoding.Default.GetBytes(Parameters[11].ToString()).Length);
                StdComBLock.Receiver = Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0'));
                StdComBLock.Messageslength = Convert.ToByte(Encoding.Default.GetBytes(Parameters[12].ToString()).Length);
                StdComBLock.Messages = Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0'));
            }
            catch (Exception ex)
            {
                ErrorLog.Write("Combination the struct of the access system,exception，" + ex.Message);
            }

            return StdComBLock;
        }

        /// <summary>
        /// 登陆Sphinx
        /// </summary>
        /// <param name="LoginUserName"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        private bool LoginSphinx(string LoginUserName, string Password)
        {
            // Writes a login block with main command 1 on _tcpClient and returns true as soon as
            // the write finishes, without reading anything back. Any exception, such as GetStream
            // on an unconnected client, is logged and gives false.
            bool bolResult = false;

            try
            {
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }

                System.Net.Sockets.NetworkStream networkStream = _tcpClient.GetStream();
                string session = "NFC Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");
                // Message layout: the user name NUL-padded to 20 characters, a session tag with
                // the current time to 40, and the password to 20, giving 80 characters when each
                // part fits. Longer parts are not cut and shift whatever follows them.
                string LoginUserInfo = LoginUserName.PadRight(20, '\0') + session.PadRight(40, '\0') + Password.PadRight(20, '\0');
                object[] stdPara = { (uint)1, 1073741824, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", LoginUserInfo };
                Socket.TCommBlock data = Combination(stdPara);
                byte[] sendData = Socket.StructToBytes(data);
                networkStream.Write(sendData, 0, sendData.Length);

                bolResult = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("LoginSphinx,login access system exception：" + ex.Message);
            }

            return bolResult;
        }

        /// <summary>
        /// 验证客户密码
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            // Signature checking runs only when BusinessConfigObject.IsValidateMD5 is exactly "1";
            // then DataCatch.CompareClientPasswordForEnglish must return 1 and supplies GroupName.
            // With any other setting every call passes and GroupName is the upper-cased super-user
            // name, which makes callers skip their per-user permission checks.
            bool bolResult = false;
            int bolState = -1;

            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                bolState = DataCatch.CompareClientPasswordForEnglish(AppKey, TimeStamp, ValidCode, out GroupName);
                if (bolState == 1)
                {
                    bolResult = true;
                }
            }
            else
            {
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                bolResult = true;
            }

            return bolResult;
        }

        /// <summary>
        /// 验证用户对应操作权限
        /// </summary>
        /// <param name="AppKey">操作员编号</param>
        /// <param name="ActionName">操作功能</param>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // Returns true only when the first row returned for AppKey and ActionName has an
            // ActionID above 0. No row, a null table or any exception, including a non-numeric
            // ActionID, gives false.
            bool bolRes = false;
            try
            {
                System.Data.DataTable dtResultDt = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                if (dtResultDt != null && dtResultDt.Rows.Count > 0 && int.Parse(dtResultDt.Rows[0]["ActionID"].ToString()) > 0)
                {
                    bolRes = true;
                }
            }
            catch { }
            return bolRes;
        }

        /// <summary>
        /// 十六进制数转换为汉字
        /// </summary>
        /// <param name="hex">要转换的十六进制数字符串</param>
        /// <returns>返回转换后的汉字</returns>
        public static string GetChsFromHex(string hex)
        {
            // Reads the string as pairs of hex digits and decodes the bytes as UTF-8, so "4869"
            // gives "Hi". A null input throws ArgumentNullException, and any pair that is not hex
            // throws ArgumentException.
            if (hex == null)
                throw new ArgumentNullException("hex");
            if (hex.Length % 2 != 0)
            {
                hex += "20";//空格
            }
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                try
                {
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    throw new ArgumentException("hex is not a valid hex number!", "hex");
                }
            }
            System.Text.Encoding chs = System.Text.Encoding.GetEncoding("utf-8");
            return chs.GetString(bytes);
        }

        /// <summary>
        ///   将汉字转换为十六进制
        /// </summary>
        /// <param name="s">要转换的字符串</param>
        public static string GetHexFromChs(string s)
        {
            // Appends a space when the character count is odd, so "A" becomes "A " and gives
            // "4120". Each UTF-8 byte is written with {0:X}, which adds no zero padding, so a byte
            // below 0x10 such as a tab gives the single digit "9". A null input throws at the
            // length test.
            if ((s.Length % 2) != 0)
            {
                s += " ";//空格
            }
            System.Text.Encoding chs = System.Text.Encoding.GetEncoding("utf-8");
            byte[] bytes = chs.GetBytes(s);
            string str = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                str += string.Format("{0:X}", bytes[i]);
            }
            return str;
        }

        /// <summary>
        /// 转换的过程
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        protected static DataSet GetDataSetByXml(string xmlData)
        {
            // Loads the XML with inferred, typed columns. Returns the DataSet only when at least
            // one table was created, and null when none was or when parsing throws.
            try
            {
                //将XML放到DataSet中并返回
                DataSet ds = new DataSet();
                using (StringReader stream = new StringReader(xmlData))
                {
                    ds.ReadXml(stream, XmlReadMode.InferTypedSchema);
                    //只有在table的大于0的时候才说明有数据
                    if (ds.Tables.Count > 0)
                    {
                        return ds;
                    }
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        ///  转换之前
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static DataSet ConvertXMLToDataSet(string xmlData)
        {
            // Unlike GetDataSetByXml, this returns the DataSet even when it has no tables and lets
            // parse errors reach the caller.
            StringReader stream = null;
            XmlTextReader reader = null;
            try
            {
                DataSet xmlDS = new DataSet();
                stream = new StringReader(xmlData);
                //从stream装载到XmlTextReader
                reader = new XmlTextReader(stream);
                // A null XmlResolver keeps the reader from fetching external DTDs or entities that
                // the XML refers to.
                reader.XmlResolver = null;
                xmlDS.ReadXml(reader);
                return xmlDS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }
    }
}
