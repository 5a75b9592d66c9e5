/*
 * Serves four SOAP web methods that read attendance data through ServiceFactory.CommQueryBLL and
 * return it as a JSON-style envelope string built by concatenation. Every method runs in the same
 * order: log the inputs, set the business-layer connection string from the ConnectString app
 * setting, pass the DataCatch.ValidateSuppportWebService gate, then pass ValidateMD5 with AppKey,
 * TimeStamp and ValidCode, and only then query. Failing these two gates gives ErrCode -99 and -2,
 * and in three of the methods an empty query result gives -1. Rows are appended to OutputData one
 * by one, the trailing comma is trimmed, and the result is wrapped as
 * {"OutputFlag":{Function,ErrCode,ErrMsg},"OutputData":...}, which is logged and then returned.
 */
using Integration.Business;
using Integration.DL;
using Integration.Interface.Business;
using Integration.Interface.Entity;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;


namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS 的摘要说明
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {

        /// <summary>
        /// Reads a blob of special-date flags and turns it into seven comma-separated date lists,
        /// H1 to H7, for each row. The first 384 bytes are labelled with the server's current year
        /// and the next 384 bytes with the following year.
        /// </summary>
        [WebMethod]
        public string GetSpecilaDates(string AppKey, string TimeStamp, string ValidCode)
        {
            // Inputs are logged before anything else runs, so a call that later fails on
            // configuration or a gate still leaves an input record.
            ErrorLog.Write("GetSpecilaDates,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);
            // The connection string is set on every call, before any BLL query. If the
            // ConnectString key is missing, AppSettings returns null, Trim throws, and the call
            // ends before any envelope is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string OutputData = string.Empty;
            // ErrCode starts at "0" and is only overwritten by the gate and no-data branches; the
            // envelope always reports whatever value it holds at the end.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string outputString = string.Empty;
            string output = string.Empty;
            // Receives the SpecialDates column by a direct cast to byte[]. A DBNull in that column
            // makes the cast throw.
            byte[] specialDates = null;
            // Gate one: when it returns false, the method skips all further checks and reports -99
            // with an empty array.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 is defined in another part of this partial class. Only its boolean
                // result is used here; the out text is ignored.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out output))
                {
                    if (ErrCode == "0")
                    {
                        DataTable dt = ServiceFactory.CommQueryBLL.GetSpecialDates();
                        // A null table or a table with zero rows both take the -1 "no data"
                        // branch, which reports "[]".
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Opens the array. Each row appends "{...}," and the last comma is
                            // removed after the loop.
                            OutputData += "[";
                            int[] arr = new int[384];
                            // Each grid is 12 month rows by 32 day slots and holds one byte value
                            // per slot; workSpecial takes the first half of the blob and
                            // vacationSpecial the second half.
                            int[,] workSpecial = new int[12, 32];
                            int[,] vacationSpecial = new int[12, 32];
                            string strWorkH1 = string.Empty;
                            string strWorkH2 = string.Empty;
                            string strWorkH3 = string.Empty;
                            string strWorkH4 = string.Empty;
                            string strWorkH5 = string.Empty;
                            string strWorkH6 = string.Empty;
                            string strWorkH7 = string.Empty;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Byte layout: index x*32+y, with x from 0 to 11 and y from 0 to
                                // 31, covers bytes 0 to 383, and the second grid adds 384 to reach
                                // bytes 384 to 767. The blob must hold at least 768 bytes, or
                                // indexing throws IndexOutOfRangeException. Example: month index
                                // 2, slot 4 reads byte 68 for the first grid and byte 452 for the
                                // second.
                                specialDates = (byte[])dt.Rows[0]["SpecialDates"];
                                for (int x = 0; x < 12; x++)
                                    for (int y = 0; y < 32; y++)
                                        workSpecial[x, y] = specialDates[x * 32 + y];
                                for (int x = 0; x < 12; x++)
                                    for (int y = 0; y < 32; y++)
                                        vacationSpecial[x, y] = specialDates[384 + x * 32 + y];
                                #region
                                // The year label is read from the server clock at call time and
                                // applies to every date taken from the first grid.
                                DateTime dtNow = DateTime.Now;
                                string strCurrentYear = dtNow.Year.ToString();
                                // GetUpperBound gives 11 and 31, so i1 runs from 0 to 11 and j1
                                // from 0 to 31. Dates are written as year-(i1+1)-(j1+1) with no
                                // zero padding and no check that the day exists in that month. For
                                // example, i1=1 and j1=30 gives "-2-31", and j1=31 gives day 32.
                                for (int i1 = 0; i1 <= workSpecial.GetUpperBound(0); i1++)
                                    for (int j1 = 0; j1 <= workSpecial.GetUpperBound(1); j1++)
                                    {
                                        // Padding to seven characters lets index 6 be the
                                        // rightmost (lowest) binary digit, assuming
                                        // DecimalToBinary returns digits most-significant first.
                                        // Example: 5 becomes "101" and then "0000101", so index 6
                                        // adds the date to H1 and index 4 adds it to H3. PadLeft
                                        // never truncates, so this index-to-bit match holds only
                                        // for values 0 to 127.
                                        string binaryEach = StringUnit.DecimalToBinary(workSpecial[i1, j1]).PadLeft(7, '0');
                                        // Entries are appended with a trailing comma; the final
                                        // comma of each list is trimmed once both grids are
                                        // processed.
                                        if (binaryEach.Substring(6, 1) == "1")
                                        {
                                            strWorkH1 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        // H2 through H7 follow the same pattern, each reading one
                                        // digit further left. H7 therefore tests the digit worth
                                        // 64.
                                        if (binaryEach.Substring(5, 1) == "1")
                                        {
                                            strWorkH2 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(4, 1) == "1")
                                        {
                                            strWorkH3 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(3, 1) == "1")
                                        {
                                            strWorkH4 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(2, 1) == "1")
                                        {
                                            strWorkH5 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(1, 1) == "1")
                                        {
                                            strWorkH6 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(0, 1) == "1")
                                        {
                                            strWorkH7 += strCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                    }
                                // The clock is read again and moved forward one year, so the
                                // second grid is labelled with the year after the current one.
                                dtNow = DateTime.Now;
                                dtNow = dtNow.AddYears(1);
                                string strNextCurrentYear = dtNow.Year.ToString();
                                // This walk uses the same bit-to-list mapping and appends to the
                                // same seven strings. Each list therefore holds its current-year
                                // dates first, then its next-year dates.
                                for (int i1 = 0; i1 <= vacationSpecial.GetUpperBound(0); i1++)
                                    for (int j1 = 0; j1 <= vacationSpecial.GetUpperBound(1); j1++)
                                    {
                                        string binaryEach = StringUnit.DecimalToBinary(vacationSpecial[i1, j1]).PadLeft(7, '0');
                                        if (binaryEach.Substring(6, 1) == "1")
                                        {
                                            strWorkH1 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(5, 1) == "1")
                                        {
                                            strWorkH2 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(4, 1) == "1")
                                        {
                                            strWorkH3 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(3, 1) == "1")
                                        {
                                            strWorkH4 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(2, 1) == "1")
                                        {
                                            strWorkH5 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(1, 1) == "1")
                                        {
                                            strWorkH6 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                        if (binaryEach.Substring(0, 1) == "1")
                                        {
                                            strWorkH7 += strNextCurrentYear + "-" + (i1 + 1).ToString() + "-" + (j1 + 1).ToString() + ",";
                                        }
                                    }
                                #endregion
                                // The trailing comma is removed only when something was appended.
                                // An empty list stays empty and is emitted as an empty tag pair
                                // such as <H1></H1>.
                                if (strWorkH1.Length > 0)
                                {
                                    strWorkH1 = strWorkH1.Substring(0, strWorkH1.Length - 1);
                                }
                                if (strWorkH2.Length > 0)
                                {
                                    strWorkH2 = strWorkH2.Substring(0, strWorkH2.Length - 1);
                                }
                                if (strWorkH3.Length > 0)
                                {
                                    strWorkH3 = strWorkH3.Substring(0, strWorkH3.Length - 1);
                                }
                                if (strWorkH4.Length > 0)
                                {
                                    strWorkH4 = strWorkH4.Substring(0, strWorkH4.Length - 1);
                                }
                                if (strWorkH5.Length > 0)
                                {
                                    strWorkH5 = strWorkH5.Substring(0, strWorkH5.Length - 1);
                                }
                                if (strWorkH6.Length > 0)
                                {
                                    strWorkH6 = strWorkH6.Substring(0, strWorkH6.Length - 1);
                                }
                                if (strWorkH7.Length > 0)
                                {
                                    strWorkH7 = strWorkH7.Substring(0, strWorkH7.Length - 1);
                                }
                                // The row text combines LineID and DpuID from row i with the seven
                                // lists, written as tag-style fields inside braces. The row ends
                                // with a comma so the trim after the loop can remove the last one.
                                OutputData += "{<LineID>" + dt.Rows[i]["LineID"].ToString() +
                                    "</LineID><DpuID>" + dt.Rows[i]["DpuID"].ToString() +
                                    "</DpuID><H1>" + strWorkH1 +
                                    "</H1><H2>" + strWorkH2 +
                                    "</H2><H3>" + strWorkH3 +
                                    "</H3><H4>" + strWorkH4 +
                                    "</H4><H5>" + strWorkH5 +
                                    "</H5><H6>" + strWorkH6 +
                                    "</H6><H7>" + strWorkH7 +
                                    "</H7>},";
                            }
                            // Removes the final row's comma. Because at least one row was present,
                            // OutputData starts with "[{" at this point.
                            if (OutputData.Length > 0)
                            {
                                OutputData = OutputData.Substring(0, OutputData.Length - 1);
                            }
                            OutputData += "]";
                            // After "]" is appended the length is always positive, so this branch
                            // reports "0" and "success".
                            if (OutputData.Length > 0)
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
                            // The table came back null or empty.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            OutputData = "[]";
                        }
                    }
                    else
                    {
                        // Sets an empty array on the ErrCode branch taken when ErrCode is not "0";
                        // ErrCode and ErrMsg keep their current values.
                        OutputData = "[]";
                    }
                }
                else
                {
                    // The ValidateMD5 check returned false.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                // The DataCatch gate refused the call.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }
            // The envelope uses "GetSpecilaDates" as the Function label. Each piece is inserted
            // as-is, so OutputData must already be a complete bracketed value.
            outputString = "{\"OutputFlag\":{" + "\"Function\":\"GetSpecilaDates\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            // The full response is logged before it is returned, which mirrors the input log
            // written at entry.
            ErrorLog.Write("GetSpecilaDates,output:" + outputString);
            return outputString;
        }

        /// <summary>
        /// Returns system log rows filtered by StartTime, EndTime and EventLike, which are passed
        /// to the business layer as the raw strings received. Unlike the other methods, an empty
        /// result keeps ErrCode "0" with an empty ErrMsg and returns "[]".
        /// </summary>
        [WebMethod]
        public string GetSystemLog(string AppKey, string TimeStamp, string StartTime, string EndTime,
            string EventLike, string ValidCode)
        {
            string outputString = "";
            // Logs all six inputs before any check runs.
            ErrorLog.Write("GetSystemLog,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp +
                "，StartTime:" + StartTime + "，EndTime:" + EndTime + "，EventLike:" + EventLike + ",ValidCode：" + ValidCode);
            // Has the same ConnectString precondition as the other methods: a missing key throws
            // here.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string output = string.Empty;
            string OutputData = string.Empty;
            // Gate one: a false result reports -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out output))
                {
                    // No parsing or range check is done on the filter strings here; whatever the
                    // business layer accepts is what filters the log.
                    DataTable dt = ServiceFactory.CommQueryBLL.GetSystemLog(StartTime, EndTime, EventLike);
                    // A null or empty table falls to the branch that appends "[]".
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        OutputData += "[";
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each row has its own try block. The whole row expression is
                            // evaluated before += assigns it, so if any part throws, for example
                            // DateTime.Parse on an unparsable LogTime, nothing from that row is
                            // appended. The error is logged and the loop moves on to the next row.
                            try
                            {
                                // AutoID, LineID, DeviceID and DotID are written as bare numbers
                                // and the other fields are quoted. LogTime goes through
                                // DateTime.Parse on its string form, using the current culture,
                                // and is rewritten as yyyy-MM-dd HH:mm:ss.
                                OutputData += "{\"AutoID\":" + dt.Rows[i]["AutoID"].ToString()
                                    + ",\"Opname\":\"" + dt.Rows[i]["Opname"].ToString()
                                    + "\",\"LogTime\":\"" + DateTime.Parse(dt.Rows[i]["LogTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                                    + "\",\"LogEvent\":\"" + dt.Rows[i]["LogEvent"].ToString()
                                    + "\",\"LineID\":" + dt.Rows[i]["LineID"].ToString()
                                    + ",\"DeviceID\":" + dt.Rows[i]["DeviceID"].ToString()
                                    + ",\"DotID\":" + dt.Rows[i]["DotID"].ToString()
                                    + ",\"HostName\":\"" + dt.Rows[i]["HostName"].ToString()
                                    + "\"},";
                            }
                            catch (Exception ex)
                            {
                                // Only the exception message is logged, not the row, so a skipped
                                // row can be identified only by its absence from the output.
                                ErrorLog.Write("GetSystemLog,exception:" + ex.Message);
                            }
                        }
                        // The Length > 1 guard protects the opening bracket. If every row failed,
                        // OutputData is just "[" and is left alone, so appending "]" gives "[]".
                        // With one good row, "[{...}," loses its comma and becomes "[{...}]".
                        if (OutputData.Length > 1) OutputData = OutputData.Substring(0, OutputData.Length - 1);
                        OutputData += "]";
                    }
                    else
                    {
                        // OutputData is still empty here, so appending yields exactly "[]".
                        OutputData += "[]";
                    }
                }
                else
                {
                    // The ValidateMD5 check returned false.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // The DataCatch gate refused the call.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // Builds the envelope with the Function label "GetSystemLog".
            outputString = "{\"OutputFlag\":{" + "\"Function\":\"" + "GetSystemLog" + "\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("GetSystemLog,output:" + outputString);
            return outputString;
        }

        /// <summary>
        /// Returns one page of summarized attendance for a department over a date range. DeptID is
        /// converted to a string, while StartDate, EndDate, PageIdx and NumPerPage go unchanged to
        /// CommQueryBLL.GetTimeCollect, which returns a paging unit holding the result table and
        /// page totals.
        /// </summary>
        [WebMethod]
        public string GetTimeCollectReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate, DateTime EndDate,
        int PageIdx, int NumPerPage, string ValidCode)
        {
            // DateTime and int inputs are logged with their default ToString formats.
            ErrorLog.Write("GetTimeCollectReport,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() +
            "，Start Date：" + StartDate.ToString() + "，End Date：" + EndDate.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString()
            + ",ValidCode：" + ValidCode);
            // Has the same ConnectString precondition as the other methods.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string OutputData = string.Empty;
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;
            string outputString = string.Empty;
            string output = string.Empty;
            // Gate one: a false result reports -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Gate two: a false ValidateMD5 result reports -2.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out output))
                {
                    if (ErrCode == "0")
                    {
                        // The fully qualified paging type carries ResultDataTable, TotalPage and
                        // TotalRecord; this method reads all three.
                        Integration.Business.Facade.Entity.InfoFacadePageingUnit ipu = ServiceFactory.CommQueryBLL.GetTimeCollect(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                        // A null paging unit or a null result table both report -1 "no data".
                        if (ipu != null && ipu.ResultDataTable != null)
                        {
                            DataTable dt = ipu.ResultDataTable;
                            TotalPage = ipu.TotalPage;
                            TotalRecord = ipu.TotalRecord;
                            // A table that is present but has zero rows also reports -1, with the
                            // same message.
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                OutputData += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row emits a fixed field list. Count fields such as
                                    // BeLate are written bare and their *Time partners quoted.
                                    // From AutoOvertime onward every value is quoted. Each named
                                    // column must exist in the table, or the DataRow indexer
                                    // throws ArgumentException.
                                    OutputData += "{\"RangeDate\":\"" + dt.Rows[i]["RangeDate"].ToString()
                                          + "\",\"NormalGotoWork\":" + dt.Rows[i]["NormalGotoWork"].ToString()
                                          + ",\"NormalOffDuty\":" + dt.Rows[i]["NormalOffDuty"].ToString()
                                          + ",\"NoCardFlashGotoWork\":" + dt.Rows[i]["NoCardFlashGotoWork"].ToString()
                                          + ",\"NoCardFlashOffDuty\":" + dt.Rows[i]["NoCardFlashOffDuty"].ToString()
                                          + ",\"BeLate\":" + dt.Rows[i]["BeLate"].ToString() + ",\"BeLateTime\":\"" + dt.Rows[i]["BeLateTime"].ToString()
                                          + "\",\"LeaveEarly\":" + dt.Rows[i]["LeaveEarly"].ToString() + ",\"LeaveEarlyTime\":\"" + dt.Rows[i]["LeaveEarlyTime"].ToString()
                                          + "\",\"Absent\":" + dt.Rows[i]["Absent"].ToString() + ",\"AbsentTime\":\"" + dt.Rows[i]["AbsentTime"].ToString()
                                          + "\",\"Leave\":" + dt.Rows[i]["Leave"].ToString() + ",\"LeaveTime\":\"" + dt.Rows[i]["LeaveTime"].ToString()
                                          + "\",\"SickLeave\":" + dt.Rows[i]["SickLeave"].ToString() + ",\"SickLeaveTime\":\"" + dt.Rows[i]["SickLeaveTime"].ToString()
                                          + "\",\"MarriageLeave\":" + dt.Rows[i]["MarriageLeave"].ToString() + ",\"MarriageLeaveTime\":\"" + dt.Rows[i]["MarriageLeaveTime"].ToString()
                                          + "\",\"AnnualLeave\":" + dt.Rows[i]["AnnualLeave"].ToString() + ",\"AnnualLeaveTime\":\"" + dt.Rows[i]["AnnualLeaveTime"].ToString()
                                          + "\",\"MaternityLeave\":" + dt.Rows[i]["MaternityLeave"].ToString() + ",\"MaternityLeaveTime\":\"" + dt.Rows[i]["MaternityLeaveTime"].ToString()
                                          + "\",\"CausalLeave\":" + dt.Rows[i]["CausalLeave"].ToString() + ",\"CausalLeaveTime\":\"" + dt.Rows[i]["CausalLeaveTime"].ToString()
                                          + "\",\"HomeLeave\":" + dt.Rows[i]["HomeLeave"].ToString() + ",\"HomeLeaveTime\":\"" + dt.Rows[i]["HomeLeaveTime"].ToString()
                                          + "\",\"FuneralLeave\":" + dt.Rows[i]["FuneralLeave"].ToString() + ",\"FuneralLeaveTime\":\"" + dt.Rows[i]["FuneralLeaveTime"].ToString()
                                          + "\",\"JobInjure\":" + dt.Rows[i]["JobInjure"].ToString() + ",\"JobInjureTime\":\"" + dt.Rows[i]["JobInjureTime"].ToString()
                                          + "\",\"Others\":" + dt.Rows[i]["Others"].ToString() + ",\"OthersTime\":\"" + dt.Rows[i]["OthersTime"].ToString()
                                          + "\",\"Business\":" + dt.Rows[i]["Business"].ToString() + ",\"BusinessTime\":\"" + dt.Rows[i]["BusinessTime"].ToString()
                                          + "\",\"Legwork\":" + dt.Rows[i]["Legwork"].ToString() + ",\"LegworkTime\":\"" + dt.Rows[i]["LegworkTime"].ToString()
                                          + "\",\"AdjustmentofRest\":" + dt.Rows[i]["AdjustmentofRest"].ToString() + ",\"AdjustmentofRestTime\":\"" + dt.Rows[i]["AdjustmentofRestTime"].ToString()
                                          + "\",\"WorkHours\":" + dt.Rows[i]["WorkHours"].ToString() + ",\"AutoOvertime\":\"" + dt.Rows[i]["AutoOvertime"].ToString()
                                          + "\",\"AutoOvertimeTime\":\"" + dt.Rows[i]["AutoOvertimeTime"].ToString() + "\",\"ManualAddOvertime\":\"" + dt.Rows[i]["ManualAddOvertime"].ToString()
                                          + "\",\"ManualAddOvertimeTime\":\"" + dt.Rows[i]["ManualAddOvertimeTime"].ToString() + "\",\"TotalOverTime\":\"" + dt.Rows[i]["TotalOverTime"].ToString()
                                          + "\",\"TotalTime\":\"" + dt.Rows[i]["TotalTime"].ToString() + "\",\"Nights\":\"" + dt.Rows[i]["Nights"].ToString() + "\"},";
                                }
                                // Removes the final row's comma. The table had at least one row,
                                // so a comma is always present here.
                                if (OutputData.Length > 0)
                                {
                                    OutputData = OutputData.Substring(0, OutputData.Length - 1);
                                }
                                OutputData += "]";
                                // After "]" is appended the length is always positive, so this
                                // branch reports "0" and "success".
                                if (OutputData.Length > 0)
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
                                // The table was present but had no rows.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                OutputData = "[]";
                            }
                        }
                        else
                        {
                            // The paging unit or its table was null.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            OutputData = "[]";
                        }
                    }
                    else
                    {
                        // Sets an empty array on the ErrCode branch taken when ErrCode is not "0".
                        OutputData = "[]";
                    }
                }
                else
                {
                    // The ValidateMD5 check returned false.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                // The DataCatch gate refused the call.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }
            // The envelope and the output log use the label "TimeCollectReport", while the input
            // log uses "GetTimeCollectReport". Searching the logs for a whole call therefore needs
            // both names.
            outputString = "{\"OutputFlag\":{" + "\"Function\":\"TimeCollectReport\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("TimeCollectReport,output:" + outputString);
            return outputString;
        }

        /// <summary>
        /// Returns one page of per-person day records for a department.
        /// CommQueryBLL.GetTimeDayReport receives Date as the start and Date.AddDays(1) as the end,
        /// so the window is the 24 hours beginning at Date. A Date at midnight covers that calendar
        /// day; a Date with a time of day shifts the window by that time.
        /// </summary>
        [WebMethod]
        public string GetTimeDayReport(string AppKey, string TimeStamp, int DeptID, DateTime Date,
        int PageIdx, int NumPerPage, string ValidCode)
        {
            // Inputs are logged before any check runs.
            ErrorLog.Write("GetTimeDayReport,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() +
            "，Date：" + Date.ToString() + ",ValidCode：" + ValidCode);
            // Has the same ConnectString precondition as the other methods.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;
            string output = string.Empty;
            string OutputData = string.Empty;
            // Gate one: a false result reports -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Gate two: a false ValidateMD5 result reports -2.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out output))
                {
                    if (ErrCode == "0")
                    {
                        // DeptID is passed as an int here, whereas GetTimeCollect receives it as a
                        // string.
                        Integration.Business.Facade.Entity.InfoFacadePageingUnit ipu = ServiceFactory.CommQueryBLL.GetTimeDayReport(Date, Date.AddDays(1), DeptID, PageIdx, NumPerPage);
                        // A null paging unit or a null table reports -1 "no data".
                        if (ipu != null && ipu.ResultDataTable != null)
                        {
                            DataTable dt = ipu.ResultDataTable;
                            TotalPage = ipu.TotalPage;
                            TotalRecord = ipu.TotalRecord;
                            // A table that is present but has zero rows also reports -1.
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                OutputData += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row starts with DeptID, DeptName, PersonnelID, LastName
                                    // and PersonnelName, with the two IDs written bare. It then
                                    // carries the same field list and quoting as the collect
                                    // report. Every named column must exist in the table.
                                    OutputData += "{\"DeptID\":" + dt.Rows[i]["DeptID"].ToString() + ",\"DeptName\":\"" + dt.Rows[i]["DeptName"].ToString()
                                        + "\",\"PersonnelID\":" + dt.Rows[i]["PersonnelID"].ToString() + ",\"LastName\":\"" + dt.Rows[i]["LastName"].ToString()
                                        + "\",\"PersonnelName\":\"" + dt.Rows[i]["PersonnelName"].ToString() + "\",\"RangeDate\":\""
                                               + dt.Rows[i]["RangeDate"].ToString() + "\",\"NormalGotoWork\":" + dt.Rows[i]["NormalGotoWork"].ToString()
                                               + ",\"NormalOffDuty\":" + dt.Rows[i]["NormalOffDuty"].ToString()
                                               + ",\"NoCardFlashGotoWork\":" + dt.Rows[i]["NoCardFlashGotoWork"].ToString()
                                               + ",\"NoCardFlashOffDuty\":" + dt.Rows[i]["NoCardFlashOffDuty"].ToString()
                                               + ",\"BeLate\":" + dt.Rows[i]["BeLate"].ToString() + ",\"BeLateTime\":\"" + dt.Rows[i]["BeLateTime"].ToString()
                                               + "\",\"LeaveEarly\":" + dt.Rows[i]["LeaveEarly"].ToString() + ",\"LeaveEarlyTime\":\"" + dt.Rows[i]["LeaveEarlyTime"].ToString()
                                               + "\",\"Absent\":" + dt.Rows[i]["Absent"].ToString() + ",\"AbsentTime\":\"" + dt.Rows[i]["AbsentTime"].ToString()
                                               + "\",\"Leave\":" + dt.Rows[i]["Leave"].ToString() + ",\"LeaveTime\":\"" + dt.Rows[i]["LeaveTime"].ToString()
                                               + "\",\"SickLeave\":" + dt.Rows[i]["SickLeave"].ToString() + ",\"SickLeaveTime\":\"" + dt.Rows[i]["SickLeaveTime"].ToString()
                                               + "\",\"MarriageLeave\":" + dt.Rows[i]["MarriageLeave"].ToString() + ",\"MarriageLeaveTime\":\"" + dt.Rows[i]["MarriageLeaveTime"].ToString()
                                               + "\",\"AnnualLeave\":" + dt.Rows[i]["AnnualLeave"].ToString() + ",\"AnnualLeaveTime\":\"" + dt.Rows[i]["AnnualLeaveTime"].ToString()
                                               + "\",\"MaternityLeave\":" + dt.Rows[i]["MaternityLeave"].ToString() + ",\"MaternityLeaveTime\":\"" + dt.Rows[i]["MaternityLeaveTime"].ToString()
                                               + "\",\"CausalLeave\":" + dt.Rows[i]["CausalLeave"].ToString() + ",\"CausalLeaveTime\":\"" + dt.Rows[i]["CausalLeaveTime"].ToString()
                                               + "\",\"HomeLeave\":" + dt.Rows[i]["HomeLeave"].ToString() + ",\"HomeLeaveTime\":\"" + dt.Rows[i]["HomeLeaveTime"].ToString()
                                               + "\",\"FuneralLeave\":" + dt.Rows[i]["FuneralLeave"].ToString() + ",\"FuneralLeaveTime\":\"" + dt.Rows[i]["FuneralLeaveTime"].ToString()
                                               + "\",\"JobInjure\":" + dt.Rows[i]["JobInjure"].ToString() + ",\"JobInjureTime\":\"" + dt.Rows[i]["JobInjureTime"].ToString()
                                               + "\",\"Others\":" + dt.Rows[i]["Others"].ToString() + ",\"OthersTime\":\"" + dt.Rows[i]["OthersTime"].ToString()
                                               + "\",\"Business\":" + dt.Rows[i]["Business"].ToString() + ",\"BusinessTime\":\"" + dt.Rows[i]["BusinessTime"].ToString()
                                               + "\",\"Legwork\":" + dt.Rows[i]["Legwork"].ToString() + ",\"LegworkTime\":\"" + dt.Rows[i]["LegworkTime"].ToString()
                                               + "\",\"AdjustmentofRest\":" + dt.Rows[i]["AdjustmentofRest"].ToString() + ",\"AdjustmentofRestTime\":\"" + dt.Rows[i]["AdjustmentofRestTime"].ToString()
                                               + "\",\"WorkHours\":" + dt.Rows[i]["WorkHours"].ToString() + ",\"AutoOvertime\":\"" + dt.Rows[i]["AutoOvertime"].ToString()
                                               + "\",\"AutoOvertimeTime\":\"" + dt.Rows[i]["AutoOvertimeTime"].ToString() + "\",\"ManualAddOvertime\":\"" + dt.Rows[i]["ManualAddOvertime"].ToString()
                                               + "\",\"ManualAddOvertimeTime\":\"" + dt.Rows[i]["ManualAddOvertimeTime"].ToString() + "\",\"TotalOverTime\":\"" + dt.Rows[i]["TotalOverTime"].ToString()
                                               + "\",\"TotalTime\":\"" + dt.Rows[i]["TotalTime"].ToString() + "\",\"Nights\":\"" + dt.Rows[i]["Nights"].ToString() + "\"},";
                                }
                                // Removes the final row's comma.
                                if (OutputData.Length > 0)
                                {
                                    OutputData = OutputData.Substring(0, OutputData.Length - 1);
                                }
                                OutputData += "]";
                                // After "]" is appended the length is always positive, so this
                                // branch reports "0" and "success".
                                if (OutputData.Length > 0)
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
                                // The table was present but had no rows.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                OutputData = "[]";
                            }
                        }
                        else
                        {
                            // The paging unit or its table was null.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            OutputData = "[]";
                        }
                    }
                    else
                    {
                        // Sets an empty array on the ErrCode branch taken when ErrCode is not "0".
                        OutputData = "[]";
                    }
                }
                else
                {
                    // The ValidateMD5 check returned false.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    OutputData = "[]";
                }
            }
            else
            {
                // The DataCatch gate refused the call.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                OutputData = "[]";
            }
            // The envelope and the output log use the label "TimeDayReport", while the input log
            // uses "GetTimeDayReport".
            string outputString = "{\"OutputFlag\":{" + "\"Function\":\"TimeDayReport\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";
            ErrorLog.Write("TimeDayReport,output:" + outputString);
            return outputString;
        }
    }
}
