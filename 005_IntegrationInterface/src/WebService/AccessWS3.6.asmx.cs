/*
 * Maps device model ids to sensor ids, and serves holiday dates and attendance reports to outside
 * callers as hand-built XML strings. Each report method logs its inputs and points the business
 * layer at the configured connection string. It then checks the web-service permission and the MD5
 * validation code before it queries CommQueryBLL. The outcome becomes an ErrCode/ErrMsg pair (0
 * success, -1 no data, -2 bad validation code, -99 no permission), which is wrapped with the body
 * in an Integration root element and logged before return. The special-dates method unpacks packed
 * day flags into date lists for this year and next, and the two report methods copy paged rows
 * into Item elements with paging totals in the head.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Security.Cryptography;
using System.Web;
using System.Web.Services;

using Integration.Business;
using Integration.Business.Facade;
using Integration.Business.Facade.Entity;

using LitJson;

namespace Integration.Interface.WebService
{
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        /// <summary>
        /// 根据设备类型id获取sensorid
        /// </summary>
        /// <param name="modelid">设备类型id</param>
        /// <param name="dotid">设备柜子数</param>
        /// <returns>设备sensorid</returns>
        public int getSensorID(int modelid, int dotid)
        {
            // The result depends on which group the model id falls in: the model id picks the
            // formula, and the dot count is the only input to it. Ids not listed in either case
            // group fall through to the default formula, so an unknown or new model id still gets
            // a value rather than an error. No range check is made on dotid, so zero or negative
            // counts flow straight into the arithmetic below.
            switch (modelid)
            {
                case 6://A10型
                case 34://A110型
                case 50://A260型（触屏机）
                case 11://A150型(触屏机）
                case 12:
                    // For these five model ids the sensor id is the dot count itself, unchanged.
                    // For example, model 6 with dotid 5 returns 5, and dotid 0 returns 0.
                    return dotid;
                case 1:
                case 3:
                case 7:
                case 8:
                case 25:
                case 28:
                case 31:
                case 35:
                case 36:
                case 38://A120型
                case 70:
                    // Integer division truncates, so two consecutive dot counts share one sensor
                    // id. For example, model 38 with dotid 5 gives 80 + 4/2 = 82, and dotid 6
                    // gives 80 + 5/2 = 82 as well. For dotid 0, C# truncates -1/2 toward zero, so
                    // the result is 80.
                    return 80 + (dotid - 1) / 2;//结果＝80+（层数-1）/2
                default:
                    // Each dot count gets its own id, offset from 80. For example, model 2 with
                    // dotid 5 gives 80 + 4 = 84, and dotid 0 gives 79.
                    return 80 + (dotid - 1);//结果＝80+（层数-1）
            }
        }

        /// <summary>
        /// 获取特殊日期.
        /// 系统先获取存储过程[proc_GetSpecialDates2]返回的结果集(其特殊日期合并分为当年和当年加1年)，
        /// 第一次循环结果集时获取当年特殊日期，第二次循环结果集时获取当年的日期后加一年的特殊日期
        /// </summary>
        /// <param name="AppKey">用户访问标志符.比如pest,special之类</param>
        /// <param name="TimeStamp">时间戳.格式：YYYY-MM-DD HH:MM:SS</param>
        /// <param name="ValidCode">校验码.检验码MD5加密(AppKey+TimeStamp+密钥)</param>
        /// <returns>返回xml数据格式的特殊日期</returns>
        [WebMethod]
        public string GetSpecilaDates(string AppKey, string TimeStamp, string ValidCode)
        {
            // The raw inputs are logged before any check, so rejected calls also leave a trace in
            // the error log.
            ErrorLog.Write("GetSpecilaDates,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);
            // This must run before any CommQueryBLL call, because those calls use the connection
            // string set here. If the ConnectString app setting is missing, the indexer returns
            // null and Trim throws a NullReferenceException before any XML is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode and ErrMsg start as "0" and empty. Every path below overwrites them except a
            // valid call whose result is reached with data, and the pair goes into the Head
            // element at the end.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string bodyString = string.Empty;
            string strMd5 = string.Empty;
            byte[] byteString = null;

            #region //数据校验

            //验证互联互通接口服务许可
            if (Interface.Business.DataCatch.ValidateSuppportWebService())
            {

                // A false result from ValidateMD5 skips the query entirely and reports -2. The MD5
                // value it hands back through strMd5 is not used by this method.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strMd5))
                {
                    if (ErrCode == "0")//unchange
                    {
                        // Each returned row is expected to carry LineID, DpuID and a SpecialDates
                        // column holding a byte array. The unpacking below reads 768 bytes from
                        // it, so a shorter array throws an IndexOutOfRangeException.
                        DataTable dtSpecialDates = ServiceFactory.CommQueryBLL.GetSpecialDates();
                        // A null table and an empty table are treated alike: both end as -1 "no
                        // data", with an empty Body.
                        if ((dtSpecialDates != null) && (dtSpecialDates.Rows.Count > 0))
                        {
                            int[] arraySpecialDates = new int[384];//0-383,节假日特征,0日/1月1/2月2/3月3/4月4/5月5/6月6/7月7/8月8/9月9/10月10/11月11/12月,-1日
                            // Each year block is viewed as 12 months by 32 day slots, so byte
                            // i*32+k is month i+1, day k+1. For example, month 3 day 5 is i=2,
                            // k=4, which is byte 68.
                            int[,] arrSpDates = new int[12, 32];//3DT上存储数据为0-383,转化为12*32
                            int[,] arrSpDates2 = new int[12, 32];
                            string strH1 = string.Empty;
                            string strH2 = string.Empty;
                            string strH3 = string.Empty;
                            string strH4 = string.Empty;
                            string strH5 = string.Empty;
                            string strH6 = string.Empty;
                            string strH7 = string.Empty;

                            // The seven group strings are cleared at the start of each row, so
                            // every Item element lists only the dates gathered in that pass.
                            for (int j = 0; j < dtSpecialDates.Rows.Count; j++)
                            {
                                strH1 = string.Empty;
                                strH2 = string.Empty;
                                strH3 = string.Empty;
                                strH4 = string.Empty;
                                strH5 = string.Empty;
                                strH6 = string.Empty;
                                strH7 = string.Empty;
                                // The cast assumes the column holds a byte array. A DBNull or
                                // other type there throws an InvalidCastException.
                                byteString = (byte[])dtSpecialDates.Rows[0]["SpecialDates"];
                                // The first 384 bytes (indexes 0–383) fill the current-year grid.
                                // Each byte keeps its value from 0 to 255 as an int.
                                for (int i = 0; i < 12; i++)
                                {
                                    for (int k = 0; k < 32; k++)
                                    {

                                        arrSpDates[i, k] = byteString[i * 32 + k];
                                    }
                                }
                                // The next 384 bytes (indexes 384–767) fill the next-year grid
                                // with the same layout. For example, month 3 day 5 of next year is
                                // byte 384 + 68 = 452.
                                for (int i = 0; i < 12; i++)
                                {
                                    for (int k = 0; k < 32; k++)
                                    {
                                        arrSpDates2[i, k] = byteString[384 + i * 32 + k];
                                    }
                                }

                                // Both years come from the server's local clock at call time, so
                                // the same stored bytes are labelled with different years when
                                // called in a different year. Only the year is taken, not the
                                // month or day.
                                string sYear = DateTime.Now.Year.ToString();
                                string sYear1 = DateTime.Now.AddYears(1).Year.ToString();
                                for (int i = 0; i <= arrSpDates.GetUpperBound(0); i++)
                                {
                                    for (int k = 0; k <= arrSpDates.GetUpperBound(1); k++)
                                    {
                                        // Each day value is turned into a binary digit string and
                                        // left-padded with zeros to at least 7 characters. Each of
                                        // the seven character positions then feeds one H group:
                                        // position 6 feeds H1, and position 0 feeds H7. For
                                        // example, the string "101" pads to "0000101", so
                                        // positions 6 and 4 are "1" and that day goes into H1 and
                                        // H3. PadLeft never shortens, so a string longer than 7
                                        // characters is still indexed from its left end.
                                        var temp = StringUnit.DecimalToBinary(arrSpDates[i, k]).PadLeft(7, '0');
                                        // Dates are written as year-month-day with no zero
                                        // padding, such as sYear + "-3-5", and each is followed by
                                        // a comma. The day part comes straight from k, so any day
                                        // number from 1 to 32 is written whenever its flag
                                        // character is "1".
                                        if (temp.Substring(6, 1) == "1")
                                        {
                                            strH1 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(5, 1) == "1")
                                        {
                                            strH2 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(4, 1) == "1")
                                        {
                                            strH3 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(3, 1) == "1")
                                        {
                                            strH4 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(2, 1) == "1")
                                        {
                                            strH5 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(1, 1) == "1")
                                        {
                                            strH6 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        // Position 0 is the leftmost character of the padded
                                        // string and feeds the last group, H7. A single day can
                                        // appear in several groups at once.
                                        if (temp.Substring(0, 1) == "1")
                                        {
                                            strH7 += sYear + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                    }
                                }

                                // The next-year grid goes through the same seven position tests,
                                // labelled with sYear1. These dates are appended after all
                                // current-year dates in the same group strings, so each group
                                // lists this year's dates first, then next year's.
                                for (int i = 0; i <= arrSpDates2.GetUpperBound(0); i++)
                                {
                                    for (int k = 0; k <= arrSpDates2.GetUpperBound(1); k++)
                                    {

                                        // The position-to-group mapping must stay identical to the
                                        // current-year loop above, or the two years' dates would
                                        // land in different H elements.
                                        var temp = StringUnit.DecimalToBinary(arrSpDates2[i, k]).PadLeft(7, '0');
                                        if (temp.Substring(6, 1) == "1")
                                        {
                                            strH1 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(5, 1) == "1")
                                        {
                                            strH2 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(4, 1) == "1")
                                        {
                                            strH3 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(3, 1) == "1")
                                        {
                                            strH4 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(2, 1) == "1")
                                        {
                                            strH5 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(1, 1) == "1")
                                        {
                                            strH6 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                        if (temp.Substring(0, 1) == "1")
                                        {
                                            strH7 += sYear1 + "-" + (i + 1).ToString() + "-" + (k + 1).ToString() + ",";
                                        }
                                    }
                                }

                                // Every date is appended with a trailing comma, so one final
                                // character is cut from each non-empty group. An empty group stays
                                // empty and produces an empty element such as <H3></H3>.
                                if (strH1.Length > 0)
                                {
                                    strH1 = strH1.Substring(0, strH1.Length - 1);
                                }
                                if (strH2.Length > 0)
                                {
                                    strH2 = strH2.Substring(0, strH2.Length - 1);
                                }
                                if (strH3.Length > 0)
                                {
                                    strH3 = strH3.Substring(0, strH3.Length - 1);
                                }
                                if (strH4.Length > 0)
                                {
                                    strH4 = strH4.Substring(0, strH4.Length - 1);
                                }
                                if (strH5.Length > 0)
                                {
                                    strH5 = strH5.Substring(0, strH5.Length - 1);
                                }
                                if (strH6.Length > 0)
                                {
                                    strH6 = strH6.Substring(0, strH6.Length - 1);
                                }
                                if (strH7.Length > 0)
                                {
                                    strH7 = strH7.Substring(0, strH7.Length - 1);
                                }



                                // LineID and DpuID come from the current row j and are written
                                // with ToString, so a DBNull value becomes an empty element. The
                                // group strings go into the XML as they are.
                                bodyString += "<Item><LineID>" + dtSpecialDates.Rows[j]["LineID"].ToString()
                                    + "</LineID><DpuID>" + dtSpecialDates.Rows[j]["DpuID"].ToString()
                                    + "</DpuID><H1>" + strH1
                                    + "</H1><H2>" + strH2
                                    + "</H2><H3>" + strH3
                                    + "</H3><H4>" + strH4
                                    + "</H4><H5>" + strH5
                                    + "</H5><H6>" + strH6
                                    + "</H6><H7>" + strH7
                                    + "</H7></Item>";

                            }


                            // Every row in a non-empty table adds an Item element. With rows
                            // present, bodyString is therefore non-empty, and this check settles
                            // on success.
                            if (bodyString.Length > 0)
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
                }
                else
                {
                    // -2 is reported only when the permission check passed and the validation code
                    // was rejected.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                // -99 is checked first, so a caller without service permission gets -99 even if
                // its validation code would also fail.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            #endregion //数据校验

            // The envelope is always returned, whatever the outcome. On any error the Body element
            // is empty because bodyString was never filled.
            string returnString = "<Integration><GetSpecilaDates>" +
                "<Head><ErrCode>" + ErrCode +
                "</ErrCode><ErrMsg>" +
                ErrMsg + "</ErrMsg></Head><Body>"
                + bodyString + "</Body></GetSpecilaDates></Integration>";

            // The whole response, including every date list, is written to the log before it is
            // returned.
            ErrorLog.Write("GetSpecilaDates,output:" + returnString);
            return returnString;
        }

        /// <summary>
        /// 获取考勤‘时间段管理’报表.包含迟到,早退,缺勤,请假等信息
        /// </summary>
        /// <param name="AppKey">用户访问标志符.比如pest,special之类</param>
        /// <param name="TimeStamp">时间戳.格式：YYYY-MM-DD HH:MM:SS</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="StartDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="PageIdx">当前先取的页</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">校验码.检验码MD5加密(AppKey+TimeStamp+密钥)</param>
        /// <returns>返回xml数据格式的时间段考勤统计报表</returns>
        public string GetTimeCollectReport(string AppKey, string TimeStamp, int DeptID, DateTime StartDate, DateTime EndDate, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Like the other methods, this one logs every parameter before validation, with the
            // dates in the server's default DateTime format.
            ErrorLog.Write("GetTimeCollectReport,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Start Date：" + StartDate.ToString() + "，End Date：" + EndDate.ToString() + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + ",ValidCode：" + ValidCode);
            // The connection string has to be set before GetTimeCollect runs, because the business
            // layer reads it.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string bodyString = string.Empty;
            string strMd5 = string.Empty;
            // The paging totals stay 0 unless a page unit with a result table comes back, so error
            // responses report TotalPage and TotalRecord as 0.
            int TotalPage = 0;
            int TotalRecord = 0;

            #region //数据校验

            //验证互联互通接口服务许可
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {

                // Only the boolean outcome of ValidateMD5 matters here; strMd5 is not read
                // afterwards.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strMd5))
                {
                    if (ErrCode == "0")//unchange
                    {
                        // DeptID is passed as a string and the date range and paging values go
                        // through unchanged. Any paging or range rules are therefore applied
                        // inside GetTimeCollect, not here.
                        InfoFacadePageingUnit CurrPageUnit = ServiceFactory.CommQueryBLL.GetTimeCollect(DeptID.ToString(), StartDate, EndDate, PageIdx, NumPerPage);
                        // Either a missing page unit or a missing result table ends as -1 "no
                        // data", with the paging totals left at 0.
                        if (CurrPageUnit != null && CurrPageUnit.ResultDataTable != null)
                        {
                            DataTable dt = CurrPageUnit.ResultDataTable;
                            // The totals are taken from the page unit before the row check. An
                            // empty page still reports the real TotalPage and TotalRecord
                            // alongside the -1 code.
                            TotalPage = CurrPageUnit.TotalPage;
                            TotalRecord = CurrPageUnit.TotalRecord;

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {

                                    // Each row becomes one Item element whose child elements are
                                    // named after the columns they read. A column missing from the
                                    // table throws an ArgumentException from the row indexer,
                                    // which escapes the method uncaught. RangeDate is written with
                                    // ToString alone, while every other value passes through
                                    // StringUnit.GetXmlValue first.
                                    bodyString += "<Item>"
                                        + "<RangeDate>" + dt.Rows[j]["RangeDate"].ToString() + "</RangeDate>"
                                        + "<NormalGotoWork>" + StringUnit.GetXmlValue(dt.Rows[j]["NormalGotoWork"].ToString()) + "</NormalGotoWork>"
                                        + "<NormalOffDuty>" + StringUnit.GetXmlValue(dt.Rows[j]["NormalOffDuty"].ToString()) + "</NormalOffDuty>"
                                        + "<NoCardFlashGotoWork>" + StringUnit.GetXmlValue(dt.Rows[j]["NoCardFlashGotoWork"].ToString()) + "</NoCardFlashGotoWork>"
                                        + "<NoCardFlashOffDuty>" + StringUnit.GetXmlValue(dt.Rows[j]["NoCardFlashOffDuty"].ToString()) + "</NoCardFlashOffDuty>"
                                        + "<BeLate>" + StringUnit.GetXmlValue(dt.Rows[j]["BeLate"].ToString()) + "</BeLate>"
                                        + "<BeLateTime>" + StringUnit.GetXmlValue(dt.Rows[j]["BeLateTime"].ToString()) + "</BeLateTime>"
                                        + "<LeaveEarly>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveEarly"].ToString()) + "</LeaveEarly>"
                                        + "<LeaveEarlyTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveEarlyTime"].ToString()) + "</LeaveEarlyTime>"
                                        + "<Absent>" + StringUnit.GetXmlValue(dt.Rows[j]["Absent"].ToString()) + "</Absent>"
                                        + "<AbsentTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AbsentTime"].ToString()) + "</AbsentTime>"
                                        + "<Leave>" + StringUnit.GetXmlValue(dt.Rows[j]["Leave"].ToString()) + "</Leave>"
                                        + "<LeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveTime"].ToString()) + "</LeaveTime>"
                                        + "<SickLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["SickLeave"].ToString()) + "</SickLeave>"
                                        + "<SickLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["SickLeaveTime"].ToString()) + "</SickLeaveTime>"
                                        + "<MarriageLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["MarriageLeave"].ToString()) + "</MarriageLeave>"
                                        + "<MarriageLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["MarriageLeaveTime"].ToString()) + "</MarriageLeaveTime>"
                                        + "<AnnualLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["AnnualLeave"].ToString()) + "</AnnualLeave>"
                                        + "<AnnualLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AnnualLeaveTime"].ToString()) + "</AnnualLeaveTime>"
                                        + "<MaternityLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["MaternityLeave"].ToString()) + "</MaternityLeave>"
                                        + "<MaternityLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["MaternityLeaveTime"].ToString()) + "</MaternityLeaveTime>"
                                        + "<CausalLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["CausalLeave"].ToString()) + "</CausalLeave>"
                                        + "<CausalLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["CausalLeaveTime"].ToString()) + "</CausalLeaveTime>"
                                        + "<HomeLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["HomeLeave"].ToString()) + "</HomeLeave>"
                                        + "<HomeLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["HomeLeaveTime"].ToString()) + "</HomeLeaveTime>"
                                        + "<FuneralLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["FuneralLeave"].ToString()) + "</FuneralLeave>"
                                        + "<FuneralLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["FuneralLeaveTime"].ToString()) + "</FuneralLeaveTime>"
                                        + "<JobInjure>" + StringUnit.GetXmlValue(dt.Rows[j]["JobInjure"].ToString()) + "</JobInjure>"
                                        + "<JobInjureTime>" + StringUnit.GetXmlValue(dt.Rows[j]["JobInjureTime"].ToString()) + "</JobInjureTime>"
                                        + "<Others>" + StringUnit.GetXmlValue(dt.Rows[j]["Others"].ToString()) + "</Others>"
                                        + "<OthersTime>" + StringUnit.GetXmlValue(dt.Rows[j]["OthersTime"].ToString()) + "</OthersTime>"
                                        + "<Business>" + StringUnit.GetXmlValue(dt.Rows[j]["Business"].ToString()) + "</Business>"
                                        + "<BusinessTime>" + StringUnit.GetXmlValue(dt.Rows[j]["BusinessTime"].ToString()) + "</BusinessTime>"
                                        + "<Legwork>" + StringUnit.GetXmlValue(dt.Rows[j]["Legwork"].ToString()) + "</Legwork>"
                                        + "<LegworkTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LegworkTime"].ToString()) + "</LegworkTime>"
                                        + "<AdjustmentofRest>" + StringUnit.GetXmlValue(dt.Rows[j]["AdjustmentofRest"].ToString()) + "</AdjustmentofRest>"
                                        + "<AdjustmentofRestTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AdjustmentofRestTime"].ToString()) + "</AdjustmentofRestTime>"
                                        + "<WorkHours>" + StringUnit.GetXmlValue(dt.Rows[j]["WorkHours"].ToString()) + "</WorkHours>"
                                        + "<AutoOvertime>" + StringUnit.GetXmlValue(dt.Rows[j]["AutoOvertime"].ToString()) + "</AutoOvertime>"
                                        + "<AutoOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AutoOvertimeTime"].ToString()) + "</AutoOvertimeTime>"
                                        + "<ManualAddOvertime>" + StringUnit.GetXmlValue(dt.Rows[j]["ManualAddOvertime"].ToString()) + "</ManualAddOvertime>"
                                        + "<ManualAddOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[j]["ManualAddOvertimeTime"].ToString()) + "</ManualAddOvertimeTime>"
                                        + "<TotalOverTime>" + StringUnit.GetXmlValue(dt.Rows[j]["TotalOverTime"].ToString()) + "</TotalOverTime>"
                                        + "<TotalTime>" + StringUnit.GetXmlValue(dt.Rows[j]["TotalTime"].ToString()) + "</TotalTime>"
                                        + "<Nights>" + StringUnit.GetXmlValue(dt.Rows[j]["Nights"].ToString()) + "</Nights>"
                                        + "</Item>";

                                }


                                // Every row adds at least the Item tags, so with one or more rows
                                // this check settles on success.
                                if (bodyString.Length > 0)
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
                            // This branch covers the case where the business layer returned
                            // nothing usable at all.
                            ErrCode = "-1";
                            ErrMsg = "message：no data";
                        }

                    }

                }
                else
                {
                    // -2 is reached only when the service permission check has passed.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }

            }
            else
            {
                // Permission is checked before the validation code, so -99 takes precedence over
                // -2.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            #endregion //数据校验

            // CurrentPage echoes the PageIdx the caller sent, not a value from the page unit. A
            // request beyond the last page still shows the requested index alongside the real
            // totals.
            string returnString = "<Integration><TimeCollectReport>"
                + "<Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg
                + "</ErrMsg><TotalPage>" + TotalPage + "</TotalPage><CurrentPage>" + PageIdx
                + "</CurrentPage><TotalRecord>" + TotalRecord
                + "</TotalRecord></Head><Body>" + bodyString + "</Body></TimeCollectReport></Integration>";

            // The logged label here is TimeCollectReport, not the method name, which matters when
            // searching the log.
            ErrorLog.Write("TimeCollectReport,output:" + returnString);
            return returnString;
        }

        /// <summary>
        /// 获取考勤‘时间段管理’报表
        /// </summary>
        /// <param name="AppKey">用户访问标志符.比如pest,special之类</param>
        /// <param name="TimeStamp">时间戳.格式：YYYY-MM-DD HH:MM:SS</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="Date">日期</param>
        /// <param name="PageIdx">当前先取的页</param>
        /// <param name="NumPerPage">每页记录数</param>
        /// <param name="ValidCode">校验码.检验码MD5加密(AppKey+TimeStamp+密钥)</param>
        /// <returns>返回xml数据格式的时间经明细查询</returns>
        [WebMethod]
        public string GetTimeDayReport(string AppKey, string TimeStamp, int DeptID, DateTime Date, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Only AppKey, TimeStamp, DeptID, Date and ValidCode are logged; the paging arguments
            // are not written to the input log line.
            ErrorLog.Write("GetTimeDayReport,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，Date：" + Date.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string bodyString = string.Empty;
            string strMd5 = string.Empty;
            // As in the other report method, these stay 0 on every error path and are filled only
            // from a returned page unit.
            int TotalPage = 0;
            int TotalRecord = 0;


            #region //数据校验

            //验证互联互通接口服务许可
            if (Interface.Business.DataCatch.ValidateSuppportWebService())
            {

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strMd5))
                {
                    if (ErrCode == "0")//unchange
                    {
                        // The range passed is Date to Date.AddDays(1), one day wide. Whatever time
                        // of day Date carries is kept, so a value with a time part shifts the
                        // window by that much.
                        InfoFacadePageingUnit CurrPageUnit = ServiceFactory.CommQueryBLL.GetTimeDayReport(Date, Date.AddDays(1), DeptID, PageIdx, NumPerPage);
                        // A null page unit or null result table means "no data", and the paging
                        // totals stay 0 in the Head.
                        if (CurrPageUnit != null && CurrPageUnit.ResultDataTable != null)
                        {
                            DataTable dt = CurrPageUnit.ResultDataTable;
                            TotalPage = CurrPageUnit.TotalPage;
                            TotalRecord = CurrPageUnit.TotalRecord;

                            if (dt != null && dt.Rows.Count > 0)
                            {
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {

                                    // Each row becomes one Item with department, person and
                                    // attendance columns. DeptID is written with ToString only,
                                    // and the other fields pass through StringUnit.GetXmlValue.
                                    // The NormalGotoWork element is filled from a column named
                                    // NormalGotoWord, so that column must exist in the table or
                                    // the indexer throws.
                                    bodyString += "<Item><DeptID>" + dt.Rows[j]["DeptID"].ToString()
                                        + "</DeptID><DeptName>" + StringUnit.GetXmlValue(dt.Rows[j]["DeptName"].ToString())
                                        + "</DeptName><PersonnelID>" + StringUnit.GetXmlValue(dt.Rows[j]["PersonnelID"].ToString())
                                        + "</PersonnelID><LastName>" + StringUnit.GetXmlValue(dt.Rows[j]["LastName"].ToString())
                                        + "</LastName><PersonnelName>" + StringUnit.GetXmlValue(dt.Rows[j]["PersonnelName"].ToString())
                                        + "</PersonnelName><RangeDate>" + StringUnit.GetXmlValue(dt.Rows[j]["RangeDate"].ToString())
                                        + "</RangeDate><NormalGotoWork>" + StringUnit.GetXmlValue(dt.Rows[j]["NormalGotoWord"].ToString())
                                        + "</NormalGotoWork><NormalOffDuty>" + StringUnit.GetXmlValue(dt.Rows[j]["NormalOffDuty"].ToString())
                                        + "</NormalOffDuty><NoCardFlashGotoWork>" + StringUnit.GetXmlValue(dt.Rows[j]["NoCardFlashGotoWork"].ToString())
                                        + "</NoCardFlashGotoWork><NoCardFlashOffDuty>" + StringUnit.GetXmlValue(dt.Rows[j]["NoCardFlashOffDuty"].ToString())
                                        + "</NoCardFlashOffDuty><BeLate>" + StringUnit.GetXmlValue(dt.Rows[j]["BeLate"].ToString())
                                        + "</BeLate><BeLateTime>" + StringUnit.GetXmlValue(dt.Rows[j]["BeLateTime"].ToString())
                                        + "</BeLateTime><LeaveEarly>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveEarly"].ToString())
                                        + "</LeaveEarly><LeaveEarlyTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveEarlyTime"].ToString())
                                        + "</LeaveEarlyTime><Absent>" + StringUnit.GetXmlValue(dt.Rows[j]["Absent"].ToString())
                                        + "</Absent><AbsentTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AbsentTime"].ToString())
                                        + "</AbsentTime><Leave>" + StringUnit.GetXmlValue(dt.Rows[j]["Leave"].ToString())
                                        + "</Leave><LeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LeaveTime"].ToString())
                                        + "</LeaveTime><SickLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["SickLeave"].ToString())
                                        + "</SickLeave><SickLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["SickLeaveTime"].ToString())
                                        + "</SickLeaveTime><MarriageLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["MarriageLeave"].ToString())
                                        + "</MarriageLeave><MarriageLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["MarriageLeaveTime"].ToString())
                                        + "</MarriageLeaveTime><AnnualLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["AnnualLeave"].ToString())
                                        + "</AnnualLeave><AnnualLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AnnualLeaveTime"].ToString())
                                        + "</AnnualLeaveTime><MaternityLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["MaternityLeave"].ToString())
                                        + "</MaternityLeave><MaternityLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["MaternityLeaveTime"].ToString())
                                        + "</MaternityLeaveTime><CausalLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["CausalLeave"].ToString())
                                        + "</CausalLeave><CausalLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["CausalLeaveTime"].ToString())
                                        + "</CausalLeaveTime><HomeLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["HomeLeave"].ToString())
                                        + "</HomeLeave><HomeLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["HomeLeaveTime"].ToString())
                                        + "</HomeLeaveTime><FuneralLeave>" + StringUnit.GetXmlValue(dt.Rows[j]["FuneralLeave"].ToString())
                                        + "</FuneralLeave><FuneralLeaveTime>" + StringUnit.GetXmlValue(dt.Rows[j]["FuneralLeaveTime"].ToString())
                                        + "</FuneralLeaveTime><JobInjure>" + StringUnit.GetXmlValue(dt.Rows[j]["JobInjure"].ToString())
                                        + "</JobInjure><JobInjureTime>" + StringUnit.GetXmlValue(dt.Rows[j]["JobInjureTime"].ToString())
                                        + "</JobInjureTime><Others>" + StringUnit.GetXmlValue(dt.Rows[j]["Others"].ToString())
                                        + "</Others><OthersTime>" + StringUnit.GetXmlValue(dt.Rows[j]["OthersTime"].ToString())
                                        + "</OthersTime><Business>" + StringUnit.GetXmlValue(dt.Rows[j]["Business"].ToString())
                                        + "</Business><BusinessTime>" + StringUnit.GetXmlValue(dt.Rows[j]["BusinessTime"].ToString())
                                        + "</BusinessTime><Legwork>" + StringUnit.GetXmlValue(dt.Rows[j]["Legwork"].ToString())
                                        + "</Legwork><LegworkTime>" + StringUnit.GetXmlValue(dt.Rows[j]["LegworkTime"].ToString())
                                        + "</LegworkTime><AdjustmentofRest>" + StringUnit.GetXmlValue(dt.Rows[j]["AdjustmentofRest"].ToString())
                                        + "</AdjustmentofRest><AdjustmentofRestTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AdjustmentofRestTime"].ToString())
                                        + "</AdjustmentofRestTime><WorkHours>" + StringUnit.GetXmlValue(dt.Rows[j]["WorkHours"].ToString())
                                        + "</WorkHours><AutoOvertime>" + StringUnit.GetXmlValue(dt.Rows[j]["AutoOvertime"].ToString())
                                        + "</AutoOvertime><AutoOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[j]["AutoOvertimeTime"].ToString())
                                        + "</AutoOvertimeTime><ManualAddOvertime>" + StringUnit.GetXmlValue(dt.Rows[j]["ManualAddOvertime"].ToString())
                                        + "</ManualAddOvertime><ManualAddOvertimeTime>" + StringUnit.GetXmlValue(dt.Rows[j]["ManualAddOvertimeTime"].ToString())
                                        + "</ManualAddOvertimeTime><TotalOverTime>" + StringUnit.GetXmlValue(dt.Rows[j]["TotalOverTime"].ToString())
                                        + "</TotalOverTime><TotalTime>" + StringUnit.GetXmlValue(dt.Rows[j]["TotalTime"].ToString())
                                        + "</TotalTime><Nights>" + StringUnit.GetXmlValue(dt.Rows[j]["Nights"].ToString())
                                        + "</Nights></Item>";
                                }


                                // With any rows present, bodyString is non-empty, so this check
                                // settles on success.
                                if (bodyString.Length > 0)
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

                }
                else
                {
                    // -2 means the permission check passed and the validation code did not.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }

            }
            else
            {
                // No query is made on this path, so the response carries -99 with zero totals and
                // an empty Body.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            #endregion //数据校验

            // The Head layout matches the time-collect report except for the TimeDayReport element
            // name, so a caller can parse both with the same head logic.
            string returnString = "<Integration><TimeDayReport>" +
                "<Head><ErrCode>" + ErrCode
                + "</ErrCode><ErrMsg>" + ErrMsg +
                "</ErrMsg><TotalPage>" + TotalPage +
                "</TotalPage><CurrentPage>" + PageIdx +
                "</CurrentPage><TotalRecord>" + TotalRecord
                + "</TotalRecord></Head><Body>"
                + bodyString + "</Body></TimeDayReport></Integration>";

            // The full XML is logged before it is returned. With large pages, each call adds a
            // correspondingly large log entry.
            ErrorLog.Write("TimeDayReport,output:" + returnString);
            return returnString;
        }
    }
}
