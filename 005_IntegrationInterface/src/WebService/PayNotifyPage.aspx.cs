/*
 * Handles Alipay asynchronous payment notifications. Page_Load logs the decoded form and query
 * text, merges both into a dictionary through getRequstParam, reads the trade fields and answers
 * success at once if the order is already recorded as paid. Otherwise it checks the RSA2
 * signature, stores the notification through CreateOrder with status 1 when verified or 2 when
 * not, and writes success or failure to the response. The other public helpers build dictionaries,
 * URL strings and a V2 signature check that Page_Load does not call.
 */
namespace Integration.Interface.WebService
{
    using Aop.Api.Domain;
    using Aop.Api.Request;
    using Aop.Api;
    using Aop.Api.Util;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Xml.XPath;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Integration.Business.DataAccess.Comm;
    using System.Transactions;
    using Integration.Business;
    using Integration.Business.Facade;

    public class PayNotifyPage : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // These decoded strings are only logged and stored; the signature is checked against
            // the dictionary from getRequstParam.
            string strPostString = System.Web.HttpUtility.UrlDecode(Request.Form.ToString(), Encoding.UTF8);
            string strQueryString = System.Web.HttpUtility.UrlDecode(Request.QueryString.ToString(), Encoding.UTF8);
            ErrorLog.Write("Alipay,AlipayNotifyPage QueryString:" + strQueryString);
            ErrorLog.Write("Alipay,AlipayNotifyPage PostString:" + strPostString);

            if (string.IsNullOrEmpty(strPostString) &&string.IsNullOrEmpty(strQueryString))
            {                
                ErrorLog.Write("Alipay,AlipayNotifyPage,接收到空参数。");
            }
            else
            {
                string out_trade_no = ""; //订单号
                string body = "";//订单描述
                string str_buyerid = "";
                string totalAmt = "0";//订单
                string trade_status = "";
                DateTime gmt_payment = new DateTime();
                string subject = "";
                try
                {
                    // Each indexer below throws when its key is missing, and the catch then
                    // answers failure.
                    Dictionary<string, string> dir = getRequstParam();
                    body = dir["body"].ToString();
                    totalAmt = dir["total_amount"].ToString();
                    str_buyerid = dir["buyer_id"].ToString();
                    out_trade_no = dir["out_trade_no"].ToString();

                    trade_status = dir["trade_status"].ToString();
                    DateTime.TryParse(dir["gmt_payment"].ToString(), out gmt_payment);
                    subject = dir["subject"].ToString();

                    string v_pay_type = "Alipay_APP";
                    DataTable lqrOrder = order.qryOrder(out_trade_no);
                    // An order already marked paid (payresult containing SUCCESS and ispay 1) is
                    // acknowledged with success without verifying or writing again, so a repeated
                    // notification adds no second record.
                    if (lqrOrder != null && lqrOrder.Rows.Count > 0 && lqrOrder.Rows[0]["payresult"].ToString().Contains("SUCCESS") && lqrOrder.Rows[0]["ispay"].ToString() == "1")
                    {
                        ErrorLog.Write(out_trade_no + "支付通知重复");

                        Response.Write("success");
                    }
                    else
                    {
                        // The whole parameter dictionary, sign included, goes to RSACheckV1 with
                        // sign type RSA2.
                        bool signVerified = AlipaySignature.RSACheckV1(dir, AlipayConfig.alipay_public_key, AlipayConfig.charset, "RSA2", true);

                        if (signVerified)
                        {
                            ErrorLog.Write("signVerified 成功:" + signVerified.ToString());

                         // Verified notifications are stored with status 1, and the reply is
                         // success even when the returned error column is not 0.
                         DataTable dt= ServiceFactory.CommQueryBLL.CreateOrder(2, out_trade_no, "", str_buyerid, DateTime.Now, gmt_payment, float.Parse(totalAmt), 1, trade_status, v_pay_type, subject, strPostString);
                         if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["error"].ToString()=="0")
                         {
                             ErrorLog.Write(this.GetType().ToString() + "写入支付宝支付回复成功。");
                         }
                         else
                         {
                             ErrorLog.Write(this.GetType().ToString() + "写入支付宝支付回复失败，error:"+ dt.Rows[0]["error"].ToString());
                         }
                            Response.Write("success");
                        }
                        else
                        {
                            // Unverified notifications are still stored, with status 2 and the
                            // body text, before failure is returned.
                            ServiceFactory.CommQueryBLL.CreateOrder(2, out_trade_no, body, str_buyerid, DateTime.Now, gmt_payment, float.Parse(totalAmt), 2, trade_status, v_pay_type, "", strPostString);
                            ErrorLog.Write("signVerified 失败:" + signVerified.ToString());
                            Response.Write("failure");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("AlipayNotifyPage,Page_Load ex:" + ex.Message);
                    Response.Write("failure");
                }
            }

        }

        /// <summary>
        /// 获取Request.Post参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetRequestPost()
        {
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();
            NameValueCollection coll;
            //Load Form variables into NameValueCollection variable.
            coll = Request.Form;

            // Get names of all forms into a string array.
            String[] requestItem = coll.AllKeys;

            // Copies every form field; unlike getRequstParam it leaves sign unchanged and ignores
            // the query string.
            for (i = 0; i < requestItem.Length; i++)
            {
                sArray.Add(requestItem[i], Request.Form[requestItem[i]]);
            }

            return sArray;
        }

        /// <summary>
        /// 把请求参数转换为URl格式
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>URL</returns>
        public string GetUrlParam(Dictionary<string, string> param)
        {
            string strURL = "";
            if (param != null)
            {
                // Values are joined unencoded as key=value& in dictionary order and the last & is
                // cut; an empty dictionary has no &, so LastIndexOf gives -1 and Substring throws.
                foreach (string key in param.Keys)
                {
                    strURL = strURL + key + "=" + param[key] + "&";
                }

                strURL = strURL.Substring(0, strURL.LastIndexOf('&'));
            }

            return strURL;
        }

        /// <summary>
        /// 获取请求参数，包含QueryString和Post
        /// </summary>
        /// <returns>Dictionary</returns>
        public Dictionary<string, string> getRequstParam()
        {
            Dictionary<string, string> myparam = new Dictionary<string, string>();
            if (Request.QueryString != null)
            {
                foreach (string key in Request.QueryString.AllKeys)
                {
                    // Spaces in sign are turned back into '+', since a Base64 signature can
                    // contain '+' characters that URL decoding turns into spaces.
                    if (key.ToLower() == "sign")
                    {
                        myparam.Add(key, Request.QueryString[key].Replace(" ", "+"));
                    }
                    else
                    {
                        myparam.Add(key, Request.QueryString[key]);
                    }
                }
            }
            if (Request.Form != null)
            {
                // A key present in both the query string and the form makes Add throw, which
                // Page_Load catches and answers failure.
                foreach (string key in Request.Form.AllKeys)
                {
                    if (key.ToLower() == "sign")
                    {
                        myparam.Add(key, Request.Form[key].Replace(" ", "+"));
                    }
                    else
                    {
                        myparam.Add(key, Request.Form[key]);
                    }
                }
            }

            return myparam;
        }

        /// <summary>
        /// 验证Post或者QueryString请求的签名
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool verifySignAlipayRequest(Dictionary<string, string> param)
        {
            // Uses the SDK's V2 check with the configured key and charset, while Page_Load calls
            // RSACheckV1 directly.
            bool ret = AlipaySignature.RSACheckV2(param, AlipayConfig.alipay_public_key, AlipayConfig.charset);
            return ret;
        }
    }
}
