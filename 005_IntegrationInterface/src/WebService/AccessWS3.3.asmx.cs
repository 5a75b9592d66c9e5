/*
 * Decodes stored access time-group bytes into readable names and time ranges, and serves face
 * transaction logs, groups and holidays to integration clients as hand-built XML strings. The face
 * log, group and holiday methods follow one path. Each logs its input, sets the connection string
 * from the ConnectString app setting, runs the service permission check and then ValidateMD5, and
 * only then queries ServiceFactory.CommQueryBLL. Each wraps the rows in an Integration envelope
 * whose Head ErrCode is 0, -1, -2, -99 or, inside a try, -100. The last two helpers turn a device
 * model and button index into lock and open-button numbers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Services;
using Integration.Business.Facade.BP;
using Integration.Business.Facade.Entity;
using Integration.Interface.Business;


namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS3 的摘要说明
    /// </summary>
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        #region 危险方法

        

        /// <summary>
        /// 获取门禁时间组内容
        /// </summary>
        /// <param name="lineid">通道ID，范围值：1至95</param>
        /// <param name="dpuid">通讯器ID，范围值：0至7，对于门禁控制器，该值为0</param>
        /// <param name="dotid">
        /// 门禁时间组内容的范围值与门禁设备型号相关：<br />
        /// 1、当为双向磁卡门禁一体机（SCⅡ）、单门/双门门禁控制器、多门门禁控制器、电梯控制器（MAC）时，范围值固定为1至255；<br />
        /// 2、当为指纹门禁一体机时，范围值固定为1至50；<br />
        /// 3、当为人脸门禁一体机时，范围值固定为1至255。
        /// </param>
        /// <returns></returns>
        public static Dictionary<string, string[]> GetDoorATGInfo(int lineid, int dpuid, int dotid)
        {
            // Returns a dictionary with up to two keys. "Name" holds 15 decoded names and "Time"
            // holds 105 formatted segments, both for the 1-based time group dotid on the given
            // line and dpu. If no Access_Dpues row matches, the dictionary comes back without
            // either key. If an exception is caught before a key is added, that key is also
            // missing. The result is empty rather than null, so callers must check for the keys
            // before indexing.
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();

            // 7 × 45 = 315 bytes is exactly one time group's slice of the name buffer: fifteen
            // records of 21 bytes each.
            byte[] LockData = new byte[7 * 45];
            // 7 × 90 = 630 bytes is exactly one time group's slice of the segment buffer: 105
            // records of 6 bytes each.
            byte[] TimeData = new byte[7 * 90];
            // 315 / 21 = 15, so the name loop below writes every slot of this array exactly once.
            string[] nameArray = new string[15];
            // 630 / 6 = 105 = 7 × 15, so the segment loop writes every slot of this array exactly
            // once.
            string[] timeArray = new string[7 * 15];

            DataTable dt = new DataTable();
            dt.Columns.Add("timeid", typeof(string));
            dt.Columns.Add("timename", typeof(string));
            dt.Columns.Add("updtime", typeof(string));
            dt.Columns.Add("desc", typeof(string));
            dt.Columns.Add("operflag", typeof(string));

            try
            {
                // Selects the dpue rows for this line and communicator. The rows returned are
                // narrowed again by the view filter below before they are decoded.
                MADTL.UI.QueryModel qmo = new MADTL.UI.QueryModel("dbo.Access_Dpues");
                qmo.Add("LineID", lineid);
                qmo.Add("DpuID", dpuid);
                MADTL.UI.QueryModel qm = qmo;
                DataTable dtdpue = ServiceFactory.CommQueryBLL.GetData(qm);
                // A null or empty table skips all decoding. The method then returns the empty
                // dictionary without writing anything to the error log.
                if (dtdpue != null && dtdpue.Rows.Count > 0)
                {
                    // The filter is built from the two integer parameters. As a result, only rows
                    // of this line and dpu reach DecreaseBytes through the DefaultView.
                    dtdpue.DefaultView.RowFilter = "lineid=" + lineid + " and dpuid=" + dpuid;
                    //获取某个门禁时间组
                    Dictionary<string, byte[]> doorATGs = DecreaseBytes(dtdpue.DefaultView);
                    // The defaults are zero-filled buffers sized for eight groups: 2520 = 8 × 315
                    // and 5040 = 8 × 630. They stay in place when DecreaseBytes supplies no "Name"
                    // or "Time" entry. In that case every name decodes to an empty string and
                    // every start and end time to 00:00.
                    byte[] dataName = new byte[7 * 360];
                    byte[] dataTime = new byte[7 * 720];
                    // A missing key throws KeyNotFoundException. The empty catch swallows it, so
                    // the zero defaults are used instead of aborting the whole method.
                    try
                    {
                        // The two keys are read in order inside one try. If only "Name" exists,
                        // dataName is replaced and dataTime keeps its zero default.
                        dataName = doorATGs["Name"];
                        dataTime = doorATGs["Time"];
                    }
                    catch
                    {

                    }

                    //门禁时间组名称数据，每个名称21个字节
                    for (int i = 0; i < 7 * 45; i++)
                    {
                        // Group dotid starts at byte (dotid - 1) × 315, because (dotid - 1) × 7 ×
                        // 360 is divided by 8 after the multiplication, and 2520 / 8 = 315. For
                        // dotid 3 the copy reads bytes 630 to 944. A dotid of 0 or less gives a
                        // negative index. An index past the end of dataName also throws. Both
                        // cases end in the outer catch, which logs the error and returns the
                        // still-empty dictionary.
                        LockData[i] = dataName[i + ((dotid - 1) * 7 * 360 / 8)];
                    }

                    //门禁时间段数据，每个时间段6个字节
                    for (int i = 0; i < 7 * 90; i++)
                    {
                        // Segment slices use the same layout with a stride of 7 × 720 / 8 = 630
                        // bytes. For example, dotid 2 reads bytes 630 to 1259 of dataTime.
                        TimeData[i] = dataTime[i + ((dotid - 1) * 7 * 720 / 8)];
                    }

                    #region 门禁时间组名称
                    // sbtmp builds one output string at a time. Both decoding loops share it and
                    // reset it after each record, so each loop starts with it empty.
                    StringBuilder sbtmp = new StringBuilder("");
                    // tmp holds one 21-byte name record. It is overwritten in place for every
                    // record rather than reallocated.
                    byte[] tmp = new byte[7 * 3];
                    object tmpvalue = null;
                    // c counts completed name records and ends at 15, the length of nameArray.
                    int c = 0;
                    for (int i = 0; i < LockData.Length; i++)
                    {
                        // Each byte lands in tmp at its position modulo 21. A record is therefore
                        // complete when the byte with remainder 20 arrives.
                        tmp[i % (7 * 3)] = LockData[i];
                        // Fires at i = 20, 41, …, 314: fifteen times, once per name record.
                        if (i != 0 && i % (7 * 3) == (7 * 3 - 1))
                        {
                            
                                // The first byte of each record is skipped, and the remaining 20
                                // bytes are decoded with Encoding.Default. On .NET Framework that
                                // is the system ANSI code page, so the resulting text depends on
                                // the server's locale.
                                tmpvalue = System.Text.Encoding.Default.GetString(tmp, 1, (7 * 3) - 1);
                            
                            // NUL padding is removed wherever it occurs, so a short name loses its
                            // trailing zero bytes. An all-zero record becomes an empty string
                            // rather than null.
                            sbtmp.Append(tmpvalue.ToString().Replace("\0", ""));
                            // c indexes nameArray in record order. With fifteen record ends and
                            // fifteen slots it stays in range.
                            nameArray[c] = sbtmp.ToString();
                            c++;
                            // A fresh builder stops the next name from inheriting this one's text.
                            // It also leaves sbtmp empty when the segment loop begins.
                            sbtmp = new StringBuilder("");
                        }
                    }
                    // "Name" is added before the segments are decoded. An exception in the segment
                    // loop therefore leaves a result holding only names.
                    result.Add("Name", nameArray);
                    #endregion

                    #region 门禁时间段明细
                    // tmptmp holds one 6-byte segment record and is reused for each record.
                    byte[] tmptmp = new byte[6];
                    object tmpvalue1 = null;
                    // j counts completed segment records and ends at 105, the length of timeArray.
                    int j = 0;
                    for (int i = 0; i < TimeData.Length; i++)
                    {
                        // Uses the same modulo collection as the names, with a 6-byte record
                        // completing at remainder 5.
                        tmptmp[i % 6] = TimeData[i];
                        // Fires at i = 5, 11, …, 629: 105 times, once per segment.
                        if (i != 0 && i % 6 == 5)
                        {
                            // Socket.BytesToStruct maps the six bytes onto Socket.TParklock. Only
                            // its StartTime, EndTime and Remark fields are read.
                            tmpvalue1 = Socket.BytesToStruct(tmptmp, typeof(Socket.TParklock));
                            int t1 = ((Socket.TParklock)tmpvalue1).StartTime;
                            int t2 = ((Socket.TParklock)tmpvalue1).EndTime;
                            // Remark carries the day and holiday bit flags that are turned into
                            // labels below.
                            byte[] tr = ((Socket.TParklock)tmpvalue1).Remark;

                            //格式化时间字符串08:00-12:30
                            string t1Str = Convert.ToString(t1, 16).PadLeft(4, '0').ToUpper();
                            // The start time is written as four uppercase hex digits. Its two
                            // bytes are then swapped and the result is read back as minutes since
                            // midnight. This treats the value as a 16-bit number stored low byte
                            // first. Example: 0xE001 gives "E001", swapped to "01E0", which is 480
                            // minutes, printed as 08:00.
                            t1 = Convert.ToInt32(t1Str.Substring(2) + t1Str.Substring(0, 2), 16);
                            int s1 = 0;
                            int s2 = 0;
                            // A start of zero leaves both parts at 0 and prints 00:00. A positive
                            // value is split by 60 into hours and minutes, so 480 gives 8 and 0.
                            if (t1 > 0)
                            {
                                s1 = t1 / 60;
                                s2 = t1 % 60;
                            }
                            // Hours and minutes are zero-padded to two digits. A "-" follows the
                            // start time to separate it from the end time.
                            sbtmp.Append(Convert.ToString(s1).PadLeft(2, '0') + ":" + Convert.ToString(s2).PadLeft(2, '0') + "-");

                            string t2Str = Convert.ToString(t2, 16).PadLeft(4, '0').ToUpper();
                            // The end time goes through the same swap. A stored 0xEE02 becomes
                            // "EE02", swapped to "02EE", which is 750 minutes, printed as 12:30.
                            t2 = Convert.ToInt32(t2Str.Substring(2) + t2Str.Substring(0, 2), 16);
                            int e1 = 0;
                            int e2 = 0;
                            if (t2 > 0)
                            {
                                e1 = t2 / 60;
                                e2 = t2 % 60;
                            }
                            // After this append, sbtmp holds a string such as "08:00-12:30-". The
                            // steps below either add flag labels after the final "-" or remove it.
                            sbtmp.Append(Convert.ToString(e1).PadLeft(2, '0') + ":" + Convert.ToString(e2).PadLeft(2, '0') + "-");

                            //时间式格式化
                            string timetmpstr = string.Empty;
                            // Each Remark byte is appended as eight binary digits, most
                            // significant bit first, so two bytes give sixteen characters. The
                            // Substring calls below need at least fourteen characters. With fewer,
                            // Substring throws and the segment loop ends in the outer catch.
                            for (int k = 0; k < tr.Length; k++)
                            {
                                // Parsing the byte's decimal text yields the same value, 0 to 255.
                                // PadLeft(8) therefore always produces exactly eight digits per
                                // byte.
                                timetmpstr += Convert.ToString(int.Parse(tr[k].ToString()), 2).PadLeft(8, '0');
                            }

                            // The first seven characters are bits 7 to 1 of the first Remark byte.
                            // Character 6 (bit 1) is Sunday and character 0 (bit 7) is Saturday.
                            // Bit 0 is read with the holiday flags instead. Example: a first byte
                            // of 0x06 gives "0000011", which adds Sun and Mon.
                            string tryStr = timetmpstr.Substring(0, 7);
                            string tryStr1 = string.Empty;
                            // Labels are appended in Sunday-to-Saturday order, each with a
                            // trailing comma. The output order is fixed by these checks, not by
                            // where the bits sit in the byte.
                            if (tryStr.Substring(6, 1) == "1")
                            {
                                tryStr1 += "Sun,";
                            }
                            if (tryStr.Substring(5, 1) == "1")
                            {
                                tryStr1 += "Mon,";
                            }
                            if (tryStr.Substring(4, 1) == "1")
                            {
                                tryStr1 += "Tue,";
                            }
                            if (tryStr.Substring(3, 1) == "1")
                            {
                                tryStr1 += "Wed,";
                            }
                            if (tryStr.Substring(2, 1) == "1")
                            {
                                tryStr1 += "Thu,";
                            }
                            if (tryStr.Substring(1, 1) == "1")
                            {
                                tryStr1 += "Fri,";
                            }
                            if (tryStr.Substring(0, 1) == "1")
                            {
                                tryStr1 += "Sat,";
                            }

                            // Characters 7 to 13 are bit 0 of the first byte followed by bits 7 to
                            // 2 of the second. Character 6 of this substring (bit 2 of the second
                            // byte) is H1, and character 0 (bit 0 of the first byte) is H7. The
                            // two lowest bits of the second byte are not read.
                            string tryStr2 = timetmpstr.Substring(7, 7);
                            // Holiday labels H1 to H7 come after any weekday labels in the same
                            // comma list, giving for example "Mon,Tue,H1".
                            if (tryStr2.Substring(6, 1) == "1")
                            {
                                tryStr1 += "H1,";
                            }
                            if (tryStr2.Substring(5, 1) == "1")
                            {
                                tryStr1 += "H2,";
                            }
                            if (tryStr2.Substring(4, 1) == "1")
                            {
                                tryStr1 += "H3,";
                            }
                            if (tryStr2.Substring(3, 1) == "1")
                            {
                                tryStr1 += "H4,";
                            }
                            if (tryStr2.Substring(2, 1) == "1")
                            {
                                tryStr1 += "H5,";
                            }
                            if (tryStr2.Substring(1, 1) == "1")
                            {
                                tryStr1 += "H6,";
                            }
                            if (tryStr2.Substring(0, 1) == "1")
                            {
                                tryStr1 += "H7,";
                            }
                            // When at least one label was added, the trailing comma is trimmed and
                            // the labels follow the time range. Example: "08:00-12:30-Mon,Tue".
                            if (tryStr1.Length > 0 && tryStr1.Substring(tryStr1.Length - 1) == ",")
                            {
                                tryStr1 = tryStr1.Substring(0, tryStr1.Length - 1);
                                sbtmp.Append(tryStr1);
                                timeArray[j] = sbtmp.ToString();

                            }
                            else
                            {
                                // With no day or holiday flag set, the "-" left after the end time
                                // is dropped, giving just "08:00-12:30".
                                timeArray[j] = sbtmp.ToString().Substring(0, sbtmp.ToString().Length - 1);
                            }
                            // j advances for every record, flagged or not. timeArray therefore
                            // stays in the same order as the records in the slice.
                            j++;
                            // Resetting the builder here keeps each segment string independent of
                            // the previous one.
                            sbtmp = new StringBuilder("");
                        }
                    }
                    #endregion

                    // "Time" is added only after all 105 segments have decoded without an
                    // exception.
                    result.Add("Time", timeArray);


                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, including a dotid outside the buffers, a
                // short Remark or a failed query. The caller receives whatever keys were added
                // before the failure.
                ErrorLog.Write("获取门禁时间组异常:", ex);
            }
            // The dictionary is returned on every path and is never null.
            return result;
        }

        

        /// <summary>
        /// Builds one page of face transaction records as an XML string. StartTime and EndTime must
        /// be accepted by DateTime.Parse. PageIdx and NumPerPage go straight to the paging query,
        /// and PageIdx is echoed back as CurrentPage. ErrCode is -99 when the service is not
        /// enabled, -2 when ValidateMD5 fails, -1 when no Item is produced, -100 for an exception
        /// inside the main try, and 0 otherwise. The method has no WebMethod attribute, so ASP.NET
        /// does not publish it as a SOAP operation.
        /// </summary>
        public string GetFaceTransLogPagination(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID
            , int LineID, int DeviceID, string Language, int PageIdx, int NumPerPage, string ValidCode)
        {
            // The whole request, ValidCode included, is logged before any check, so rejected calls
            // appear in the log too.
            ErrorLog.Write("GetFaceTransLogPagination,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString()
                 + "，DeviceID：" + DeviceID.ToString() + "，Language：" + Language + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // This runs before the try. If the ConnectString setting is absent, the Trim call
            // throws out of the method instead of producing ErrCode -100. The connection string is
            // set on every call, before any query.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // Every path below assigns ErrCode, so this starting value never reaches the response
            // on its own.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sMD5Text = string.Empty;
            string strBody = string.Empty;
            // The totals stay zero unless a non-empty page is returned. Error responses that occur
            // before the query succeeds therefore report TotalPage and TotalRecord as 0.
            int totalPage = 0;
            int totalRecord = 0;
            try
            {
                // The permission check runs first. Only when it passes is the signature checked,
                // and only after both pass is the database queried.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // A false result from ValidateMD5 for AppKey, TimeStamp and ValidCode yields
                    // ErrCode -2, and no query is made.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sMD5Text))
                    {
                        // DateTime.Parse throws on an unparseable StartTime or EndTime. That
                        // exception reaches the outer catch and is reported as ErrCode -100
                        // together with its message.
                        InfoFacadePageingUnit page = ServiceFactory.CommQueryBLL.GetFaceTransLogPagination(DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DeviceID, PageIdx, NumPerPage);
                        // A null page, a null table or a table with no rows reports -1 "no data",
                        // with both totals left at zero.
                        if (page != null && page.ResultDataTable != null && page.ResultDataTable.Rows.Count > 0)
                        {
                            DataTable dt = page.ResultDataTable;
                            // The totals are copied from the paging unit before any row is built.
                            // They are therefore reported even if every row later fails.
                            totalPage = page.TotalPage;
                            totalRecord = page.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Rows are handled in the order the query returns them, and the
                                // Item elements in Body keep that order.
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row is built inside its own try. A row that throws, for
                                    // example because of a missing column, an unparseable EVTime
                                    // in Location or a null Language, is logged and skipped. The
                                    // other rows are still returned.
                                    try
                                    {
                                        string EVTime = string.Empty;
                                        string RecordType = string.Empty;
                                        string State = string.Empty;
                                        string TemperatureState = string.Empty;
                                        try
                                        {
                                            // EVTime is normalised to yyyy-MM-dd HH:mm:ss. If
                                            // parsing fails, the raw column text is used instead
                                            // of dropping the row.
                                            EVTime = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        catch
                                        {
                                            // Because of this fallback, EVTime formats can differ
                                            // between rows of the same response.
                                            EVTime = dt.Rows[i]["EVTime"].ToString();
                                        }
                                        // Language is trimmed and upper-cased before matching.
                                        // "ENG" selects English labels, "CHS" Simplified Chinese,
                                        // and any other value the default branch, which is Chinese
                                        // and also knows State codes 600 to 602. A null Language
                                        // throws here for every row. Every row is then skipped and
                                        // the response becomes -1.
                                        switch (Language.Trim().ToUpper())
                                        {
                                            // In each branch, all three columns are read inside
                                            // their own empty catch. A missing column leaves the
                                            // value as an empty string, which then selects that
                                            // table's catch-all label.
                                            case "ENG":
                                                #region eng
                                                try
                                                {
                                                    //英文
                                                    State = dt.Rows[i]["State"].ToString();
                                                }
                                                catch { }
                                                // State codes map to English labels, and several
                                                // codes share one. For example, 0, 201, 300, 401 and
                                                // 500 all give "True". Any code not listed becomes
                                                // "Normal", including the empty string left by a
                                                // missing column.
                                                switch (State)
                                                {
                                                    case "0":
                                                        State = "True";
                                                        break;
                                                    case "1":
                                                        State = "False";
                                                        break;
                                                    case "100":
                                                        State = "Duty On";
                                                        break;
                                                    case "101":
                                                        State = "Duty Off";
                                                        break;
                                                    case "102":
                                                        State = "Overtime On";
                                                        break;
                                                    case "103":
                                                        State = "Overtime Off";
                                                        break;
                                                    case "104":
                                                        State = "Go In";
                                                        break;
                                                    case "105":
                                                        State = "Go Out";
                                                        break;
                                                    case "200":
                                                        State = "None";
                                                        break;
                                                    case "201":
                                                        State = "True";
                                                        break;
                                                    case "202":
                                                        State = "False";
                                                        break;
                                                    case "300":
                                                        State = "True";
                                                        break;
                                                    case "301":
                                                        State = "False";
                                                        break;
                                                    case "302":
                                                        State = "False";
                                                        break;
                                                    case "400":
                                                        State = "False";
                                                        break;
                                                    case "401":
                                                        State = "True";
                                                        break;
                                                    case "500":
                                                        State = "True";
                                                        break;
                                                    case "501":
                                                        // 501 is the only English state that reports a
                                                        // time-window rejection rather than success or
                                                        // failure.
                                                        State = "Invalid Time";
                                                        break;
                                                    case "502":
                                                        State = "False";
                                                        break;
                                                    default:
                                                        State = "Normal";
                                                        break;
                                                }

                                                try
                                                {
                                                    //英文
                                                    TemperatureState = dt.Rows[i]["TemperatureState"].ToString();
                                                }
                                                catch { }
                                                // Temperature codes 1 to 4 have labels. Any other
                                                // value, including a missing column, reads as
                                                // "Normal", the same as code 1.
                                                switch (TemperatureState)
                                                {
                                                    case "1":
                                                        TemperatureState = "Normal";
                                                        break;
                                                    case "2":
                                                        TemperatureState = "Abnormal";
                                                        break;
                                                    case "3":
                                                        TemperatureState = "Disable";
                                                        break;
                                                    case "4":
                                                        TemperatureState = "Unmeasured";
                                                        break;
                                                    default:
                                                        TemperatureState = "Normal";
                                                        break;
                                                }



                                                try
                                                {
                                                    //英文
                                                    RecordType = dt.Rows[i]["RecordType"].ToString();
                                                }
                                                catch { }
                                                // Record types map verification modes to English
                                                // text, and the same text recurs across code ranges.
                                                // For example, 111, 300, 400 and 500 all give
                                                // "Face". An unknown code produces an empty
                                                // RecordType element.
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
                                                    default:
                                                        RecordType = "";
                                                        break;
                                                }
                                                #endregion
                                                break;
                                            // The CHS branch uses Simplified Chinese labels for
                                            // the same State, temperature and record-type codes.
                                            case "CHS":
                                                #region chs
                                                try
                                                {
                                                    //简体
                                                    State = dt.Rows[i]["State"].ToString();
                                                }
                                                catch { }
                                                // The codes match the ENG State table. An unknown
                                                // code becomes 成功 (success), where the ENG branch
                                                // gives "Normal".
                                                switch (State)
                                                {
                                                    case "0":
                                                        State = "成功";
                                                        break;
                                                    case "1":
                                                        State = "失败";
                                                        break;
                                                    case "100":
                                                        State = "上班";
                                                        break;
                                                    case "101":
                                                        State = "下班";
                                                        break;
                                                    case "102":
                                                        State = "加班上班";
                                                        break;
                                                    case "103":
                                                        State = "加班下班";
                                                        break;
                                                    case "104":
                                                        State = "进入";
                                                        break;
                                                    case "105":
                                                        State = "离开";
                                                        break;
                                                    case "200":
                                                        State = "无";
                                                        break;
                                                    case "201":
                                                        State = "识别成功";
                                                        break;
                                                    case "202":
                                                        State = "识别失败";
                                                        break;
                                                    case "300":
                                                        State = "成功";
                                                        break;
                                                    case "301":
                                                        State = "失败";
                                                        break;
                                                    case "302":
                                                        State = "失败";
                                                        break;
                                                    case "400":
                                                        State = "失败";
                                                        break;
                                                    case "401":
                                                        State = "成功";
                                                        break;
                                                    case "500":
                                                        State = "识别成功";
                                                        break;
                                                    case "501":
                                                        State = "未授权时间段";
                                                        break;
                                                    case "502":
                                                        State = "识别失败";
                                                        break;
                                                    default:
                                                        State = "成功";
                                                        break;
                                                }

                                                try
                                                {
                                                    //简体
                                                    TemperatureState = dt.Rows[i]["TemperatureState"].ToString();
                                                }
                                                catch { }
                                                // The same four temperature codes, in Chinese.
                                                // Unknown values read as normal temperature, as for
                                                // code 1.
                                                switch (TemperatureState)
                                                {
                                                    case "1":
                                                        TemperatureState = "体温正常";
                                                        break;
                                                    case "2":
                                                        TemperatureState = "体温异常";
                                                        break;
                                                    case "3":
                                                        TemperatureState = "未启用";
                                                        break;
                                                    case "4":
                                                        TemperatureState = "未测量";
                                                        break;
                                                    default:
                                                        TemperatureState = "体温正常";
                                                        break;
                                                }


                                                try
                                                {
                                                    //简体
                                                    RecordType = dt.Rows[i]["RecordType"].ToString();
                                                }
                                                catch { }
                                                // The same record-type codes as the ENG table, in
                                                // Chinese. Unknown codes produce an empty RecordType
                                                // element.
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
                                                #endregion
                                                break;
                                            // Any Language other than ENG or CHS arrives here,
                                            // including an empty or whitespace-only string.
                                            default:
                                                #region default
                                                try
                                                {
                                                    //简体
                                                    State = dt.Rows[i]["State"].ToString();
                                                }
                                                catch { }
                                                // Repeats the CHS State table and adds codes 600,
                                                // 601 and 602. The ENG and CHS branches send those
                                                // three codes to their catch-all labels instead.
                                                switch (State)
                                                {
                                                    case "0":
                                                        State = "成功";
                                                        break;
                                                    case "1":
                                                        State = "失败";
                                                        break;
                                                    case "100":
                                                        State = "上班";
                                                        break;
                                                    case "101":
                                                        State = "下班";
                                                        break;
                                                    case "102":
                                                        State = "加班上班";
                                                        break;
                                                    case "103":
                                                        State = "加班下班";
                                                        break;
                                                    case "104":
                                                        State = "进入";
                                                        break;
                                                    case "105":
                                                        State = "离开";
                                                        break;
                                                    case "200":
                                                        State = "无";
                                                        break;
                                                    case "201":
                                                        State = "识别成功";
                                                        break;
                                                    case "202":
                                                        State = "识别失败";
                                                        break;
                                                    case "300":
                                                        State = "成功";
                                                        break;
                                                    case "301":
                                                        State = "失败";
                                                        break;
                                                    case "302":
                                                        State = "失败";
                                                        break;
                                                    case "400":
                                                        State = "失败";
                                                        break;
                                                    case "401":
                                                        State = "成功";
                                                        break;
                                                    case "500":
                                                        State = "识别成功";
                                                        break;
                                                    case "501":
                                                        State = "未授权时间段";
                                                        break;
                                                    case "502":
                                                        State = "识别失败";
                                                        break;
                                                    case "600":
                                                        State = "进入";
                                                        break;
                                                    case "601":
                                                        State = "离开";
                                                        break;
                                                    case "602":
                                                        State = "陌生人";
                                                        break;
                                                    default:
                                                        State = "成功";
                                                        break;
                                                }

                                                try
                                                {
                                                    //简体
                                                    TemperatureState = dt.Rows[i]["TemperatureState"].ToString();
                                                }
                                                catch { }
                                                switch (TemperatureState)
                                                {
                                                    case "1":
                                                        TemperatureState = "体温正常";
                                                        break;
                                                    case "2":
                                                        TemperatureState = "体温异常";
                                                        break;
                                                    case "3":
                                                        TemperatureState = "未启用";
                                                        break;
                                                    case "4":
                                                        TemperatureState = "未测量";
                                                        break;
                                                    default:
                                                        TemperatureState = "体温正常";
                                                        break;
                                                }


                                                try
                                                {
                                                    //简体
                                                    RecordType = dt.Rows[i]["RecordType"].ToString();
                                                }
                                                catch { }
                                                // This record-type mapping is identical to the CHS
                                                // branch.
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
                                                #endregion
                                                // The break leaves only the Language switch. The
                                                // row's Item is built next with whichever labels
                                                // were chosen.
                                                break;

                                        }

                                        // Each row becomes one Item element appended to strBody.
                                        // Only fields passed through StringUnit.GetXmlValue are
                                        // processed by it; the IDs, LineName, card fields and
                                        // LastName go in as plain ToString text. Location is the
                                        // Location column, a backslash, EVTime as yyyyMMdd, a
                                        // backslash, EVTime as HHmmss, an underscore and AutoID,
                                        // then a space before the closing tag. These two parses
                                        // have no fallback, so an unparseable EVTime drops the
                                        // row.
                                        strBody += "<Item>" +
                                        "<AutoID>" + dt.Rows[i]["AutoID"].ToString() + "</AutoID>" +
                                        "<EVTime>" + EVTime + "</EVTime>" +
                                        "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>" +
                                        "<LineName>" + dt.Rows[i]["LineName"].ToString() + "</LineName>" +
                                        "<DeviceID>" + dt.Rows[i]["DeviceID"].ToString() + "</DeviceID>" +
                                        "<DeviceName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeviceName"].ToString()) + "</DeviceName>" +
                                        "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN>" +
                                        "<CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>" +
                                        "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO>" +
                                        "<CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>" +
                                        "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                        "<PersonnelCode>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                        "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>" +
                                        "<PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                        "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                        "<RecordType>" + StringUnit.GetXmlValue(RecordType) + "</RecordType>" +
                                        "<State>" + StringUnit.GetXmlValue(State) + "</State>" +
                                        "<Location>" + StringUnit.GetXmlValue(dt.Rows[i]["Location"].ToString() + "\\" + DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyyMMdd") + "\\" + DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("HHmmss") + "_" + dt.Rows[i]["AutoID"].ToString()) + " </Location>" +
                                        "<TemperatureState>" + StringUnit.GetXmlValue(TemperatureState) + "</TemperatureState>" +
                                        "</Item>";

                                    }
                                    catch (Exception exp)
                                    {
                                        // The row is skipped. The log entry carries the exception
                                        // message and the query range, but not which row failed.
                                        ErrorLog.Write("GetFaceTransLogPagination,exception:" + exp.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DeviceID " + DeviceID.ToString());
                                    }
                                }
                                // Success requires at least one Item to have been built. If every
                                // row failed, the page is reported as -1, although the totals read
                                // from the query are still returned.
                                if (strBody.Trim().Length > 0)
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
                            // A null page, a null table and zero rows all end here with the same
                            // -1 response.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        // A signature failure is reported without touching the database.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    // When the service is disabled, neither the signature nor the query is
                    // evaluated.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception exp)
            {
                // Only exceptions raised inside the try arrive here. exp.Message is placed in
                // ErrMsg as is.
                ErrCode = "-100";
                ErrMsg = "message：exception " + exp.Message;
            }

            // The envelope always has the same shape. On errors raised before a non-empty page is
            // read, Body is empty and the totals are 0, while CurrentPage still echoes the
            // requested PageIdx.
            string str = "<Integration>" +
                "<GetFaceTransLogPagination>" +
                    "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg><TotalPage>" + totalPage + "</TotalPage><CurrentPage>" + PageIdx + "</CurrentPage><TotalRecord>" + totalRecord + "</TotalRecord></Head>" +
                    "<Body>" + strBody + "</Body>" +
                "</GetFaceTransLogPagination>" +
                "</Integration>";
            // The complete response, every record included, is logged before it is returned.
            ErrorLog.Write("GetFaceTransLogPagination,output:" + str);
            return str;
        }

        /// <summary>
        /// Returns the rows of CommQueryBLL.GetGroups for GroupID as Item elements holding GroupID
        /// and GroupName. It uses the same permission and ValidateMD5 checks and ErrCodes as the
        /// paged log, except -100. With no try block, an exception from the settings read, either
        /// check or the query goes to the web service framework, and no envelope or output log is
        /// produced.
        /// </summary>
        [WebMethod]
        public string GetGroups(string AppKey, string TimeStamp, int GroupID, string ValidCode)
        {
            // The input, ValidCode included, is logged before any check.
            ErrorLog.Write("GetGroups,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，GroupID：" + GroupID.ToString()
                + "，ValidCode：" + ValidCode);
            // The connection string is set on every call, before the checks and the query.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sMD5Text = string.Empty;
            string strBody = string.Empty;
            // The order matches the paged log: permission, then signature, then query.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sMD5Text))
                {
                    // GroupID is passed through unchanged. Which rows come back for a given value
                    // is decided by the query.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetGroups(GroupID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // GroupName goes through StringUnit.GetXmlValue, while GroupID is
                            // inserted as its ToString text.
                            strBody += "<Item>"
                                + "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>"
                                + "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>"
                                + "</Item>";
                        }
                        // Every row adds a non-empty Item, so a table with rows always reaches the
                        // success branch.
                        if (strBody.Trim().Length > 0)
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
                        // A null or empty table reports -1 "no data".
                        ErrCode = "-1";
                        ErrMsg = "message：no data";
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

            // Head here carries only ErrCode and ErrMsg, with no paging fields.
            string str = "<Integration>" +
                "<GetGroups>" +
                    "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>" +
                    "<Body>" + strBody + "</Body>" +
                "</GetGroups>" +
                "</Integration>";
            // The full response is logged before it is returned, just as the input was.
            ErrorLog.Write("GetGroups,output:" + str);
            return str;
        }

        /// <summary>
        /// Lists every holiday from CommQueryBLL.GetHolidays; the method takes no filter parameter.
        /// The checks, the ErrCode values and the absence of a try follow GetGroups. A query
        /// failure or an unparseable HolidayDate therefore propagates as an exception.
        /// </summary>
        [WebMethod]
        public string GetHolidays(string AppKey, string TimeStamp, string ValidCode)
        {
            // The input, ValidCode included, is logged before any check.
            ErrorLog.Write("GetHolidays,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string strBody = string.Empty;
            string sMD5Text = string.Empty;
                // The permission check runs before the signature check, as in the other methods.
                if (DataCatch.ValidateSuppportWebService())
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sMD5Text))
                    {

                        #region
                        // ErrCode is still "0" on every path that reaches this point, so the query
                        // runs whenever both checks pass.
                        if (ErrCode == "0")
                        {
                            
                            DataTable dt = ServiceFactory.CommQueryBLL.GetHolidays();
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // HolidayDate is parsed and rewritten as yyyy-MM-dd.
                                    // HolidayCode and HolidayName pass through
                                    // StringUnit.GetXmlValue. HolidayFor, HolidayMultiple,
                                    // HolidayType and Remark are inserted as their ToString text.
                                    strBody += "<Item><HolidayID>" + dt.Rows[i]["HolidayID"].ToString() +
                                    "</HolidayID><HolidayCode>" + StringUnit.GetXmlValue(dt.Rows[i]["HolidayCode"].ToString()) +
                                    "</HolidayCode><HolidayName>" + StringUnit.GetXmlValue(dt.Rows[i]["HolidayName"].ToString()) +
                                    "</HolidayName><HolidayDate>" + DateTime.Parse(dt.Rows[i]["HolidayDate"].ToString()).ToString("yyyy-MM-dd") +
                                    "</HolidayDate><HolidayFor>" + dt.Rows[i]["HolidayFor"].ToString() +
                                    "</HolidayFor><HolidayMultiple>" + dt.Rows[i]["HolidayMultiple"].ToString() +
                                    "</HolidayMultiple><HolidayType>" + dt.Rows[i]["HolidayType"].ToString() +
                                    "</HolidayType><Remark>" + dt.Rows[i]["Remark"].ToString() + "</Remark></Item>";
                                }
                                // Every row makes strBody non-empty, so a table with rows always
                                // reports success.
                                if (strBody.Length > 0)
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
                                // A null or empty holiday table reports -1 "no data".
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                            }
                        }

                        #endregion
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

            // Head has the same two fields as GetGroups, with no paging data.
            string str = "<Integration>" +
                "<GetHolidays>" +
                    "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head>" +
                    "<Body>" + strBody + "</Body>" +
                "</GetHolidays>" +
                "</Integration>";
            ErrorLog.Write("GetHolidays,output:" + str);
            return str;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 返回http请求的结果
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetHttpRequstResult(string param)
        {
            // Produces an error envelope only when param is null or empty. Any other value returns
            // an empty string, including whitespace. The envelope uses lowercase head, errCode and
            // errMsg elements and an empty tradeId, not the Head/ErrCode shape of the other
            // methods.
            string result = string.Empty;

            if (string.IsNullOrEmpty(param))
            {
                // The timestamp is the server's local time as fourteen digits in yyyyMMddHHmmss
                // form. errCode -1 is the only code this method emits.
                result = "<Integration>" + "<head>" + "<tradeId></tradeId>" + "<timestamp>" + DateTime.Now.ToString("yyyyMMddHHmmss") + "</timestamp>" + "<errCode>-1</errCode>" + "<errMsg>parameter is empty</errMsg>" + "</head>" + "</Integration>";
            }

            // For a non-empty param this is the empty string, not an envelope.
            return result;
        }

        /// <summary>
        /// 获取门禁锁信息
        /// </summary>
        /// <param name="modelid">选取门禁设备型号</param>
        /// <param name="dotid">门禁开门按钮</param>
        /// <param name="doorcfg">门禁的开关量配置信息</param>
        /// <returns></returns>
        public int getLockID(int modelid, int dotid, byte[] doorcfg)
        {
            //双测门禁一体机
            if (modelid == 6 || modelid == 34)
            {
                // Maps modelid and the 1-based button index dotid to a lock number. Models 6 and
                // 34, 50 and 11, and 12 keep dotid unchanged, as here. Model 1 pairs buttons onto
                // locks starting at 64. Any other modelid is decided by dotid and doorcfg alone.
                // doorcfg is read only in that last part: it may be null for the listed models,
                // but must hold at least four bytes for the others when dotid is even.
                return dotid;
            }
            //单门、双门门禁控制器
            else if (modelid == 50 || modelid == 11)
            {
                // Models 50 and 11 also keep dotid, so the lock number equals the button index.
                return dotid;
            }
            //多门门禁控制器
            else if (modelid == 12)
            {
                // Model 12 keeps dotid as well. None of these first three branches reads doorcfg.
                return dotid;
            }
            //电梯控制器
            else if (modelid == 1)
            {
                // Integer division pairs the buttons. dotid 1 or 2 gives 0 + 64 = 64, dotid 3 or 4
                // gives 65, and dotid 5 gives 66.
                return (dotid - 1) / 2 + (1 * 64);
            }
            //指纹门禁一体机
            else if (dotid % 2 != 1 && doorcfg[3] == 1)
            {
                // Taken by any unlisted model with an even dotid when doorcfg[3] is 1. The &&
                // stops before doorcfg is read when dotid is odd. Example: dotid 2 gives 2 + 63 -
                // 1 = 64, the same lock as dotid 1 in the final branch.
                return dotid + 63 - 1;
            }
            //人脸门禁一体机
            else
            {
                // The remaining cases add 63. dotid 1 gives 64, dotid 2 with doorcfg[3] not equal
                // to 1 gives 65, and dotid 3 gives 66.
                return dotid + 63;
            }
        }

        /// <summary>
        /// 获取门禁开门按钮
        /// </summary>
        /// <param name="modelid">选取门禁设备型号</param>
        /// <param name="dotid">门禁开门按钮</param>
        /// <returns></returns>
        public int getOpenButtonID(int modelid, int dotid)
        {
            //双测门禁一体机
            if (modelid == 6 || modelid == 34)
            {
                // Maps modelid and dotid to an open-button number, checking the same first models
                // as getLockID but without door configuration. Models 6, 34, 50, 11 and 12 keep
                // dotid. Model 1 and the thirteen listed terminal models pair buttons from 96 (6 ×
                // 16). Any other modelid gives one number per button: 96 plus dotid minus one.
                return dotid;
            }
            //单门、双门门禁控制器
            else if (modelid == 50 || modelid == 11)
            {
                // Models 50 and 11 keep dotid, as in getLockID.
                return dotid;
            }
            //多门门禁控制器
            else if (modelid == 12)
            {
                return dotid;
            }
            //电梯控制器
            else if (modelid == 1)
            {
                // Buttons are paired by integer division. dotid 1 or 2 gives 96, and dotid 3 or 4
                // gives 97.
                return (dotid - 1) / 2 + (6 * 16);
            }
            //指纹门禁终端
            else if (modelid == 3 || modelid == 7 || modelid == 8 || modelid == 35 || modelid == 36 ||
                modelid == 28 || modelid == 44 || modelid == 38 || modelid == 46 || modelid == 31 ||
                modelid == 48 || modelid == 25 || modelid == 70)
            {
                // The same arithmetic as model 1, written in a different order. dotid 5 gives 96 +
                // 2 = 98, whereas the final branch would give 100 for dotid 5.
                return (6 * 16) + (dotid - 1) / 2;
            }
            else
            {
                //人脸门禁终端
                return (6 * 16) + (dotid - 1);
            }
        }
        #endregion
    }
}
