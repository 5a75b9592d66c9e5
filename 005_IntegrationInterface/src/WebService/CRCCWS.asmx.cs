/*
 * Exposes three SOAP web methods that read worker records and gate card-swipe records through
 * ServiceFactory.CommQueryBLL and return them as JSON strings. Each method follows the same
 * sequence: log the input, set the ConnectString app setting on BusinessConfigObject, run one
 * query, copy selected source columns into a new DataTable under outward-facing names, serialize
 * it with JsonUtil.DataTabletoSelect, log the result and return it. The connection string is set
 * on every call, before querying.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.Services;
using Integration.Business;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// 民工信息及闸机刷卡记录查询服务
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class CRCCWS : System.Web.Services.WebService
    {
        /// <summary>
        /// （1）获取工程项目下的所有民工列表接口
        /// </summary>
        /// <param name="projectName">工程项目名称</param>
        /// <returns></returns>
        [WebMethod]
        public string laboursByProjectName(string projectName)
        {
            ErrorLog.Write("laboursByProjectName,input，projectName:" + projectName);
            // AppSettings returns null when the ConnectString key is absent, so Trim throws
            // NullReferenceException and the call fails before any query runs. This step sits
            // before the query so the connection string is already set when the query runs.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strResult = "";
            //1. 获取数据库信息
            DataTable dtInfo = ServiceFactory.CommQueryBLL.qryPersonInfoByAddress(projectName);
            //2. 数据转化
            DataTable data = new DataTable();
            // The output schema is fixed here and does not follow the query's columns; every
            // column is typed string, so cells hold the ToString text of the source values.
            data.Columns.Add("idCode", typeof(string));
            data.Columns.Add("labourName", typeof(string));
            data.Columns.Add("effectiveDate", typeof(string));
            data.Columns.Add("gender", typeof(string));
            data.Columns.Add("constructionLeaderName", typeof(string));
            data.Columns.Add("workType", typeof(string));
            data.Columns.Add("inDate", typeof(string));
            data.Columns.Add("blackFlg", typeof(string));
            data.Columns.Add("teamLeaderName", typeof(string));
            data.Columns.Add("projectName", typeof(string));
            data.Columns.Add("companyName", typeof(string));

            DataRow row = null;
            // One output row is built per source row. An empty query result still gives a table
            // with all columns and no rows, and that table is what gets serialized.
            for (int i = 0; i < dtInfo.Rows.Count; i++)
            {
                row = data.NewRow();
                // ToString on a DBNull cell gives an empty string, so null source values become
                // empty strings. A source column name missing from dtInfo makes the indexer throw
                // ArgumentException.
                row["idCode"] = dtInfo.Rows[i]["IDCard"].ToString();           //身份证
                row["labourName"] = dtInfo.Rows[i]["PersonnelName"].ToString();//民工姓名
                row["effectiveDate"] = dtInfo.Rows[i]["EndTime"].ToString(); //黑名单到期时间
                row["gender"] = dtInfo.Rows[i]["Sex"].ToString();    //性别
                // Not read from the query; it is always sent as an empty string, and so is
                // teamLeaderName.
                row["constructionLeaderName"] = "";//建筑队负责人姓名
                row["workType"] = dtInfo.Rows[i]["Duty"].ToString();  //工种 
                row["inDate"] = dtInfo.Rows[i]["AccessionDate"].ToString();//入职日期
                // The IsDelete text is copied unchanged, so blackFlg takes whatever textual form
                // that source column has.
                row["blackFlg"] = dtInfo.Rows[i]["IsDelete"].ToString();//黑名单标记
                row["teamLeaderName"] = "";//劳务班组负责人姓名
                row["projectName"] = dtInfo.Rows[i]["projectname"].ToString(); //工程项目名称
                row["companyName"] = dtInfo.Rows[i]["companyname"].ToString();  //承包商名称
                data.Rows.Add(row);
            }
            //3.JSON封装
            strResult = JsonUtil.DataTabletoSelect(data);
            // The entire JSON payload is logged, so large result sets produce equally large log
            // entries.
            ErrorLog.Write("laboursByProjectName,output:" + strResult);
            return strResult;
        }

        /// <summary>
        /// （2）根据身份证获取民工信息详细
        /// </summary>
        /// <param name="idCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string labourByIdCode(string idCode)
        {
            ErrorLog.Write("labourByIdCode,input,idCode:" + idCode);
            // This is the same configuration step as in laboursByProjectName, and it must also run
            // before the query.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strResult = "";
            //1. 获取数据库信息
            DataTable dtInfo = ServiceFactory.CommQueryBLL.qryPersonInfoByIDCard(idCode);
            //2. 数据转化
            DataTable data = new DataTable();
            data.Columns.Add("idCode", typeof(string));
            data.Columns.Add("labourName", typeof(string));
            data.Columns.Add("effectiveDate", typeof(string));
            data.Columns.Add("gender", typeof(string));
            data.Columns.Add("province", typeof(string));
            data.Columns.Add("birthDate", typeof(string));
            data.Columns.Add("nation", typeof(string));
            data.Columns.Add("cellPhone", typeof(string));
            data.Columns.Add("addr", typeof(string));
            data.Columns.Add("constructionLeaderName", typeof(string));
            data.Columns.Add("workType", typeof(string));
            data.Columns.Add("imgFromCard", typeof(string));
            data.Columns.Add("imgFromCamera", typeof(string));
            data.Columns.Add("teamLeaderName", typeof(string));

            DataRow row = null;
            // Every row returned for the ID card is copied, so several matching rows produce
            // several JSON entries.
            for (int i = 0; i < dtInfo.Rows.Count; i++)
            {
                row = data.NewRow();
                row["idCode"] = dtInfo.Rows[i]["IDCard"].ToString();           //身份证
                row["labourName"] = dtInfo.Rows[i]["PersonnelName"].ToString();//民工姓名
                row["effectiveDate"] = dtInfo.Rows[i]["EndTime"].ToString(); //黑名单到期时间
                row["gender"] = dtInfo.Rows[i]["Sex"].ToString();    //性别
                row["province"] = dtInfo.Rows[i]["Nativeplace"].ToString();    //籍贯
                row["birthDate"] = dtInfo.Rows[i]["Birthday"].ToString();    //出生日期
                row["nation"] = dtInfo.Rows[i]["Nation"].ToString();    //民族
                row["cellPhone"] = dtInfo.Rows[i]["Phone"].ToString();
                row["addr"] = dtInfo.Rows[i]["Address"].ToString();
                row["constructionLeaderName"] = "";//建筑队负责人姓名
                row["workType"] = dtInfo.Rows[i]["Duty"].ToString();  //工种 
                // Both image fields are always sent empty; no image data is read from the query
                // result.
                row["imgFromCard"] = "";
                row["imgFromCamera"] = "";
                row["teamLeaderName"] = "";//劳务班组负责人姓名
                data.Rows.Add(row);
            }
            //3.JSON封装
            strResult = JsonUtil.DataTabletoSelect(data);
            ErrorLog.Write("labourByIdCode,output:" + strResult);
            return strResult;
        }

        /// <summary>
        /// （3）获取某项目某时间段内的闸机刷卡记录
        /// </summary>
        /// <param name="ProjectName">工程项目名称</param>
        /// <param name="sDate">大开始时间,“yyyy-MM-dd HH:mm:ss”格式的日期</param>
        /// <param name="eDate">大结束时间,“yyyy-MM-dd HH:mm:ss”格式的日期</param>
        /// <returns></returns>
        [WebMethod]
        public string attendanceRecordsByProjectName(string ProjectName, string sDate, string eDate)
        {
            ErrorLog.Write("attendanceRecordsByProjectName,input，，ProjectName："+ ProjectName +"，sDate："
                + sDate+ "，eDate：" + eDate);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strResult = "";
            //1. 获取数据库信息
            DataTable dtInfo = ServiceFactory.CommQueryBLL.qryCardRecord(sDate, eDate);
            //2. 数据转化
            DataTable data = new DataTable();
            data.Columns.Add("idCode", typeof(string));
            data.Columns.Add("labourName", typeof(string));
            data.Columns.Add("gender", typeof(string));
            data.Columns.Add("province", typeof(string));
            data.Columns.Add("birthDate", typeof(string));
            data.Columns.Add("constructionLeaderName", typeof(string));
            data.Columns.Add("workType", typeof(string));
            data.Columns.Add("teamLeaderName", typeof(string));
            data.Columns.Add("projectName", typeof(string));
            data.Columns.Add("swipeTime", typeof(string));
            data.Columns.Add("direction", typeof(string));

            DataRow row = null;
            for (int i = 0; i < dtInfo.Rows.Count; i++)
            {
                row = data.NewRow();
                row["idCode"] = dtInfo.Rows[i]["IDCard"].ToString();           //身份证
                row["labourName"] = dtInfo.Rows[i]["PersonnelName"].ToString();//民工姓名
                row["gender"] = dtInfo.Rows[i]["Sex"].ToString();    //性别
                row["province"] = dtInfo.Rows[i]["Nativeplace"].ToString();    //籍贯
                row["birthDate"] = dtInfo.Rows[i]["Birthday"].ToString();    //出生日期
                row["constructionLeaderName"] = "";//建筑队负责人姓名
                row["workType"] = dtInfo.Rows[i]["Duty"].ToString();    //工种
                row["teamLeaderName"] = "";//劳务班组负责人姓名
                row["projectName"] = dtInfo.Rows[i]["projectname"].ToString();  //工程项目名称
                // EVTime is reparsed with DateTime.Parse under the current culture and rewritten
                // as zero-padded 24-hour text, so a single-digit month or hour gains a leading
                // zero. An empty or DBNull cell yields an empty string, which makes Parse throw
                // FormatException and fails the whole call.
                row["swipeTime"] = DateTime.Parse(dtInfo.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                // The direction value is the DotName text copied unchanged, with no mapping to
                // another code.
                row["direction"] = dtInfo.Rows[i]["DotName"].ToString();    //方向
                data.Rows.Add(row);
            }
            //3.JSON封装
            strResult = JsonUtil.DataTabletoSelect(data);
            ErrorLog.Write("attendanceRecordsByProjectName,output:" + strResult);
            return strResult;
        }

    }
}
