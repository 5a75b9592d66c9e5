/*
 * Handles a card-swap request from an NFC device. It reads a JSON parameter string from the form
 * field "Parameters", or from the whole query string when that field is empty, and checks the
 * request's SHA-256 validation code. It then confirms the old card number is registered with
 * Status 1, draws a random unused new number and passes the swap to BLENFC_AlterCard. Every
 * outcome, including failures, ends at overTask, which logs the reply and writes it as plain-text
 * JSON. Each reply carries the server's timestamp and a code hashed from it, so the caller can
 * check the reply in turn.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using Integration.Interface.Business;
using Integration.Business.Business;
using Integration.Business;
using Integration.Business.Model;

using MADTL.ORM;
using MADTL.UI;

namespace Integration.Interface.Blenfc
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class AlterCard : IHttpHandler
    {
        private static string OPName = "Administrator";
        public void ProcessRequest(HttpContext context)
        {
            string hostIP = "";
            try
            {
                hostIP = context.Request.UserHostAddress;
            }
            catch
            {
                ErrorLog.Write("AlterCard,HostIP,1：" + hostIP);
            }
            // Sets the connection string used by every ServiceFactory query below. This runs
            // outside any try, so a missing ConnectString setting ends the request before a reply
            // is written.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string postDataStr = string.Empty;
            string queryString = string.Empty;
            string thisTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmsss");
            // Computed once, so every reply, success or error, carries the same code. It hashes
            // only the server timestamp and BLENFC_KeyWord2, never a request field.
            string thisValidCode = StringUnit.CreateSha256(thisTimeStamp + BusinessConfigObject.BLENFC_KeyWord2);
           
            try
            {
                
                ErrorLog.Write("AlterCard,receive Parameters 1：" + context.Request["Parameters"].ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AlterCard,receive Parameters参数2：" + ex.Message);
            }

            try
            {
                // If the field is missing, the throw is caught and postDataStr stays empty, which
                // lets the query-string fallback below take over.
                postDataStr = HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.Form["Parameters"].ToString());
                ErrorLog.Write("AlterCard,receive Post 1：" + postDataStr);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AlterCard,receive Post 2：" + ex.Message);
            }
            try
            {
                queryString = HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.QueryString.ToString());
                ErrorLog.Write("AlterCard,receive query 1：" + queryString);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AlterCard,receive query 2：" + ex.Message);
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            string responseString = "";
            
            try
            {
                // Form data wins; the decoded query string is used only when the form gave nothing
                // and the query string is non-empty.
                if (string.IsNullOrEmpty(postDataStr) && !string.IsNullOrEmpty(queryString))
                {
                    postDataStr = queryString;
                }
                
                
                // A payload that is not a JSON object, or one missing any of the five keys read
                // below, throws here and is answered by the catch with ErrCode -5.
                Dictionary<string, object> dicstr = (Dictionary<string, object>)js.DeserializeObject(postDataStr);
                string DeviceSN = dicstr["DeviceSN"].ToString().Trim();
                string TimeStamp = dicstr["TimeStamp"].ToString().Trim();
                string CardBytes = dicstr["CardBytes"].ToString().Trim();
                string OldCardNo = dicstr["CardNo"].ToString().Trim();
                string ValidCode = dicstr["ValidCode"].ToString().Trim();


                ErrorLog.Write("AlterCard,HostIP:" + hostIP + ",DeviceSN\":" + DeviceSN + ",TimeStamp\":" + TimeStamp + ",CardBytes\":" + CardBytes + ",OldCardNo\":" + OldCardNo + ",ValidCode\":" + ValidCode);

                // The expected code is SHA-256 over DeviceSN, TimeStamp, CardBytes and CardNo in
                // that order, then BLENFC_KeyWord. The comparison ignores case, and reordering the
                // fields would reject every device.
                string thisValidCode2 = StringUnit.CreateSha256(DeviceSN + TimeStamp + CardBytes + OldCardNo + BusinessConfigObject.BLENFC_KeyWord);

                if (ValidCode.ToUpper() != thisValidCode2.ToUpper())
                {
                    responseString = "{\"ErrCode\":\"-4\",\"ErrMsg\":\"The verification code is incorrect\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}";
                    goto overTask;
                }



                #region 检查卡片状态

                // The old card needs a row in dbo.tb_NFCRegister with Status 1; no rows, or a null
                // table, gives ErrCode -5.
                QueryModel registerModel = new QueryModel("dbo.tb_NFCRegister");
                registerModel.Add("CardNo", OldCardNo);
                registerModel.Add("Status", 1);
                System.Data.DataTable registerDt = ServiceFactory.CommQueryBLL.GetData(registerModel);
                if (registerDt == null || registerDt.Rows.Count<=0 )
                {
                    responseString = "{\"ErrCode\":\"-5\",\"ErrMsg\":\"The old card no is not exists\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}";
                    goto overTask;
                }

                #endregion

                //生成新卡
                string newCardNo = string.Empty;
                // Tries up to 100 random numbers and stops at the first one with no active row. If
                // all are taken, the last candidate still goes to BLENFC_AlterCard, and its result
                // decides the reply.
                for (int i = 0; i < 100; i++)
                {
                    string RandomString = "";
                    if (CardBytes == "1")
                    {
                        // 32 bits give at most 4294967295, ten digits, which matches the ten-digit
                        // padding below.
                        RandomString = StringUnit.GetRandomBinaryNum(32);
                    }
                    else if (CardBytes == "2")
                    {
                        RandomString = StringUnit.GetRandomBinaryNum(64);
                        // Forcing the first of 64 bits to 0 keeps the value below 2^63, at most
                        // 9223372036854775807 (19 digits), before the cast and the 20-digit
                        // padding.
                        RandomString = "0" + RandomString.Substring(1);
                    }
                    else {
                        RandomString = StringUnit.GetRandomBinaryNum(32);
                    }
                   
                    ulong u_int64 = (ulong)StringUnit.BinaryToDecimal(RandomString);
                    switch (CardBytes)
                    {
                        case "1":
                            // Example: 12345 becomes 0000012345, so numbers of one size always
                            // have the same length.
                            newCardNo = u_int64.ToString().PadLeft(10, '0');
                            break;
                        case "2":
                            newCardNo = u_int64.ToString().PadLeft(20, '0');
                            break;
                    }
                    QueryModel registerModel2 = new QueryModel("dbo.tb_NFCRegister");
                    registerModel2.Add("CardNo", newCardNo);
                    registerModel2.Add("Status", "1");
                    DataTable registerDt2 = ServiceFactory.CommQueryBLL.GetData(registerModel2);
                    // A null result does not count as free, so the loop keeps trying.
                    if (registerDt2 != null && registerDt2.Rows.Count == 0)
                    {
                        break;
                    }
                }

                string returnCode = "";
               

                // The result tables are read by position: table 0 holds the status row, table 1
                // the detail rows.
                TabList list = ServiceFactory.CommQueryBLL.BLENFC_AlterCard(hostIP,DeviceSN, OldCardNo, newCardNo);
                if (list == null || list.TableArray.Length == 0)
                {
                    responseString = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}";
                    goto overTask;
                }
                DataTable logTa = list.TableArray[0];
                if (logTa == null || logTa.Rows.Count <= 0)
                {
                    responseString = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate failure\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}";
                    goto overTask;
                }
                // The error column of table 0's first row picks the reply; 0, -1, -2 and -3 get
                // their own messages and any other value becomes ErrCode -3.
                returnCode = logTa.Rows[0]["error"].ToString();
                switch (returnCode)
                {
                    case "0":
                        DataTable Ta = list.TableArray[1];
                        if (Ta != null && Ta.Rows.Count > 0)
                        {
                            // Success serializes table 1 as the Detail field; an empty table still
                            // answers ErrCode 0, but with ErrMsg "No data".
                            responseString = ("{\"ErrCode\":\"0\",\"ErrMsg\":\"\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\",\"Detail\":" + JsonUtil.DataTabletoSelect(list.TableArray[1]) + "}");
                        }
                        else
                        {
                            responseString = ("{\"ErrCode\":\"0\",\"ErrMsg\":\"No data\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
                        }
                        break;
                    case "-1":
                        responseString = ("{\"ErrCode\":\"-1\",\"ErrMsg\":\"This device already have 4 cards.\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
                        break;
                    case "-2":
                        responseString = ("{\"ErrCode\":\"-2\",\"ErrMsg\":\"The new cardno already exist.\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
                        break;
                    case "-3":
                        responseString = ("{\"ErrCode\":\"-2\",\"ErrMsg\":\"The old cardno not exist.\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
                        break;
                    default:
                        responseString = ("{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate failure.\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
                        break;
                }

               
              

            }
            catch (Exception ex)
            {
                // Any throw from parsing, querying or building the reply lands here with ErrCode
                // -5, the same code sent for an unknown old card.
                ErrorLog.Write("AlterCard,exception:" + ex.Message);
                responseString = ("{\"ErrCode\":\"-5\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + thisTimeStamp + "\",\"ValidCode\":\"" + thisValidCode + "\"}");
            }
        // Shared exit: every goto and the normal path log and write the reply here.
        overTask:
            ErrorLog.Write("AlterCard,return：" + responseString);
            context.Response.ContentType = "text/plain";
            context.Response.Write(responseString);
        }

        /// <summary>
        /// False, so ASP.NET does not reuse one instance across requests.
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
