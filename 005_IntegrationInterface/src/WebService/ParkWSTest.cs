/*
 * Backs an ASP.NET test page for a parking and access-control web service. Each button handler
 * reads form fields and builds a second-resolution timestamp and a sign hashed from that timestamp
 * plus the password. It then calls the matching ParkWS method and shows the XML reply in
 * GridView1. GetDataTableByXMLInfo is the shared step: it flattens the reply's Body element into a
 * DataTable, or falls back to the Head element when the body is empty. Page_Load separately calls
 * a fixed list of ParkLPRWS methods with set argument values on every request. The remaining
 * helpers build request XML, parse a request document into header fields and a table, read a reply
 * head, and decode a base64 image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Drawing;
using System.IO;
using Integration.Interface.EntityInterface;
using Integration.Business.Facade.Facade;
using Integration.Interface.WebService;
using System.Data;
using Integration.Business.Base_Setting.FAC_Dept;
using Integration.Business.Entity.Base_Setting.FAC_Dept;
using Integration.Business.Base_SystemManage;
using Integration.Business.Entity.Base_SystemManage;
using System.IO.Compression;
using System.Web.Services;
using System.Net.Mail;
using System.Drawing.Drawing2D;
using ThoughtWorks.QRCode.Codec;
using Integration.Interface.EntityInterface;
using Integration.Business.Authority.System.SystemDbLogManage;

namespace Integration.Interface.WebService
{
    public partial class ParkWSTest : System.Web.UI.Page
    {
        /// <summary>
        /// Used by every button handler and by GetResult and GetXMLHeadInfo; ASP.NET builds a new
        /// page object for each request, so each request gets its own instance.
        /// </summary>
        ParkWS ParkWebService = new ParkWS();
        
        /// <summary>
        /// Used only by Page_Load, whose calls pass a date-only timestamp, where the ParkWS calls
        /// in the handlers pass one down to the second.
        /// </summary>
        ParkLPRWS LPRWWS = new ParkLPRWS();
        
        /// <summary>
        /// Formatted once when the page object is constructed, as 14 digits: four for the year,
        /// then two each for month, day, hour, minute and second.
        /// </summary>
        string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        /// <summary>
        /// 提供给客户的API，接口测试页面
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load has no IsPostBack check, so this whole sequence runs on the first request
            // and again before the button handler on every postback. Each call passes the fixed
            // user name, today's date as yyyy-MM-dd, and a sign from StringUnit.UserMd5 over that
            // same date string followed by a key. The timestamp argument and the sign are
            // therefore built from identical text.
            string res = LPRWWS.GetDepartments("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res1 = LPRWWS.GetDeptAccessSecurityGroups("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res2 = LPRWWS.GetGroups("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res3 = LPRWWS.GetAccessSecurityGroups("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res4 = LPRWWS.GetParkAreas("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // GetPersonInfos takes a second integer and a boolean between the ID and the sign,
            // here 1 and true.
            string res5 = LPRWWS.GetPersonInfos("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, 1, true, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // GetCardInfos takes an empty string after the -1, in the position where
            // btnCardInfo_Click sends a card ID.
            string res6 = LPRWWS.GetCardInfos("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, "", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // The integers 1 and 100 sit where btnGetPersonCardInfos_Click passes a start and an
            // end personnel ID to the ParkWS method of the same name.
            string res7 = LPRWWS.GetPersonCardInfos("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, 100, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res8 = LPRWWS.GetPersonCardInfosByDeptID("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, true, true, 1, 100, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res9 = LPRWWS.GetPersonAccessSecurityGroups("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res10 = LPRWWS.GetGates("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // IsUsedCard receives its card argument as the text "1", not as a number.
            string res12 = LPRWWS.IsUsedCard("administrator", DateTime.Now.ToString("yyyy-MM-dd"), "1", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // From here down to OperatePersonSecurityGroupID the calls go to methods named for
            // creating, deleting, copying or assigning records. Each of them runs with the same
            // fixed values whenever the page loads.
            string res14 = LPRWWS.DeptOperations("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, -1, "测试20170915", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));

            // A one-byte array is sent as the photo payload; btnPersonOperations_Click instead
            // sends null when no file was uploaded.
            byte[] imgBytes = new byte[1];
            string res15 = LPRWWS.PersonOperations("administrator", DateTime.Now.ToString("yyyy-MM-dd"),
            1, -1, 1, 1, "佘太君", "", "0915", "女", "2958", "2019-05-06", true, "北宋", "汉", "2017-03-02", "", "将军", "打仗", "工农大学", "地主", "南京", "133", "", "历史人物", false, imgBytes, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // Sends the fixed personnel ID 55 to DeletePersonInfo on every page load.
            string res16 = LPRWWS.DeletePersonInfo("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 55, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // The expiry date is parsed from a fixed string, and the car-photo argument is null.
            string res17 = LPRWWS.EditPersonnelCardOperations("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, 51, "234", 10m, 1m, 3, DateTime.Parse("2019-10-15"), 1, "", 1, "粤BF123456", "黑", false, null, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res18 = LPRWWS.PersonnelCardOperations("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 3, 1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res19 = LPRWWS.PastePersonATG("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 3, 1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res20 = LPRWWS.PastePersonATGFromDept("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 3, 1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res21 = LPRWWS.ApplyDeptATG("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 3, true, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res22 = LPRWWS.OperateDeptSecurityGroupID("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, 3, 3, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res23 = LPRWWS.OperatePersonSecurityGroupID("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, 3, 3, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));

            // The record queries take a start and an end DateTime parsed from fixed strings,
            // filter values of -1 or an empty string, and two trailing integers before the sign.
            // The in-real-time query below passes 100 and 50 in those positions instead of 1 and
            // 50.
            string res43 = LPRWWS.GetTransitInHisRecord("administrator", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), -1, "", -1, -1, 1, 50, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res44 = LPRWWS.GetTransitInRealRecord("administrator", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), -1, "", -1, -1, 100, 50, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res45 = LPRWWS.GetTransitOutHisRecord("administrator", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), -1, "", -1, -1, 1, 50, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res46 = LPRWWS.GetTransitOutRealRecord("administrator", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), -1, "", -1, -1, 1, 50, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // GetVehicleIdentityRecord puts its text and integer filters before the two dates
            // rather than after them.
            string res47 = LPRWWS.GetVehicleIdentityRecord("administrator", DateTime.Now.ToString("yyyy-MM-dd"), "", -1, DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res48 = LPRWWS.GetTrafficDayList("administrator", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Parse("2017-01-01"), DateTime.Parse("2017-09-15"), StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res49 = LPRWWS.GetCarTypes("administrator", DateTime.Now.ToString("yyyy-MM-dd"), -1, StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // The m suffix makes 10m and 1m decimal literals, so the charge amounts reach the
            // service as exact decimals rather than floating-point values.
            string res50 = LPRWWS.TempCardCharge("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, "", "", "粤BF123456", DateTime.Parse("2017-09-15"), DateTime.Parse("2017-09-15"), 1, 10m, 1, 1m, 0, "", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res51 = LPRWWS.MonthCardCharge("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, "", "", "粤BF123456", 1, DateTime.Parse("2017-09-15"), DateTime.Parse("2017-09-15"), 1, 10m, "", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // GetInTime takes an integer and a text value, here 1 and "12", before the sign.
            string res52 = LPRWWS.GetInTime("administrator", DateTime.Now.ToString("yyyy-MM-dd"), 1, "12", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res53 = LPRWWS.GetFee("administrator", DateTime.Now.ToString("yyyy-MM-dd"), "粤B123456", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            string res54 = LPRWWS.QueryCarInfo("administrator", DateTime.Now.ToString("yyyy-MM-dd"), "粤BF", StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
            // GetSeatNum takes no filter argument, only the user, the date and the sign.
            string res55 = LPRWWS.GetSeatNum("administrator", DateTime.Now.ToString("yyyy-MM-dd"), StringUnit.UserMd5(DateTime.Now.ToString("yyyy-MM-dd") + "YOUR_SECRET"));
        }
        /// <summary>
        /// Builds a request for the getAreaList trade with getHead and getXMLString, posts it with
        /// GetHttpRequstResult, and writes the request document back to the response. The output is
        /// HTML-encoded so its tags appear as text; the service reply is kept in resource.
        /// </summary>
        private void GetResult()
        {
            string result = "";
            string resource = "";
            XmlDocument xml = new XmlDocument();
            // An empty body string is passed, so the document has a head and no body element.
            result = getXMLString(getHead("YOUR_APP_KEY", "YOUR_VALI_CODE", "20120625105733", "getAreaList"), "");
            resource = ParkWebService.GetHttpRequstResult(result);
            // Parsing first means a malformed document throws XmlException before anything is
            // written; InnerXml then re-serializes the parsed markup.
            xml.LoadXml(result);
            Response.Write(HttpUtility.HtmlEncode(xml.InnerXml));

        }

        /// <summary>
        /// Concatenates the four values into a head element without escaping, so a value containing
        /// &lt;, &gt; or &amp; produces markup that XmlDocument.LoadXml rejects. The trade ID goes
        /// in an element spelled tradaId, the same spelling GetRequery matches when reading it
        /// back.
        /// </summary>
        private string getHead(string appKey, string valiCode, string timeStamp, string tradeID)
        {
            string head = "<head><appKey>" + appKey + "</appKey><valiCode>" + valiCode + "</valiCode><timeStamp>" + timeStamp + "</timeStamp><tradaId>" + tradeID + "</tradaId></head>";
            return head;
        }

        /// <summary>
        /// Wraps ebody in a body element, or returns an empty string for null or empty input so the
        /// document can leave the body out; ebody is inserted as raw markup, not escaped.
        /// </summary>
        private string getBody(string ebody)
        {
            string body = "";
            if (!string.IsNullOrEmpty(ebody))
                body = "<body>" + ebody + "</body>";
            return body;
        }

        /// <summary>
        /// Prepends the XML declaration and wraps head and body in a dradarex root element; with an
        /// empty body the result is the declaration, the root and the head only.
        /// </summary>
        private string getXMLString(string head, string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "<dradarex>" + head + body + "</dradarex>";
        }
        /// <summary>
        /// 请求头与请求体都在请求里；
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        private InfoRequestParam GetRequery(string xmlString)
        {
            // Starts from a new InfoRequestParam. Header fields absent from the document keep the
            // values it starts with, and on any exception the catch below overwrites errCode and
            // errMsg.
            InfoRequestParam request = new InfoRequestParam();
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(xmlString);
                // The head is looked up under an Integration root. Each child is tested against
                // four names, and a child matching none of them changes nothing. When a name
                // repeats, its last occurrence wins.
                XmlNode node = xml.SelectSingleNode("/Integration/head");
                XmlNodeList xnl = null;
                if (node != null && node.ChildNodes.Count > 0)
                {
                    xnl = node.ChildNodes;
                    foreach (XmlNode _node in xnl)
                    {
                        request.header.timestamp = _node.Name == "timeStamp" ? _node.InnerText : request.header.timestamp;
                        request.header.tradeId = _node.Name == "tradaId" ? _node.InnerText : request.header.tradeId;
                        // errCode must be integer text; otherwise Int32.Parse throws and control
                        // jumps to the catch, which reports the whole request as malformed.
                        request.header.errCode = _node.Name == "errCode" ? Int32.Parse(_node.InnerText) : request.header.errCode;
                        request.header.errMsg = _node.Name == "errMsg" ? _node.InnerText : request.header.errMsg;
                    }
                }
                #region 请求体内容
                // The string is parsed a second time into a separate document for the body. The
                // relative path Integration/body, evaluated from the document node, reaches the
                // same root as the absolute head path.
                XmlDocument xmlBody = new XmlDocument();
                xmlBody.LoadXml(xmlString);
                XmlNode body = xmlBody.SelectSingleNode("Integration/body");
                DataTable dt = new DataTable();
                DataRow dr = null;
                DataRow drone = dt.NewRow();
                List<string> lstCloumns = new List<string>();
                // Two layouts are handled. If the body has any item children, every body child
                // becomes one row, its own children become columns, and the columns are the union
                // over all rows. Otherwise every body child becomes one column of the single row
                // drone. Example: <item><a>1</a></item><item><a>2</a><b>x</b></item> gives columns
                // a and b and rows (1, DBNull) and (2, x); <a>1</a><b>2</b> gives the one row (1,
                // 2).
                if (body != null && body.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < body.ChildNodes.Count; i++)
                    {
                        dr = dt.NewRow();
                        // This query depends only on body, not on i, so every pass takes the same
                        // branch, and a non-item sibling inside a body that has items is still
                        // turned into a row.
                        XmlNodeList xnList = body.SelectNodes("item");
                        if (xnList != null && xnList.Count > 0)//是多行多列
                        {
                            XmlNodeList xnl0 = body.ChildNodes[i].ChildNodes;
                            foreach (XmlNode xn1 in xnl0)
                            {
                                // lstCloumns tracks the columns added so far, so a name seen in an
                                // earlier item is not added twice; a second add would make
                                // Columns.Add throw DuplicateNameException.
                                if (!lstCloumns.Contains(xn1.Name))
                                {
                                    lstCloumns.Add(xn1.Name);
                                    dt.Columns.Add(xn1.Name);
                                }
                                // An empty element leaves the cell as it is, which for a new row
                                // is DBNull. If a name repeats inside one item, a later non-empty
                                // value overwrites the earlier one.
                                dr[xn1.Name] = string.IsNullOrEmpty(xn1.InnerText) ? dr[xn1.Name] : xn1.InnerText;
                            }
                            // An item is skipped only while no column exists yet; once one does,
                            // an item without children becomes an all-DBNull row.
                            if (lstCloumns.Count > 0) dt.Rows.Add(dr);
                        }
                        else//是一行多列数据
                        {
                            // Column names are not checked here, so two body children with the
                            // same name make Columns.Add throw DuplicateNameException, which the
                            // catch turns into errCode -1.
                            dt.Columns.Add(body.ChildNodes[i].Name);
                            drone[body.ChildNodes[i].Name] = string.IsNullOrEmpty(body.ChildNodes[i].InnerText) ? drone[body.ChildNodes[i].Name] : body.ChildNodes[i].InnerText;
                        }

                    }
                    // lstCloumns gains names only in the item layout, so drone is added exactly
                    // when the single-row layout was used.
                    if (!(lstCloumns.Count > 0))
                    {
                        dt.Rows.Add(drone);//是一行多列数据
                    }
                }
                // dtbody is assigned only when parsing gets this far; after an exception it keeps
                // the value the new InfoRequestParam started with.
                request.dtbody = dt;
                #endregion
            }
            catch (Exception ex)
            {
                // The log entry records the full input string together with the exception's
                // message and source.
                ErrorLog.Write(string.Format("解析提交请求的XML数据异常，解析方法为：GetRequery，解析字符串为：{0}，{1}", xmlString, "解析错误信息：" + ex.Message + ex.Source));
                // Malformed XML, a non-numeric errCode and a duplicate column name all end here,
                // with errCode -1 and this fixed message.
                request.header.errCode = -1;
                request.header.errMsg = "请求的XML数据格式不正确";
            }
            return request;
        }
        /// <summary>
        /// Runs an XPath query over resource and collapses every matched node into one row. The
        /// columns are the nodes' own names and the values their InnerText. Matches with the same
        /// name share a column, and a later non-empty value overwrites an earlier one: if //price
        /// matches 3 and then 5, the row holds price = 5. With no match the table has neither
        /// columns nor rows.
        /// </summary>
        private DataTable GetDataTableByXMLBodyInfo(string resource, string node)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(resource);
            // SelectNodes returns an empty list rather than null when nothing matches, so the
            // empty-table path is the one reached in that case.
            XmlNodeList xnList = xml.SelectNodes(node);
            DataTable dt = new DataTable();
            DataRow dr = dt.NewRow();
            List<string> lstCloumns = new List<string>();
            if (xnList != null && xnList.Count > 0)
            {
                for (int i = 0; i < xnList.Count; i++)
                {
                    if (!dt.Columns.Contains(xnList[i].Name))
                    {
                        dt.Columns.Add(xnList[i].Name);
                    }
                    dr[xnList[i].Name] = string.IsNullOrEmpty(xnList[i].InnerText) ? dr[xnList[i].Name] : xnList[i].InnerText;
                }
                if (!(lstCloumns.Count > 0))
                {
                    dt.Rows.Add(dr);//是一行多列数据
                }
            }
            return dt;
        }
        /// <summary>
        /// 用于解析普通XML数据
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private DataTable GetDataTableByXML(string resource, string node)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(resource);
            // node is an XPath expression; each match is treated as a record, and its child
            // elements as fields.
            XmlNodeList xnList = xml.SelectNodes(node);
            DataTable dt = new DataTable();
            ///加载表的列
            List<string> lstCloumns = new List<string>();
            // Every matched node with at least one child becomes a row, and nodes without children
            // are skipped. Columns accumulate across rows, so a field first seen in a later record
            // is DBNull in earlier rows, as is a field whose element is empty. Example: two rec
            // nodes holding id=1, name=A and id=2 give columns id and name and rows (1, A) and (2,
            // DBNull).
            if (xnList != null && xnList.Count > 0)
            {
                foreach (XmlNode xnNode in xnList)
                {
                    if (xnNode != null && xnNode.ChildNodes.Count > 0)
                    {
                        DataRow dr = dt.NewRow();
                        for (int j = 0; j < xnNode.ChildNodes.Count; j++)
                        {
                            if (!dt.Columns.Contains(xnNode.ChildNodes[j].Name))
                            {
                                dt.Columns.Add(xnNode.ChildNodes[j].Name);
                            }
                            dr[xnNode.ChildNodes[j].Name] = string.IsNullOrEmpty(xnNode.ChildNodes[j].InnerText) ? dr[xnNode.ChildNodes[j].Name] : xnNode.ChildNodes[j].InnerText;
                        }
                        if (!(lstCloumns.Count > 0))
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// Posts data through ParkWebService, loads the reply, and reads errCode and errMsg from
        /// the Head element under /Integration/&lt;tradaId&gt;. The raw reply is handed back
        /// through the out parameter. When no Head element is found, the returned header keeps its
        /// initial values.
        /// </summary>
        private InfoRequestParam GetXMLHeadInfo(string tradaId, string body, out string result)
        {
            string data = "";
            result = ParkWebService.GetHttpRequstResult(data);
            InfoRequestParam request = new InfoRequestParam();
            XmlDocument xml = new XmlDocument();
            // The reply must be well-formed XML; LoadXml throws XmlException otherwise, and this
            // method has no catch.
            xml.LoadXml(result);
            XmlNode node = xml.SelectSingleNode("/Integration/" + tradaId + "/Head");
            XmlNodeList xnl = null;
            if (node != null && node.ChildNodes.Count > 0)
            {
                xnl = node.ChildNodes;
                foreach (XmlNode _node in xnl)
                {
                    // Same name-matching pattern as GetRequery: each child updates at most one
                    // field, and a non-integer errCode makes Int32.Parse throw.
                    request.header.errCode = _node.Name == "errCode" ? Int32.Parse(_node.InnerText) : request.header.errCode;
                    request.header.errMsg = _node.Name == "errMsg" ? _node.InnerText : request.header.errMsg;
                }
            }
            return request;
        }
        /// <summary>
        /// 用于解析Body中只有结果集&Head的解析
        /// </summary>
        /// <param name="resource"></param>
        private DataTable GetDataTableByXMLInfo(string resource, string node, string head)
        {
            // Every button handler except the access-group query passes its reply here, with Body
            // and Head paths built from its own method name.
            XmlDocument xml = new XmlDocument();
            // resource must be well-formed XML; LoadXml throws XmlException otherwise, and none of
            // the handlers that call this catches it.
            xml.LoadXml(resource);
            XmlNode xn = xml.SelectSingleNode(node);
            DataTable dt = new DataTable();
            DataRow dr = null;
            List<string> lstCloumns = new List<string>();
            // Each child of the body is a record and each of its children a field. Example:
            // <Body><Dept><DeptID>1</DeptID><DeptName>A</DeptName></Dept><Dept><DeptID>2</DeptID></Dept></Body>
            // gives columns DeptID and DeptName and rows (1, A) and (2, DBNull). A field missing
            // from a record stays DBNull, while a field that is present but empty is stored as an
            // empty string.
            if (xn != null && xn.ChildNodes.Count > 0)
            {
                for (int i = 0; i < xn.ChildNodes.Count; i++)
                {
                    dr = dt.NewRow();
                    for (int j = 0; j < xn.ChildNodes[i].ChildNodes.Count; j++)
                    {

                        if (!dt.Columns.Contains(xn.ChildNodes[i].ChildNodes[j].Name))
                        {
                            dt.Columns.Add(xn.ChildNodes[i].ChildNodes[j].Name);
                        }
                        // The empty-string substitution here differs from the head fallback below,
                        // where empty values stay DBNull.
                        dr[xn.ChildNodes[i].ChildNodes[j].Name] = (string.IsNullOrEmpty(xn.ChildNodes[i].ChildNodes[j].InnerText) ? "" : xn.ChildNodes[i].ChildNodes[j].InnerText);
                    }
                    // Every record reaches dt.Rows.Add, including one with no child elements,
                    // which yields an all-DBNull row.
                    if (!(lstCloumns.Count > 0))
                    {
                        dt.Rows.Add(dr);
                    }
                }

            }
            else//用于Body中是错误信息，错误码的情况
            {
                // Reached when the body element is missing or has no children. The head's
                // children, such as errCode and errMsg, then become the columns of one row. The
                // head path must resolve; otherwise xn is null and reading ChildNodes throws
                // NullReferenceException.
                dr = dt.NewRow();
                xn = xml.SelectSingleNode(head);
                for (int i = 0; i < xn.ChildNodes.Count; i++)
                {
                    if (!dt.Columns.Contains(xn.ChildNodes[i].Name))
                    {
                        dt.Columns.Add(xn.ChildNodes[i].Name);
                    }
                    dr[xn.ChildNodes[i].Name] = string.IsNullOrEmpty(xn.ChildNodes[i].InnerText) ? dr[xn.ChildNodes[i].Name] : xn.ChildNodes[i].InnerText;
                }
                if (!(lstCloumns.Count > 0))
                {
                    dt.Rows.Add(dr);//是一行多列数据
                }
            }
            return dt;
        }
        /// <summary>
        /// 用于解析权限组信息
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="node"></param>
        /// <param name="head"></param>
        /// <returns></returns>
        private DataTable GetDataTableByXMLInfoForGetAccessSecurityGroups(string resource, string node, string head)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(resource);
            XmlNode xn = xml.SelectSingleNode(node);
            DataTable dt = new DataTable();
            DataRow dr = null;
            List<string> lstCloumns = new List<string>();
            // The reply is nested one level deeper than in GetDataTableByXMLInfo. Each body child
            // is a group described by its XML attributes, each of the group's children is a
            // member, and each member's children are fields. One row is produced per member,
            // combining the group's attributes with the member's fields, so a group without
            // members yields no row. Example: <G id="3"><M><n>a</n></M><M><n>b</n></M></G> gives
            // columns id and n and rows (3, a) and (3, b).
            if (xn != null && xn.ChildNodes.Count > 0)
            {
                for (int i = 0; i < xn.ChildNodes.Count; i++)
                {//父节点
                    for (int j = 0; j < xn.ChildNodes[i].ChildNodes.Count; j++)
                    {//父节点的子节点
                        dr = dt.NewRow();
                        // The group's attributes are copied into each of its member rows, so they
                        // repeat across all rows of that group.
                        for (int k = 0; k < xn.ChildNodes[i].Attributes.Count; k++)
                        {
                            if (!dt.Columns.Contains(xn.ChildNodes[i].Attributes[k].Name))
                            {
                                dt.Columns.Add(xn.ChildNodes[i].Attributes[k].Name);
                            }
                            dr[xn.ChildNodes[i].Attributes[k].Name] = string.IsNullOrEmpty(xn.ChildNodes[i].Attributes[k].InnerText) ? dr[xn.ChildNodes[i].Attributes[k].Name] : xn.ChildNodes[i].Attributes[k].InnerText;
                        }
                        for (int a = 0; a < xn.ChildNodes[i].ChildNodes[j].ChildNodes.Count; a++)
                        {//父节点的第二层子节点
                            if (!dt.Columns.Contains(xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].Name))
                            {
                                dt.Columns.Add(xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].Name);
                            }
                            // A member field sharing its name with a group attribute falls into
                            // the same column; because attributes are written first, a non-empty
                            // field value replaces the attribute's value in that row.
                            dr[xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].Name] = string.IsNullOrEmpty(xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].InnerText) ? dr[xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].Name] :
                                xn.ChildNodes[i].ChildNodes[j].ChildNodes[a].InnerText;
                        }
                        if (!(lstCloumns.Count > 0))
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }

            }
            else//用于Body中是错误信息，错误码的情况
            {
                // Same head fallback as GetDataTableByXMLInfo, taken when the body is missing or
                // empty; the head path must resolve here as well.
                dr = dt.NewRow();
                xn = xml.SelectSingleNode(head);
                for (int i = 0; i < xn.ChildNodes.Count; i++)
                {
                    if (!dt.Columns.Contains(xn.ChildNodes[i].Name))
                    {
                        dt.Columns.Add(xn.ChildNodes[i].Name);
                    }
                    dr[xn.ChildNodes[i].Name] = string.IsNullOrEmpty(xn.ChildNodes[i].InnerText) ? dr[xn.ChildNodes[i].Name] : xn.ChildNodes[i].InnerText;
                }
                if (!(lstCloumns.Count > 0))
                {
                    dt.Rows.Add(dr);//是一行多列数据
                }
            }
            return dt;
        }
        /// <summary>
        /// 拿到照片并进行显示
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public System.Drawing.Image ShowBase64Image(string base64String)
        {
            System.Drawing.Image image;
            try
            {
                // Convert.FromBase64String throws on null or non-base64 input, and
                // Image.FromStream throws when the bytes are not a recognized image. Both end in
                // the catch, so the caller gets null on any failure.
                var imageBytes = Convert.FromBase64String(base64String);
                // The stream is built over the decoded array and left open, since a GDI+ image
                // loaded from a stream needs that stream for its whole lifetime.
                var ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                ms.Write(imageBytes, 0, imageBytes.Length);
                image = System.Drawing.Image.FromStream(ms, true);
            }
            catch
            {
                image = null;//也可替换为异常图片的byte[]转换
            }
            return image;
        }

        /// <summary>
        /// 部门信息查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetDepartments_Click(object sender, EventArgs e)
        {
            string result = "";
            // This shows the pattern every handler follows. The app key and password come from the
            // shared txtAppKey and txtPwd boxes, and the timestamp is DateTime.Now formatted as
            // yyyyMMddHHmmss. The sign is StringUnit.UserMd5 over that timestamp followed by the
            // password. The ID box must hold an integer, because int.Parse throws FormatException
            // on empty or non-numeric text and nothing here catches it.
            result = ParkWebService.GetDepartments(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_1.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            // The reply is flattened from Integration/GetDepartments/Body, or from its Head when
            // the body is empty. It is bound to GridView1, the one grid all handlers share, so
            // each click replaces what the previous one showed.
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetDepartments/Body", "Integration/GetDepartments/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 部门权限组查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetDeptAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string result = "";

            // Same signing and display steps as the department query, with the department ID taken
            // from this section's own box.
            result = ParkWebService.GetDeptAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_2.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetDeptAccessSecurityGroups/Body", "Integration/GetDeptAccessSecurityGroups/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 人员组查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetGroups_Click(object sender, EventArgs e)
        {
            string result = "";
            // Queries by the group ID in txtGroupID_3, which must parse as an integer.
            result = ParkWebService.GetGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtGroupID_3.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetGroups/Body", "Integration/GetGroups/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 权限组查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string result = "";
            result = ParkWebService.GetAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSecurityGroupID_4.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            // Group replies carry group data in attributes and members in nested elements, so this
            // handler alone uses the three-level parser that emits one row per member.
            GridView1.DataSource = GetDataTableByXMLInfoForGetAccessSecurityGroups(result, "Integration/GetAccessSecurityGroups/Body", "Integration/GetAccessSecurityGroups/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 根据部门查询指定或该部门及下级部门内的人员信息。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtnPersonInfo_Click(object sender, EventArgs e)
        {
            string result = "";
            bool isSubDept = cbxIncludeSubDept_5.Checked ? true : false;
            // The checkbox sets whether subdepartments are included; the personnel ID and the
            // department ID must both parse as integers.
            result = ParkWebService.GetPersonInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_5.Text.Trim()), int.Parse(txtDeptID_5.Text.Trim()), isSubDept, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetPersonInfos/Body", "Integration/GetPersonInfos/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 获取卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCardInfo_Click(object sender, EventArgs e)
        {
            string result = "";

            // The card ID is passed as trimmed text, not parsed, so an empty box sends an empty
            // string, while the personnel ID must still be an integer.
            result = ParkWebService.GetCardInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_6.Text.Trim()), txtCardID_6.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetCardInfos/Body", "Integration/GetCardInfos/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 获取给定权限组人员卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetPersonCardInfos_Click(object sender, EventArgs e)
        {
            string result = "";

            // The start and end personnel ID boxes supply the two integers that bound the range
            // sent to the service.
            result = ParkWebService.GetPersonCardInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtStartPersonnalID_7.Text.Trim()), int.Parse(txtEndPersonnalID_7.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetPersonCardInfos/Body", "Integration/GetPersonCardInfos/Head");
            GridView1.DataBind();
        }
        protected void btnGetPersonInfosByDeptID_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 分页查询给定部门下的人员及卡信息（可下级）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetPersonCardInfosByDeptID_Click(object sender, EventArgs e)
        {
            string result = "";
            bool isSubDept = cbxIncludeSubDept_9.Checked ? true : false;
            bool isPhoto = cbxIsReturnPhoto_9.Checked ? true : false;
            // The page index and the number per page come from their own boxes, and the two
            // checkboxes become the subdepartment and return-photo flags.
            result = ParkWebService.GetPersonCardInfosByDeptID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_9.Text.Trim()), isSubDept, isPhoto, int.Parse(txtPageIdx_9.Text.Trim()), int.Parse(txtNumPerPage_9.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetPersonCardInfosByDeptID/Body", "Integration/GetPersonCardInfosByDeptID/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 人员权限组查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetPersonAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string result = "";
            // Queries the groups of the single personnel ID in txtPersonnalID_10.
            result = ParkWebService.GetPersonAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_10.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetPersonAccessSecurityGroups/Body", "Integration/GetPersonAccessSecurityGroups/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 出入口控制器查询
        /// 查询所有出入口控制器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetControllers_Click(object sender, EventArgs e)
        {
            string result = "";
            // The line ID and the DPU ID select the controllers to query, and both must be
            // integers.
            result = ParkWebService.GetControllers(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_11.Text.Trim()), int.Parse(txtDpuID_11.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetControllers/Body", "Integration/GetControllers/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 查询出入口控制器门状态信息
        /// 查询所出入口控制器的门状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetControllerDots_Click(object sender, EventArgs e)
        {
            string result = "";
            // Adds a dot ID to the line and DPU IDs used by the controller query.
            result = ParkWebService.GetControllerDots(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_12.Text.Trim()), int.Parse(txtDpuID_12.Text.Trim()), int.Parse(txtDotID_12.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetControllerDots/Body", "Integration/GetControllerDots/Head");
            GridView1.DataBind();
        }
        protected void btnChangeOneDotStatus_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 查询卡是否使用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnIsUsedCard_Click(object sender, EventArgs e)
        {
            string result = "";
            // The card ID is sent as trimmed text, and the reply is read from the IsUsedCard
            // nodes.
            result = ParkWebService.IsUsedCard(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), txtCardID_14.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/IsUsedCard/Body", "Integration/IsUsedCard/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 下载权限参数
        /// 下载指定出入口控制器的权限参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDownloadControllerAllParameters_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends the line and DPU IDs of the controller whose parameters are downloaded.
            result = ParkWebService.DownloadControllerAllParameters(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_15.Text.Trim()), int.Parse(txtDpuID_15.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/DownloadControllerAllParameters/Body", "Integration/DownloadControllerAllParameters/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 部门操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDeptOperations_Click(object sender, EventArgs e)
        {
            string result = "";
            // The operation type and the department ID are parsed as integers, and the department
            // name is sent as trimmed text.
            result = ParkWebService.DeptOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_16.Text.Trim()), int.Parse(txtDeptID_16.Text.Trim()), txtDeptName_16.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/DeptOperations/Body", "Integration/DeptOperations/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 人员操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnPersonOperations_Click(object sender, EventArgs e)
        {
            string result = "";
            // When the upload's file name is empty, imgBytes stays null and null is sent as the
            // photo. The cbxHasPhoto flag is sent on its own and does not depend on whether a file
            // was uploaded.
            string fileName = FileUpload_17.PostedFile.FileName;
            byte[] imgBytes = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                imgBytes = FileUpload_17.FileBytes;
            }
            // The values are passed in the order the service method declares. Birthday, accession
            // and dimission dates are sent as text rather than parsed, and the gender comes from
            // an HTML select's Value.
            result = ParkWebService.PersonOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            int.Parse(txtType_17.Text.Trim()), int.Parse(txtPersonnalID_17.Text.Trim()), int.Parse(txtDeptID_17.Text.Trim()), int.Parse(txtGroupID_17.Text.Trim()),
             txtLastName_17.Text.Trim(), txtFirstName_17.Text.Trim(), txtPersonnalCode_17.Text.Trim(), selectGender_17.Value.Trim(),
            txtIDCard_17.Text.Trim(), txtBirthday_17.Text.Trim(), cbxMarriage_17.Checked ? true : false, txtNativeplace_17.Text.Trim(),
            txtNation_17.Text.Trim(), txtAccessionDate_17.Text.Trim(), txtDimissionDate_17.Text.Trim(), txtDuty_17.Text.Trim(),
            txtDiploma_17.Text.Trim(), txtSchool_17.Text.Trim(), txtSpeciality_17.Text.Trim(), txtAddress_17.Text.Trim(), txtPhone_17.Text.Trim(), txtEmail_17.Text.Trim(), txtRemark_17.Text.Trim(),
            cbxHasPhoto_17.Checked,
            string.IsNullOrEmpty(fileName) ? null : imgBytes,
            StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/PersonOperations/Body", "Integration/PersonOperations/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 删除人员信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDeletePersonInfo_Click(object sender, EventArgs e)
        {
            string result = "";
            // Deletes the record for the personnel ID in txtPersonnalID_18.
            result = ParkWebService.DeletePersonInfo(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_18.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/DeletePersonInfo/Body", "Integration/DeletePersonInfo/Head");
            GridView1.DataBind();
        }
        protected void btnEditPersonnalCardOperations_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtDate;
            // A blank expiry date becomes DateTime.MinValue so the call can go ahead; any other
            // text must parse as a date, or DateTime.Parse throws.
            if (string.IsNullOrEmpty(txtExpireDate_19.Text.Trim()))
            {
                dtDate = DateTime.MinValue;
            }
            else
            {
                dtDate = DateTime.Parse(txtExpireDate_19.Text.Trim());
            }
            string fileName = fileUpload_CarPhoto_19.PostedFile.FileName;
            byte[] imgBytes = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                imgBytes = fileUpload_CarPhoto_19.FileBytes;
            }
            // Card type and car type come from drop-down SelectedValue. Deactivate days, foregift
            // and charge are parsed without Trim, which int.Parse and Decimal.Parse accept because
            // their default styles allow surrounding white space. The decimals are read in the
            // server's current culture.
            result = ParkWebService.EditPersonnalCardOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            int.Parse(txtType_19.Text.Trim()), int.Parse(txtPersonnalID_19.Text.Trim()), txtCardNo_19.Text.Trim(), cbxDeactivate_19.Checked ? true : false,
           int.Parse(txtDeactivateDays_19.Text), txtLastCardEVTime_19.Text.Trim(), Decimal.Parse(txtForegift_19.Text),
           Decimal.Parse(txtCharge_19.Text), int.Parse(txtCardType_19.SelectedValue.Trim()), dtDate,
          int.Parse(txtAreaID_19.Text.Trim()), txtSeat_19.Text.Trim(), int.Parse(txtCarTypeID_19.SelectedValue.Trim()), txtCarNum_19.Text.Trim(), txtCarColor_19.Text.Trim(), chkHasCarPhoto_19.Checked,

          string.IsNullOrEmpty(fileName) ? null : imgBytes,
          StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/EditPersonnalCardOperations/Body", "Integration/EditPersonnalCardOperations/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 人卡操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnPersonnalCardOperations_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends an operation type and a personnel ID, both parsed as integers.
            result = ParkWebService.PersonnalCardOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            int.Parse(txtType_20.Text.Trim()), int.Parse(txtPersonnalID_20.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/PersonnalCardOperations/Body", "Integration/PersonnalCardOperations/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 复制人员权限组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnPastePersonATG_Click(object sender, EventArgs e)
        {
            string result = "";
            // The source and destination personnel IDs come from separate boxes and are passed in
            // that order.
            result = ParkWebService.PastePersonATG(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSourcePersonnalID_21.Text.Trim()), int.Parse(txtDestPersonnalID_21.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/PastePersonATG/Body", "Integration/PastePersonATG/Head");
            GridView1.DataBind();
        }
        protected void btnPastePersonATGFromDept_Click(object sender, EventArgs e)
        {
            string result = "";
            // The department ID comes before the personnel ID in this call.
            result = ParkWebService.PastePersonATGFromDept(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_22.Text.Trim()), int.Parse(txtPersonnalID_22.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/PastePersonATGFromDept/Body", "Integration/PastePersonATGFromDept/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 对某个部门使用自定义的部门权限组权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnApplyDeptATG_Click(object sender, EventArgs e)
        {
            string result = "";
            // The checkbox state is passed directly as the include-subdepartment flag.
            result = ParkWebService.ApplyDeptATG(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_23.Text.Trim()), cbxIncludeSubDept_23.Checked, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/ApplyDeptATG/Body", "Integration/ApplyDeptATG/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 操作部门权限组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnOperateDeptSecurityGroupID_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends the operation type, the department ID and the security group ID, in that
            // order.
            result = ParkWebService.OperateDeptSecurityGroupID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_24.Text.Trim()), int.Parse(txtDeptID_24.Text.Trim()), int.Parse(txtSecurityGroupID_24.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/OperateDeptSecurityGroupID/Body", "Integration/OperateDeptSecurityGroupID/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 操作人员权限组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnOperatePersonSecurityGroupID_Click(object sender, EventArgs e)
        {
            string result = "";
            // Same three-integer shape as the department version, with a personnel ID in the
            // middle.
            result = ParkWebService.OperatePersonSecurityGroupID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_25.Text.Trim()), int.Parse(txtPersonnalID_25.Text.Trim()), int.Parse(txtSecurityGroupID_25.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/OperatePersonSecurityGroupID/Body", "Integration/OperatePersonSecurityGroupID/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 根据人员权限下载出入口控制器权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDownloadDPUByPersonnel_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends the personnel ID whose permissions drive the controller download.
            result = ParkWebService.DownloadDPUByPersonnel(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_26.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/DownloadDPUByPersonnel/Body", "Integration/DownloadDPUByPersonnel/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 根据权限组下载出入口控制器权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDownloadDPUBySecurityGroup_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends the security group ID whose permissions drive the controller download.
            result = ParkWebService.DownloadDPUBySecurityGroup(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSecurityGroupID_27.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/DownloadDPUBySecurityGroup/Body", "Integration/DownloadDPUBySecurityGroup/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// Queries card logs over a time range; a blank start or end box becomes DateTime.MinValue,
        /// and the personnel, line, DPU and dot IDs must all parse as integers.
        /// </summary>
        protected void btnGetTransCardLog_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_28.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_28.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_28.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_28.Text.Trim());
            }
            result = ParkWebService.GetTransCardLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtPersonnalID_28.Text.Trim()), int.Parse(txtLineID_28.Text.Trim()), int.Parse(txtDpuID_28.Text.Trim()), int.Parse(txtDotID_28.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransCardLog/Body", "Integration/GetTransCardLog/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Same time-range handling as the card-log query, without a personnel ID among the
        /// filters.
        /// </summary>
        protected void btnGetTransEventLog_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_29.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_29.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_29.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_29.Text.Trim());
            }
            result = ParkWebService.GetTransEventLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtLineID_29.Text.Trim()), int.Parse(txtDpuID_29.Text.Trim()), int.Parse(txtDotID_29.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransEventLog/Body", "Integration/GetTransEventLog/Head");
            GridView1.DataBind();
        }
        protected void txtDotID_29_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnUserLogin_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends a host name from the text box where other handlers send an ID.
            result = ParkWebService.UserLogin(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), txtHostName_30.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/UserLogin/Body", "Integration/UserLogin/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 用户注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnUserLogout_Click(object sender, EventArgs e)
        {
            string result = "";
            // The host name for logout is read from txtHostName_38.
            result = ParkWebService.UserLogout(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), txtHostName_38.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/UserLogout/Body", "Integration/UserLogout/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Paged form of the card-log query, adding a language string, a page index and a number
        /// per page after the device filters. The reply is read from the GetTransCardLog Body and
        /// Head paths, the same ones btnGetTransCardLog_Click uses.
        /// </summary>
        protected void btnGetTransCardLogPage_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_31.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_31.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_31.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_31.Text.Trim());
            }
            result = ParkWebService.GetTransCardLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtPersonnalID_31.Text.Trim()), int.Parse(txtLineID_31.Text.Trim()), int.Parse(txtDpuID_31.Text.Trim()), int.Parse(txtDotID_31.Text.Trim()), txtLanguage_31.Text.Trim(), int.Parse(txtPageIdx_31.Text.Trim()), int.Parse(txtNumPerPage_31.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransCardLog/Body", "Integration/GetTransCardLog/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// Paged event-log query; like the paged card-log handler, it reads the reply from the
        /// GetTransEventLog paths.
        /// </summary>
        protected void btnGetTransEventLogPage_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_32.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_32.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_32.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_32.Text.Trim());
            }
            result = ParkWebService.GetTransEventLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtLineID_32.Text.Trim()), int.Parse(txtDpuID_32.Text.Trim()), int.Parse(txtDotID_32.Text.Trim()), txtLanguage_32.Text.Trim(), int.Parse(txtPageIdx_32.Text.Trim()), int.Parse(txtNumPerPage_32.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransEventLog/Body", "Integration/GetTransEventLog/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Real-time event query: after the device filters it sends a count from txtNum_34, a
        /// language string and an auto ID. The auto ID text is parsed without Trim, which int.Parse
        /// accepts.
        /// </summary>
        protected void btnGetTransEventRealTimeLog_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_34.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_34.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_34.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_34.Text.Trim());
            }
            result = ParkWebService.GetTransEventRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtLineID_34.Text.Trim()), int.Parse(txtDPUID_34.Text.Trim()), int.Parse(txtDotID_34.Text.Trim()), int.Parse(txtNum_34.Text.Trim()), txtLanguage_34.Text.Trim(), int.Parse(txtAutoID_34.Text), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransEventRealTimeLog/Body", "Integration/GetTransEventRealTimeLog/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// Card form of the real-time query; in this call the personnel ID sits between the line ID
        /// and the DPU ID.
        /// </summary>
        protected void btnGetTransCardRealTimeLog_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_35.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_35.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_35.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_35.Text.Trim());
            }
            result = ParkWebService.GetTransCardRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtLineID_35.Text.Trim()), int.Parse(txtPersonnalID_35.Text.Trim()), int.Parse(txtDpuID_35.Text.Trim()), int.Parse(txtDotID_35.Text.Trim()), int.Parse(txtNum_35.Text.Trim()), txtLanguage_35.Text.Trim(), int.Parse(txtAutoID_35.Text), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransCardRealTimeLog/Body", "Integration/GetTransCardRealTimeLog/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Unlike the card and event handlers, this one parses the start and end boxes directly, so
        /// both must hold a date. A blank box makes DateTime.Parse throw FormatException instead of
        /// falling back to DateTime.MinValue.
        /// </summary>
        protected void btnGetTransitLog_Click(object sender, EventArgs e)
        {
            string result = "";
            // txtInOrOut_36 must hold an integer, and the card type comes from a drop-down's
            // SelectedValue.
            result = ParkWebService.GetTransitLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), DateTime.Parse(txtStartTime_36.Text.Trim()), DateTime.Parse(txtEndTime_36.Text.Trim()), int.Parse(txtInOrOut_36.Text.Trim()), int.Parse(txtPersonnelID_36.Text.Trim()), int.Parse(txtCardType_36.SelectedValue.Trim()), int.Parse(txtLineID_36.Text.Trim()), int.Parse(txtDeviceID_36.Text.Trim()), int.Parse(txtPageIdx_36.Text.Trim()), int.Parse(txtNumPerPage_36.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransitLogPagination/Body", "Integration/GetTransitLogPagination/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Real-time transit query with the same required dates as the paged one; the count and the
        /// auto ID follow the DPU ID.
        /// </summary>
        protected void btnGetTransitRealTimeLog_Click(object sender, EventArgs e)
        {
            string result = "";
            result = ParkWebService.GetTransitRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), DateTime.Parse(txtStartTime_37.Text.Trim()), DateTime.Parse(txtEndTime_37.Text.Trim()), int.Parse(txtInOrOut_37.Text.Trim()), int.Parse(txtPersonnalID_37.Text.Trim()), int.Parse(txtCardType_37.SelectedValue.Trim()), int.Parse(txtLineID_37.Text.Trim()), int.Parse(txtDpuID_37.Text.Trim()), int.Parse(txtNum_37.Text.Trim()), int.Parse(txtAutoID_37.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransitRealTimeLog/Body", "Integration/GetTransitRealTimeLog/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// Paged area-log query with required start and end dates; here the card type is read from
        /// the Text of txtCardType_38 and the page number from txtPageNum_38.
        /// </summary>
        protected void btnGetTransArea_Click(object sender, EventArgs e)
        {
            string result = "";
            result = ParkWebService.GetTransAreaLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), DateTime.Parse(txtStartTime_38.Text.Trim()), DateTime.Parse(txtEndTime_38.Text.Trim()), int.Parse(txtPersonnelID_38.Text), int.Parse(txtCardType_38.Text), int.Parse(txtLineID_38.Text.Trim()), int.Parse(txtDpuID_38.Text.Trim()), txtLanguage_38.Text.Trim(), int.Parse(txtPageNum_38.Text), int.Parse(txtNumPerPage_38.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransAreaLogPagination/Body", "Integration/GetTransAreaLogPagination/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// Real-time area query; a blank start or end falls back to DateTime.MinValue, as in the
        /// card and event handlers.
        /// </summary>
        protected void btnGetTransAreaRealTimeLog_Click(object sender, EventArgs e)
        {
            string result = "";
            DateTime dtStartTime;
            if (string.IsNullOrEmpty(txtStartTime_40.Text.Trim()))
            {
                dtStartTime = DateTime.MinValue;
            }
            else
            {
                dtStartTime = DateTime.Parse(txtStartTime_40.Text.Trim());
            }
            DateTime dtEndTime;
            if (string.IsNullOrEmpty(txtEndTime_40.Text.Trim()))
            {
                dtEndTime = DateTime.MinValue;
            }
            else
            {
                dtEndTime = DateTime.Parse(txtEndTime_40.Text.Trim());
            }
            result = ParkWebService.GetTransAreaRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), dtStartTime, dtEndTime, int.Parse(txtPersonnelID_40.Text.Trim()), int.Parse(txtCardType_40.SelectedValue.Trim()), int.Parse(txtLineID_40.Text.Trim()), int.Parse(txtDpuID_40.Text.Trim()), int.Parse(txtNum_40.Text.Trim()), txtLanguage_40.Text.Trim(), int.Parse(txtAutoID_40.Text), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetTransAreaRealTimeLog/Body", "Integration/GetTransAreaRealTimeLog/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// 卡片类型改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtCardNo_37_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCarType_OnClick(object sender, EventArgs e)
        {
            string result = "";
            // Queries car types by the ID in txtCarTypeID_41, which must be an integer.
            result = ParkWebService.GetCarTypes(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtCarTypeID_41.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetCarTypes/Body", "Integration/GetCarTypes/Head");
            GridView1.DataBind();
        }
        /// <summary>
        /// Calls GetParkAreas with the area ID box and reads the GetParkAreas reply nodes, whatever
        /// the handler's name suggests.
        /// </summary>
        protected void btnSeatNum_OnClick(object sender, EventArgs e)
        {
            string result = "";
            result = ParkWebService.GetParkAreas(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtAreaID_42.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetParkAreas/Body", "Integration/GetParkAreas/Head");
            GridView1.DataBind();
        }

        /// <summary>
        /// 临时卡充值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnReloadCard_Click(object sender, EventArgs e)
        {
            string result = "";
            // Charge type and car type come from drop-down selected values. The in time and the
            // latest-out time must parse as dates, and the fee and free money as decimals. Card
            // number, barcode, plate and remark are sent untrimmed.
            result = ParkWebService.TempCardCharge(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            int.Parse(txtChargeType_39.SelectedValue), txtCardNo_39.Text, txtBarcode_39.Text, txtCarNum_39.Text,
            DateTime.Parse(txtInTime_39.Text), DateTime.Parse(txtLateOutTime_39.Text), int.Parse(txtCarType_39.SelectedValue.Trim()),
            decimal.Parse(txtFee_39.Text), int.Parse(txtFreeType_39.Text.Trim()), decimal.Parse(txtFreeMoney_39.Text),
            int.Parse(txtFreeMinute_39.Text), txtRemark_39.Text, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/TempCardCharge/Body", "Integration/TempCardCharge/Head");
            GridView1.DataBind();

        }
        /// <summary>
        /// 月卡充值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnMonthCard_Click(object sender, EventArgs e)
        {
            string result = "";
            // The effective and expiry dates must both parse, the renewal value must be an integer
            // and the charge a decimal; card number, name, plate and remark are sent untrimmed.
            result = ParkWebService.MonthCardCharge(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtChargeType_41.SelectedValue),
            txtCardNo_41.Text, txtPersonnelName_41.Text, txtCarNum_41.Text, int.Parse(txtCarType_41.SelectedValue.Trim()), DateTime.Parse(txtEffectiveDate_41.Text),
            DateTime.Parse(txtExpireDate_41.Text), int.Parse(txtRenewal_41.Text), decimal.Parse(txtCharge_41.Text),
            txtRemark_41.Text, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/MonthCardCharge/Body", "Integration/MonthCardCharge/Head");
            GridView1.DataBind();

        }
        /// <summary>
        /// 进场时间查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnQueryInTime_Click(object sender, EventArgs e)
        {
            string result = "";
            // Sends the charge type selected in the drop-down together with the untrimmed text of
            // txtNo_42.
            result = ParkWebService.GetInTime(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            int.Parse(txtChargeType_42.SelectedValue), txtNo_42.Text, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetInTime/Body", "Integration/GetInTime/Head");
            GridView1.DataBind();

        }
        /// <summary>
        /// 根据车牌号，获取需交费用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGetFee_Click(object sender, EventArgs e)
        {
            string result = "";
            // Unlike the ParkLPRWS GetFee call in Page_Load, this call also sends a car type,
            // parsed from a text box.
            result = ParkWebService.GetFee(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
            txtCarNum_43.Text.Trim(), int.Parse(txtCarType_43.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetFee/Body", "Integration/GetFee/Head");
            GridView1.DataBind();

        }
        /// <summary>
        /// Looks up admission information for the trimmed plate in txtCarNo_44 and shows the
        /// GetCarAdmissionInfo reply.
        /// </summary>
        protected void btnCarNo_44_Click(object sender, EventArgs e)
        {
            string result = "";
            result = ParkWebService.GetCarAdmissionInfo(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"),
              txtCarNo_44.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;
            GridView1.DataSource = GetDataTableByXMLInfo(result, "Integration/GetCarAdmissionInfo/Body", "Integration/GetCarAdmissionInfo/Head");
            GridView1.DataBind();
        }
    }

}
