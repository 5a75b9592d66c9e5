/*
 * Exposes four ASMX web methods on the partial AccessWS3 class that return attendance and
 * card-event data as hand-built XML strings. Every method follows the same path: log the inputs
 * through ErrorLog, point BusinessConfigObject at the ConnectString app setting, pass
 * DataCatch.ValidateSuppportWebService, pass ValidateMD5 with AppKey, TimeStamp and ValidCode, and
 * only then query ServiceFactory.CommQueryBLL. Rows of the returned DataTable are concatenated
 * into Item elements inside Body. A Head carries ErrCode and ErrMsg: "0" success, "-1" no rows,
 * "-2" failed ValidateMD5, "-99" failed service check, and in GetTransCardLog "-100" for a caught
 * exception. The three report methods are paged and echo TotalPage, CurrentPage and TotalRecord,
 * while the card log is unpaged; each method logs its final XML before returning it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Integration.Business.Facade.Entity;
using Integration.Business.Facade;
using Integration.Business.Facade.BLL;
using Integration.Interface.Business;


namespace Integration.Interface.WebService
{
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        #region definition

        /// <summary>
        /// Returns one page of per-person, per-day attendance rows for a department between
        /// StartTime and EndTime. The method has no exception handler, so an exception from the
        /// query or from row formatting leaves the method rather than becoming an ErrCode in the
        /// XML.
        /// </summary>
        [WebMethod]
        public string GetTimeDetailReport(string AppKey,string TimeStamp,int DeptID, DateTime StartTime, DateTime EndTime, int PageIdx, int NumPerPage,string ValidCode)
        {
            // The request is logged before any validation, so rejected calls still leave a log
            // line with every argument, ValidCode included. The DateTime values are written with
            // ToString and therefore follow the server's current culture.
            ErrorLog.Write("GetTimeDetailReport,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Start Time：" + StartTime.ToString() + "，End Time：" + EndTime.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // The connection string is set on every call before any data access. If the
            // ConnectString setting is absent, the indexer returns null and Trim throws before the
            // permission check runs.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
                    
            // ErrCode starts as "0" and is overwritten by at most one of the branches below. The
            // Head reports whatever value it holds when the XML is built.
            string strReturnFlag = "0";
            string strReturnMsg = string.Empty;
            // Accumulates the Item elements for Body. It stays empty on every failure path, which
            // yields an empty Body element.
            string strReturn = string.Empty;
            
            string AppKeyMD5 = string.Empty;
            // Both totals stay 0 unless the query returns a page object that has a table, so the
            // validation and "no page" responses report TotalPage and TotalRecord as 0.
            int TotalPage = 0;
            int TotalRecord = 0;

            // First gate. If this check fails, ValidateMD5 is never called, no query runs, and the
            // response carries "-99".
            if (DataCatch.ValidateSuppportWebService())//判断服务是否可用，用户权限是否匹配
            {
                // Second gate. AppKey, TimeStamp and ValidCode go to ValidateMD5; a false result
                // gives "-2" and no query.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out AppKeyMD5))
                {
                    // strReturnFlag still holds its initial "0" at this point, so this block runs
                    // whenever both gates passed.
                    if (strReturnFlag == "0")
                    {

                        // PageIdx and NumPerPage are passed through unchanged, so page numbering
                        // and page size follow whatever CommQueryBLL.GetTimeDetailReport does with
                        // them. The fourth argument is the fixed value -1.
                        InfoFacadePageingUnit objInfo = ServiceFactory.CommQueryBLL.GetTimeDetailReport(StartTime,EndTime, DeptID, -1, PageIdx, NumPerPage);
                        // A null page object and a page object without a table both end as "-1"
                        // "no data", with the totals left at 0.
                        if (objInfo != null && objInfo.ResultDataTable != null)
                        {
                            DataTable dt = objInfo.ResultDataTable;
                            // Totals are copied as soon as a table exists. A table with zero rows
                            // therefore still reports the query's TotalPage and TotalRecord
                            // alongside ErrCode "-1".
                            TotalPage = objInfo.TotalPage;
                            TotalRecord = objInfo.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Rows are emitted in the order the table holds them; no sorting
                                // or filtering happens here.
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Each row becomes one Item with a fixed element order, and
                                    // every element name equals the column it reads. All columns
                                    // except DeptID pass through StringUnit.GetXmlValue. A DBNull
                                    // value becomes an empty string via ToString. A column name
                                    // absent from the table makes the DataRow indexer throw, so
                                    // adding a field means matching the query's column name
                                    // exactly.
                                    strReturn = strReturn + "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString().ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID>" +
                                             "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName><RangeDate>" + StringUnit.GetXmlValue(dt.Rows[i]["RangeDate"].ToString()) + "</RangeDate>" +
                                             "<WeekCode>"+ StringUnit.GetXmlValue(dt.Rows[i]["WeekCode"].ToString()) +"</WeekCode>" +
                                             "<ClassName>" + StringUnit.GetXmlValue(dt.Rows[i]["ClassName"].ToString()) + "</ClassName><ClassSubName>" + StringUnit.GetXmlValue(dt.Rows[i]["ClassSubName"].ToString()) + "</ClassSubName>" +
                                             "<CountHours>" + StringUnit.GetXmlValue(dt.Rows[i]["CountHours"].ToString()) + "</CountHours><GotoWorkTime>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkTime"].ToString()) + "</GotoWorkTime>" +
                                             "<GotoWorkTimeFact>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkTimeFact"].ToString()) + "</GotoWorkTimeFact>" +
                                             "<GotoWorkState>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkState"].ToString()) + "</GotoWorkState><GotoWorkStateName>" + StringUnit.GetXmlValue(dt.Rows[i]["GotoWorkStateName"].ToString()) + "</GotoWorkStateName>" +
                                             "<LaterMinuteFact>" + StringUnit.GetXmlValue(dt.Rows[i]["LaterMinuteFact"].ToString()) + "</LaterMinuteFact>" +

                                             "<OffDutyTime>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyTime"].ToString()) + "</OffDutyTime><OffDutyTimeFact>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyTimeFact"].ToString()) + "</OffDutyTimeFact>" +                                            
                                             "<OffDutyState>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyState"].ToString()) + "</OffDutyState><OffDutyStateName>" + StringUnit.GetXmlValue(dt.Rows[i]["OffDutyStateName"].ToString()) + "</OffDutyStateName>" +
                                             "<BackMinuteFact>" + StringUnit.GetXmlValue(dt.Rows[i]["BackMinuteFact"].ToString()) + "</BackMinuteFact>" +
                                             "<WorkMinute>" + StringUnit.GetXmlValue(dt.Rows[i]["WorkMinute"].ToString()) + "</WorkMinute>" +
                                             "<OverTimeMinute>" + StringUnit.GetXmlValue(dt.Rows[i]["OverTimeMinute"].ToString()) + "</OverTimeMinute></Item>";
                                }
                                // On this path the table had at least one row, and each row
                                // appends a non-empty Item. strReturn is therefore non-empty here,
                                // and the response reports success.
                                if (strReturn.Length > 0)
                                {
                                    strReturnFlag = "0";
                                    strReturnMsg = "success";
                                }
                                else
                                {
                                    strReturnFlag = "-1";strReturnMsg = "message：no data";
                                }
                            }
                            else
                            {
                                // The table is present but has no rows. The totals from the page
                                // object are kept while ErrCode becomes "-1".
                                strReturnFlag = "-1"; strReturnMsg = "message：no data";
                            }
                        }
                        else
                        {
                            strReturnFlag = "-1"; strReturnMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // ValidateMD5 returned false. No query ran, so TotalPage and TotalRecord stay
                    // 0 and Body stays empty.
                    strReturnFlag = "-2"; strReturnMsg = "message：invalid validcode";
                }
            }
            else
            {
                // The service-level check failed. ErrCode "-99" is reported and neither
                // ValidateMD5 nor the query is called.
                strReturnFlag = "-99"; strReturnMsg = "message：don't have permission to use the web service";
            }

            // Head and Body are assembled on every path. CurrentPage echoes the caller's PageIdx,
            // not a value from the query. For example, a call rejected by ValidateMD5 with PageIdx
            // 3 returns ErrCode "-2", TotalPage 0, CurrentPage 3, TotalRecord 0 and an empty Body.
            string strReturnXML = "<Integration><TimeDetailReport><Head><ErrCode>" + strReturnFlag + "</ErrCode><ErrMsg>" + strReturnMsg +
                "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() +
                "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head><Body>" + strReturn + "</Body></TimeDetailReport></Integration>";
            // The whole response, every Item included, is written to the log before returning, so
            // each log entry grows with NumPerPage and with the number of columns per row.
            Integration.Interface.WebService.ErrorLog.Write("TimeDetailReport,output:" + strReturnXML);
            return strReturnXML;
        }

        /// <summary>
        /// Returns one page of monthly summary rows for a department. Only the year and month of
        /// StartDate affect the query. Like the detail report, this method has no exception
        /// handler.
        /// </summary>
        [WebMethod]
        public string GetTimeMonthReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate,int PageIdx, int NumPerPage, string ValidCode)
        {
            // PageIdx and NumPerPage are not part of this input log line, although they are used
            // for the query and echoed in the response.
            ErrorLog.Write("GetTimeMonthReport,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() +
                         "，Start Date：" + StartDate.ToString() + ",ValidCode：" + ValidCode);
            // Same per-call connection setup as the detail report. A missing ConnectString setting
            // throws here, before either gate.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strReturnFlag = "0";
            string strReturnMsg = string.Empty;
            string strReturn = string.Empty;

            string AppKeyMD5 = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;

            // Same two gates as the other reports, in the same order: service check first ("-99"),
            // then ValidateMD5 ("-2").
            if (DataCatch.ValidateSuppportWebService())//判断服务是否可用，用户权限是否匹配
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out AppKeyMD5))
                {
                    if (strReturnFlag == "0")
                    {

                        // The range is rebuilt from StartDate as the first day of its month up to
                        // the first day of the next month, dropping StartDate's day and time. For
                        // StartDate in month 12 of year Y, AddMonths(1) rolls over to Y+1, giving
                        // "Y-12-01" and "(Y+1)-01-01". PadLeft turns month 3 into "03". The query
                        // called is GetTimeDayReport.
                        InfoFacadePageingUnit objInfo = ServiceFactory.CommQueryBLL.GetTimeDayReport(

                            DateTime.Parse(StartDate.Year.ToString() + "-" + StartDate.Month.ToString().PadLeft(2, '0') + "-01"),
                                    DateTime.Parse(StartDate.AddMonths(1).Year.ToString() + "-" + StartDate.AddMonths(1).Month.ToString().PadLeft(2, '0') + "-01"),
                                     DeptID, PageIdx, NumPerPage);

                        // A null page object or a missing table gives "-1" "no data", with totals
                        // left at 0.
                        if (objInfo != null && objInfo.ResultDataTable != null)
                        {
                            DataTable dt = objInfo.ResultDataTable;
                            TotalPage = objInfo.TotalPage;
                            // As in the detail report, the totals are copied before the row count
                            // is checked, so an empty table still reports them with ErrCode "-1".
                            TotalRecord = objInfo.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Most categories appear as a count element followed by a
                                    // matching ...Time element. Each element reads the column of
                                    // its own name except NormalGotoWork, which is filled from the
                                    // column NormalGotoWord. Every column except DeptID passes
                                    // through StringUnit.GetXmlValue.
                                    strReturn = strReturn + "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString().ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID>" +
                                             "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName><RangeDate>" + StringUnit.GetXmlValue(dt.Rows[i]["RangeDate"].ToString()) + "</RangeDate>" +
                                             "<NormalGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalGotoWord"].ToString()) + "</NormalGotoWork>" +
                                             "<NormalOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty>" +
                                             "<NoCardFlashGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork>" +
                                             "<NoCardFlashOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                             "<BeLate>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLate"].ToString()) + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                             "<LeaveEarly>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                             "<Absent>" + StringUnit.GetXmlValue(dt.Rows[i]["Absent"].ToString()) + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                             "<Leave>" + StringUnit.GetXmlValue(dt.Rows[i]["Leave"].ToString()) + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                             "<SickLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeave"].ToString()) + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                             "<MarriageLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                             "<AnnualLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                             "<MaternityLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                             "<CausalLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                             "<HomeLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                             "<FuneralLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                             "<JobInjure>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjure"].ToString()) + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                             "<Others>" + StringUnit.GetXmlValue(dt.Rows[i]["Others"].ToString()) + "</Others><OthersTime>" + StringUnit.GetXmlValue(dt.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                             "<Business>" + StringUnit.GetXmlValue(dt.Rows[i]["Business"].ToString()) + "</Business><BusinessTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                             "<Legwork>" + StringUnit.GetXmlValue(dt.Rows[i]["Legwork"].ToString()) + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                             "<AdjustmentofRest>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                             "<WorkHours>" + StringUnit.GetXmlValue(dt.Rows[i]["WorkHours"].ToString()) +"</WorkHours>" +
                                             "<AutoOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime><AutoOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                             "<ManualAddOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime><ManualAddOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                             "<TotalOverTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                             "<TotalTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                             "<Nights>" + StringUnit.GetXmlValue(dt.Rows[i]["Nights"].ToString()) + "</Nights>" +     
                                             "</Item>";
                                }
                                // At least one row produced an Item, so strReturn is non-empty and
                                // success is reported.
                                if (strReturn.Length > 0)
                                {
                                    strReturnFlag = "0";
                                    strReturnMsg = "success";
                                }
                                else
                                {
                                    strReturnFlag = "-1"; strReturnMsg = "message：no data";
                                }
                            }
                            else
                            {
                                // The table exists but has no rows. ErrCode is "-1" while
                                // TotalPage and TotalRecord keep the values from the page object.
                                strReturnFlag = "-1"; strReturnMsg = "message：no data";
                            }
                        }
                        else
                        {
                            strReturnFlag = "-1"; strReturnMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // ValidateMD5 rejected the request, so no query ran and the totals remain 0.
                    strReturnFlag = "-2"; strReturnMsg = "message：invalid validcode";
                }
            }
            else
            {
                // The service-level check failed. ErrCode "-99" is reported and ValidateMD5 is not
                // called.
                strReturnFlag = "-99"; strReturnMsg = "message：don't have permission to use the web service";
            }

            // Same Head layout as the detail report, under a TimeMonthReport element. CurrentPage
            // is PageIdx as passed by the caller.
            string strReturnXML = "<Integration><TimeMonthReport><Head><ErrCode>" + strReturnFlag + "</ErrCode><ErrMsg>" + strReturnMsg +
                "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() +
                "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head><Body>" + strReturn + "</Body></TimeMonthReport></Integration>";
            // Logs the full response, rows included, before returning it.
            Integration.Interface.WebService.ErrorLog.Write("TimeMonthReport,output:" + strReturnXML);
            return strReturnXML;
        }

        /// <summary>
        /// Returns one page of per-person statistics over StartDate to EndDate. The dates go to the
        /// query unchanged, unlike the month report, which snaps to month boundaries. This method
        /// has no exception handler either.
        /// </summary>
        [WebMethod]
        public string GetTimeStatistic(string AppKey, string TimeStamp, int DeptID, DateTime StartDate,DateTime EndDate, int PageIdx, int NumPerPage, string ValidCode)
        {
            // As with the month report, PageIdx and NumPerPage are not part of this input log
            // line.
            ErrorLog.Write("GetTimeStatistic,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() +
                         "，StartDate：" + StartDate.ToString() + "，EndDate：" + EndDate.ToString() + ",ValidCode：" + ValidCode);
            // Per-call connection setup, done before either gate. A missing setting throws out of
            // the method.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strReturnFlag = "0";
            string strReturnMsg = string.Empty;
            string strReturn = string.Empty;

            string AppKeyMD5 = string.Empty;
            int TotalPage = 0;
            int TotalRecord = 0;

            // Gate order matches the other reports: "-99" when the service check fails, then "-2"
            // when ValidateMD5 fails.
            if (DataCatch.ValidateSuppportWebService())//判断服务是否可用，用户权限是否匹配
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out AppKeyMD5))
                {
                    if (strReturnFlag == "0")
                    {

                        // DeptID is converted to its decimal text for this query, whereas the two
                        // other reports pass it as an int.
                        InfoFacadePageingUnit objInfo = ServiceFactory.CommQueryBLL.GetTimeStatistics(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                        if (objInfo != null && objInfo.ResultDataTable != null)
                        {
                            DataTable dt = objInfo.ResultDataTable;
                            TotalPage = objInfo.TotalPage;
                            // Totals are taken from the page object before the row-count check, so
                            // they are reported even when ErrCode ends as "-1".
                            TotalRecord = objInfo.TotalRecord;
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // The field list matches the month report's, with
                                    // ClassRangeDays and FactClassDays added after the name
                                    // fields. Here NormalGotoWork reads a column of the same name.
                                    strReturn = strReturn + "<Item><DeptID>" + dt.Rows[i]["DeptID"].ToString().ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelID"].ToString()) + "</PersonnelID>" +
                                             "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                             "<ClassRangeDays>" + StringUnit.GetXmlValue(dt.Rows[i]["ClassRangeDays"].ToString()) + "</ClassRangeDays>" +
                                             "<FactClassDays>" + StringUnit.GetXmlValue(dt.Rows[i]["FactClassDays"].ToString()) + "</FactClassDays>" +
                                             "<NormalGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalGotoWork"].ToString()) + "</NormalGotoWork>" +
                                             "<NormalOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty>" +
                                             "<NoCardFlashGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork>" +
                                             "<NoCardFlashOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                             "<BeLate>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLate"].ToString()) + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                             "<LeaveEarly>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                             "<Absent>" + StringUnit.GetXmlValue(dt.Rows[i]["Absent"].ToString()) + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                             "<Leave>" + StringUnit.GetXmlValue(dt.Rows[i]["Leave"].ToString()) + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                             "<SickLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeave"].ToString()) + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                             "<MarriageLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                             "<AnnualLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                             "<MaternityLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                             "<CausalLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                             "<HomeLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                             "<FuneralLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                             "<JobInjure>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjure"].ToString()) + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                             "<Others>" + StringUnit.GetXmlValue(dt.Rows[i]["Others"].ToString()) + "</Others><OthersTime>" + StringUnit.GetXmlValue(dt.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                             "<Business>" + StringUnit.GetXmlValue(dt.Rows[i]["Business"].ToString()) + "</Business><BusinessTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                             "<Legwork>" + StringUnit.GetXmlValue(dt.Rows[i]["Legwork"].ToString()) + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                             "<AdjustmentofRest>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                             "<WorkHours>" + StringUnit.GetXmlValue(dt.Rows[i]["WorkHours"].ToString()) + "</WorkHours>" +
                                             "<AutoOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime><AutoOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                             "<ManualAddOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime><ManualAddOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                             "<TotalOverTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                             "<TotalTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                             "<Nights>" + StringUnit.GetXmlValue(dt.Rows[i]["Nights"].ToString()) + "</Nights>" +
                                             "</Item>";
                                }
                                // Any row yields a non-empty Item, so reaching this test with rows
                                // means success is reported.
                                if (strReturn.Length > 0)
                                {
                                    strReturnFlag = "0";
                                    strReturnMsg = "success";
                                }
                                else
                                {
                                    strReturnFlag = "-1"; strReturnMsg = "message：no data";
                                }
                            }
                            else
                            {
                                strReturnFlag = "-1"; strReturnMsg = "message：no data";
                            }
                        }
                        else
                        {
                            // A null page object or a missing table: "-1" with TotalPage and
                            // TotalRecord still 0.
                            strReturnFlag = "-1"; strReturnMsg = "message：no data";
                        }
                    }
                }
                else
                {
                    strReturnFlag = "-2"; strReturnMsg = "message：invalid validcode";
                }
            }
            else
            {
                strReturnFlag = "-99"; strReturnMsg = "message：don't have permission to use the web service";
            }

            // Same Head layout as the other reports, under a TimeStatistic element. CurrentPage
            // echoes PageIdx.
            string strReturnXML = "<Integration><TimeStatistic><Head><ErrCode>" + strReturnFlag + "</ErrCode><ErrMsg>" + strReturnMsg +
                "</ErrMsg><TotalPage>" + TotalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() +
                "</CurrentPage><TotalRecord>" + TotalRecord.ToString() + "</TotalRecord></Head><Body>" + strReturn + "</Body></TimeStatistic></Integration>";
            // Logs the full response before returning it.
            Integration.Interface.WebService.ErrorLog.Write("TimeStatistic,output:" + strReturnXML);
            return strReturnXML;
        }

        /// <summary>
        /// Returns card event log entries for a time window, filtered by person, line, DPU and dot
        /// IDs. Unlike the report methods it is unpaged, takes its times as strings, and wraps the
        /// gates, the query and the loop in try/catch, so those failures come back as ErrCode
        /// "-100".
        /// </summary>
        [WebMethod]
        public string GetTransCardLog(string AppKey, string TimeStamp, string StartTime, string EndTime, int PersonnelID, int LineID, int DpuID, int DotID, string ValidCode)
        {
            // StartTime and EndTime are logged exactly as received, since they arrive as strings
            // and are parsed only later.
            ErrorLog.Write("GetTransCardLog,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，StartTime：" + StartTime +
                         "，EndTime：" + EndTime + "，PersonnelID：" + PersonnelID.ToString() + "，LineID：" + LineID.ToString() + "，DpuID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，ValidCode：" + ValidCode);
            // The connection setup sits outside the try. A missing ConnectString setting therefore
            // throws out of the method instead of being reported as "-100".
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string strReturnFlag = "0";//-99  no permission  -100 exception error  
            string strReturnMsg = string.Empty;
            string strReturn = string.Empty;
            
            string AppKeyMD5 = string.Empty;

            // The outer try covers both gates, the query and the loop. An exception anywhere in
            // them replaces the ErrCode with "-100" and the exception's message.
            try
            {
                if (DataCatch.ValidateSuppportWebService())//判断服务是否可用，用户权限是否匹配
                {
                    if (ValidateMD5(AppKey, TimeStamp, ValidCode, out AppKeyMD5))
                    {
                        // StartTime and EndTime are parsed with DateTime.Parse under the server
                        // culture. Text that does not parse throws FormatException, which the
                        // outer catch reports as "-100". The filter IDs are passed through as
                        // given.
                        DataTable dt = ServiceFactory.CommQueryBLL.GetTransCardLog(DateTime.Parse(StartTime), DateTime.Parse(EndTime), PersonnelID, LineID, DpuID, DotID);
                        // No page object is involved here; the query returns the table directly. A
                        // null or empty table gives "-1" "no data".
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // One Item is built per row of the returned table, with no cap in this
                            // method. The row count depends entirely on the window and the
                            // filters.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Per-row try. An exception while formatting one row is logged
                                // together with the request inputs, that row is left out, and the
                                // remaining rows are still returned.
                                try
                                {
                                    // These defaults are replaced in both the success branch and
                                    // the fallback branch of each try below.
                                    string evT = string.Empty;
                                    string ackT = string.Empty;
                                    string endT = string.Empty;
                                    // Each time column is reparsed and rewritten as "yyyy-MM-dd
                                    // HH:mm:ss". When parsing fails, for example for a DBNull
                                    // column whose ToString is empty, the raw text is kept. These
                                    // elements can therefore be empty or carry the database's own
                                    // text.
                                    try { evT = DateTime.Parse(dt.Rows[i]["EVTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"); } catch { evT = dt.Rows[i]["EVTime"].ToString(); }
                                    try { ackT = DateTime.Parse(dt.Rows[i]["AckTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"); } catch { ackT = dt.Rows[i]["AckTime"].ToString(); }
                                    try { endT = DateTime.Parse(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"); } catch { endT = dt.Rows[i]["EndTime"].ToString(); }

                                    // Name is LastName followed directly by PersonnelName with no
                                    // separator, and EVName is filled from the EVCHSName column.
                                    // ID, card, status and Description columns are written with
                                    // plain ToString; the name-like columns go through
                                    // StringUnit.GetXmlValue.
                                    strReturn = strReturn + "<Item><EVTime>" + evT + "</EVTime>" +
                                            "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID><LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>" +
                                            "<DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID><DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName>" +
                                            "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID><DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>" +
                                            "<CardZN>" + dt.Rows[i]["CardZN"].ToString() + "</CardZN><CardID>" + dt.Rows[i]["CardID"].ToString() + "</CardID>" +
                                            "<CardNO>" + dt.Rows[i]["CardNO"].ToString() + "</CardNO><CardHex>" + dt.Rows[i]["CardHex"].ToString() + "</CardHex>" +
                                            "<PersonnelID>" + dt.Rows[i]["PersonnelID"].ToString() + "</PersonnelID><PersonnelCode>" + dt.Rows[i]["PersonnelCode"].ToString() + "</PersonnelCode>" +
                                            "<LastName>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString()) + "</LastName>" +
                                            "<PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[i]["PersonnelName"].ToString()) + "</PersonnelName>" +
                                            "<Name>" + StringUnit.GetXmlValue(dt.Rows[i]["LastName"].ToString() + dt.Rows[i]["PersonnelName"].ToString()) + "</Name>" +
                                            "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                            "<EVCode>" + dt.Rows[i]["EVCode"].ToString() + "</EVCode><EVName>" + StringUnit.GetXmlValue(dt.Rows[i]["EVCHSName"].ToString()) + "</EVName>" +
                                            "<AddressName>" + StringUnit.GetXmlValue(dt.Rows[i]["AddressName"].ToString()) + "</AddressName>" +
                                            "<HaveCardPhoto>" + dt.Rows[i]["HaveCardPhoto"].ToString() + "</HaveCardPhoto>" +
                                            "<Manual>" + dt.Rows[i]["Manual"].ToString() + "</Manual>" +
                                            "<EVStatus>" + dt.Rows[i]["EVStatus"].ToString() + "</EVStatus><EVSeverity>" + dt.Rows[i]["EVSeverity"].ToString() + "</EVSeverity>" +
                                            "<AckTime>" + ackT + "</AckTime>" +
                                            "<AckOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["AckOPName"].ToString()) + "</AckOPName>" +
                                            "<EndTime>" + endT + "</EndTime>" +
                                            "<EndOPName>" + StringUnit.GetXmlValue(dt.Rows[i]["EndOPName"].ToString()) + "</EndOPName>" +
                                            "<Description>" + dt.Rows[i]["Description"].ToString() + "</Description></Item>";
                                }
                                catch (Exception eb) { ErrorLog.Write("GetTransCardLog,exception:" + eb.Message + "，input：StartTime " + StartTime + ",EndTime " + EndTime + ",LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString()); }
                            }
                            // On this path strReturn holds only whole Items. It is empty only when
                            // every row's formatting threw, and in that case "-1" is reported even
                            // though the table had rows.
                            if (strReturn.Trim().Length > 0)
                            {
                                strReturnFlag = "0";
                                strReturnMsg = "success";
                            }
                            else
                            {
                                strReturnFlag = "-1"; strReturnMsg = "message：no data";
                            }
                        }
                        else
                        {
                            strReturnFlag = "-1"; strReturnMsg = "message：no data";
                        }
                    }
                    else
                    {
                        strReturnFlag = "-2"; strReturnMsg = "message：invalid validcode";
                    }
                }
                else
                {
                    strReturnFlag = "-99"; strReturnMsg = "message：don't have permission to use the web service";
                }
            }
            catch (Exception ex)
            {
                // Replaces whatever code a gate or the loop had set. The message carries
                // ex.Message as its text.
                strReturnFlag = "-100"; strReturnMsg = "message：exception " + ex.Message;
            }

            // Head holds only ErrCode and ErrMsg, with no paging fields, and the element is named
            // GetTransCardLog after the method.
            string strReturnXML = "<Integration><GetTransCardLog><Head><ErrCode>" + strReturnFlag + "</ErrCode><ErrMsg>" + strReturnMsg + "</ErrMsg></Head><Body>" + strReturn + "</Body></GetTransCardLog></Integration>";
            // This line runs after the try/catch, so the "-100" responses are logged as well.
            Integration.Interface.WebService.ErrorLog.Write("GetTransCardLog,output:" + strReturnXML);
            return strReturnXML;
        }

        #endregion definition
    }
}
