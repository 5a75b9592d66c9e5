/*
 * Serves recent access events as HTML fragments. ProcessRequest logs the request and reads the
 * action parameter; only action "event" returns the text built by GetEventData, and any other
 * value gives an empty body. GetEventData queries card events and event-log entries from the past
 * hour and joins the two row sets with one "|" separator.
 */
using System;
using System.Web;
using System.Web.SessionState;

using Integration.Interface.Business;
using Integration.Business.Business;
using Integration.Business;
using Integration.Business.Model;
using Integration.Business.Facade;
using Integration.Business.Security;
using System.Data;



namespace Integration.Interface.Cloud
{
    public class CloudData : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
           
            // These four lines only log the URL, query, parameters and request context before any
            // work.
            ErrorLog.Write(context.Request.Url.ToString());
            ErrorLog.Write(context.Request.QueryString.ToString());
            ErrorLog.Write(context.Request.Params.ToString());
            ErrorLog.Write(context.Request.RequestContext.ToString());
            string jsonString = string.Empty;
          
            string action = RequestParameter.RequstString("action");

            switch (action) {
                case "event":
                    jsonString = GetEventData();
                    break;
                default:
                    break;
            }
            
            context.Response.Write(jsonString);

        }

        public string GetEventData() {

            System.Text.StringBuilder dataString = new System.Text.StringBuilder();

            // DateTime.Now is read separately for each query, so the two windows can differ
            // slightly.
            DataTable dtCardEvent = ServiceFactory.CommQueryBLL.GetTransCardRealTimeLog("administrator", DateTime.Now.AddHours(-1), DateTime.Now, -1, -1, -1, -1, 20, -1);
            if (dtCardEvent != null && dtCardEvent.Rows.Count > 0)
            {
                for (int i = 0; i < dtCardEvent.Rows.Count; i++)
                {
                    // Each card event becomes four spans: time as yyyy-MM-dd HH:mm:ss, DotName,
                    // PersonnelName and EVCHSName. An EVTime that DateTime.Parse cannot read
                    // throws out of the handler.
                    dataString.Append(string.Format("<div class=\"row\"><span class=\"col\">{0}</span><span class=\"col\">{1}</span> <span class=\"col\">{2}</span><span class=\"col\">{3}</span><span class=\"icon-dot\"></span></div>"
                        , DateTime.Parse(dtCardEvent.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                        , dtCardEvent.Rows[i]["DotName"].ToString()
                        , dtCardEvent.Rows[i]["PersonnelName"].ToString()
                         , dtCardEvent.Rows[i]["EVCHSName"].ToString()));

                }
                // The "|" is appended whether or not card rows exist, so a caller can always split
                // the output into card rows and event rows.
                dataString.Append("|");
            }
            else
            {
                dataString.Append("|");
            }

            DataTable dtGUIDEvent = ServiceFactory.CommQueryBLL.GetTransEventLogRealTime("administrator", DateTime.Now.AddHours(-1), DateTime.Now, -1, -1, -1, 20, -1);
            if (dtGUIDEvent != null && dtGUIDEvent.Rows.Count > 0)
            {
                for (int i = 0; i < dtGUIDEvent.Rows.Count; i++)
                {
                    // Event rows have three col2 columns and no person name.
                    dataString.Append(string.Format("<div class=\"row\"><span class=\"col2\">{0}</span><span class=\"col2\">{1}</span><span class=\"col2\">{2}</span><span class=\"icon-dot\"></span></div>"
                        ,(DateTime.Parse(dtGUIDEvent.Rows[i]["EVTime"].ToString())).ToString("yyyy-MM-dd HH:mm:ss")
                        ,dtGUIDEvent.Rows[i]["DotName"].ToString()
                        ,dtGUIDEvent.Rows[i]["EVCHSName"].ToString()));

                }
              

            }
            ErrorLog.Write(dataString.ToString());
            return dataString.ToString();
        }


        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
