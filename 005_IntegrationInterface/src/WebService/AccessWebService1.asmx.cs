/*
 * Serves four SOAP web methods on the partial AccessWS service. They page through face-device
 * transaction records, pass a security-group change for a face device to the business layer,
 * change a person's face-device access, and list a face device's time zones. Each method first
 * logs its raw inputs and sets the business connection string from the ConnectString app setting.
 * It then checks DataCatch.ValidateSuppportWebService and ValidateMD5, calls a CommQueryBLL method
 * obtained from ServiceFactory, and builds its XML reply by hand, with ErrCode and ErrMsg in the
 * Head. After a successful write, DownloadFaceDPUBySecurityGroup or
 * AutoDownLoadFaceDeviceParameter is called, and every reply string is logged before it is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Configuration;
using Integration.Business;
using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using MADTL.Model;
using MADTL.Access;
using Integration.IBLL;
using MADTL.QRCode;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using LitJson;
using MADTL.UI;
using Integration.Business.Data;
using Integration.Business.BusinessSection;
using Integration.Interface.Business;
using System.Data;
using GT.TimeSecurity;
using Integration.Business.Session;
using Integration.Business.Service;
using System.Windows.Forms;
using GT.FACEPASS.TC.Net;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        #region query

        /// <summary>
        /// Returns one page of face transaction records between StartTime and EndTime, filtered by
        /// PersonnelID, LineID and DeviceID, as an XML string. Each row's numeric State,
        /// TemperatureState and RecordType codes become text labels in the language picked by
        /// Language. The Head reports ErrCode 0 on success, -1 for no data, -2 when ValidateMD5
        /// fails, -99 when web service use is disabled and -100 for a caught exception, plus
        /// TotalPage, CurrentPage and TotalRecord.
        /// </summary>
        [WebMethod]
        public string GetFaceTransLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DeviceID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Every input, ValidCode included, is written to ErrorLog before any check, so
            // rejected calls still leave a log entry; integers are rendered with ToString and a
            // null string concatenates as empty.
            ErrorLog.Write("GetFaceTransLogPagination,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString() + "，DeviceID：" + DeviceID.ToString() + "，Language：" + Language + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // The connection string is set from the ConnectString app setting on each call, before
            // any database work. This line sits outside the try block, so a missing setting throws
            // out of the web method instead of producing an ErrCode -100 reply.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode starts at "0" and each branch below overwrites it together with ErrMsg; both
            // are placed in the reply Head built after the try block.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string StrReturn = string.Empty;
            string strLoginName = string.Empty;
            // Collects one Item element per converted row. It stays empty when there is no data or
            // when every row fails, and that empty value is what turns the result into ErrCode -1.
            string strSynRowList = string.Empty;
            // Paging totals default to 0 and are filled from the query result only when it has
            // rows, so error replies still carry numeric TotalPage and TotalRecord values.
            int iTotalPage = 0;
            int iTotalRecord = 0;
            try
            {
                // When this returns false nothing else runs and the reply carries ErrCode -99.
                if (DataCatch.ValidateSuppportWebService())
                {

                    // ValidateMD5 decides from AppKey, TimeStamp and ValidCode whether the call is
                    // accepted and hands back the login name. Unlike the write methods below, this
                    // query applies no further login-name check once the code is accepted.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strLoginName))
                    {
                        // StartTime and EndTime are parsed with DateTime.Parse under the server's
                        // current culture. Text that does not parse throws here and is reported as
                        // ErrCode -100 with the exception message. PageIdx and NumPerPage are
                        // passed through unchanged, and the business layer returns the page's rows
                        // together with TotalPage and TotalRecord.
                        InfoFacadePageingUnit iItem = ServiceFactory.CommQueryBLL.GetFaceTransLogPagination(DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DeviceID, PageIdx, NumPerPage);
                        // A null result, a null table or a table with zero rows all count as no
                        // data: the reply gets ErrCode -1 and the paging totals stay at 0.
                        if (iItem != null && iItem.ResultDataTable != null && iItem.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dtResult = iItem.ResultDataTable;
                            iTotalPage = iItem.TotalPage;
                            iTotalRecord = iItem.TotalRecord;
                            if (dtResult != null && dtResult.Rows.Count > 0)
                            {
                                // Each row is converted inside its own try block, so a bad row is
                                // logged and skipped while the remaining rows are still emitted.
                                for (int i = 0; i < dtResult.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // Label holders are declared inside the loop, so every row
                                        // starts with empty values and a label from the previous
                                        // row can never carry over.
                                        string strEVTime = string.Empty;
                                        string strState = string.Empty;
                                        string temperatureState = string.Empty;
                                        string RecordType = string.Empty;
                                        string temperature = string.Empty;
                                        string identityMask = string.Empty;
                                        string livenessTestingResult = string.Empty;

                                        try
                                        {
                                            // EVTime is normalised to yyyy-MM-dd HH:mm:ss; for
                                            // example, a stored time of 8:30:15 AM becomes
                                            // 08:30:15 after a year-month-day date part.
                                            strEVTime = DateTime.Parse(dtResult.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            // The fallback keeps the row with its stored EVTime
                                            // text, but the Location built below parses EVTime
                                            // again without a fallback.
                                            strEVTime = dtResult.Rows[i]["EVTime"].ToString();
                                        }

                                        // Language is trimmed and upper-cased, so " eng " and
                                        // "Eng" both select the English labels. A null Language
                                        // throws here inside the row's try block, so every row is
                                        // logged and dropped and the reply ends as ErrCode -1.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            // English branch: State, TemperatureState and
                                            // RecordType are each read from the row and mapped to
                                            // English text.
                                            case "ENG":
                                                {
                                                    try
                                                    {
                                                        // The read is wrapped in an empty catch, so a table
                                                        // without a State column leaves the holder empty;
                                                        // the switch then applies its default label and the
                                                        // row is kept.
                                                        strState = dtResult.Rows[i]["State"].ToString();
                                                    }
                                                    catch { }
                                                    // Codes 0 and 1 give True and False, 100 to 105 give
                                                    // the duty and in/out states, and the 200s to 500s
                                                    // map to True, False, None or Invalid Time. Codes
                                                    // 600 to 602 are not listed in this branch, so, like
                                                    // any unknown code, they become Normal.
                                                    switch (strState)
                                                    {
                                                        case "0":
                                                            strState = "True";
                                                            break;
                                                        case "1":
                                                            strState = "False";
                                                            break;
                                                        case "100":
                                                            strState = "Duty On";
                                                            break;
                                                        case "101":
                                                            strState = "Duty Off";
                                                            break;
                                                        case "102":
                                                            strState = "Overtime On";
                                                            break;
                                                        case "103":
                                                            strState = "Overtime Off";
                                                            break;
                                                        case "104":
                                                            strState = "Go In";
                                                            break;
                                                        case "105":
                                                            strState = "Go Out";
                                                            break;

                                                        // Code 200 is the only one labelled None; 201 and
                                                        // 202 follow the usual True and False pattern.
                                                        case "200":
                                                            strState = "None";
                                                            break;
                                                        case "201":
                                                            strState = "True";
                                                            break;
                                                        case "202":
                                                            strState = "False";
                                                            break;

                                                        // Both 301 and 302 map to False, so the English
                                                        // reply does not tell them apart.
                                                        case "300":
                                                            strState = "True";
                                                            break;
                                                        case "301":
                                                            strState = "False";
                                                            break;
                                                        case "302":
                                                            strState = "False";
                                                            break;

                                                        // In the 400 range the order is reversed compared
                                                        // with the others: 400 means False and 401 means
                                                        // True.
                                                        case "400":
                                                            strState = "False";
                                                            break;
                                                        case "401":
                                                            strState = "True";
                                                            break;

                                                        // 501 is the only code labelled Invalid Time; 500
                                                        // and 502 are the plain True and False.
                                                        case "500":
                                                            strState = "True";
                                                            break;
                                                        case "501":
                                                            strState = "Invalid Time";
                                                            break;
                                                        case "502":
                                                            strState = "False";
                                                            break;
                                                        // Any unlisted value is reported as Normal. That
                                                        // includes an empty string from a missing column or
                                                        // a DBNull, whose ToString is empty.
                                                        default:
                                                            strState = "Normal";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        // Read the same way as State: a missing column
                                                        // leaves an empty string that reaches the default
                                                        // case.
                                                        temperatureState = dtResult.Rows[i]["TemperatureState"].ToString();
                                                    }
                                                    catch { }
                                                    // Codes 1 to 4 map to Normal, Abnormal, Disable and
                                                    // Unmeasured. Any other value, empty included, also
                                                    // yields Normal.
                                                    switch (temperatureState)
                                                    {
                                                        case "1":
                                                            temperatureState = "Normal";
                                                            break;
                                                        case "2":
                                                            temperatureState = "Abnormal";
                                                            break;
                                                        case "3":
                                                            temperatureState = "Disable";
                                                            break;
                                                        case "4":
                                                            temperatureState = "Unmeasured";
                                                            break;
                                                        default:
                                                            temperatureState = "Normal";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        // A missing RecordType column leaves an empty
                                                        // string, which the default case turns into an empty
                                                        // element.
                                                        RecordType = dtResult.Rows[i]["RecordType"].ToString();
                                                    }
                                                    catch { }
                                                    // RecordType codes name the verification method. The
                                                    // 100s combine FP, Card, PIN and Face, the 200s
                                                    // cover White List and ID Number, and 300 to 503
                                                    // repeat Face, Card and ID Number in further ranges
                                                    // alongside Stranger, No Mask, PIN Required and
                                                    // Black List.
                                                    switch (RecordType)
                                                    {
                                                        case "100":
                                                            RecordType = "FP / Card / PIN";
                                                            break;
                                                        case "101":
                                                            RecordType = "FP + Card";
                                                            break;
                                                        case "102":
                                                            RecordType = "FP + PIN";
                                                            break;
                                                        case "103":
                                                            RecordType = "Card + PIN";
                                                            break;
                                                        case "104":
                                                            RecordType = "FP + Card + PIN";
                                                            break;
                                                        case "106":
                                                            RecordType = "FP";
                                                            break;
                                                        case "107":
                                                            RecordType = "Card";
                                                            break;
                                                        case "109":
                                                            RecordType = "ID + PIN";
                                                            break;
                                                        case "111":
                                                            RecordType = "Face";
                                                            break;
                                                        case "112":
                                                            RecordType = "Face + Card";
                                                            break;
                                                        case "113":
                                                            RecordType = "Face + PIN";
                                                            break;
                                                        case "114":
                                                            RecordType = "Face + Card + PIN";
                                                            break;
                                                        case "115":
                                                            RecordType = "Face + FP";
                                                            break;
                                                        case "201":
                                                            RecordType = "White List";
                                                            break;
                                                        case "202":
                                                            RecordType = "ID Number";
                                                            break;
                                                        case "203":
                                                            RecordType = "ID Number +White List";
                                                            break;
                                                        case "204":
                                                            RecordType = "ID Number/White List";
                                                            break;
                                                        case "300":
                                                            RecordType = "Face";
                                                            break;
                                                        case "301":
                                                            RecordType = "Card";
                                                            break;
                                                        case "302":
                                                            RecordType = "Face + Card";
                                                            break;
                                                        case "303":
                                                            RecordType = "ID Number";
                                                            break;
                                                        case "304":
                                                            RecordType = "Stranger";
                                                            break;
                                                        case "305":
                                                            RecordType = "No Mask";
                                                            break;
                                                        case "306":
                                                            RecordType = "PIN Required";
                                                            break;
                                                        case "307":
                                                            RecordType = "ID Number + White List";
                                                            break;
                                                        case "400":
                                                            RecordType = "Face";
                                                            break;
                                                        case "401":
                                                            RecordType = "Black List";
                                                            break;
                                                        case "402":
                                                            RecordType = "ID Number";
                                                            break;
                                                        case "403":
                                                            RecordType = "Card";
                                                            break;
                                                        case "500":
                                                            RecordType = "Face";
                                                            break;
                                                        case "501":
                                                            RecordType = "Card";
                                                            break;
                                                        case "502":
                                                            RecordType = "Face + Card";
                                                            break;
                                                        case "503":
                                                            RecordType = "ID Number";
                                                            break;
                                                        // Codes not listed, such as 105, 108 or 110, produce
                                                        // an empty RecordType element rather than a label.
                                                        default:
                                                            RecordType = "";
                                                            break;
                                                    }

                                                }
                                                // Each language branch ends here after its three
                                                // mappings; the resulting labels feed the shared
                                                // Item builder after the switch.
                                                break;
                                            // CHS branch: the same three columns are read with the
                                            // same empty catches and the same code lists, mapped
                                            // to Chinese labels.
                                            case "CHS":
                                                {
                                                    try
                                                    {

                                                        // As in the English branch, a missing State column
                                                        // leaves an empty string, which falls to the default
                                                        // label.
                                                        strState = dtResult.Rows[i]["State"].ToString();
                                                    }
                                                    catch { }
                                                    // State codes follow the English table's codes with
                                                    // Chinese text. Unknown or empty codes default to
                                                    // 成功, where the English branch says Normal.
                                                    switch (strState)
                                                    {
                                                        case "0":
                                                            strState = "成功";
                                                            break;
                                                        case "1":
                                                            strState = "失败";
                                                            break;
                                                        case "100":
                                                            strState = "上班";
                                                            break;
                                                        case "101":
                                                            strState = "下班";
                                                            break;
                                                        case "102":
                                                            strState = "加班上班";
                                                            break;
                                                        case "103":
                                                            strState = "加班下班";
                                                            break;
                                                        case "104":
                                                            strState = "进入";
                                                            break;
                                                        case "105":
                                                            strState = "离开";
                                                            break;

                                                        case "200":
                                                            strState = "无";
                                                            break;
                                                        case "201":
                                                            strState = "识别成功";
                                                            break;
                                                        case "202":
                                                            strState = "识别失败";
                                                            break;

                                                        case "300":
                                                            strState = "成功";
                                                            break;
                                                        case "301":
                                                            strState = "失败";
                                                            break;
                                                        case "302":
                                                            strState = "失败";
                                                            break;

                                                        case "400":
                                                            strState = "失败";
                                                            break;
                                                        case "401":
                                                            strState = "成功";
                                                            break;

                                                        case "500":
                                                            strState = "识别成功";
                                                            break;
                                                        case "501":
                                                            strState = "未授权时间段";
                                                            break;
                                                        case "502":
                                                            strState = "识别失败";
                                                            break;
                                                        // The default is the same label as codes 0, 300 and
                                                        // 401, so an unknown code cannot be told apart from
                                                        // those in the reply.
                                                        default:
                                                            strState = "成功";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        temperatureState = dtResult.Rows[i]["TemperatureState"].ToString();
                                                    }
                                                    catch { }
                                                    // Temperature labels use the same 1 to 4 codes;
                                                    // unknown or empty values fall back to 体温正常, the
                                                    // label for code 1.
                                                    switch (temperatureState)
                                                    {
                                                        case "1":
                                                            temperatureState = "体温正常";
                                                            break;
                                                        case "2":
                                                            temperatureState = "体温异常";
                                                            break;
                                                        case "3":
                                                            temperatureState = "未启用";
                                                            break;
                                                        case "4":
                                                            temperatureState = "未测量";
                                                            break;
                                                        default:
                                                            temperatureState = "体温正常";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        RecordType = dtResult.Rows[i]["RecordType"].ToString();
                                                    }
                                                    catch { }

                                                    // RecordType uses the same code list as the English
                                                    // branch, though some labels differ in meaning; for
                                                    // example 306 is 密码 and 402 is 人证比对.
                                                    switch (RecordType)
                                                    {
                                                        case "100":
                                                            RecordType = "指纹/卡/密码";
                                                            break;
                                                        case "101":
                                                            RecordType = "指纹 + 卡";
                                                            break;
                                                        case "102":
                                                            RecordType = "指纹 + 密码";
                                                            break;
                                                        case "103":
                                                            RecordType = "卡 + 密码";
                                                            break;
                                                        case "104":
                                                            RecordType = "指纹 + 卡 + 密码";
                                                            break;
                                                        case "106":
                                                            RecordType = "指纹";
                                                            break;
                                                        case "107":
                                                            RecordType = "卡";
                                                            break;
                                                        case "109":
                                                            RecordType = "ID + 密码";
                                                            break;
                                                        case "111":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "112":
                                                            RecordType = "人脸 + 卡";
                                                            break;
                                                        case "113":
                                                            RecordType = "人脸 + 密码";
                                                            break;
                                                        case "114":
                                                            RecordType = "人脸 + 卡 + 密码";
                                                            break;
                                                        case "115":
                                                            RecordType = "人脸 + 指纹";
                                                            break;
                                                        case "201":
                                                            RecordType = "白名单";
                                                            break;
                                                        case "202":
                                                            RecordType = "二代证";
                                                            break;
                                                        case "203":
                                                            RecordType = "二代证+白名单";
                                                            break;
                                                        case "204":
                                                            RecordType = "二代证/ 白名单";
                                                            break;
                                                        case "300":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "301":
                                                            RecordType = "卡";
                                                            break;
                                                        case "302":
                                                            RecordType = "人脸 + 卡";
                                                            break;
                                                        case "303":
                                                            RecordType = "二代证";
                                                            break;
                                                        case "304":
                                                            RecordType = "陌生人";
                                                            break;
                                                        case "305":
                                                            RecordType = "未佩戴口罩";
                                                            break;
                                                        case "306":
                                                            RecordType = "密码";
                                                            break;
                                                        case "307":
                                                            RecordType = "二代证+白名单";
                                                            break;
                                                        case "400":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "401":
                                                            RecordType = "黑名单";
                                                            break;
                                                        case "402":
                                                            RecordType = "人证比对";
                                                            break;
                                                        case "403":
                                                            RecordType = "卡";
                                                            break;
                                                        case "500":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "501":
                                                            RecordType = "卡";
                                                            break;
                                                        case "502":
                                                            RecordType = "人脸+卡";
                                                            break;
                                                        case "503":
                                                            RecordType = "二代证";
                                                            break;
                                                        // Unlisted RecordType codes give an empty element,
                                                        // as in the English branch.
                                                        default:
                                                            RecordType = "";
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Any Language other than ENG or CHS lands here,
                                            // including an empty string. This branch uses the CHS
                                            // labels and also knows State codes 600, 601 and 602.
                                            default:
                                                {
                                                    try
                                                    {
                                                        // Same State read as the other branches; a missing
                                                        // column yields the default label 成功.
                                                        strState = dtResult.Rows[i]["State"].ToString();
                                                    }
                                                    catch { }
                                                    // This State table is the CHS table plus the 600
                                                    // range.
                                                    switch (strState)
                                                    {
                                                        case "0":
                                                            strState = "成功";
                                                            break;
                                                        case "1":
                                                            strState = "失败";
                                                            break;
                                                        case "100":
                                                            strState = "上班";
                                                            break;
                                                        case "101":
                                                            strState = "下班";
                                                            break;
                                                        case "102":
                                                            strState = "加班上班";
                                                            break;
                                                        case "103":
                                                            strState = "加班下班";
                                                            break;
                                                        case "104":
                                                            strState = "进入";
                                                            break;
                                                        case "105":
                                                            strState = "离开";
                                                            break;

                                                        case "200":
                                                            strState = "无";
                                                            break;
                                                        case "201":
                                                            strState = "识别成功";
                                                            break;
                                                        case "202":
                                                            strState = "识别失败";
                                                            break;

                                                        case "300":
                                                            strState = "成功";
                                                            break;
                                                        case "301":
                                                            strState = "失败";
                                                            break;
                                                        case "302":
                                                            strState = "失败";
                                                            break;

                                                        case "400":
                                                            strState = "失败";
                                                            break;
                                                        case "401":
                                                            strState = "成功";
                                                            break;

                                                        case "500":
                                                            strState = "识别成功";
                                                            break;
                                                        case "501":
                                                            strState = "未授权时间段";
                                                            break;
                                                        case "502":
                                                            strState = "识别失败";
                                                            break;
                                                        // The 600 range exists only in this default branch,
                                                        // so a CHS or ENG caller sees these codes as 成功 or
                                                        // Normal.
                                                        case "600":
                                                            strState = "进入";
                                                            break;
                                                        case "601":
                                                            strState = "离开";
                                                            break;
                                                        case "602":
                                                            strState = "陌生人";
                                                            break;
                                                        // Unknown or empty State codes default to 成功, as in
                                                        // the CHS branch.
                                                        default:
                                                            strState = "成功";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        temperatureState = dtResult.Rows[i]["TemperatureState"].ToString();
                                                    }
                                                    catch { }
                                                    // Identical to the CHS temperature table, so
                                                    // changing a label means editing both branches.
                                                    switch (temperatureState)
                                                    {
                                                        case "1":
                                                            temperatureState = "体温正常";
                                                            break;
                                                        case "2":
                                                            temperatureState = "体温异常";
                                                            break;
                                                        case "3":
                                                            temperatureState = "未启用";
                                                            break;
                                                        case "4":
                                                            temperatureState = "未测量";
                                                            break;
                                                        default:
                                                            temperatureState = "体温正常";
                                                            break;
                                                    }
                                                    try
                                                    {
                                                        // RecordType is read and mapped exactly as in the
                                                        // CHS branch.
                                                        RecordType = dtResult.Rows[i]["RecordType"].ToString();
                                                    }
                                                    catch { }

                                                    // This table repeats the CHS RecordType table entry
                                                    // for entry; any change to a code or label has to be
                                                    // made in both places.
                                                    switch (RecordType)
                                                    {
                                                        case "100":
                                                            RecordType = "指纹/卡/密码";
                                                            break;
                                                        case "101":
                                                            RecordType = "指纹 + 卡";
                                                            break;
                                                        case "102":
                                                            RecordType = "指纹 + 密码";
                                                            break;
                                                        case "103":
                                                            RecordType = "卡 + 密码";
                                                            break;
                                                        case "104":
                                                            RecordType = "指纹 + 卡 + 密码";
                                                            break;
                                                        case "106":
                                                            RecordType = "指纹";
                                                            break;
                                                        case "107":
                                                            RecordType = "卡";
                                                            break;
                                                        case "109":
                                                            RecordType = "ID + 密码";
                                                            break;
                                                        case "111":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "112":
                                                            RecordType = "人脸 + 卡";
                                                            break;
                                                        case "113":
                                                            RecordType = "人脸 + 密码";
                                                            break;
                                                        case "114":
                                                            RecordType = "人脸 + 卡 + 密码";
                                                            break;
                                                        case "115":
                                                            RecordType = "人脸 + 指纹";
                                                            break;
                                                        case "201":
                                                            RecordType = "白名单";
                                                            break;
                                                        case "202":
                                                            RecordType = "二代证";
                                                            break;
                                                        case "203":
                                                            RecordType = "二代证+白名单";
                                                            break;
                                                        case "204":
                                                            RecordType = "二代证/ 白名单";
                                                            break;
                                                        case "300":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "301":
                                                            RecordType = "卡";
                                                            break;
                                                        case "302":
                                                            RecordType = "人脸 + 卡";
                                                            break;
                                                        case "303":
                                                            RecordType = "二代证";
                                                            break;
                                                        case "304":
                                                            RecordType = "陌生人";
                                                            break;
                                                        case "305":
                                                            RecordType = "未佩戴口罩";
                                                            break;
                                                        case "306":
                                                            RecordType = "密码";
                                                            break;
                                                        case "307":
                                                            RecordType = "二代证+白名单";
                                                            break;
                                                        case "400":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "401":
                                                            RecordType = "黑名单";
                                                            break;
                                                        case "402":
                                                            RecordType = "人证比对";
                                                            break;
                                                        case "403":
                                                            RecordType = "卡";
                                                            break;
                                                        case "500":
                                                            RecordType = "人脸";
                                                            break;
                                                        case "501":
                                                            RecordType = "卡";
                                                            break;
                                                        case "502":
                                                            RecordType = "人脸+卡";
                                                            break;
                                                        case "503":
                                                            RecordType = "二代证";
                                                            break;
                                                        default:
                                                            RecordType = "";
                                                            break;
                                                    }
                                                }
                                                break;
                                        }

                                        // Builds one Item by string concatenation. DeviceName,
                                        // PersonnelCode, PersonnelName, DeptName, RecordType,
                                        // State, Location and TemperatureState pass through
                                        // StringUnit.GetXmlValue; the other columns are inserted
                                        // as raw ToString text. Location joins the stored
                                        // Location, a yyyyMMdd folder and an HHmmss_AutoID name:
                                        // base P, time 08:30:15 and AutoID 42 give
                                        // P\<yyyyMMdd>\083015_42, followed by a space before the
                                        // closing tag. A missing column, or an EVTime that does
                                        // not parse, throws here and drops the row.
                                        strSynRowList = strSynRowList +
                                          "<Item>" +
                                          "<AutoID>" + dtResult.Rows[i]["AutoID"].ToString() + "</AutoID>" +
                                          "<EVTime>" + strEVTime + "</EVTime>" +
                                          "<LineID>" + dtResult.Rows[i]["LineID"].ToString() + "</LineID>" +
                                          "<LineName>" + dtResult.Rows[i]["LineName"].ToString() + "</LineName>" +
                                          "<DeviceID>" + dtResult.Rows[i]["DeviceID"].ToString() + "</DeviceID>" +
                                          "<DeviceName>" + StringUnit.GetXmlValue(dtResult.Rows[i]["DeviceName"].ToString()) + "</DeviceName>" +
                                          "<CardZN>" + dtResult.Rows[i]["CardZN"].ToString() + "</CardZN>" +
                                          "<CardID>" + dtResult.Rows[i]["CardID"].ToString() + "</CardID>" +
                                          "<CardNO>" + dtResult.Rows[i]["CardNO"].ToString() + "</CardNO>" +
                                          "<CardHex>" + dtResult.Rows[i]["CardHex"].ToString() + "</CardHex>" +
                                          "<PersonnelID>" + dtResult.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                          "<PersonnelCode>" + StringUnit.GetXmlValue(dtResult.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                          "<LastName>" + dtResult.Rows[i]["LastName"].ToString() + "</LastName>" +
                                          "<PersonnelName>" + StringUnit.GetXmlValue(dtResult.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                          "<DeptName>" + StringUnit.GetXmlValue(dtResult.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                          "<RecordType>" + StringUnit.GetXmlValue(RecordType) + "</RecordType>" +
                                          "<State>" + StringUnit.GetXmlValue(strState) + "</State>" +
                                          "<Location>" + StringUnit.GetXmlValue(dtResult.Rows[i]["Location"].ToString() + "\\" + DateTime.Parse(dtResult.Rows[i]["EVTime"].ToString()).ToString("yyyyMMdd") + "\\" + DateTime.Parse(dtResult.Rows[i]["EVTime"].ToString()).ToString("HHmmss") + "_" + dtResult.Rows[i]["AutoID"].ToString()) + " </Location>" +
                                          "<TemperatureState>" + StringUnit.GetXmlValue(temperatureState) + "</TemperatureState>" +
                                          "</Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The log entry records the query range and filters but
                                        // not which row failed; the loop then continues with the
                                        // next row.
                                        ErrorLog.Write("GetFaceTransLogPagination,exception:" + ex.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DeviceID " + DeviceID.ToString());
                                    }
                                }


                                // Success depends on whether any row produced an Item, not on the
                                // query's row count. A page where every row failed therefore
                                // reports ErrCode -1 while TotalPage and TotalRecord still hold
                                // the query's totals.
                                if (strSynRowList.Trim().Length > 0)
                                {
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：no data";
                                }
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        // -2 here means ValidateMD5 rejected the call; SetFaceSecurityGroupItem
                        // uses -3 for the same case.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // Reached when ValidateSuppportWebService returns false; no validation or
                    // query is attempted.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // An exception from parsing the time range or from the business layer becomes
                // ErrCode -100, and the exception message is inserted as is into ErrMsg.
                ErrCode = "-100";
                ErrMsg = "message：exception " + ex.Message;
            }


            // The Head always has the same five fields, whichever branch ran. CurrentPage echoes
            // PageIdx as sent rather than a value from the query, and Body is empty on every error
            // path.
            StrReturn = "<Integration><GetFaceTransLogPagination><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + iTotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + iTotalRecord.ToString() + "</TotalRecord></Head><Body>" + strSynRowList + "</Body></GetFaceTransLogPagination></Integration>";
            // The whole reply, every Item included, is logged, so a large page produces an equally
            // large log entry.
            ErrorLog.Write("GetFaceTransLogPagination,output:" + StrReturn);
            return StrReturn;
        }

        #endregion

        #region Operation

        #region FACE

        #region SecurityGroup
        /// <summary>
        /// Sends OperateType, SecurityGroupID, LineID, DeviceID and FaceDeviceType to the business
        /// layer's SetFaceSecurityGroupItem. When the result reports success, it calls
        /// DownloadFaceDPUBySecurityGroup with the same arguments. There is no try block, so
        /// exceptions from configuration, validation or the business layer leave the method instead
        /// of becoming an ErrCode.
        /// </summary>
        [WebMethod()]
        public string SetFaceSecurityGroupItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DeviceID, string FaceDeviceType, string ValidCode)
        {
            string StrReturn = "";
            // All inputs, ValidCode included, are logged before any check.
            ErrorLog.Write("SetFaceSecurityGroupItem,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，LineID:" + LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + ",FaceDeviceType：" + FaceDeviceType + ",ValidCode：" + ValidCode);
            // Done on every call before the checks; a missing ConnectString setting throws here.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string StrLoginName = string.Empty;
            // When web service use is disabled nothing else runs and the reply carries ErrCode
            // -99.
            if (DataCatch.ValidateSuppportWebService())
            {

                // ValidateMD5 also supplies the login name used by the super-user check that
                // follows.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out StrLoginName))
                {
                    // A login name that differs from BusinessConfigObject.SuperUserName, compared
                    // case-insensitively, is refused with ErrCode -3. The check applies only when
                    // AppKey has non-blank text.
                    if (AppKey.Trim().Length > 0 && StrLoginName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                    }

                    // ErrCode still being "0" means the permission check passed and the change may
                    // be sent.
                    if (ErrCode == "0")
                    {
                        // The business layer reports its outcome as text in the error column of
                        // the first row.
                        DataTable iItem = ServiceFactory.CommQueryBLL.SetFaceSecurityGroupItem(OperateType, SecurityGroupID, LineID, DeviceID, FaceDeviceType);
                        if (iItem != null && iItem.Rows.Count > 0)
                        {
                            string retValue = iItem.Rows[0]["error"].ToString();
                            // "0" means saved, "-1" already exists and "-2" does not exist. Any
                            // other text matches no case and leaves ErrCode "0" with an empty
                            // ErrMsg.
                            switch (retValue)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "message：success";
                                    // Runs synchronously before the reply is built and its return
                                    // value is discarded, so the reply reflects only the
                                    // business-layer result.
                                    DownloadFaceDPUBySecurityGroup(AppKey, TimeStamp, OperateType, SecurityGroupID, LineID, DeviceID, FaceDeviceType, ValidCode);
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMsg = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMsg = "message：data not exists!";
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty result table is reported as a save failure with
                            // ErrCode -1.
                            ErrCode = "-1";
                            ErrMsg = "message：save failure";
                        }
                    }
                }
                else
                {
                    // An invalid ValidCode gives -3 here, the same code as the permission refusal
                    // above.
                    ErrCode = "-3";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // Same -99 gate as the other methods.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // The reply has no Body; only ErrCode and ErrMsg are returned.
            StrReturn = "<Integration><SetFaceSecurityGroupItem><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetFaceSecurityGroupItem></Integration>";
            ErrorLog.Write("SetFaceSecurityGroupItem,output:" + StrReturn);
            return StrReturn;
        }
        #endregion


        #region Personnel Security Details
        /// <summary>
        /// Changes a person's face access for a line, device and DoorATG through
        /// SetPersonFaceATGDetail, as selected by OperateType, and on success calls
        /// AutoDownLoadFaceDeviceParameter for that person and device. For OperateType 1 it first
        /// picks a card number not yet in dbo.basic_cards and derives KeyA, AccessBin and
        /// ErrorCode24 from it. There is no try block, so exceptions propagate.
        /// </summary>
        [WebMethod()]
        public string SetPersonnelFaceAccessList(string AppKey, string TimeStamp, int OperateType, int PersonnelID, int LineID, int DeviceID, int DoorATG, string FaceDeviceType, string ValidCode)
        {
            string StrReturn = "";
            // Inputs are logged before any check, ValidCode included.
            ErrorLog.Write("SetPersonnelFaceAccessList,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + ", DoorATG:" + DoorATG.ToString() + ", FaceDeviceType:" + FaceDeviceType + "，ValidCode：" + ValidCode);
            // Set on every call before the checks, as in the other methods.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string StrLoginName = string.Empty;
            // Same -99 gate as the other methods.
            if (DataCatch.ValidateSuppportWebService())
            {

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out StrLoginName))
                {
                    #region record webclient
                    DataTable dtItemValue = null;
                    DataRow[] arrDr = null;

                    DataTable DtAccessWS = null;
                    DataRow[] arrDrWs = null;
                    #endregion

                    if (AppKey.Trim().Length > 0 && StrLoginName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                    }

                    // ErrCode is not changed before this test, so every call that passes
                    // ValidateMD5 goes on to the update.
                    if (ErrCode == "0")
                    {
                        DataTable iItem = null;
                        string strCardNO = string.Empty;
                        string KeyA = string.Empty;
                        string AccessBin = string.Empty;
                        string ErrorCode24 = string.Empty;
                        // With these widths the 32-bit card value is split in two: the low 16 bits
                        // become ErrorCode24 and the high 16 bits become AccessBin.
                        int iAccessBin24 = 32;//24位卡
                        int iErrorCode24 = 16;//24位容错码位数
                        // The digit "1" padded on the left with '1' characters gives an all-ones
                        // mask string of any requested width.
                        int defaultCodeBin = 1;

                        // Only OperateType 1 generates card data. For any other value, strCardNO,
                        // KeyA, AccessBin and ErrorCode24 are passed to the business layer as
                        // empty strings.
                        if (OperateType == 1)
                        {
                            // Tries up to 100 random candidates and stops at the first that has no
                            // matching cardno row. A null query result counts as taken, and if no
                            // free number turns up, the last candidate generated is used.
                            for (int i = 0; i < 100; i++)
                            {
                                // The digits from GetRandomNum(9) are left-padded with zeros to
                                // ten characters, the format queried in dbo.basic_cards and later
                                // parsed as a number.
                                strCardNO = StringUnit.GetRandomNum(9).PadLeft(10, '0');
                                QueryModel queryModel = new QueryModel("dbo.basic_cards");
                                queryModel.Add("cardno", strCardNO);
                                DataTable iTable = ServiceFactory.CommQueryBLL.GetData(queryModel);
                                if (iTable != null && iTable.Rows.Count == 0)
                                {
                                    break;

                                }
                            }

                            // KeyA is the card number in upper-case hexadecimal, padded to eight
                            // digits. For example, 0012345678 is 12345678, which is BC614E in hex
                            // and becomes 00BC614E.
                            KeyA = Convert.ToString(long.Parse(strCardNO), 16).PadLeft(8, '0').ToUpper();
                            // ErrorCode24 keeps the low 16 bits: the mask of sixteen ones is
                            // 65535, and 12345678 AND 65535 is 24910 (hex 614E). Convert.ToUInt32
                            // throws when the card number exceeds the UInt32 range.
                            ErrorCode24 = (Convert.ToUInt32((defaultCodeBin.ToString()).PadLeft(iErrorCode24, '1'), 2) & Convert.ToUInt32(strCardNO.ToString().PadLeft(10, '0'))).ToString();
                            // The mask is sixteen ones followed by sixteen zeros (hex FFFF0000).
                            // 12345678 masks to hex BC0000, which is written out as the 24-digit
                            // binary string 101111000000000000000000.
                            AccessBin = Convert.ToString((System.Convert.ToUInt32((defaultCodeBin.ToString()).PadLeft(iAccessBin24 - iErrorCode24, '1').PadRight(iAccessBin24, '0'), 2) & Convert.ToUInt32(strCardNO.ToString().PadLeft(10, '0'))), 2);
                            // Dropping the 16 low binary digits leaves the high half, converted to
                            // decimal: 10111100 becomes 188. Any non-zero masked value has at
                            // least 17 binary digits; a card number below 65536 masks to 0, whose
                            // text "0" is kept unchanged.
                            if (AccessBin.Length > 16)
                            {
                                AccessBin = Convert.ToUInt32(AccessBin.Substring(0, AccessBin.Length - 16), 2).ToString();
                            }
                        }

                        // The ids, DoorATG, OperateType, FaceDeviceType and the four derived
                        // strings go to the business layer together. The first row of the result
                        // carries a status column.
                        iItem = ServiceFactory.CommQueryBLL.SetPersonFaceATGDetail(PersonnelID, LineID, DeviceID, DoorATG, OperateType, FaceDeviceType, strCardNO, AccessBin, ErrorCode24, KeyA);

                        if (iItem != null && iItem.Rows.Count > 0)
                        {
                            // Status "0" to "5" map to ErrCode 0 and -2 to -6. Any other status
                            // matches no branch and leaves ErrCode "0" with an empty ErrMsg.
                            string status = iItem.Rows[0]["status"].ToString();
                            if (status == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";
                                // Called synchronously and only on status 0; its outcome does not
                                // change the reply.
                                AutoDownLoadFaceDeviceParameter(AppKey, PersonnelID, LineID, DeviceID, FaceDeviceType);
                            }
                            else if (status == "1")
                            {
                                ErrCode = "-2";
                                ErrMsg = "message：person already have this access";
                            }
                            else if (status == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：person is not exist";
                            }
                            else if (status == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (status == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this dooratg is not exist";
                            }
                            else if (status == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：person don't have this access";
                            }
                        }
                        else
                        {
                            // A null or empty result table gives ErrCode -1.
                            ErrCode = "-1";
                            ErrMsg = "message：failure";
                        }
                    }
                }
                else
                {
                    // A failing ValidateMD5 gives ErrCode -2 in this method.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // The reply and its log line use the element name SetPersonnelAccessDoorlist, so
            // clients read the result under that name rather than under the method name.
            StrReturn = "<Integration><SetPersonnelAccessDoorlist><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetPersonnelAccessDoorlist></Integration>";
            ErrorLog.Write("SetPersonnelAccessDoorlist,output:" + StrReturn);
            return StrReturn;
        }
        #endregion


        #region Timezone
        /// <summary>
        /// Returns the time zones set for a face line and device as XML Items whose shape depends
        /// on FaceDeviceType. A caller other than the super user, with a non-blank AppKey, needs at
        /// least one row from GetOperatorsAccessRight or gets ErrCode -3. Other results are -1 for
        /// no data, -2 for an invalid ValidCode and -99 when the service is disabled; there is no
        /// try block.
        /// </summary>
        [WebMethod()]
        public string QryFaceAccessTimes(string AppKey, string TimeStamp, int LineID, int DeviceID, string FaceDeviceType, string ValidCode)
        {
            string strReturn = "";
            // Inputs are logged before any check, ValidCode included.
            ErrorLog.Write("QryFaceAccessTimes,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp + "，LineID:" + LineID.ToString() + "，DeviceID:" + DeviceID.ToString() + "，FaceDeviceType:" + FaceDeviceType + "，ValidCode:" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string StrLoginName = string.Empty;
            // Collects the Items placed in Body; it stays empty on every error path.
            string StrSynRowList = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {

                // A failing ValidateMD5 gives ErrCode -2; a passing one supplies the login name
                // for the access check below.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out StrLoginName))
                {
                    #region record webclient
                    DataTable dtItemValue = null;
                    DataRow[] arrDr = null;

                    DataTable DtAccessWS = null;
                    DataRow[] arrDrWs = null;
                    #endregion

                    // The operator check runs only for a non-blank AppKey whose login name is not
                    // the super user, compared case-insensitively.
                    if (AppKey.Trim().Length > 0 && StrLoginName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Only whether any row comes back for AppKey is tested; the rows
                        // themselves are not read here.
                        DtAccessWS = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (DtAccessWS == null || DtAccessWS.Rows.Count == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this dot";
                        }
                    }

                    if (ErrCode == "0")
                    {
                        // FaceDeviceType goes to the business layer as sent; the switch below
                        // decides which columns of the result are read.
                        DataTable iItem = ServiceFactory.CommQueryBLL.QryFaceDeviceTimeZone(LineID, DeviceID, FaceDeviceType);
                        if (iItem != null && iItem.Rows.Count > 0)
                        {
                            // ErrCode 0 is set as soon as any row comes back, even for device
                            // types that produce only an empty Item.
                            ErrCode = "0";
                            ErrMsg = "message：succeed";

                            // Every row is formatted according to the FaceDeviceType argument; the
                            // type is not read from the row.
                            for (int i = 0; i < iItem.Rows.Count; i++)
                            {
                                // The match on FaceDeviceType is case-sensitive, so "nf4000" or a
                                // null value falls to the default branch.
                                switch (FaceDeviceType)
                                {
                                    // NF4000 rows carry three start and end pairs per time zone,
                                    // emitted as Start1/End1 to Start3/End3 from the TimeZoneStart
                                    // and TimeZoneEnd columns.
                                    case "NF4000":
                                        StrSynRowList = StrSynRowList + "<Item><TimeZoneID>" + iItem.Rows[i]["TimeZoneID"].ToString() + "</TimeZoneID><TimeZoneName>" + iItem.Rows[i]["TimeZoneName"].ToString() + "</TimeZoneName><Start1>" + iItem.Rows[i]["TimeZoneStart1"].ToString() + "</Start1><End1>" + iItem.Rows[i]["TimeZoneEnd1"].ToString() + "</End1><Start2>" + iItem.Rows[i]["TimeZoneStart2"].ToString() + "</Start2><End2>" + iItem.Rows[i]["TimeZoneEnd2"].ToString() + "</End2><Start3>" + iItem.Rows[i]["TimeZoneStart3"].ToString() + "</Start3><End3>" + iItem.Rows[i]["TimeZoneEnd3"].ToString() + "</End3></Item>";
                                        break;

                                    // NF6000 rows carry a ZoneID with one BeginTime and one
                                    // EndTime, each row becoming its own Item.
                                    case "NF6000":
                                        StrSynRowList = StrSynRowList + "<Item><TimeZoneID>" + iItem.Rows[i]["TimeZoneID"].ToString() + "</TimeZoneID><TimeZoneName>" + iItem.Rows[i]["TimeZoneName"].ToString() + "</TimeZoneName><ZoneID>" + iItem.Rows[i]["ZoneID"].ToString() + "</ZoneID><BeginTime>" + iItem.Rows[i]["BeginTime"].ToString() + "</BeginTime><EndTime>" + iItem.Rows[i]["EndTime"].ToString() + "</EndTime></Item>";
                                        break;

                                    // For these types, and for any unknown type, StrSynRowList is
                                    // overwritten rather than appended, so however many rows come
                                    // back the Body holds one empty Item.
                                    case "NF1000":
                                    case "NF2000":
                                    case "NF3000":
                                    case "NF5000":
                                        StrSynRowList = "<Item></Item>";
                                        break;

                                    default:
                                        StrSynRowList = "<Item></Item>";
                                        break;
                                }
                            }

                        }
                        else
                        {
                            // A null table or zero rows gives ErrCode -1 and an empty Body.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // Body is always present in the reply and is empty on error paths.
            strReturn = "<Integration><QryFaceAccessTimes><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + StrSynRowList + "</Body></QryFaceAccessTimes></Integration>";
            ErrorLog.Write("QryFaceAccessTimes,output:" + strReturn);
            return strReturn;
        }
        #endregion

        #endregion


        #endregion
    }
}
