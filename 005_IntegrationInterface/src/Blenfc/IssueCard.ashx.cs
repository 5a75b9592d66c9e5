/*
 * Issues a new NFC card number for a device and answers with JSON text. After logging the raw form
 * and query string, it reads the Parameters JSON, taking the form first and the query string as
 * fallback. It checks ValidCode against a hash of DeviceSN, TimeStamp, CardBytes and
 * BLENFC_KeyWord. It then draws random card numbers sized by CardBytes until one has no active row
 * in tb_NFCRegister, and passes it with the host address to BLENFC_IssueCard. The error column of
 * the first result table is mapped to ErrCode, and each reply carries a server TimeStamp and a
 * ValidCode from BLENFC_KeyWord2.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;


using Integration.Business.Facade;
using Integration.Business;


using System.Configuration;

using MADTL.UI;
using MADTL.Utility;

using MADTL.ORM;
using System.Web.Script.Serialization;
using LitJson;
using System.Collections.Generic;

namespace Integration.Interface.Blenfc
{
    /// <summary>
    /// IssueCard 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class IssueCard : IHttpHandler
    {
        private static string OPName = "Administrator";
        /// <summary>
        /// DeviceSN：string 样机序列号
        //  TimeStamp：string 时间戳，格式 "yyyyMMddHHmmsss"
        //  CardBytes：string 卡用多少个字段存储卡号。1：32 字段 卡号 10 位；2：64 字段 卡号 20 位 。
        //  ValidCode： SHA256（DeviceSN + TimeStamp + CardBytes + Keyword），Keyword 为双方商定
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {            
            try
            {
                // The whole form and query string are logged before any parsing, so the log keeps
                // the raw request even when later steps fail.
                ErrorLog.Write("IssueCard,receive msg1：" + context.Request.Form.ToString());
            }
            catch(Exception ex)
            {
                ErrorLog.Write("IssueCard,receive msg1：" + ex.Message);
            }
            try
            {
                ErrorLog.Write("IssueCard,receive msg2：" + context.Request.QueryString.ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.Write("IssueCard,receive msg2：" + ex.Message);
            }           
            
            // The connection string is set outside any try block, so a missing ConnectString
            // setting throws out of the handler instead of giving a JSON reply.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string sReturn = string.Empty;
            string msg1 = string.Empty;
            string msg2 = string.Empty;
            string HostIP = "";
            string TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmsss");
            // The reply's ValidCode is hashed from the server timestamp and BLENFC_KeyWord2 only.
            string ValidCode = StringUnit.CreateSha256(TimeStamp + BusinessConfigObject.BLENFC_KeyWord2);
            try
            {
                // HostIP is both logged and passed to BLENFC_IssueCard; if reading it throws, it
                // stays empty.
                HostIP = context.Request.UserHostAddress;
            }
            catch
            {
                ErrorLog.Write("IssueCard,HostIP,1：" + HostIP);
            }

            try
            {
                // These catches are empty, so a missing Parameters field leaves no trace beyond
                // the raw dumps above; msg1 or msg2 simply stay empty.
                ErrorLog.Write("IssueCard,Parameters 1：" + context.Request["Parameters"].ToString());
            }
            catch (Exception)
            {
            }
            try
            {
                msg1 = HttpUtility.UrlDecode(HttpContext.Current.Request.Form["Parameters"].ToString());
                ErrorLog.Write("IssueCard,Post 1：" + msg1);
            }
            catch (Exception)
            {
            }
            try
            {
                msg2 = HttpUtility.UrlDecode(HttpContext.Current.Request.QueryString["Parameters"].ToString());
                ErrorLog.Write("IssueCard,Query 1：" + msg2);
            }
            catch (Exception)
            {
            }
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            try
            {
                // The form value wins; the query-string value is used only when the form gave
                // nothing.
                if (string.IsNullOrEmpty(msg1) && !string.IsNullOrEmpty(msg2))
                {
                    msg1 = msg2;
                }                           

                // Empty input, JSON that is not an object, or a missing key throws here or below,
                // and the outer catch answers ErrCode -6.
                Dictionary<string, Object> first = (Dictionary<string, Object>)jsSerializer.DeserializeObject(msg1);
                string DeviceSN = (first["DeviceSN"].ToString()).Trim();
                string TimeStamp1 = (first["TimeStamp"].ToString()).Trim();
                // CardBytes selects the card number width ("1" or "2"), and the same trimmed text
                // goes into the hash below, so the client must hash exactly what it sent.
                string CardBytes = "" + ((first["CardBytes"].ToString()).Trim());
                string ValidCode1 = (first["ValidCode"].ToString()).Trim();

                ErrorLog.Write("IssueCard,HostIP:" + HostIP + ",DeviceSN:" + DeviceSN + ",TimeStamp:" + TimeStamp1 + ",CardBytes:" + CardBytes +
                           ",ValidCode:" + ValidCode1);
                // The hash input is DeviceSN, TimeStamp1, CardBytes and then BLENFC_KeyWord,
                // joined without separators. For example, A1, T1 and 2 hash the text A1T12
                // followed by the keyword, compared without regard to letter case.
                string temp11 = StringUnit.CreateSha256(DeviceSN + TimeStamp1 + CardBytes + BusinessConfigObject.BLENFC_KeyWord);
                if (ValidCode1.ToUpper() != temp11.ToUpper())
                {
                    sReturn = "{\"ErrCode\":\"-4\",\"ErrMsg\":\"The verification code is incorrect\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                }
                else
                {
                    string CardNo = string.Empty;                 
                    // The loop makes up to 100 attempts and stops at the first candidate with no
                    // active row. If every attempt collides, CardNo holds the last candidate and
                    // goes on to BLENFC_IssueCard unchanged.
                    for (int i = 0; i < 100; i++)
                    {
                        string str = "";
                        if (CardBytes == "1")
                        {
                            ErrorLog.Write("IssueCard,CardBytes:" + CardBytes);
                            // A 32-digit binary value is at most 4294967295, which has 10 decimal
                            // digits, so padding to 10 gives a fixed width; for example, 12345
                            // becomes 0000012345.
                            str = StringUnit.GetRandomBinaryNum(32);
                        }
                        else if (CardBytes == "2")
                        {
                            ErrorLog.Write("IssueCard,CardBytes:" + CardBytes);
                            str = StringUnit.GetRandomBinaryNum(64);
                            // Forcing the first binary digit to 0 keeps the value below 2^63, at
                            // most 9223372036854775807 (19 digits). The padding below widens it to
                            // 20 digits, so 42 becomes eighteen zeros followed by 42.
                            str = "0" + str.Substring(1);
                        } else
                        {
                            str = StringUnit.GetRandomBinaryNum(32);
                        }
                        ulong result = (ulong)StringUnit.BinaryToDecimal(str);
                        switch (CardBytes)
                        {
                            case "1":
                                CardNo = result.ToString().PadLeft(10, '0');
                                break;
                            case "2":
                                CardNo = result.ToString().PadLeft(20, '0');
                                break;
                        }

                        // Uniqueness is checked across all devices, because only CardNo and Status
                        // "1" are filtered; rows with another Status do not block a number.
                        MADTL.UI.QueryModel DistinctCardNo = new MADTL.UI.QueryModel("dbo.tb_NFCRegister");
                        DistinctCardNo.Add("CardNo", CardNo);
                        DistinctCardNo.Add("Status", "" + 1);
                        DataTable isDistinctCardNo = ServiceFactory.CommQueryBLL.GetData(DistinctCardNo);
                        // A null result does not count as free, so the loop keeps drawing new
                        // candidates.
                        if (isDistinctCardNo != null && isDistinctCardNo.Rows.Count == 0)
                            break;
                    }
                    ErrorLog.Write("IssueCard,BLENFC_IssueCard,HostIP：" + HostIP + ",DeviceSN:" + DeviceSN + ",CardNo:" + CardNo);

                    // The TabList is read as a status table first and a detail table second; a
                    // null list or a list with no tables answers -3.
                    TabList ObjTabList = ServiceFactory.CommQueryBLL.BLENFC_IssueCard(HostIP, DeviceSN, CardNo);
                    if (ObjTabList == null || ObjTabList.TableArray.Length == 0)
                    {
                        sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                    }
                    else
                    {
                        DataTable DTargs = ObjTabList.TableArray[0];
                        if (DTargs != null && DTargs.Rows.Count > 0)
                        {
                            // The error column maps as follows: "0" is success, "1" becomes
                            // ErrCode 1 with the second table as Detail, "-2" becomes ErrCode -2,
                            // and anything else becomes -3. For example, an error of "7" answers
                            // Operate failure.
                            switch (DTargs.Rows[0]["error"].ToString())
                            {
                                case "0":
                                    // On success, the second table is serialized by
                                    // JsonUtil.DataTabletoSelect and inserted unquoted as Detail;
                                    // an empty second table still gives ErrCode 0, with ErrMsg No
                                    // data.
                                    if (ObjTabList.TableArray[1] != null && ObjTabList.TableArray[1].Rows.Count > 0)
                                    {
                                        sReturn = "{\"ErrCode\":\"0\",\"ErrMsg\":\"\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\",\"Detail\":" + JsonUtil.DataTabletoSelect(ObjTabList.TableArray[1]) + "}";
                                    }
                                    else
                                    {
                                        sReturn = "{\"ErrCode\":\"0\",\"ErrMsg\":\"No data\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    }
                                    break;
                                case "1":
                                    sReturn = "{\"ErrCode\":\"1\",\"ErrMsg\":\"This device already have 4 cards.\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\",\"Detail\":" + JsonUtil.DataTabletoSelect(ObjTabList.TableArray[1]) + "}";
                                    break;
                                case "-2":
                                    sReturn = "{\"ErrCode\":\"-2\",\"ErrMsg\":\"The cardno already exist.\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    break;
                                default:
                                    sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate failure.\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    break;
                            }
                        }
                        else
                        {
                            sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate failure\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                        }
                    }
                }
            }            
            catch (Exception ex) //输出异常报错
            {
                ErrorLog.Write("IssueCard,exception:" + ex.Message);
                // Any exception in parsing, the number draw or the database calls answers -6, a
                // code no other branch here uses.
                sReturn = "{\"ErrCode\":\"-6\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
            }
            ErrorLog.Write("IssueCard,return：" + sReturn);
            context.Response.ContentType = "text/plain";
            context.Response.Write(sReturn);
        }
        /// <summary>
        /// Returning false means ASP.NET never reuses this instance; each request gets its own
        /// handler.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
