/*
 * Serves three attendance reports through an ASMX web service, each returned as a hand-built XML
 * string. Every method takes the same path: it logs the inputs, points the business layer at the
 * configured connection string, checks that the web service is enabled, checks the caller's
 * AppKey, TimeStamp and ValidCode through ValidateMD5, and then runs a paged query through
 * ServiceFactory.CommQueryBLL, turning each result row into an Item element. The reply always has
 * a Head block with ErrCode and ErrMsg, page and record counts, and a Body that holds the items.
 */
using Integration.Business.Facade.Entity;
using Integration.Interface.Business;
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {

        /// <summary>
        /// Returns one day of per-person attendance rows for a department, one page at a time. The
        /// query range runs from Date to Date plus one day, and both bounds keep whatever time of
        /// day Date carries. A Date at midnight gives exactly that calendar day, while a Date at
        /// 08:00 gives 08:00 to 08:00 the next morning. PageIdx is echoed back as CurrentPage
        /// unchanged, whatever the outcome.
        /// </summary>
        [WebMethod]
        public string GetTimeDayReport(string AppKey, string TimeStamp,int DeptID, DateTime Date,  int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logged before any configuration or check runs, so a request that later throws still
            // leaves its inputs in the log. Date is formatted with the server's current culture,
            // and ValidCode is written as received.
            ErrorLog.Write("GetTimeDayReport,input," + "AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Date：" + Date.ToString()  + ",ValidCode：" + ValidCode);
            // Sets the business layer's connection string on every call from the trimmed
            // ConnectString app setting. If the setting is absent, the indexer yields null and
            // Trim throws, so the caller gets a SOAP fault instead of an Integration XML reply.
            // The same happens for any exception from the checks or the query below, because
            // nothing in this method catches them.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode starts as 0 and DataSection as empty. Each branch below overwrites ErrCode
            // and ErrMessage, and DataSection only grows inside the row loop, so every error reply
            // has an empty Body. SysID receives the out value of ValidateMD5.
            string ErrCode = "0", ErrMessage = string.Empty, DataSection = string.Empty,SysID=string.Empty;
            // Both counts stay 0 unless the query returns a result object, so the -99 and -2
            // replies always report zero pages and zero records.
            int TotalPage = 0, TotalRecord = 0;
            // Outermost gate: when it returns false, none of the later steps run and the reply
            // carries ErrCode -99.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Checks the AppKey, TimeStamp and ValidCode triple. Only a true result reaches
                // the query, and a false one yields ErrCode -2 with no data.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode,out SysID))
                {
                    if (ErrCode == "0")
                    {
                        // Passes Date and Date.AddDays(1) as the range, together with the paging
                        // arguments. The returned InfoFacadePageingUnit carries the rows of the
                        // requested page along with TotalPage and TotalRecord.
                        InfoFacadePageingUnit Info = ServiceFactory.CommQueryBLL.GetTimeDayReport( Date,Date.AddDays(1), DeptID, PageIdx, NumPerPage);
                        // A null result or a null table is handled like an empty one: ErrCode -1,
                        // and the totals keep their earlier values.
                        if (Info != null && Info.ResultDataTable != null)
                        {
                            DataTable tab = Info.ResultDataTable;
                            // The totals are copied before the row check. A page past the end,
                            // such as page 5 when TotalPage is 3, can therefore return -1 no data
                            // while still reporting the real TotalPage and TotalRecord.
                            TotalPage = Info.TotalPage;
                            TotalRecord = Info.TotalRecord;
                            // The table is the same object tested for null above, so in practice
                            // only the row count decides this branch.
                            if (tab != null && tab.Rows.Count > 0)
                            {
                                // Builds one Item per row, in table order, by appending to
                                // DataSection. The order of elements inside Item is fixed by the
                                // expression below, so adding or moving a field changes the reply
                                // shape for every caller.
                                for (int i = 0; i < tab.Rows.Count; i++)
                                {
                                    // Each value is read by column name, so a column missing from
                                    // the query result throws ArgumentException and aborts the
                                    // whole call. A DBNull value becomes an empty element because
                                    // its ToString is empty. Text values pass through
                                    // StringUnit.GetXmlValue before going between tags, while
                                    // DeptID is written as its raw ToString. The NormalGotoWork
                                    // element is filled from a column read as NormalGotoWord, so
                                    // the column name and the element name have to be changed
                                    // separately.
                                    DataSection = DataSection + "<Item><DeptID>" + tab.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tab.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                        "<PersonnelID>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID><LastName>" + StringUnit.GetXmlValue(tab.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                         "<RangeDate>" + StringUnit.GetXmlValue(tab.Rows[i]["RangeDate"].ToString()) + "</RangeDate>" +
                                        "<NormalGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalGotoWord"].ToString()) + "</NormalGotoWork><NormalOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty><NoCardFlashGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork><NoCardFlashOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                        "<BeLate>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLate"].ToString()) + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                        "<LeaveEarly>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                         "<Absent>" + StringUnit.GetXmlValue(tab.Rows[i]["Absent"].ToString()) + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                        "<Leave>" + StringUnit.GetXmlValue(tab.Rows[i]["Leave"].ToString()) + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                        "<SickLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeave"].ToString()) + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                        "<MarriageLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                        "<AnnualLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                        "<MaternityLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                        "<CausalLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                        "<HomeLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                        "<FuneralLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                        "<JobInjure>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjure"].ToString()) + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                        "<Others>" + StringUnit.GetXmlValue(tab.Rows[i]["Others"].ToString()) + "</Others><OthersTime>" + StringUnit.GetXmlValue(tab.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                        "<Business>" + StringUnit.GetXmlValue(tab.Rows[i]["Business"].ToString()) + "</Business><BusinessTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                        "<Legwork>" + StringUnit.GetXmlValue(tab.Rows[i]["Legwork"].ToString()) + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                        "<AdjustmentofRest>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                        "<WorkHours>" + StringUnit.GetXmlValue(tab.Rows[i]["WorkHours"].ToString()) + "</WorkHours>" +
                                        "<AutoOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime>" +
                                        "<AutoOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                        "<ManualAddOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime>" +
                                         "<ManualAddOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                        "<TotalOverTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                        "<TotalTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                        "<Nights>" + StringUnit.GetXmlValue(tab.Rows[i]["Nights"].ToString()) + "</Nights></Item>";
                                }
                                if (DataSection.Length > 0)
                                {
                                    ErrCode = "0";
                                    // Success message paired with ErrCode 0 for a page that
                                    // produced at least one Item.
                                    ErrMessage = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMessage = "message：no data";
                                }

                            }
                            else
                            {
                                // The query ran but this page has no rows, for example a
                                // department with no records in the range.
                                ErrCode = "-1";
                                ErrMessage = "message：no data";
                            }

                        }
                        else
                        {
                            // Reached when the business call returned null or a result without a
                            // table.
                            ErrCode = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                }
                else
                {
                    // Reply for a failed ValidateMD5 check. No query runs, so the Body is empty
                    // and the totals stay 0.
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                // Reply when the service check fails. The credentials are never examined in this
                // case, so a wrong ValidCode is reported here as -99, not -2.
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }

            // Assembles the reply. The Head always carries ErrCode, ErrMsg, TotalPage, CurrentPage
            // and TotalRecord in this order, and the Body holds the concatenated items or nothing.
            // ErrMessage is inserted without GetXmlValue; every value assigned to it above is a
            // fixed string. The three methods differ here only in the middle element name, which
            // is TimeDayReport in this one.
            string Data = "<Integration>" +
                "<TimeDayReport>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMessage + "</ErrMsg>" +
                "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
                "</Head><Body>" + DataSection + "</Body></TimeDayReport></Integration>";
            // The full reply, items included, is written to the log before it is returned, so each
            // log entry grows with NumPerPage.
            ErrorLog.Write("TimeDayReport,output:" + Data);

            return Data;
        }

        /// <summary>
        /// Returns one calendar month of daily attendance rows for a department. It calls the same
        /// CommQueryBLL.GetTimeDayReport query as the day report, but with the first day of
        /// StartDate's month and the first day of the following month as the range. The day within
        /// StartDate and its time of day therefore have no effect on the range.
        /// </summary>
        [WebMethod]
        public string GetTimeMonthReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate,  int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs the inputs as the day report does, with StartDate in place of Date.
            ErrorLog.Write("GetTimeMonthReport,input，" + "AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Start Date：" + StartDate.ToString()  + ",ValidCode：" + ValidCode);
            // Connection setup and the two checks below behave as in GetTimeDayReport, including
            // the -99 and -2 replies and uncaught exceptions.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0", ErrMessage = string.Empty, DataSection = string.Empty, SysID = string.Empty;
            int TotalPage = 0, TotalRecord = 0;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SysID))
                {
                    if (ErrCode == "0")
                    {
                        // Both bounds are rebuilt as year-month-01 strings and parsed back, which
                        // drops the day and the time. A StartDate on day 14 of month 3 gives day 1
                        // of month 3 up to day 1 of month 4. For month 12, AddMonths(1) moves to
                        // month 1 of the next year, so the end bound takes the new year as well.
                        // Padding the month to two digits keeps the string in yyyy-MM-dd form.
                        InfoFacadePageingUnit Info = ServiceFactory.CommQueryBLL.GetTimeDayReport(DateTime.Parse(StartDate.Year.ToString() + "-" + StartDate.Month.ToString().PadLeft(2, '0') + "-01"), DateTime.Parse(StartDate.AddMonths(1).Year.ToString() + "-" + StartDate.AddMonths(1).Month.ToString().PadLeft(2, '0') + "-01"), DeptID, PageIdx, NumPerPage);
                        if (Info != null && Info.ResultDataTable != null)
                        {
                            DataTable tab = Info.ResultDataTable;
                            // As in the day report, the totals come from the query result even
                            // when its table turns out to be empty.
                            TotalPage = Info.TotalPage;
                            TotalRecord = Info.TotalRecord;
                            if (tab != null && tab.Rows.Count > 0)
                            {
                                for (int i = 0; i < tab.Rows.Count; i++)
                                {
                                    // The row layout is identical to the day report element for
                                    // element, including the NormalGotoWord column feeding
                                    // NormalGotoWork. Each method builds its own string, so a
                                    // change to one is not carried over to the other.
                                    DataSection = DataSection + "<Item><DeptID>" + tab.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tab.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID><LastName>" + StringUnit.GetXmlValue(tab.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                    "<RangeDate>" + StringUnit.GetXmlValue(tab.Rows[i]["RangeDate"].ToString()) + "</RangeDate>" +
                                    "<NormalGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalGotoWord"].ToString()) + "</NormalGotoWork><NormalOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty><NoCardFlashGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork><NoCardFlashOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                    "<BeLate>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLate"].ToString()) + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                    "<LeaveEarly>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                     "<Absent>" + StringUnit.GetXmlValue(tab.Rows[i]["Absent"].ToString()) + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                    "<Leave>" + StringUnit.GetXmlValue(tab.Rows[i]["Leave"].ToString()) + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                    "<SickLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeave"].ToString()) + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                    "<MarriageLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                    "<AnnualLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                    "<MaternityLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                    "<CausalLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                    "<HomeLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                    "<FuneralLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                    "<JobInjure>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjure"].ToString()) + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                    "<Others>" + StringUnit.GetXmlValue(tab.Rows[i]["Others"].ToString()) + "</Others><OthersTime>" + StringUnit.GetXmlValue(tab.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                    "<Business>" + StringUnit.GetXmlValue(tab.Rows[i]["Business"].ToString()) + "</Business><BusinessTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                    "<Legwork>" + StringUnit.GetXmlValue(tab.Rows[i]["Legwork"].ToString()) + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                    "<AdjustmentofRest>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                    "<WorkHours>" + StringUnit.GetXmlValue(tab.Rows[i]["WorkHours"].ToString()) + "</WorkHours>" +
                                    "<AutoOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime>" +
                                    "<AutoOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                    "<ManualAddOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime>" +
                                     "<ManualAddOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                    "<TotalOverTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                    "<TotalTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                    "<Nights>" + StringUnit.GetXmlValue(tab.Rows[i]["Nights"].ToString()) + "</Nights></Item>";
                                }
                                if (DataSection.Length > 0)
                                {
                                    ErrCode = "0";
                                    ErrMessage = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMessage = "message：no data";
                                }

                            }
                            else
                            {
                                // -1 no data also covers a month in which the department has no
                                // rows on the requested page.
                                ErrCode = "-1";
                                ErrMessage = "message：no data";
                            }

                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                }
                else
                {
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                // As in the day report, a disabled service stops the call before ValidateMD5 runs.
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }

            // Uses the same Head and Body layout as the day report, wrapped in a TimeMonthReport
            // element instead.
            string Data = "<Integration>" +
                "<TimeMonthReport>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMessage + "</ErrMsg>" +
                "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
                "</Head><Body>" + DataSection + "</Body></TimeMonthReport></Integration>";
            // Logs the whole XML reply, as the day report does, before returning it.
            ErrorLog.Write("TimeMonthReport,output:" + Data);

            return Data;
        }

        /// <summary>
        /// Returns per-person attendance totals for a department over a StartDate to EndDate range,
        /// paged like the other two reports. It calls CommQueryBLL.GetTimeStatistics, passing
        /// DeptID as a string and both dates exactly as received, so any time of day on them
        /// reaches the query unchanged. Nothing here checks that StartDate comes before EndDate.
        /// </summary>
        [WebMethod]
        public string GetTimeStatistic(string AppKey, string TimeStamp,  int DeptID, DateTime StartDate,DateTime EndDate,  int PageIdx, int NumPerPage,  string ValidCode)
        {
            // Logs both ends of the range along with the credentials before anything else runs.
            ErrorLog.Write("GetTimeStatistic,input,"+ "AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，StartDate：" + StartDate.ToString() + "，EndDate：" + EndDate.ToString() +
                 ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0", ErrMessage = string.Empty, DataSection = string.Empty, SysID = string.Empty;
            int TotalPage = 0, TotalRecord = 0;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode,out SysID))
                {
                    if (ErrCode == "0")
                    {
                        // Unlike the two report methods, DeptID is converted to its decimal string
                        // here, and the range is not adjusted.
                        InfoFacadePageingUnit Info = ServiceFactory.CommQueryBLL.GetTimeStatistics(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                        if (Info != null && Info.ResultDataTable != null)
                        {
                            DataTable tab = Info.ResultDataTable;
                            TotalPage = Info.TotalPage;
                            TotalRecord = Info.TotalRecord;
                            if (tab != null && tab.Rows.Count > 0)
                            {
                                for (int i = 0; i < tab.Rows.Count; i++)
                                {
                                    // Each Item carries the day-report fields, except that
                                    // RangeDate is replaced by ClassRangeDays and FactClassDays
                                    // after the name fields. Here NormalGotoWork is read from a
                                    // column with that same name, unlike the two report methods. A
                                    // missing column throws, and DBNull becomes an empty element,
                                    // as in the other methods.
                                    DataSection = DataSection + "<Item><DeptID>" + tab.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tab.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID><LastName>" + StringUnit.GetXmlValue(tab.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(tab.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                        "<ClassRangeDays>" + StringUnit.GetXmlValue(tab.Rows[i]["ClassRangeDays"].ToString()) + "</ClassRangeDays><FactClassDays>" + StringUnit.GetXmlValue(tab.Rows[i]["FactClassDays"].ToString()) + "</FactClassDays><NormalGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalGotoWork"].ToString()) + "</NormalGotoWork><NormalOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty><NoCardFlashGotoWork>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork><NoCardFlashOffDuty>" + StringUnit.GetXmlValue(tab.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                        "<BeLate>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLate"].ToString()) + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                        "<LeaveEarly>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                         "<Absent>" + StringUnit.GetXmlValue(tab.Rows[i]["Absent"].ToString()) + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                        "<Leave>" + StringUnit.GetXmlValue(tab.Rows[i]["Leave"].ToString()) + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                        "<SickLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeave"].ToString()) + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                        "<MarriageLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                        "<AnnualLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                        "<MaternityLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                        "<CausalLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                        "<HomeLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                        "<FuneralLeave>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(tab.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                        "<JobInjure>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjure"].ToString()) + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(tab.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                        "<Others>" + StringUnit.GetXmlValue(tab.Rows[i]["Others"].ToString()) + "</Others><OthersTime>" + StringUnit.GetXmlValue(tab.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                        "<Business>" + StringUnit.GetXmlValue(tab.Rows[i]["Business"].ToString()) + "</Business><BusinessTime>" + StringUnit.GetXmlValue(tab.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                        "<Legwork>" + StringUnit.GetXmlValue(tab.Rows[i]["Legwork"].ToString()) + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(tab.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                        "<AdjustmentofRest>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                        "<WorkHours>" + StringUnit.GetXmlValue(tab.Rows[i]["WorkHours"].ToString()) + "</WorkHours>" +
                                        "<AutoOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime>" +
                                        "<AutoOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                        "<ManualAddOvertime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime>" +
                                         "<ManualAddOvertimeTime>" + StringUnit.GetXmlValue(tab.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                        "<TotalOverTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                        "<TotalTime>" + StringUnit.GetXmlValue(tab.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                        "<Nights>" + StringUnit.GetXmlValue(tab.Rows[i]["Nights"].ToString()) + "</Nights></Item>";
                                }
                                if (DataSection.Length > 0)
                                {
                                    ErrCode = "0";
                                    ErrMessage = "success";
                                }
                                else
                                {
                                    ErrCode = "-1";
                                    ErrMessage = "message：no data";
                                }

                            }
                            else
                            {
                                // Same -1 no data reply as the other reports when the statistics
                                // page has no rows.
                                ErrCode = "-1";
                                ErrMessage = "message：no data";
                            }

                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                }
                else
                {
                    // -2 when ValidateMD5 rejects the AppKey, TimeStamp and ValidCode triple.
                    ErrCode = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                // -99 when the service check fails. The credentials are not examined in this case.
                ErrCode = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            // Wrapped in a TimeStatistic element. CurrentPage again echoes PageIdx even when the
            // reply is an error.
            string Data = "<Integration>" +
                "<TimeStatistic>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMessage + "</ErrMsg>" +
                "<TotalPage>" + TotalPage.ToString() + "</TotalPage>" +
                "<CurrentPage>" + PageIdx.ToString() + "</CurrentPage>" +
                "<TotalRecord>" + TotalRecord.ToString() + "</TotalRecord>" +
                "</Head><Body>" + DataSection + "</Body></TimeStatistic></Integration>";
            // The whole reply is logged before it is returned, as in the other two methods.
            ErrorLog.Write("TimeStatistic,output:" + Data);
            return Data;
        }
    }
}
