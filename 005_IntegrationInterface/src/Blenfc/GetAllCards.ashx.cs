/*
 * Answers an HTTP request for the active NFC cards registered to one device, as JSON text. The
 * Parameters JSON comes from the form field, or from the query string when the form field is
 * empty. Its ValidCode must equal a hash of DeviceSN, TimeStamp and BLENFC_KeyWord. A valid
 * request reads the tb_NFCRegister rows for that device with Status 1 and returns them as Detail.
 * Each reply adds a server TimeStamp and a ValidCode built from it and BLENFC_KeyWord2.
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

using MADTL;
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
    /// GetAllCards 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class GetAllCards : IHttpHandler
    {
        private static string OPName = "Administrator";

        /// <summary>
        /// DeviceSN：样机序列号
        //  TimeStamp：时间戳，格式 "yyyyMMddHHmmsss"
        //  ValidCode：SHA256（DeviceSN + TimeStamp + Keyword），Keyword 为双方商定
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            string HostIP = "";
            try
            {
                // The host address is only logged by this handler; if reading it throws, HostIP
                // stays empty.
                HostIP = context.Request.UserHostAddress;
            }
            catch
            {
                ErrorLog.Write("GetAllCards,HostIP,1：" + HostIP);
            }
            // This runs outside any try block, so a missing ConnectString setting throws out of
            // the handler rather than giving a JSON reply.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string sReturn = string.Empty;
            string msg1 = string.Empty;
            string msg2 = string.Empty;
            string TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmsss");
            // The reply's ValidCode depends only on the server timestamp and BLENFC_KeyWord2, not
            // on any request field.
            string ValidCode = StringUnit.CreateSha256(TimeStamp + BusinessConfigObject.BLENFC_KeyWord2);
            try
            {
                // This read only feeds the log; an absent Parameters value throws on ToString and
                // is just logged.
                ErrorLog.Write("GetAllCards,receive Paramters 1：" + context.Request["Parameters"].ToString());
            }
            catch (Exception ex)
            {
                ErrorLog.Write("GetAllCards,receive Paramters 2：" + ex.Message);
            }
            try
            {
                msg1 = HttpUtility.UrlDecode(HttpContext.Current.Request.Form["Parameters"].ToString());
                ErrorLog.Write("GetAllCards,receive Post 1：" + msg1);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("GetAllCards,receive Post 2：" + ex.Message);
            }
            try
            {
                msg2 = HttpUtility.UrlDecode(HttpContext.Current.Request.QueryString["Parameters"].ToString());
                ErrorLog.Write("GetAllCards,receive Query 1：" + msg2);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("GetAllCards,receive Query 2：" + ex.Message);
            }

            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

            try
            {
                // The form value is preferred; the query-string value is used only when the form
                // field was missing or empty.
                if (string.IsNullOrEmpty(msg1) && !string.IsNullOrEmpty(msg2))
                {
                    msg1 = msg2;
                }
                // Bad JSON, an empty body or a missing key throws here or below, and the catch
                // answers ErrCode -3.
                Dictionary<string, Object> first = (Dictionary<string, Object>)jsSerializer.DeserializeObject(msg1);
                string DeviceSN = (first["DeviceSN"].ToString()).Trim();
                string TimeStamp1 = (first["TimeStamp"].ToString()).Trim();
                string ValidCode1 = (first["ValidCode"].ToString()).Trim();

                ErrorLog.Write("GetAllCards,HostIP:" + HostIP + ",DeviceSN\":" + DeviceSN + ",TimeStamp\":" + TimeStamp1 + 
                    ",ValidCode\":" + ValidCode1);
                // No card number takes part in this hash. For example, DeviceSN A1 and TimeStamp
                // T1 hash the text A1T1 followed by the keyword; the comparison ignores letter
                // case.
                string temp11 = StringUnit.CreateSha256(DeviceSN + TimeStamp1 + BusinessConfigObject.BLENFC_KeyWord);
                if (ValidCode1.ToUpper() == temp11.ToUpper())
                {
                    MADTL.UI.QueryModel qm = new MADTL.UI.QueryModel("dbo.tb_NFCRegister", "CardNo", "CreateTime", OrderType.Desc);
                    qm.Add("DeviceSN", DeviceSN);
                    // Status is added as the integer 1 here, while the other handlers pass the
                    // string "1".
                    qm.Add("Status", 1);
                    DataTable DTargs = ServiceFactory.CommQueryBLL.GetData(qm);

                    // Any rows give ErrCode 0 with the rows serialized as Detail; a null or empty
                    // table gives ErrCode -1.
                    if (DTargs != null && DTargs.Rows.Count > 0)
                    {
                        sReturn = "{\"ErrCode\":\"0\",\"ErrMsg\":\"\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\",\"Detail\":" + JsonUtil.DataTabletoSelect(DTargs) + "}";
                    }
                    else
                    {
                        sReturn = "{\"ErrCode\":\"-1\",\"ErrMsg\":\"No data\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                    }
                }
                else
                {
                    // A hash mismatch answers -2 without touching the database.
                    sReturn = "{\"ErrCode\":\"-2\",\"ErrMsg\":\"The verification code is incorrect\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
                }
            }
            catch (Exception ex) //输出异常报错
            {
                ErrorLog.Write("GetAllCards,exception:" + ex.Message);
                sReturn = "{\"ErrCode\":\"-3\",\"ErrMsg\":\"Operate exception\",\"TimeStamp\":\"" + TimeStamp + "\",\"ValidCode\":\"" + ValidCode + "\"}";
            }
            ErrorLog.Write("GetAllCards,return：" + sReturn);
            context.Response.ContentType = "text/plain";
            context.Response.Write(sReturn);
        }

        /// <summary>
        /// False makes ASP.NET create a fresh handler for every request.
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
