/*
 * Serves SOAP calls from a phone app to a door access system: SMS codes and registration, password
 * setup and login, door lists and remote opening, visitors, swipe logs, device fault reports, and
 * controller and dot lists. Each web method logs its input, sets the connection string, validates,
 * calls ServiceFactory.CommQueryBLL, maps the BLL error column to an ErrCode/ErrMsg pair, and
 * returns a hand-built Integration XML string that it also logs. Most requests that carry a
 * TimeStamp and ValidCode are checked through ValidateMD5, usually after a numeric user name is
 * swapped for the registered one. Door commands and card pushes go over the shared _tcpClient in a
 * fixed order: GetTcpClient connects, LoginSphinx writes a login block, then Combination and
 * Socket.StructToBytes pack each command written after it.
 */
using Integration.Business.Facade.Entity;
using Integration.Interface.Business;
using Integration.Interface.WebService.ServiceCenter;
using Integration.Interface.WebService.ServiceUI;
using MADTL;
using MADTL.UI;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services;
using System.Windows.Forms;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// BlueToothWS 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class BlueToothWS : System.Web.Services.WebService
    {
        /// <summary>
        /// Shared by GetTcpClient, LoginSphinx, ChangeOneDotStatus and AutoDownLoadDPUParameter, so
        /// the connect, the login and the command writes of one request go over the same socket.
        /// ChangeOneDotStatus replaces it with a fresh, unconnected client at its start.
        /// GetTcpClient creates one only when the field is still null, and connects it only when it
        /// is not already connected.
        /// </summary>
        TcpClient _tcpClient = null;
        #region 接口文档1.0
        /// <summary>
        ///1向手机端发短信验证码
        /// </summary>
        /// <param name="PhoneNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string PhoneMSGVerifyNo(string PhoneNo)
        {
            // Input is logged before anything else, so each call leaves an input/output pair in
            // ErrorLog. Every web method below opens the same way.
            ErrorLog.Write("BlueToothWS,PhoneMSGVerifyNo,input，PhoneNo：" + PhoneNo);
            // The connection string is pushed into BusinessConfigObject on every call, before any
            // BLL query. ConfigurationManager.AppSettings yields null for a missing key. A missing
            // ConnectString entry therefore makes Trim throw here, outside any try block, and the
            // caller sees a SOAP fault instead of an XML reply.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string VerifyNo = string.Empty;
            // A number is rejected only when both tests fail: StringUnit.IsInString returns false
            // and the string is shorter than 6 characters. For example, "12345" fails the length
            // test, so its fate depends on IsInString alone. A rejected number gets ErrCode -1 and
            // an empty VerifyNo, and the database is never touched.
            if (!(StringUnit.IsInString(PhoneNo) || PhoneNo.Length >= 6))
            {
                ErrCode = "-1";
                ErrMsg = "手机号不正确,短信验证码生成失败";
                // The early reply uses the same envelope as the normal reply below, so callers can
                // parse both the same way.
                string resultInvalid = "<Integration>" +
                                       "<PhoneMSGVerifyNo>" +
                                       "<Head>" +
                                       "<ErrCode>" + ErrCode + "</ErrCode>" +
                                       "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                       "</Head>" +
                                       "<Body>" +
                                       "<VerifyNo>" + VerifyNo + "</VerifyNo>" +
                                       "</Body>" +
                                       "</PhoneMSGVerifyNo>" +
                                       "</Integration>";
                ErrorLog.Write("BlueToothWS,PhoneMSGVerifyNo,output:" + resultInvalid);
                return resultInvalid;

            }

            // A fresh code is drawn on each call and handed, with the phone number, to
            // CommQueryBLL.PhoneVerifyNo. Registry and ConfirmPhoneVerifyCode later accept a code
            // only if a tb_PhoneVerifyNo row holds this exact phone/code pair.
            VerifyNo = StringUnit.GetRandomNum(6);
            DataTable dt = ServiceFactory.CommQueryBLL.PhoneVerifyNo(PhoneNo, VerifyNo);
            // Success is judged only by the BLL returning at least one row; the contents of that
            // row are not inspected.
            if (null != dt && dt.Rows.Count > 0)
            {
                ErrCode = "0";
                ErrMsg = "短信验证码生成成功";
            }
            else
            {
                ErrCode = "-1";
                ErrMsg = "短信验证码生成失败";
            }

            // The generated code is not echoed back. The VerifyNo element of a successful reply is
            // empty, so the caller receives only ErrCode and ErrMsg.
            string result = "<Integration>" +
                                        "<PhoneMSGVerifyNo>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "<Body>" +
                                        "<VerifyNo></VerifyNo>" +
                                        "</Body>" +
                                        "</PhoneMSGVerifyNo>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,PhoneMSGVerifyNo,output:" + result);
            return result;
        }
        /// <summary>
        /// http请求发送方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string body)
        {
            // Sends body as a UTF-8 JSON POST to url and returns the whole response text, decoded
            // as UTF-8. ContentLength is set from the encoded byte count, not the character count,
            // so multi-byte text is sized correctly. HttpWebRequest.GetResponse throws a
            // WebException for error statuses and transport failures, and nothing here catches it,
            // so the exception reaches the caller.
            Encoding encoding = Encoding.UTF8;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.ContentType = "application/json";

            byte[] buffer = encoding.GetBytes(body);
            request.ContentLength = buffer.Length;
            // The request stream has to be written in full before GetResponse, which waits for the
            // server's reply.
            request.GetRequestStream().Write(buffer, 0, buffer.Length);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of data with SHA-256 and writes each of the 32 digest bytes as
        /// two uppercase hex digits using the "X2" format, so the result is 64 characters long. For
        /// example, a digest starting with bytes 0x0A 0xFF gives "0AFF...". data must be non-null,
        /// because Encoding.GetBytes throws on null.
        /// </summary>
        public string sha256(string data)
        {
            byte[] bData = System.Text.Encoding.UTF8.GetBytes(data);
            byte[] bResult = SHA256.Create().ComputeHash(bData);
            StringBuilder strResult = new StringBuilder();
            for (int i = 0; i < bResult.Length; i++)
            {
                strResult.Append(bResult[i].ToString("X2"));
            }
            return strResult.ToString();
        }

        /// <summary>
        ///2系统注册
        /// </summary>
        /// <param name="IDCardNo"></param>
        /// <param name="PhoneNo"></param>
        /// <param name="VerifyCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string Registry(string IDCardNo, string PhoneNo, string VerifyCode)
        {
            // Checks the SMS code, then registers the ID card number against the phone number. The
            // code lookup runs before the try block, so a database error in that lookup escapes as
            // a SOAP fault rather than an XML reply.
            ErrorLog.Write("BlueToothWS,Registry,input，IDCardNo：" + IDCardNo +
                "，PhoneNo:" + PhoneNo +
                 "，VerifyCode:" + VerifyCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            // Looks for a tb_PhoneVerifyNo row with exactly this phone number and code, which is
            // the pair stored by PhoneMSGVerifyNo. If no row is found, the reply is ErrCode -4.
            QueryModel queryModel = new QueryModel("tb_PhoneVerifyNo");
            queryModel.Add("PhoneNo", PhoneNo);
            queryModel.Add("VerifyNo", VerifyCode);
            DataTable phoneVerify = ServiceFactory.CommQueryBLL.GetData(queryModel);
            try
            {
                if (null != phoneVerify && phoneVerify.Rows.Count > 0)
                {
                    DataTable dt = ServiceFactory.CommQueryBLL.RegisterUser(PhoneNo, IDCardNo, VerifyCode);
                    if (null != dt && dt.Rows.Count > 0)
                    {
                        // The BLL reports its outcome in the error column of the first row. The
                        // mapping keeps 0, -1 and -2 but turns -3 into ErrCode -5, so -3 in the
                        // reply means no result table came back, not an already registered user.
                        // Any other value falls to default and leaves ErrCode 0 with an empty
                        // message.
                        string error = dt.Rows[0]["error"].ToString();
                        switch (error)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "注册成功";
                                break;
                            case "-1":
                                ErrCode = "-1";
                                ErrMsg = "注册失败,身份证号或手机号不正确";
                                break;
                            case "-2":
                                ErrCode = "-2";
                                ErrMsg = "注册失败,该人员后台没有开卡";
                                break;
                            case "-3":
                                ErrCode = "-5";
                                ErrMsg = "用户已注册";
                                break;
                            default:

                                break;
                        }
                    }
                    else
                    {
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
                // The exception is only logged. ErrCode and ErrMsg keep the values they had when
                // it was thrown, and the reply still goes out in the usual envelope.
                ErrorLog.Write("BlueToothWS,Registry,ex:" + ex.Message);
            }

            // Registry's reply has an empty Body; only the Head carries the outcome.
            string result = "<Integration>" +
                                        "<Registry>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "<Body>" +
                                        "</Body>" +
                                        "</Registry>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,Registry,output:" + result);
            return result;
        }



        /// <summary>
        /// 2v2系统注册
        /// </summary>
        /// <param name="IDCardNo"></param>
        /// <param name="PhoneNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string RegistryWithNoVerify(string IDCardNo, string PhoneNo)
        {
            // Performs the same registration as Registry without the tb_PhoneVerifyNo lookup; an
            // empty string is passed as the verification code to CommQueryBLL.RegisterUser.
            ErrorLog.Write("BlueToothWS,RegistryWithNoVerify,input，IDCardNo：" + IDCardNo +
                "，PhoneNo:" + PhoneNo);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            try
            {


                DataTable dt = ServiceFactory.CommQueryBLL.RegisterUser(PhoneNo, IDCardNo, "");
                if (null != dt && dt.Rows.Count > 0)
                {
                    // Maps the BLL error column exactly as Registry does: -3 becomes ErrCode -5,
                    // and unknown values leave ErrCode 0 with an empty message.
                    string error = dt.Rows[0]["error"].ToString();
                    switch (error)
                    {
                        case "0":
                            ErrCode = "0";
                            ErrMsg = "注册成功";
                            break;
                        case "-1":
                            ErrCode = "-1";
                            ErrMsg = "注册失败,身份证号或手机号不正确";
                            break;
                        case "-2":
                            ErrCode = "-2";
                            ErrMsg = "注册失败,该人员后台没有开卡";
                            break;
                        case "-3":
                            ErrCode = "-5";
                            ErrMsg = "用户已注册";
                            break;
                        default:

                            break;
                    }
                }
                else
                {
                    ErrCode = "-3";
                    ErrMsg = "注册异常";
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write("BlueToothWS,RegistryWithNoVerify,ex:" + ex.Message);
            }

            string result = "<Integration>" +
                                        "<RegistryWithNoVerify>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "<Body>" +
                                        "</Body>" +
                                        "</RegistryWithNoVerify>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,RegistryWithNoVerify,output:" + result);
            return result;
        }


        /// <summary>
        ///3设置密码+登录验证
        /// </summary>
        /// <param name="PhoneNo"></param>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="Password"></param>
        /// <param name="OldPassword"></param>
        /// <param name="OperateType"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetUserPassword(string PhoneNo, string UserName, string TimeStamp, string Password, string OldPassword, int OperateType, string ValidCode)
        {
            // Handles four operations selected by OperateType: 1 and 3 set a password (reply
            // "设置成功"), 2 logs in ("登录成功"), and 4 changes the password ("修改成功"). Any other value is
            // rejected with -9. Both passwords are masked in the log line.
            ErrorLog.Write("BlueToothWS,SetUserPassword,input，PhoneNo：" + PhoneNo +
                "，UserName:" + UserName +
                 "，TimeStamp:" + TimeStamp +
                  "，Password:" + "******" +
                   "，OldPassword:" + "******" +
                    "，OperateType:" + OperateType.ToString() +
                     "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string CardNo = string.Empty;
            string QRCodeType = string.Empty;
            string QRCodeValidMinutes = string.Empty;
            // Defaults returned in the Body when the BLL supplies nothing: QR code type 1 and 5
            // minutes. Both are overwritten from the BLL row whenever one comes back.
            QRCodeType = "1";
            QRCodeValidMinutes = "5";
            try
            {
                // The checks below do not stop at the first failure. Each failing test overwrites
                // ErrCode and ErrMsg, so the reply carries the last failure found. For example,
                // OperateType 1 with a 35-character password first sets -14, then -15, and -15 is
                // returned.
                if (OperateType != 2)
                {
                    // Every operation except login refuses a user name that StringUnit.IsFloat
                    // accepts. Login is exempt because, further down, a numeric UserName with an
                    // empty PhoneNo is looked up as a phone number.
                    if (StringUnit.IsFloat(UserName))
                    {
                        ErrCode = "-5"; ErrMsg = "用户名不能为数字";
                    }
                }
                if (OperateType == 1 || OperateType == 3)
                {
                    if (!(StringUnit.IsInString(PhoneNo) || PhoneNo.Length >= 6))
                    {
                        ErrCode = "-13"; ErrMsg = "用户手机号不正确";
                    }
                    // An empty password sets -14 here, and so does one over 30 characters. The
                    // next test then replaces -14 with -15 in the over-length case, so -14
                    // survives only for empty passwords.
                    if (string.IsNullOrEmpty(Password) || Password.Length > 30)
                    {
                        ErrCode = "-14"; ErrMsg = "设置用户密码不能为空";
                    }
                    if (Password.Length > 30)
                    {
                        ErrCode = "-15"; ErrMsg = "设置用户密码长度不超过30位";
                    }
                    if (UserName.Length > 30)
                    {
                        ErrCode = "-16"; ErrMsg = "设置用户名长度不超过30位";
                    }
                }
                // Values outside 1..4 get -9. The same code is used below for a missing old
                // password when OperateType is 4.
                if (OperateType < 1 || OperateType > 4)
                {
                    ErrCode = "-9"; ErrMsg = "操作类型不正确";
                }
                if (OperateType == 2)
                {
                    // Login requires both the time stamp and the check code. An empty ValidCode
                    // trips both tests, and the second one leaves -7; an empty TimeStamp alone
                    // leaves -6.
                    if (string.IsNullOrEmpty(TimeStamp) || string.IsNullOrEmpty(ValidCode))
                    {
                        ErrCode = "-6"; ErrMsg = "时间戳不能为空";
                    }
                    if (string.IsNullOrEmpty(ValidCode))
                    {
                        ErrCode = "-7"; ErrMsg = "验证码不能为空";
                    }
                }
                if (OperateType == 4)
                {
                    if (string.IsNullOrEmpty(OldPassword))
                    {
                        ErrCode = "-9"; ErrMsg = "旧密码不能为空";
                    }
                }
                if (OperateType == 2 || OperateType == 4)
                {
                    // When logging in by phone number only, the registered user name is fetched
                    // from tb_registerUser so that ValidateMD5 can check the code against it. If
                    // no row matches, UserName stays empty.
                    if (OperateType == 2 && string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(PhoneNo))
                    {
                        QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                        queryModelUser.Add("phoneno", PhoneNo);
                        DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                        if (null != dtUser && dtUser.Rows.Count > 0)
                        {
                            UserName = dtUser.Rows[0]["UserName"].ToString();
                        }
                    }

                    // The second lookup covers a login where the phone number was typed into
                    // UserName and PhoneNo is empty. A UserName accepted by StringUnit.IsInNumber
                    // is used as the phoneno key and is replaced by the stored user name when one
                    // is found.
                    if (OperateType == 2 && StringUnit.IsInNumber(UserName) && string.IsNullOrEmpty(PhoneNo))
                    {
                        QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                        queryModelUser.Add("phoneno", UserName);
                        DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                        if (null != dtUser && dtUser.Rows.Count > 0)
                        {
                            UserName = dtUser.Rows[0]["UserName"].ToString();
                        }
                    }
                    // Login and password change must both pass the time stamp and check code
                    // through ValidateMD5, keyed by the now-resolved user name. Setting a password
                    // (types 1 and 3) is not checked this way.
                    if (!ValidateMD5(UserName, TimeStamp, ValidCode))
                    {
                        ErrCode = "-12"; ErrMsg = "验证码错误";
                    }
                }
                // The BLL is called only if no check above failed. Both passwords are
                // DES-encrypted with BusinessConfigObject.DESEncryptKey first, so the BLL receives
                // only the encrypted forms.
                if (ErrCode == "0")
                {
                    DataTable dt = ServiceFactory.CommQueryBLL.SetUserPassword(PhoneNo, UserName, DataCatch.EncryptDES(Password, BusinessConfigObject.DESEncryptKey), DataCatch.EncryptDES(OldPassword, BusinessConfigObject.DESEncryptKey), OperateType);
                    if (null != dt && dt.Rows.Count > 0)
                    {
                        string error = dt.Rows[0]["error"].ToString();
                        // The first row must carry the error, cardno, QRCodeType and
                        // QRCodeValidMinutes columns. A DataRow indexer throws for an unknown
                        // column name, which lands in the catch below as ErrCode -10.
                        CardNo = dt.Rows[0]["cardno"].ToString();
                        QRCodeType = dt.Rows[0]["QRCodeType"].ToString();
                        QRCodeValidMinutes = dt.Rows[0]["QRCodeValidMinutes"].ToString();
                        switch (error)
                        {
                            case "0":
                                // Error 0 produces a message that depends on the operation. For
                                // OperateType 4, ErrCode is left unchanged, and it is 0 here
                                // because this code runs only when ErrCode is 0.
                                if (OperateType == 1 || OperateType == 3)
                                {
                                    ErrCode = "0"; ErrMsg = "设置成功";
                                }
                                else if (OperateType == 2)
                                {
                                    ErrCode = "0"; ErrMsg = "登录成功";
                                }
                                else
                                {
                                    ErrMsg = "修改成功";
                                }
                                break;
                            case "-1":
                                ErrCode = "-1"; ErrMsg = "手机未注册";
                                break;
                            case "-2":
                                ErrCode = "-2"; ErrMsg = "密码不正确";
                                break;
                            case "-3":
                                ErrCode = "-3"; ErrMsg = "用户不存在";
                                break;
                            // BLL codes -3 and -4 both become ErrCode -3 and differ only in
                            // ErrMsg. Code -6 becomes -11, and any unlisted code becomes -4.
                            case "-4":
                                ErrCode = "-3"; ErrMsg = "用户名已存在";
                                break;
                            case "-5":
                                ErrCode = "-5"; ErrMsg = "用户已注册";
                                break;
                            case "-6":
                                ErrCode = "-11"; ErrMsg = "用户名密码不正确";
                                break;
                            default:
                                ErrCode = "-4"; ErrMsg = "设置失败";
                                break;
                        }
                    }
                    else
                    {
                        // A missing result table is reported as -2, the same code as a wrong
                        // password from the BLL; ErrMsg tells the two apart.
                        ErrCode = "-2"; ErrMsg = "设置失败";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in validation or in the BLL call ends as -10, with the Body
                // holding whatever CardNo and QR values had been set before it.
                ErrCode = "-10"; ErrMsg = "异常";
                ErrorLog.Write("BlueToothWS,SetUserPassword,异常:" + ex.Message);
            }

            // The Body carries the card number and QR settings from the BLL row even when ErrCode
            // is nonzero, as long as that row was read.
            string result = "<Integration>" +
                                        "<SetUserPassword>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "<Body>" +
                                             "<CardNo>" + CardNo + "</CardNo>" +
                                             "<QRCodeType>" + QRCodeType + "</QRCodeType>" +
                                             "<QRCodeValidMinutes>" + QRCodeValidMinutes + "</QRCodeValidMinutes>" +
                                        "</Body>" +
                                        "</SetUserPassword>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,SetUserPassword,output:" + result);
            return result;

        }

        /// <summary>
        /// 4确认设置密码时的短信
        /// </summary>
        /// <param name="PhoneNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string ConfirmPhoneVerifyCode(string PhoneNo, string VerifyCode)
        {
            // Only checks whether the phone/code pair exists in tb_PhoneVerifyNo, as Registry
            // does; nothing is written. The reply has a Head but no Body element.
            ErrorLog.Write("BlueToothWS,ConfirmPhoneVerifyCode,input，PhoneNo:" + PhoneNo +
                "，VerifyCode:" + VerifyCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            try
            {
                QueryModel queryModel = new QueryModel("tb_PhoneVerifyNo");
                queryModel.Add("PhoneNo", PhoneNo);
                queryModel.Add("VerifyNo", VerifyCode);
                DataTable dt = ServiceFactory.CommQueryBLL.GetData(queryModel);
                if (null != dt && dt.Rows.Count > 0)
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
                // Any failure of the lookup, including a database exception, is reported with the
                // same -1 as a wrong code, and the exception is not logged.
                ErrCode = "-1";
                ErrMsg = "确认失败";
            }
            string result = "<Integration>" +
                                        "<ConfirmPhoneVerifyCode>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "</ConfirmPhoneVerifyCode>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,ConfirmPhoneVerifyCode,output:" + result);
            return result;

        }

        /// <summary>
        /// Decides whether a request's TimeStamp and ValidCode are acceptable for AppKey, which
        /// callers pass as the resolved user name. Only when BusinessConfigObject.IsValidateMD5 is
        /// the string "1" is DataCatch.CompareBlueToothPassword consulted, and only a return value
        /// of 1 counts as valid. For any other setting value every request passes. So with "0" an
        /// empty ValidCode succeeds, while with "1" a comparer result of 0 or -1 fails.
        /// </summary>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode)
        {
            bool result = false;
            int comResult = -1;
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                comResult = DataCatch.CompareBlueToothPassword(AppKey, TimeStamp, ValidCode);
                if (comResult == 1)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 5获取用户可开门列表
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessDoorList(string UserName, string TimeStamp, string ValidCode)
        {
            // Lists the doors the user may open, one Item per row of the v_ws_PhoneAccessDoor
            // view, after the web-service permission gate and the code check.
            ErrorLog.Write("BlueToothWS,GetAccessDoorList,input，UserName:" + UserName +
                "，TimeStamp:" + TimeStamp +
                 "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string result = "";
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string subBody = string.Empty;
            // DataCatch.ValidateSuppportWebService gates the whole method. When it fails, no
            // lookup runs and the reply is -5 with an empty Body.
            if (DataCatch.ValidateSuppportWebService())
            {
                // A user name that StringUnit.IsInNumber accepts is treated as a phone number and
                // swapped for the registered user name from tb_registerUser. If nothing matches,
                // the original string is kept for both the code check and the query. The same
                // lookup precedes the code check in several methods below.
                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                    }
                }
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    QueryModel queryModel = new QueryModel("v_ws_PhoneAccessDoor");
                    // The UserName filter is added only for a non-empty name; QueryType.Equal asks
                    // for an exact match.
                    if (!string.IsNullOrEmpty(UserName))
                    {
                        queryModel.Add("UserName", UserName, QueryType.Equal);
                    }
                    DataTable dt = ServiceFactory.CommQueryBLL.GetData(queryModel);
                    if (null != dt && dt.Rows.Count > 0)
                    {
                        for (int index = 0; index < dt.Rows.Count; index++)
                        {
                            // Each row is built in its own try, so a row with a missing column is
                            // logged and skipped while the other rows are still returned. LineID,
                            // DpuID and DotID go in raw; the names go through
                            // StringUnit.GetXmlValue.
                            try
                            {
                                subBody += "<Item>" +
                                      "<LineID>" + dt.Rows[index]["LineID"].ToString() + "</LineID>" +
                                    "<LineName>" + StringUnit.GetXmlValue(dt.Rows[index]["LineName"].ToString()) + "</LineName>" +
                                    "<DpuID>" + dt.Rows[index]["DpuID"].ToString() + "</DpuID>" +
                                    "<DpuName>" + StringUnit.GetXmlValue(dt.Rows[index]["DpuName"].ToString()) + "</DpuName>" +
                                    "<DotID>" + dt.Rows[index]["DotID"].ToString() + "</DotID>" +
                                      "<DotName>" + StringUnit.GetXmlValue(dt.Rows[index]["DotName"].ToString()) + "</DotName>" +
                                    "</Item>";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("BlueToothWS,GetAccessDoorList,exception:" + exp.Message);
                            }
                        }
                    }
                    else
                    {
                        // An empty view result is an error here (-3), unlike QryVisitorList, where
                        // having no visitors still gives 0.
                        ErrCode = "-3";
                        ErrMsg = "没有数据";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "验证码错误";
                }
            }
            else
            {
                ErrCode = "-5";
                ErrMsg = "没有接口权限";
            }
            result = "<Integration>" +
                      "<GetAccessDoorList>" +
                      "<Head>" +
                      "<ErrCode>" + ErrCode + "</ErrCode>" +
                      "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                      "</Head>" +
                      "<Body>" +
                      subBody +
                      "</Body>" +
                      "</GetAccessDoorList>" +
                      "</Integration>";
            ErrorLog.Write("BlueToothWS,GetAccessDoorList,output:" + result);
            return result;
        }

        /// <summary>
        /// 6蓝牙开门
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Status"></param>
        /// <param name="BacktoNormal"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string ChangeOneDotStatus(string UserName, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string ValidCode)
        {
            // Opens or sets one door point on the access controller. It resolves the user, checks
            // the code, derives the controller button number for the dot, logs into the access
            // service over TCP, and writes one command block. ValidCode is left out of the input
            // log line.
            ErrorLog.Write("BlueToothWS,ChangeOneDotStatus,input，UserName：" + UserName + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;

            string userInfo = string.Empty;
            string personnaid = string.Empty;
            // A new client replaces any earlier one. GetTcpClient connects it later, and the
            // finally block further down closes it once the command attempt ends.
            _tcpClient = new TcpClient();
            // Negative line, controller or dot numbers set -1 but do not return. The lookups and
            // the code check still run, and the later ErrCode == "0" test keeps the TCP part from
            // running. A failed code check or permission gate then overwrites -1 with -2 or -5.
            if (!(LineID >= 0 && DpuID >= 0 && DotID >= 0))
            {
                ErrCode = "-1";
                ErrMsg = "线路、控制器、门点序号不正确";
            }
            if (DataCatch.ValidateSuppportWebService())
            {
                // Unlike the other methods, this one reads v_registerUserInfo: by phoneno for a
                // numeric UserName, by Username otherwise. It also takes the personnel name and ID
                // that the operator log written after the command uses.
                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("v_registerUserInfo");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                        // userInfo is the first name and last name joined by one space. Both
                        // userInfo and personnaid stay empty when no row matches, and the command
                        // can still be sent.
                        userInfo = dtUser.Rows[0]["PersonnelName"].ToString() + " " + dtUser.Rows[0]["LastName"].ToString();
                        personnaid = dtUser.Rows[0]["PersonnelID"].ToString();
                    }
                }
                else
                {
                    QueryModel queryModelUser = new QueryModel("v_registerUserInfo");
                    queryModelUser.Add("Username", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                        userInfo = dtUser.Rows[0]["PersonnelName"].ToString() + " " + dtUser.Rows[0]["LastName"].ToString();
                        personnaid = dtUser.Rows[0]["PersonnelID"].ToString();
                    }
                }
                // The code check uses the user name resolved from v_registerUserInfo when a row
                // was found, and otherwise the UserName as sent.
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    if (ErrCode == "0")
                    {
                        try
                        {
                            if (ErrCode == "0")
                            {
                                // GetTcpClient swallows connection errors. A failed connect shows
                                // up later in LoginSphinx, which retries the connect, catches the
                                // GetStream exception and returns false, giving -3 here.
                                GetTcpClient();
                                if (ErrCode == "0")
                                {
                                    // The access-service login password is fetched per user
                                    // through CommQueryBLL.GetLoginPwd and passed to LoginSphinx
                                    // below.
                                    string password = ServiceFactory.CommQueryBLL.GetLoginPwd(UserName);
                                    int buttonID = 0;
                                    try
                                    {
                                        QueryModel queryModel = new QueryModel("V_WS_Access_Dots");
                                        queryModel.Add("lineid", LineID);
                                        queryModel.Add("DpuID", DpuID);
                                        DataTable dtControl = ServiceFactory.CommQueryBLL.GetData(queryModel);
                                        if (dtControl != null && dtControl.Rows.Count > 0)
                                        {
                                            // The button number comes from the V_WS_Access_Dots
                                            // row for this line and controller. When doorcount
                                            // equals dputype, each dot up to 16 has its own
                                            // button, 95 + DotID, so DotID 3 gives 98. Otherwise
                                            // two dots share one button, 95 + (DotID + 1) / 2 with
                                            // integer division, so DotIDs 3 and 4 both give 97.
                                            // Dots above 16 use DotID itself. For dots up to 16
                                            // this matches getOpenButtonID's two formulas, 96 +
                                            // (dotid - 1) and 96 + (dotid - 1) / 2.
                                            int doorCount = int.Parse(dtControl.Rows[0]["doorcount"].ToString());
                                            int dpuType = int.Parse(dtControl.Rows[0]["dputype"].ToString());
                                            if (doorCount == dpuType)
                                            {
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
                                            ErrCode = "-5";
                                            ErrMsg = "message：this dot is not exist";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // If the query fails, or doorcount or dputype do not
                                        // parse, the dot number itself becomes the button number.
                                        ErrorLog.Write("BlueToothWS,ChangeOneDotStatus,修改出门按钮值异常：" + ex.Message);
                                        buttonID = DotID;
                                    }
                                    // LoginSphinx reports true once the login block is written. No
                                    // reply from the access service is read, either here or after
                                    // the command.
                                    if (LoginSphinx(UserName, password))
                                    {
                                        DataTable dtLocalName = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                        string localName = string.Empty;
                                        if (dtLocalName != null && dtLocalName.Rows.Count > 0)
                                        {
                                            // The line's LocalName from CommQueryBLL.GetLines goes
                                            // into the command's Receiver field; it stays empty
                                            // when the line has no row.
                                            localName = dtLocalName.Rows[0]["LocalName"].ToString();
                                        }

                                        ErrorLog.Write("BlueToothWS,ChangeOneDotStatus,open,LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，buttonID：" + buttonID.ToString() + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString());
                                        // Positions follow Combination: main command 0x8,
                                        // sub-command 0x2000000000, then Parameter1 to Parameter8
                                        // as line, controller, button, Status, BacktoNormal as 1
                                        // or 0, and three zeros, followed by the sender host name,
                                        // the receiver and an empty message. The sub-command is
                                        // larger than 32 bits (137438953472 in decimal), which is
                                        // why Combination parses that slot with long.Parse.
                                        object[] paramerer = { 0x8, 0x2000000000, LineID, DpuID, buttonID, Status, BacktoNormal == true ? 1 : 0, 0, 0, 0, Dns.GetHostName(), localName, "" };
                                        Socket.TCommBlock ToPackets = Combination(paramerer);
                                        byte[] userData = Socket.StructToBytes(ToPackets);
                                        NetworkStream netWorkStream = _tcpClient.GetStream();
                                        // The whole block goes out in one Write. The success code
                                        // set below means the bytes were written; the method does
                                        // not wait for an acknowledgement.
                                        netWorkStream.Write(userData, 0, userData.Length);

                                        ErrCode = "0";
                                        ErrMsg = "下发成功";
                                        // The operator log is written under the fixed account name
                                        // Administrator, together with the personnel name, ID and
                                        // user name resolved above.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog("Administrator", 1, "Door opened via mobile app. Personnel: " + userInfo + ". ID: " + personnaid + ". Username: " + UserName, LineID, DpuID, DotID, Dns.GetHostName());
                                        // Delay holds this request for about five seconds after
                                        // the write, keeping the connection open until the finally
                                        // block closes it.
                                        Delay(5000);
                                    }
                                    else
                                    {
                                        ErrCode = "-3";
                                        ErrMsg = "登录门禁系统失败";
                                    }
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            // Any exception from the connection, the query or the write is
                            // reported as -4. The finally block closes the client in both the
                            // success and the exception case.
                            ErrCode = "-4";
                            ErrMsg = "连接门禁系统失败";
                            ErrorLog.Write("BlueToothWS,ChangeOneDotStatus,exception：" + exp.Message);
                        }
                        finally
                        {
                            _tcpClient.Close();
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "验证码错误";
                }
            }
            else
            {
                ErrCode = "-5";
                ErrMsg = "没有接口权限";
            }
            // The reply has only a Head and carries no report of whether the door actually changed
            // state.
            string result = "<Integration>" +
                      "<ChangeOneDotStatus>" +
                      "<Head>" +
                      "<ErrCode>" + ErrCode + "</ErrCode>" +
                      "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                      "</Head>" +
                        "</ChangeOneDotStatus>" +
                      "</Integration>";
            ErrorLog.Write("BlueToothWS,ChangeOneDotStatus,output:" + result);
            return result;
        }
        #endregion
        #region 接口文档2.2
        /// <summary>
        /// 1创建访客
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="OperateType"></param>
        /// <param name="VisitorCardNo"></param>
        /// <param name="VisitorName"></param>
        /// <param name="VisitorPassword"></param>
        /// <param name="VisitorPhoneNo"></param>
        /// <param name="VisitorIDCardNo"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="IsLimitTimes"></param>
        /// <param name="TotalTimes"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string CreateVisitor(string UserName, string TimeStamp, int OperateType, string VisitorCardNo, string VisitorName,
            string VisitorPassword, string VisitorPhoneNo, string VisitorIDCardNo, string StartTime, string EndTime, bool IsLimitTimes,
            int TotalTimes, string ValidCode)
        {
            // Creates (OperateType 1), edits (2) or deletes (3) a visitor of the calling user.
            // After a successful create or delete, it pushes the visitor's cards to the
            // controllers through AutoDownLoadDPUParameter. The visitor password is masked in the
            // log line.
            ErrorLog.Write("BlueToothWS,CreateVisitor,input，UserName：" + UserName + "，TimeStamp:" + TimeStamp + "，OperateType:" + OperateType.ToString() +
                "，VisitorCardNo:" + VisitorCardNo + "，VisitorName:" + VisitorName + "，VisitorPassword:" + "******" + "，VisitorPhoneNo:" + VisitorPhoneNo +
                "，VisitorIDCardNo:" + VisitorIDCardNo + "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，IsLimitTimes:" + IsLimitTimes.ToString() + "，TotalTimes:" + TotalTimes.ToString() + "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string cardNo = string.Empty;
            int add = -1;
            try
            {
                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                    }
                }
                // A visitor name accepted by StringUnit.IsFloat sets -9 but does not stop the
                // method. A failed code check replaces it with -2; otherwise the ErrCode == "0"
                // test below keeps the BLL from running.
                if (StringUnit.IsFloat(VisitorName))
                {
                    ErrCode = "-9";
                    ErrMsg = "访客用户名不能为数字";
                }
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    if (OperateType >= 2 && OperateType <= 3 && string.IsNullOrEmpty(VisitorCardNo))
                    {
                        ErrCode = "-6";
                        ErrMsg = "编辑/删除访客时卡号不能为空";

                    }
                    // StartTime and EndTime must be strings DateTime.Parse accepts; otherwise the
                    // FormatException reaches the outer catch and the reply is -5. Start must be
                    // strictly before end, and end must not be earlier than the server clock, so
                    // an equal start and end gives -7.
                    if (DateTime.Parse(StartTime) >= DateTime.Parse(EndTime))
                    {
                        ErrCode = "-7";
                        ErrMsg = "访客有效开始时间不能大于等于结束时间";
                    }
                    if (DateTime.Parse(EndTime) < DateTime.Now)
                    {
                        ErrCode = "-8";
                        ErrMsg = "访客有效结束时间不能小于当前时间";
                    }

                    if (ErrCode == "0")
                    {
                        #region
                        string VisitCard = string.Empty;
                        string VisitCardID = string.Empty;
                        string VisitCardHex = string.Empty;
                        int Constcardbit = 32;
                        int s_cardwidth = 16;
                        int s_beginningbit = 1;
                        if (OperateType == 1)
                        {
                            // A new card number is drawn as 9 random digits, left-padded to 10
                            // characters, and checked against basic_cards, for up to 100 tries.
                            // The loop stops at the first number with no existing row; if no try
                            // breaks out, the last candidate is used.
                            for (int ii = 0; ii < 100; ii++)
                            {
                                cardNo = StringUnit.GetRandomNum(9).PadLeft(10, '0');
                                QueryModel queryModel = new QueryModel("dbo.basic_cards");
                                queryModel.Add("cardno", cardNo);
                                DataTable dtExistCard = ServiceFactory.CommQueryBLL.GetData(queryModel);
                                if (dtExistCard != null && dtExistCard.Rows.Count == 0)
                                {
                                    break;
                                }
                            }
                            // The card number is turned into three forms sent with the visitor:
                            // cardhex, the 8-digit uppercase hex of the whole number; cardid, its
                            // low 16 bits in decimal; and cardzn, its upper 16 bits in decimal.
                            // For cardNo "0123456789" (0x075BCD15) these are "075BCD15", 52501
                            // (0xCD15) and 1883 (0x075B).
                            VisitCardHex = (Convert.ToString(long.Parse(cardNo), 16).PadLeft(8, '0').ToUpper());
                            // s_beginningbit "1", padded on the left with '1' to s_cardwidth 16
                            // characters, gives sixteen ones, the mask 0xFFFF, so the AND keeps
                            // the low 16 bits. Convert.ToUInt32 can hold the card number because 9
                            // random digits stay below 4294967295.
                            VisitCardID = (Convert.ToUInt32(s_beginningbit.ToString().PadLeft(s_cardwidth, '1'), 2) & Convert.ToUInt32(cardNo.ToString().PadLeft(10, '0'))).ToString();
                            // Here the sixteen ones are padded on the right with zeros to 32
                            // characters, giving the mask 0xFFFF0000, and the masked value is
                            // written back as a binary string. For the example it is 27 digits
                            // long: 11101011011 followed by sixteen zeros.
                            VisitCard = Convert.ToString((Convert.ToUInt32(s_beginningbit.ToString().PadLeft(Constcardbit - s_cardwidth, '1').PadRight(Constcardbit, '0'), 2) & Convert.ToUInt32(cardNo.ToString().PadLeft(10, '0'))), 2);
                            // Dropping the last 16 binary digits shifts the value right by 16, so
                            // 11101011011 becomes 1883. When the upper half is zero the string is
                            // just "0", and it stays "0".
                            if (VisitCard.Length > 16)
                            {
                                VisitCard = Convert.ToUInt32(VisitCard.Substring(0, VisitCard.Length - 16), 2).ToString();
                            }
                            // For a new visitor, the generated number replaces whatever
                            // VisitorCardNo the caller sent. For edit and delete, the caller's
                            // number is used and the three derived forms stay empty.
                            VisitorCardNo = cardNo;

                        }
                        #endregion
                        StringBuilder para = new StringBuilder();
                        // The visitor is passed to CommQueryBLL.CreateVisitor as one XML list
                        // element whose attribute values are concatenated in single quotes. The
                        // password is DES-encrypted, islimittimes is written as True or False, and
                        // totaltimes is forced to 0 when IsLimitTimes is false, so TotalTimes 5
                        // with IsLimitTimes false sends 0.
                        para.Append("<list username='" + VisitorName + "' password='" + DataCatch.EncryptDES(VisitorPassword, BusinessConfigObject.DESEncryptKey) + "' phone='" + VisitorPhoneNo + "' idcard='" + VisitorIDCardNo + "' starttime='" + StartTime + "' endtime='" + EndTime + "' visitorcardno='" + VisitorCardNo + "' islimittimes='" + IsLimitTimes + "' totaltimes='" + (IsLimitTimes == true ? TotalTimes : 0) + "' cardhex='" + VisitCardHex + "' cardid='" + VisitCardID + "' cardzn='" + VisitCard + "' />");

                        DataTable dtPersonAccessSecurityGroups = null;
                        // For a delete, the access groups are read before
                        // CommQueryBLL.CreateVisitor runs, so they reflect the data as it was
                        // before that call; for a create, they are read after success. An edit
                        // leaves the table null, and AutoDownLoadDPUParameter then sends nothing.
                        if (OperateType == 3)
                        {
                            dtPersonAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessGroupforBlueTooth(VisitorName);
                        }


                        DataTable dt = ServiceFactory.CommQueryBLL.CreateVisitor(UserName, para.ToString(), OperateType);
                        if (null != dt && dt.Rows.Count > 0)
                        {
                            // The outcome is in the first column of the first row. On 0, the row
                            // must also carry the cardno and personnelid columns.
                            string error = dt.Rows[0][0].ToString();
                            switch (error)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                    // The card number returned by the BLL replaces the locally
                                    // generated one in the reply.
                                    cardNo = dt.Rows[0]["cardno"].ToString();
                                    // The push to the controllers is wrapped separately. A
                                    // personnelid parse failure or a download exception is only
                                    // logged, and the reply stays 0 with "success".
                                    try
                                    {
                                        add = int.Parse(dt.Rows[0]["personnelid"].ToString());
                                        if (OperateType == 1)
                                        {
                                            dtPersonAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessGroupforBlueTooth(VisitorName);
                                        }

                                        AutoDownLoadDPUParameter("Administrator", add, dtPersonAccessSecurityGroups);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog.Write("BlueToothWS,下发权限异常:" + ex.Message);
                                    }
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMsg = "用户名已存在";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMsg = "用户不存在";
                                    break;
                                case "-3":
                                    ErrCode = "-3";
                                    ErrMsg = "访客手机号与访问时间已存在";
                                    break;
                                case "-4":
                                    ErrCode = "-4";
                                    ErrMsg = "访客不存在";
                                    break;
                                // Unlisted BLL codes leave ErrCode 0 and ErrMsg empty.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A missing result table is -7, the same code as the start/end time
                            // check; ErrMsg tells the two apart.
                            ErrCode = "-7";
                            ErrMsg = "创建访客失败";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "验证码错误";
                }
            }
            catch (Exception ex)
            {
                // Date parse errors or a missing column end as -5. cardNo may already hold a
                // generated number, and it still goes into the reply.
                ErrCode = "-5";
                ErrMsg = "数据异常";
                ErrorLog.Write("BlueToothWS,CreateVisitor,解析问题:" + ex.Message);
            }

            string result = "<Integration>" +
                                   "<CreateVisitor>" +
                                   "<Head>" +
                                   "<ErrCode>" + ErrCode + "</ErrCode>" +
                                   "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                   "</Head>" +
                                   "<Body>" +
                                   "<CardNo>" + cardNo + "</CardNo>" +
                                   "</Body>" +
                                   "</CreateVisitor>" +
                                   "</Integration>";
            ErrorLog.Write("BlueToothWS,CreateVisitor,output:" + result);

            return result;
        }


        /// <summary>
        /// 2手机查询用户自己的访客列表
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string QryVisitorList(string UserName, string TimeStamp, string ValidCode)
        {
            // Resolves a numeric user name, checks the code, then lists the visitors that
            // CommQueryBLL.QryVisitor returns for that user, one Item per row.
            ErrorLog.Write("BlueToothWS,QryVisitorList,input，UserName：" + UserName +
                "，TimeStamp:" + TimeStamp +
                 "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string subBody = string.Empty;
            string result;
            try
            {
                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                    }
                }
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    DataTable dt = ServiceFactory.CommQueryBLL.QryVisitor(UserName);
                    if (null != dt && dt.Rows.Count > 0)
                    {
                        for (int index = 0; index < dt.Rows.Count; index++)
                        {
                            try
                            {
                                // Each date is reformatted as yyyy-MM-dd HH:mm:ss. A value
                                // DateTime.Parse rejects, such as an empty or DBNull cell, leaves
                                // that element empty instead of failing the row.
                                string createTime = string.Empty;
                                try
                                {
                                    createTime = DateTime.Parse(dt.Rows[index]["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                }
                                string starttime = string.Empty;
                                try
                                {
                                    starttime = DateTime.Parse(dt.Rows[index]["starttime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                }
                                string endtime = string.Empty;
                                try
                                {
                                    endtime = DateTime.Parse(dt.Rows[index]["endtime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                catch
                                {
                                }
                                // IsLimitTimes and TotalTimes are copied as stored in the
                                // limittimes and totaltimes columns; CardNo and the dates go in
                                // without GetXmlValue.
                                subBody += "<Item>" +
                                "<CardNo>" + dt.Rows[index]["CardNo"].ToString() + "</CardNo>" +
                                "<PhoneNo>" + StringUnit.GetXmlValue(dt.Rows[index]["PhoneNo"].ToString()) + "</PhoneNo>" +
                                "<IDCardNo>" + StringUnit.GetXmlValue(dt.Rows[index]["IDCardNo"].ToString()) + "</IDCardNo>" +
                                "<UserName>" + StringUnit.GetXmlValue(dt.Rows[index]["UserName"].ToString()) + "</UserName>" +
                                "<CreateTime>" + createTime + "</CreateTime>" +
                                "<BeginTime>" + starttime + "</BeginTime>" +
                                "<EndTime>" + endtime + "</EndTime>" +
                                "<IsLimitTimes>" + dt.Rows[index]["limittimes"].ToString() + "</IsLimitTimes>" +
                                "<TotalTimes>" + dt.Rows[index]["totaltimes"].ToString() + "</TotalTimes>" +
                                  "</Item>";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("BlueToothWS,QryVisitorList,exception:" + exp.Message);
                            }
                        }
                    }
                    else
                    {
                        // Having no visitors is a normal result: ErrCode stays 0 and the message
                        // says so, with an empty Body.
                        ErrCode = "0";
                        ErrMsg = "没有访客数据";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "验证码错误";
                }
            }
            catch (Exception ex)
            {
                // Any other failure, for instance in the user lookup or in QryVisitor, gives -3,
                // and the Body keeps whatever Items were already built.
                ErrCode = "-3";
                ErrMsg = "数据异常";
                ErrorLog.Write("BlueToothWS,CreateVisitor,解析问题:" + ex.Message);
            }

            result = "<Integration>" +
                   "<QryVisitorList>" +
                   "<Head>" +
                   "<ErrCode>" + ErrCode + "</ErrCode>" +
                   "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                   "</Head>" +
                   "<Body>" +
                           subBody +
                   "</Body>" +
                   "</QryVisitorList>" +
                   "</Integration>";
            ErrorLog.Write("BlueToothWS,QryVisitorList,output:" + result);
            return result;
        }
        #endregion
        #region 2.3
        /// <summary>
        /// 1查询访客的所有刷卡记录
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="PhoneNo"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="PageIdx"></param>
        /// <param name="NumPerPage"></param>
        /// <param name="Language"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetVisitorTransCardLog(string UserName, string TimeStamp, string PhoneNo, string StartTime, string EndTime, int LineID,
            int DpuID, int DotID, int PageIdx, int NumPerPage, string Language, string ValidCode)
        {
            // Returns one page of swipe records for visitors of the calling user, filtered by
            // phone number, time range and line/controller/dot, with paging totals in the Head.
            // Language and ValidCode are not written to the input log.
            ErrorLog.Write("BlueToothWS,GetVisitorTransCardLog,input，，UserName:" + UserName +
                "，TimeStamp:" + TimeStamp +
                 "，PhoneNo:" + PhoneNo +
                  "，StartTime:" + StartTime +
                   "，EndTime:" + EndTime +
                    "，LineID：" + LineID.ToString() +
                     "，DpuID：" + DpuID.ToString() +
                      "，DotID：" + DotID.ToString() +
                       "，PageIdx：" + PageIdx.ToString() +
                        "，NumPerPage：" + NumPerPage.ToString());
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string subBody = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;
            string result;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                    }
                }
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    // Paging is done by CommQueryBLL.GetVisitorTransCardLog, which returns the
                    // page's rows in ResultDataTable together with TotalPage and TotalRecord.
                    // PageIdx and NumPerPage are passed through unchecked, and CurrentPage in the
                    // reply echoes PageIdx as received.
                    InfoFacadePageingUnit p = ServiceFactory.CommQueryBLL.GetVisitorTransCardLog(UserName, PhoneNo, StartTime, EndTime, LineID, DpuID, DotID, PageIdx, NumPerPage);
                    if (p != null && p.ResultDataTable != null && p.ResultDataTable.Rows.Count > 0)
                    {
                        DataTable dt = p.ResultDataTable;
                        TotalPage = p.TotalPage;
                        TotalRecord = p.TotalRecord;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int index = 0; index < dt.Rows.Count; index++)
                            {
                                try
                                {
                                    string EVTime = string.Empty;
                                    string AckTime = string.Empty;
                                    string EndTime_new = string.Empty;
                                    string Description = string.Empty;
                                    // Language selects which event-name column fills EVName: ENG,
                                    // CHS or CHT, after trimming and upper-casing, so " eng"
                                    // selects EVENGName. Any other value falls back to EVCHSName.
                                    // Language must not be null, because Trim would throw inside
                                    // the per-row try and every row would be skipped.
                                    switch (Language.Trim().ToUpper())
                                    {
                                        case "ENG":
                                            Description = dt.Rows[index]["EVENGName"].ToString();
                                            break;
                                        case "CHS":
                                            Description = dt.Rows[index]["EVCHSName"].ToString();
                                            break;
                                        case "CHT":
                                            Description = dt.Rows[index]["EVCHTName"].ToString();
                                            break;
                                        default:
                                            Description = dt.Rows[index]["EVCHSName"].ToString();
                                            break;
                                    }
                                    // Unlike QryVisitorList, a time that does not parse is kept as
                                    // its raw text rather than emptied.
                                    try
                                    {
                                        EVTime = DateTime.Parse(dt.Rows[index]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        EVTime = dt.Rows[index]["EVTime"].ToString();
                                    }
                                    try
                                    {
                                        AckTime = DateTime.Parse(dt.Rows[index]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        AckTime = dt.Rows[index]["AckTime"].ToString();
                                    }
                                    try
                                    {
                                        EndTime_new = DateTime.Parse(dt.Rows[index]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        EndTime_new = dt.Rows[index]["EndTime"].ToString();
                                    }
                                    subBody += "<Item>" +
                                    "<PersonnalID>" + dt.Rows[index]["PersonnelID"].ToString() + "</PersonnalID>" +
                                    "<EVCode>" + dt.Rows[index]["EVCode"].ToString() + "</EVCode>" +
                                    "<EVName>" + StringUnit.GetXmlValue(Description) + "</EVName>" +
                                    "<EVTime>" + EVTime + "</EVTime>" +
                                    "<LineID>" + dt.Rows[index]["LineID"].ToString() + "</LineID>" +
                                    "<LineName>" + StringUnit.GetXmlValue(dt.Rows[index]["LineName"].ToString()) + "</LineName>" +
                                    "<DPUID>" + dt.Rows[index]["DPUID"].ToString() + "</DPUID>" +
                                    "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[index]["DPUName"].ToString()) + "</DPUName>" +
                                    "<DotID>" + dt.Rows[index]["DotID"].ToString() + "</DotID>" +
                                    "<DotName>" + StringUnit.GetXmlValue(dt.Rows[index]["DotName"].ToString()) + "</DotName>" +
                                    "<CardNo>" + dt.Rows[index]["CardNO"].ToString() + "</CardNo>" +
                                    "<PhoneNo>" + dt.Rows[index]["Phone"].ToString() + "</PhoneNo>" +
                                    "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[index]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                    "<PersonnalName>" + StringUnit.GetXmlValue(dt.Rows[index]["PersonnelName"].ToString()) + "</PersonnalName>" +
                                    "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[index]["DeptName"].ToString()) + "</DeptName>" +
                                    "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[index]["AddressName"].ToString()) + "</AddressName>" +
                                    "<Description>" + StringUnit.GetXmlValue(dt.Rows[index]["Description"].ToString()) + "</Description>" +
                                      "</Item>";
                                }
                                catch (Exception exp)
                                {
                                    ErrorLog.Write("BlueToothWS,GetVisitorTransCardLog,exception:" + exp.Message +
                                        "，input：StartTime " + StartTime + ",EndTime " + EndTime +
                                        ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                }
                            }
                            // After the loop, an empty body means every row failed to render,
                            // which is reported as -1. When the BLL returned no rows at all, the
                            // reply is -3 instead.
                            if (subBody.Trim().Length > 0)
                            {
                                ErrCode = "0";
                                ErrMsg = "";
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "没有数据";
                            }
                        }
                        else
                        {
                            ErrCode = "-2";
                            ErrMsg = "没有数据";
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "没有数据";
                    }
                }
                else
                {
                    ErrCode = "-4";
                    ErrMsg = "验证码错误";
                }
            }
            else
            {
                // The permission gate answers -5 here, and -4 means a bad check code. Other
                // methods in this file use -2 for a bad check code.
                ErrCode = "-5";
                ErrMsg = "没有接口权限";
            }
            // TotalPage and TotalRecord stay 0 unless the BLL returned a non-empty page.
            result = "<Integration>" +
                     "<GetVisitorTransCardLog>" +
                     "<Head>" +
                     "<ErrCode>" + ErrCode + "</ErrCode>" +
                     "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                     "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                     "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                     "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
                     "</Head>" +
                     "<Body>" +
                     subBody +
                     "</Body>" +
                     "</GetVisitorTransCardLog>" +
                     "</Integration>";
            ErrorLog.Write("BlueToothWS,GetVisitorTransCardLog,output:" + result);
            return result;
        }
        #endregion
        #region 2.4

        /// <summary>
        /// 1手机端上报设备异常信息
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Describe"></param>
        /// <param name="ReportTime"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string ReportDevice(string UserName, string TimeStamp, int LineID, int DpuID, int DotID, string Describe, DateTime ReportTime, string ValidCode)
        {
            // Records a device fault reported from the phone for a line, controller and dot
            // through CommQueryBLL.ReportDevice, and writes an operator log entry.
            ErrorLog.Write("BlueToothWS,ReportDevice,input，UserName：" + UserName +
                "，TimeStamp:" + TimeStamp +
                 "，LineID:" + LineID.ToString() +
                  "，DpuID:" + DpuID.ToString() +
                   "，DotID:" + DotID.ToString() +
                    "，Describe:" + Describe +
                     "，ReportTime:" + ReportTime.ToString() +
                      "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string result;
            try
            {

                if (StringUnit.IsInNumber(UserName))
                {
                    QueryModel queryModelUser = new QueryModel("dbo.tb_registerUser");
                    queryModelUser.Add("phoneno", UserName);
                    DataTable dtUser = ServiceFactory.CommQueryBLL.GetData(queryModelUser);
                    if (null != dtUser && dtUser.Rows.Count > 0)
                    {
                        UserName = dtUser.Rows[0]["UserName"].ToString();
                    }
                }
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    DataTable dt = ServiceFactory.CommQueryBLL.ReportDevice(UserName, LineID, DpuID, DotID, Describe, ReportTime);
                    // The operator log entry is written right after the BLL call, before its
                    // result is examined, so it is recorded even when the BLL reports an unknown
                    // user or device.
                    ServiceFactory.CommQueryBLL.WriteOperatorLog("Administrator", 1, "ReportDevice," + ReportTime.ToString("yyyy-MM-dd HH:mm:ss") + "," + Describe, LineID, DpuID, DotID, Dns.GetHostName());

                    if (null != dt && dt.Rows.Count > 0)
                    {
                        // BLL -1 (unknown user) becomes ErrCode -3, the same code the catch uses
                        // for exceptions; -2 becomes -4, and any other nonzero code becomes -5.
                        string error = dt.Rows[0]["error"].ToString();
                        switch (error)
                        {
                            case "0":
                                ErrCode = "0";
                                ErrMsg = "上报写入成功";
                                break;
                            case "-1":
                                ErrCode = "-3";
                                ErrMsg = "用户名不存在";
                                break;
                            case "-2":
                                ErrCode = "-4";
                                ErrMsg = "设备不存在";
                                break;
                            default:
                                ErrCode = "-5";
                                ErrMsg = "上报写入失败";
                                break;
                        }
                    }
                    else
                    {
                        ErrCode = "-1";
                        ErrMsg = "上报写入失败";
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "验证码错误";
                }
            }
            catch (Exception ex)
            {
                ErrCode = "-3";
                ErrMsg = "数据异常";
                ErrorLog.Write("BlueToothWS,ReportDevice,解析问题:" + ex.Message);
            }
            result = "<Integration>" +
                                        "<ReportDevice>" +
                                        "<Head>" +
                                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                                        "<ErrMsg>" + StringUnit.GetXmlValue(ErrMsg) + "</ErrMsg>" +
                                        "</Head>" +
                                        "</ReportDevice>" +
                                        "</Integration>";
            ErrorLog.Write("BlueToothWS,ReportDevice,output:" + result);
            return result;

        }

        #endregion


        #region 2.5
        /// <summary>
        /// 1获取控制器列表
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetControllers(string UserName, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            // Lists controllers for a line and controller number from CommQueryBLL.GetControllers,
            // one Item per row with type, model, version, address, host and feature flags. This
            // method and GetControllerDots do not resolve a numeric UserName through
            // tb_registerUser, so the code check uses UserName exactly as sent.
            ErrorLog.Write("BlueToothWS,GetControllers,input,UserName：" + UserName + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString());

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string subBody = string.Empty;
            string result;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    if (ErrCode == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                        if (null != dt && dt.Rows.Count > 0)
                        {
                            for (int index = 0; index < dt.Rows.Count; index++)
                            {
                                try
                                {
                                    // modelid is read in its own try, so a result without that
                                    // column still produces the Item, with an empty ModelID. Every
                                    // other column is required, and a missing one drops the row.
                                    string modelID = string.Empty;
                                    try
                                    {
                                        modelID = (dt.Rows[index]["modelid"].ToString());
                                    }
                                    catch
                                    {
                                    }
                                    subBody += "<Item>" +
                                    "<LineID>" + dt.Rows[index]["LineID"].ToString() + "</LineID>" +
                                   "<LineName>" + StringUnit.GetXmlValue(dt.Rows[index]["LineName"].ToString()) + "</LineName>" +
                                   "<DpuID>" + dt.Rows[index]["DpuID"].ToString() + "</DpuID>" +
                                   "<DoorCount>" + dt.Rows[index]["DoorCount"].ToString() + "</DoorCount>" +
                                   "<DpuType>" + dt.Rows[index]["DpuType"].ToString() + "</DpuType>" +
                                   "<Model>" + dt.Rows[index]["Model"].ToString() + "</Model>" +
                                   "<ModelID>" + modelID + "</ModelID>" +
                                   "<Version>" + dt.Rows[index]["Version"].ToString() + "</Version>" +
                                   "<DpuName>" + StringUnit.GetXmlValue(dt.Rows[index]["DpuName"].ToString()) + "</DpuName>" +
                                   "<DpuIP>" + (dt.Rows[index]["PeerIP"].ToString()) + "</DpuIP>" +
                                   "<HostName>" + StringUnit.GetXmlValue(dt.Rows[index]["HostName"].ToString()) + "</HostName>" +
                                   "<IsLiftCtrl>" + (dt.Rows[index]["IsLiftCtrl"].ToString()) + "</IsLiftCtrl>" +
                                   "<IsTimeCtrl>" + (dt.Rows[index]["IsTimeCtrl"].ToString()) + "</IsTimeCtrl>" +
                                   "<IsLinkCtrl>" + (dt.Rows[index]["IsLinkCtrl"].ToString()) + "</IsLinkCtrl>" +
                                   "<SupportTempCard>" + (dt.Rows[index]["SupportTempCard"].ToString()) + "</SupportTempCard>" +
                                   "<SupportSuperPIN>" + (dt.Rows[index]["SupportSuperPIN"].ToString()) + "</SupportSuperPIN>" +
                                   "<Connected>" + (dt.Rows[index]["Connected"].ToString()) + "</Connected>" +
                                     "</Item>";
                                }
                                catch (Exception exp)
                                {
                                    ErrorLog.Write("BlueToothWS,GetControllers,exception:" + exp.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                                }
                            }
                            // An empty body after the loop, meaning every row failed, is reported
                            // as -1, the same as an empty result.
                            if (subBody.Trim().Length > 0)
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
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // The permission gate answers -99 here and in GetControllerDots, where the other
                // gated methods use -5. The messages in these two methods are English literals and
                // go into the XML without GetXmlValue.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            result = "<Integration>" +
                        "<GetControllers>" +
                        "<Head>" +
                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                        "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                        subBody +
                        "</Body>" +
                        "</GetControllers>" +
                        "</Integration>";
            ErrorLog.Write("BlueToothWS,GetControllers,output:" + result);
            return result;
        }
        /// <summary>
        /// 2获取门点列表
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetControllerDots(string UserName, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // Lists door points for a line, controller and dot through
            // CommQueryBLL.GetControllerDots. For dots of type 1 it adds the sensor, lock and
            // open-button numbers derived by getSensorID, getLockID and getOpenButtonID.
            ErrorLog.Write("BlueToothWS,GetControllerDots,input,UserName：" + UserName + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString());

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string subBody = string.Empty;
            string result;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(UserName, TimeStamp, ValidCode))
                {
                    if (ErrCode == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.GetControllerDots(LineID, DpuID, DotID);
                        if (null != dt && dt.Rows.Count > 0)
                        {
                            for (int index = 0; index < dt.Rows.Count; index++)
                            {
                                try
                                {
                                    bool visible = true;
                                    string doorID = string.Empty;
                                    int sensarID = 0;
                                    int lockID = 0;
                                    int openbuttonID = 0;
                                    // dottype and modelid are parsed outside the inner tries, so a
                                    // row where either is missing or not a number is logged and
                                    // skipped. visible defaults to true, and doorid to empty, when
                                    // their cells cannot be read.
                                    int doorType = int.Parse(dt.Rows[index]["dottype"].ToString());
                                    string doorcfg = string.Empty;
                                    int modelID = int.Parse(dt.Rows[index]["modelid"].ToString());
                                    try
                                    {
                                        visible = bool.Parse(dt.Rows[index]["visible"].ToString());
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        doorID = dt.Rows[index]["doorid"].ToString();
                                    }
                                    catch
                                    {
                                    }
                                    // Only type 1 dots get derived numbers; for other types
                                    // SensorID, LockID and OpenButtonID are reported as 0. Each
                                    // derivation has its own try, so one failure zeroes only that
                                    // number.
                                    if (doorType == 1)
                                    {
                                        try
                                        {
                                            sensarID = getSensorID(modelID, int.Parse(dt.Rows[index]["DotID"].ToString()));
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {

                                            // doorcfg must be a byte-array cell; a DBNull value
                                            // makes the cast throw and LockID stays 0. getLockID
                                            // reads its fourth byte only for even dots of models
                                            // outside its fixed list.
                                            byte[] desKey = (Byte[])dt.Rows[index]["doorcfg"];
                                            lockID = getLockID(modelID, int.Parse(dt.Rows[index]["DotID"].ToString()), desKey);
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            openbuttonID = getOpenButtonID(modelID, int.Parse(dt.Rows[index]["DotID"].ToString()));
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    subBody += "<Item>" +
                                    "<LineID>" + dt.Rows[index]["LineID"].ToString() + "</LineID>" +
                                    "<LineName>" + StringUnit.GetXmlValue(dt.Rows[index]["LineName"].ToString()) + "</LineName>" +
                                    "<DPUID>" + dt.Rows[index]["DPUID"].ToString() + "</DPUID>" +
                                    "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[index]["DPUName"].ToString()) + "</DPUName>" +
                                    "<DotID>" + dt.Rows[index]["DotID"].ToString() + "</DotID>" +
                                    "<DotName>" + StringUnit.GetXmlValue(dt.Rows[index]["DotName"].ToString()) + "</DotName>" +
                                    "<DotType>" + dt.Rows[index]["DotType"].ToString() + "</DotType>" +
                                    "<DotState>" + dt.Rows[index]["DotST"].ToString() + "</DotState>" +
                                    "<DotByHand>" + dt.Rows[index]["STHand"].ToString() + "</DotByHand>" +
                                    "<Visible>" + visible.ToString() + "</Visible>" +
                                    "<DoorID>" + doorID + "</DoorID>" +
                                    "<SensorID>" + sensarID.ToString() + "</SensorID>" +
                                    "<LockID>" + lockID.ToString() + "</LockID>" +
                                    "<OpenButtonID>" + openbuttonID.ToString() + "</OpenButtonID>" +
                                     "</Item>";
                                }
                                catch (Exception exp)
                                {
                                    ErrorLog.Write("BlueToothWS,GetControllerDots,exception:" + exp.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                }
                            }
                            if (!string.IsNullOrEmpty(subBody.Trim()))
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
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            result = "<Integration>" +
                        "<GetControllerDots>" +
                        "<Head>" +
                        "<ErrCode>" + ErrCode + "</ErrCode>" +
                        "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                        subBody +
                        "</Body>" +
                        "</GetControllerDots>" +
                        "</Integration>";
            ErrorLog.Write("BlueToothWS,GetControllerDots,output:" + result);
            return result;
        }
        #endregion

        /// <summary>
        /// Pushes each row of dtPersonAccessSecurityGroups, one card per line and controller, to
        /// the access service over the shared TCP client after logging in as AppKey. A null or
        /// empty table returns false without connecting. The result reflects only the last row:
        /// each row sets it true on a successful write and false on a failure, so a failure
        /// followed by a success returns true.
        /// </summary>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnalID, DataTable dtPersonAccessSecurityGroups)
        {
            ErrorLog.Write("AutoDownLoadDPUParameter,input,AppKey：" + AppKey +
                "，PersonnalID：" + PersonnalID.ToString());
            bool bResult = false;
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    // GetTcpClient keeps connect errors to itself. A failed connect therefore
                    // shows up as the InvalidOperationException that TcpClient.GetStream throws on
                    // an unconnected client, which is caught below as exception2 and returns
                    // false.
                    GetTcpClient();
                    NetworkStream netWorkStream = _tcpClient.GetStream();
                    // The access-service password for AppKey comes from CommQueryBLL.GetLoginPwd;
                    // CreateVisitor passes Administrator as AppKey.
                    string password = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (LoginSphinx(AppKey, password))
                    {
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                // The LocalName of the row's line goes into the Receiver field, as
                                // in ChangeOneDotStatus. A failed lookup or parse skips only this
                                // row.
                                DataTable dtLocalName = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));

                                string cardNO = dtPersonAccessSecurityGroups.Rows[i]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO +
                                "，PersonnalID：" + PersonnalID.ToString() + ", LineID:" + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());
                                // An empty CardNo sends card 0. Otherwise it must parse as an
                                // unsigned 64-bit number, and a parse failure skips only this row.
                                UInt64 card = 0;
                                if (!string.IsNullOrEmpty(cardNO))
                                {
                                    card = UInt64.Parse(cardNO);
                                }
                                int cardPINID = 0;
                                // An empty CardPINID cell sends 0.
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString()))
                                {
                                    cardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[i]["CardPINID"].ToString());
                                }
                                string localName = string.Empty;

                                if (dtLocalName != null && dtLocalName.Rows.Count > 0)
                                {
                                    localName = dtLocalName.Rows[0]["LocalName"].ToString();
                                }

                                // Main command 4 and sub-command 1 carry line and controller as
                                // strings, which Combination parses back with uint.Parse. These
                                // are followed by the card, split into two 32-bit halves (high,
                                // then low), and the PIN id. For card 5000000000 (0x12A05F200) the
                                // halves are 1 and 705032704; a card below 4294967296, such as
                                // 123456789, sends 0 and 123456789.
                                object[] paramerer = { 4, 1, dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(), (card & 0xFFFFFFFF00000000) >> 32, card & 0x00000000FFFFFFFF, cardPINID, 0, 0, 0, Dns.GetHostName(), localName, "" };
                                Socket.TCommBlock ToPackets = Combination(paramerer);
                                byte[] userData = Socket.StructToBytes(ToPackets);
                                netWorkStream.Write(userData, 0, userData.Length);
                                bResult = true;
                            }
                            catch (Exception exp)
                            {
                                bResult = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + exp.Message);
                            }
                        }
                        // The stream and the client are closed once every row has been attempted.
                        netWorkStream.Close();
                        netWorkStream.Dispose();
                        _tcpClient.Close();
                    }
                    else
                    {
                        bResult = false;
                    }
                }
                catch (Exception exp)
                {
                    bResult = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,exception2：" + exp.Message);
                }
            }
            else
            {
                bResult = false;

            }
            return bResult;
        }
        /// <summary>
        /// 根据门点型号、编号获取传感器ID
        /// </summary>
        /// <param name="modelid"></param>
        /// <param name="dotid"></param>
        /// <returns></returns>
        public int getSensorID(int modelid, int dotid)
        {
            // Maps a dot number to a sensor number by controller model. Models 6, 34, 50, 11 and
            // 12 use the dot number itself. The listed group of models shares one sensor per two
            // dots, 80 + (dotid - 1) / 2, so dots 3 and 4 both give 81. Any other model gets 80 +
            // (dotid - 1), so dot 4 gives 83.
            int sersorID = 0;
            if (modelid == 6 || modelid == 34)
            { sersorID = (dotid); }
            else if (modelid == 50 || modelid == 11)
            { sersorID = (dotid); }
            else if (modelid == 12)
            { sersorID = (dotid); }
            else if (modelid == 1 || modelid == 3 ||
                    modelid == 7 || modelid == 8 ||
                    modelid == 35 || modelid == 36 ||
                    modelid == 28 ||
                    modelid == 38 ||
                    modelid == 31 || modelid == 70 || modelid == 25)
            { sersorID = (80 + (dotid - 1) / 2); }
            else
            { sersorID = (80 + (dotid - 1)); }
            return sersorID;
        }
        /// <summary>
        /// 根据门点型号、编号、进出反读方式获取对应门锁ID
        /// </summary>
        /// <param name="modelid"></param>
        /// <param name="dotid"></param>
        /// <returns></returns>
        public int getLockID(int modelid, int dotid, byte[] doorcfg)
        {
            // Maps a dot to a lock number. Models 6, 34, 50, 11 and 12 use the dot number. Model 1
            // gives 64 + (dotid - 1) / 2, so dots 3 and 4 both give 65. Every other model gives
            // dotid + 63, except that an even dot whose doorcfg[3] equals 1 gets dotid + 62 and so
            // shares the lock of the odd dot before it; for example, dots 3 and 4 both give 66.
            int lockID = 0;

            if (modelid == 6 || modelid == 34)
            {
                lockID = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            {
                lockID = dotid;
            }
            else if (modelid == 12)
            {
                lockID = dotid;
            }
            else if (modelid == 1)
            {
                lockID = ((dotid - 1) / 2) + 64;
            }
            else
            {
                if ((dotid) % 2 == 1)
                {
                    lockID = (dotid + 63);
                }
                else
                {
                    // doorcfg is indexed only here, so it needs at least four bytes for even dots
                    // of these models. A shorter array throws IndexOutOfRangeException, which
                    // GetControllerDots catches, reporting LockID 0.
                    if (doorcfg[3] == 1)
                    {
                        lockID = (dotid + 62);
                    }
                    else
                    {
                        lockID = (dotid + 63);
                    }
                }
            }
            return lockID;
        }
        /// <summary>
        /// 根据门点型号、编号进出反读方式获取对应到开出门按钮Id
        /// </summary>
        /// <param name="modelid"></param>
        /// <param name="dotid"></param>
        /// <returns></returns>
        public int getOpenButtonID(int modelid, int dotid)
        {
            // Maps a dot to an open-button number like getSensorID, but from base 96 and with
            // models 44, 46 and 48 added to the paired group. Paired models give 96 + (dotid - 1)
            // / 2, so dot 5 gives 98; the fallback gives 96 + (dotid - 1), so dot 5 gives 100.
            int openbuttornID = 0;
            if (modelid == 6 || modelid == 34)
            { openbuttornID = (dotid); }
            else if (modelid == 50 || modelid == 11)
            { openbuttornID = (dotid); }
            else if (modelid == 12)
            { openbuttornID = (dotid); }
            else if (modelid == 1 || modelid == 3 ||
                    modelid == 7 || modelid == 8 ||
                    modelid == 35 || modelid == 36 ||
                    modelid == 28 || modelid == 44 ||
                    modelid == 38 || modelid == 46 ||
                    modelid == 31 || modelid == 48 || modelid == 70 || modelid == 25)
            { openbuttornID = (96 + (dotid - 1) / 2); }
            else
            { openbuttornID = (96 + (dotid - 1)); }
            return openbuttornID;
        }

        #region 通讯服务
        /// <summary>
        /// Creates the shared client only if none exists, and connects it to
        /// BusinessConfigObject.IPAddress on BusinessConfigObject.Port, parsed as an integer, only
        /// when it is not already connected, so repeated calls within one request reuse one
        /// connection. Connect and parse failures are logged and swallowed; callers learn of them
        /// only when they use the stream.
        /// </summary>
        public void GetTcpClient()
        {
            if (_tcpClient == null) _tcpClient = new TcpClient();
            if (!_tcpClient.Connected)
            {
                try
                {
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, int.Parse(BusinessConfigObject.Port));
                }
                catch (Exception e)
                {
                    ErrorLog.Write("GetTcpClient,Tcp客户端连接失败：" + e.Message);
                }
            }
        }

        /// <summary>
        /// the struct of  the access system
        /// </summary>
        /// <param name="Parameters">the struct of the combination of the access system</param>
        /// <returns>the struct of the access system</returns>
        public Socket.TCommBlock Combination(object[] Parameters)
        {
            // Copies the 13 positional parameters into a TCommBlock: index 0 is MainCommand, 1 is
            // SubCommand, 2 to 9 are Parameter1 to Parameter8, 10 is Sender, 11 is Receiver and 12
            // is Messages. Each value is turned into text and parsed back, so callers may pass
            // numbers or numeric strings alike.
            Socket.TCommBlock ToPackets = new Socket.TCommBlock();
            try
            {
                // A parse failure is logged, and the block is returned partly filled: fields set
                // before the failing one keep their values, and the rest keep their defaults.
                ToPackets.MainCommand = uint.Parse(Parameters[0].ToString());
                // SubCommand goes through long.Parse and a cast to ulong because sub-commands such
                // as 0x2000000000 do not fit in 32 bits; a negative value wraps to a large
                // unsigned one.
                ToPackets.SubCommand = (ulong)long.Parse(Parameters[1].ToString());
                ToPackets.Parameter1 = uint.Parse(Parameters[2].ToString());
                ToPackets.Parameter2 = uint.Parse(Parameters[3].ToString());
                ToPackets.Parameter3 = uint.Parse(Parameters[4].ToString());
                ToPackets.Parameter4 = uint.Parse(Parameters[5].ToString());
                ToPackets.Parameter5 = uint.Parse(Parameters[6].ToString());
                ToPackets.Parameter6 = uint.Parse(Parameters[7].ToString());
                ToPackets.Parameter7 = uint.Parse(Parameters[8].ToString());
                ToPackets.Parameter8 = uint.Parse(Parameters[9].ToString());
                // Each string field is stored as ASCII, padded with NUL to a fixed width (100
                // characters for Sender and Receiver, 101 for Messages), with its unpadded length
                // in the matching length byte. Convert.ToByte throws for lengths above 255, and
                // Encoding.ASCII turns each non-ASCII character into '?'.
                ToPackets.Senderlength = System.Convert.ToByte(Parameters[10].ToString().Length);
                ToPackets.Sender = System.Text.Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));
                ToPackets.Receiverlength = System.Convert.ToByte(Parameters[11].ToString().Length);
                ToPackets.Receiver = System.Text.Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0'));
                ToPackets.Messageslength = System.Convert.ToByte(Parameters[12].ToString().Length);
                ToPackets.Messages = System.Text.Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0'));
            }
            catch (Exception exp)
            {
                ErrorLog.Write("Combination the struct of the access system,exception，" + exp.Message);
            }
            return ToPackets;
        }
        /// <summary>
        /// Writes one login block, main command 1 and sub-command 0x40000000, on the shared client
        /// and returns true once the write succeeds. No reply is read, so true means sent, not
        /// accepted. A connect failure from GetTcpClient surfaces here as GetStream throwing, and
        /// the method returns false; a null password makes PadRight throw with the same result.
        /// </summary>
        private bool LoginSphinx(string LoginUserName, string Password)
        {
            bool result = false;
            try
            {
                GetTcpClient();
                NetworkStream netWorkStream = _tcpClient.GetStream();

                // The message is the user name padded with NUL to 20 characters, then a
                // 40-character field holding "BlueTooth Web Service" (21 characters) plus a
                // 14-digit local timestamp, then the password padded to 20, for 80 characters when
                // each part fits. PadRight never shortens a string, so longer names or passwords
                // shift the later fields.
                string _rnd = "BlueTooth Web Service" + DateTime.Now.ToString("yyyyMMddHHmmss");
                string logPwd = LoginUserName.PadRight(20, '\0') + _rnd.PadRight(40, '\0') + Password.PadRight(20, '\0');

                object[] paramerer = { 1, 0x40000000, 0, 0, 0, 0, 0, 0, 0, 0, Dns.GetHostName(), "", logPwd };
                Socket.TCommBlock ToPackets = Combination(paramerer);
                byte[] userData = Socket.StructToBytes(ToPackets);
                netWorkStream.Write(userData, 0, userData.Length);
                result = true;
            }
            catch (Exception exp)
            {
                ErrorLog.Write("LoginSphinx,登录门禁系统异常：" + exp.Message);
            }
            return result;
        }
        /// <summary>
        /// 验证用户操作权限
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="ActionName"></param>
        /// <returns></returns>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // Asks CommQueryBLL.ValidateUserOperationRight whether AppKey may perform ActionName.
            // Only a first row whose ActionID parses to a number above 0 counts as allowed; no
            // rows, a null table, or any exception, such as a non-numeric ActionID, yields false.
            bool result = false;
            try
            {
                DataTable dt = ServiceFactory.CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                if (null != dt && dt.Rows.Count > 0 && int.Parse(dt.Rows[0]["ActionID"].ToString()) > 0)
                {
                    result = true;
                }
            }
            catch
            { }
            return result;
        }

        /// <summary>
        /// Splits the DoorATG byte cell of the view's first row into two arrays: the first 5040
        /// bytes under "Time" and the next 2520 under "Name", 7560 bytes in all, the same layout
        /// ReleaseBytes reads. An empty DoorATG returns an empty dictionary. A cell shorter than
        /// 7560 bytes throws IndexOutOfRangeException, and dtView must have at least one row.
        /// </summary>
        private static Dictionary<string, byte[]> DecreaseBytes(DataView dtView)
        {
            Dictionary<string, byte[]> dicValue = new Dictionary<string, byte[]>();
            if (dtView[0]["DoorATG"].ToString() == "")
                return dicValue;
            StringBuilder StrValue = new StringBuilder("");
            byte[] aa = null;
            if (dtView[0]["DoorATG"].ToString() == "" || dtView[0]["DoorATG"] != null)
            {
                aa = (Byte[])dtView[0]["DoorATG"];
            }
            else
            {
                aa = new byte[7560];
                for (int ij = 0; ij < aa.Length; ij++)
                {
                    aa[ij] = 0;
                }
            }

            // The bytes are copied into new arrays, so the returned arrays do not share storage
            // with the cell's array.
            byte[] Atg = new byte[5040];
            for (int i = 0; i < 5040; i++)
            {
                Atg[i] = aa[i];
            }
            dicValue.Add("Time", Atg);

            StringBuilder StrValue1 = new StringBuilder("");
            byte[] Atg1 = new byte[2520];
            for (int i = 0; i < 2520; i++)
            {
                Atg1[i] = aa[i + 5040];
            }
            dicValue.Add("Name", Atg1);
            return dicValue;
        }

        /// <summary>
        /// Decodes the 5040 + 2520 byte layout into text: the first 5040 bytes as 840 six-byte time
        /// records under "Time", and the rest as 120 names of 21 bytes under "Name". mm must hold
        /// at least 5040 bytes. Bytes after position 5040 are copied into a 2520-byte buffer, so an
        /// mm longer than 7560 throws, while a shorter one leaves the later names empty.
        /// </summary>
        private static Dictionary<string, string[]> ReleaseBytes(byte[] mm)
        {
            Dictionary<string, string[]> actionGroupInfo = new Dictionary<string, string[]>();
            StringBuilder StrValue = new StringBuilder("");
            byte[] kk = new byte[5040];
            string[] vv = new string[5040 / 6];
            for (int i = 0; i < 5040; i++)
            {
                kk[i] = mm[i];
            }
            byte[] convert = new byte[6];
            object resultcovert = null;
            int vvCount = 0;
            for (int index = 0; index < kk.Length; index++)
            {
                // Bytes are collected six at a time. When the sixth byte of a record arrives
                // (index % 6 == 5), the record is converted with Socket.BytesToStruct to a
                // TParklock and its fields are formatted as start-end-pattern text.
                convert[index % 6] = kk[index];
                if (index != 0 && index % 6 == 5)
                {
                    resultcovert = Socket.BytesToStruct(convert, typeof(Socket.TParklock));

                    int beginTime = ((Socket.TParklock)resultcovert).StartTime;
                    int endTime = ((Socket.TParklock)resultcovert).EndTime;
                    byte[] beginDate = ((Socket.TParklock)resultcovert).Remark;
                    // StartTime is byte-swapped through its 4-digit hex text and read as minutes
                    // past midnight: raw 0x1C02 becomes "1C02", then "021C", which is 540 minutes,
                    // written as 09:00.
                    string begscort = Convert.ToString(beginTime, 16).PadLeft(4, '0').ToUpper();
                    begscort = begscort.Substring(2) + begscort.Substring(0, 2);
                    beginTime = Convert.ToInt32(begscort, 16);

                    int beginhour = 0;
                    int beginminute = 0;
                    if (beginTime > 0)
                    {
                        beginhour = (beginTime / 60);
                        beginminute = beginTime % 60;
                    }
                    StrValue.Append(Convert.ToString(beginhour).PadLeft(2, '0') + ":" + Convert.ToString(beginminute).PadLeft(2, '0') + "-");

                    // EndTime goes through the same swap, so raw 0x3C05 gives 0x053C, which is
                    // 1340 minutes, written as 22:20.
                    string endsscort = Convert.ToString(endTime, 16).PadLeft(4, '0').ToUpper();
                    endsscort = endsscort.Substring(2) + endsscort.Substring(0, 2);
                    endTime = Convert.ToInt32(endsscort, 16);

                    int endhour = 0;
                    int endminute = 0;
                    if (endTime > 0)
                    {
                        endhour = (endTime / 60);
                        endminute = endTime % 60;
                    }
                    StrValue.Append(Convert.ToString(endhour).PadLeft(2, '0') + ":" + Convert.ToString(endminute).PadLeft(2, '0') + "-");

                    string tt = string.Empty;
                    // Each Remark byte is written in binary without leading zeros, the pieces are
                    // joined, and the whole is left-padded to 16 digits. Bytes 0x01 and 0x80 give
                    // "1" + "10000000", padded to "0000000110000000".
                    for (int i = 0; i < beginDate.Length; i++)
                    {
                        tt += Convert.ToString(int.Parse(beginDate[i].ToString()), 2);
                    }
                    StrValue.Append(tt.PadLeft(16, '0'));
                    // Each entry reads HH:mm-HH:mm- followed by the bit text, for example
                    // "09:00-22:20-0000000110000000".
                    vv[vvCount] = StrValue.ToString();
                    vvCount++;
                    StrValue = new StringBuilder("");

                }
            }
            actionGroupInfo.Add("Time", vv);

            StringBuilder StrValue1 = new StringBuilder("");
            string[] kk1 = new string[2520 / 21];
            byte[] aa = new byte[2520];
            for (int i = 0; i < mm.Length - 5040; i++)
            {
                aa[i] = mm[i + 5040];
            }

            byte[] convert1 = new byte[21];
            object resultcovert1 = null;
            int vvCount1 = 0;
            for (int index = 0; index < aa.Length; index++)
            {
                convert1[index % 21] = aa[index];
                if (index != 0 && index % 21 == 20)
                {
                    // Names skip the first byte of each 21-byte record and decode the remaining 20
                    // with Encoding.Default, the system ANSI code page on .NET Framework, then
                    // drop NUL characters.
                    resultcovert1 = Encoding.Default.GetString(convert1, 1, 20);
                    StrValue1.Append(resultcovert1.ToString().Replace("\0", ""));
                    kk1[vvCount1] = StrValue1.ToString();
                    vvCount1++;
                    StrValue1 = new StringBuilder("");
                }
            }

            actionGroupInfo.Add("Name", kk1);
            return actionGroupInfo;
        }
        /// <summary>
        /// Waits about milliSecond milliseconds by polling Environment.TickCount in a loop and
        /// calling Application.DoEvents on each pass, so the thread stays busy for the whole wait
        /// rather than sleeping. ChangeOneDotStatus calls it with 5000 after writing a door
        /// command.
        /// </summary>
        public void Delay(int milliSecond)
        {
            int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
                Application.DoEvents();
            }
        }
        #endregion
    }
}
