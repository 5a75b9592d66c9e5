/*
 * Handles a page request from WeChat. It logs the decoded query and form, answers the server's URL
 * check by echoing echoStr when the signature matches, and otherwise posts a fixed menu JSON to
 * the menu-create endpoint. The access token is fetched from the token endpoint and cached in
 * Session["Access_Token"], where it is reused until the session ends. Exceptions inside the try
 * are only logged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Web.SessionState;
using System.Data;
using LitJson;
using Integration.Business.Facade;

namespace Integration.Interface.WebService
{
    public class CheckSigniture : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Token is one of the three strings hashed by CheckSignature, so it must equal the token
        /// the sender hashes with.
        /// </summary>
        private static readonly string Token = "YOUR_WECHAT_TOKEN";
        private static readonly string sEncodingAESKey = "YOUR_ENCODING_AES_KEY";


        protected void Page_Load(object sender, EventArgs e)
        {
            ErrorLog.Write("Integration.Interface.WebService,CheckSigniture,进入");
            string postString = HttpUtility.UrlDecode(Request.Form.ToString(), Encoding.UTF8);
            string querystring = HttpUtility.UrlDecode(Request.QueryString.ToString(), Encoding.UTF8);
            ErrorLog.Write("微信小程序CheckSignature QueryString:" + querystring);
            ErrorLog.Write("微信小程序CheckSignature PostString:" + postString);

            try {

                // When the signature matches and echoStr is present, CheckWeChat ends the
                // response, so the menu steps below do not run for that request.
                CheckWeChat();
                if(Session["Access_Token"]==null)
                    GetAccessToken();
                string object_info = "{\"button\":[{\"type\":\"click\",\"name\":\"缴费离场2\",\"key\":\"http://pay.example/Default.aspx\"},{\"type\":\"click\",\"name\":\"缴费记录\",\"key\":\"\"},{\"type\":\"click\",\"name\":\"更多\",\"key\":\"\"},]}";
                // Session["Access_Token"] is read here without a null check, so a failed token
                // fetch surfaces as an exception caught below.
                string url = string.Format("https://api.weixin.qq.com/cgi-bin/menu/create?access_token={0}", Session["Access_Token"].ToString());
                ErrorLog.Write("Integration.Interface.WebService,CheckSigniture,request : " + object_info);
                string response = HttpService.Post(object_info, url, false, 200);
                ErrorLog.Write("Integration.Interface.WebService,Reverse response : " + response);
            }
            catch (Exception exp) {
                ErrorLog.Write("Integration.Interface.WebService,ex:" + exp.Message);
            }
        }

        private void CheckWeChat()
        {
            string echoStr = Request.QueryString["echoStr"];
            if (CheckSignature())
            {
                if (!string.IsNullOrEmpty(echoStr))
                {
                    Response.Write(echoStr);
                    Response.End();
                }
            }
        }



        private void GetAccessToken()
        {
            WxPayData data = new WxPayData();
            data.SetValue("grant_type", "client_credential");
            data.SetValue("appid", WxPayConfig.WXMini_APPID);
            data.SetValue("secret", WxPayConfig.WXMini_APPSECRET);

            string url = "https://api.weixin.qq.com/cgi-bin/token?" + data.ToUrl();
            string response = HttpService.Get(url);
            ErrorLog.Write(this.GetType().ToString() + ",GetAccessToken: response length " + (response == null ? 0 : response.Length).ToString());
            JsonData jd = JsonMapper.ToObject(response);
            Session["Access_Token"] = (string)jd["access_token"];

            // Session.Timeout is in minutes. The session, and the cached token with it, lasts
            // until 115 minutes pass without a request.
            Session.Timeout = 115;
        }

        //校验签名 signature
        private bool CheckSignature()
        {
            // The token, timestamp and nonce are sorted with Array.Sort's default string ordering,
            // joined without separators, hashed with SHA-1, and compared with the signature
            // parameter as lowercase hex. A missing signature never matches.
            string signature = Request.QueryString["signature"];
            string timestamp = Request.QueryString["timestamp"];
            string nonce = Request.QueryString["nonce"];
            string[] ArrTmp = { Token, timestamp, nonce };
            Array.Sort(ArrTmp);     //字典排序
            string tmpStr = string.Join("", ArrTmp);
            tmpStr = SHA1Hash(tmpStr);
            tmpStr = tmpStr.ToLower();
            if (tmpStr == signature)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        private string SHA1Hash(string input)
        {
            SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
            // The input is encoded with Encoding.Default, the system code page, before hashing.
            // Each hash byte becomes two lowercase hex digits, 40 characters in all.
            byte[] bufferSize = provider.ComputeHash(Encoding.Default.GetBytes(input));
            StringBuilder resultSb = new StringBuilder();

            for (int i = 0; i < bufferSize.Length; i++)
            {
                resultSb.Append(bufferSize[i].ToString("x2"));
            }

            return resultSb.ToString();
        }
    }
}
