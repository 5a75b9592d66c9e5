/*
 * Serves four attendance and card-swipe queries as ASMX web methods, and each one returns a JSON
 * string built by hand. Every method takes the same path. It logs its inputs and points the
 * business layer at the ConnectString app setting. It then checks that the web service is enabled
 * and that ValidateMD5 accepts the caller's validation code, runs one query on
 * ServiceFactory.CommQueryBLL, and turns each returned DataTable row into a JSON object. The rows
 * are wrapped in an envelope of OutputFlag (Function, ErrCode, ErrMsg) and OutputData, which is
 * logged and returned. ErrCode is 0 for success, -1 when no rows come back, -2 when the validation
 * code fails and -99 when the service is disabled; only GetTransCardLog also returns -100, for
 * exceptions it catches.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using System.Configuration;

using Integration.Interface.Business;

using Integration.Business.Facade;
using Integration.Business.Facade.Entity;
using Integration.Infrastructure.ADO;
namespace Integration.Interface.WebService
{
    /// <summary>
    /// 二次开发从此类开始
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {

        /// <summary>
        /// GetTime59(2.4.7.1 时间明细查询．分页) 
        /// </summary>
        [WebMethod]
        public string GetTimeDetailReport(string AppKey, string TimeStamp, int DeptID, DateTime StartTime, DateTime EndTime, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Every input is logged, ValidCode included, before any check runs, so rejected calls
            // still leave a trace. DateTime values appear in the server culture's default ToString
            // format.
            ErrorLog.Write("GetTimeDetailReport,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
                + "，Start Time：" + StartTime.ToString() + "，End Time：" + EndTime.ToString() + "，PageIdx：" + PageIdx.ToString()
                + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            // The business layer's connection string is set again on every call, and it must be
            // set before the query below. If the ConnectString app setting is missing, the indexer
            // returns null and Trim throws a NullReferenceException. This method has no try block,
            // so that exception leaves the web method.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            //OutputData
            string ErrCode = "0";
            // ErrCode and ErrMsg start as success and empty. Each branch below overwrites them,
            // and both end up inside quoted string values of the response envelope.
            string ErrMsg = string.Empty;
            string sign = string.Empty;

            int TotalPage = 0;
            int TotalRecord = 0;

            // Holds the text of the JSON array. Every branch either builds a bracketed array or
            // sets it to "[]", so OutputData is always an array in this method.
            string strOutputData = string.Empty;

            // First gate. If the web service is not enabled, the call answers -99 without checking
            // the validation code or touching the database.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Second gate. ValidateMD5 checks ValidCode against AppKey and TimeStamp; if it
                // fails, the call answers -2 and no query runs.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sign))
                {
                    if (ErrCode == "0")
                    {
                        // Asks for one page of per-person time detail for DeptID between StartTime
                        // and EndTime. A fixed -1 goes in the argument slot between DeptID and
                        // PageIdx, and PageIdx and NumPerPage are passed through unchanged.
                        InfoFacadePageingUnit exchangeData = ServiceFactory.CommQueryBLL.GetTimeDetailReport(StartTime, EndTime, DeptID, -1, PageIdx, NumPerPage);
                        // A null result or a null table gets the same answer as an empty table: -1
                        // with an empty array.
                        if (exchangeData != null && exchangeData.ResultDataTable != null)
                        {
                            DataTable tableExchange = exchangeData.ResultDataTable;
                            TotalPage = exchangeData.TotalPage;
                            TotalRecord = exchangeData.TotalRecord;

                            // Each row becomes one JSON object. The array is opened here, and each
                            // object is followed by a comma that is trimmed after the loop.
                            if (tableExchange != null && tableExchange.Rows.Count > 0)
                            {
                                strOutputData += "[";
                                for (int i = 0; i < tableExchange.Rows.Count; i++)
                                {
                                    // Each key matches the DataTable column of the same name, and
                                    // each value is written with its ToString as it stands. A
                                    // column missing from the table makes the row indexer throw
                                    // ArgumentException. Numeric columns are written bare and text
                                    // columns inside quotes; GotoWorkTimeFact and OffDutyTimeFact
                                    // are bare, while GotoWorkTime and OffDutyTime are quoted.
                                    strOutputData += "{" + "\"DeptID\":" + tableExchange.Rows[i]["DeptID"].ToString()
                                        + ",\"DeptName\":\"" + tableExchange.Rows[i]["DeptName"].ToString()
                                        + "\",\"PersonnelID\":" + tableExchange.Rows[i]["PersonnelID"].ToString()
                                        + ",\"LastName\":\"" + tableExchange.Rows[i]["LastName"].ToString()
                                        + "\",\"PersonnelName\":\"" + tableExchange.Rows[i]["PersonnelName"].ToString()
                                        + "\",\"RangeDate\":\"" + tableExchange.Rows[i]["RangeDate"].ToString()
                                        + "\",\"WeekCode\":\"" + tableExchange.Rows[i]["WeekCode"].ToString()
                                        + "\",\"ClassName\":\"" + tableExchange.Rows[i]["ClassName"].ToString()
                                        + "\",\"ClassSubName\":\"" + tableExchange.Rows[i]["ClassSubName"].ToString()
                                        + "\",\"CountHours\":" + tableExchange.Rows[i]["CountHours"].ToString()
                                        + ",\"GotoWorkTime\":\"" + tableExchange.Rows[i]["GotoWorkTime"].ToString()
                                        + "\",\"GotoWorkTimeFact\":" + tableExchange.Rows[i]["GotoWorkTimeFact"].ToString()
                                        + ",\"GotoWorkState\":" + tableExchange.Rows[i]["GotoWorkState"].ToString()
                                        + ",\"GotoWorkStateName\":\"" + tableExchange.Rows[i]["GotoWorkStateName"].ToString()
                                        + "\",\"LaterMinuteFact\":" + tableExchange.Rows[i]["LaterMinuteFact"].ToString()
                                        + ",\"OffDutyTime\":\"" + tableExchange.Rows[i]["OffDutyTime"].ToString()
                                        + "\",\"OffDutyTimeFact\":" + tableExchange.Rows[i]["OffDutyTimeFact"].ToString()
                                        + ",\"OffDutyState\":" + tableExchange.Rows[i]["OffDutyState"].ToString()
                                        + ",\"OffDutyStateName\":\"" + tableExchange.Rows[i]["OffDutyStateName"].ToString()
                                        + "\",\"BackMinuteFact\":" + tableExchange.Rows[i]["BackMinuteFact"].ToString()
                                        + ",\"WorkMinute\":" + tableExchange.Rows[i]["WorkMinute"].ToString()
                                        + ",\"OverTimeMinute\":" + tableExchange.Rows[i]["OverTimeMinute"].ToString()
                                        + "},";
                                }

                                // Removes the comma left after the last object. Example: two rows
                                // give "[{…},{…}," and this leaves "[{…},{…}", to which the
                                // closing bracket is then added. The string starts with "[", so it
                                // is never empty at this point.
                                if (strOutputData.Length > 0)
                                {
                                    strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                                }
                                strOutputData += "]";

                                // By now the text holds at least the brackets, so this path
                                // reports success whenever the table had rows.
                                if (strOutputData.Length > 0)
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
                                // The query returned a table with zero rows. This is reported as
                                // -1 "no data", not as a success with an empty array.
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                strOutputData = "[]";
                            }


                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            strOutputData = "[]";
                        }
                    }
                    else
                    {
                        strOutputData = "[]";
                    }
                }
                else
                {
                    // The validation code was rejected, so no query has run and OutputData is an
                    // empty array.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                // The service is disabled. This is reported before the validation code is looked
                // at.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }

            // Builds the response envelope. ErrCode is written as a quoted string, not a number,
            // and OutputData is inserted as it stands, so it must already be JSON array text.
            // Function is set to TimeDetailReport, without the Get prefix of the web method.
            string strXML = @"{""OutputFlag"":{""Function"":""TimeDetailReport"",""ErrCode"":""" + ErrCode + @""",""ErrMsg"":""" + ErrMsg
                     + @"""},""OutputData"":" + strOutputData + "}";

            // The full response, rows included, is logged before it is returned, so each log entry
            // grows with NumPerPage.
            ErrorLog.Write("TimeDetailReport,output:" + strXML);
            return strXML;

        }


        /// <summary>
        /// GetTimeMonth60(2.4.7.2 时间月报表．分页)
        /// </summary>
        [WebMethod]
        public string GetTimeMonthReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the inputs. PageIdx and NumPerPage are left out of this log line, although they
            // are passed to the query.
            ErrorLog.Write("GetTimeMonthReport,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
                 + "，Start Date：" + StartDate.ToString() + ",ValidCode：" + ValidCode);

            // Sets up the connection the same way as the detail report. A missing ConnectString
            // setting throws here, outside any try block.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            //OutputData
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sign = string.Empty;

            int TotalPage = 0;
            int TotalRecord = 0;

            string strOutputData = string.Empty;

            // Service-enabled gate; a disabled service answers -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Validation-code gate; a failure answers -2 without any query.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sign))
                {
                    if (ErrCode == "0")
                    {
                        // Widens StartDate to its whole calendar month. The start is the first of
                        // StartDate's month and the end is the first of the next month, each built
                        // as yyyy-MM-dd text (PadLeft turns month 3 into "03") and parsed back.
                        // Example: a StartDate in December gives the first of December and,
                        // because AddMonths(1) rolls the year, the first of January of the next
                        // year. The day and time of StartDate are dropped before GetTimeDayReport
                        // gets the range, DeptID and the paging values.
                        InfoFacadePageingUnit exchangeData = ServiceFactory.CommQueryBLL.GetTimeDayReport(DateTime.Parse(StartDate.Year.ToString() + "-" + StartDate.Month.ToString().PadLeft(2, '0') + "-01")
                                    , DateTime.Parse(StartDate.AddMonths(1).Year.ToString() + "-" + (StartDate.AddMonths(1).Month.ToString().PadLeft(2, '0'))+"-01"), DeptID, PageIdx, NumPerPage);
                        // A null result or a null table answers -1 with an empty array.
                        if (exchangeData != null && exchangeData.ResultDataTable != null)
                        {
                            DataTable tableExchange = exchangeData.ResultDataTable;
                            TotalPage = exchangeData.TotalPage;
                            TotalRecord = exchangeData.TotalRecord;

                            if (tableExchange != null && tableExchange.Rows.Count > 0)
                            {
                                strOutputData += "[";
                                for (int i = 0; i < tableExchange.Rows.Count; i++)
                                {
                                    // One object per row, holding monthly counts with their
                                    // matching …Time values. Count columns are bare and …Time
                                    // columns are quoted; AutoOvertime, ManualAddOvertime,
                                    // TotalOverTime, TotalTime and Nights are quoted too. The last
                                    // value, Nights, is a string, which is why the object ends
                                    // with a quote, a brace and then the comma.
                                    strOutputData += "{" + "\"DeptID\":" + tableExchange.Rows[i]["DeptID"].ToString()
                                                        + ",\"DeptName\":\"" + tableExchange.Rows[i]["DeptName"].ToString()
                                                        + "\",\"PersonnelID\":" + tableExchange.Rows[i]["PersonnelID"].ToString()
                                                        + ",\"LastName\":\"" + tableExchange.Rows[i]["LastName"].ToString()
                                                        + "\",\"PersonnelName\":\"" + tableExchange.Rows[i]["PersonnelName"].ToString()
                                                        + "\",\"RangeDate\":\"" + tableExchange.Rows[i]["RangeDate"].ToString()
                                                        + "\",\"NormalGotoWork\":" + tableExchange.Rows[i]["NormalGotoWork"].ToString()
                                                        + ",\"NormalOffDuty\":" + tableExchange.Rows[i]["NormalOffDuty"].ToString()
                                                        + ",\"NoCardFlashGotoWork\":" + tableExchange.Rows[i]["NoCardFlashGotoWork"].ToString()
                                                        + ",\"NoCardFlashOffDuty\":" + tableExchange.Rows[i]["NoCardFlashOffDuty"].ToString()
                                                        + ",\"BeLate\":" + tableExchange.Rows[i]["BeLate"].ToString()
                                                        + ",\"BeLateTime\":\"" + tableExchange.Rows[i]["BeLateTime"].ToString()
                                                        + "\",\"LeaveEarly\":" + tableExchange.Rows[i]["LeaveEarly"].ToString()
                                                        + ",\"LeaveEarlyTime\":\"" + tableExchange.Rows[i]["LeaveEarlyTime"].ToString()
                                                        + "\",\"Absent\":" + tableExchange.Rows[i]["Absent"].ToString()
                                                        + ",\"AbsentTime\":\"" + tableExchange.Rows[i]["AbsentTime"].ToString()
                                                        + "\",\"Leave\":" + tableExchange.Rows[i]["Leave"].ToString()
                                                        + ",\"LeaveTime\":\"" + tableExchange.Rows[i]["LeaveTime"].ToString()
                                                        + "\",\"SickLeave\":" + tableExchange.Rows[i]["SickLeave"].ToString()
                                                        + ",\"SickLeaveTime\":\"" + tableExchange.Rows[i]["SickLeaveTime"].ToString()
                                                        + "\",\"MarriageLeave\":" + tableExchange.Rows[i]["MarriageLeave"].ToString()
                                                        + ",\"MarriageLeaveTime\":\"" + tableExchange.Rows[i]["MarriageLeaveTime"].ToString()
                                                        + "\",\"AnnualLeave\":" + tableExchange.Rows[i]["AnnualLeave"].ToString()
                                                        + ",\"AnnualLeaveTime\":\"" + tableExchange.Rows[i]["AnnualLeaveTime"].ToString()
                                                        + "\",\"MaternityLeave\":" + tableExchange.Rows[i]["MaternityLeave"].ToString()
                                                        + ",\"MaternityLeaveTime\":\"" + tableExchange.Rows[i]["MaternityLeaveTime"].ToString()
                                                        + "\",\"CausalLeave\":" + tableExchange.Rows[i]["CausalLeave"].ToString()
                                                        + ",\"CausalLeaveTime\":\"" + tableExchange.Rows[i]["CausalLeaveTime"].ToString()
                                                        + "\",\"HomeLeave\":" + tableExchange.Rows[i]["HomeLeave"].ToString()
                                                        + ",\"HomeLeaveTime\":\"" + tableExchange.Rows[i]["HomeLeaveTime"].ToString()
                                                        + "\",\"FuneralLeave\":" + tableExchange.Rows[i]["FuneralLeave"].ToString()
                                                        + ",\"FuneralLeaveTime\":\"" + tableExchange.Rows[i]["FuneralLeaveTime"].ToString()
                                                        + "\",\"JobInjure\":" + tableExchange.Rows[i]["JobInjure"].ToString()
                                                        + ",\"JobInjureTime\":\"" + tableExchange.Rows[i]["JobInjureTime"].ToString()
                                                        + "\",\"Others\":" + tableExchange.Rows[i]["Others"].ToString()
                                                        + ",\"OthersTime\":\"" + tableExchange.Rows[i]["OthersTime"].ToString()
                                                        + "\",\"Business\":" + tableExchange.Rows[i]["Business"].ToString()
                                                        + ",\"BusinessTime\":\"" + tableExchange.Rows[i]["BusinessTime"].ToString()
                                                        + "\",\"Legwork\":" + tableExchange.Rows[i]["Legwork"].ToString()
                                                        + ",\"LegworkTime\":\"" + tableExchange.Rows[i]["LegworkTime"].ToString()
                                                        + "\",\"AdjustmentofRest\":" + tableExchange.Rows[i]["AdjustmentofRest"].ToString()
                                                        + ",\"AdjustmentofRestTime\":\"" + tableExchange.Rows[i]["AdjustmentofRestTime"].ToString()
                                                        + "\",\"WorkHours\":" + tableExchange.Rows[i]["WorkHours"].ToString()
                                                        + ",\"AutoOvertime\":\"" + tableExchange.Rows[i]["AutoOvertime"].ToString()
                                                        + "\",\"AutoOvertimeTime\":\"" + tableExchange.Rows[i]["AutoOvertimeTime"].ToString()
                                                        + "\",\"ManualAddOvertime\":\"" + tableExchange.Rows[i]["ManualAddOvertime"].ToString()
                                                        + "\",\"ManualAddOvertimeTime\":\"" + tableExchange.Rows[i]["ManualAddOvertimeTime"].ToString()
                                                        + "\",\"TotalOverTime\":\"" + tableExchange.Rows[i]["TotalOverTime"].ToString()
                                                        + "\",\"TotalTime\":\"" + tableExchange.Rows[i]["TotalTime"].ToString()
                                                        + "\",\"Nights\":\"" + tableExchange.Rows[i]["Nights"].ToString()
                                                        + "\"},";

                                }
                                // Trims the comma after the last object before closing the array,
                                // as in the detail report.
                                if (strOutputData.Length > 0)
                                {
                                    strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                                }
                                strOutputData += "]";

                                // The text holds at least the brackets here, so this path reports
                                // success.
                                if (strOutputData.Length > 0)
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
                                // A table with zero rows is reported as -1 "no data".
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                strOutputData = "[]";
                            }


                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            strOutputData = "[]";
                        }
                    }
                    else
                    {
                        strOutputData = "[]";
                    }
                }
                else
                {
                    // The validation code was rejected, so the answer is -2 with an empty array.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                // The service is disabled, so the answer is -99 before any validation.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }
            // Same envelope as the other reports, with Function set to TimeMonthReport.
            string strXML = @"{""OutputFlag"":{""Function"":""TimeMonthReport"",""ErrCode"":""" + ErrCode + @""",""ErrMsg"":""" + ErrMsg
                     + @"""},""OutputData"":" + strOutputData + "}";

            // Logs the full response before returning it.
            ErrorLog.Write("TimeMonthReport,output:" + strXML);

            return strXML;

        }

        /// <summary>
        /// GetTimeStatis59(2.4.7.3 考情统计查询．分页)
        /// </summary>
        [WebMethod]
        public string GetTimeStatistic(string AppKey, string TimeStamp, int DeptID, DateTime StartDate, DateTime EndDate, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs StartDate and EndDate but not the paging values.
            ErrorLog.Write("GetTimeStatistic,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
                 + "，StartDate：" + StartDate.ToString() + "，EndDate：" + EndDate.ToString() + ",ValidCode：" + ValidCode);

            // Per-call connection-string setup. A missing setting throws outside any try block.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            //OutputData
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sign = string.Empty;

            int TotalPage = 0;
            int TotalRecord = 0;

            string strOutputData = string.Empty;

            // Service-enabled gate, the same as in the other reports.
            if (DataCatch.ValidateSuppportWebService())
            {

                // Validation-code gate; a failure answers -2.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sign))
                {
                    if (ErrCode == "0")
                    {
                        // Asks for per-person attendance totals from StartDate to EndDate. The
                        // department goes in as text through DeptID.ToString(), and the dates are
                        // passed exactly as given, with no widening to a month.
                        InfoFacadePageingUnit exchangeData = ServiceFactory.CommQueryBLL.GetTimeStatistics(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                        // A null result or a null table answers -1 with an empty array.
                        if (exchangeData != null && exchangeData.ResultDataTable != null)
                        {
                            DataTable tableExchange = exchangeData.ResultDataTable;
                            TotalPage = exchangeData.TotalPage;
                            TotalRecord = exchangeData.TotalRecord;

                            if (tableExchange != null && tableExchange.Rows.Count > 0)
                            {
                                strOutputData += "[";
                                for (int i = 0; i < tableExchange.Rows.Count; i++)
                                {
                                    // Uses the month report's keys without RangeDate and adds
                                    // ClassRangeDays and FactClassDays, both bare. Quoting follows
                                    // the month report: counts bare, and …Time values and overtime
                                    // totals quoted.
                                    strOutputData += "{" + "\"DeptID\":" + tableExchange.Rows[i]["DeptID"].ToString()
                                                        + ",\"DeptName\":\"" + tableExchange.Rows[i]["DeptName"].ToString()
                                                        + "\",\"PersonnelID\":" + tableExchange.Rows[i]["PersonnelID"].ToString()
                                                        + ",\"LastName\":\"" + tableExchange.Rows[i]["LastName"].ToString()
                                                        + "\",\"PersonnelName\":\"" + tableExchange.Rows[i]["PersonnelName"].ToString()
                                                        + "\",\"ClassRangeDays\":" + tableExchange.Rows[i]["ClassRangeDays"].ToString()
                                                        + ",\"FactClassDays\":" + tableExchange.Rows[i]["FactClassDays"].ToString()
                                                        + ",\"NormalGotoWork\":" + tableExchange.Rows[i]["NormalGotoWork"].ToString()
                                                        + ",\"NormalOffDuty\":" + tableExchange.Rows[i]["NormalOffDuty"].ToString()
                                                        + ",\"NoCardFlashGotoWork\":" + tableExchange.Rows[i]["NoCardFlashGotoWork"].ToString()
                                                        + ",\"NoCardFlashOffDuty\":" + tableExchange.Rows[i]["NoCardFlashOffDuty"].ToString()
                                                        + ",\"BeLate\":" + tableExchange.Rows[i]["BeLate"].ToString()
                                                        + ",\"BeLateTime\":\"" + tableExchange.Rows[i]["BeLateTime"].ToString()
                                                        + "\",\"LeaveEarly\":" + tableExchange.Rows[i]["LeaveEarly"].ToString()
                                                        + ",\"LeaveEarlyTime\":\"" + tableExchange.Rows[i]["LeaveEarlyTime"].ToString()
                                                        + "\",\"Absent\":" + tableExchange.Rows[i]["Absent"].ToString()
                                                        + ",\"AbsentTime\":\"" + tableExchange.Rows[i]["AbsentTime"].ToString()
                                                        + "\",\"Leave\":" + tableExchange.Rows[i]["Leave"].ToString()
                                                        + ",\"LeaveTime\":\"" + tableExchange.Rows[i]["LeaveTime"].ToString()
                                                        + "\",\"SickLeave\":" + tableExchange.Rows[i]["SickLeave"].ToString()
                                                        + ",\"SickLeaveTime\":\"" + tableExchange.Rows[i]["SickLeaveTime"].ToString()
                                                        + "\",\"MarriageLeave\":" + tableExchange.Rows[i]["MarriageLeave"].ToString()
                                                        + ",\"MarriageLeaveTime\":\"" + tableExchange.Rows[i]["MarriageLeaveTime"].ToString()
                                                        + "\",\"AnnualLeave\":" + tableExchange.Rows[i]["AnnualLeave"].ToString()
                                                        + ",\"AnnualLeaveTime\":\"" + tableExchange.Rows[i]["AnnualLeaveTime"].ToString()
                                                        + "\",\"MaternityLeave\":" + tableExchange.Rows[i]["MaternityLeave"].ToString()
                                                        + ",\"MaternityLeaveTime\":\"" + tableExchange.Rows[i]["MaternityLeaveTime"].ToString()
                                                        + "\",\"CausalLeave\":" + tableExchange.Rows[i]["CausalLeave"].ToString()
                                                        + ",\"CausalLeaveTime\":\"" + tableExchange.Rows[i]["CausalLeaveTime"].ToString()
                                                        + "\",\"HomeLeave\":" + tableExchange.Rows[i]["HomeLeave"].ToString()
                                                        + ",\"HomeLeaveTime\":\"" + tableExchange.Rows[i]["HomeLeaveTime"].ToString()
                                                        + "\",\"FuneralLeave\":" + tableExchange.Rows[i]["FuneralLeave"].ToString()
                                                        + ",\"FuneralLeaveTime\":\"" + tableExchange.Rows[i]["FuneralLeaveTime"].ToString()
                                                        + "\",\"JobInjure\":" + tableExchange.Rows[i]["JobInjure"].ToString()
                                                        + ",\"JobInjureTime\":\"" + tableExchange.Rows[i]["JobInjureTime"].ToString()
                                                        + "\",\"Others\":" + tableExchange.Rows[i]["Others"].ToString()
                                                        + ",\"OthersTime\":\"" + tableExchange.Rows[i]["OthersTime"].ToString()
                                                        + "\",\"Business\":" + tableExchange.Rows[i]["Business"].ToString()
                                                        + ",\"BusinessTime\":\"" + tableExchange.Rows[i]["BusinessTime"].ToString()
                                                        + "\",\"Legwork\":" + tableExchange.Rows[i]["Legwork"].ToString()
                                                        + ",\"LegworkTime\":\"" + tableExchange.Rows[i]["LegworkTime"].ToString()
                                                        + "\",\"AdjustmentofRest\":" + tableExchange.Rows[i]["AdjustmentofRest"].ToString()
                                                        + ",\"AdjustmentofRestTime\":\"" + tableExchange.Rows[i]["AdjustmentofRestTime"].ToString()
                                                        + "\",\"WorkHours\":" + tableExchange.Rows[i]["WorkHours"].ToString()
                                                        + ",\"AutoOvertime\":\"" + tableExchange.Rows[i]["AutoOvertime"].ToString()
                                                        + "\",\"AutoOvertimeTime\":\"" + tableExchange.Rows[i]["AutoOvertimeTime"].ToString()
                                                        + "\",\"ManualAddOvertime\":\"" + tableExchange.Rows[i]["ManualAddOvertime"].ToString()
                                                        + "\",\"ManualAddOvertimeTime\":\"" + tableExchange.Rows[i]["ManualAddOvertimeTime"].ToString()
                                                        + "\",\"TotalOverTime\":\"" + tableExchange.Rows[i]["TotalOverTime"].ToString()
                                                        + "\",\"TotalTime\":\"" + tableExchange.Rows[i]["TotalTime"].ToString()
                                                        + "\",\"Nights\":\"" + tableExchange.Rows[i]["Nights"].ToString()
                                                        + "\"},";

                                }
                                // Trims the comma after the last object before the closing
                                // bracket.
                                if (strOutputData.Length > 0)
                                {
                                    strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                                }
                                strOutputData += "]";

                                // The brackets are present, so this path reports success.
                                if (strOutputData.Length > 0)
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
                                // A table with zero rows is reported as -1 "no data".
                                ErrCode = "-1";
                                ErrMsg = "message：no data";
                                strOutputData = "[]";
                            }


                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            strOutputData = "[]";
                        }
                    }
                    else
                    {
                        strOutputData = "[]";
                    }
                }
                else
                {
                    // The validation code was rejected, so the answer is -2 with an empty array.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                    strOutputData = "[]";
                }
            }
            else
            {
                // The service is disabled, so the answer is -99.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                strOutputData = "[]";
            }

            // Same envelope, with Function set to TimeStatistic.
            string strXML = @"{""OutputFlag"":{""Function"":""TimeStatistic"",""ErrCode"":""" + ErrCode + @""",""ErrMsg"":""" + ErrMsg
                     + @"""},""OutputData"":" + strOutputData + "}";


            // Logs the full response before returning it.
            ErrorLog.Write("TimeStatistic,output:" + strXML);

            return strXML;
        }


        /// <summary>
        ///  GetTransCardLog（2.1.8.1 查询刷卡记录）
        /// </summary>
        [WebMethod]
        public string GetTransCardLog(string AppKey, string TimeStamp, string StartTime, string EndTime,
            int PersonnelID, int LineID, int DpuID, int DotID, string ValidCode)
        {
           
            // Logs all inputs. StartTime and EndTime arrive as raw strings and are logged before
            // they are parsed.
            ErrorLog.Write("GetTransCardLog,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime + "，EndTime：" + EndTime 
                        + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString()
                        + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，ValidCode：" + ValidCode);
            // The connection string is set before the try block, so a missing ConnectString
            // setting throws out of the method instead of becoming a -100 answer.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            //OutputData
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sign = string.Empty;

            // Starts empty. A row that fails to serialize is skipped below, so the array can hold
            // fewer objects than the table has rows.
            string strOutputData = string.Empty;

            // Covers the whole query path. Any exception that escapes, such as DateTime.Parse
            // rejecting StartTime or EndTime or an error from the query, becomes ErrCode -100 with
            // the exception message and an empty array.
            try
            {
                // Service-enabled gate; a disabled service answers -99.
                if (DataCatch.ValidateSuppportWebService())
                {
                    // There is no paging here: every matching record goes back in one response.
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sign))
                    {
                        // StartTime and EndTime are parsed with DateTime.Parse in the server's
                        // culture, so a string it can't read throws into the outer catch.
                        // PersonnelID, LineID, DpuID and DotID are passed to the query unchanged.
                        DataTable tableExchange = ServiceFactory.CommQueryBLL.GetTransCardLog(DateTime.Parse(StartTime)
                            , DateTime.Parse(EndTime)
                            , PersonnelID, LineID, DpuID, DotID);
                        // A null table and a zero-row table both answer -1 with an empty array.
                        if (tableExchange != null && tableExchange.Rows.Count > 0)
                        {
                            strOutputData += "[";
                            for (int i = 0; i < tableExchange.Rows.Count; i++)
                            {
                                // Each row gets its own try. If any column lookup or conversion
                                // throws, the += assignment does not happen, so none of that row's
                                // text is appended. The error is logged and the loop goes on with
                                // the next row.
                                try
                                {
                                    string strTime = string.Empty;
                                    string strAckTime = string.Empty;
                                    string strTimeEnd = string.Empty;

                                    // EVTime is written as yyyy-MM-dd HH:mm:ss. If the text can't
                                    // be parsed as a date, for example the empty string that
                                    // DBNull gives, the raw text is kept and the row is not
                                    // dropped.
                                    try
                                    {
                                        strTime = DateTime.Parse(tableExchange.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        strTime = tableExchange.Rows[i]["EVTime"].ToString();
                                    }

                                    // AckTime gets the same parse-or-raw fallback and format.
                                    try
                                    {
                                        strAckTime = DateTime.Parse(tableExchange.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch 
                                    {
                                        strAckTime = tableExchange.Rows[i]["AckTime"].ToString();
                                    }

                                    // EndTime gets the same parse-or-raw fallback and format.
                                    try
                                    {
                                        strTimeEnd = DateTime.Parse(tableExchange.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    catch
                                    {
                                        strTimeEnd = tableExchange.Rows[i]["EndTime"].ToString();
                                    }

                                    // Builds one record. Name is LastName and PersonnelName joined
                                    // with no separator, and EVName is read from the EVCHSName
                                    // column. LineID, DPUID, DotID, PersonnelID, EVCode, EVStatus
                                    // and EVSeverity are written bare; every other value is
                                    // quoted.
                                    strOutputData += "{" + "\"EVTime\":\"" + strTime
                                        + "\",\"LineID\":" + tableExchange.Rows[i]["LineID"].ToString()
                                        + ",\"LineName\":\"" + tableExchange.Rows[i]["LineName"].ToString()
                                        + "\",\"DPUID\":" + tableExchange.Rows[i]["DPUID"].ToString()
                                        + ",\"DPUName\":\"" + tableExchange.Rows[i]["DPUName"].ToString()
                                        + "\",\"DotID\":" + tableExchange.Rows[i]["DotID"].ToString()
                                        + ",\"DotName\":\"" + tableExchange.Rows[i]["DotName"].ToString()
                                        + "\",\"CardZN\":\"" + tableExchange.Rows[i]["CardZN"].ToString()
                                        + "\",\"CardID\":\"" + tableExchange.Rows[i]["CardID"].ToString()
                                        + "\",\"CardNO\":\"" + tableExchange.Rows[i]["CardNO"].ToString()
                                        + "\",\"CardHex\":\"" + tableExchange.Rows[i]["CardHex"].ToString()
                                        + "\",\"PersonnelID\":" + tableExchange.Rows[i]["PersonnelID"].ToString()
                                        + ",\"PersonnelCode\":\"" + tableExchange.Rows[i]["PersonnelCode"].ToString()
                                        + "\",\"LastName\":\"" + tableExchange.Rows[i]["LastName"].ToString()
                                        + "\",\"PersonnelName\":\"" + tableExchange.Rows[i]["PersonnelName"].ToString()
                                        + "\",\"Name\":\"" + tableExchange.Rows[i]["LastName"].ToString() + tableExchange.Rows[i]["PersonnelName"].ToString()
                                        + "\",\"DeptName\":\"" + tableExchange.Rows[i]["DeptName"].ToString()
                                        + "\",\"EVCode\":" + tableExchange.Rows[i]["EVCode"].ToString()
                                        + ",\"EVName\":\"" + tableExchange.Rows[i]["EVCHSName"].ToString()
                                        + "\",\"AddressName\":\"" + tableExchange.Rows[i]["AddressName"].ToString()
                                        + "\",\"HaveCardPhoto\":\"" + tableExchange.Rows[i]["HaveCardPhoto"].ToString()
                                        + "\",\"Manual\":\"" + tableExchange.Rows[i]["Manual"].ToString()
                                        + "\",\"EVStatus\":" + tableExchange.Rows[i]["EVStatus"].ToString()
                                        + ",\"EVSeverity\":" + tableExchange.Rows[i]["EVSeverity"].ToString()
                                        + ",\"AckTime\":\"" + strAckTime
                                        + "\",\"AckOPName\":\"" + tableExchange.Rows[i]["AckOPName"].ToString()
                                        + "\",\"EndTime\":\"" + strTimeEnd
                                        + "\",\"EndOPName\":\"" + tableExchange.Rows[i]["EndOPName"].ToString()
                                        + "\",\"Description\":\"" + tableExchange.Rows[i]["Description"].ToString()
                                        + "\"},";
                                }
                                catch (Exception eInfo)
                                {
                                    // Logs the row failure with its message and the time and
                                    // device filters. PersonnelID is not part of this log line.
                                    ErrorLog.Write("GetTransCardLog,exception:" + eInfo.Message + "，input：StartTime " + StartTime
                                        + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                                }

                            } //for
                            // Removes the comma after the last appended object before the array is
                            // closed.
                            if (strOutputData.Length > 0)
                            {
                                strOutputData = strOutputData.Substring(0, strOutputData.Length - 1);
                            }
                            strOutputData += "]";

                            // Trims before testing the length, unlike the reports. With the
                            // brackets present, this path reports success.
                            if (strOutputData.Trim().Length > 0)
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
                            // No table or no rows, so the answer is -1 "no data" with an empty
                            // array.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                            strOutputData = "[]";
                        }
                    }
                    else
                    {
                        // The validation code was rejected, so the answer is -2 and no query has
                        // run.
                        ErrCode = "-2";
                        ErrMsg = "message：invalid validcode";
                        strOutputData = "[]";
                    }
                }
                else
                {
                    // The service is disabled, so the answer is -99 before any validation.
                    ErrCode = "-99";
                    ErrMsg = "message：don't have permission to use the web service";
                    strOutputData = "[]";
                }
            }
            catch(Exception eInput)
            {
                // Maps any escaped exception to -100. The exception message goes inside the quoted
                // ErrMsg value, and OutputData is reset to an empty array.
                ErrCode = "-100";
                ErrMsg = "message：exception " + eInput.Message;
                strOutputData = "[]";
            }

            // Function is set to GetTransCardLog here, keeping the Get prefix that the report
            // envelopes leave out.
            string strXML = @"{""OutputFlag"":{""Function"":""GetTransCardLog"",""ErrCode"":""" + ErrCode + @""",""ErrMsg"":""" + ErrMsg
                         + @"""},""OutputData"":" + strOutputData + "}";

            // Logs the full response, every record included, before returning it.
            ErrorLog.Write("GetTransCardLog,output:" + strXML);
            return strXML;

        }
        
    }
}
