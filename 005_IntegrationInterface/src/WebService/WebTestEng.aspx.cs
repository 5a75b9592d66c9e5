/*
 * Drives a test page for the AccessWS web service. Each button handler reads the page's text boxes
 * and check boxes and calls one AccessWS operation with the app key, a yyyyMMddHHmmss timestamp
 * and a StringUnit.UserMd5 signature of a timestamp string joined with the password. It then turns
 * the XML reply into a DataTable bound to GridView1. Most replies go through
 * GetDataTableByXMLInfo, which lists the Body children as rows when the Head's first value is a
 * non-negative integer and otherwise shows the Head itself, while access-security-group replies
 * use a variant that also copies attributes. A reply that cannot be read shows as a one-row
 * ID/Message table holding the raw text. Further helpers build or read head/body XML envelopes,
 * split an int into nibbles and decode base64 images.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Integration.Interface.EntityInterface;

namespace Integration.Interface.WebService
{
    public partial class WebTestEng : System.Web.UI.Page
    {
        /// <summary>
        /// Created with each page instance and shared by every click handler and by the two request
        /// helpers GetResult and GetXMLHeadInfo, which all send their requests through it.
        /// </summary>
        private AccessWS SphinxWebService = new Integration.Interface.WebService.AccessWS();
        /// <summary>
        /// Fixed when the page object is constructed: 14 digits of four-digit year, then month,
        /// day, 24-hour hour, minute and second at two digits each. Only GetXMLHeadInfo reads this
        /// field; every click handler formats DateTime.Now afresh for its own call.
        /// </summary>
        private string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
         

        /// <summary>
        /// Does nothing on load; all requests are started by the click handlers, which read
        /// whatever the user has entered in the panels.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

    

        /// <summary>
        /// 从某个数转换为字节
        /// </summary>
        /// <param name="Num"></param>
        /// <returns></returns>
        public static byte[] intToByte4(int Num)
        {
            // Eight slots, one per 4-bit nibble of the 32-bit input, stored least significant
            // nibble first.
            byte[] bite = new byte[8];
            // a is the 4-bit mask 0xF and b is the shift step, so pass i isolates bits 4i through
            // 4i+3 of Num.
            int a = 0xf;
            int b = 4;

            for (int i = 0; i < 8; i++)
            {
                // Example: Num = 0x1A3 gives masks 0xF, 0xF0, 0xF00 and so on, producing bite =
                // {3, 10, 1, 0, 0, 0, 0, 0}. For i = 7 the mask is 0xF << 28, which is a negative
                // value as an int.
                int tr = a << (b * i);
                int temp = Num & tr;
                // Shifting back moves the isolated nibble into the low four bits so it fits in one
                // byte; for non-negative Num every element ends up in the range 0 to 15.
                temp = temp >> (b * i);
                bite[i] = (byte)temp;
            }

            return bite;
        }


        /// <summary>
        /// 获取结果
        /// </summary>
        private void GetResult()
        {
            string result = "";
            string resule = "";
            System.Xml.XmlDocument resultDoc = new System.Xml.XmlDocument();

            // Builds a head-only envelope. The empty body string means getXMLString appends
            // nothing after the head. The timestamp is a fixed 14-digit literal rather than the
            // page's timestamp field, and the tradaId element carries the operation name
            // getAreaList.
            result = getXMLString(getHead("YOUR_APP_KEY", "YOUR_VALI_CODE", "20120625105733", "getAreaList"), "");
            // Sends the envelope text through the proxy's raw HTTP entry point.
            resule = SphinxWebService.GetHttpRequstResult(result);

            // LoadXml throws XmlException on text that is not well-formed. Nothing here catches
            // it, so such an error would end the request.
            resultDoc.LoadXml(result);

            // HtmlEncode turns angle brackets and ampersands into entities, so the browser shows
            // the XML as visible text instead of treating it as markup.
            Response.Write(HttpUtility.HtmlEncode(resultDoc.InnerXml));
        }

        /// <summary>
        /// 获取Head标记
        /// </summary>
        /// <returns></returns>
        private string getHead(string appKey, string valiCode, string timeStamp, string tradeID)
        {
            // Values are concatenated without escaping, so they must not contain <, > or &.
            // Otherwise the envelope is not well-formed and any later LoadXml on it fails. The
            // element is spelled tradaId, the same name GetRequery matches when reading a head
            // back.
            string headmsg = "<head><appKey>" + appKey + "</appKey><valiCode>" + valiCode + "</valiCode><timeStamp>" + timeStamp + "</timeStamp><tradaId>" + tradeID + "</tradaId></head>";
            return headmsg;
        }

        /// <summary>
        /// 获取Body标记
        /// </summary>
        /// <returns></returns>
        private string getBody(string ebody)
        {
            string bodymsg = "";
            // Null or empty input yields an empty string, so an envelope can omit the body element
            // entirely instead of carrying an empty body pair.
            if (!string.IsNullOrEmpty(ebody))
                bodymsg = "<body>" + ebody + "</body>";
            return bodymsg;
        }

        /// <summary>
        /// 获取结果
        /// </summary>
        /// <param name="head"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        private string getXMLString(string head, string body)
        {
            // The root element is dradarex, while every reader in this page looks under
            // Integration. The two paths are not interchangeable.
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
                                        "<dradarex>" + head + body + "</dradarex>";
        }

 

        /// <summary>
        /// 解析提交请求的XML为DataItem本身对象
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns> 
        private Integration.Interface.EntityInterface.InfoRequestParam GetRequery(string xmlString)
        {
            // Returned in every case. On success it carries the parsed head fields and the body
            // table; on any exception it carries the errCode -1 marker and the message set in the
            // catch.
            Integration.Interface.EntityInterface.InfoRequestParam rqsParam = new InfoRequestParam();
            try
            {
                System.Xml.XmlDocument xmlHeadDoc = new System.Xml.XmlDocument();
                xmlHeadDoc.LoadXml(xmlString);
                // Reads the head from a root named Integration. A document with any other root
                // gives null here, and the head fields keep their defaults.
                System.Xml.XmlNode exception = xmlHeadDoc.SelectSingleNode("/Integration/head");
                System.Xml.XmlNodeList nodeList = null;
                if (exception != null && exception.ChildNodes.Count > 0)
                {
                    nodeList = exception.ChildNodes;
                    foreach (System.Xml.XmlNode node in nodeList)
                    {
                        // Each child can update at most one field, because the name tests exclude
                        // one another. If a name repeats, the last occurrence wins, and children
                        // with other names leave every field unchanged.
                        rqsParam.header.timestamp = node.Name == "timeStamp" ? node.InnerText : rqsParam.header.timestamp;
                        rqsParam.header.tradeId = node.Name == "tradaId" ? node.InnerText : rqsParam.header.tradeId;
                        // int.Parse throws FormatException on a non-numeric or empty errCode. That
                        // lands in the catch and turns the whole result into errCode -1,
                        // discarding any head fields already read.
                        rqsParam.header.errCode = node.Name == "errCode" ? int.Parse(node.InnerText) : rqsParam.header.errCode;
                        rqsParam.header.errMsg = node.Name == "errMsg" ? node.InnerText : rqsParam.header.errMsg;
                    }
                }

                System.Xml.XmlDocument xmlBodyDoc = new System.Xml.XmlDocument();
                xmlBodyDoc.LoadXml(xmlString);
                // The XPath has no leading slash, so it is evaluated from the document node and
                // still matches only a root element named Integration.
                System.Xml.XmlNode BodyexceptionNode = xmlBodyDoc.SelectSingleNode("Integration/body");
                DataTable dt = new DataTable();
                DataRow commRow = null;
                // dr is the single row used when the body holds plain fields instead of item
                // records. It is added only after the loop.
                DataRow dr = dt.NewRow();
                List<string> rowNames = new List<string>();
                if (BodyexceptionNode != null && BodyexceptionNode.ChildNodes.Count > 0)
                { 
                    // Two body shapes are handled. If the body has any item child, each child is
                    // read as a record whose own children become columns of a new row; otherwise
                    // each child is one column of the single row dr. Example:
                    // <item><a>1</a></item><item><a>2</a><b>x</b></item> gives columns a and b and
                    // rows (1, null) and (2, x).
                    for (int i = 0; i < BodyexceptionNode.ChildNodes.Count; i++)
                    {
                        commRow = dt.NewRow();
                        System.Xml.XmlNodeList itemSubList = null;
                        // The test looks at the whole body, not at child i. Once any item exists,
                        // every child, whether named item or not, is treated as a record.
                        itemSubList = BodyexceptionNode.SelectNodes("item");
                        if (itemSubList != null && itemSubList.Count > 0)
                        { 
                            System.Xml.XmlNodeList nodeList2 = BodyexceptionNode.ChildNodes[i].ChildNodes;
                            foreach (System.Xml.XmlNode node in nodeList2)
                            {
                                // rowNames mirrors the table's columns, so a field name seen in an
                                // earlier record reuses its column instead of being added again,
                                // which DataTable would reject.
                                if (!rowNames.Contains(node.Name))
                                {
                                    rowNames.Add(node.Name);
                                    dt.Columns.Add(node.Name);
                                }
                                // An empty element keeps the current cell value, which for a
                                // freshly created row is DBNull.
                                commRow[node.Name] = string.IsNullOrEmpty(node.InnerText) ? commRow[node.Name] : node.InnerText;
                            }
                            // A record contributes a row only once at least one column exists, so
                            // leading records with no child elements add nothing.
                            if (rowNames.Count > 0) dt.Rows.Add(commRow);
                        }
                        else
                        {
                            // Columns.Add throws DuplicateNameException if two plain body children
                            // share a name. The catch then reports the whole request as badly
                            // formatted.
                            dt.Columns.Add(BodyexceptionNode.ChildNodes[i].Name);
                            dr[BodyexceptionNode.ChildNodes[i].Name] = string.IsNullOrEmpty(BodyexceptionNode.ChildNodes[i].InnerText) ? dr[BodyexceptionNode.ChildNodes[i].Name] : BodyexceptionNode.ChildNodes[i].InnerText;
                        }
                    }
                    // rowNames is empty when the plain-field path ran, or when no record had child
                    // elements. In both cases dr is added as the table's only row.
                    if (!(rowNames.Count > 0))
                    {
                        dt.Rows.Add(dr);
                    } 
                } 
                // When the body is missing or has no children, dtbody is a table with no columns
                // and no rows.
                rqsParam.dtbody = dt;
            }
            catch (Exception ex)
            {
                // Logs the XML text that failed to parse before marking the result. The caller
                // sees only errCode -1 and the fixed message.
                ErrorLog.Write(string.Format("解析提交请求的XML数据异常，解析方法为：GetRequery，解析字符串为：{0}", xmlString, "解析错误信息：" + ex.Message + ex.Source));
                rqsParam.header.errCode = -1;
                rqsParam.header.errMsg = "请求的XML数据格式不正确";
            }
            return rqsParam;
        }

        private void ResultInfo(string tradaId, string body)
        {
        }

        /// <summary>
        /// 解析XML获取表中记录（除第一个节点）
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private DataTable GetDataTableByXMLBodyInfo(string resource, string node)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // LoadXml is not guarded here, so malformed text reaches the caller as an
            // XmlException.
            xmlDoc.LoadXml(resource);
            // node is an XPath evaluated against the whole document. Every matching element
            // becomes a column of one shared row, not a row of its own.
            System.Xml.XmlNodeList nodelist = xmlDoc.SelectNodes(node);
            DataTable dt = new DataTable();
            DataRow dr = dt.NewRow();
            List<string> rowNames = new List<string>();
            if (nodelist != null && nodelist.Count > 0)
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    // Elements sharing a name share a column, and a later non-empty value
                    // overwrites an earlier one. Example: matches <a>1</a>, <a></a> and <b>2</b>
                    // give one row a=1, b=2, because the empty a leaves 1 in place.
                    if (!dt.Columns.Contains(nodelist[i].Name))
                    {
                        dt.Columns.Add(nodelist[i].Name);
                    }
                    dr[nodelist[i].Name] = string.IsNullOrEmpty(nodelist[i].InnerText) ? dr[nodelist[i].Name] : nodelist[i].InnerText;
                }
                // With at least one match the table gets exactly one row. With none it has no
                // columns and no rows.
                if (!(rowNames.Count > 0))
                {
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        /// <summary>
        /// 解析XML获取表中记录
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private DataTable GetDataTableByXML(string resource, string node)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(resource);
            // Each matched element is one record: its child nodes become columns and their text
            // becomes the cells of that record's row.
            System.Xml.XmlNodeList nodelist = xmlDoc.SelectNodes(node);
            DataTable dt = new DataTable();
            List<string> rowNames = new List<string>();
            if (nodelist != null && nodelist.Count > 0)
            { 
                foreach (System.Xml.XmlNode item in nodelist)
                {
                    // Matched elements with no child nodes are skipped instead of producing blank
                    // rows.
                    if (item != null && item.ChildNodes.Count > 0)
                    { 
                        DataRow dr = dt.NewRow();
                        for (int i = 0; i < item.ChildNodes.Count; i++)
                        {
                            // Columns accumulate across records, so a field missing from a record
                            // leaves DBNull in that row. Example: records <r><a>1</a></r> and
                            // <r><b>2</b></r> give columns a and b and rows (1, null) and (null,
                            // 2).
                            if (!dt.Columns.Contains(item.ChildNodes[i].Name))
                            {
                                dt.Columns.Add(item.ChildNodes[i].Name);
                            }
                            dr[item.ChildNodes[i].Name] = string.IsNullOrEmpty(item.ChildNodes[i].InnerText) ? dr[item.ChildNodes[i].Name] : item.ChildNodes[i].InnerText;
                        }
                        if (!(rowNames.Count > 0))
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// 解析XML获取InfoRequestParam对象
        /// </summary>
        /// <param name="tradaId"></param>
        /// <param name="body"></param>
        /// <param name="result"></param>
        /// <returns></returns> 
        private InfoRequestParam GetXMLHeadInfo(string tradaId, string body, out string result)
        {
            string appKey = txtAppKey.Text;
            // Hashes the page's construction-time timestamp joined with the password.
            // HashPasswordForStoringInConfigFile returns the MD5 digest as uppercase hexadecimal
            // text.
            string pwd = FormsAuthentication.HashPasswordForStoringInConfigFile(timestamp + txtPwd.Text, "MD5");
            string xmlString = "";
            // The out parameter receives the raw reply before parsing, so callers get the text
            // alongside the parsed head.
            result = SphinxWebService.GetHttpRequstResult(xmlString);
            Integration.Interface.EntityInterface.InfoRequestParam infoRequestParam = new Integration.Interface.EntityInterface.InfoRequestParam();

            System.Xml.XmlDocument xmlHeadDoc = new System.Xml.XmlDocument();
            xmlHeadDoc.LoadXml(result);
            // The head is looked up under the operation's own element. For example, tradaId
            // GetAreas gives /Integration/GetAreas/Head, matching the paths the click handlers
            // pass; Head is capitalised here, unlike the lowercase head in GetRequery.
            System.Xml.XmlNode exception = xmlHeadDoc.SelectSingleNode("/Integration/" + tradaId + "/Head");
            System.Xml.XmlNodeList nodeList = null;
            if (exception != null && exception.ChildNodes.Count > 0)
            {
                nodeList = exception.ChildNodes;
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    // Only errCode and errMsg are read, and other head children leave the object
                    // untouched. A non-numeric errCode throws FormatException out of this method,
                    // since nothing here catches it.
                    infoRequestParam.header.errCode = node.Name == "errCode" ? int.Parse(node.InnerText) : infoRequestParam.header.errCode;
                    infoRequestParam.header.errMsg = node.Name == "errMsg" ? node.InnerText : infoRequestParam.header.errMsg;
                }
            }

            return infoRequestParam;
        }

        /// <summary>
        /// 解析XML获取表中记录
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="node"></param>
        /// <param name="head"></param>
        /// <returns></returns>
        private DataTable GetDataTableByXMLInfo(string resource, string node, string head)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // dt is declared outside the try so that the catch can fill the same table with the
            // fallback row.
            DataTable dt = new DataTable();
            try
            {
                xmlDoc.LoadXml(resource);
                // node selects the reply's Body element and head selects its Head element. Callers
                // pass them as Integration/<Operation>/Body and Integration/<Operation>/Head.
                System.Xml.XmlNode nodelist = xmlDoc.SelectSingleNode(node);

                //获取第一个节点的值
                System.Xml.XmlNode nodeHead = xmlDoc.SelectSingleNode(head);

                DataRow dr = null;
                List<string> rowNames = new List<string>();
                // Body rows are listed only when Body has children and the Head's first child
                // parses as an integer of zero or more. Because && short-circuits, the Head is
                // dereferenced only when Body has children; a missing Head or a non-numeric first
                // value then throws into the catch. Example: Head starting with 0 and a Body with
                // two records shows two rows, while a Head starting with -1 shows the Head row
                // instead.
                if (nodelist != null && nodelist.ChildNodes.Count > 0 && int.Parse(nodeHead.ChildNodes[0].InnerText) >= 0)
                {
                    for (int i = 0; i < nodelist.ChildNodes.Count; i++)
                    {
                        // Each Body child becomes one row. Its children are the columns, and each
                        // column is added the first time its name appears in any record.
                        dr = dt.NewRow();
                        for (int j = 0; j < nodelist.ChildNodes[i].ChildNodes.Count; j++)
                        {
                            if (!dt.Columns.Contains(nodelist.ChildNodes[i].ChildNodes[j].Name))
                            {
                                dt.Columns.Add(nodelist.ChildNodes[i].ChildNodes[j].Name);
                            }
                            // Here empty text is stored as an empty string, so a field that is
                            // present but blank shows as empty. A field absent from a record stays
                            // DBNull.
                            dr[nodelist.ChildNodes[i].ChildNodes[j].Name] = string.IsNullOrEmpty(nodelist.ChildNodes[i].ChildNodes[j].InnerText) ? "" : nodelist.ChildNodes[i].ChildNodes[j].InnerText;
                        }
                        if (!(rowNames.Count > 0))
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
                else
                { 
                    // Fallback shape: one row whose columns are the Head's children, so the grid
                    // shows whatever status values the Head carries.
                    dr = dt.NewRow();

                    // If the Head is also missing, nodelist becomes null and the loop below
                    // throws. The catch turns that into the raw-reply row.
                    nodelist = xmlDoc.SelectSingleNode(head);
                     
                    for (int i = 0; i < nodelist.ChildNodes.Count; i++)
                    {
                        if (!dt.Columns.Contains(nodelist.ChildNodes[i].Name))
                        {
                            dt.Columns.Add(nodelist.ChildNodes[i].Name);
                        }
                        // A repeated Head child name reuses its column, and a later non-empty
                        // value replaces the earlier one.
                        dr[nodelist.ChildNodes[i].Name] = string.IsNullOrEmpty(nodelist.ChildNodes[i].InnerText) ? dr[nodelist.ChildNodes[i].Name] : nodelist.ChildNodes[i].InnerText;
                    }
                    if (!(rowNames.Count > 0))
                    {
                        dt.Rows.Add(dr);
                    }
                }

                return dt;
            }
            catch (Exception)
            { 
                // Any failure ends here, such as malformed XML, a missing Head or a non-integer
                // first Head value. The result is a single row with ID 1 and the complete reply
                // text as Message, so the grid still shows what came back.
                DataRow dr = dt.NewRow(); 
                dt.Columns.Add("ID");
                dt.Columns.Add("Message");
                dr["ID"] = "1";
                dr["Message"] =  resource ;
                dt.Rows.Add(dr);
                return dt;
            }
        }


        /// <summary>
        /// Same fallback and error handling as GetDataTableByXMLInfo, but without the Head status
        /// check and with one more nesting level. Body holds groups, each group holds members, and
        /// every member becomes a row that also carries its group's attributes.
        /// </summary>
        private DataTable GetDataTableByXMLInfoForGetAccessSecurityGroups(string resource, string node, string head)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            DataTable dt = new DataTable();
            try
            {
                xmlDoc.LoadXml(resource);
                System.Xml.XmlNode nodelist = xmlDoc.SelectSingleNode(node);
                
                DataRow dr = null;
                List<string> rowNames = new List<string>();
                if (nodelist != null && nodelist.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < nodelist.ChildNodes.Count; i++)
                    {
                        // A group with no child nodes produces no row at all, so its attributes
                        // never appear in the table.
                        for (int j = 0; j < nodelist.ChildNodes[i].ChildNodes.Count; j++)
                        {
                            dr = dt.NewRow();
                            // The group's attributes are copied onto each member's row, so they
                            // repeat once per member. Example: <g
                            // id="3"><m><x>1</x></m><m><x>2</x></m></g> yields columns id and x
                            // and rows (3, 1) and (3, 2).
                            for (int k = 0; k < nodelist.ChildNodes[i].Attributes.Count; k++)
                            {

                                if (!dt.Columns.Contains(nodelist.ChildNodes[i].Attributes[k].Name))
                                {
                                    dt.Columns.Add(nodelist.ChildNodes[i].Attributes[k].Name);
                                }
                                // For an attribute, InnerText is its value. An empty value leaves
                                // the cell DBNull.
                                dr[nodelist.ChildNodes[i].Attributes[k].Name] = string.IsNullOrEmpty(nodelist.ChildNodes[i].Attributes[k].InnerText) ? dr[nodelist.ChildNodes[i].Attributes[k].Name] : nodelist.ChildNodes[i].Attributes[k].InnerText;
                            }

                            // Member fields and group attributes share one column set. A member
                            // field with the same name as an attribute writes into that column
                            // and, when non-empty, replaces the attribute's value in that row.
                            for (int t = 0; t < nodelist.ChildNodes[i].ChildNodes[j].ChildNodes.Count; t++)
                            {
                                if (!dt.Columns.Contains(nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].Name))
                                {
                                    dt.Columns.Add(nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].Name);
                                }
                                dr[nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].Name] = string.IsNullOrEmpty(nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].InnerText) ? dr[nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].Name] : nodelist.ChildNodes[i].ChildNodes[j].ChildNodes[t].InnerText;
                            }

                            if (!(rowNames.Count > 0))
                            {
                                dt.Rows.Add(dr);
                            }
                        } 
                    }
                }
                else
                {
                    // Without Body children, the Head's children form the single row; no Head
                    // value is checked on this path.
                    dr = dt.NewRow();

                    nodelist = xmlDoc.SelectSingleNode(head);

                    for (int i = 0; i < nodelist.ChildNodes.Count; i++)
                    {
                        if (!dt.Columns.Contains(nodelist.ChildNodes[i].Name))
                        {
                            dt.Columns.Add(nodelist.ChildNodes[i].Name);
                        }
                        dr[nodelist.ChildNodes[i].Name] = string.IsNullOrEmpty(nodelist.ChildNodes[i].InnerText) ? dr[nodelist.ChildNodes[i].Name] : nodelist.ChildNodes[i].InnerText;
                    }
                    if (!(rowNames.Count > 0))
                    {
                        dt.Rows.Add(dr);
                    }
                }

                return dt;
            }
            catch (Exception)
            {
                // Same raw-reply fallback row as in GetDataTableByXMLInfo, built on the table the
                // try may already have started.
                DataRow dr = dt.NewRow();
                dt.Columns.Add("ID");
                dt.Columns.Add("Message");
                dr["ID"] = "1";
                dr["Message"] = resource;
                dt.Rows.Add(dr);
                return dt;
            }
        }

 
        public System.Drawing.Image ShowBase64Image(string base64String)
        {
            try
            {
                // FromBase64String throws FormatException on text that is not valid base64, and
                // the catch turns that into a null return.
                byte[] arr = Convert.FromBase64String(base64String);
                // The stream is not disposed here, because the returned Image keeps reading from
                // its stream for as long as the image is in use.
                MemoryStream ms = new MemoryStream(arr, 0, arr.Length);
                ms.Write(arr, 0, arr.Length);
                // The second argument makes GDI+ use colour management embedded in the image. Data
                // that is not a recognised image format raises ArgumentException, which is also
                // caught, so callers must handle null.
                return System.Drawing.Image.FromStream(ms, true);

            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Pattern shared by the click handlers: trim the inputs, parse the numeric boxes with
        /// int.Parse, send app key, timestamp and signature, then bind the parsed reply to
        /// GridView1.
        /// </summary>
        protected void btnGetDepartments_Click(object sender, EventArgs e)
        {
            string resource = "";

            // int.Parse throws FormatException on an empty or non-numeric department ID before the
            // service is called. The signature is StringUnit.UserMd5 of a freshly formatted
            // timestamp joined with the trimmed password.
            resource = SphinxWebService.GetDepartments(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_1.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // The Body and Head paths must name the same operation element that the reply uses. On
            // a mismatch no Body is found, and the grid falls back to the Head row or to the
            // raw-reply row.
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetDepartments/Body", "Integration/GetDepartments/Head");
            GridView1.DataBind();
        }

        protected void btnGetDeptAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends the department ID from the second panel. The reply goes through the standard
            // reader, not the attribute-aware one.
            resource = SphinxWebService.GetDeptAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_2.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetDeptAccessSecurityGroups/Body", "Integration/GetDeptAccessSecurityGroups/Head");
            GridView1.DataBind();
        }

        protected void btnGetGroups_Click(object sender, EventArgs e)
        {
            string resource = "";

            // txtGroupID_3 must hold an integer, or int.Parse throws before any request is sent.
            resource = SphinxWebService.GetGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtGroupID_3.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetGroups/Body", "Integration/GetGroups/Head");
            GridView1.DataBind();
        }


        protected void btnGetAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string resource = "";

            // The security group ID from panel 4 is parsed as an integer.
            resource = SphinxWebService.GetAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSecurityGroupID_4.Text.Trim()),StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // Only this handler uses the attribute-aware reader, so group attributes appear beside
            // each member's fields in the grid.
            GridView1.DataSource = GetDataTableByXMLInfoForGetAccessSecurityGroups(resource, "Integration/GetAccessSecurityGroups/Body", "Integration/GetAccessSecurityGroups/Head");
            GridView1.DataBind();
        }

        protected void BtnPersonInfo_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends a person ID, a department ID and the sub-department check box. Both IDs must
            // parse as integers.
            resource = SphinxWebService.GetPersonInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_5.Text.Trim()), int.Parse(txtDeptID_5.Text.Trim()), cbxIncludeSubDept_5.Checked, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetPersonInfos/Body", "Integration/GetPersonInfos/Head");
            GridView1.DataBind();
        }

 

        protected void btnCardInfo_Click(object sender, EventArgs e)
        {
            string resource = "";

            // The card ID is passed as trimmed text without parsing, so it may be empty; the
            // person ID must still be an integer.
            resource = SphinxWebService.GetCardInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_6.Text.Trim()), txtCardID_6.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetCardInfos/Body", "Integration/GetCardInfos/Head");
            GridView1.DataBind();
        }

        protected void btnGetPersonCardInfos_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends a start and an end person ID as integers, taken from the two boxes of panel 7.
            resource = SphinxWebService.GetPersonCardInfos(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtStartPersonnalID_7.Text.Trim()), int.Parse(txtEndPersonnalID_7.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetPersonCardInfos/Body", "Integration/GetPersonCardInfos/Head");
            GridView1.DataBind();

        }

        protected void btnGetPersonCardInfosByDeptID_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Paged department query: page index and page size come from text boxes, and the two
            // check boxes choose sub-department inclusion and whether photos are returned.
            resource = SphinxWebService.GetPersonCardInfosByDeptID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_9.Text.Trim()), cbxIncludeSubDept_9.Checked, cbxIsReturnPhoto_9.Checked, int.Parse(txtPageIdx_9.Text.Trim()), int.Parse(txtNumPerPage_9.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetPersonCardInfosByDeptID/Body", "Integration/GetPersonCardInfosByDeptID/Head");
            GridView1.DataBind();
        }

        protected void btnGetPersonAccessSecurityGroups_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends one person ID from panel 10.
            resource = SphinxWebService.GetPersonAccessSecurityGroups(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_10.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            
            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetPersonAccessSecurityGroups/Body", "Integration/GetPersonAccessSecurityGroups/Head");
            GridView1.DataBind();
        }

        protected void btnGetControllers_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Controller lookup keyed by line ID and DPU ID, both integers.
            resource = SphinxWebService.GetControllers(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_11.Text.Trim()), int.Parse(txtDpuID_11.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetControllers/Body", "Integration/GetControllers/Head");
            GridView1.DataBind();
        }

        protected void btnGetControllerDots_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Adds the dot ID as a third integer key after line and DPU.
            resource = SphinxWebService.GetControllerDots(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_12.Text.Trim()), int.Parse(txtDpuID_12.Text.Trim()), int.Parse(txtDotID_12.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetControllerDots/Body", "Integration/GetControllerDots/Head");
            GridView1.DataBind();
        }

        protected void btnChangeOneDotStatus_Click(object sender, EventArgs e)
        {
            string resource = "";
             
            // The status is an integer from a text box, and cbxBacktoNormal_13 is passed as a flag
            // beside it. All four numeric boxes must parse.
            resource = SphinxWebService.ChangeOneDotStatus(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_13.Text.Trim()), int.Parse(txtDpuID_13.Text.Trim()), int.Parse(txtDotID_13.Text.Trim()), int.Parse(txtStatus_13.Text.Trim()), cbxBacktoNormal_13.Checked,StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/ChangeOneDotStatus/Body", "Integration/ChangeOneDotStatus/Head");
            GridView1.DataBind();
        }

        protected void btnIsUsedCard_Click(object sender, EventArgs e)
        {
            string resource = "";
             
            // The card number is passed as trimmed text.
            resource = SphinxWebService.IsUsedCard(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), txtCardID_14.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/IsUsedCard/Body", "Integration/IsUsedCard/Head");
            GridView1.DataBind();
        }

        protected void btnDownloadControllerAllParameters_Click(object sender, EventArgs e)
        {
            string resource = "";
             
            // Sends line ID and DPU ID, both integers from panel 15.
            resource = SphinxWebService.DownloadControllerAllParameters(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtLineID_15.Text.Trim()), int.Parse(txtDpuID_15.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DownloadControllerAllParameters/Body", "Integration/DownloadControllerAllParameters/Head");
            GridView1.DataBind();
        }

        protected void btnDeptOperations_Click(object sender, EventArgs e)
        {
            string resource = "";
             
            // txtType_16 is an integer that selects the operation kind; the department ID and name
            // are sent with it.
            resource = SphinxWebService.DeptOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_16.Text.Trim()), int.Parse(txtDeptID_16.Text.Trim()), txtDeptName_16.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DeptOperations/Body", "Integration/DeptOperations/Head");
            GridView1.DataBind();
        }
        protected void btnDeptOperationsByCode_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends the type as an integer and the department code, name, parent code and remark
            // as trimmed text.
            resource = SphinxWebService.DeptOperationsByDeptCode(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_44.Text.Trim()), txtDeptCode_44.Text.Trim(), txtDeptName_44.Text.Trim(), txtParentDeptCode_44.Text.Trim(),txtRemark_44.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // Calls DeptOperationsByDeptCode but reads the reply under the DeptOperations element,
            // so rows appear only if the reply uses that element name.
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DeptOperations/Body", "Integration/DeptOperations/Head");
            GridView1.DataBind();
        }

        protected void btnPersonOperations_Click(object sender, EventArgs e)
        {
            string resource = "";

            // FileName is empty when no file was chosen, and that decides below whether photo
            // bytes are sent.
            string photo_1_7 = FileUpload_17.PostedFile.FileName;
            byte[] photoPathByte = null;
            if (!string.IsNullOrEmpty(photo_1_7))
            {
                Stream FStream = FileUpload_17.PostedFile.InputStream;
                // The buffer is sized from the upload stream's length, filled by a Read call, and
                // the stream is closed right after.
                photoPathByte = new byte[FStream.Length];
                FStream.Read(photoPathByte, 0, photoPathByte.Length);
                FStream.Close();
            }

            // Sends null for the photo when no file was uploaded and otherwise the file's bytes.
            // Every numeric box in this list must parse or the call never happens; gender comes
            // from an HTML select's Value.
            resource = SphinxWebService.PersonOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_17.Text.Trim()), int.Parse(txtPersonnalID_17.Text.Trim()),
                                                        int.Parse(txtDeptID_17.Text.Trim()), int.Parse(txtGroupID_17.Text.Trim()), txtLastName_17.Text.Trim(), txtFirstName_17.Text.Trim(), txtPersonnalCode_17.Text.Trim(), selectGender_17.Value.Trim(), txtIDCard_17.Text.Trim(), txtBirthday_17.Text.Trim(),
                                                        cbxMarriage_17.Checked, txtNativeplace_17.Text.Trim(), txtNation_17.Text.Trim(), txtAccessionDate_17.Text.Trim(), txtDimissionDate_17.Text.Trim(), txtDuty_17.Text.Trim(), txtDiploma_17.Text.Trim(), txtSchool_17.Text.Trim(), txtSpeciality_17.Text.Trim(),
                                                        txtAddress_17.Text.Trim(), txtPhone_17.Text.Trim(), txtEmail_17.Text.Trim(), txtRemark_17.Text.Trim(), int.Parse(txtFloorNumber_17.Text.Trim()),
                                                        cbxHasPhoto_17.Checked, cbxIsLose_17.Checked, cbxIsStop_17.Checked, cbxIsVisitor_17.Checked, txtMeetingPerson_17.Text.Trim(), txtPurpose_17.Text.Trim(),
                                                        string.IsNullOrEmpty(photo_1_7) ? null : photoPathByte, "",StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/PersonOperations/Body", "Integration/PersonOperations/Head");
            GridView1.DataBind();
        }


        protected void btnDeletePersonInfo_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends one person ID from panel 18.
            resource = SphinxWebService.DeletePersonInfo(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_18.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DeletePersonInfo/Body", "Integration/DeletePersonInfo/Head");
            GridView1.DataBind();
        }

        protected void btnEditPersonnalCardOperations_Click(object sender, EventArgs e)
        {
            string resource = "";
            DateTime EndTime = DateTime.MinValue;
            // An empty end time becomes DateTime.MinValue, which is formatted below as 0001-01-01
            // 00:00:00. Otherwise DateTime.Parse reads the text in the server's current culture
            // and throws on text it cannot parse.
            if (string.IsNullOrEmpty(txtEndTime_19.Text.Trim()))
            {
                EndTime = DateTime.MinValue;
            }
            else
            {
                EndTime = DateTime.Parse(txtEndTime_19.Text.Trim());
            }
            // Besides the parsed end time, the last card event time and the temporary-card start
            // and end times are sent as raw trimmed text, unparsed. Type, person, area, PIN ID,
            // deactivate days and custom ID must all be integers.
            resource = SphinxWebService.EditPersonnelCardOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_19.Text.Trim()), int.Parse(txtPersonnalID_19.Text.Trim()),
                                txtCardNo_19.Text.Trim(), EndTime.ToString("yyyy-MM-dd HH:mm:ss"), int.Parse(txtAreaID_19.Text.Trim()), int.Parse(txtCardPINID_19.Text.Trim()),
                                cbxIsTemp_19.Checked, cbxIsSpecial_19.Checked, cbxIsFirst_19.Checked, cbxIsArea_19.Checked, cbxDeactivate_19.Checked, int.Parse(txtDeactivateDays_19.Text.Trim()), txtLastCardEVTime_19.Text.Trim(), txtCardPIN_19.Text.Trim(), "",
                                txtTempCardStartTime_19.Text.Trim(), txtTempCardEndTime_19.Text.Trim(), int.Parse(txtCustomID_19.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/EditPersonnalCardOperations/Body", "Integration/EditPersonnalCardOperations/Head");
            GridView1.DataBind();
        }

        protected void btnPersonnalCardOperations_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends a type and a person ID, both integers from panel 20.
            resource = SphinxWebService.PersonnelCardOperations(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_20.Text.Trim()), int.Parse(txtPersonnalID_20.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/PersonnalCardOperations/Body", "Integration/PersonnalCardOperations/Head");
            GridView1.DataBind();
        }

        protected void btnPastePersonATG_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends a source and a destination person ID, both parsed as integers.
            resource = SphinxWebService.PastePersonATG(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSourcePersonnalID_21.Text.Trim()), int.Parse(txtDestPersonnalID_21.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/PastePersonATG/Body", "Integration/PastePersonATG/Head");
            GridView1.DataBind();
        }

        protected void btnPastePersonATGFromDept_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends a department ID and a person ID from panel 22.
            resource = SphinxWebService.PastePersonATGFromDept(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_22.Text.Trim()), int.Parse(txtPersonnalID_22.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/PastePersonATGFromDept/Body", "Integration/PastePersonATGFromDept/Head");
            GridView1.DataBind();
        }

        protected void btnApplyDeptATG_Click(object sender, EventArgs e)
        {
            string resource = "";

            // The fourth argument is the constant 1, not a value read from the page.
            resource = SphinxWebService.ApplyDeptATG(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_23.Text.Trim()), cbxIncludeSubDept_23.Checked, 1, StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/ApplyDeptATG/Body", "Integration/ApplyDeptATG/Head");
            GridView1.DataBind();
        }

        protected void btnOperateDeptSecurityGroupID_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Type, department ID and security group ID are all integers read from panel 24.
            resource = SphinxWebService.OperateDeptSecurityGroupID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_24.Text.Trim()), int.Parse(txtDeptID_24.Text.Trim()), int.Parse(txtSecurityGroupID_24.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/OperateDeptSecurityGroupID/Body", "Integration/OperateDeptSecurityGroupID/Head");
            GridView1.DataBind();
        }

        protected void btnOperatePersonSecurityGroupID_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Type, person ID and security group ID are all integers read from panel 25.
            resource = SphinxWebService.OperatePersonSecurityGroupID(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtType_25.Text.Trim()), int.Parse(txtPersonnalID_25.Text.Trim()), int.Parse(txtSecurityGroupID_25.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/OperatePersonSecurityGroupID/Body", "Integration/OperatePersonSecurityGroupID/Head");
            GridView1.DataBind();
        }

        protected void btnDownloadDPUByPersonnel_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Sends one person ID from panel 26.
            resource = SphinxWebService.DownloadDPUByPersonnel(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtPersonnalID_26.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
            
            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DownloadDPUByPersonnel/Body", "Integration/DownloadDPUByPersonnel/Head");
            GridView1.DataBind();
        }

        protected void btnDownloadDPUBySecurityGroup_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends one security group ID from panel 27.
            resource = SphinxWebService.DownloadDPUBySecurityGroup(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtSecurityGroupID_27.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/DownloadDPUBySecurityGroup/Body", "Integration/DownloadDPUBySecurityGroup/Head");
            GridView1.DataBind();
        }


        protected void btnGetTransCardLog_Click(object sender, EventArgs e)
        {
            string resource = "";
            DateTime startTime = DateTime.MinValue;
            // Both ends of the range follow the same rule: blank becomes DateTime.MinValue, and
            // anything else goes through DateTime.Parse, which throws on unparseable text.
            if (string.IsNullOrEmpty(txtStartTime_28.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_28.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_28.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_28.Text.Trim());
            }
            // Dates are sent as yyyy-MM-dd HH:mm:ss text, and the person, line, DPU and dot IDs
            // must all parse as integers.
            resource = SphinxWebService.GetTransCardLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtPersonnalID_28.Text.Trim()), int.Parse(txtLineID_28.Text.Trim()), int.Parse(txtDpuID_28.Text.Trim()), int.Parse(txtDotID_28.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransCardLog/Body", "Integration/GetTransCardLog/Head");
            GridView1.DataBind();
        }

        protected void btnGetTransEventLog_Click(object sender, EventArgs e)
        {
            string resource = "";

            DateTime startTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtStartTime_29.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_29.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_29.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_29.Text.Trim());
            }

            // Same date handling as the card-log handler, but with no person ID; line, DPU and dot
            // IDs must be integers.
            resource = SphinxWebService.GetTransEventLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtLineID_29.Text.Trim()), int.Parse(txtDpuID_29.Text.Trim()), int.Parse(txtDotID_29.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransEventLog/Body", "Integration/GetTransEventLog/Head");
            GridView1.DataBind();
        }

        protected void btnUserLogin_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Needs no input beyond the app key and password boxes: only the key, timestamp and
            // signature are sent.
            resource = SphinxWebService.UserLogin(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/UserLogin/Body", "Integration/UserLogin/Head");
            GridView1.DataBind();
        }

        protected void btnGetTransCardLogPage_Click(object sender, EventArgs e)
        {
            string resource = "";
            DateTime startTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtStartTime_31.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_31.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_31.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_31.Text.Trim());
            }
            // Paged variant of the card-log call: it adds a language string plus page index and
            // page size.
            resource = SphinxWebService.GetTransCardLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtPersonnalID_31.Text.Trim()), int.Parse(txtLineID_31.Text.Trim()), int.Parse(txtDpuID_31.Text.Trim()), int.Parse(txtDotID_31.Text.Trim()),
                                                        txtLanguage_31.Text.Trim(), int.Parse(txtPageIdx_31.Text.Trim()), int.Parse(txtNumPerPage_31.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // The paged reply is read under the GetTransCardLog element, the same path as the
            // unpaged handler.
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransCardLog/Body", "Integration/GetTransCardLog/Head");
            GridView1.DataBind();
        }

        protected void btnGetTransEventLogPage_Click(object sender, EventArgs e)
        {
            string resource = "";

            DateTime startTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtStartTime_32.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_32.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_32.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_32.Text.Trim());
            }

            // Paged event-log call: a language string, page index and page size follow the line,
            // DPU and dot IDs.
            resource = SphinxWebService.GetTransEventLogPagination(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtLineID_32.Text.Trim()), int.Parse(txtDpuID_32.Text.Trim()), int.Parse(txtDotID_32.Text.Trim()), 
                                                        txtLanguage_32.Text.Trim(), int.Parse(txtPageIdx_32.Text.Trim()), int.Parse(txtNumPerPage_32.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // Read under the GetTransEventLog element, like the unpaged event-log handler.
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransEventLog/Body", "Integration/GetTransEventLog/Head");
            GridView1.DataBind();
        }

        protected void btnGetTransEventRealTimeLog_Click(object sender, EventArgs e)
        {
            string resource = "";

            DateTime startTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtStartTime_34.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_34.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_34.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_34.Text.Trim());
            }

            // txtAutoID_34 is parsed untrimmed; int.Parse still accepts leading and trailing white
            // space by default. The reply is read under GetTransEventLog.
            resource = SphinxWebService.GetTransEventRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtLineID_34.Text.Trim()), int.Parse(txtDPUID_34.Text.Trim()), int.Parse(txtDotID_34.Text.Trim()),
                                                        int.Parse(txtNum_34.Text.Trim()), txtLanguage_34.Text.Trim(), int.Parse(txtAutoID_34.Text), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransEventLog/Body", "Integration/GetTransEventLog/Head");
            GridView1.DataBind();
        }

        protected void btnGetTransCardRealTimeLog_Click(object sender, EventArgs e)
        {
            string resource = "";

            DateTime startTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtStartTime_35.Text.Trim()))
            {
                startTime = DateTime.MinValue;
            }
            else
            {
                startTime = DateTime.Parse(txtStartTime_35.Text.Trim());
            }
            DateTime endTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(txtEndTime_35.Text.Trim()))
            {
                endTime = DateTime.MinValue;
            }
            else
            {
                endTime = DateTime.Parse(txtEndTime_35.Text.Trim());
            }

            // Adds a person ID and a count before the language and the untrimmed auto ID. The
            // reply is read under GetTransCardLog.
            resource = SphinxWebService.GetTransCardRealTimeLog(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                        int.Parse(txtLineID_35.Text.Trim()), int.Parse(txtPersonnalID_35.Text.Trim()), int.Parse(txtDpuID_35.Text.Trim()), int.Parse(txtDotID_35.Text.Trim()),
                                                        int.Parse(txtNum_35.Text.Trim()), txtLanguage_35.Text.Trim(), int.Parse(txtAutoID_35.Text), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetTransCardLog/Body", "Integration/GetTransCardLog/Head");
            GridView1.DataBind();
        }

        protected void txtDotID_29_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends one area ID from panel 33.
        /// </summary>
        protected void btnGetAreas_Click(object sender, EventArgs e)
        {
            string resource = "";

            resource = SphinxWebService.GetAreas(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtAreaID_33.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetAreas/Body", "Integration/GetAreas/Head");
            GridView1.DataBind();
        }

        protected void btnGetTimeDetail_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Start and end times go through DateTime.Parse and are passed as DateTime values, so
            // an empty box here throws instead of defaulting to DateTime.MinValue as in the log
            // handlers.
            resource = SphinxWebService.GetTimeDetailReport(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_36.Text.Trim()), DateTime.Parse(txtStartTime_36.Text.Trim()), DateTime.Parse(txtEndTime_36.Text.Trim()), int.Parse(txtPageIdx_36.Text.Trim()), int.Parse(txtNumPerPage_36.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            // Reply read under TimeDetailReport, without the Get prefix of the service method's
            // name.
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/TimeDetailReport/Body", "Integration/TimeDetailReport/Head");
            GridView1.DataBind();
        }

        protected void btnGetTimeDayReport_Click(object sender, EventArgs e)
        {
            string resource = "";
              
            // Takes a single parsed date instead of a range, along with department, page index and
            // page size.
            resource = SphinxWebService.GetTimeDayReport(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_37.Text.Trim()), DateTime.Parse(txtDate_37.Text.Trim()), int.Parse(txtPageIdx_37.Text.Trim()), int.Parse(txtNumPerPage_37.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/TimeDayReport/Body", "Integration/TimeDayReport/Head");
            GridView1.DataBind();
        }

        protected void btnGetTimeMonthReport_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Same shape as the day report: one parsed date, department, page index and page size.
            // The reply is read under TimeMonthReport.
            resource = SphinxWebService.GetTimeMonthReport(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_38.Text.Trim()), DateTime.Parse(txtDate_38.Text.Trim()), int.Parse(txtPageIdx_38.Text.Trim()), int.Parse(txtNumPerPage_38.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/TimeMonthReport/Body", "Integration/TimeMonthReport/Head");
            GridView1.DataBind();
        }

        protected void btnGetTimeStatistic_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Start and end dates are both parsed with DateTime.Parse, so either box left empty
            // throws before the call.
            resource = SphinxWebService.GetTimeStatistic(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_39.Text.Trim()), DateTime.Parse(txtStartDate_39.Text.Trim()), DateTime.Parse(txtEndDate_39.Text.Trim()), int.Parse(txtPageIdx_39.Text.Trim()), int.Parse(txtNumPerPage_39.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/TimeStatistic/Body", "Integration/TimeStatistic/Head");
            GridView1.DataBind();
        }

        protected void btnGetTimeCollect_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // txtNumPerPages_40 supplies the page size. The reply is read under TimeCollectReport.
            resource = SphinxWebService.GetTimeCollectReport(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtDeptID_40.Text.Trim()), DateTime.Parse(txtStartDate_40.Text.Trim()), DateTime.Parse(txtEndDate_40.Text.Trim()), int.Parse(txtPageIdx_40.Text.Trim()), int.Parse(txtNumPerPages_40.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/TimeCollectReport/Body", "Integration/TimeCollectReport/Head");
            GridView1.DataBind();
        }

        protected void btnAreaGroupPerson_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends an area ID and a group ID, both integers.
            resource = SphinxWebService.GetAreaGroupPersonNum(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtAreaID_41.Text.Trim()), int.Parse(txtGroupID_41.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetAreaGroupPersonNum/Body", "Integration/GetAreaGroupPersonNum/Head");
            GridView1.DataBind();
        }

        protected void btnAreaDeptPerson_Click(object sender, EventArgs e)
        {
            string resource = "";
            
            // Sends an area ID and a department ID, both integers.
            resource = SphinxWebService.GetAreaDepartmentPersonNum(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtAreaID_42.Text.Trim()), int.Parse(txtDeptID_42.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));

            GridView1.Visible = true;

            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetAreaDepartmentPersonNum/Body", "Integration/GetAreaDepartmentPersonNum/Head");
            GridView1.DataBind();
        }

        protected void btnAreaPerson_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Sends only an area ID from panel 43.
            resource = SphinxWebService.GetAreaPersonNum(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), int.Parse(txtAreaID_43.Text.Trim()), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
             
            GridView1.Visible = true;
            
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetAreaPersonNum/Body", "Integration/GetAreaPersonNum/Head");
            GridView1.DataBind();
        }

        protected void btnGetPersonCardInfoByCode_Click(object sender, EventArgs e)
        {
            string resource = "";

            // Lookup by personnel code sent as trimmed text, taken from a box in panel 7.
            resource = SphinxWebService.GetPersonCardInfoByCode(txtAppKey.Text.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"), txtPersonnelCode_7.Text.Trim(), StringUnit.UserMd5(DateTime.Now.ToString("yyyyMMddHHmmss") + txtPwd.Text.Trim()));
             
            GridView1.Visible = true;
            
            GridView1.DataSource = GetDataTableByXMLInfo(resource, "Integration/GetPersonCardInfoByCode/Body", "Integration/GetPersonCardInfoByCode/Head");
            GridView1.DataBind();

        }

        protected void txtEndPersonnalID_7_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
