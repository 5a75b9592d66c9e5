/*
 * Exposes ASMX web methods, as part of the AccessWS service, that answer with XML strings shaped
 * as Integration, then a per-method element, then Head (ErrCode, ErrMsg) and usually Body. Every
 * method here except GetVersion follows one path: log the inputs, store the connection string from
 * app settings in the shared BusinessConfigObject, check DataCatch.ValidateSuppportWebService,
 * verify ValidCode against AppKey and TimeStamp with ValidateMD5, then call
 * ServiceFactory.CommQueryBLL and log the reply. The methods decode per-line special-date flag
 * tables into date lists, return a fixed version, add, delete or replace a person's direct or
 * visit floor access and push parameters to devices, list a person's lift access, and write a door
 * password into a DPU configuration before sending a command over TCP. A switched-off service
 * gives -99 and a bad ValidCode gives -2; other codes come from the data returned.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using Integration.Business.Business.Common;
using Integration.Business;
using Integration.Interface.Business;
using AopSdk;
using UAF;
using System.IO.Compression;
using System.Security.Cryptography;
using MADTL.UI;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {

        #region PC

        /// <summary>
        /// 获取特定时段数据
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetSpecilaDates(string AppKey, string TimeStamp, string ValidCode)
        {

            // Logs the raw inputs, ValidCode included, before any check, so rejected calls are
            // traced as well.
            ErrorLog.Write("GetSpecilaDates,input" + ",AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",ValidCode：" + ValidCode);

            // Stores the ConnectString app setting in BusinessConfigObject before any data call in
            // this method; if the setting is missing, Trim throws before any reply is built.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode stays "0" unless a step below sets it; this method uses -99 for a
            // switched-off service, -2 for a failed ValidCode check and -1 when no rows come back.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string Body = string.Empty;
            string BodyElement;
            string UserName = string.Empty;

            // Holds the SpecialDates blob of the current row; the loops below read 768 bytes from
            // it, 384 for this year and 384 for next year.
            byte[] bt = null;

            // When the service switch is off, ValidCode is not checked and no data is read; the
            // reply carries -99.
            if (DataCatch.ValidateSuppportWebService())
            {

                // ValidateMD5 also outputs a user name; a failed check yields -2 and the query
                // below is skipped.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {

                    if (ErrCode == "0")
                    {
                        // Each returned row must carry LineID, DpuID and a SpecialDates byte
                        // array; one Item element is produced per row.
                        DataTable GetData = ServiceFactory.CommQueryBLL.GetSpecialDates();

                        if (GetData != null && GetData.Rows.Count > 0)
                        {
                            // Each grid is 12 months by 32 day slots; slot [i, j] holds the flag
                            // byte for month i+1, day j+1. AutoH1 is filled for the current year
                            // and AutoH2 for the next year.
                            int[,] AutoH1 = new int[12, 32];
                            int[,] AutoH2 = new int[12, 32];

                            // These seven strings collect comma-separated date lists for the flags
                            // H1 to H7; they are cleared at the start of every row so rows never
                            // share dates.
                            string AutoH1_1 = string.Empty;
                            string AutoH1_2 = string.Empty;
                            string AutoH2_1 = string.Empty;
                            string AutoH2_2 = string.Empty;
                            string AutoH3_1 = string.Empty;
                            string AutoH3_2 = string.Empty;
                            string AutoH4_1 = string.Empty;

                            string strYear = string.Empty;

                            for (int row = 0; row < GetData.Rows.Count; row++)
                            {
                                AutoH1_1 = string.Empty;
                                AutoH1_2 = string.Empty;
                                AutoH2_1 = string.Empty;
                                AutoH2_2 = string.Empty;
                                AutoH3_1 = string.Empty;
                                AutoH3_2 = string.Empty;
                                AutoH4_1 = string.Empty;

                                // The column value is cast straight to byte[]; a blob shorter than
                                // 768 bytes makes the copy loops throw IndexOutOfRangeException.
                                bt = (byte[])GetData.Rows[row]["SpecialDates"];

                                for (int i1 = 0; i1 < 12; i1++)
                                {
                                    for (int j1 = 0; j1 < 32; j1++)
                                    {
                                        // Bytes 0 to 383 fill the current-year grid month by
                                        // month: month index i1 starts at offset i1*32, so May (i1
                                        // = 4), day 3 (j1 = 2) reads byte 130.
                                        AutoH1[i1, j1] = bt[i1 * 32 + j1];
                                    }
                                }

                                for (int i2 = 0; i2 < 12; i2++)
                                {
                                    for (int j2 = 0; j2 < 32; j2++)
                                    {
                                        // Bytes 384 to 767 fill the next-year grid with the same
                                        // layout, so the same May 3 slot reads byte 384 + 130 =
                                        // 514.
                                        AutoH2[i2, j2] = bt[384 + i2 * 32 + j2];
                                    }
                                }

                                #region 当年

                                DateTime now = DateTime.Now;
                                // The year comes from the server clock at call time; the blob
                                // itself carries no year, so the same blob yields different dates
                                // in different years.
                                strYear = now.Year.ToString();

                                for (int i = 0; i <= AutoH1.GetUpperBound(0); i++)
                                {
                                    for (int j = 0; j <= AutoH1.GetUpperBound(1); j++)
                                    {
                                        // Each flag byte becomes a binary string padded to seven
                                        // characters; the last character (position 6) feeds H1 and
                                        // the first (position 0) feeds H7. For example, if
                                        // DecimalToBinary(5) gives "101", the padded string is
                                        // "0000101", so positions 6 and 4 are set and the date
                                        // joins H1 and H3.
                                        string h = StringUnit.DecimalToBinary(AutoH1[i, j]).PadLeft(7, '0');

                                        if (h.Substring(6, 1) == "1")
                                        {
                                            // Dates are written as year-month-day with no zero
                                            // padding, straight from the indices and with no
                                            // calendar check; with year Y, slot [0, 4] is written
                                            // as Y-1-5, and every one of the 32 slots in a month
                                            // is emitted when its flag is set.
                                            AutoH1_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(5, 1) == "1")
                                        {
                                            AutoH1_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(4, 1) == "1")
                                        {
                                            AutoH2_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(3, 1) == "1")
                                        {
                                            AutoH2_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(2, 1) == "1")
                                        {
                                            AutoH3_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(1, 1) == "1")
                                        {
                                            AutoH3_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(0, 1) == "1")
                                        {
                                            AutoH4_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                    }
                                }
                                #endregion
                                #region 明年

                                // The clock is read again and moved one year ahead; the next-year
                                // dates are appended to the same seven lists, so each H element
                                // lists this year's dates first and next year's after them.
                                now = DateTime.Now;
                                now = now.AddYears(1);

                                strYear = now.Year.ToString();

                                for (int i = 0; i <= AutoH2.GetUpperBound(0); i++)
                                {
                                    for (int j = 0; j <= AutoH2.GetUpperBound(1); j++)
                                    {
                                        string h = StringUnit.DecimalToBinary(AutoH2[i, j]).PadLeft(7, '0');

                                        if (h.Substring(6, 1) == "1")
                                        {
                                            AutoH1_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(5, 1) == "1")
                                        {
                                            AutoH1_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(4, 1) == "1")
                                        {
                                            AutoH2_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(3, 1) == "1")
                                        {
                                            AutoH2_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(2, 1) == "1")
                                        {
                                            AutoH3_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(1, 1) == "1")
                                        {
                                            AutoH3_2 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                        if (h.Substring(0, 1) == "1")
                                        {
                                            AutoH4_1 += strYear + "-" + (i + 1).ToString() + "-" + (j + 1).ToString() + ",";
                                        }
                                    }
                                }
                                #endregion

                                // Removes the trailing comma left by the last appended date; a
                                // list with no dates stays empty.
                                if (AutoH1_1.Length > 0) AutoH1_1 = AutoH1_1.Substring(0, AutoH1_1.Length - 1);
                                if (AutoH1_2.Length > 0) AutoH1_2 = AutoH1_2.Substring(0, AutoH1_2.Length - 1);
                                if (AutoH2_1.Length > 0) AutoH2_1 = AutoH2_1.Substring(0, AutoH2_1.Length - 1);
                                if (AutoH2_2.Length > 0) AutoH2_2 = AutoH2_2.Substring(0, AutoH2_2.Length - 1);
                                if (AutoH3_1.Length > 0) AutoH3_1 = AutoH3_1.Substring(0, AutoH3_1.Length - 1);
                                if (AutoH3_2.Length > 0) AutoH3_2 = AutoH3_2.Substring(0, AutoH3_2.Length - 1);
                                if (AutoH4_1.Length > 0) AutoH4_1 = AutoH4_1.Substring(0, AutoH4_1.Length - 1);

                                // Body keeps growing across rows, one Item per row, with LineID
                                // and DpuID copied from the row as text and H1 to H7 holding the
                                // finished lists.
                                Body += "<Item>" +
                                        "<LineID>" + GetData.Rows[row]["LineID"].ToString() + "</LineID>" +
                                        "<DpuID>" + GetData.Rows[row]["DpuID"].ToString() + "</DpuID>" +
                                        "<H1>" + AutoH1_1 + "</H1>" +
                                        "<H2>" + AutoH1_2 + "</H2>" +
                                        "<H3>" + AutoH2_1 + "</H3>" +
                                        "<H4>" + AutoH2_2 + "</H4>" +
                                        "<H5>" + AutoH3_1 + "</H5>" +
                                        "<H6>" + AutoH3_2 + "</H6>" +
                                        "<H7>" + AutoH4_1 + "</H7>" +
                                        "</Item>";
                            }

                            if (Body.Length > 0)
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
                            // A null or empty result gives -1 with an empty Body.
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


            // Every path, including the rejected ones, returns this same envelope; Body is empty
            // unless rows were found.
            BodyElement = "<Integration><GetSpecilaDates><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></GetSpecilaDates></Integration>";

            // The whole reply is logged, so long date lists give equally long log lines.
            ErrorLog.Write("GetSpecilaDates,output:" + BodyElement);
            return BodyElement;

        }

        /// <summary>
        /// 获取最新版本
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetVersion()
        {

            // Needs no AppKey or ValidCode and does no logging or database access; the version
            // text is a fixed literal in the reply.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string Body = string.Empty;
            string BodyElement;


                if (ErrCode == "0")
                {
                    Body = "<Item>" +
                            "<Version>4.9.0.250304</Version>" +
                            "</Item>";

                    if (Body.Length > 0)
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

            // Same envelope as the other methods, under a GetVersion element.
            BodyElement = "<Integration><GetVersion><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></GetVersion></Integration>";
            return BodyElement;

        }

        /// <summary>
        /// 直接到达楼层
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="OperateType">1、增加楼层 2、删除楼层 3、替换楼层</param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="LineID">线路ID</param>
        /// <param name="DpuID">DPU ID</param>
        /// <param name="DotID">DOT ID</param>
        /// <param name="LiftAccess">楼层ID</param>
        /// <returns></returns>
        [WebMethod]
        public string SetPersonnelDirectFloorLift(string AppKey, string TimeStamp, int OperateType, int PersonnelID, int LineID, int DpuID,
                                                  int DotID, int LiftAccess, string ValidCode)
        {
            // The flow is: service switch and ValidCode checks, then the operator's per-dot
            // permission check, then the floor update whose status is mapped to reply codes, then
            // a parameter push to the devices on success.
            string BodyElement = string.Empty;

            // Every input except OperateType is logged in clear, ValidCode included.
            ErrorLog.Write("SetPersonnelDirectFloorLift,input" + "，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() +
                            "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", LiftAccess:" + LiftAccess.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    DataRow[] drVistors = null;
                    DataTable dtOperator = null;

                    #region 权限判断
                    // The permission check runs only for a non-blank AppKey whose validated user
                    // name differs, ignoring case, from BusinessConfigObject.SuperUserName; a
                    // blank AppKey or the super user skips it.
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//不是超级管理员才做这样的权限判断
                    {
                        // The operator's rights come back as rows keyed by LineID, DpuID and
                        // DotID; the caller must hold the exact triple asked for, and an empty or
                        // null rights table denies every dot.
                        dtOperator = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtOperator != null && dtOperator.Rows.Count > 0)
                        {
                            // The filter is built from the three integers, e.g. LineID 1, DpuID 2,
                            // DotID 3 gives "LineID=1 and DpuID=2 and DotID=3".
                            drVistors = dtOperator.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                            if (drVistors.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this dot";
                        }
                    }
                    #endregion

                    // Only a call that passed, or skipped, the permission check reaches the
                    // update.
                    if (ErrCode == "0")
                    {
                        DataTable GetData = null;
                        // For a replace (OperateType 3) the person's security group details are
                        // read before the update, so the state prior to the change is what later
                        // goes to AutoDownLoadDPUParameter.
                        if (OperateType == 3)
                        {
                            GetData = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }

                        // The update reports its outcome in the status column of the first row; 0
                        // is success and 1 to 5 map to -2 to -6.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGDirectFloorDetail(PersonnelID, LineID, DpuID, DotID, LiftAccess, OperateType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string error = dt.Rows[0]["status"].ToString();
                            // A status outside 0 to 5 matches no branch, which leaves ErrCode 0
                            // with an empty ErrMsg.
                            if (error == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";

                                // After an add or delete, the person's parameters are pushed
                                // through AutoDownLoadPersonDPUParameter with the arguments 1 and
                                // null.
                                if (OperateType == 1 || OperateType == 2)
                                {
                                    GetData = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                }
                                else
                                {
                                    // Any other OperateType, including 3, pushes parameters for
                                    // the given line and DPU with the table read before the
                                    // update; for values other than 3 that table is still null.
                                    AutoDownLoadDPUParameter(AppKey, PersonnelID, GetData, LineID, DpuID);
                                }
                            }
                            else if (error == "1")
                            {
                                // These codes overlap with the checks above: -2 also means an
                                // invalid ValidCode and -3 also means no permission for the dot,
                                // so only ErrMsg tells them apart.
                                ErrCode = "-2";
                                ErrMsg = "message：person already have this access";
                            }
                            else if (error == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：person is not exist";
                            }
                            else if (error == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (error == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this floor ID is not exist";
                            }
                            else if (error == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：person don't have this access";
                            }
                        }
                        else
                        {
                            // A null or empty result from the update gives -1.
                            ErrCode = "-1";
                            ErrMsg = "message：failure";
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

            // This reply has a Head but no Body element.
            BodyElement = "<Integration><SetPersonnelDirectFloorLift><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetPersonnelDirectFloorLift></Integration>";

            ErrorLog.Write("SetPersonnelDirectFloorLift,output:" + BodyElement);
            return BodyElement;
        }

        /// <summary>
        /// 到访楼层
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="OperateType">1、增加楼层 2、删除楼层 3、替换楼层</param>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="LineID">线路ID</param>
        /// <param name="DpuID">DPU ID</param>
        /// <param name="DotID">DOT ID</param>
        /// <param name="LiftAccess">楼层ID</param>
        /// <returns></returns>
        [WebMethod]
        public string SetPersonnelVisitFloorLift(string AppKey, string TimeStamp, int OperateType, int PersonnelID, int LineID, int DpuID,
                                         int DotID, int LiftAccess, string ValidCode)
        {
            // Same flow, permission rule and reply codes as SetPersonnelDirectFloorLift; only the
            // update call differs, writing visit-floor access instead of direct-floor access.
            string BodyElement = string.Empty;

            ErrorLog.Write("SetPersonnelVisitFloorLift,input" + "，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() +
                            "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", LiftAccess:" + LiftAccess.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {

                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    DataRow[] drVistors = null;
                    DataTable dtOperator = null;

                    #region 权限判断
                    // Skipped for a blank AppKey or for the super user name, compared ignoring
                    // case, exactly as in the direct-floor method.
                    if (AppKey.Trim().Length > 0 && UserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())//不是超级管理员才做这样的权限判断
                    {
                        dtOperator = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (dtOperator != null && dtOperator.Rows.Count > 0)
                        {
                            // The caller must hold the exact LineID, DpuID and DotID triple; no
                            // matching row gives -3.
                            drVistors = dtOperator.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                            if (drVistors.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this dot";
                        }
                    }
                    #endregion

                    if (ErrCode == "0")
                    {

                        DataTable GetData = null;
                        // A replace snapshots the group details before the update so the
                        // pre-change state reaches AutoDownLoadDPUParameter.
                        if (OperateType == 3)
                        {
                            GetData = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }

                        // SetPersonATGVisitFloorDetail reports its outcome in the status column of
                        // the first row, mapped to the same codes as the direct-floor method.
                        DataTable dt = ServiceFactory.CommQueryBLL.SetPersonATGVisitFloorDetail(PersonnelID, LineID, DpuID, DotID, LiftAccess, OperateType);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string error = dt.Rows[0]["status"].ToString();
                            if (error == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";

                                // Add and delete push the person's parameters; every other
                                // OperateType takes the DPU push below.
                                if (OperateType == 1 || OperateType == 2)
                                {
                                    GetData = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                }
                                else
                                {
                                    // For OperateType 3 this passes the table read before the
                                    // update; for values other than 1, 2 or 3 it passes null.
                                    AutoDownLoadDPUParameter(AppKey, PersonnelID, GetData, LineID, DpuID);
                                }
                            }
                            else if (error == "1")
                            {
                                ErrCode = "-2";
                                ErrMsg = "message：person already have this access";
                            }
                            else if (error == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：person is not exist";
                            }
                            else if (error == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (error == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this floor ID is not exist";
                            }
                            else if (error == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：person don't have this access";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：failure";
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

            // As with the direct-floor method, the reply has a Head but no Body.
            BodyElement = "<Integration><SetPersonnelVisitFloorLift><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetPersonnelVisitFloorLift></Integration>";

            ErrorLog.Write("SetPersonnelVisitFloorLift,output:" + BodyElement);
            return BodyElement;
        }

        /// <summary>
        /// 人员直达楼层列表信息查询
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="PersonnelID"></param>
        /// <returns></returns>
        [WebMethod]
        public string QryPersonnelAccessLiftList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // Only the service switch and ValidCode are checked; unlike the floor setters there is
            // no per-dot operator permission filter.
            string BodyElement = string.Empty;

            ErrorLog.Write("QryPersonnelAccessLiftList,input" + "，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() +
                             ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;

            string Body = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    // Each row is expected to carry LineID, DpuID, DotID, DoorATG, FloorID and
                    // FloorName.
                    DataTable GetData = ServiceFactory.CommQueryBLL.GetPersonAccessLiftList(PersonnelID);
                    if (GetData != null && GetData.Rows.Count > 0)
                    {
                        for (int i = 0; i < GetData.Rows.Count; i++)
                        {
                            //如果楼层数据异常，忽略该项输出
                            try
                            {
                                // A row whose columns cannot be read throws inside the try, is
                                // logged and left out, so the reply can hold fewer Items than rows
                                // while ErrCode stays 0. BuildingName and FloorName are both read
                                // from the FloorName column, and DoorAccess from DoorATG.
                                Body += "<Item>" +
                                "<LineID>" + GetData.Rows[i]["LineID"].ToString() + "</LineID>" +
                                "<DpuID>" + GetData.Rows[i]["DpuID"].ToString() + "</DpuID>" +
                                "<DotID>" + GetData.Rows[i]["DotID"].ToString() + "</DotID>" +
                                "<DoorAccess>" + GetData.Rows[i]["DoorATG"].ToString() + "</DoorAccess>" +
                                "<BuildingName>" + GetData.Rows[i]["FloorName"].ToString() + "</BuildingName>" +
                                "<FloorID>" + GetData.Rows[i]["FloorID"].ToString() + "</FloorID>" +
                                "<FloorName>" + GetData.Rows[i]["FloorName"].ToString() + "</FloorName>" +
                                "</Item>";
                            }
                            catch(Exception ex) {
                                ErrorLog.Write("QryPersonnelAccessLiftList,exception:" + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        // No rows still yields ErrCode 0 with an empty ErrMsg and one empty Item,
                        // so a null result and an empty list look the same to the caller.
                        Body += "<Item>" +
                            "</Item>";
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

            // On success ErrMsg is left empty; only the rejection paths fill it.
            BodyElement = "<Integration><QryPersonnelAccessLiftList><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + Body + "</Body></QryPersonnelAccessLiftList></Integration>";

            ErrorLog.Write("QryPersonnelAccessLiftList,output:" + BodyElement);
            return BodyElement;
        }

        /// <summary>
        /// 高客人员卡可通行的B1梯控开门密码设置
        /// </summary>
        /// <param Name="AppKey">AppKey</param>
        /// <param Name="TimeStamp">操作时间</param>
        /// <param Name="LineID">线路ID</param>
        /// <param Name="DpuID">DPU ID</param>
        /// <param Name="DotID">梯控设备DOT</param>
        /// <param Name="Password">梯控开门密码</param>
        /// <param Name="ValidCode">MD5 value (AppKey+TimeStamp)</param>
        /// <returns></returns>
        [WebMethod]

        public string SetDoorProperties(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Password, string ValidCode)
        {
            // The password is masked in the log; the other inputs, ValidCode included, are logged
            // as given.
            ErrorLog.Write("SetDoorProperties,input" + "，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，LineID:" + LineID.ToString() +
                            "，DpuID:" + DpuID.ToString() + "，DotID:" + DotID.ToString() + "，Password:" + "******" + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            String BodyElement = "";

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string UserName = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out UserName))
                {
                    // Reads the DPU configuration view filtered by lineid and dpuid; the first row
                    // supplies the door count and the doorcfg byte array.
                    QueryModel model = new QueryModel("v_ws_GetDpuCFG");
                    model.Add("lineid", LineID);
                    model.Add("dpuid", DpuID);

                    DataTable dt = ServiceFactory.CommQueryBLL.GetData(model);
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        // doorcount is parsed with int.Parse, so a null or non-numeric value
                        // throws.
                        int htDoorCount = int.Parse(dt.Rows[0]["doorcount"].ToString());
                        byte[] DotArray = (byte[])dt.Rows[0]["doorcfg"];
                        // Each DOT owns a 32-byte block in doorcfg and the password sits in bytes
                        // 10 to 13 of it; DotID must lie in 1..doorcount and the block's byte 13
                        // must lie inside the array, e.g. DotID 2 needs index 45.
                        if (DotID < 1 || DotID > htDoorCount || DotArray == null || (DotID - 1) * 32 + 13 >= DotArray.Length)
                        {
                            ErrCode = "-4";
                            ErrMsg = "message：not exist this dot";
                        }
                        else
                        {
                        // The password is padded to eight digits and split into four two-character
                        // pairs, each parsed by HexToDecimal, so the digits are packed two per
                        // byte. If HexToDecimal reads hex, 1234 gives "00001234" and the bytes
                        // 0x00, 0x00, 0x12, 0x34. A value longer than eight characters contributes
                        // only its first eight.
                        string pwdString = Password.ToString().PadLeft(8, '0');
                        DotArray[(DotID - 1) * 32 + 10] = (byte)StringUnit.HexToDecimal(pwdString.Substring(0, 2));
                        DotArray[(DotID - 1) * 32 + 11] = (byte)StringUnit.HexToDecimal(pwdString.Substring(2, 2));
                        DotArray[(DotID - 1) * 32 + 12] = (byte)StringUnit.HexToDecimal(pwdString.Substring(4, 2));
                        DotArray[(DotID - 1) * 32 + 13] = (byte)StringUnit.HexToDecimal(pwdString.Substring(6, 2));

                        // The changed array is written back for the whole DPU before any device is
                        // told; only an error of 0 leads on to the TCP command. A nonzero error or
                        // empty result matches no branch, and the reply keeps ErrCode 0 with an
                        // empty ErrMsg.
                        DataTable SetRtn = ServiceFactory.CommQueryBLL.updateDpuCFG(LineID, DpuID, DotArray);
                        if (SetRtn != null && SetRtn.Rows.Count > 0)
                        {
                            string error = SetRtn.Rows[0]["error"].ToString();
                            if (error == "0")
                            {
                                // The client is prepared by Socket.GetTcpClient and then logged in
                                // with AppKey and the login password stored for it; a failed login
                                // gives -3.
                                TcpClient tcpClient = new TcpClient();
                                Socket.GetTcpClient(tcpClient);

                                string AppPassword = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);

                                if (Socket.LoginSphinx(tcpClient, AppKey, AppPassword))
                                {
                                    ErrorLog.Write("GetTcpClient,连接开始5");
                                    // The line's LocalName goes into the command block; it stays
                                    // empty when the line is not found.
                                    DataTable dtLines = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                    string _LocalName = string.Empty;
                                    if (dtLines != null && dtLines.Rows.Count > 0)
                                    {
                                        _LocalName = dtLines.Rows[0]["LocalName"].ToString();
                                    }

                                    // OpenType is one bit chosen by DotID, doubling from 0x40 for
                                    // DOT 1 to 0x2000 for DOT 8, i.e. 0x40 shifted left by DotID
                                    // minus 1; DotID 3 gives 0x100. A DotID above 8 keeps the
                                    // starting 0x40.
                                    ulong OpenType = 0x40;
                                    switch (DotID)
                                    {
                                        case 1:
                                            OpenType = 0x40;
                                            break;
                                        case 2:
                                            OpenType = 0x80;
                                            break;
                                        case 3:
                                            OpenType = 0x100;
                                            break;
                                        case 4:
                                            OpenType = 0x200;
                                            break;
                                        case 5:
                                            OpenType = 0x400;
                                            break;
                                        case 6:
                                            OpenType = 0x800;
                                            break;
                                        case 7:
                                            OpenType = 0x1000;
                                            break;
                                        case 8:
                                            OpenType = 0x2000;
                                            break;
                                        default:
                                            break;
                                    }

                                    // Socket.Combination reads these values by position: 8u,
                                    // OpenType, LineID, DpuID, six zeros, this host's name, the
                                    // line's LocalName and an empty string, so reordering them
                                    // changes the block that is sent.
                                    Object[] ob = { 8u, OpenType, LineID, DpuID, 0, 0, 0, 0, 0, 0,
                                                Dns.GetHostName(),_LocalName,"" };
                                    ErrorLog.Write("SetDoorProperties,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString());
                                    Socket.TCommBlock CommInfo = Socket.Combination(ob);
                                    Byte[] outbytes = Socket.StructToBytes(CommInfo);

                                    // The block is written once and no answer is read; success is
                                    // reported as soon as the write returns, and the client is
                                    // closed afterwards.
                                    NetworkStream ns = tcpClient.GetStream();
                                    ns.Write(outbytes, 0, outbytes.Length);

                                    ErrCode = "0";
                                    ErrMsg = "success";
                                    tcpClient.Close();

                                    // The operator log entry is written only after the command was
                                    // sent, tagged with this host's name.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "SetDoorProperties", LineID, DpuID, DotID, Dns.GetHostName());

                                }
                                else
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：login access system failure";
                                }

                            }
                        }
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

            // Like the floor setters, this reply carries only a Head.
            BodyElement = "<Integration><SetDoorProperties><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetDoorProperties></Integration>";

            ErrorLog.Write("SetDoorProperties,output:" + BodyElement);
            return BodyElement;

        }

        #endregion

    }
}
