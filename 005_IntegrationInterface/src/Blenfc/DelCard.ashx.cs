/*
 * Handles an HTTP request that removes an NFC card registration from a device and answers with
 * JSON text. It takes a JSON object from the Parameters form field, or from the query string when
 * the form field is empty. It checks the object's ValidCode against a hash of DeviceSN, TimeStamp,
 * CardNo and BLENFC_KeyWord. It then confirms an active row exists in tb_NFCRegister before
 * calling BLENFC_DelCard. The error column of the first result table is mapped to the reply's
 * ErrCode, and on success the second table becomes the Detail value.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using System.Data;


using System.Drawing;

using Integration.Business.Facade;
using MADTL.BusinessFacadeInterface;
using Integration.Business;
using System.Windows.Forms;


using System.Configuration;

using MADTL.UI;
using MADTL.Utility;
using MADTL.BusinessEngineModel;
using MADTL.Framework.Model;
using MADTL.ORM;
using System.Web.Script.Serialization;
using LitJson;



using System.Collections.Generic;

using MADTL.SOA;
using MADTL.SOA.SAP;
using MADTL.SOA.SAP.RFC;
using MADTL.SOA.SAP.IDOC;

namespace Integration.Interface.Blenfc
{
    /// <summary>
    /// DelCard 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DelCard : IHttpHandler
    {
        private static string OPName = "Administrator";

        /// <summary>
        /// DeviceSN：string 样机序列号
        //  TimeStamp：string 时间戳，格式 "yyyyMMddHHmmsss"
        //  CardNo：字符串，除去头有效位，每四位为一组 16 进制来表示。	 比如：0170090784669458
        //  ValidCode： SHA256（DeviceSN + TimeStamp + CardNo + Keyword），Keyword 为双方商定
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            string HostIP = "";
            try
            {
                // UserHostAddress is passed to BLENFC_DelCard and written to the log; if reading
                // it throws, HostIP stays empty and the request still goes on.
                HostIP = context.Request.UserHostAddress;
            }
            catch
            {
                ErrorLog.Write("DelCard,HostIP,1：" + HostIP);
            }
            // The connection string is set on every request, and this happens before any try
            // block, so a missing ConnectString setting makes Trim throw out of the handler
            // instead of producing a JSON reply.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string sReturn = string.Empty;
            string msg1 = string.Empty;
            string msg2 = string.Empty;
            // Every reply, whatever its outcome, carries this server-side timestamp and a
            // ValidCode hashed from it plus BLENFC_KeyWord2, a different key from the one that
            // checks the request.
            string TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmsss");
            string ValidCode = StringUnit.CreateSha256(TimeStamp + BusinessConfigObject.BLENFC_KeyWord2);
            try
            {
                // This read only feeds the log; when Parameters is absent, ToString on null throws
                // and the catch just logs the message.
                ErrorLog.Write("DelCard,receive Parameters1：" + context.Request["Parameters"].ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.Write("DelCard,receive Parameters 2：" + ex.Message);
            }
            try
            {
                // The form value is URL-decoded; a missing field throws, is logged, and leaves
                // msg1 empty.
                msg1 = HttpUtility.UrlDecode(HttpContext.Current.Request.Form["Parameters"].ToString());
                ErrorLog.Write("DelCard,receive Post 1：" + msg1);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("DelCard,receive Post 2：" + ex.Message);
            }
            try
            {
                msg2 = HttpUtility.UrlDecode(HttpContext.Current.Request.QueryString["Parameters"].ToString());
                ErrorLog.Write("DelCard,receive query 1：" + msg2);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("DelCard,receive query 2：" + ex.Message);
            }

            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            try
            {
                // The form value wins: the query-string copy is used only when the form gave
                // nothing, so a request sending both uses the form value.
                if (string.IsNullOrEmpty(msg1) && !string.IsNullOrEmpty(msg2))
                {
                    msg1 = msg2;
                }
                // Empty input, JSON that is not an object, or a missing key throws here or in the
                // lookups below, and the outer catch answers ErrCode -5.
                Dictionary<string, Object> first = (Dictionary<string, Object>)jsSerializer.DeserializeObject(msg1);
                string DeviceSN = (first["DeviceSN"].ToString()).Trim();
                string TimeStamp1 = (first["TimeStamp"].ToString()).Trim();
                string CardNo = (first["CardNo"].ToString()).Trim();

                string ValidCode1 = (first["ValidCode"].ToString()).Trim();

                ErrorLog.Write("DelCard,HostIP:" + HostIP + ",DeviceSN\":" + DeviceSN + ",TimeStamp\":" + TimeStamp1 + ",CardNo\":" + CardNo +
                           ",ValidCode\":" + ValidCode1);
                // The expected code hashes the trimmed DeviceSN, TimeStamp1 and CardNo, then
                // BLENFC_KeyWord, joined without separators. For example, fields A1, T1 and C1
                // hash the text A1T1C1 followed by the keyword. Both sides are upper-cased before
                // comparing, so hex letter case does not matter.
                string temp11 = StringUnit.CreateSha256(DeviceSN + TimeStamp1 + CardNo + BusinessConfigObject.BLENFC_KeyWord);
                if (ValidCode1.ToUpper() != temp11.ToUpper())
                {
                    sReturn = "{\"ErrCode\":\"-4\",\"ErrMsg\":\"The verification code is incorrect\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                }
                else
                {
                    //先检查DeviceSN与CardNO是否存在
                    MADTL.UI.QueryModel qm3 = new MADTL.UI.QueryModel("dbo.tb_NFCRegister");
                    // Only a row that matches both CardNo and DeviceSN and has Status "1" lets the
                    // delete go ahead; a null or empty result answers ErrCode -5.
                    qm3.Add("CardNo", CardNo);
                    qm3.Add("DeviceSN", DeviceSN);
                    qm3.Add("Status", "" + 1);
                    DataTable DTargs3 = ServiceFactory.CommQueryBLL.GetData(qm3);
                    if (!(DTargs3 != null && DTargs3.Rows.Count > 0))
                    {
                        sReturn = "{\"ErrCode\":\"-5\",\"ErrMsg\":\"The DeviceSN and card is not exists\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                    }
                    else
                    {
                        //检查通过再执行后续步骤
                        TabList ObjTabList = ServiceFactory.CommQueryBLL.BLENFC_DelCard(HostIP, DeviceSN, CardNo);
                        // The TabList is read as a status table first and a detail table second; a
                        // null list or a list with no tables answers -3.
                        if (ObjTabList == null || ObjTabList.TableArray.Length == 0)
                        {
                            sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                        }
                        else
                        {
                            DataTable DTargs = ObjTabList.TableArray[0];
                            if (DTargs == null || DTargs.Rows.Count == 0)
                            {
                                sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate failure\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                            }
                            else
                            {
                                // The error column of the first row decides the outcome. "0" is
                                // success, "-2" becomes ErrCode -1, and any other value becomes
                                // ErrCode -2; for example, an error of "5" answers -2.
                                string Realsts = DTargs.Rows[0]["error"].ToString();
                                if (Realsts != "0")
                                {
                                    if (Realsts == "-2")
                                    {
                                        sReturn = "{\"ErrCode\":\"-1\",\"ErrMsg\":\"The DeviceSN and cardno not exist.\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    }
                                    else
                                    {
                                        sReturn = "{\"ErrCode\":\"-2\",\"ErrMsg\":\"Operate failure.\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    }
                                }
                                else
                                {
                                    DataTable DTargs2 = ObjTabList.TableArray[1];
                                    // The second table is serialized by JsonUtil.DataTabletoSelect
                                    // and inserted unquoted as Detail. An empty second table still
                                    // reports ErrCode 0, with ErrMsg No data and no Detail.
                                    if (DTargs2 != null && DTargs2.Rows.Count > 0)
                                    {
                                        sReturn = "{\"ErrCode\":\"0\",\"ErrMsg\":\"\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\",\"Detail\":" + JsonUtil.DataTabletoSelect(ObjTabList.TableArray[1]) + "}";
                                    }
                                    else
                                    {
                                        sReturn = "{\"ErrCode\":\"0\",\"ErrMsg\":\"No data\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex) //输出异常报错
            {
                ErrorLog.Write("DelCard,exception:" + ex.Message);
                // The exception reply uses the same code -5 as a missing registration, so only the
                // log tells the two apart.
                sReturn = "{\"ErrCode\":\"-5\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
            }
            ErrorLog.Write("DelCard,return：" + sReturn);
            context.Response.ContentType = "text/plain";
            context.Response.Write(sReturn);
        }

        /// <summary>
        /// Returning false means ASP.NET does not reuse this instance, so each request gets a new
        /// handler object.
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
