/*
 * Exposes three SOAP web methods that return card and personnel data as hand-built XML strings,
 * each wrapped in an Integration envelope with an ErrCode/ErrMsg head and a Body of Item elements.
 * Every method takes the same path: log the input, push the configured connection string into the
 * business layer, check that the web service is enabled, check the MD5 code through ValidateMD5
 * (which also yields the operator name), load the operator's per-person rights table unless the
 * operator is the super user, then query rows through ServiceFactory.CommQueryBLL and append one
 * Item for each row the operator may see. Outcomes are reported through the code and message in
 * the head rather than thrown. Each row is built inside its own try block, so a bad row is logged
 * and dropped while the others still go out; exceptions outside those blocks are not caught here
 * and reach the SOAP caller.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.Data;
using MADTL.Model;
using Integration.Business;
using MADTL.ORM;
using Integration.Interface.Business;
using System.Drawing;


namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取卡配置信息（卡号、门权限）
        /// </summary>
        /// <param name="AppKey">授权码</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员ID，PersonnelID不为0时值后面的CardNo无效，取该人员ID对应的卡配置信息，0时根据CardNo取卡配置信息</param>
        /// <param name="CardNo">人员卡号</param>
        /// <param name="ValidCode">MD5编码</param>
        /// <returns>string 卡配置XML信息流</returns>
        [WebMethod]
        public string GetCardInfos(string AppKey, string TimeStamp, int PersonnelID, string CardNo, string ValidCode)
        {
            // The AppKey is masked with asterisks in the log, while the timestamp, the lookup keys
            // and ValidCode are written as received.
            ErrorLog.Write("GetCardInfos,input,AppKey：***，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString() + "，CardNo：" + CardNo + "，ValidCode：" + ValidCode);
            // The connection string is read from the ConnectString app setting and set on the
            // shared BusinessConfigObject on every call, before any query. AppSettings returns
            // null for a missing key, so a missing setting makes Trim throw and the call ends in a
            // SOAP fault instead of an error code.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errCode doubles as the state flag for the method: it stays "0" until a check fails,
            // and later steps run only while it is still "0". The codes used are -99 (service not
            // enabled), -2 (MD5 check failed), -3 (no rights), -1 (no Item produced) and 0 with
            // "success".
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorName = string.Empty;
            string strXmlData = string.Empty;

            //Add 2016-09-22
            string QRcodeType = "";
            // The three QR values are declared outside the row loop, so each Item reads whatever
            // the QR block last assigned; if that block throws for a row, that Item carries the
            // values left by the previous row, or empty strings for the first row.
            string QRcodeValidMinutes = "";
            string QRcodeValue = "";

            // xmlData collects the concatenated Item elements; it stays empty when no row passes
            // the rights filter or every row throws, and that emptiness is what later selects the
            // -1 no-data code.
            string xmlData = string.Empty;
            // First gate: if the service is not enabled for web access, nothing else is checked
            // and the envelope goes out with -99 and an empty Body.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 decides from AppKey, TimeStamp and ValidCode whether the caller is
                // authorised, and returns through operatorName the operator that the rest of the
                // method compares against the configured super user name.
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))   //是否授权MD5码通过
                {
                    //多部门权限时需根据这里的权限过滤数据，AppKey有数据时，会进行这里的权限过滤，无数据时不进行权限过滤
                    DataTable dtGetOperatorsDeptRight = null; //人员权限
                    // dr is shared between the up-front PersonnelID check and the row loop; a row
                    // is emitted only when the operator is the super user or dr holds at least one
                    // rights row.
                    DataRow[] dr = null;
                    // Rights are loaded only for a non-empty AppKey and a non-super operator; the
                    // name comparison is case-insensitive because both sides go through ToUpper.
                    // An empty AppKey skips loading, leaving the rights table and dr null, so a
                    // non-super operator then gets no row through the loop's filter and the call
                    // ends with -1.
                    if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//非超级用户
                    {
                        // GetOperatorsDeptRight returns a list of tables for the AppKey; only the
                        // second table (index 1) is used, as the set of PersonnelID values this
                        // operator may see, so a list with fewer than two tables counts as no
                        // rights at all.
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tabList != null && tabList.Count > 1)
                        {
                            // Unlike the other two methods, an empty second table is accepted
                            // here; it then matches nothing, so a request for a specific
                            // PersonnelID fails with -3 and a card-number lookup emits no Item and
                            // ends with -1.
                            dtGetOperatorsDeptRight = tabList.TableArray[1];

                            // When a specific person is asked for, the right is checked before any
                            // card query, so an unauthorised PersonnelID is refused with -3
                            // without touching card data; a PersonnelID of zero or below is
                            // filtered only row by row in the loop.
                            if (PersonnelID > 0)
                            {
                                // DataTable.Select takes a filter expression; for PersonnelID 42
                                // it is PersonnelID=42, and an empty result array means the
                                // operator has no right to that person.
                                dr = dtGetOperatorsDeptRight.Select("PersonnelID=" + PersonnelID.ToString());
                                if (dr.Length == 0)
                                {
                                    errCode = "-3";
                                    errMsg = "message：don't have permission to operate personnel card info";
                                }
                            }
                        }
                        else
                        {
                            // Reached when the rights query gives no list or fewer than two
                            // tables; the operator is then refused outright, even for a
                            // card-number lookup with PersonnelID 0.
                            errCode = "-3";
                            errMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }
                    // Runs only when every earlier check left errCode at "0"; a -3 from the rights
                    // step skips the card query and keeps the Body empty.
                    if (errCode == "0")
                    {
                        // The business layer receives both keys and decides between them itself;
                        // an exception thrown by this query is outside the row try blocks and
                        // reaches the caller.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, CardNo);
                        // A null table and a table with no rows both end in -1 with the same
                        // message used when every row is filtered out.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The two system parameters are fetched once per call, before the
                            // loop, and every row reads only the refvalue column of their first
                            // row; if either table is null or empty, the QR block below throws for
                            // every row and its empty catch skips it.
                            DataTable dtSysRef = ServiceFactory.CommQueryBLL.GetSysRef("ReportQRCodeKind");
                            DataTable dtSysRef_2 = ServiceFactory.CommQueryBLL.GetSysRef("QRCodeValidMinutes");

                            // Each result row becomes at most one Item, in the order the query
                            // returned them.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // This try covers rights filtering, date formatting, QR building
                                // and XML concatenation for one row; any exception is logged with
                                // the request keys, that row is dropped, and the loop moves on.
                                try
                                {
                                    // The rights filter is applied again per row because a
                                    // card-number lookup can return rows for people the operator
                                    // may not see. A row whose PersonnelID text is empty makes the
                                    // Select expression invalid, which throws and lands in the
                                    // row's catch.
                                    if (dtGetOperatorsDeptRight != null && dtGetOperatorsDeptRight.Rows.Count > 0)
                                    {
                                        dr = dtGetOperatorsDeptRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());//2016-05-25添加多部门权限过滤
                                    }
                                    // The super user sees every row; anyone else needs a non-empty
                                    // dr. When no rights table was loaded dr is null, so this
                                    // condition is false for every row of a non-super operator.
                                    if (operatorName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))//多部门权限过滤,超级用户不过滤
                                    {
                                        string CardEndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;

                                        //处理时间点格式
                                        try
                                        {
                                            // Date columns are turned into text and parsed again
                                            // with DateTime.Parse under the current culture, then
                                            // written as year-month-day with no time part. A value
                                            // that does not parse, including the empty string that
                                            // a DBNull gives, falls into the catch.
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["EndTime"].ToString());
                                            CardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            // The raw column text goes out unchanged, so the XML
                                            // can mix normalised dates with whatever unparseable
                                            // text the database held.
                                            CardEndTime = dt.Rows[i]["EndTime"].ToString();
                                        }

                                        // Only an empty end time gets a default; non-empty text
                                        // that failed to parse is kept as it was.
                                        if (string.IsNullOrEmpty(CardEndTime))
                                        {
                                            // The default expiry is one year after the current
                                            // local time and, unlike parsed values, carries a time
                                            // of day in year-month-day hour:minute:second form;
                                            // when this default applies, a type 2 QR code with
                                            // zero valid minutes also receives this timed value.
                                            DateTime d1 = DateTime.Now;
                                            d1 = d1.AddYears(1);
                                            CardEndTime = d1.ToString("yyyy-MM-dd HH:mm:ss");
                                        }

                                        // The temporary-card start and end and the last event time
                                        // follow the same parse-or-keep-raw rule but get no
                                        // default, so they can be written as empty elements.
                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString());
                                            TempCardStartTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardStartTime = dt.Rows[i]["TempCardStartTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString());
                                            TempCardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardEndTime = dt.Rows[i]["TempCardEndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString());
                                            LastCardEVTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                        }


                                        #region 2016-09-22 动态口令
                                        // Builds the QR fields from the two system parameters
                                        // fetched before the loop. Any failure here, such as a
                                        // missing parameter row or non-numeric minutes, is
                                        // swallowed by the empty catch and does not drop the row.
                                        try
                                        {
                                            //Integration 系统参数 ReportQRCodeKind 1 卡号 2 动态二维码
                                            //Integration 系统参数 QRCodeValidMinutes 0 时为当天, > 0 为时间点， 以分钟为单位

                                            QRcodeType = dtSysRef.Rows[0]["refvalue"].ToString();
                                            // Both parameter values are also copied into the Item
                                            // as QRCodeType and QRCodeValidMinutes, so a client
                                            // can see which settings produced QRcodeValue.
                                            QRcodeValidMinutes = dtSysRef_2.Rows[0]["refvalue"].ToString();

                                            // Type "1" emits the card number itself, left-padded
                                            // with zeros to ten characters: card 12345 becomes
                                            // 0000012345, and a card number already ten or more
                                            // characters long is left as it is.
                                            if (QRcodeType == "1")
                                            {
                                                QRcodeValue = dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0');
                                            }
                                            else if (QRcodeType == "2")
                                            {
                                                // With type "2" and minutes "0", the expiry handed
                                                // to MakeQRcodeString is the card end time computed
                                                // above, which is a bare date when the column parsed
                                                // and a date with time when the one-year default was
                                                // used.
                                                if (QRcodeValidMinutes == "0")
                                                {
                                                    QRcodeValue = this.MakeQRcodeString(dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0'), CardEndTime);
                                                }
                                                else
                                                {
                                                    // A non-zero minutes value sets the expiry relative
                                                    // to now: with QRCodeValidMinutes 30 the string
                                                    // passed is the current local time plus 30 minutes
                                                    // in year-month-day hour:minute:second form.
                                                    // Int32.Parse throws on non-numeric text, so no
                                                    // assignment happens and the earlier QR values stay
                                                    // in place.
                                                    QRcodeValue = this.MakeQRcodeString(dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0'), DateTime.Now.AddMinutes(Int32.Parse(QRcodeValidMinutes)).ToString("yyyy-MM-dd HH:mm:ss"));
                                                }
                                            }
                                            else
                                            {
                                                // Any type other than "1" or "2", including an empty
                                                // refvalue, also takes the timed path, so it
                                                // likewise needs QRCodeValidMinutes to be numeric.
                                                QRcodeValue = this.MakeQRcodeString(dt.Rows[i]["CardNO"].ToString().PadLeft(10, '0'), DateTime.Now.AddMinutes(Int32.Parse(QRcodeValidMinutes)).ToString("yyyy-MM-dd HH:mm:ss"));
                                            }

                                        }
                                        catch (Exception)
                                        {
                                        }
                                        #endregion

                                        // SuperCardPIN is read in its own try so that a result set
                                        // without that column yields an empty element instead of
                                        // dropping the row; the DataRow indexer throws for an
                                        // unknown column name.
                                        string sSuperCardPIN = "";
                                        try { sSuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString(); }
                                        catch { }

                                        // The Item is built as one expression and assigned only
                                        // once complete, so if any column lookup inside it throws,
                                        // xmlData keeps its earlier content and no half-written
                                        // Item appears. Free-text fields pass through
                                        // StringUnit.GetXmlValue; ids, flags, PINs and the card
                                        // number are concatenated as they come from the table, and
                                        // Name joins LastName and PersonnelName with no separator.
                                        xmlData = xmlData + "<Item>"
                                            + "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                            + "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                            + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                            + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                            + "<CardNo>" + dt.Rows[i]["CardNO"].ToString() + "</CardNo>"
                                            + "<IssueCode>" + dt.Rows[i]["IssueCode"].ToString() + "</IssueCode>"
                                            + "<EndTime>" + CardEndTime + "</EndTime>"
                                            + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                            + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                            + "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>"
                                            + "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>"
                                            + "<IsTemp>" + dt.Rows[i]["IsTemp"].ToString() + "</IsTemp>"
                                            + "<CardPIN>" + dt.Rows[i]["CardPIN"].ToString() + "</CardPIN>"
                                            + "<SuperCardPIN>" + sSuperCardPIN + "</SuperCardPIN>"
                                            + "<IsSpecial>" + dt.Rows[i]["IsSpecial"].ToString() + "</IsSpecial>"
                                            + "<IsFirst>" + dt.Rows[i]["IsFirst"].ToString() + "</IsFirst>"
                                            + "<IsArea>" + dt.Rows[i]["IsArea"].ToString() + "</IsArea>"
                                            + "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>"
                                            + "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>"
                                            + "<CustomID>" + StringUnit.GetXmlValue(dt.Rows[i]["CustomID"].ToString()) + "</CustomID>"
                                            + "<Deactivate>" + dt.Rows[i]["Deactivate"].ToString() + "</Deactivate>"
                                            + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                            + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"

                                            //Add 2016-09-03
                                            + "<QRcodeValue>" + QRcodeValue + "</QRcodeValue>"
                                            + "<QRCodeType>" + QRcodeType + "</QRCodeType>"
                                            + "<QRCodeValidMinutes>" + QRcodeValidMinutes + "</QRCodeValidMinutes>"

                                            + "</Item>";
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The log carries the exception message and the request keys,
                                    // not the PersonnelID of the row that failed.
                                    ErrorLog.Write("GetCardInfos,exception：" + e.Message + ",input:PersonnelID " + PersonnelID.ToString() + ",CardNo:" + CardNo);
                                }

                            }

                            // Success is judged by whether any Item was produced, not by the
                            // query's row count: rows that were all filtered out or all failed
                            // still give -1.
                            if (xmlData.Trim().Length > 0)
                            {
                                errCode = "0";
                                errMsg = "success";
                            }
                            else
                            {
                                // A caller cannot tell a rights filter that removed every row from
                                // a query that found nothing; both report -1 with the same
                                // message.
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
                    // A failed MD5 check skips the rights and data steps; the Body stays empty.
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }

            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }

            // The envelope is built whatever the outcome; the element under Integration names the
            // web method, and ErrMsg is inserted without GetXmlValue.
            strXmlData = "<Integration>"
                    + "<GetCardInfos>"
                    + "<Head>"
                    + "<ErrCode>" + errCode + "</ErrCode>"
                    + "<ErrMsg>" + errMsg + "</ErrMsg>"
                    + "</Head>"
                    + "<Body>" + xmlData + "</Body>"
                    + "</GetCardInfos>"
                    + "</Integration>";
            // Only the code and message are logged on the way out, not the XML body.
            ErrorLog.Write("GetCardInfos,output,ErrCode:" + errCode + ",ErrMsg:" + errMsg);
            return strXmlData;
        }

        /// <summary>
        /// 获取卡所有配置信息
        /// </summary>
        /// <param name="AppKey">授权码</param>
        ///<param name="TimeStamp">时间戳</param>
        ///<param name="StartPersonelID">起始卡配置ID，0时表示无起始，只要小于EndPersonelID的数据</param>
        ///<param name="EndPersonelID">截止卡配置ID，0时表示无截止，只要大于StartPersonelID的数据</param>
        ///<param name="ValidCode">MD5编码</param>
        ///<returns>string 卡配置XML信息流</returns>
        [WebMethod]
        public string GetPersonCardInfos(string AppKey, string TimeStamp, int StartPersonelID, int EndPersonelID, string ValidCode)
        {
            // Same input logging as GetCardInfos, with AppKey masked and the range bounds written
            // in place of the lookup keys.
            ErrorLog.Write("GetPersonCardInfos,input,AppKey：***，TimeStamp：" + TimeStamp + "，Start PersonalID：" + StartPersonelID.ToString() + "，End PersonalID：" + EndPersonelID.ToString() + "，ValidCode：" + ValidCode);
            // As in GetCardInfos, configuration is applied before the service gate, so it runs
            // even when the service is not enabled.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorName = string.Empty;
            string strXmlData = string.Empty;
            string xmlData = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))   //是否授权MD5码通过
                {
                    //多部门权限时需根据这里的权限过滤数据，AppKey有数据时，会进行这里的权限过滤，无数据时不进行权限过滤
                    DataTable dtGetOperatorsDeptRight = null; //人员权限
                    DataRow[] dr = null;
                    // Rights are loaded under the same conditions as GetCardInfos, but there is no
                    // single-person pre-check because the request covers a range; filtering
                    // happens only per row.
                    if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Here the second table must also contain rows: a non-super operator whose
                        // rights table is empty is refused with -3 up front instead of receiving
                        // an empty result.
                        if (tabList != null && tabList.Count > 1 && tabList.TableArray[1].Rows.Count > 0)
                        {
                            dtGetOperatorsDeptRight = tabList.TableArray[1];
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }

                    if (errCode == "0")
                    {
                        // The range bounds go to the business layer unchanged; no check of their
                        // order or sign is done here, so a start above the end is passed through
                        // as given.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetPersonCardInfos(StartPersonelID, EndPersonelID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Every row of the range result is walked, and each visible row adds
                            // an Item that includes a Base64 photo, so the response grows with
                            // both the row count and the photo sizes.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // Whenever a rights table was loaded it is non-empty, so this
                                    // lookup runs for every row and dr always belongs to the
                                    // current row.
                                    if (dtGetOperatorsDeptRight != null && dtGetOperatorsDeptRight.Rows.Count > 0)//多部门权限过滤
                                    {
                                        dr = dtGetOperatorsDeptRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());//2016-05-25添加多部门权限过滤
                                    }
                                    // Super user rows bypass the filter; for a non-super operator
                                    // with an empty AppKey no table was loaded, dr stays null and
                                    // no row is emitted.
                                    if (operatorName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))
                                    {
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string CardEndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string befStr = string.Empty;
                                        byte[] imageBytes = null;

                                        #region 格式化时间
                                        // Seven date columns share one rule: a parseable value is
                                        // reduced to year-month-day and its time dropped, anything
                                        // else is written as raw text. Unlike GetCardInfos there
                                        // is no default end time, so an empty EndTime stays empty.
                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["Birthday"].ToString());
                                            Birthday = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            // Birthday and the hire and leave dates follow the
                                            // card-date rule, so a DBNull becomes an empty
                                            // element.
                                            Birthday = dt.Rows[i]["Birthday"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString());
                                            AccessionDate = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            AccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString());
                                            DimissionDate = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            DimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["EndTime"].ToString());
                                            CardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            CardEndTime = dt.Rows[i]["EndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString());
                                            TempCardStartTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardStartTime = dt.Rows[i]["TempCardStartTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString());
                                            TempCardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardEndTime = dt.Rows[i]["TempCardEndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString());
                                            LastCardEVTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        #endregion

                                        #region 故取照片
                                        // The photo column is cast straight to a byte array and
                                        // Base64-encoded; a DBNull, or any value that is not a
                                        // byte array, fails the cast, the empty catch leaves
                                        // befStr empty, and Photo becomes an empty CDATA section.
                                        try
                                        {
                                            imageBytes = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                            befStr = Convert.ToBase64String(imageBytes);
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        // The seven flags default to false and change only when
                                        // the column text parses as a Boolean.
                                        bool IsLose = false;
                                        bool IsStop = false;
                                        bool IsTemp = false;
                                        bool IsSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool Deactivate = false;

                                        #region 类型强制转换
                                        // bool.Parse accepts "True" or "False" in any letter case
                                        // with surrounding white space, which is what a Boolean
                                        // column gives through ToString; numeric 1/0 text or the
                                        // empty text of a DBNull throws and the flag stays false.
                                        // The flags are written back through bool.ToString as True
                                        // or False, whereas GetCardInfos writes the raw column
                                        // text.
                                        try
                                        {
                                            IsLose = bool.Parse(dt.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsStop = bool.Parse(dt.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsTemp = bool.Parse(dt.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsSpecial = bool.Parse(dt.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsFirst = bool.Parse(dt.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsArea = bool.Parse(dt.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        string sSuperCardPIN = "";
                                        try
                                        {
                                            sSuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }

                                        // Besides the card fields, each Item carries the person's
                                        // profile fields and photo. Balance is converted inline
                                        // with decimal.Parse under the current culture and then
                                        // "f2", so 12.5 becomes 12.50; an empty or non-numeric
                                        // balance throws, the whole Item is discarded, and the row
                                        // shows only in the log. The Base64 alphabet cannot form
                                        // the CDATA closing sequence, so the Photo section ends
                                        // where it is written.
                                        xmlData = xmlData + "<Item>"
                                            + "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                            + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                            + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                            + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                            + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                            + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                            + "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>"
                                            + "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>"
                                            + "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                            + "<Gender>" + StringUnit.GetXmlValue(dt.Rows[i]["Sex"].ToString()) + "</Gender>"
                                            + "<IDCard>" + StringUnit.GetXmlValue(dt.Rows[i]["IDCard"].ToString()) + "</IDCard>"
                                            + "<Birthday>" + Birthday + "</Birthday>"
                                            + "<Marriage>" + StringUnit.GetXmlValue(dt.Rows[i]["Marriage"].ToString()) + "</Marriage>"
                                            + "<Nativeplace>" + StringUnit.GetXmlValue(dt.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace>"
                                            + "<Nation>" + StringUnit.GetXmlValue(dt.Rows[i]["Nation"].ToString()) + "</Nation>"
                                            + "<AccessionDate>" + AccessionDate + "</AccessionDate>"
                                            + "<DimissionDate>" + DimissionDate + "</DimissionDate>"
                                            + "<Duty>" + StringUnit.GetXmlValue(dt.Rows[i]["Duty"].ToString()) + "</Duty>"
                                            + "<Diploma>" + StringUnit.GetXmlValue(dt.Rows[i]["Diploma"].ToString()) + "</Diploma>"
                                            + "<School>" + StringUnit.GetXmlValue(dt.Rows[i]["School"].ToString()) + "</School>"
                                            + "<Speciality>" + StringUnit.GetXmlValue(dt.Rows[i]["Speciality"].ToString()) + "</Speciality>"
                                            + "<Address>" + StringUnit.GetXmlValue(dt.Rows[i]["Address"].ToString()) + "</Address>"
                                            + "<Phone>" + StringUnit.GetXmlValue(dt.Rows[i]["Phone"].ToString()) + "</Phone>"
                                            + "<Email>" + StringUnit.GetXmlValue(dt.Rows[i]["Email"].ToString()) + "</Email>"
                                            + "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>"
                                            + "<FloorNumber>" + StringUnit.GetXmlValue(dt.Rows[i]["FloorNumber"].ToString()) + "</FloorNumber>"
                                            + "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                            + "<Photo>" + string.Format("<![CDATA[{0}]]>", befStr) + "</Photo>"
                                            + "<IsLose>" + IsLose.ToString() + "</IsLose>"
                                            + "<IsStop>" + IsStop.ToString() + "</IsStop>"
                                            + "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                            + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                            + "<IssueCode>" + dt.Rows[i]["IssueCode"].ToString() + "</IssueCode>"
                                            + "<EndTime>" + CardEndTime + "</EndTime>"
                                            + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                            + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                            + "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>"
                                            + "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>"
                                            + "<IsTemp>" + IsTemp.ToString() + "</IsTemp>"
                                            + "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>"
                                            + "<IsFirst>" + IsFirst.ToString() + "</IsFirst>"
                                            + "<IsArea>" + IsArea.ToString() + "</IsArea>"
                                            + "<Deactivate>" + Deactivate.ToString() + "</Deactivate>"
                                            + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                            + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"
                                            + "<CardPIN>" + dt.Rows[i]["CardPIN"].ToString() + "</CardPIN>"
                                            + "<SuperCardPIN>" + sSuperCardPIN + "</SuperCardPIN>"
                                            + "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>"
                                            + "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>"
                                            + "<CustomID>" + StringUnit.GetXmlValue(dt.Rows[i]["CustomID"].ToString()) + "</CustomID>"
                                            + "<IsVisitor>" + dt.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>"
                                            + "<MeetingPerson>" + StringUnit.GetXmlValue(dt.Rows[i]["MeetingPerson"].ToString()) + "</MeetingPerson>"
                                            + "<Purpose>" + StringUnit.GetXmlValue(dt.Rows[i]["Purpose"].ToString()) + "</Purpose>"

                                            + "</Item>";
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Logs the range bounds with the exception message; the
                                    // dropped row itself is not identified.
                                    ErrorLog.Write("GetPersonCardInfos,exception：" + e.Message + ",input:StartPersonalID " + StartPersonelID.ToString() + ",EndPersonalID:" + EndPersonelID.ToString());
                                }

                            }

                            if (xmlData.Trim().Length > 0)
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
            // Same envelope layout as GetCardInfos, with GetPersonCardInfos as the inner element
            // name so callers can tell the responses apart.
            strXmlData = "<Integration>"
                    + "<GetPersonCardInfos>"
                    + "<Head>"
                    + "<ErrCode>" + errCode + "</ErrCode>"
                    + "<ErrMsg>" + errMsg + "</ErrMsg>"
                    + "</Head>"
                    + "<Body>" + xmlData + "</Body>"
                    + "</GetPersonCardInfos>"
                    + "</Integration>";
            // Unlike GetCardInfos, no output line with the result codes is logged before
            // returning.
            return strXmlData;
        }

        #region 2016-08-05 通过人员工号获取该人员的所有IC卡配置信息
        /// <summary>
        /// 通过人员编码，个性化需求
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="PersonnelCode"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetPersonCardInfoByCode(string AppKey, string TimeStamp, string PersonnelCode, string ValidCode)
        {
            // Looks up every card row for one PersonnelCode and returns them in the same Item
            // layout as GetPersonCardInfos, photo and profile fields included; only the query, the
            // logged keys and the inner element name differ.
            ErrorLog.Write("GetPersonCardInfoByCode,input,AppKey：***，TimeStamp：" + TimeStamp + "，PersonnelCode：" + PersonnelCode + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errCode = "0";
            string errMsg = string.Empty;
            string operatorName = string.Empty;
            string strXmlData = string.Empty;
            string xmlData = string.Empty;
            // The gates run in the same order as the other methods: service enabled, then MD5
            // check, then rights, so a disabled service answers -99 even when the code is valid.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (this.ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))   //是否授权MD5码通过
                {
                    DataTable dtGetOperatorsDeptRight = null;
                    DataRow[] dr = null;
                    // A person code can match several card rows, so there is no single-person
                    // pre-check and each row is filtered separately in the loop.
                    if (AppKey.Trim().Length > 0 && operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // As in GetPersonCardInfos, a missing or empty rights table refuses a
                        // non-super operator with -3 before the query runs.
                        if (tabList != null && tabList.Count > 1 && tabList.TableArray[1].Rows.Count > 0)
                        {
                            dtGetOperatorsDeptRight = tabList.TableArray[1];
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permissions to operate personnel card info";
                        }
                    }

                    if (errCode == "0")
                    {
                        // PersonnelCode is handed to the business layer as received; no trimming
                        // or empty check happens here, so how an empty code is treated is decided
                        // by GetPersonCardInfosByPersonnelCode.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetPersonCardInfosByPersonnelCode(PersonnelCode);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                try
                                {
                                    // The rights lookup is repeated for each card row; rows of a
                                    // person outside the operator's rights are dropped without a
                                    // message, so a result with some rows hidden still reports
                                    // success.
                                    if (dtGetOperatorsDeptRight != null && dtGetOperatorsDeptRight.Rows.Count > 0)
                                    {
                                        dr = dtGetOperatorsDeptRight.Select("PersonnelID=" + dt.Rows[i]["PersonnelID"].ToString());//2016-05-25添加多部门权限过滤
                                    }
                                    if (operatorName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))
                                    {
                                        string Birthday = string.Empty;
                                        string AccessionDate = string.Empty;
                                        string DimissionDate = string.Empty;
                                        string CardEndTime = string.Empty;
                                        string TempCardStartTime = string.Empty;
                                        string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string befStr = string.Empty;
                                        byte[] imageBytes = null;

                                        #region 格式化时间
                                        // Date, photo and flag handling below repeats
                                        // GetPersonCardInfos step for step, so a change to any of
                                        // these format rules has to be made in both methods to
                                        // keep their Items alike.
                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["Birthday"].ToString());
                                            Birthday = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            Birthday = dt.Rows[i]["Birthday"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["AccessionDate"].ToString());
                                            AccessionDate = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            AccessionDate = dt.Rows[i]["AccessionDate"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["DimissionDate"].ToString());
                                            DimissionDate = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            DimissionDate = dt.Rows[i]["DimissionDate"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["EndTime"].ToString());
                                            CardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            CardEndTime = dt.Rows[i]["EndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardStartTime"].ToString());
                                            TempCardStartTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardStartTime = dt.Rows[i]["TempCardStartTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["TempCardEndTime"].ToString());
                                            TempCardEndTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardEndTime = dt.Rows[i]["TempCardEndTime"].ToString();
                                        }

                                        try
                                        {
                                            DateTime d = System.DateTime.Parse(dt.Rows[i]["LastCardEVTime"].ToString());
                                            LastCardEVTime = d.ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTime = dt.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        #endregion

                                        #region 故取照片
                                        // HasPhoto is copied from its own column further down and
                                        // is not derived from these bytes, so it can say a photo
                                        // exists while Photo is empty.
                                        try
                                        {
                                            imageBytes = (byte[])dt.Rows[i]["PersonnelPhoto"];
                                            befStr = Convert.ToBase64String(imageBytes);
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        bool IsLose = false;
                                        bool IsStop = false;
                                        bool IsTemp = false;
                                        bool IsSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool Deactivate = false;

                                        #region 类型强制转换
                                        try
                                        {
                                            IsLose = bool.Parse(dt.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsStop = bool.Parse(dt.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsTemp = bool.Parse(dt.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsSpecial = bool.Parse(dt.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsFirst = bool.Parse(dt.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsArea = bool.Parse(dt.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            Deactivate = bool.Parse(dt.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        string sSuperCardPIN = "";
                                        try
                                        {
                                            sSuperCardPIN = dt.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch { }

                                        // Built as a single expression like the other Items, so a
                                        // missing column or an unparseable Balance drops the whole
                                        // card row and logs it with the person code.
                                        xmlData = xmlData + "<Item>"
                                            + "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>"
                                            + "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>"
                                            + "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>"
                                            + "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>"
                                            + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                            + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                            + "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>"
                                            + "<FirstName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</FirstName>"
                                            + "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>"
                                            + "<Gender>" + StringUnit.GetXmlValue(dt.Rows[i]["Sex"].ToString()) + "</Gender>"
                                            + "<IDCard>" + StringUnit.GetXmlValue(dt.Rows[i]["IDCard"].ToString()) + "</IDCard>"
                                            + "<Birthday>" + Birthday + "</Birthday>"
                                            + "<Marriage>" + StringUnit.GetXmlValue(dt.Rows[i]["Marriage"].ToString()) + "</Marriage>"
                                            + "<Nativeplace>" + StringUnit.GetXmlValue(dt.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace>"
                                            + "<Nation>" + StringUnit.GetXmlValue(dt.Rows[i]["Nation"].ToString()) + "</Nation>"
                                            + "<AccessionDate>" + AccessionDate + "</AccessionDate>"
                                            + "<DimissionDate>" + DimissionDate + "</DimissionDate>"
                                            + "<Duty>" + StringUnit.GetXmlValue(dt.Rows[i]["Duty"].ToString()) + "</Duty>"
                                            + "<Diploma>" + StringUnit.GetXmlValue(dt.Rows[i]["Diploma"].ToString()) + "</Diploma>"
                                            + "<School>" + StringUnit.GetXmlValue(dt.Rows[i]["School"].ToString()) + "</School>"

                                            + "<Speciality>" + StringUnit.GetXmlValue(dt.Rows[i]["Speciality"].ToString()) + "</Speciality>"
                                            + "<Address>" + StringUnit.GetXmlValue(dt.Rows[i]["Address"].ToString()) + "</Address>"
                                            + "<Phone>" + StringUnit.GetXmlValue(dt.Rows[i]["Phone"].ToString()) + "</Phone>"
                                            + "<Email>" + StringUnit.GetXmlValue(dt.Rows[i]["Email"].ToString()) + "</Email>"
                                            + "<Remark>" + StringUnit.GetXmlValue(dt.Rows[i]["Remark"].ToString()) + "</Remark>"

                                            + "<FloorNumber>" + StringUnit.GetXmlValue(dt.Rows[i]["FloorNumber"].ToString()) + "</FloorNumber>"
                                            + "<HasPhoto>" + dt.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>"
                                            + "<Photo>" + string.Format("<![CDATA[{0}]]>", befStr) + "</Photo>"
                                            + "<IsLose>" + IsLose.ToString() + "</IsLose>"
                                            + "<IsStop>" + IsStop.ToString() + "</IsStop>"
                                            + "<Balance>" + decimal.Parse(dt.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>"
                                            + "<CardNo>" + dt.Rows[i]["CardNo"].ToString() + "</CardNo>"
                                            + "<IssueCode>" + dt.Rows[i]["IssueCode"].ToString() + "</IssueCode>"
                                            + "<EndTime>" + CardEndTime + "</EndTime>"
                                            + "<AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>"
                                            + "<AreaName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>"
                                            + "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>"
                                            + "<CardPINID>" + dt.Rows[i]["CardPINID"].ToString() + "</CardPINID>"
                                            + "<IsTemp>" + IsTemp.ToString() + "</IsTemp>"
                                            + "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>"
                                            + "<IsFirst>" + IsFirst.ToString() + "</IsFirst>"
                                            + "<IsArea>" + IsArea.ToString() + "</IsArea>"
                                            + "<Deactivate>" + Deactivate.ToString() + "</Deactivate>"
                                            + "<DeactivateDays>" + dt.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>"
                                            + "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>"
                                            + "<CardPIN>" + dt.Rows[i]["CardPIN"].ToString() + "</CardPIN>"
                                            + "<SuperCardPIN>" + sSuperCardPIN + "</SuperCardPIN>"
                                            + "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>"
                                            + "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>"
                                            + "<CustomID>" + StringUnit.GetXmlValue(dt.Rows[i]["CustomID"].ToString()) + "</CustomID>"
                                            + "<IsVisitor>" + dt.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>"
                                            + "<MeetingPerson>" + StringUnit.GetXmlValue(dt.Rows[i]["MeetingPerson"].ToString()) + "</MeetingPerson>"
                                            + "<Purpose>" + StringUnit.GetXmlValue(dt.Rows[i]["Purpose"].ToString()) + "</Purpose>"

                                            + "</Item>";
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The person code identifies the request but not which of its
                                    // card rows failed when it has several.
                                    ErrorLog.Write("GetPersonCardInfoByCode,exception：" + e.Message + ",input:PersonalCode " + PersonnelCode);
                                }

                            }

                            // A code whose rows were all filtered out or all failed reports -1,
                            // the same as a code that matched nothing.
                            if (xmlData.Trim().Length > 0)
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
            // The inner element is GetPersonCardInfoByCode; the head and body layout match the
            // other two methods.
            strXmlData = "<Integration>"
                    + "<GetPersonCardInfoByCode>"
                    + "<Head>"
                    + "<ErrCode>" + errCode + "</ErrCode>"
                    + "<ErrMsg>" + errMsg + "</ErrMsg>"
                    + "</Head>"
                    + "<Body>" + xmlData + "</Body>"
                    + "</GetPersonCardInfoByCode>"
                    + "</Integration>";
            // Returns without logging the result codes, like GetPersonCardInfos.
            return strXmlData;
        }
        #endregion
    }
}
