/*
 * Exposes ASP.NET web methods for SMS verification codes, registration and passwords, card lists,
 * consumption record queries and saves, Alipay and WeChat order creation, Alipay result checks and
 * order status lookups. Each web method logs its input, points BusinessConfigObject at the
 * EntryPosConnectString app setting, works through ServiceFactory.CommQueryBLL, and returns a
 * hand-built XML string under an Integration root whose Head carries ErrCode and ErrMsg. Most
 * methods gate on one of the two ValidateMD5 overloads, and the record methods also gate on
 * DataCatch.ValidateSuppportWebService. After a successful save, saveEateryRecord assigns the
 * shared _tcpClient field, connects it, writes a login block through LoginSphinx and then a notice
 * block, both built by Combination. Helpers for hashing, signing, RSA, hex text and XML-to-DataSet
 * conversion sit alongside.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Integration.Business.Facade.Entity;
using MADTL.UI;
using Integration.Interface.Business;
using System.ComponentModel;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Xml;
using System.Web.Services;
using LitJson;
using Aop.Api.Request;
using Aop.Api.Domain;
using Aop.Api.Util;
using Aop.Api.Response;
using Aop.Api;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// NFC9901WS 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class NFC9901WS : System.Web.Services.WebService
    {
        /// <summary>
        /// Used only by the notice path of saveEateryRecord; it starts null, so GetTcpClient and
        /// LoginSphinx may run only after that method assigns a new TcpClient.
        /// </summary>
        private System.Net.Sockets.TcpClient _tcpClient = null;
        #region TCP 链接
        /// <summary>
        /// initial link
        /// </summary>
        public void GetTcpClient()
        {
            // Connects only when not already connected, so calling this on a connected client does
            // nothing; the field must already hold an instance.
            if (!_tcpClient.Connected)
            {
                try
                {
                    // Host and port come from BusinessConfigObject; a port that is not an integer
                    // makes int.Parse throw, which the catch below logs like a refused connection.
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, int.Parse(BusinessConfigObject.Port));
                    ErrorLog.Write("GetTcpClient,tcpClient link ,IPAddress: " + BusinessConfigObject.IPAddress + ",Port:" + BusinessConfigObject.Port);
                    ErrorLog.Write("_tcpClient.Connect:" + _tcpClient.Connected.ToString());
                }
                catch (Exception ex)
                {
                    // The failure is only logged, not rethrown, so callers find out when they call
                    // GetStream on the unconnected client and it throws.
                    ErrorLog.Write("GetTcpClient,tcpClient link failure：" + ex.Message);
                }
            }
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// get phone for verifyno
        /// </summary>
        [WebMethod]
        public string PhoneMSGVerifyNo(string PhoneNo)
        {
            // Every web method here resets BusinessConfigObject's connection string from the
            // EntryPosConnectString app setting right after logging and before any
            // ServiceFactory.CommQueryBLL call; if the setting is absent, AppSettings returns null
            // and Trim throws.
            ErrorLog.Write("PhoneMSGVerifyNo,input，PhoneNo：" + PhoneNo);
            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            // ErrCode starts as success and each branch below overwrites ErrCode and ErrMsg; both
            // end up in the XML Head.
            string ErrMsg = string.Empty;
            string VerifyNo = string.Empty;
            string strReturn;


            // The number is accepted when StringUnit.IsInString returns true for it or when it has
            // at least six characters; otherwise -1 is returned without touching the database.
            if (StringUnit.IsInString(PhoneNo) || PhoneNo.Length >= 6)
            {
                // The generated code is used three ways: stored with the phone, sent as the SMS
                // template parameter, and used as the random value in both the request URL and the
                // signature.
                VerifyNo = StringUnit.GetRandomNum(6);

                // Storing counts as successful when PhoneVerifyNo returns at least one row; a null
                // or empty table gives -1 and no SMS is sent.
                DataTable dt = ServiceFactory.CommQueryBLL.PhoneVerifyNo(PhoneNo, VerifyNo);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Success is set as soon as the code is stored; the send below has its own
                    // try, so a gateway error is logged while the response still reports success.
                    ErrCode = "0";
                    ErrMsg = "短信验证码生成成功";

                    //发送短信
                    try
                    {
                        string strSmsSign = "样例公司";
                        // ModelID must parse as an integer template id; a non-numeric value throws
                        // here and is caught by the send's catch.
                        int TemplateID = int.Parse(BusinessConfigObject.ModelID);
                        string appid = BusinessConfigObject.APPID;
                        string phoneNumbers = PhoneNo;
                        string appkey = BusinessConfigObject.APPKey;

                        //获取当前时间戳
                        long Timetamp;
                        DateTime nowTime = DateTime.Now;//当前日期
                        nowTime = nowTime.ToUniversalTime();
                        // Seconds since the Unix epoch: the tick count of 1970-01-01 UTC is
                        // subtracted and the rest divided by 10,000,000 ticks per second;
                        // converting to UTC first keeps the value independent of the server's time
                        // zone.
                        Timetamp = (nowTime.Ticks - 621355968000000000) / 10000000;

                        //计算sig
                        //api文档中公式为 ： sha256(appkey=$appkey&random=$random&time=$time&mobile=$phoneNumber)
                        string SignString = sha256(string.Format("appkey={0}&random={1}&time={2}&mobile={3}", appkey, VerifyNo, Timetamp, phoneNumbers)).ToLower();

                        //构造请求的URL串
                        string url = @"https://yun.tim.qq.com/v5/tlssmssvr/sendsms?sdkappid=" + appid + @"&random=" + VerifyNo;

                        //构造请求包
                        string body = "{\"ext\":\"\",\"extend\":\"\",\"params\":[\"" + VerifyNo + "\"],\"sig\":\"" + SignString + "\",\"sign\":\"" + strSmsSign + "\",\"tel\":{\"mobile\":\"" + phoneNumbers + "\",\"nationcode\":\"86\"},\"time\":" + Timetamp.ToString() + ",\"tpl_id\":" + TemplateID.ToString() + "}";

                        //发送请求并获得返回包
                        string msg = HttpPost(url, body);

                        // The timestamp and code in the signature, URL and JSON body must all come
                        // from the values computed above; sha256 returns uppercase hex, which the
                        // signature line lowercases before it goes into the body. The full request
                        // and the gateway's reply are logged.
                        ErrorLog.Write("PhoneMSGVerifyNo,send msg,url:" + url + ",body:" + body + ",return msg:" + msg);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building or sending, including a WebException from
                        // HttpPost, ends here and is only logged.
                        ErrorLog.Write("PhoneMSGVerifyNo,send msg ex:" + ex.Message);
                    }
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "短信验证码生成失败";
                }

            }
            else
            {
                ErrCode = "-1";
                ErrMsg = "手机号不正确,短信验证码生成失败";
            }

            // The VerifyNo element is always written empty, so the code reaches the user only by
            // SMS; ConfirmPhoneVerifyCode and Registry later match it against the stored row.
            strReturn =
            "<Integration>" +
            "<PhoneMSGVerifyNo>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
            "<VerifyNo></VerifyNo>" +
            "</Body>" +
            "</PhoneMSGVerifyNo>" +
            "</Integration>";

            ErrorLog.Write("PhoneMSGVerifyNo,output:" + strReturn);

            return strReturn;
        }

        /// <summary>
        /// POST请求
        /// </summary>
        public static string HttpPost(string url, string body)
        {
            // Posts a UTF-8 JSON body and returns the whole response read as UTF-8 text.
            Encoding encoding = Encoding.UTF8;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.ContentType = "application/json";

            byte[] buffer = encoding.GetBytes(body);
            // ContentLength is the byte count of the encoded body, not its character count; the
            // two differ whenever the body holds multibyte characters such as the Chinese SMS sign
            // name.
            request.ContentLength = buffer.Length;
            request.GetRequestStream().Write(buffer, 0, buffer.Length);
            // GetResponse throws WebException for error statuses and network failures; nothing
            // here catches it, so the caller must.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Sha256加密
        /// </summary>
        public string sha256(string data)
        {
            // Hashes the UTF-8 bytes of the input with SHA-256 and returns 64 uppercase hex
            // characters, two per byte; callers that need lowercase convert the result, as
            // PhoneMSGVerifyNo does.
            byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(data);
            byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(sourceBytes);
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 keeps the leading zero, so byte 0x0A is written as 0A rather than A.
                str.Append(hash[i].ToString("X2"));
            }
            return str.ToString();
        }


        /// <summary>
        /// confirm PhoneNo & VerifyCode
        /// </summary>
        [WebMethod]
        public string ConfirmPhoneVerifyCode(string PhoneNo, string VerifyCode)
        {
            // Looks up tb_PhoneVerifyNo by phone number and code together; any matching row counts
            // as confirmed.
            ErrorLog.Write("ConfirmPhoneVerifyCode,input，PhoneNo:" + PhoneNo + "，VerifyCode:" + VerifyCode);
            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string strReturn;

            try
            {
                // The QueryModel is given the table name and then one filter per Add call; both
                // filters apply to the same query.
                QueryModel queryModel = new QueryModel("tb_PhoneVerifyNo");

                queryModel.Add("PhoneNo", PhoneNo);
                queryModel.Add("VerifyNo", VerifyCode);

                DataTable dt = ServiceFactory.CommQueryBLL.GetData(queryModel);

                // A null or empty result and any exception all report -1 with the same message, so
                // the caller cannot tell a wrong code from a query error.
                if (dt != null && dt.Rows.Count > 0)
                {
                    ErrCode = "0";
                    ErrMsg = "确认成功";
                }
                else
                {
                    ErrCode = "-1";
                    ErrMsg = "确认失败";
                }
            }
            catch
            {
                ErrCode = "-1";
                ErrMsg = "确认失败";
            }

            // This response has a Head but no Body element.
            strReturn =
            "<Integration>" +
            "<ConfirmPhoneVerifyCode>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "</ConfirmPhoneVerifyCode>" +
            "</Integration>";

            ErrorLog.Write("ConfirmPhoneVerifyCode,output:" + strReturn);

            return strReturn;
        }


        /// <summary>
        /// Registry
        /// </summary>
        [WebMethod]
        public string Registry(string IDCardNo, string PhoneNo, string VerifyCode)
        {
            // Registers a user in two steps: the phone and code must first match a row in
            // tb_PhoneVerifyNo, then RegisterUser is called and the error column of its first row
            // is mapped to the response code.
            ErrorLog.Write("Registry,input，IDCardNo：" + IDCardNo
                + "，PhoneNo:" + PhoneNo + "，VerifyCode:" + VerifyCode);
            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string strReturn;


            // Same phone-and-code lookup as ConfirmPhoneVerifyCode; a matching row is required
            // before RegisterUser is called.
            QueryModel queryModel = new QueryModel("tb_PhoneVerifyNo");

            queryModel.Add("PhoneNo", PhoneNo);
            queryModel.Add("VerifyNo", VerifyCode);

            DataTable dt = ServiceFactory.CommQueryBLL.GetData(queryModel);

            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataTable dtReturn = ServiceFactory.CommQueryBLL.RegisterUser(PhoneNo, IDCardNo, VerifyCode);

                    if (dtReturn != null && dtReturn.Rows.Count > 0)
                    {
                        // Database code 0 stays 0, -1 and -2 pass through with their own messages,
                        // and -3 means the user is already registered.
                        switch (dtReturn.Rows[0]["error"].ToString())
                        {
                            //注册成功
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "注册成功";
                                break;

                            //身份证不正确
                            case "-1":
                                ErrCode = "-1";
                                ErrMsg = "注册失败,身份证号或手机号不正确";
                                break;

                            //没有开卡
                            case "-2":
                                ErrCode = "-2";
                                ErrMsg = "注册失败,该人员后台没有开卡";
                                break;

                            case "-3":
                                // The database's -3 is reported as -5, keeping it apart from the
                                // -3 this method reports when RegisterUser returns no rows.
                                ErrCode = "-5";
                                ErrMsg = "用户已注册";
                                break;
                        }
                    }
                    else
                    {
                        // -3 here means RegisterUser returned no rows; -4 below means the SMS code
                        // did not match.
                        ErrCode = "-3";
                        ErrMsg = "注册异常";
                    }
                }
                else
                {
                    ErrCode = "-4";
                    ErrMsg = "短信验证码错误";
                }


            }
            catch (Exception ex)
            {
                // The exception is only logged; ErrCode and ErrMsg keep the values they had when
                // it was thrown.
                ErrorLog.Write("Registry,ex:" + ex.Message);
            }

            strReturn = "<Integration>"
                        + "<Registry>"
                        + "<Head>"
                        + "<ErrCode>" + ErrCode + "</ErrCode>"
                        + "<ErrMsg>" + ErrMsg + "</ErrMsg>"
                        + "</Head>"
                        + "<Body>"
                        + "</Body>"
                        + "</Registry>"
                        + "</Integration>";

            ErrorLog.Write("Registry,output:" + strReturn);

            return strReturn;
        }


        /// <summary>
        /// SetMobileUserPassword
        /// </summary>
        [WebMethod]
        public string SetUserPassword(string PhoneNo, string UserName, string TimeStamp,
                        string Password, string OldPassword, int OperateType, string ValidCode)
        {
            // OperateType chooses the operation: 1 and 3 set a password after phone, password and
            // name checks, 2 logs in, and 4 changes a password, with 2 and 4 also checking the MD5
            // signature. The checks run one after another and each failing check overwrites
            // ErrCode, so the last failing check decides the reported code; the database call runs
            // only if ErrCode is still 0.
            ErrorLog.Write("SetUserPassword,input，PhoneNo：" + PhoneNo + "，UserName:" + UserName
                + "，TimeStamp:" + TimeStamp + "，Password:******，OldPassword:******，OperateType:" + OperateType.ToString() + "，ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CardNo = string.Empty;
            string ConfigCardInfo = string.Empty;
            // These defaults are returned in the Body when the database is not reached or returns
            // no rows.
            string QRCodeType = "1";
            string QRCodeValidMinutes = "1";
            string strReturn;

            // Holds the raw config card bytes read on a successful login.
            byte[] arr = null;

            try
            {
                //操作类型不为2时，用户名不能为数字
                if (OperateType != 2 && StringUnit.IsFloat(UserName))
                {
                    // For every operation except login, a UserName that StringUnit.IsFloat accepts
                    // is rejected with -5.
                    ErrCode = "-5";
                    ErrMsg = "用户名不能为数字";
                }

                //操作类型为1添加，手机号不能为空且必须是电话号码或手机号
                if (OperateType == 1 || OperateType == 3)
                {
                    // The number is rejected only when IsInString returns false and it is also
                    // shorter than six characters.
                    if (!StringUnit.IsInString(PhoneNo) && PhoneNo.Length < 6)
                    {
                        ErrCode = "-13";
                        ErrMsg = "用户手机号不正确";
                    }

                    if (string.IsNullOrEmpty(Password) || Password.Length > 30)
                    {
                        ErrCode = "-14";
                        ErrMsg = "设置用户密码不能为空";
                    }

                    // A password over 30 characters meets both this and the previous condition;
                    // since this check runs later, -15 is what remains.
                    if (Password.Length > 30)
                    {
                        ErrCode = "-15";
                        ErrMsg = "设置用户密码长度不超过30位";
                    }

                    if (UserName.Length > 30)
                    {
                        ErrCode = "-16";
                        ErrMsg = "设置用户名长度不超过30位";
                    }
                }

                // Types outside 1 to 4 get -9; none of the 1/3, 2 or 4 blocks match them, though
                // the user-name check above still ran.
                if (OperateType < 1 || OperateType > 4)
                {
                    ErrCode = "-9";
                    ErrMsg = "操作类型不正确";
                }

                if (OperateType == 2)
                {
                    // This also fires when only ValidCode is empty, and the next check then
                    // overwrites it with -7, so -6 remains only when TimeStamp is empty and
                    // ValidCode is not; the later signature check can still replace either with
                    // -12.
                    if (string.IsNullOrEmpty(TimeStamp) || string.IsNullOrEmpty(ValidCode))
                    {
                        ErrCode = "-6";
                        ErrMsg = "时间戳不能为空";
                    }

                    if (string.IsNullOrEmpty(ValidCode))
                    {
                        ErrCode = "-7";
                        ErrMsg = "验证码不能为空";
                    }
                }

                if (OperateType == 4)
                {
                    if (string.IsNullOrEmpty(OldPassword))
                    {
                        // OperateType 4 reuses -9, the same code as an invalid type.
                        ErrCode = "-9";
                        ErrMsg = "旧密码不能为空";
                    }
                }




                // User-name resolution must come before ValidateMD5, because the signature is
                // checked against the resolved UserName rather than the raw input.
                if (OperateType == 2 || OperateType == 4)
                {
                    //如果UserName 为空,PhoneNo不为空，根据手机号查询出用户名
                    if (OperateType == 2 && string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(PhoneNo))
                    {
                        QueryModel queryModel = new QueryModel("dbo.tb_registerUser");
                        queryModel.Add("phoneno", PhoneNo);
                        DataTable tempdt = ServiceFactory.CommQueryBLL.GetData(queryModel);
                        if (tempdt != null && tempdt.Rows.Count > 0)
                        {
                            UserName = tempdt.Rows[0]["UserName"].ToString();
                        }
                    }

                    //如果PhoneNo为空，UserName为数字，根据手机号查询出用户名
                    if (OperateType == 2 && StringUnit.IsInNumber(UserName) && string.IsNullOrEmpty(PhoneNo))
                    {
                        QueryModel queryModel = new QueryModel("dbo.tb_registerUser");
                        queryModel.Add("phoneno", UserName);

                        DataTable tempdt = ServiceFactory.CommQueryBLL.GetData(queryModel);
                        if (tempdt != null && tempdt.Rows.Count > 0)
                        {
                            UserName = tempdt.Rows[0]["UserName"].ToString();
                        }
                    }

                    //验证md5值
                    if (!ValidateMD5(UserName, TimeStamp, ValidCode))
                    {
                        ErrCode = "-12";
                        ErrMsg = "验证码错误";
                    }
                }



                if (ErrCode == "0")
                {
                    // Both passwords are DES-encrypted with BusinessConfigObject.DESEncryptKey
                    // before the call, so the database receives only the encrypted forms.
                    DataTable dt = ServiceFactory.CommQueryBLL.SetUserPassword(PhoneNo, UserName, DataCatch.EncryptDES(Password, BusinessConfigObject.DESEncryptKey), DataCatch.EncryptDES(OldPassword, BusinessConfigObject.DESEncryptKey), OperateType);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // cardno, QRCodeType and QRCodeValidMinutes are read from the first row
                        // whatever its error value, so the result must always include these
                        // columns; a missing column throws and the outer catch reports -10.
                        string error = dt.Rows[0]["error"].ToString();
                        CardNo = dt.Rows[0]["cardno"].ToString();
                        QRCodeType = dt.Rows[0]["QRCodeType"].ToString();
                        QRCodeValidMinutes = dt.Rows[0]["QRCodeValidMinutes"].ToString();
                        switch (error)
                        {
                            case "0":
                                // The operation decides the success message: 1 and 3 report a
                                // setting, 2 a login plus config card data, and 4 a change with
                                // ErrCode left at 0.
                                if (OperateType == 1 || OperateType == 3)
                                {
                                    ErrCode = "0";
                                    ErrMsg = "设置成功";
                                }
                                else if (OperateType == 2)
                                {
                                    ErrCode = "0";
                                    ErrMsg = "登录成功";
                                    //查询配置卡数据
                                    DataTable dtTable = ServiceFactory.CommQueryBLL.GetSysRef("CS9900ConfigCardInfo");
                                    if (dtTable != null && dtTable.Rows.Count > 0)
                                    {
                                        try
                                        {
                                            arr = (byte[])(dtTable.Rows[0]["refbin"]);
                                            // Each byte becomes two hex characters:
                                            // StringUnit.DecimalToHEX gives its digits and PadLeft
                                            // adds a zero below 16, so bytes {5, 17} give 0511.
                                            for (int i = 0; i < arr.Length; i++)
                                            {
                                                int b = int.Parse(arr[i].ToString());
                                                ConfigCardInfo += StringUnit.DecimalToHEX(b).PadLeft(2, '0');
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed cast or conversion is logged and leaves
                                            // ConfigCardInfo with whatever was built so far; the
                                            // login still reports success.
                                            ErrorLog.Write("GetConfigCardInfo,ex:" + ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        // Missing config card data still counts as a successful
                                        // login; only the message changes.
                                        ErrCode = "0";
                                        ErrMsg = "没有配置卡信息";
                                    }
                                }
                                else
                                {
                                    ErrMsg = "修改成功";
                                }
                                break;

                            case "-1":
                                ErrCode = "-1";
                                ErrMsg = "手机未注册";
                                break;

                            case "-2":
                                ErrCode = "-2";
                                ErrMsg = "密码不正确";
                                break;

                            case "-3":
                                ErrCode = "-3";
                                ErrMsg = "用户不存在";
                                break;

                            case "-4":
                                // Database code -4 is reported as -3, the same code as "-3" above,
                                // but with its own message.
                                ErrCode = "-3";
                                ErrMsg = "用户名已存在";
                                break;

                            case "-5":
                                ErrCode = "-5";
                                ErrMsg = "用户已注册";
                                break;

                            case "-6":
                                ErrCode = "-11";
                                ErrMsg = "用户名密码不正确";
                                break;

                            // Any other database value is reported as -4.
                            default:
                                ErrCode = "-4";
                                ErrMsg = "设置失败";
                                break;
                        }
                    }
                    else
                    {
                        // No rows from SetUserPassword give -2, the same code as a wrong password.
                        ErrCode = "-2";
                        ErrMsg = "设置失败";
                    }
                }
            }
            catch
            {
                // Any exception during validation or the database step gives -10; CardNo and the
                // other Body values keep what they held when it was thrown.
                ErrCode = "-10";
                ErrMsg = "异常";
            }

            // The Body is always written, carrying the defaults when nothing was read.
            strReturn =
            "<Integration>" +
            "<SetUserPassword>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
            "<CardNo>" + CardNo + "</CardNo>" +
            "<QRCodeType>" + QRCodeType + "</QRCodeType>" +
            "<ConfigCardInfo>" + ConfigCardInfo + "</ConfigCardInfo>" +
            "<QRCodeValidMinutes>" + QRCodeValidMinutes + "</QRCodeValidMinutes>" +
            "</Body>" +
            "</SetUserPassword>" +
            "</Integration>";

            ErrorLog.Write("SetUserPassword,output:" + strReturn);

            return strReturn;
        }


        #endregion

        /// <summary>
        /// 获取卡号列表
        /// </summary>
        /// <param name="Mode">0：后台卡；1：红名单；2：黑名单</param>
        [WebMethod]
        public string getCardList(string AppKey, string TimeStamp, string Mode, string ValidCode)
        {
            // Returns card numbers for Mode "1" or "2" as one comma-separated string, after the
            // web-service permission gate and the signature check.
            ErrorLog.Write("GetCardList,input,AppKey：" + AppKey + ",ValidCode:" + ValidCode);
            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string GroupName = string.Empty;
            string CardNos = string.Empty;
            string strReturn;

            // The permission gate comes first; failing it gives -99 without the signature being
            // checked.
            if (DataCatch.ValidateSuppportWebService())
            {
                // A signature failure gives -1, the same code as an unknown Mode.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    switch (Mode)
                    {
                        //0：后台卡
                        case "0":
                            // Mode 0 reports success with an empty List; no query runs for it.
                            ErrCode = "0";
                            ErrMsg = "Success";
                            break;

                        //1：红名单
                        case "1":
                            // Red-list cards come from the V_Pos_RedCardList view, read with no
                            // filters.
                            QueryModel queryModel = new QueryModel("V_Pos_RedCardList");

                            DataTable dtRed = ServiceFactory.CommQueryBLL.GetData(queryModel);
                            if (dtRed != null && dtRed.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtRed.Rows.Count; i++)
                                {
                                    // Each CardNo is followed by a comma and the last comma is cut
                                    // off after the loop, so rows 1001 and 1002 give "1001,1002".
                                    CardNos = CardNos + dtRed.Rows[i]["CardNo"].ToString() + ",";
                                }

                                if (CardNos.Length > 0) CardNos = CardNos.Substring(0, CardNos.Length - 1);

                                ErrCode = "0";
                                ErrMsg = "Get red list success";
                            }
                            else
                            {
                                // An empty list still reports 0; only the message tells it apart
                                // from a filled one.
                                ErrCode = "0";
                                ErrMsg = "The red list there is no data";
                            }
                            break;
                        //2：黑名单
                        case "2":
                            // Built the same way as the red list, from the V_Pos_BlackCardList
                            // view.
                            QueryModel queryModel1 = new QueryModel("V_Pos_BlackCardList");

                            DataTable dtBlack = ServiceFactory.CommQueryBLL.GetData(queryModel1);


                            if (dtBlack != null && dtBlack.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtBlack.Rows.Count; i++)
                                {
                                    CardNos = CardNos + dtBlack.Rows[i]["CardNo"].ToString() + ",";
                                }

                                if (CardNos.Length > 0) CardNos = CardNos.Substring(0, CardNos.Length - 1);

                                ErrCode = "0";
                                ErrMsg = "Get black list success";
                            }
                            else
                            {
                                ErrCode = "0";
                                ErrMsg = "The black list there is no data";
                            }
                            break;
                        default:
                            // Any Mode other than "0", "1" or "2", including null, gives -1.
                            ErrCode = "-1";
                            ErrMsg = "Mode must between 0 and 2";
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

            strReturn =
            "<Integration>" +
            "<GetCardList>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
            "<List>" + CardNos + "</List>" +
            "</Body>" +
            "</GetCardList>" +
            "</Integration>";
            ErrorLog.Write("GetCardList,output:" + strReturn);
            return strReturn;
        }


        /// <summary>
        /// 查询消费记录(已配置商户登录查询)
        /// </summary>
        /// <param name="Type">0：全部，1：消费 2：补贴</param>
        [WebMethod]
        public string qryEateryRecord(string AppKey, string TimeStamp, int Type, string StartTime, string EndTime, string CardNo, int PageIdx, int PageSize, int LineID, int DpuID, string ValidCode)
        {
            // Pages consumption records for the user or group named by AppKey and writes one Item
            // per row, with the page and record totals in the Head.
            ErrorLog.Write("qryEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString() + ",StartTime：" + StartTime
                            + ",EndTime：" + EndTime + ",CardNo：" + CardNo + ",PageIdx：" + PageIdx.ToString() + ",PageSize：" + PageSize.ToString()
                            + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string GroupName = string.Empty;
            string Body = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;
            string strReturn;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // The signature has already been checked against the raw AppKey; a mobile
                    // number is now swapped for the UserName registered to it, so the query runs
                    // by user name, while an unregistered number is passed on unchanged.
                    if(StringUnit.IsValidMobile(AppKey))
                    {
                        QueryModel queryModel = new QueryModel("dbo.tb_registerUser");
                        queryModel.Add("phoneno", AppKey);

                        DataTable tempdt = ServiceFactory.CommQueryBLL.GetData(queryModel);
                        if (tempdt != null && tempdt.Rows.Count > 0)
                        {
                            AppKey = tempdt.Rows[0]["UserName"].ToString();
                        }
                    }
                
                        if(ErrCode=="0")
                        {
                            // Filters and paging values go to the BLL as given; TotalPage and
                            // TotalRecord come back on the returned paging unit.
                            InfoFacadePageingUnit info = ServiceFactory.CommQueryBLL.qryEateryRecord(AppKey, Type, StartTime, EndTime, CardNo, PageIdx, PageSize, LineID, DpuID);

                            // A null unit, a null table or no rows all give -1 with "no data", and
                            // the totals stay 0.
                            if (info != null && info.ResultDataTable != null && info.ResultDataTable.Rows.Count > 0)
                            {
                                DataTable dt = info.ResultDataTable;

                                TotalPage = info.TotalPage;

                                TotalRecord = info.TotalRecord;

                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    string EatMoney = "0";
                                    string Balance = "0";
                                    //每条记录
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        try
                                        {
                                            // EatMoney and Balance are parsed and rewritten with
                                            // two decimals, so 12.5 becomes 12.50; a parse failure
                                            // is only logged and the row is still written.
                                            EatMoney = decimal.Parse(dt.Rows[i]["EatMoney"].ToString()).ToString("f2");
                                        }
                                        catch(Exception ex)
                                        {
                                            ErrorLog.Write("qryEateryRecord,eatmoney exception：" + ex.Message);
                                        }

                                        try
                                        {
                                            Balance = decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2");
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorLog.Write("qryEateryRecord,balance exception：" + ex.Message);
                                        }
                                        // EatTime is parsed and re-rendered as yyyy-MM-dd
                                        // HH:mm:ss; the other columns are written through
                                        // ToString.
                                        Body = Body +
                                        "<Item>"
                                        + "<AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                        + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>"
                                        + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                        + "<EatTime>" + DateTime.Parse(dt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</EatTime>"
                                        + "<Type>" + dt.Rows[i]["EatType"].ToString() + "</Type>"
                                        + "<Money>" + EatMoney + "</Money>"
                                        + "<Balance>" + Balance + "</Balance>"
                                        + "</Item>";
                                    }
                                }

                                if (Body.Trim().Length > 0)
                                {
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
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

            // CurrentPage echoes the caller's PageIdx rather than a value returned by the query.
            strReturn =
            "<Integration>" +
            "<qryEateryRecord>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
            "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
            "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
            "</Head>" +
            "<Body>" + Body + "</Body>" +
            "</qryEateryRecord>" +
            "</Integration>";
            ErrorLog.Write("qryEateryRecord,output:" + strReturn);
            return strReturn;
        }

        /// <summary>
        /// 读消费流水日志
        /// </summary>
        /// <param name="AppKey">登录组名</param>
        /// <param name="Type">0全部消费(不包括充补款类型) 1为充值 2为补贴 3所卡正常消费</param>
        /// <param name="StartTime">开始日期2008-08-08 08:08:08,stime非空stime<etime<maxdate,否则<stime<etime</param>
        /// <param name="EndTime">结束日期，Start_time非空且Start_time< End_time < maxdate，否则Start_time< End_time </param>
        /// <param name="Num">记录条数,num>=1</param>
        /// <param name="AutoID">主键，大于0</param>
        /// <param name="LineID">LineID</param>
        /// <param name="DpuID">DpuID</param>
        [WebMethod]
        public string getEateryRealTimeLog(string AppKey, string TimeStamp, int Type, string StartTime, string EndTime, int Num, int AutoID, int LineID, int DpuID, string ValidCode)
        {
            // Returns the consumption log rows that the BLL's getEateryRealTimeLog selects from
            // type, time range, Num, AutoID and the line and device ids, plus the highest AutoID
            // among them as MaxID.
            ErrorLog.Write("getEateryRealTimeLog,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString() + ",StartTime：" + StartTime + "，EndTime：" + EndTime
                            + ",Num：" + Num.ToString() + ",AutoID：" + AutoID.ToString() + ",LineID：" + LineID.ToString() + ",DpuID：" + DpuID.ToString() + "");

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string GroupName = string.Empty;
            string Body = string.Empty;
            // MaxID starts at -1 and stays there when no row comes back or none has an AutoID that
            // parses as an integer.
            int MaxID = -1;
            string strReturn;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // StartTime and EndTime are parsed with DateTime.Parse before the call, so
                    // they must be in a form the server's culture accepts.
                    DataTable dt = ServiceFactory.CommQueryBLL.getEateryRealTimeLog(AppKey, Type, DateTime.Parse(StartTime), DateTime.Parse(EndTime), Num, AutoID, LineID, DpuID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // Tracks the largest AutoID whatever the row order: AutoIDs 15, 22
                                // and 18 give MaxID 22; a row whose AutoID does not parse is
                                // passed over by the empty catch.
                                if (int.Parse(dt.Rows[i]["AutoID"].ToString()) > MaxID)
                                {
                                    MaxID = int.Parse(dt.Rows[i]["AutoID"].ToString());
                                }
                            }
                            catch { }
                            try
                            {
                                // An empty EatMoney or Balance is treated as 0 before being
                                // formatted with two decimals.
                                string eatmoney = string.IsNullOrEmpty(dt.Rows[i]["EatMoney"].ToString()) ? "0" : dt.Rows[i]["EatMoney"].ToString();
                                string balance = string.IsNullOrEmpty(dt.Rows[i]["Balance"].ToString()) ? "0" : dt.Rows[i]["Balance"].ToString();


                                // The whole Item expression is evaluated before the assignment, so
                                // a row that throws while parsing adds nothing to Body and the
                                // loop moves on.
                                Body = Body +
                                "<Item>"
                                + "<AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID>"
                                + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>"
                                + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                + "<EatTime>" + DateTime.Parse(dt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</EatTime>"
                                + "<Type>" + dt.Rows[i]["EatType"].ToString() + "</Type>"
                                + "<Money>" + decimal.Parse(eatmoney).ToString("f2") + "</Money>"
                                + "<Balance>" + decimal.Parse(balance).ToString("f2") + "</Balance>"
                                + "</Item>";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("getEateryRealTimeLog,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",Num " + Num.ToString() + ",AutoID " + AutoID.ToString());
                            }
                        }
                        if (Body.Trim().Length > 0)
                        {
                            ErrCode = "0";
                            ErrMsg = "success";
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "message：no data";
                    }
                }
                else
                {
                    // A signature failure here gives -2, not the -1 the other record methods use.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            strReturn =
            "<Integration>" +
            "<getEateryRealTimeLog>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "<MaxID>" + MaxID.ToString() + "</MaxID>" +
            "</Head>" +
            "<Body>" + Body + "</Body>" +
            "</getEateryRealTimeLog>" +
            "</Integration>";
            ErrorLog.Write("getEateryRealTimeLog,output:" + strReturn);
            return strReturn;
        }

        /// <summary>
        /// 按类型分类统计消费流水资料（JEPOS使用）
        /// </summary>
        /// <param name="AppKey">登录组名</param>
        /// <param name="Type">0全部消费(不包括充补款类型) 1为充值 2为补贴 3所卡正常消费</param>
        /// <param name="StartTime">开始日期2008-08-08 08:08:08,stime非空stime<etime<maxdate,否则<stime<etime</param>
        /// <param name="EndTime">结束日期，Start_time非空且Start_time< End_time < maxdate，否则Start_time< End_time </param>
        /// <param name="CardNo">CardNo</param>
        /// <param name="LineID">LineID</param>
        /// <param name="DpuID">DpuID</param>
        [WebMethod]
        public string statEateryRecord(string AppKey, string TimeStamp, int Type, string StartTime, string EndTime, string CardNo, int LineID, int DpuID, string ValidCode)
        {
            // Returns per-type totals from the BLL's statEateryRecord; when CardNo is given each
            // Item also carries the person's name and card, otherwise only the type and total.
            ErrorLog.Write("statEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString() + ",StartTime：" + StartTime + ",EndTime：" + EndTime + ",CardNo：" + CardNo + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string GroupName = string.Empty;
            string Body = string.Empty;
            int RecordNum = 0;
            string strReturn;

            if (DataCatch.ValidateSuppportWebService())
            {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                    {
                        if (ErrCode == "0")
                        {
                            DataTable dt = ServiceFactory.CommQueryBLL.statEateryRecord(AppKey, Type, StartTime, EndTime, CardNo, LineID, DpuID);

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // RecordNum counts every returned row, including rows whose Item
                                // fails to build below.
                                RecordNum = dt.Rows.Count;
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // The Item layout depends only on whether the caller
                                        // passed CardNo, so with CardNo the rows must include
                                        // PersonnelName and CardNo columns.
                                        if (!string.IsNullOrEmpty(CardNo))
                                        {
                                            Body = Body + "<Item>"
                                             + "<Type>" + dt.Rows[i]["EatType"].ToString() + "</Type>"
                                             + "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>"
                                             + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                             + "<TotalMoney>" + decimal.Parse(dt.Rows[i]["TotalMoney"].ToString()).ToString("f2") + "</TotalMoney>"
                                             + "</Item>";
                                        }
                                        else
                                        {
                                            Body = Body + "<Item>"
                                                + "<Type>" + dt.Rows[i]["EatType"].ToString() + "</Type>"
                                                + "<TotalMoney>" + decimal.Parse(dt.Rows[i]["TotalMoney"].ToString()).ToString("f2") + "</TotalMoney>"
                          + "</Item>";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A row that fails, such as one with a non-numeric
                                        // TotalMoney, is logged and left out of Body.
                                        ErrorLog.Write("statEateryRecord,exception：" + ex.Message);
                                    }
                                }
                            }

                            // Body, not the row count, decides success: if every row fails to
                            // format, -1 is reported although RecordNum is above 0.
                            if (Body.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "success";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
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

            strReturn =
            "<Integration>" +
            "<statEateryRecord>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "<RecordNum>" + RecordNum.ToString() + "</RecordNum>" +
            "</Head>" +
            "<Body>" + Body + "</Body>" +
            "</statEateryRecord>" +
            "</Integration>";
            ErrorLog.Write("statEateryRecord,output:" + strReturn);
            return strReturn;
        }

        /// <summary>
        /// 保存消费记录
        /// </summary>
        /// <param name="AppKey">提供webservice的第三方组名</param>
        /// <param name="Type">记录类型：0=正常消费;1=充值;2=补贴</param>
        /// <param name="EatTime">消费时间yyyy-MM-dd HH:mm:ss (截止到天数(包括天数) yyyy-MM-dd)</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Money">消费金额=充值金额=补贴金额；如果账号有盖章金额则负数记录</param>
        /// <param name="Balance">余额</param>
        /// <param name="SerialNumber">物理卡印刷号</param>
        /// <param name="ActionID">操作员ID号</param>
        [WebMethod]
        public string saveEateryRecord(string AppKey, string TimeStamp, int Type, string EatTime, string CardNo, double Money, double Balance, string SerialNumber, string ActionID, string OutTradeNo, string ValidCode)
        {
            // Saves one consumption, top-up or subsidy record after the permission and signature
            // gates, converting CardNo into the hex and split forms the save call takes, and sends
            // a TCP notice after a successful save.
            ErrorLog.Write("SaveEateryRecord,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString() + ",EatTime：" + EatTime
                            + ",CardNo：" + CardNo + ",Money：" + Money.ToString() + ",Balance：" + Balance.ToString() + ",SerialNumber：" + SerialNumber
                            + ",ActionID：" + ActionID + ",OutTradeNo：" + OutTradeNo + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string GroupName = string.Empty;
            string strReturn;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out GroupName))
                {
                    // The operator check is skipped for a blank AppKey, for the super-user group
                    // and for ActionID "-1"; with MD5 checking off, GroupName is always the
                    // super-user name, so the check is skipped then too.
                    if (AppKey.Trim().Length > 0 && GroupName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper() && ActionID != "-1")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.qryActionEateryData2(AppKey, ActionID);
                        // No row from qryActionEateryData2 for this AppKey and ActionID means no
                        // permission, reported as -5.
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            ErrCode = "-5";
                            ErrMsg = "message:don't have permission";
                        }
                    }


                    if (ErrCode == "0")
                    {
                        string CardHexHightStr = string.Empty;
                        string CardHexLowStr = string.Empty;
                        string CardHexStr = string.Empty;
                        // Defaults of 32 card bits and a 16-bit low part apply when the
                        // CardNumberBis or WiegandCardIDLength system reference is missing.
                        int BYTENUM = 32;
                        int WiegandCardIDLength = 16;
                        int one = 1;
                        DataTable dtone = ServiceFactory.CommQueryBLL.GetSysRef("CardNumberBis");
                        DataTable dtthis = ServiceFactory.CommQueryBLL.GetSysRef("WiegandCardIDLength");

                        if (dtone != null && dtone.Rows.Count > 0)
                        {
                            BYTENUM = int.Parse(dtone.Rows[0]["refValue"].ToString());
                        }
                        if (dtthis != null && dtthis.Rows.Count > 0)
                        {
                            WiegandCardIDLength = int.Parse(dtthis.Rows[0]["refValue"].ToString());
                        }

                        // For 32 bits the number is split at WiegandCardIDLength bits: with the
                        // default 16, CardNo 70000 gives hex 00011170, a low part of 70000 & 65535
                        // = 4464 and a high part of 1, both as decimal strings.
                        if (BYTENUM == 32)
                        {
                            // CardNo is left-padded to ten digits here, and this padded form is
                            // what gets saved; the 40- and 64-bit branches pass CardNo as given.
                            CardNo = CardNo.Length < 10 ? CardNo.PadLeft(10, '0') : CardNo;
                            CardHexStr = Convert.ToString(long.Parse(CardNo), 16).PadLeft(8, '0').ToUpper();
                            // The low mask is WiegandCardIDLength ones in binary: padding "1" on
                            // the left with '1' to 16 characters gives sixteen ones, which is
                            // 65535.
                            CardHexLowStr = (Convert.ToInt64(one.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0'))).ToString();
                            // The high mask is BYTENUM - WiegandCardIDLength ones followed by
                            // zeros up to BYTENUM bits, and the masked value is kept as a binary
                            // string for the next step.
                            CardHexHightStr = Convert.ToString(Convert.ToInt64(one.ToString().PadLeft(BYTENUM - WiegandCardIDLength, '1').PadRight(BYTENUM, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                            // A non-zero high part always has more than WiegandCardIDLength binary
                            // digits, so dropping its last WiegandCardIDLength digits shifts it
                            // down; a zero high part stays "0", which reads the same as decimal.
                            if (CardHexHightStr.Length > WiegandCardIDLength)
                            {
                                CardHexHightStr = Convert.ToInt64(CardHexHightStr.Substring(0, (CardHexHightStr.Length - WiegandCardIDLength)), 2).ToString();
                            }
                        }
                        else if (BYTENUM == 40)
                        {
                            // For 40 bits the hex form is ten digits and the same mask-and-shift
                            // split is used with a wider high mask; zero-padding the decimal
                            // string does not change the value it parses to.
                            CardHexStr = Convert.ToString(long.Parse(CardNo), 16).PadLeft(10, '0').ToUpper();
                            CardHexLowStr = (Convert.ToInt64(one.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                            CardHexHightStr = Convert.ToString(Convert.ToInt64(one.ToString().PadLeft(BYTENUM - WiegandCardIDLength, '1').PadRight(BYTENUM, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                            if (CardHexHightStr.Length > WiegandCardIDLength)
                            {
                                CardHexHightStr = Convert.ToInt64(CardHexHightStr.Substring(0, (CardHexHightStr.Length - WiegandCardIDLength)), 2).ToString();
                            }
                        }
                        else if (BYTENUM == 64)
                        {
                            // For 64 bits the sixteen-digit hex is cut in half and each
                            // eight-digit half becomes a decimal string: CardNo 4294967297 gives
                            // hex 0000000100000001, high 1 and low 1.
                            CardHexStr = Convert.ToString(long.Parse(CardNo), 16).PadLeft(16, '0').ToUpper();
                            CardHexHightStr = Convert.ToInt64(CardHexStr.Substring(0, 8), 16).ToString().ToUpper();
                            CardHexLowStr = Convert.ToInt64(CardHexStr.Substring(8, 8), 16).ToString().ToUpper();
                        }

                        // Any other bit count leaves all three derived strings empty when they
                        // reach SaveEateryRecord2.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SaveEateryRecord2(AppKey, Type, EatTime, CardHexHightStr, CardHexLowStr,
                            CardNo, CardHexStr, Money, Balance, SerialNumber, OutTradeNo);

                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            // Save codes: 0 is success and triggers the notice, -1 means the card
                            // does not exist and is reported as -2, -2 is a save failure reported
                            // as -4, and any other value reports success without a notice.
                            switch (dtReturn.Rows[0]["error"].ToString())
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "message:Save success";

                                    try
                                    {
                                        // A new TcpClient is assigned to the shared field for each
                                        // notice, which GetTcpClient and LoginSphinx both need; a
                                        // fresh client is never connected, so the check below
                                        // always calls GetTcpClient.
                                        ErrorLog.Write("saveEateryRecord, notice start.");
                                        //系统实时通知
                                        _tcpClient = new TcpClient();

                                        if (!_tcpClient.Connected)
                                        {
                                            GetTcpClient();
                                        }

                                        //获取密码
                                        string LoginPWD = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                                        //先登录，有权限才通知
                                        if (LoginSphinx(AppKey, LoginPWD))
                                        {
                                            // LoginSphinx reports success once its login block is
                                            // written; the notice goes out on the same connection
                                            // right after it, with no reply read in between.
                                            ErrorLog.Write("saveEateryRecord, LoginSphinx succeed.");
                                            NetworkStream stream = _tcpClient.GetStream();

                                            // Fixed main and sub command values, eight zero
                                            // parameters, the host name as sender and an empty
                                            // receiver and message; Combination reads them by
                                            // position, so the order and count must match its
                                            // indexes 0 to 12.
                                            object[] Parameters = { 2u, 268435456UL,
                                                            0,0,0,0,0,0,0,0,
                                                            System.Net.Dns.GetHostName(),"",""};

                                            Socket.TCommBlock blockdata = Combination(Parameters);
                                            byte[] sendbytes = Socket.StructToBytes(blockdata);
                                            stream.Write(sendbytes, 0, sendbytes.Length);
                                            ErrorLog.Write("saveEateryRecord, send data complete.");
                                            // The stream and client are closed only on this path;
                                            // after a failed login the client is not closed here.
                                            stream.Close();
                                            stream.Dispose();

                                            _tcpClient.Close();
                                        }
                                        else
                                        {
                                            ErrorLog.Write("saveEateryRecord, login Sphinx failure.");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Notice failures are only logged; the response still
                                        // reports the save as successful.
                                        ErrorLog.Write("saveEateryRecord, exception：" + ex.Message);
                                    }
                                    break;
                                case "-1":
                                    ErrCode = "-2";
                                    ErrMsg = "message:Card No is not exist";
                                    break;
                                case "-2":
                                    ErrCode = "-4";
                                    ErrMsg = "message:Save failure";
                                    break;
                                default:
                                    ErrCode = "0";
                                    ErrMsg = "message:Save success";
                                    break;
                            }
                        }
                        else
                        {
                            // No rows from SaveEateryRecord2 give -3.
                            ErrCode = "-3";
                            ErrMsg = "message:Save failure";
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

            strReturn =
            "<Integration>" +
            "<SaveEateryRecord>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "</SaveEateryRecord>" +
            "</Integration>";

            ErrorLog.Write("SaveEateryRecord,output:" + strReturn);
            return strReturn;
        }

        #region 20160715 统一下单
        /// <summary>
        /// 统一下单
        /// </summary>
        /// <param name="LocalIPStr">终端IP</param>
        /// <param name="Content">订单内容</param>
        /// <param name="Total_amount">总金额</param>
        /// <param name="OutTradeNo">商户订单号</param>
        /// <param name="AppKey">用户名</param>
        /// <param name="Type">1:支付宝,其它:微信</param>
        /// <returns>返回签名后串</returns>
        [WebMethod]
        public string UnifiedOrder(string AppKey, string TimeStamp, int Type, string Content, string Total_amount, string Subject, string Body, string OutTradeNo, string LocalIPStr, string ValidCode)
        {
            // Creates a payment order after the signature check: Type 1 builds a signed Alipay
            // app-pay order string, any other Type places a WeChat unified order and builds the
            // app-side payment parameters, and the result goes back in SignContent.
            ErrorLog.Write("UnifiedOrder,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString() + ",Content：" + Content
                                + ",Total_amount：" + Total_amount + ",Subject：" + Subject + ",body：" + Body + ",OutTradeNo：" + OutTradeNo
                                + ",LocalIPStr：" + LocalIPStr + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            string Sign = string.Empty;
            string respone = string.Empty;

            string ResponeData = "";
            string ErrCode = "0";
            string ErrMsg = string.Empty;

            try
            {
                // Uses the overload without GroupName, which calls
                // DataCatch.CompareBlueToothPassword when checking is on.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode))
                {
                    if (Type == 1)
                    {
                        // The Alipay client is built from AlipayConfig with JSON format and RSA2
                        // signing, the merchant private key for signing and the Alipay public key
                        // for verification.
                        IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", AlipayConfig.PID, AlipayConfig.merchant_private_key, "json", "1.0", "RSA2", AlipayConfig.alipay_public_key, AlipayConfig.charset, true);
                        Aop.Api.Request.AlipayTradeAppPayRequest alipay_request = new Aop.Api.Request.AlipayTradeAppPayRequest();

                        AlipayTradeAppPayModel model = new AlipayTradeAppPayModel();
                        model.Body = Body;
                        model.Subject = Subject;
                        model.TotalAmount = Total_amount.ToString();
                        model.ProductCode = "QUICK_MSECURITY_PAY";
                        model.OutTradeNo = OutTradeNo;
                        // The timeout is the configured minute count with an "m" suffix, so 30
                        // gives "30m".
                        model.TimeoutExpress = AlipayConfig.ValidMinute.ToString()+"m";
                        alipay_request.SetBizModel(model);

                        alipay_request.SetNotifyUrl(AlipayConfig.PayResult_URL);

                        // The signed request comes back in response.Body; it is HTML-encoded for
                        // this response and stored unencoded as the last CreateOrder argument.
                        Aop.Api.Response.AlipayTradeAppPayResponse response = client.SdkExecute(alipay_request);

                        Sign = HttpUtility.HtmlEncode(response.Body);

                        try
                        {
                            // The local order is recorded after signing; Total_amount is stored as
                            // its float value without scaling, while the WeChat path divides
                            // total_fee by 100. A non-numeric amount throws and is caught below as
                            // -2.
                            DataTable dtTable = ServiceFactory.CommQueryBLL.CreateOrder(1, OutTradeNo, "",
                                AppKey, DateTime.Now, DateTime.Now, float.Parse(Total_amount), 0, "",
                                "Alipay", "", response.Body);

                            // Success needs a first row whose error column is "0", otherwise -1;
                            // in both cases and after an exception Sign still holds the signed
                            // string.
                            if (dtTable != null && dtTable.Rows.Count > 0 && dtTable.Rows[0]["error"].ToString() == "0")
                            {
                                ErrorLog.Write("支付宝本地下单成功");
                                ErrCode = "0";
                                ErrMsg = "支付宝下单成功";
                            }
                            else
                            {
                                ErrorLog.Write("支付宝本地下单失败");
                                ErrCode = "-1";
                                ErrMsg = "支付宝下单失败";
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("支付宝本地下单异常：" + ex.Message);
                            ErrCode = "-2";
                            ErrMsg = "支付宝下单异常";
                        }

                    }
                    else
                    {
                        // GetUnifiedOrderResult sends an out_trade_no from
                        // WxPayApi.GenerateOutTradeNo; it returns null only after catching an
                        // exception, which includes a failed local order write.
                        WxPayData result = GetUnifiedOrderResult(LocalIPStr, Content, Total_amount, TimeStamp, OutTradeNo);

                        if (result != null)
                        {
                            Sign = result.ToJson();
                            ErrorLog.Write("微信下单返回Json:" + Sign);

                            string nonceStr = WxPayApi.GenerateNonceStr();
                            // The unified-order reply is parsed back from its JSON; if appid,
                            // mch_id or prepay_id is missing, the lookup throws and the outer
                            // catch reports -4.
                            JsonData jdata = JsonMapper.ToObject(Sign);
                            WxPayData jsApiParam = new WxPayData();
                            jsApiParam.SetValue("appid", jdata["appid"].ToString());
                            jsApiParam.SetValue("partnerid", jdata["mch_id"].ToString());
                            jsApiParam.SetValue("prepayid", jdata["prepay_id"].ToString());
                            // Package is the fixed value Sign=WXPay, and the timestamp is the
                            // caller's TimeStamp rather than a fresh one.
                            jsApiParam.SetValue("package", "Sign=WXPay");
                            jsApiParam.SetValue("noncestr", nonceStr);
                            jsApiParam.SetValue("timestamp", TimeStamp);
                            // MakeSign runs before "sign" is added, so the signature covers the
                            // six values set above; the resulting JSON replaces the raw reply in
                            // Sign.
                            jsApiParam.SetValue("sign", jsApiParam.MakeSign());

                            respone = jsApiParam.ToJson();

                            Sign = respone;

                            ErrCode = "0";
                            ErrMsg = "微信下单成功";
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "微信下单失败";
                        }
                    }
                }
                else
                {
                    // -10000 is the signature-failure code of this method, RSACheck and
                    // QryOrderStatus.
                    ErrCode = "-10000";
                    ErrMsg = "message:signature verification failed";
                }
            }
            catch (Exception ex)
            {
                // Any exception not handled above, including a failed parse of the WeChat reply,
                // gives -4; Sign keeps what it held at that point.
                ErrCode = "-4";
                ErrMsg = "下单处理异常";
                ErrorLog.Write("UnifiedOrder,ex:" + ex.Message);
            }

            ResponeData =
            "<Integration>" +
            "<UnifiedOrder>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
             "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
            "<SignContent>" + StringUnit.GetXmlValue(Sign) + "</SignContent>" +
            "</Body>" +
            "</UnifiedOrder>" +
            "</Integration>";

            ErrorLog.Write("UnifiedOrder,output:" + ResponeData);

            return ResponeData;
        }
        #endregion


        #region 20160802 验签及订单查询
        /// <summary>
        /// 验签
        /// </summary>
        [WebMethod]
        public string RSACheck(string AppKey, string TimeStamp, string Parameters, string OutTradeNo, string ValidCode)
        {
            // Checks an Alipay result passed as JSON in Parameters: its first member is the
            // response object, whose seller_id, app_id and code are compared with AlipayConfig
            // before the RSA2 signature over that object is verified against the top-level sign.
            ErrorLog.Write("RSACheck,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Parameters：" + Parameters
                            + ",OutTradeNo：" + OutTradeNo + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            bool signVerified = false;
            string strReturn;

            try
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode))
                {
                    //验签
                    JsonData jd = JsonMapper.ToObject(Parameters);


                    // All three must hold before the signature is checked: seller_id equal to
                    // AlipayConfig.pid, app_id equal to AlipayConfig.PID and code "10000".
                    if (jd[0]["seller_id"].ToString() == AlipayConfig.pid && jd[0]["app_id"].ToString() == AlipayConfig.PID && jd[0]["code"].ToString() == "10000")
                    {
                        // The content verified is jd[0] serialized again by LitJson's ToJson, and
                        // the key is the Alipay public key from AlipayConfig.
                        signVerified = AlipaySignature.RSACheckContent(jd[0].ToJson(), jd["sign"].ToString(), AlipayConfig.alipay_public_key, AlipayConfig.charset, "RSA2", true);
                        if (signVerified)
                        {
                            ErrCode = "0";
                            ErrMsg = "Success";
                        }
                        else
                        {
                            ErrCode = "-5";
                            ErrMsg = "验签失败";
                        }
                    }
                    else if (jd[0]["seller_id"].ToString() != AlipayConfig.pid)
                    {
                        // seller_id is tested before app_id, so when both differ -2 is reported.
                        ErrCode = "-2";
                        ErrMsg = "seller_id不一致！";
                    }
                    else if (jd[0]["app_id"].ToString() != AlipayConfig.PID)
                    {
                        ErrCode = "-3";
                        ErrMsg = "app_id不一致！";
                    }
                }
                else
                {
                    ErrCode = "-10000";
                    ErrMsg = "message:signature verification failed";
                }
            }
            catch (Exception ex)
            {
                // Invalid JSON, a missing member or a verification error all end here as -4 with
                // signVerified false.
                ErrorLog.Write("RSACheck,异常：" + ex.Message);
                ErrCode = "-4";
                ErrMsg = "参数异常";
            }

            strReturn =
            "<Integration>" +
          "<RSACheck>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
            "<signVerified>" + signVerified.ToString() + "</signVerified>" +
            "</Body>" +
          "</RSACheck>" +
          "</Integration>";

            ErrorLog.Write("RSACheck,output:" + strReturn);
            return strReturn;
        }

        /// <summary>
        /// 查询付款状态
        /// </summary>
        [WebMethod]
        public string QryOrderStatus(string AppKey, string TimeStamp, int Type, string Prepayid, string ValidCode)
        {
            // Reads a stored order by Prepayid and reports its PayResult in ErrMsg, with the buyer
            // id, the payment-side order number and the merchant order number in the Body; Type 1
            // reads Alipay remarks, Type 2 WeChat remarks.
            ErrorLog.Write("QryOrderStatus,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",Type：" + Type.ToString()
                            + ",Prepayid：" + Prepayid + ",ValidCode:" + ValidCode);

            //取得连接字符串
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["EntryPosConnectString"].Trim());

            //网页信心反馈
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string buyerId = string.Empty;
            string strReturn;
            string OrderNo = string.Empty;
            string OutTradeNo = string.Empty;
            DataTable dt = null;

            // With a valid signature, a Type other than 1 or 2 queries nothing and returns 0 with
            // empty Body values.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode))
            {
                //type ：1：支付宝，2：微信
                if (Type == 1)
                {
                    // Alipay orders are looked up with order.qryOrder, and their remark is an
                    // &-separated list of key=value pairs.
                    dt = order.qryOrder(Prepayid);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        ErrMsg = dt.Rows[0]["PayResult"].ToString();
                        buyerId = dt.Rows[0]["openid"].ToString();
                        OutTradeNo = dt.Rows[0]["out_trade_no"].ToString();
                        string remark = dt.Rows[0]["remark"].ToString();

                        string[] msgs = remark.Split('&');

                        foreach (string msg in msgs)
                        {
                            // Contains also matches out_trade_no, so the last segment containing
                            // trade_no wins: "out_trade_no=A1&trade_no=T9" leaves OrderNo as T9,
                            // while the reverse order would leave A1.
                            if (msg.Contains("trade_no"))
                            {
                                OrderNo = msg.Split('=')[1].ToString();
                            }
                        }

                        // A non-empty PayResult goes back as ErrMsg with ErrCode 0; an empty one
                        // gives -2 "no pay".
                        if (string.IsNullOrEmpty(ErrMsg))
                        {
                            ErrCode = "-2";
                            ErrMsg = "no pay";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "no data";
                    }
                }
                else if (Type == 2)
                {
                    // WeChat orders are looked up by prepay id; their remark, when present, is
                    // JSON whose transaction_id becomes OrderNo.
                    dt = order.qryOrderByPrepayid(Prepayid);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        ErrMsg = dt.Rows[0]["PayResult"].ToString();
                        buyerId = dt.Rows[0]["openid"].ToString();
                        OutTradeNo = dt.Rows[0]["out_trade_no"].ToString();

                        if (!string.IsNullOrEmpty(dt.Rows[0]["remark"].ToString()))
                        {
                            JsonData jd = JsonMapper.ToObject(dt.Rows[0]["remark"].ToString());
                            OrderNo = jd["transaction_id"].ToString();
                        }

                        if (string.IsNullOrEmpty(ErrMsg))
                        {
                            ErrCode = "-2";
                            ErrMsg = "no pay";
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "no data";
                    }
                }
            }
            else
            {
                ErrCode = "-10000";
                ErrMsg = "message:signature verification failed";
            }

            strReturn =
            "<Integration>" +
            "<QryOrderStatus>" +
            "<Head>" +
            "<ErrCode>" + ErrCode + "</ErrCode>" +
            "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
            "</Head>" +
            "<Body>" +
             "<BuyerID>" + buyerId + "</BuyerID>" +
              "<OrderNo>" + OrderNo + "</OrderNo>" +
              "<OutTradeNo>" + OutTradeNo + "</OutTradeNo>" +
            "</Body>" +
            "</QryOrderStatus>" +
            "</Integration>";

            ErrorLog.Write("QryOrderStatus,output:" + strReturn);
            return strReturn;
        }


        /// <summary>
        /// 获取待签名字符串
        /// </summary>
        public static string GetSignContent(IDictionary<string, string> parameters)
        {
            // Builds the key=value&... string for signing: keys are sorted with SortedDictionary's
            // default string comparer, pairs with an empty key or value are left out and the
            // trailing & is removed, so {b:2, a:1, c:""} gives "a=1&b=2".
            IDictionary<string, string> sortedParams = new SortedDictionary<string, string>(parameters);
            IEnumerator<KeyValuePair<string, string>> dem = sortedParams.GetEnumerator();

            StringBuilder query = new StringBuilder("");
            while (dem.MoveNext())
            {
                string key = dem.Current.Key;
                string value = (string)(dem.Current.Value);

                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    query.Append(key).Append("=").Append(value).Append("&");
                }
            }

            // If every pair was left out the builder is empty, so Substring receives a length of
            // -1 and throws ArgumentOutOfRangeException.
            string content = query.ToString().Substring(0, query.Length - 1);
            return content;
        }

        // 微信签名
        public string MakeSign(string content)
        {

            // Appends WxPayConfig.KEY as a final key parameter, hashes the UTF-8 bytes with MD5
            // and returns 32 uppercase hex characters; content is used as given, so any key
            // ordering must already be done, as GetSignContent does.
            content = content + "&key=" + WxPayConfig.KEY;

            MD5 md5 = MD5.Create();
            byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(content));

            StringBuilder sb = new StringBuilder();

            foreach (byte var in data)
            {
                sb.Append(var.ToString("x2"));
            }

            return sb.ToString().ToUpper();
        }


        /// <summary>
        /// Joins pairs as key=value&amp;... in the dictionary's enumeration order, without URL
        /// encoding, and drops the final &amp;; null gives an empty string, while an empty
        /// dictionary makes Substring receive -1 and throw.
        /// </summary>
        public string GetUrlParam(Dictionary<string, string> param)
        {
            string url = "";
            if (param != null)
            {
                foreach (string key in param.Keys)
                {
                    url += key + "=" + param[key] + "&";
                }
                url = url.Substring(0, url.LastIndexOf('&'));
            }
            return url;
        }


        /// <summary>
        /// Loads the key from an XML key string, encrypts the UTF-8 bytes with PKCS#1 v1.5 padding
        /// (the false argument) and returns the result as Base64.
        /// </summary>
        public string RSAEncrypt(string content)
        {
            //编码库要使用公钥
            string privateKey = "";
            RSACryptoServiceProvider util = new RSACryptoServiceProvider();
            util.FromXmlString(privateKey);
            byte[] data = util.Encrypt(Encoding.UTF8.GetBytes(content), false);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Decrypts with AlipayConfig.merchant_private_key, which FromXmlString requires in XML
        /// form; also PKCS#1 v1.5, and the plaintext bytes are read as UTF-8.
        /// </summary>
        public static string RSADecrypt(byte[] content)
        {
            //解码使用私钥
            RSACryptoServiceProvider util = new RSACryptoServiceProvider();
            util.FromXmlString(AlipayConfig.merchant_private_key);
            byte[] data = util.Decrypt(content, false);
            return System.Text.Encoding.UTF8.GetString(data);
        }
        #endregion

        /// <summary>
        /// 将输入参数组合成所需的Head类型。
        /// </summary>
        /// <param name="Parameters">输入参数</param>
        /// <returns>bussinesshead类型</returns>
        public Socket.TCommBlock Combination(object[] Parameters)
        {
            // Fills a Socket.TCommBlock from a positional array: index 0 is the main command, 1
            // the sub command, 2 to 9 the eight parameters, and 10 to 12 the sender, receiver and
            // message text. Values are read through ToString and parsed, so callers may pass any
            // numeric type.
            Socket.TCommBlock bussinesshead;
            bussinesshead = new Socket.TCommBlock();

            try
            {
                bussinesshead.MainCommand = UInt32.Parse(Parameters[0].ToString());
                bussinesshead.SubCommand = (UInt64)Int64.Parse(Parameters[1].ToString());
                bussinesshead.Parameter1 = UInt32.Parse(Parameters[2].ToString());
                bussinesshead.Parameter2 = UInt32.Parse(Parameters[3].ToString());
                bussinesshead.Parameter3 = UInt32.Parse(Parameters[4].ToString());
                bussinesshead.Parameter4 = UInt32.Parse(Parameters[5].ToString());
                bussinesshead.Parameter5 = UInt32.Parse(Parameters[6].ToString());
                bussinesshead.Parameter6 = UInt32.Parse(Parameters[7].ToString());
                bussinesshead.Parameter7 = UInt32.Parse(Parameters[8].ToString());
                bussinesshead.Parameter8 = UInt32.Parse(Parameters[9].ToString());

                // Each length byte counts the text's bytes in Encoding.Default, while the content
                // is the ASCII bytes padded with NULs to 100 characters; host name HOST1 gives
                // length 5 and a 100-byte array, and text over 255 bytes makes Convert.ToByte
                // throw.
                bussinesshead.Senderlength = Convert.ToByte((System.Text.Encoding.Default.GetBytes(Parameters[10].ToString()).Length));
                bussinesshead.Sender = System.Text.Encoding.ASCII.GetBytes((Parameters[10].ToString()).PadRight(100, '\0'));

                bussinesshead.Receiverlength = Convert.ToByte((System.Text.Encoding.Default.GetBytes(Parameters[11].ToString()).Length));
                bussinesshead.Receiver = System.Text.Encoding.ASCII.GetBytes((Parameters[11].ToString()).PadRight(100, '\0'));

                bussinesshead.Messageslength = Convert.ToByte((System.Text.Encoding.Default.GetBytes(Parameters[12].ToString()).Length));
                // The message field is padded to 101 characters rather than 100.
                bussinesshead.Messages = System.Text.Encoding.ASCII.GetBytes((Parameters[12].ToString()).PadRight(101, '\0'));
            }
            catch (Exception ex)
            {
                // On any parse or conversion error the partly filled block is still returned, and
                // both callers send it.
                ErrorLog.Write("Combination the struct of the access system,exception，" + ex.Message);
            }
            return bussinesshead;
        }

        /// <summary>
        /// 登录全通
        /// </summary>
        private bool LoginSphinx(string LoginUserName, string Password)
        {
            // Sends a login block for the given user over _tcpClient, connecting first if needed,
            // and returns true as soon as the write completes; no reply is read, so true does not
            // show the login was accepted.
            bool succeed = false;
            try
            {
                if (!_tcpClient.Connected)
                {
                    GetTcpClient();
                }

                NetworkStream stream = _tcpClient.GetStream();

                // The computer name carries a yyyyMMddHHmmss time, so it differs between calls
                // made in different seconds.
                string ComputerName = "NFC Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");

                // Fixed-width credential text: user name to 20 characters, computer name to 40 and
                // password to 20, NUL-padded, 80 characters in all; PadRight never truncates, so
                // the widths hold only for values that fit them.
                string LoginPSW = LoginUserName.PadRight(20, '\0') + ComputerName.PadRight(40, '\0') + Password.PadRight(20, '\0');

                object[] Parameters = { 1u, 1073741824UL,
                                            0,0,0,0,0,0,0,0,
                                            System.Net.Dns.GetHostName(),"",LoginPSW};

                Socket.TCommBlock blockdata = Combination(Parameters);
                byte[] sendbytes = Socket.StructToBytes(blockdata);
                stream.Write(sendbytes, 0, sendbytes.Length);

                succeed = true;
            }
            catch (Exception ex)
            {
                // Connection or write failures, including GetStream on an unconnected client, are
                // logged and give false.
                ErrorLog.Write("LoginSphinx,login access system exception：" + ex.Message);
            }
            return succeed;
        }


        /// <summary>
        /// 调用统一下单，获得下单结果
        /// </summary>
        /// <returns>统一下单结果</returns>
        public WxPayData GetUnifiedOrderResult(string spbill_create_ip, string content, string total_fee, string timestamp, string OutTradeNo)
        {
            // Places a WeChat APP unified order through WxPayApi and, on a SUCCESS result, records
            // a local order; returns the reply, or null when anything throws.
            try
            {
                ErrorLog.Write("GetUnifiedOrderResult,spbill_create_ip:" + spbill_create_ip + ",content:" + content);

                //统一下单

                WxPayData data = new WxPayData();
                data.SetValue("body", "NFC9901收费");
                data.SetValue("attach", content);
                // The out_trade_no sent is freshly generated here and read back from data for the
                // local record.
                data.SetValue("out_trade_no", WxPayApi.GenerateOutTradeNo());
                // total_fee is sent as given; the local record divides it by 100, so "1250" is
                // stored as 12.5.
                data.SetValue("total_fee", total_fee);
                DateTime now = DateTime.Now;

                // The expiry sent uses WxPayConfig.WX_ValidMinute, while the local order below
                // stores now plus 10 minutes.
                DateTime expiretime = now.AddMinutes(WxPayConfig.WX_ValidMinute);
                data.SetValue("time_start", now.ToString("yyyyMMddHHmmss"));
                data.SetValue("time_expire", expiretime.ToString("yyyyMMddHHmmss"));
                data.SetValue("goods_tag", "NFC9901");
                data.SetValue("trade_type", "APP");
                data.SetValue("spbill_create_ip", spbill_create_ip);

                WxPayData result = WxPayApi.UnifiedOrder(data);
                // A reply without appid or prepay_id is only logged; the method carries on and
                // returns it.
                if (!result.IsSet("appid") || !result.IsSet("prepay_id") || result.GetValue("prepay_id").ToString() == "")
                {
                    ErrorLog.Write(this.GetType().ToString() + ":UnifiedOrder response error!");
                }

                // The local order is written only when result_code contains SUCCESS.
                if (result.IsSet("result_code") && result.GetValue("result_code").ToString().Contains("SUCCESS"))
                {
                    try
                    {
                        ErrorLog.Write("下单参数:out_trade_no=" + data.GetValue("out_trade_no").ToString() + "&content=" + content + "&time_start=" + data.GetValue("time_start").ToString() + "&time_expire=" + data.GetValue("time_expire") + "&ispay=0&payresult=&total_fee=" + result.GetValue("prepay_id").ToString() + "&trade_type=JSAPI&prepay_id=" + result.GetValue("prepay_id").ToString());

                    }
                    catch { }

                    // The client IP goes in the position the inline note labels openid, and the
                    // prepay id is passed as the second-to-last argument.
                    DataTable dt = ServiceFactory.CommQueryBLL.CreateOrder(1, //int orderType,
                        data.GetValue("out_trade_no").ToString(),//string OutTradeNo,
                        "",//string TransactionID,
                        spbill_create_ip,//string openid,
                        now,//DateTime time_start,
                        now.AddMinutes(10.0), //DateTime time_expire,
                        float.Parse(total_fee) / 100f, //float total_fee,
                        0,//int ispay,
                        "",//string payresult,
                        "WeChat_" + data.GetValue("trade_type").ToString(),
                        result.GetValue("prepay_id").ToString(),
                        ""
                      );

                    // A null table throws here and makes the method return null, which
                    // UnifiedOrder reports as -3.
                    if (dt.Rows.Count > 0 && dt.Rows[0]["error"].ToString() == "0")
                    {
                        ErrorLog.Write("下单成功");
                    }
                    else
                    {
                        ErrorLog.Write("下单失败");
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("GetUnifiedOrderResult，ex:" + ex.Message);
                return null;
            }
        }

        #region 其它验证及编码
        /// <summary>
        /// 判断是否启用MD5校验
        /// </summary>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode)
        {
            // Returns true without checking when BusinessConfigObject.IsValidateMD5 is anything
            // but "1"; otherwise only a result of exactly 1 from
            // DataCatch.CompareBlueToothPassword passes.
            bool validate = false;

            int result = -1;

            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                result = DataCatch.CompareBlueToothPassword(AppKey, TimeStamp, ValidCode);

                if (result == 1)
                {
                    validate = true;
                }
            }
            else
            {
                validate = true;
            }

            return validate;
        }

        /// <summary>
        /// 判断是否启用MD5校验(返回组名)
        /// </summary>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            // Same switch as the overload above, but calls
            // DataCatch.CompareClientPasswordForEnglish and returns a group name; with checking
            // off, GroupName is the upper-cased super-user name, which makes saveEateryRecord skip
            // its operator check.
            bool validate = false;

            int result = -1;

            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                result = DataCatch.CompareClientPasswordForEnglish(AppKey, TimeStamp, ValidCode, out GroupName);

                if (result == 1)
                {
                    validate = true;
                }
            }
            else
            {
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                validate = true;
            }

            return validate;
        }

        /// <summary>
        /// 验证接口操作权限
        /// </summary>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // True only when the first returned row has an ActionID above 0; a null or empty
            // result and any exception, such as a non-numeric ActionID, give false.
            bool validate = false;

            try
            {
                DataTable dt = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);

                if (dt != null && dt.Rows.Count > 0 && int.Parse(dt.Rows[0]["ActionID"].ToString()) > 0)
                {
                    validate = true;
                }
            }
            catch
            {

            }

            return validate;
        }


        /// <summary>
        /// 将16进制编码的字符串装换为中文
        /// </summary>
        public static string GetChsFromHex(string hex)
        {
            #region //参数检测
            // Decodes the hex two characters per byte and reads the bytes as UTF-8, so "4869"
            // gives "Hi"; null throws ArgumentNullException and a pair that is not hex throws
            // ArgumentException.
            if (hex == null)
                throw (new ArgumentNullException("hex"));
            #endregion

            // Odd-length input gets two more characters appended before the byte count is taken as
            // half its length.
            if (hex.Length % 2 != 0)
            {
                hex += "20";//空格
            }

            // 需要将 hex 转换成 byte 数组。
            byte[] bytes = new byte[hex.Length / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                try
                {
                    // 每两个字符是一个 byte。
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2),
                        System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    #region //无法转换 hex 抛出异常
                    throw (new ArgumentException("hex is not a valid hex number!", "hex"));
                    #endregion
                }
            }

            System.Text.Encoding chs = Encoding.GetEncoding("utf-8");
            return chs.GetString(bytes);
        }

        /// <summary>
        /// 将中文字符串转换为1个或多个字节的16进制数的字符串
        /// </summary>
        public static string GetHexFromChs(string s)
        {
            // Encodes the text as UTF-8 and writes each byte with the {0:X} format, appending a
            // space first when the character count is odd; "Hi" gives 4869.
            if ((s.Length % 2) != 0)
            {
                s += " ";//空格
            }
            System.Text.Encoding chs = Encoding.GetEncoding("utf-8");
            byte[] bytes = chs.GetBytes(s);
            string str = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                str += string.Format("{0:X}", bytes[i]);
            }
            return str;
        }

        /// <summary>
        /// 动态构造DataSet
        /// </summary>
        protected static DataSet GetDataSetByXml(string xmlData)
        {
            // Reads the XML into a DataSet with inferred typed columns; returns null both when no
            // table results and when reading throws, so callers cannot tell bad XML from empty
            // data.
            try
            {
                DataSet dataSetData = new DataSet();
                using (StringReader strRdr = new StringReader(xmlData))
                {
                    dataSetData.ReadXml(strRdr, XmlReadMode.InferTypedSchema);
                    if (dataSetData.Tables.Count > 0)
                    {
                        return dataSetData;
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
        /// 转换接收的XML为DataSet
        /// </summary>
        public static DataSet ConvertXMLToDataSet(string xmlData)
        {
            // Unlike GetDataSetByXml, errors are rethrown and a DataSet with no tables is still
            // returned.
            StringReader stream = null;
            XmlTextReader reader = null;
            try
            {
                DataSet xmlDS = new DataSet();
                stream = new StringReader(xmlData);
                // Reading with XmlTextReader normalizes the XML  
                reader = new XmlTextReader(stream);
                // A null XmlResolver stops the reader from resolving external resources, such as
                // DTDs or entities, referenced by the input.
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
        #endregion


    }
}
