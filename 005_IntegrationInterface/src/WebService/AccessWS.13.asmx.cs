/*
 * Exposes seven SOAP web methods of the partial AccessWS service, and each one answers with an XML
 * string it builds by hand rather than a typed object. Every method takes the same path: log the
 * inputs, point the business layer at the configured connection string, pass the service-enabled
 * check and then the ValidateMD5 check, run one CommQueryBLL query, turn each DataTable row into
 * an Item element, and wrap the rows in an Integration envelope whose Head holds ErrCode and
 * ErrMsg. The codes are "0" for success, "-1" when there are no rows, "-2" when the validation
 * code is rejected and "-99" when the service check fails. The connection string is set again on
 * every call before any query runs, so the setting must be readable on each request.
 */
using System.Web;
using System.Web.Services;
using System;
using System.Web.Services.Protocols;
using System.Data;
using System.Security.Cryptography;
using System.Configuration;
using Integration.Interface.Business;
using Integration.Business.Facade.Entity;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService {

        /// <summary>
        /// Returns one page of the time-collect report for a department between StartDate and
        /// EndDate. Unlike the other methods here, its Head also carries TotalPage, CurrentPage and
        /// TotalRecord, so a caller can page through the results by raising PageIdx.
        /// </summary>
        [WebMethod]
        public string GetTimeCollectReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate, DateTime EndDate, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Logs every input, the validation code included, before any check runs, so rejected
            // calls also leave an entry.
            ErrorLog.Write("GetTimeCollectReport,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Start Date：" + StartDate.ToString() + "，End Date：" + EndDate.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // Must run before the CommQueryBLL query below. ConfigurationManager.AppSettings
            // returns null for a missing key, so without a ConnectString setting the Trim call
            // throws and the method ends before it builds any XML.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());            
            // Starts at "0", and only the two checks below change it. The comparison against "0"
            // further down then decides whether the query runs at all.
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string str = string.Empty;
            string strRowData = string.Empty;
            string SecrectKey = string.Empty;
            // The paging totals stay 0 unless the query returns a result object with a table, so
            // error responses report TotalPage 0 and TotalRecord 0.
            int totalPage = 0;
            int totalRecord = 0;

            // The service-enabled check comes first. Because the next test is an else-if,
            // ValidateMD5 is not called when this check fails, and the caller gets "-99" rather
            // than "-2".
            if(!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (!ValidateMD5(AppKey, TimeStamp,ValidCode, out SecrectKey))
            {
                // Reached only when the service check has passed. Body stays empty and the totals
                // stay 0 for this outcome.
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // This method gates the query on the error code, while the other methods nest the
            // query inside the ValidateMD5 success branch. string.Compare with ignoreCase true
            // against "0" is met only while neither check has set a code, so "-99" or "-2" skips
            // the query.
            if (string.Compare(strErrCode, "0", true) == 0)
            {
                // DeptID is passed in its string form, so 12 becomes "12". PageIdx and NumPerPage
                // are passed unchanged, and the returned unit carries both this page's rows and
                // the overall totals.
                InfoFacadePageingUnit info = ServiceFactory.CommQueryBLL.GetTimeCollect(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                // A null result and a result without a table both go to the "no data" branch, and
                // the totals then stay at 0.
                if (info != null && info.ResultDataTable != null)
                {
                    DataTable dt = info.ResultDataTable;
                    // The totals are read before the row count is tested. A page past the end with
                    // zero rows therefore still reports the real TotalPage and TotalRecord next to
                    // ErrCode "-1".
                    totalPage = info.TotalPage;
                    totalRecord = info.TotalRecord;

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // There is no try/catch around this loop. An exception while reading any
                        // column, such as a column the table lacks, leaves the method before a
                        // response is built. The count and eatery methods instead log and skip the
                        // row that failed.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Each row becomes one Item whose child elements carry the same names
                            // as its columns. RangeDate is written from the column's ToString
                            // directly, and every other value goes through StringUnit.GetXmlValue.
                            // The order of the columns here sets the element order that clients
                            // receive.
                            strRowData += "<Item><RangeDate>" + dt.Rows[i]["RangeDate"].ToString() + "</RangeDate>" +
                                                  "<NormalGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalGotoWork"].ToString()) + "</NormalGotoWork>" +
                                                  "<NormalOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NormalOffDuty"].ToString()) + "</NormalOffDuty>" +
                                                  "<NoCardFlashGotoWork>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork>" +
                                                  "<NoCardFlashOffDuty>" + StringUnit.GetXmlValue(dt.Rows[i]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>" +
                                                  "<BeLate>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLate"].ToString()) + "</BeLate>" +
                                                  "<BeLateTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BeLateTime"].ToString()) + "</BeLateTime>" +
                                                  "<LeaveEarly>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarly"].ToString()) + "</LeaveEarly>" +
                                                  "<LeaveEarlyTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>" +
                                                  "<Absent>" + StringUnit.GetXmlValue(dt.Rows[i]["Absent"].ToString()) + "</Absent>" +
                                                  "<AbsentTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AbsentTime"].ToString()) + "</AbsentTime>" +
                                                  "<Leave>" + StringUnit.GetXmlValue(dt.Rows[i]["Leave"].ToString()) + "</Leave>" +
                                                  "<LeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LeaveTime"].ToString()) + "</LeaveTime>" +
                                                  "<SickLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeave"].ToString()) + "</SickLeave>" +
                                                  "<SickLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["SickLeaveTime"].ToString()) + "</SickLeaveTime>" +
                                                  "<MarriageLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeave"].ToString()) + "</MarriageLeave>" +
                                                  "<MarriageLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>" +
                                                  "<AnnualLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeave"].ToString()) + "</AnnualLeave>" +
                                                  "<AnnualLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>" +
                                                  "<MaternityLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeave"].ToString()) + "</MaternityLeave>" +
                                                  "<MaternityLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>" +
                                                  "<CausalLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeave"].ToString()) + "</CausalLeave>" +
                                                  "<CausalLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>" +
                                                  "<HomeLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeave"].ToString()) + "</HomeLeave>" +
                                                  "<HomeLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>" +
                                                  "<FuneralLeave>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeave"].ToString()) + "</FuneralLeave>" +
                                                  "<FuneralLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[i]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>" +
                                                  "<JobInjure>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjure"].ToString()) + "</JobInjure>" +
                                                  "<JobInjureTime>" + StringUnit.GetXmlValue(dt.Rows[i]["JobInjureTime"].ToString()) + "</JobInjureTime>" +
                                                  "<Others>" + StringUnit.GetXmlValue(dt.Rows[i]["Others"].ToString()) + "</Others>" +
                                                  "<OthersTime>" + StringUnit.GetXmlValue(dt.Rows[i]["OthersTime"].ToString()) + "</OthersTime>" +
                                                  "<Business>" + StringUnit.GetXmlValue(dt.Rows[i]["Business"].ToString()) + "</Business>" +
                                                  "<BusinessTime>" + StringUnit.GetXmlValue(dt.Rows[i]["BusinessTime"].ToString()) + "</BusinessTime>" +
                                                  "<Legwork>" + StringUnit.GetXmlValue(dt.Rows[i]["Legwork"].ToString()) + "</Legwork>" +
                                                  "<LegworkTime>" + StringUnit.GetXmlValue(dt.Rows[i]["LegworkTime"].ToString()) + "</LegworkTime>" +
                                                  "<AdjustmentofRest>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest>" +
                                                  "<AdjustmentofRestTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>" +
                                                  "<WorkHours>" + StringUnit.GetXmlValue(dt.Rows[i]["WorkHours"].ToString()) + "</WorkHours>" +
                                                  "<AutoOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertime"].ToString()) + "</AutoOvertime>" +
                                                  "<AutoOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>" +
                                                  "<ManualAddOvertime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime>" +
                                                  "<ManualAddOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[i]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>" +
                                                  "<TotalOverTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalOverTime"].ToString()) + "</TotalOverTime>" +
                                                  "<TotalTime>" + StringUnit.GetXmlValue(dt.Rows[i]["TotalTime"].ToString()) + "</TotalTime>" +
                                                  "<Nights>" + StringUnit.GetXmlValue(dt.Rows[i]["Nights"].ToString()) + "</Nights>" +
                                                  "</Item>";
                        }
                        if (strRowData.Length > 0)
                        {
                            strErrCode = "0";
                            // This message is lowercase "success", while the other methods in this
                            // file send "Success", so clients should not compare ErrMsg with case.
                            strErrMsg = "success";
                        }
                        else
                        {
                            strErrCode = "-1";
                            strErrMsg = "message：no data";
                        }
                    }
                    else
                    {
                        // Reached when the table exists but has no rows, for example when PageIdx
                        // is past TotalPage. The totals still hold the values read above.
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    // Reached when the query returned null or a result without a table. The totals
                    // remain 0.
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            // Every response that reaches this point has the same shape: a Head with ErrCode,
            // ErrMsg, TotalPage, CurrentPage and TotalRecord, then a Body. CurrentPage echoes the
            // requested PageIdx rather than a value from the query, so an error response still
            // shows the page that was asked for.
            str = "<" + "Integration" + "><" + "TimeCollectReport" + "><Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg><TotalPage>" + totalPage.ToString() + "</TotalPage><CurrentPage>" + PageIdx.ToString() + "</CurrentPage><TotalRecord>" + totalRecord.ToString() + "</TotalRecord></Head>" + "<Body>" + strRowData + "</Body>" + "</TimeCollectReport></Integration>";

            // The complete response is logged on every call, every row included, so the size of
            // each log entry grows with NumPerPage.
            ErrorLog.Write("TimeCollectReport,output:" + str);
            return str;
        }

        /// <summary>
        /// Returns head counts per group within an area. The Head holds only ErrCode and ErrMsg,
        /// and the method takes no paging parameters.
        /// </summary>
        [WebMethod]
        public string GetAreaGroupPersonNum(string AppKey, string TimeStamp, int AreaID, int GroupID, string ValidCode)
        {
            ErrorLog.Write("GetAreaGroupPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + "，GroupID：" + GroupID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());            
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            // The checks run in the same order as in the time report. Here, though, the query sits
            // inside the ValidateMD5 success branch and the "-2" code is set in the final else.
            if(!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // AreaID and GroupID go to the query as integers. What zero or negative ids select
                // is left to GetAreaGroupPersonCount. A null or empty table gives "-1".
                DataTable dt = ServiceFactory.CommQueryBLL.GetAreaGroupPersonCount(AreaID, GroupID);
                if (dt != null && dt.Rows.Count > 0)
                { 
                    int i=0;
                    // Walks every row by index. i is incremented outside the try block, so a row
                    // that throws still moves the loop forward and the loop does not repeat the
                    // same row.
                    while(i < dt.Rows.Count)
                    {
                        // The whole right-hand side is built before the assignment. When any
                        // column read throws, strList keeps its previous value, and the failing
                        // row is missing from Body rather than half written.
                        try
                        {
                            // Some element names differ from the column names: AreaENGName reads
                            // AreaEngName and PersonNum reads PersonCount. AreaID, GroupID and the
                            // count are written without GetXmlValue.
                            strList = strList + "<Item><AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>" +
                                "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>" +
                                "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>" +
                                "<GroupID>" + dt.Rows[i]["GroupID"].ToString() + "</GroupID>" +
                                "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum></Item>";
                        }
                        catch (System.Exception e)
                        {
                            // Logs the exception message with the request's ids rather than the
                            // row index, so the entry does not show which row failed.
                            ErrorLog.Write("GetAreaGroupPersonNum,exception:" + e.Message + "，AreaID " + AreaID.ToString() + ",GroupID " + GroupID.ToString());
                        }

                        i++;
                    }

                    // Trim and Length test whether any row was written. If every row threw,
                    // strList is empty and the response reports "-1" even though the table had
                    // rows.
                    if(strList.Trim().Length>0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        // Both no-data messages in this method use an ASCII colon, while the other
                        // methods use a full-width colon. Clients that match on ErrMsg text will
                        // see that difference.
                        strErrMsg = "message:no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message:no data";
                }                
            }
            else
            {
                // Reached only when the service check passed and ValidateMD5 returned false. Body
                // stays empty.
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // The inner element is named after the method, GetAreaGroupPersonNum, while the time
            // report uses TimeCollectReport. The Head has no paging fields.
            str = "<" + "Integration" + ">"
                      + "<GetAreaGroupPersonNum>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                      + "<Body>" + strList + "</Body>"
                + "</GetAreaGroupPersonNum>"
                + "</Integration>";

            // Logs the final XML whatever the outcome, the error responses included.
            ErrorLog.Write("GetAreaGroupPersonNum,output:" + str);
            return str;
        }

        /// <summary>
        /// Follows the same flow as the group count but is keyed by department. It returns head
        /// counts per department within an area, and each Item holds DeptID and DeptName where the
        /// group version holds GroupID and GroupName.
        /// </summary>
        [WebMethod]
        public string GetAreaDepartmentPersonNum(string AppKey, string TimeStamp, int AreaID, int DeptID, string ValidCode)
        {
            ErrorLog.Write("GetAreaDepartmentPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + "，DeptID：" + DeptID.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());            
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            int totalRecord = -1;

            if(!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // AreaID and DeptID go to the query as integers. A null or empty table reports
                // "-1" with an empty Body.
                DataTable dt = ServiceFactory.CommQueryBLL.GetAreaDeptIDPersonCount(AreaID, DeptID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    int i = 0;
                    while (i < dt.Rows.Count)
                    {
                        // A row whose columns cannot be read is logged and dropped. strList grows
                        // only once the whole Item string for a row has been built.
                        try
                        {
                            // As in the group count, AreaENGName is read from the AreaEngName
                            // column and PersonNum from PersonCount. The ids and the count are
                            // written without GetXmlValue.
                            strList = strList + "<Item><AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>" +
                                "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>" +
                                "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>" +
                                "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                "<DeptName>" + StringUnit.GetXmlValue(dt.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum></Item>";
                        }
                        catch (System.Exception e)
                        {
                            // The log entry carries the request's AreaID and DeptID, not the row
                            // that failed.
                            ErrorLog.Write("GetAreaDepartmentPersonNum,exception:" + e.Message + "，AreaID " + AreaID.ToString() + ",DeptID " + DeptID.ToString());
                        }

                        i++;
                    }

                    // A table whose rows all failed gives "-1", not "0", because only rows that
                    // were written count.
                    if (strList.Trim().Length > 0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            else
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // The envelope element is named GetAreaDepartmentPersonNum, and the Head again holds
            // only the code and the message.
            str = "<" + "Integration" + ">"
               + "<GetAreaDepartmentPersonNum>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + strList + "</Body>"
                + "</GetAreaDepartmentPersonNum>"
                + "</Integration>";

            ErrorLog.Write("GetAreaDepartmentPersonNum,output:" + str);
            return str;
        }

        /// <summary>
        /// Returns head counts per area only, with no group or department level. Each Item carries
        /// the area id, the three area names and PersonNum.
        /// </summary>
        [WebMethod]
        public string GetAreaPersonNum(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            ErrorLog.Write("GetAreaPersonNum,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID：" + AreaID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());            
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // Only AreaID filters this query. A null or empty table gives "-1".
                DataTable dt = ServiceFactory.CommQueryBLL.GetAreaPersonCount(AreaID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    int i = 0;
                    // Uses the same row-skipping loop as the two methods above: i advances outside
                    // the try, and a row that throws leaves strList as it was.
                    while (i < dt.Rows.Count)
                    {
                        try
                        {
                            // PersonNum is taken from the PersonCount column and the English name
                            // from AreaEngName, the same mapping the other count methods use.
                            strList = strList + "<Item><AreaID>" + dt.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                "<AreaENGName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaEngName"].ToString()) + "</AreaENGName>" +
                                "<AreaCHSName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHSName"].ToString()) + "</AreaCHSName>" +
                                "<AreaCHTName>" + StringUnit.GetXmlValue(dt.Rows[i]["AreaCHTName"].ToString()) + "</AreaCHTName>" +
                                "<PersonNum>" + dt.Rows[i]["PersonCount"].ToString() + "</PersonNum></Item>";
                        }
                        catch (System.Exception e)
                        {
                            ErrorLog.Write("GetAreaPersonNum,exception:" + e.Message + "，AreaID " + AreaID.ToString());
                        }

                        i++;
                    }

                    // Success depends on at least one row having been written, not on the raw row
                    // count.
                    if (strList.Trim().Length > 0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            else
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // The envelope element is named GetAreaPersonNum. Body is empty for every code other
            // than "0".
            str = "<" + "Integration" + ">"
               + "<GetAreaPersonNum>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + strList + "</Body>"
                + "</GetAreaPersonNum>"
                + "</Integration>";

            ErrorLog.Write("GetAreaPersonNum,output:" + str);
            return str;
        }

        /// <summary>
        /// Returns one page of eatery transaction rows, filtered by time range, department, card
        /// number and the LineID, DpuID and DotID values. PageIdx and NumPerPage choose the page,
        /// but the Head carries no paging totals, so a caller cannot tell from the response how
        /// many pages exist.
        /// </summary>
        [WebMethod]
        public string QryEateryDetail(string AppKey, string TimeStamp,
            DateTime StartTime, DateTime EndTime, int DeptID, string CardNo, int LineID, int DpuID, int DotID,
            int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEateryDetail,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime " + StartTime.ToString() +
                 "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，LineID " + LineID.ToString() +
                 "，DpuID " + DpuID.ToString() + "，DotID " + DotID.ToString() + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());            
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // Every filter is passed on as received. How zero ids or an empty CardNo act as
                // filters is decided inside qryEateryDetail.
                InfoFacadePageingUnit info = ServiceFactory.CommQueryBLL.qryEateryDetail(StartTime, EndTime, DeptID, CardNo, LineID, DpuID, DotID, PageIdx, NumPerPage);
                // The test here is TotalRecord greater than zero rather than a non-null table, so
                // a result that reports zero records answers "-1" without reading ResultDataTable.
                if (info != null && info.TotalRecord > 0)
                {
                    DataTable dt = info.ResultDataTable;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Reset for each row, so a balance from an earlier row never carries over
                        // when this row's value fails to parse.
                        string strEatBalance = string.Empty;
                        try
                        {
                            // The balance is parsed as a decimal in the current culture and
                            // formatted with two decimals, so "12.5" becomes "12.50". A value that
                            // fails to parse is swallowed by the empty catch and leaves an empty
                            // EatBalance element, and the rest of the row is still written.
                            strEatBalance = decimal.Parse(dt.Rows[i]["EatBalance"].ToString()).ToString("f2");
                        }
                        catch
                        {

                        }
                        // A separate try, so a bad balance alone does not drop the row. Any
                        // failure in the block below drops the whole row, for example an EatTime
                        // that DateTime.Parse cannot read.
                        try
                        {
                            // EatTime is parsed from the column's text and written again in the
                            // yyyy-MM-dd HH:mm:ss pattern on a 24-hour clock. CardNo is read from
                            // the CardNO column, and DpuID and DpuName from DPUID and DPUName.
                            // EatMoney is written as stored, without the two-decimal formatting
                            // that EatBalance gets.
                            strList = strList + "<Item><EatTime>" + DateTime.Parse(dt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</EatTime>" +
                                             "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                             "<DeptName>" + dt.Rows[i]["DeptName"].ToString() + "</DeptName>" +
                                             "<CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNO"].ToString()) + "</CardNo>" +
                                             "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>" +
                                             "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>" +
                                              "<LineID>" + StringUnit.GetXmlValue(dt.Rows[i]["LineID"].ToString()) + "</LineID>" +
                                              "<DpuID>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUID"].ToString()) + "</DpuID>" +
                                              "<DpuName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DpuName>" +
                                              "<DotID>" + StringUnit.GetXmlValue(dt.Rows[i]["DotID"].ToString()) + "</DotID>" +
                                              "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>" +
                                              "<GroupID>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupID"].ToString()) + "</GroupID>" +
                                              "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                              "<EatMoney>" + StringUnit.GetXmlValue(dt.Rows[i]["EatMoney"].ToString()) + "</EatMoney>" +
                                              "<EatBalance>" + strEatBalance + "</EatBalance></Item>";
                        }
                        catch (System.Exception e)
                        {
                            // Logs the exception together with the request filters. The paging
                            // values and the failing row are not included.
                            ErrorLog.Write("QryEateryDetail,exception:" + e.Message + "，StartTime " + StartTime.ToString() +
                            "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，LineID " + LineID.ToString() +
                            "，DpuID " + DpuID.ToString() + "，DotID " + DotID.ToString());
                        }
                    }

                    // If every row failed to parse, nothing was written, and the response reports
                    // "-1" even though TotalRecord was positive.
                    if (strList.Trim().Length > 0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            else
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // The envelope element is named QryEateryDetail and holds only ErrCode and ErrMsg in
            // the Head, although a page was requested.
            str = "<" + "Integration" + ">"
               + "<QryEateryDetail>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + strList + "</Body>"
                + "</QryEateryDetail>"
                + "</Integration>";

            ErrorLog.Write("QryEateryDetail,output:" + str);
            return str;
        }

        /// <summary>
        /// Returns one page of supply records for a time range, department and card number. It has
        /// the same shape as the eatery detail, with SupplyTime and SupplyMoney in place of the
        /// transaction fields and no paging totals in the Head.
        /// </summary>
        [WebMethod]
        public string QryEaterySupplyDetail(string AppKey, string TimeStamp,
            DateTime StartTime, DateTime EndTime, int DeptID, string CardNo,
            int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEaterySupplyDetail,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime " + StartTime.ToString() +
                 "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // Takes no line or device filters, only the time range, DeptID, CardNo and the
                // paging values.
                InfoFacadePageingUnit info = ServiceFactory.CommQueryBLL.qryEaterySupplyDetail(StartTime, EndTime, DeptID, CardNo, PageIdx, NumPerPage);
                // Uses the same TotalRecord test as QryEateryDetail, so a zero count answers "-1"
                // before the table is read.
                if (info != null && info.TotalRecord > 0)
                {
                    DataTable dt = info.ResultDataTable;
                    int i = 0;
                    // i is advanced after the try/catch, so a failing row is skipped and the loop
                    // still ends.
                    while (i < dt.Rows.Count)
                    {
                        try
                        {
                            // SupplyTime is parsed and written again in the yyyy-MM-dd HH:mm:ss
                            // pattern, and a value that cannot be parsed drops the row.
                            // SupplyMoney goes through GetXmlValue as stored, with no fixed
                            // decimal places.
                            strList = strList + "<Item><SupplyTime>" + DateTime.Parse(dt.Rows[i]["SupplyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</SupplyTime>" +
                                                 "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                                 "<DeptName>" + dt.Rows[i]["DeptName"].ToString() + "</DeptName>" +
                                                 "<CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNO"].ToString()) + "</CardNo>" +
                                                 "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>" +
                                                 "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>" +
                                                  "<SupplyMoney>" + StringUnit.GetXmlValue(dt.Rows[i]["SupplyMoney"].ToString()) + "</SupplyMoney>" +
                                                  "<GroupID>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupID"].ToString()) + "</GroupID>" +
                                                  "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName></Item>";
                        }
                        catch (System.Exception e)
                        {
                            // The log entry lists the request filters, not the row, so the row
                            // that failed has to be found from the data itself.
                            ErrorLog.Write("QryEaterySupplyDetail,exception:" + e.Message + "，StartTime " + StartTime.ToString() +
                            "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo);
                        }

                        i++;
                    }

                    // Success needs at least one row to have been written. If every row failed,
                    // the result is "-1".
                    if (strList.Trim().Length > 0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            else
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            // The envelope element is named QryEaterySupplyDetail and follows the same Head and
            // Body layout as the eatery detail.
            str = "<" + "Integration" + ">"
               + "<QryEaterySupplyDetail>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + strList + "</Body>"
                + "</QryEaterySupplyDetail>"
                + "</Integration>";

            ErrorLog.Write("QryEaterySupplyDetail,output:" + str);
            return str;
        }

        /// <summary>
        /// The subsidy counterpart of the supply query. It takes the same filters and builds the
        /// same row shape, with SubsidyTime and SubsidyMoney, under a QryEaterySubsidyDetail
        /// envelope.
        /// </summary>
        [WebMethod]
        public string QryEaterySubsidyDetail(string AppKey, string TimeStamp,
            DateTime StartTime, DateTime EndTime, int DeptID, string CardNo,
            int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEaterySubsidyDetail,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，StartTime " + StartTime.ToString() +
                 "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string strErrCode = "0";
            string strErrMsg = string.Empty;
            string SecrectKey = string.Empty;
            string strList = string.Empty;
            string str = string.Empty;
            if (!DataCatch.ValidateSuppportWebService())
            {
                strErrCode = "-99";
                strErrMsg = "message：don't have permission to use the web service";
            }
            else if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SecrectKey))
            {
                // The query gets the same six arguments in the same order as
                // qryEaterySupplyDetail.
                InfoFacadePageingUnit info = ServiceFactory.CommQueryBLL.qryEaterySubsidyDetail(StartTime, EndTime, DeptID, CardNo, PageIdx, NumPerPage);
                if (info != null && info.TotalRecord > 0)
                {
                    DataTable dt = info.ResultDataTable;
                    int i = 0;
                    while (i < dt.Rows.Count)
                    {
                        try
                        {
                            // SubsidyTime is written again in the yyyy-MM-dd HH:mm:ss pattern. A
                            // row whose time cannot be parsed, or whose columns cannot be read, is
                            // logged and left out of Body.
                            strList = strList + "<Item><SubsidyTime>" + DateTime.Parse(dt.Rows[i]["SubsidyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "</SubsidyTime>" +
                                                 "<DeptID>" + dt.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                                 "<DeptName>" + dt.Rows[i]["DeptName"].ToString() + "</DeptName>" +
                                                 "<CardNo>" + StringUnit.GetXmlValue(dt.Rows[i]["CardNO"].ToString()) + "</CardNo>" +
                                                 "<PersonnelName>" + dt.Rows[i]["PersonnelName"].ToString() + "</PersonnelName>" +
                                                 "<LastName>" + dt.Rows[i]["LastName"].ToString() + "</LastName>" +
                                                  "<SubsidyMoney>" + StringUnit.GetXmlValue(dt.Rows[i]["SubsidyMoney"].ToString()) + "</SubsidyMoney>" +
                                                  "<GroupID>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupID"].ToString()) + "</GroupID>" +
                                                  "<GroupName>" + StringUnit.GetXmlValue(dt.Rows[i]["GroupName"].ToString()) + "</GroupName></Item>";
                        }
                        catch (System.Exception e)
                        {
                            ErrorLog.Write("QryEaterySubsidyDetail,exception:" + e.Message + "，StartTime " + StartTime.ToString() +
                            "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo);
                        }

                        i++;
                    }

                    // When no row was written, the response reports "-1" even if TotalRecord was
                    // positive.
                    if (strList.Trim().Length > 0)
                    {
                        strErrCode = "0";
                        strErrMsg = "Success";
                    }
                    else
                    {
                        strErrCode = "-1";
                        strErrMsg = "message：no data";
                    }
                }
                else
                {
                    strErrCode = "-1";
                    strErrMsg = "message：no data";
                }
            }
            else
            {
                strErrCode = "-2";
                strErrMsg = "message：invalid validcode";
            }
            str = "<" + "Integration" + ">"
               + "<QryEaterySubsidyDetail>"
                + "<Head><ErrCode>" + strErrCode + "</ErrCode><ErrMsg>" + strErrMsg + "</ErrMsg>"
                + "</Head>"
                + "<Body>" + strList + "</Body>"
                + "</QryEaterySubsidyDetail>"
                + "</Integration>";

            // The output log prefix starts with a lowercase q, unlike the method name and its
            // input log line, so a case-sensitive search for the method name misses this output
            // entry.
            ErrorLog.Write("qryEaterySubsidyDetail,output:" + str);
            return str;
        }
     
    }
}
