/*
 * Answers integration queries with an XML string for cards, controller dots, controllers,
 * departments, paged departments and department security groups. Each web method runs the same
 * steps: it sets the connection string from the ConnectString app setting, checks the DataCatch
 * web-service gate, and validates the call through ValidateMD5, which also yields operatorId.
 * Unless that operator is the super user, it then loads the operator's rights. Rights are checked
 * up front against any requested ID and again for each returned row, and only permitted rows
 * become Item elements. Head carries ErrCode 0 for success, -1 for no data, -2 for a rejected
 * ValidCode, -3 for missing rights and -99 when the web service is not allowed; Body carries the
 * items.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Configuration;
using MADTL.DBUtility;

using Integration.Interface.Business;
using MADTL.Interface.Server;
using Integration.Interface.Doors;
using Integration.Interface.OtherModels;
using System.Windows.Forms;
using LitJson;
using Integration.Interface.WebService.Model;
using Integration.Interface.Http;
using Integration.Interface.Business.Model;

namespace Integration.Interface.WebService
{
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        /// <summary>
        /// 提供卡片信息
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">调用接口验证用的时间戳</param>
        /// <param name="PersonnelID">人员索引 大于0将返回相应人员人员卡信息，否则返回所有人员的卡信息</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>卡片信息列表(所属人员索引、卡号)</returns>  
        [WebMethod]
        public string GetCardInfos(string AppKey, string TimeStamp, int PersonnelID, string CardNo, string ValidCode)
        {
            // Logs the call's inputs for tracing; ValidCode is written as *** so its value never
            // reaches the log.
            ErrorLog.Write("GetCardInfos,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，CardNo：" + CardNo + "，ValidCode：***");
            // The connection string is read from the ConnectString app setting and handed to
            // BusinessConfigObject on every call, before any ServiceFactory query runs, so the
            // rights, card and reference queries below all use the configured database. A missing
            // setting returns null from AppSettings and Trim then throws before any reply is
            // built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errCode starts at "0" and is only overwritten by failures; the later errCode == "0"
            // test is what lets the card query run, so every branch that sets -3 also skips the
            // data query.
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorId = string.Empty;
            // resultData accumulates one Item per permitted card and becomes the Body of the
            // reply; it stays empty on every failure path.
            string resultData = string.Empty;
            // The QR settings are read once per call and shared by all rows; both are also echoed
            // in each Item so a client can tell which QR mode produced QRcodeValue.
            string srtQRCodeKind = "";
            string strQRCodeValidMinutes = "";
            string QRcodeValue = "";

            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 decides whether AppKey, TimeStamp and ValidCode are accepted and,
                // through its out parameter, reports the operator that every later rights check
                // uses; on rejection the method falls through to the -2 reply with an empty Body.
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    // dtRight stays null for the super user and for a blank AppKey; drsRight holds
                    // the rights rows matched by the latest check and is reused inside the row
                    // loop.
                    DataTable dtRight = null;
                    DataRow[] drsRight = null;
                    // The super-user comparison ignores case because both sides are upper-cased. A
                    // blank or whitespace AppKey skips the rights lookup, leaving dtRight null;
                    // the row check below then admits rows only for the super user, so such a
                    // caller gets -1 no data rather than -3.
                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        // GetOperatorsDeptRight returns a list of tables; this method reads the
                        // second one (index 1) and filters it by PersonnelID, while the department
                        // methods read the first.
                        MADTL.ORM.TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Count must exceed 1 because TableArray[1] is read next; a list holding
                        // only one table is treated like no rights at all and yields -3.
                        if (tabList != null && tabList.Count > 1)
                        {
                            dtRight = tabList.TableArray[1];
                            // Only a positive PersonnelID triggers the up-front check; 0 or a
                            // negative value asks for all cards, and permission is then decided
                            // row by row.
                            if (PersonnelID > 0)
                            {
                                // Example: PersonnelID 42 builds the filter "PersonnelID=42"; if
                                // no rights row matches, the reply is -3 and the card query is
                                // never run.
                                drsRight = dtRight.Select("PersonnelID=" + PersonnelID.ToString());
                                if (drsRight.Length == 0)
                                {
                                    // This error keeps errCode away from "0", which is what stops
                                    // the data query below.
                                    errCode = "-3";
                                    errMsg = "message：don't have permission to operate personnel card info";
                                }
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }
                    // Reached with "0" either for the super user, for a blank AppKey, or for an
                    // operator whose rights passed the checks above.
                    if (errCode == "0")
                    {
                        // PersonnelID and CardNo are both passed through unchanged; which cards
                        // come back is decided by the query itself, and the rights filter is
                        // applied afterwards per row.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, CardNo);
                        if (dt != null && dt.Rows.Count > 0)
                        {

                            // Both settings are looked up by key in the system reference data;
                            // only the refvalue column of the first returned row is read.
                            DataTable dtRepOrtQrcode = ServiceFactory.CommQueryBLL.GetSysRef("ReportQRCodeKind");
                            DataTable dtQrCodemin = ServiceFactory.CommQueryBLL.GetSysRef("QRCodeValidMinutes");
                            // The try covers a null table, an empty table or a missing refvalue
                            // column; any of these falls back to kind "1", plain padded card
                            // numbers.
                            try
                            {
                                srtQRCodeKind = dtRepOrtQrcode.Rows[0]["refvalue"].ToString();
                            }
                            catch
                            {
                                srtQRCodeKind = "1";
                            }
                            // Falls back to "0" minutes on the same failures; with kind "2" that
                            // value selects the card's own end time as the QR expiry.
                            try
                            {
                                strQRCodeValidMinutes = dtQrCodemin.Rows[0]["refvalue"].ToString();
                            }
                            catch
                            {
                                strQRCodeValidMinutes = "0";
                            }
                            // Every row is handled inside its own try, so a row that throws is
                            // logged and left out while the remaining rows are still processed.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // The per-row rights lookup runs only when a non-empty rights
                                    // table exists; otherwise drsRight keeps its earlier value,
                                    // which for a non-super user without a rights table is null
                                    // and blocks the row.
                                    if (dtRight != null && dtRight.Rows.Count > 0)
                                    {
                                        // Example: a card row whose PersonnelID is 7 is kept for a
                                        // non-super user only when "PersonnelID=7" matches at
                                        // least one rights row. A null PersonnelID gives the
                                        // incomplete filter "PersonnelID=", Select throws, and the
                                        // row is dropped through the catch.
                                        drsRight = dtRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());
                                    }
                                    // One person can hold several cards, so each card row is
                                    // checked and emitted separately, and the same PersonnelID may
                                    // appear in many Items.
                                    if (operatorId.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsRight != null && drsRight.Length != 0))//若是超级用户则直接提供人员信息 或有相应的权限则提供数据
                                    {
                                        // These strings are declared per row so that no date from
                                        // a previous card carries over into the next Item.
                                        string strEndTime = string.Empty;
                                        string strTempCardStartTime = string.Empty;
                                        string strTempCardEndTime = string.Empty;
                                        string strLastCardEVTime = string.Empty;
                                        try
                                        {
                                            // A parseable EndTime is cut to its date part in
                                            // yyyy-MM-dd form, dropping any time of day; an
                                            // unparseable value goes to the catch and is passed on
                                            // as raw text.
                                            DateTime dtEndTime = DateTime.Parse(dt.Rows[i]["EndTime"].ToString());
                                            strEndTime = dtEndTime.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strEndTime = dt.Rows[i]["EndTime"].ToString();
                                        }
                                        // A null EndTime reads as an empty string, fails to parse
                                        // and stays empty, so it is replaced with the moment one
                                        // year from now. That default keeps a time part
                                        // (yyyy-MM-dd HH:mm:ss), while parsed end times carry only
                                        // the date.
                                        if (string.IsNullOrEmpty(strEndTime))
                                        {
                                            DateTime dateTimeNow = DateTime.Now;
                                            dateTimeNow = dateTimeNow.AddYears(1);//1年后时间
                                            strEndTime = dateTimeNow.ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        try
                                        {

                                            // The temporary-card start uses the same parse-or-raw
                                            // rule as EndTime but gets no default, so a null
                                            // becomes an empty element.
                                            DateTime dt1 = DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString());
                                            strTempCardStartTime = dt1.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strTempCardStartTime = dt.Rows[i]["TempCardStartTime"].ToString();
                                        }
                                        try
                                        {

                                            // Same rule for the temporary-card end: a date is
                                            // shortened to yyyy-MM-dd, and any other text,
                                            // including an empty value, is copied through.
                                            DateTime dt1 = DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString());
                                            strTempCardEndTime = dt1.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strTempCardEndTime = dt.Rows[i]["TempCardEndTime"].ToString();
                                        }
                                        try
                                        {

                                            // The last card event time follows the same rule; only
                                            // the date part survives, so two events on one day
                                            // look identical in the reply.
                                            DateTime dt1 = DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString());
                                            strLastCardEVTime = dt1.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            strLastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        //生成QRCode
                                        //如果ReportQRCodeKind==2则要用到QRCodeValidMinutes的值,其它取卡号
                                        try
                                        {
                                            // A non-numeric minutes setting makes Int32.Parse
                                            // below throw; the empty catch after this block
                                            // swallows it, and the row is still emitted.
                                            if (srtQRCodeKind == "1")
                                            {
                                                // Kind "1" uses the card number left-padded with
                                                // zeros to 10 characters, e.g. card 12345 gives
                                                // "0000012345"; a number already 10 or more
                                                // characters long is unchanged.
                                                QRcodeValue = dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0');
                                            }
                                            else if (srtQRCodeKind == "2")
                                            {
                                                if (strQRCodeValidMinutes == "0")
                                                {
                                                    // Kind "2" with zero minutes pairs the padded card
                                                    // number with the EndTime worked out above, so the
                                                    // QR value expires with the card, or one year ahead
                                                    // when EndTime was empty.
                                                    QRcodeValue = MakeQRcodeString(dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0'), strEndTime);

                                                }
                                                else
                                                {
                                                    // With a non-zero setting the expiry is the current
                                                    // time plus that many minutes, e.g. a setting of 30
                                                    // gives a timestamp half an hour after the request,
                                                    // written as yyyy-MM-dd HH:mm:ss.
                                                    string strCarNO = dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0');
                                                    DateTime dt1 = DateTime.Now;
                                                    dt1 = dt1.AddMinutes(Int32.Parse(strQRCodeValidMinutes));
                                                    QRcodeValue = MakeQRcodeString(strCarNO, dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                                }
                                            }
                                            else
                                            {
                                                // Any kind other than "1" or "2" also takes this
                                                // path; here a minutes setting of "0" gives an
                                                // expiry equal to the current time.
                                                string strCarNO = dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0');
                                                DateTime dt1 = DateTime.Now;
                                                dt1 = dt1.AddMinutes(Int32.Parse(strQRCodeValidMinutes));
                                                QRcodeValue = MakeQRcodeString(strCarNO, dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        //增加超级卡PIN字段
                                        string strSuperCardPIN = "";
                                        try
                                        {
                                            // SuperCardPIN is read inside a try so the row is
                                            // still emitted when the result has no such column:
                                            // the DataRow indexer throws for an unknown column
                                            // name and the catch leaves the element empty.
                                            strSuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        {
                                            strSuperCardPIN = "";
                                        }
                                        // The whole Item is built in one expression, so if any
                                        // column lookup throws, nothing of this row is appended
                                        // and the catch logs it. Text columns pass through
                                        // StringUnit.GetXmlValue; IDs, flags, card number, PINs
                                        // and the preformatted dates are inserted as they are.
                                        // Name joins LastName and PersonnelName with no separator.
                                        resultData =
                                            resultData +
                                                     "<Item><PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                                     "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                                     "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>" +
                                                     "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                                     "<CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo>" +
                                                     "<EndTime>" + strEndTime + "</EndTime>" +
                                                    "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                                    "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>" +
                                                    "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>" +
                                                    "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>" +
                                                    "<IsTemp>" + dt.Rows[i]["IsTemp"].ToString() + "</IsTemp>" +
                                                    "<CardPIN>" + dt.Rows[i]["CardPIN"].ToString() + "</CardPIN>" +
                                                   "<SuperCardPIN>" + strSuperCardPIN + "</SuperCardPIN>" +
                                                    "<IsSpecial>" + dt.Rows[i]["IsSpecial"].ToString() + "</IsSpecial>" +
                                                    "<IsFirst>" + dt.Rows[i]["IsFirst"].ToString() + "</IsFirst>" +
                                                    "<IsArea>" + dt.Rows[i]["IsArea"].ToString() + "</IsArea>" +
                                                    "<TempCardStartTime>" + strTempCardStartTime + "</TempCardStartTime>" +
                                                    "<TempCardEndTime>" + strTempCardEndTime + "</TempCardEndTime>" +
                                                    "<CustomID>" + dt.Rows[i]["CustomID"].ToString() + "</CustomID>" +
                                                    "<Deactivate>" + dt.Rows[i]["Deactivate"].ToString() + "</Deactivate>" +
                                                    "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>" +
                                                    "<LastCardEVTime>" + strLastCardEVTime + "</LastCardEVTime>" +
                                                    "<QRcodeValue>" + QRcodeValue + "</QRcodeValue>" +
                                                    "<QRCodeType>" + srtQRCodeKind + "</QRCodeType>" +
                                                    "<QRCodeValidMinutes>" + strQRCodeValidMinutes + "</QRCodeValidMinutes>" +
                                         "</Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log records the call's PersonnelID and CardNo arguments,
                                    // not the values of the row that failed.
                                    ErrorLog.Write("GetCardInfos,exception：" + ex.Message + ",input:PersonnelID " + PersonnelID.ToString() + ",CardNo:" + CardNo);
                                }
                            }
                            // Success depends on whether any Item was written, not on the query
                            // returning rows: if every row was filtered out by rights or failed,
                            // the reply is -1 no data.
                            if (resultData.Trim().Length > 0)
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            // An empty or null card result is reported the same way as a fully
                            // filtered one.
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // With a rejected ValidCode no rights or data are read, and Body stays empty.
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                // The gate is checked before ValidCode, so when the web service is not allowed the
                // credentials are never examined.
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }
            // The envelope is built on every path that reaches here; on failure Body is empty
            // because items are only appended after all checks have passed.
            string strReturn =
                "<Integration>" +
                    "<GetCardInfos>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetCardInfos>" +
                "</Integration>";
            // The complete reply string is logged before being returned.
            ErrorLog.Write("GetCardInfos,output:" + strReturn);
            return strReturn;
        }
        /// <summary>
        /// 提供控制器点的信息
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">调用接口验证用的时间戳</param>
        /// <param name="LineID">DPU列索引 大于0将返回相应DPU列管理的点信息，否则返回所有DPU列包含的点信息</param>
        /// <param name="DpuID">DPU索引 大于0将返回该DPU管理的点信息，否则返回所有DPU包含的点信息</param>
        /// <param name="DotID">点索引 大于0将返回该点的信息，否则返回所有点的信息</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>控制器点列表(所属DPU列索引、DPU索引、点索引、点名称、点类型)</returns>  
        [WebMethod]
        public string GetControllerDots(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // This method writes no input log; the connection string is still set first so that
            // the rights and dot queries use the configured database.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorId = string.Empty;
            string resultData = string.Empty;


            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                // The operator reported by ValidateMD5 drives both the super-user test and the
                // rights lookup below.
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    // Dot permissions come from the operator's access rights, not the department
                    // rights used for cards and departments; the filters below match that table on
                    // LineID, DpuID and DotID.
                    DataTable dtRght = null;
                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        dtRght = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        // An operator with no access-rights rows at all is refused with -3 before
                        // any dot is queried.
                        if (dtRght != null && dtRght.Rows.Count > 0)
                        {
                            // The filter gets one clause per positive ID, joined with "and"; e.g.
                            // LineID 2, DpuID 0 and DotID 5 build "LineID=2 and DotID=5".
                            string strWhere = string.Empty;
                            if (LineID > 0)
                            {
                                strWhere = "LineID=" + LineID.ToString();
                            }
                            if (DpuID > 0)
                            {
                                strWhere = string.IsNullOrEmpty(strWhere) ? "DpuID=" + DpuID.ToString() : strWhere + " and DpuID=" + DpuID.ToString();
                            }
                            if (DotID > 0)
                            {
                                strWhere = string.IsNullOrEmpty(strWhere) ? "DotID=" + DotID.ToString() : strWhere + " and DotID=" + DotID.ToString();
                            }
                            // When no ID is positive the filter stays empty and no up-front check
                            // is made; a request for everything is then filtered row by row
                            // instead.
                            if (!string.IsNullOrEmpty(strWhere) && dtRght.Select(strWhere).Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this dot";
                        }
                    }
                    // Still "0" only for the super user, a blank AppKey, or an operator whose
                    // rights matched the requested IDs.
                    if (errCode == "0")
                    {
                        // The three IDs are passed to the query as received, including zero and
                        // negative values.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetControllerDots(LineID, DpuID, DotID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // drsRight is declared outside the loop; for a non-super user with
                            // rights it is reassigned for every row, and otherwise it stays null.
                            DataRow[] drsRight = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    if (dtRght != null && dtRght.Rows.Count > 0)
                                    {
                                        // A dot row is kept only when one rights row matches its
                                        // LineID, DpuID and DotID all at once.
                                        drsRight = dtRght.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DpuID"].ToString() + " and DotID=" + dt.Rows[i]["DotID"].ToString());
                                    }
                                    // The super user sees every dot returned by the query; anyone
                                    // else needs at least one matching rights row.
                                    if (operatorId.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsRight != null && drsRight.Length != 0))//若是超级用户则直接提供数据库数据 或有相应的权限则提供数据
                                    {
                                        // Defaults used when optional columns are missing or
                                        // unparseable: visible true, an empty DoorID, and 0 for
                                        // the sensor, lock and open-button IDs.
                                        bool visible = true;
                                        string doorid = string.Empty;

                                        int iSensorID = 0;
                                        int iLockID = 0;
                                        int iOpenButtonID = 0;
                                        int iDotType = 0;
                                        // dottype is parsed outside the inner try blocks, so a
                                        // null or non-numeric value throws to the row-level catch
                                        // and the whole dot is left out of the reply.
                                        iDotType = int.Parse(dt.Rows[i]["dottype"].ToString());//1为普通点 2为外部报警点;
                                        int iModelid = 0;
                                        try
                                        {
                                            // modelid falls back to 0 when absent or not numeric,
                                            // and that 0 is what the sensor, lock and button
                                            // lookups then receive.
                                            iModelid = Int32.Parse(dt.Rows[i]["modelid"].ToString());
                                        }
                                        catch
                                        { }
                                        try
                                        {
                                            // bool.Parse accepts only the words true or false in
                                            // any case; a numeric 1 or a null value leaves visible
                                            // at true.
                                            visible = bool.Parse(dt.Rows[i]["visible"].ToString());
                                        }
                                        catch { }
                                        try
                                        {
                                            // A missing doorid column leaves DoorID empty; a null
                                            // value also gives an empty string through ToString.
                                            doorid = dt.Rows[i]["doorid"].ToString();
                                        }
                                        catch { }
                                        // Only dot type 1 gets the sensor, lock and open-button
                                        // lookups; every other type reports 0 for all three.
                                        if (iDotType == 1)
                                        {
                                            //增加门控制点的传感器,开锁按钮,锁索引信息
                                            try
                                            {
                                                // Each lookup sits in its own try, so one failing
                                                // value leaves only that ID at 0 without affecting
                                                // the others or the row.
                                                iSensorID = getSensorID(iModelid, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }
                                            try
                                            {
                                                // doorcfg is cast directly to a byte array; a
                                                // database null in that column makes the cast throw,
                                                // which leaves LockID at 0.
                                                byte[] byteDoorCfg = (byte[])dt.Rows[i]["doorcfg"];
                                                iLockID = getLockID(iModelid, int.Parse(dt.Rows[i]["DotID"].ToString()), byteDoorCfg);
                                            }
                                            catch
                                            {
                                            }
                                            try
                                            {
                                                // The open-button lookup takes the model and dot
                                                // index, like the sensor lookup, but not the door
                                                // configuration.
                                                iOpenButtonID = getOpenButtonID(iModelid, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // DotState and DotByHand are filled from the DotST and
                                        // STHand columns; only the name columns pass through
                                        // StringUnit.GetXmlValue.
                                        resultData +=
                                            "<Item><LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>" +
                                                     "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>" +
                                                     "<DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID>" +
                                                     "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName>" +
                                                     "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>" +
                                                     "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>" +
                                                     "<DotType>" + dt.Rows[i]["DotType"].ToString() + "</DotType>" +
                                                     "<DotState>" + dt.Rows[i]["DotST"].ToString() + "</DotState>" +
                                                     "<DotByHand>" + dt.Rows[i]["STHand"].ToString() + "</DotByHand>" +
                                                      "<Visible>" + visible.ToString() + "</Visible>" +
                                                     "<DoorID>" + doorid + "</DoorID>" +
                                                     "<SensorID>" + iSensorID.ToString() + "</SensorID>" +
                                                     "<LockID>" + iLockID.ToString() + "</LockID>" +
                                                     "<OpenButtonID>" + iOpenButtonID.ToString() + "</OpenButtonID>" +
                                         "</Item>";

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log records the call's three filter IDs, not the IDs of
                                    // the row that failed.
                                    ErrorLog.Write("GetControllerDots,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                }
                            }
                            // As in the other methods, an all-filtered result is reported as -1 no
                            // data rather than as a permission error.
                            if (!string.IsNullOrEmpty(resultData.Trim()))
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }


            // No output log is written for this method; the envelope is returned directly.
            string strReturn =
                "<Integration>" +
                    "<GetControllerDots>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetControllerDots>" +
                "</Integration>";
            return strReturn;
        }
        /// <summary>
        /// 提供DPU列信息
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">调用接口验证用的时间戳</param>
        /// <param name="LineID">DPU列索引 大于0将返回该DPU列的信息</param>
        /// <param name="DpuID">DPU索引 大于0将返回该DPU的信息</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>DPU列列表(DPU列索引、DPU列名称、DPU索引、DPU名称)</returns>  
        [WebMethod]
        public string GetControllers(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            // Logs inputs with ValidCode masked, as the card method does.
            ErrorLog.Write("GetControllers,input,AppKey：" + AppKey + "TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，ValidCode：***");
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorId = string.Empty;
            string resultData = string.Empty;
            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    DataTable dtRght = null;
                    // The access-rights table used for dots is also used to decide which
                    // controllers an operator may see.
                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        dtRght = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtRght != null && dtRght.Rows.Count > 0)
                        {
                            // The up-front check runs only when LineID or DpuID is non-zero; a
                            // negative value passes this test but adds no clause, so e.g. LineID
                            // -1 with DpuID 0 leaves the filter empty and the check is skipped.
                            if (LineID != 0 || DpuID != 0)
                            {
                                string strWhere = string.Empty;
                                if (LineID > 0)
                                {
                                    strWhere = "LineID=" + LineID.ToString();
                                }
                                if (DpuID > 0)
                                {
                                    strWhere = string.IsNullOrEmpty(strWhere) ? "DpuID=" + DpuID.ToString() : strWhere + " and DpuID=" + DpuID.ToString();
                                }
                                // Example: LineID 3 and DpuID 9 build "LineID=3 and DpuID=9"; with
                                // no matching rights row the request is refused with -3 and no
                                // controller is queried.
                                if (!string.IsNullOrEmpty(strWhere) && dtRght.Select(strWhere).Length == 0)
                                {
                                    errCode = "-3";
                                    errMsg = "message：don't have permission to operate the controller";
                                }
                            }
                        }
                        else
                        {
                            // Having no access rights at all refuses the controller request, even
                            // when no IDs were given.
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate the controller";
                        }
                    }
                    if (errCode == "0")
                    {
                        // LineID and DpuID are passed on as received; the query decides how zero
                        // or negative values widen the result.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] drsRight = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    if (dtRght != null && dtRght.Rows.Count > 0)
                                    {
                                        // A controller row is kept when any rights row has the
                                        // same LineID and DpuID pair, whatever other columns that
                                        // rights row holds.
                                        drsRight = dtRght.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DpuID"].ToString());
                                    }
                                    if (operatorId.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsRight != null && drsRight.Length != 0))//若是超级用户则直接提供数据库数据 或有相应的权限则提供数据
                                    {
                                        // ModelID is optional: if the column is absent the element
                                        // is emitted empty. The other columns, such as Model and
                                        // Version, are read without a guard, and a missing one
                                        // drops the row through the catch.
                                        string modelid = string.Empty;
                                        try
                                        {
                                            modelid = dt.Rows[i]["modelid"].ToString();
                                        }
                                        catch { }

                                        // DpuIP is taken from the PeerIP column; only the line,
                                        // DPU and host names pass through StringUnit.GetXmlValue.
                                        resultData +=
                                            "<Item><LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>" +
                                                     "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>" +
                                                     "<DpuID>" + dt.Rows[i]["DpuID"].ToString() + "</DpuID>" +
                                                     "<DoorCount>" + dt.Rows[i]["DoorCount"].ToString() + "</DoorCount>" +
                                                     "<DpuType>" + dt.Rows[i]["DpuType"].ToString() + "</DpuType>" +
                                                     "<Model>" + dt.Rows[i]["Model"].ToString() + "</Model>" +
                                                     "<ModelID>" + modelid + "</ModelID>" +
                                                     "<Version>" + dt.Rows[i]["Version"].ToString() + "</Version>" +
                                                     "<DpuName>" + StringUnit.GetXmlValue(dt.Rows[i]["DpuName"].ToString()) + "</DpuName>" +
                                                     "<DpuIP>" + dt.Rows[i]["PeerIP"].ToString() + "</DpuIP>" +
                                                     "<HostName>" + StringUnit.GetXmlValue(dt.Rows[i]["HostName"].ToString()) + "</HostName>" +
                                                     "<IsLiftCtrl>" + dt.Rows[i]["IsLiftCtrl"].ToString() + "</IsLiftCtrl>" +
                                                     "<IsTimeCtrl>" + dt.Rows[i]["IsTimeCtrl"].ToString() + "</IsTimeCtrl>" +
                                                     "<IsLinkCtrl>" + dt.Rows[i]["IsLinkCtrl"].ToString() + "</IsLinkCtrl>" +
                                                    "<SupportTempCard>" + dt.Rows[i]["SupportTempCard"].ToString() + "</SupportTempCard>" +
                                                    "<SupportSuperPIN>" + dt.Rows[i]["SupportSuperPIN"].ToString() + "</SupportSuperPIN>" +
                                                     "<Connected>" + dt.Rows[i]["Connected"].ToString() + "</Connected>" +
                                         "</Item>";

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failed rows are logged with the call's filter values and
                                    // left out of the reply.
                                    ErrorLog.Write("GetControllers,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                                }
                            }
                            // Success is decided by whether any Item was written, so an operator
                            // who may see none of the returned controllers gets -1.
                            if (resultData.Trim().Length > 0)
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }

            string strReturn =
                "<Integration>" +
                    "<GetControllers>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetControllers>" +
                "</Integration>";
            // The complete reply is logged before being returned.
            ErrorLog.Write("GetControllers,output:" + strReturn);
            return strReturn;
        }
        /// <summary>
        /// 提供部门信息
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">调用接口验证用的时间戳</param>
        /// <param name="DeptID">部门索引 大于0将返回此部门信息，否则返回所有部门的信息</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>部门信息列表(部门索引、部门编码、部门名称、备注)</returns>  
        [WebMethod]
        public string GetDepartments(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // Logs the department request with ValidCode masked.
            ErrorLog.Write("GetDepartments,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，ValidCode：***");
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string resultData = string.Empty;
            string operatorId = string.Empty;
            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    // Department rights come from the first table of GetOperatorsDeptRight; a
                    // non-super user needs at least one row there, or the call ends with -3.
                    DataTable dtDeptRight = null;

                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        MADTL.ORM.TabList tabListRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Count > 0 guards the TableArray[0] read, and an empty first table counts
                        // as no rights.
                        if (tabListRight != null && tabListRight.Count > 0 && tabListRight.TableArray[0].Rows.Count > 0)
                        {
                            dtDeptRight = tabListRight.TableArray[0];
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：you don't have permission to get departments.";
                        }

                    }
                    if (errCode == "0")
                    {
                        // No up-front check is made on DeptID; a department the operator may not
                        // see simply produces no Item, so the reply is -1 rather than -3.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetDepartments(DeptID);

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] drsRight = null;
                            // Unlike the card, dot and controller loops, this loop has no per-row
                            // try, so an exception while building any row leaves the method before
                            // the envelope is built or logged.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (dtDeptRight != null && dtDeptRight.Rows.Count > 0)
                                {
                                    // Example: a department row with DeptID 12 is kept only when
                                    // "DeptID=12" matches a department rights row.
                                    drsRight = dtDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                }
                                // The super user receives every department the query returns.
                                if (operatorId.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsRight != null && drsRight.Length != 0))//若是超级用户则直接提供部门信息 或有相应的权限则提供部门信息
                                {
                                    // DeptID, ParentDeptID, ParentDeptCode and PersonNum are
                                    // inserted as they are; the other text columns pass through
                                    // StringUnit.GetXmlValue.
                                    resultData = resultData +
                                                     "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                                     "<DeptCode>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptCode"].ToString()) + "</DeptCode>" +
                                                     "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                                    "<Director>" + StringUnit.GetXmlValue(dt.Rows[i]["Director"].ToString()) + "</Director>" +
                                                    "<ParentDeptID>" + dt.Rows[i]["ParentDeptID"].ToString() + "</ParentDeptID>" +
                                                    "<ParentDeptCode>" + dt.Rows[i]["ParentDeptCode"].ToString() + "</ParentDeptCode>" +
                                                    "<ParentDeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["ParentDeptName"].ToString()) + "</ParentDeptName>" +
                                                    "<PersonNum>" + dt.Rows[i]["PersonNum"].ToString() + "</PersonNum>" +
                                                     "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>" +
                                         "</Item>";
                                }
                            }
                            // Success is reported here as "Success" with a capital S, while the
                            // card, dot, controller and security-group methods use lowercase
                            // "success".
                            if (resultData.Length > 0)
                            {
                                errCode = "0";
                                errMsg = "Success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }

            string strReturn =
                "<Integration>" +
                    "<GetDepartments>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetDepartments>" +
                "</Integration>";
            // The reply is logged under this method's own name before being returned.
            ErrorLog.Write("GetDepartments,output:" + strReturn);
            return strReturn;
        }
        /// <summary>
        /// 提供部门信息递归循环版
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">当前时间戳</param>
        /// <param name="PageIdx">页索引，用于提取指定页的数据</param>
        /// <param name="NumPerPage">每页返回的记录数</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>(部门索引、部门编码、部门名称、备注、上级部门索引、上级部门编码、上级部门名称)</returns>  
        [WebMethod]
        public string GetDepartsPagination(string AppKey, string TimeStamp, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the paging request, including the page index and page size, with ValidCode
            // masked.
            ErrorLog.Write("GetDepartsPagination,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：***");
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string resultData = string.Empty;
            string operatorId = string.Empty;
            // The totals stay 0 unless the paging query returns rows, so a refused or empty
            // request still reports zero pages and zero records in Head.
            int TotalPage = 0;
            int TotalRecords = 0;
            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    DataTable dtDeptRight = null;

                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        MADTL.ORM.TabList tabListRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The rights table only gates access here: a non-super user needs at least
                        // one department right, and the returned rows are not filtered per
                        // department in this method.
                        if (tabListRight != null && tabListRight.Count > 0 && tabListRight.TableArray[0].Rows.Count > 0)
                        {
                            dtDeptRight = tabListRight.TableArray[0];
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：you don't have permission to get departments.";
                        }

                    }
                    if (errCode == "0")
                    {
                        // Paging is done by GetDepartmentsPagination, which receives AppKey,
                        // PageIdx and NumPerPage as given; this method does not check them, so
                        // page values outside the available range are handled by that query.
                        Integration.Business.Facade.Entity.InfoFacadePageingUnit infoFacade = ServiceFactory.CommQueryBLL.GetDepartmentsPagination(AppKey, PageIdx, NumPerPage);
                        // A null facade, a null result table or an empty page all give -1 no data.
                        if (infoFacade != null && infoFacade.ResultDataTable != null && infoFacade.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dt = infoFacade.ResultDataTable;
                            // Both totals are copied from the facade only when the page has rows.
                            TotalPage = infoFacade.TotalPage;
                            TotalRecords = infoFacade.TotalRecord;
                            // Every row of the page becomes an Item; this list has no PersonNum
                            // element, unlike GetDepartments.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // DeptCode, ParentDeptID and ParentDeptCode are inserted as they
                                // are; DeptName, Director, ParentDeptName and Remark pass through
                                // StringUnit.GetXmlValue.
                                resultData = resultData +
                                                 "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                                 "<DeptCode>" + dt.Rows[i]["DeptCode"].ToString() + "</DeptCode>" +
                                                 "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                                "<Director>" + StringUnit.GetXmlValue(dt.Rows[i]["Director"].ToString()) + "</Director>" +
                                                  "<ParentDeptID>" + dt.Rows[i]["ParentDeptID"].ToString() + "</ParentDeptID>" +
                                                "<ParentDeptCode>" + dt.Rows[i]["ParentDeptCode"].ToString() + "</ParentDeptCode>" +
                                                "<ParentDeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["ParentDeptName"].ToString()) + "</ParentDeptName>" +
                                                 "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>" +
                                     "</Item>";
                            }
                            if (resultData.Length > 0)
                            {
                                errCode = "0";
                                errMsg = "Success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }

            // The paging Head adds TotalPage, CurrentPage and TotalRecord after ErrCode and
            // ErrMsg; CurrentPage echoes PageIdx exactly as the caller sent it, not a value
            // returned by the query.
            string strReturn =
                "<Integration>" +
                    "<GetDepartsPagination>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                            "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                            "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                            "<TotalRecord>" + TotalRecords.ToString() + "</TotalRecord>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetDepartsPagination>" +
                "</Integration>";
            // The output is logged under the GetDepartments label, so this method's replies appear
            // in the log under that name.
            ErrorLog.Write("GetDepartments,output:" + strReturn);
            return strReturn;
        }
        /// <summary>
        /// 提供含门禁权限的部门的绑定安全组信息
        /// </summary>
        /// <param name="AppKey">业务系统 调用接口的登陆账户</param>
        /// <param name="TimeStamp">调用接口验证用的时间戳</param>
        /// <param name="DeptID">部门索引 若大于0则返回该部门绑定门禁安全信息(包括无安全组情况)，若等于0返回所有含门禁安全权限的部门绑定门禁安全信息</param>
        /// <param name="ValidCode">调用接口的 登陆密码+时间戳 的MD5值</param>
        /// <returns>部门绑定门禁安全信息列表(部门索引、门禁安全索引、门禁安全名称)，若与部门绑定无门禁安全则用0表示无绑定</returns>  
        [WebMethod]
        public string GetDeptAccessSecurityGroups(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            // Logs the security-group request with ValidCode masked.
            ErrorLog.Write("GetDeptAccessSecurityGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，ValidCode：***");
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorId = string.Empty;
            string resultData = string.Empty;
            //判断买家版不允许使用Webservice 服务
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorId))
                {
                    // Two rights tables are combined: the operator's department rights and
                    // security-group rights, and a row is returned only when both allow it.
                    DataTable dtSecurityRight = null;
                    DataTable dtDeptRight = null;
                    if (AppKey.Trim().Length > 0 && operatorId.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//超级用户拥有所有的权限 
                    {
                        MADTL.ORM.TabList tabListRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tabListRight != null && tabListRight.Count > 0 && tabListRight.TableArray[0].Rows.Count > 0)
                        {
                            dtDeptRight = tabListRight.TableArray[0];
                            // Any non-zero DeptID is checked, negative ones included: DeptID -1
                            // builds "DeptID=-1" and is refused with -3 unless the rights table
                            // holds that value. DeptID 0 asks for all departments and is filtered
                            // row by row instead.
                            if (DeptID != 0 && dtDeptRight.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate security groups";
                            }
                            // The security rights are loaded even when -3 was just set; they are
                            // only consulted if errCode is still "0".
                            dtSecurityRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        }
                        else
                        {
                            // An operator without department rights is refused before security
                            // rights are even loaded.
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate security groups";
                        }
                    }
                    if (errCode == "0")
                    {
                        // DeptID is passed on unchanged; the query decides what 0 returns.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetDeptAccessSecurityGroups(DeptID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            DataRow[] drsSecurityRight = null;
                            DataRow[] drsDeptRight = null;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // If the security rights table is null or empty, drsSecurityRight
                                // stays null and every row fails the test below for a non-super
                                // user, giving -1 no data.
                                if (dtSecurityRight != null && dtSecurityRight.Rows.Count > 0)
                                {
                                    drsSecurityRight = dtSecurityRight.Select("SecurityGroupID=" + dt.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (dtDeptRight != null && dtDeptRight.Rows.Count > 0)
                                {
                                    // Both lookups use the row's own IDs, so each row is judged on
                                    // its own department and group.
                                    drsDeptRight = dtDeptRight.Select("DeptID=" + dt.Rows[i]["DeptID"].ToString());
                                }
                                // Example: a row with DeptID 4 and SecurityGroupID 9 is returned
                                // only if "SecurityGroupID=9" matches a security right and
                                // "DeptID=4" matches a department right; the super user bypasses
                                // both checks.
                                if (operatorId.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (drsSecurityRight != null && drsSecurityRight.Length != 0 && drsDeptRight != null && drsDeptRight.Length != 0))//若是超级用户则直接提供人员信息 或有相应的权限则提供数据
                                {
                                    // SecurityGroupID is written as the query returns it, and only
                                    // the group name passes through StringUnit.GetXmlValue.
                                    resultData = resultData +
                                                     "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                                     "<SecurityGroupID>" + dt.Rows[i]["SecurityGroupID"].ToString() + "</SecurityGroupID>" +
                                                    "<SecurityGroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName>" +
                                         "</Item>";
                                }
                            }
                            // Rows dropped by either rights check count as no data, so a caller
                            // with department rights but none of the matching group rights gets
                            // -1.
                            if (resultData.Trim().Length > 0)
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                errCode = "-1";
                                errMsg = "message：no data";
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }

            string strReturn =
                "<Integration>" +
                    "<GetDeptAccessSecurityGroups>" +
                        "<Head>" +
                            "<ErrCode>" + errCode + "</ErrCode>" +
                            "<ErrMsg>" + errMsg + "</ErrMsg>" +
                        "</Head>" +
                        "<Body>" +
                            resultData +
                        "</Body>" +
                    "</GetDeptAccessSecurityGroups>" +
                "</Integration>";
            // The complete reply is logged before being returned.
            ErrorLog.Write("GetDeptAccessSecurityGroups,output:" + strReturn);
            return strReturn;
        }
    }
}
