/*
 * Serves SOAP web methods for an access-control integration: listing controllers and their dots,
 * renaming a dot, and sending a status change for one dot to the access system over TCP. Each
 * method sets the connection string from the ConnectString app setting, then passes the same gates
 * in order: ValidateSuppportWebService (error -99), ValidateMD5, which also returns the caller's
 * user name (error -2), and an operator access-rights lookup keyed by AppKey that only a non-super
 * user must pass (error -3). Every reply is an XML string built by hand, shaped as Integration,
 * then the method name, then a Head with ErrCode and ErrMsg. The query methods add a Body of Item
 * elements.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using System.Data;
using MADTL.Model;
using MADTL.UI;
using System.Security.Cryptography;
using System.Net.Sockets;
using MADTL.Tools;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Web.Script.Serialization;
using Integration.Interface.Business.DataSyncService;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// Summary description for AccessWS
    /// </summary>
    public partial class AccessWS : System.Web.Services.WebService
    {
        #region Get access controllers
        /// <summary>
        /// Get access Controller
        /// </summary>
        /// <param name="AppKey">相应系统登录用户名</param>
        /// <param name="TimeStamp">访问WS的时间戳</param>
        /// <param name="LineID">线路ＩＤ</param>
        /// <param name="DpuID">控制器ＩＤ</param>
        /// <param name="ValidCode">业务标识码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetControllers(string AppKey, string TimeStamp, int LineID, int DpuID, string ValidCode)
        {
            //读取连接数据
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            // ErrCode starts at "0" and serves as the success flag: each later stage runs only
            // while it is still "0", and the last stage to set it decides the reply.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sUserName = string.Empty;
            // ret_param collects the Item elements that go inside Body; it stays empty on every
            // early return and on every refusal.
            string ret_param = string.Empty;
            string wsResult;


            // Because this check runs first, a service-level refusal (-99) is reported even when
            // ValidCode is also bad; both refusals return at once with an empty Body.
            if (Business.DataCatch.ValidateSuppportWebService() == false)
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                wsResult = "<Integration><GetControllers><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllers></Integration>";
                return wsResult;
            }

            // ValidateMD5 receives AppKey, TimeStamp and ValidCode and hands back sUserName, which
            // the super-user comparisons below use instead of AppKey itself.
            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sUserName) == false)
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
                wsResult = "<Integration><GetControllers><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllers></Integration>";
                return wsResult;
            }

            // dtOperatorsAccessRights stays null for the super user or for a blank AppKey. The row
            // loop below treats a null table as granting nothing, so with a blank AppKey only a
            // super-user sUserName yields rows.
            DataTable dtOperatorsAccessRights = null;
            DataRow[] dtr = null;
            if (AppKey.Trim().Length > 0)
            {
                // Both names are upper-cased before comparing, so the super-user match ignores
                // case; the super user skips the rights lookup entirely.
                if (sUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    dtOperatorsAccessRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                    if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                    {
                        // With both IDs at 0 there is no pre-check; the per-row filter further
                        // down still drops controllers the operator has no right on.
                        if (LineID != 0 || DpuID != 0)
                        {
                            // Only positive IDs enter the filter. LineID 3 with DpuID 0 gives
                            // "LineID=3", and LineID 3 with DpuID 7 gives "LineID=3 and DpuID=7".
                            // Negative IDs add nothing, so a request with only negative IDs skips
                            // this check.
                            string sFilter = string.Empty;
                            if (LineID > 0)
                            {
                                sFilter = "LineID=" + LineID.ToString();
                            }

                            if (DpuID > 0)
                            {
                                sFilter += string.IsNullOrEmpty(sFilter) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                            }
                            if (!string.IsNullOrEmpty(sFilter))
                            {
                                dtr = dtOperatorsAccessRights.Select(sFilter);
                                // No match means the operator has no right on the requested line
                                // or controller, so the controller query never runs and the reply
                                // carries -3.
                                if (dtr.Length == 0)
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：don't have permission to operate the controller";
                                }
                            }
                        }
                    }
                    else
                    {
                        // An operator with no rights rows at all is refused, whatever IDs were
                        // asked for.
                        ErrCode = "-3";
                        ErrMsg = "message：don't have permission to operate the controller";
                    }
                }
            }

            if (ErrCode == "0")
            {
                // The controller query gets the raw LineID and DpuID, and each row it returns is
                // checked again against the rights table.
                DataTable dtControllers = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                if (dtControllers != null && dtControllers.Rows.Count > 0)
                {
                    // dr lives outside the loop and is overwritten for a row only when a rights
                    // table exists; otherwise it stays null and only the super-user test can pass.
                    DataRow[] dr = null;
                    for (int i = 0; i < dtControllers.Rows.Count; i++)
                    {
                        // Each row has its own try, so an exception on one row is logged and the
                        // loop moves on to the next row instead of failing the whole reply.
                        try
                        {
                            if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                            {
                                // The row passes only on an exact match of both its LineID and its
                                // DpuID. For example, a row with LineID 3 and DpuID 7 builds the
                                // filter "LineID=3 and DpuID=7".
                                dr = dtOperatorsAccessRights.Select("LineID=" + dtControllers.Rows[i]["LineID"].ToString() + " and DpuID=" + dtControllers.Rows[i]["DpuID"].ToString());
                            }
                            if (sUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))
                            {
                                string sModelID = string.Empty;
                                // modelid is read inside its own try, so a table without that
                                // column still produces an Item, with an empty ModelID.
                                try
                                {
                                    sModelID = dtControllers.Rows[i]["modelid"].ToString();
                                }
                                catch { }

                                ret_param += "<Item>";
                                ret_param += "<LineID>" + dtControllers.Rows[i]["LineID"].ToString() + "</LineID>";
                                // Name columns go through StringUnit.GetXmlValue before insertion.
                                // The other columns, including PeerIP sent as DpuIP, are inserted
                                // as their ToString text.
                                ret_param += "<LineName>" + StringUnit.GetXmlValue(dtControllers.Rows[i]["LineName"].ToString()) + "</LineName>";
                                ret_param += "<DpuID>" + dtControllers.Rows[i]["DpuID"].ToString() + "</DpuID>";
                                ret_param += "<DoorCount>" + dtControllers.Rows[i]["DoorCount"].ToString() + "</DoorCount>";
                                ret_param += "<DpuType>" + dtControllers.Rows[i]["DpuType"].ToString() + "</DpuType>";
                                ret_param += "<Model>" + dtControllers.Rows[i]["Model"].ToString() + "</Model>";
                                ret_param += "<ModelID>" + sModelID + "</ModelID>";
                                ret_param += "<Version>" + dtControllers.Rows[i]["Version"].ToString() + "</Version>";
                                ret_param += "<DpuName>" + StringUnit.GetXmlValue(dtControllers.Rows[i]["DpuName"].ToString()) + "</DpuName>";
                                ret_param += "<DpuIP>" + dtControllers.Rows[i]["PeerIP"].ToString() + "</DpuIP>";
                                ret_param += "<HostName>" + StringUnit.GetXmlValue(dtControllers.Rows[i]["HostName"].ToString()) + "</HostName>";
                                ret_param += "<IsLiftCtrl>" + dtControllers.Rows[i]["IsLiftCtrl"].ToString() + "</IsLiftCtrl>";
                                ret_param += "<IsTimeCtrl>" + dtControllers.Rows[i]["IsTimeCtrl"].ToString() + "</IsTimeCtrl>";
                                ret_param += "<IsLinkCtrl>" + dtControllers.Rows[i]["IsLinkCtrl"].ToString() + "</IsLinkCtrl>";
                                ret_param += "<SupportTempCard>" + dtControllers.Rows[i]["SupportTempCard"].ToString() + "</SupportTempCard>";
                                ret_param += "<SupportSuperPIN>" + dtControllers.Rows[i]["SupportSuperPIN"].ToString() + "</SupportSuperPIN>";
                                ret_param += "<Connected>" + dtControllers.Rows[i]["Connected"].ToString() + "</Connected>";
                                ret_param += "<AddressName>" + dtControllers.Rows[i]["AddressName"].ToString() + "</AddressName>";
                                ret_param += "</Item>";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the exception message and the request IDs are logged; the row
                            // is not retried.
                            ErrorLog.Write("GetControllers,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString());
                        }
                    }
                    // The reply is a success only if at least one Item was built. A query whose
                    // rows were all filtered out by rights reports -1, just like an empty query.
                    if (ret_param.Trim().Length > 0)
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

            // Shared reply for every outcome that did not return early: success, -1 for no data,
            // or -3 from the rights check. Body is non-empty only on success.
            wsResult = "<Integration><GetControllers><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllers></Integration>";
            return wsResult;
        }
        #endregion

        #region Get dot information
        /// <summary>
        /// Get access Dot information
        /// </summary>
        /// <param name="AppKey">相应系统登录用户名</param>
        /// <param name="TimeStamp">访问WS的时间戳</param>
        /// <param name="LineID">线路ＩＤ</param>
        /// <param name="DpuID">控制器ＩＤ</param>
        /// <param name="DotID">门点ＩＤ</param>
        /// <param name="ValidCode">业务标识码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetControllerDots(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            //读取连接数据
            ErrorLog.Write("GetControllerDots,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，ValidCode：" + ValidCode);

            // The request, including ValidCode, was logged just above. From here on, the gates run
            // in the same order as in GetControllers.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sUserName = string.Empty;
            string ret_param = string.Empty;
            string wsResult;

            if (Business.DataCatch.ValidateSuppportWebService() == false)
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                wsResult = "<Integration><GetControllerDots><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots></Integration>";
                return wsResult;
            }

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sUserName) == false)
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
                wsResult = "<Integration><GetControllerDots><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots></Integration>";
                return wsResult;
            }

            DataTable dtOperatorsAccessRights = null;
            DataRow[] dtr = null;
            if (AppKey.Trim().Length > 0)
            {
                if (sUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    dtOperatorsAccessRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                    // Unlike GetControllers, this pre-check runs whenever the operator has rights
                    // rows, and DotID joins the filter. For example, LineID 3, DpuID 0 and DotID 5
                    // give "LineID=3 and DotID=5".
                    if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                    {
                        string sFilter = string.Empty;
                        if (LineID > 0)
                        {
                            sFilter = "LineID=" + LineID.ToString();
                        }

                        if (DpuID > 0)
                        {
                            sFilter += string.IsNullOrEmpty(sFilter) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                        }
                        if (DotID > 0)
                        {
                            sFilter += string.IsNullOrEmpty(sFilter) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                        }

                        if (!string.IsNullOrEmpty(sFilter))
                        {
                            dtr = dtOperatorsAccessRights.Select(sFilter);
                            if (dtr.Length == 0)
                            {
                                // A failed pre-check stops before the dot query, so no partial
                                // list is returned.
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：don't have permission to operate this dot";
                    }

                }
            }

            if (ErrCode == "0")
            {
                // The dot query takes all three IDs, and each returned row is then checked against
                // the operator's rights on its exact line, controller and dot.
                DataTable dt = ServiceFactory.CommQueryBLL.GetControllerDots(LineID, DpuID, DotID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] dr = null;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                            {
                                // The row filter uses the full triple, for example "LineID=3 and
                                // DpuID=7 and DotID=12". A right on the controller without a row
                                // for that dot does not reveal the dot.
                                dr = dtOperatorsAccessRights.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DpuID"].ToString() + " and DotID=" + dt.Rows[i]["DotID"].ToString());
                            }
                            if (sUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))
                            {
                                // These defaults survive when a column is missing or cannot be
                                // parsed: Visible true, DoorID empty, and SensorID, LockID and
                                // OpenButtonID all 0.
                                bool bVisible = true;
                                string sDoorID = string.Empty;
                                int iSensorID = 0;
                                int iLockID = 0;
                                int iOpenButtonID = 0;

                                int iIndex = 0;

                                // dottype is parsed outside any inner try. A missing or
                                // non-numeric value throws to the row catch before anything is
                                // appended, so that dot is left out of the reply.
                                iIndex = int.Parse(dt.Rows[i]["dottype"].ToString());
                                string sModelName = string.Empty;
                                int iModelID = 0;
                                try
                                {
                                    // A missing or blank modelid leaves iModelID at 0, and that 0
                                    // is still passed to getSensorID, getLockID and
                                    // getOpenButtonID below.
                                    iModelID = int.Parse(dt.Rows[i]["modelid"].ToString());
                                }
                                catch { }

                                try
                                {
                                    // bool.Parse accepts only the texts True or False, in any
                                    // case. A value such as 1 falls into the catch and leaves
                                    // Visible true.
                                    bVisible = bool.Parse(dt.Rows[i]["visible"].ToString());
                                }
                                catch { }

                                try
                                {
                                    sDoorID = dt.Rows[i]["doorid"].ToString();
                                }
                                catch { }

                                // Only a dot whose dottype is 1 gets sensor, lock and open-button
                                // IDs; every other type reports 0 for all three.
                                if (iIndex == 1)
                                {
                                    // Each lookup has its own try, so a failure in one leaves only
                                    // its own ID at 0 and does not affect the other two.
                                    try
                                    {
                                        iSensorID = getSensorID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                    }
                                    catch { }
                                    try
                                    {
                                        // doorcfg must hold a byte array. A DBNull there makes the
                                        // cast throw, which leaves LockID at 0; otherwise
                                        // getLockID receives the model, the dot ID and these
                                        // bytes.
                                        byte[] S = (byte[])dt.Rows[i]["doorcfg"];

                                        iLockID = getLockID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()), S);
                                    }
                                    catch { }
                                    try
                                    {
                                        iOpenButtonID = getOpenButtonID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                    }
                                    catch { }
                                }

                                ret_param += "<Item>";
                                ret_param += "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>";
                                ret_param += "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>";
                                ret_param += "<DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID>";
                                ret_param += "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName>";
                                ret_param += "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>";
                                ret_param += "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>";
                                ret_param += "<DotType>" + dt.Rows[i]["DotType"].ToString() + "</DotType>";
                                // Some output tags differ from their column names: DotST is sent
                                // as DotState and STHand as DotByHand.
                                ret_param += "<DotState>" + dt.Rows[i]["DotST"].ToString() + "</DotState>";
                                ret_param += "<DotByHand>" + dt.Rows[i]["STHand"].ToString() + "</DotByHand>";
                                ret_param += "<Visible>" + bVisible.ToString() + "</Visible>";
                                ret_param += "<DoorID>" + sDoorID + "</DoorID>";
                                ret_param += "<SensorID>" + iSensorID.ToString() + "</SensorID>";
                                ret_param += "<LockID>" + iLockID.ToString() + "</LockID>";
                                ret_param += "<OpenButtonID>" + iOpenButtonID.ToString() + "</OpenButtonID>";
                                ret_param += "<AddressName>" + dt.Rows[i]["AddressName"].ToString() + "</AddressName>";
                                ret_param += "</Item>";
                            }

                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetControllerDots,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }

                    // As in GetControllers, the reply is a success only when at least one dot
                    // passed the rights filter and became an Item.
                    if (!string.IsNullOrEmpty(ret_param.Trim()))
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

            wsResult = "<Integration><GetControllerDots><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots></Integration>";
            return wsResult;
        }
        #endregion

        #region Get dot information by doortype
        /// <summary>
        /// Get access Dot information
        /// </summary>
        /// <param name="AppKey">相应系统登录用户名</param>
        /// <param name="TimeStamp">访问WS的时间戳</param>
        /// <param name="LineID">线路ＩＤ</param>
        /// <param name="DpuID">控制器ＩＤ</param>
        /// <param name="DotID">门点ＩＤ</param>
        /// <param name="DotType">门点类型 1=门点 2=非门点</param>
        /// <param name="ValidCode">业务标识码</param>
        /// <returns></returns>
        [WebMethod]
        public string GetControllerDots2(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int DotType, string ValidCode)
        {
            // Works like GetControllerDots with one extra argument, DotType, which is handed to
            // the query only and is not part of any rights filter. This method also logs its full
            // reply before returning.
            ErrorLog.Write("GetControllerDots2,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，DotType：" + DotType.ToString() + "，ValidCode：" + ValidCode);

            //读取连接数据
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sUserName = string.Empty;
            string ret_param = string.Empty;
            string wsResult;

            if (Business.DataCatch.ValidateSuppportWebService() == false)
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                wsResult = "<Integration><GetControllerDots2><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots2></Integration>";
                return wsResult;
            }

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sUserName) == false)
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
                wsResult = "<Integration><GetControllerDots2><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots2></Integration>";
                return wsResult;
            }

            DataTable dtOperatorsAccessRights = null;
            DataRow[] dtr = null;
            if (AppKey.Trim().Length > 0)
            {
                if (sUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    dtOperatorsAccessRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                    if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                    {
                        // The pre-check ignores DotType. For example, LineID 3, DotID 5 and
                        // DotType 2 still check only "LineID=3 and DotID=5".
                        string sFilter = string.Empty;
                        if (LineID > 0)
                        {
                            sFilter = "LineID=" + LineID.ToString();
                        }

                        if (DpuID > 0)
                        {
                            sFilter += string.IsNullOrEmpty(sFilter) ? "DpuID=" + DpuID.ToString() : " and DpuID=" + DpuID.ToString();
                        }
                        if (DotID > 0)
                        {
                            sFilter += string.IsNullOrEmpty(sFilter) ? "DotID=" + DotID.ToString() : " and DotID=" + DotID.ToString();
                        }

                        if (!string.IsNullOrEmpty(sFilter))
                        {
                            dtr = dtOperatorsAccessRights.Select(sFilter);
                            if (dtr.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                    }
                    else
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：don't have permission to operate this dot";
                    }

                }
            }

            if (ErrCode == "0")
            {
                // DotType goes to this query alone, and the per-row rights check below is the same
                // triple match as in GetControllerDots.
                DataTable dt = ServiceFactory.CommQueryBLL.GetControllerDots2(LineID, DpuID, DotID, DotType);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] dr = null;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                            {
                                dr = dtOperatorsAccessRights.Select("LineID=" + dt.Rows[i]["LineID"].ToString() + " and DpuID=" + dt.Rows[i]["DpuID"].ToString() + " and DotID=" + dt.Rows[i]["DotID"].ToString());
                            }
                            if (sUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (dr != null && dr.Length > 0))
                            {
                                bool bVisible = true;
                                string sDoorID = string.Empty;
                                int iSensorID = 0;
                                int iLockID = 0;
                                int iOpenButtonID = 0;

                                int iIndex = 0;

                                // Whatever DotType was requested, the row's own dottype column
                                // decides whether the three extra IDs are computed, and a failed
                                // parse here skips the row.
                                iIndex = int.Parse(dt.Rows[i]["dottype"].ToString());
                                string sModelName = string.Empty;
                                int iModelID = 0;
                                try
                                {
                                    iModelID = int.Parse(dt.Rows[i]["modelid"].ToString());
                                }
                                catch { }

                                try
                                {
                                    bVisible = bool.Parse(dt.Rows[i]["visible"].ToString());
                                }
                                catch { }

                                try
                                {
                                    sDoorID = dt.Rows[i]["doorid"].ToString();
                                }
                                catch { }

                                if (iIndex == 1)
                                {
                                    try
                                    {
                                        iSensorID = getSensorID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                    }
                                    catch { }
                                    try
                                    {
                                        byte[] S = (byte[])dt.Rows[i]["doorcfg"];
                                        // getLockID is reached only when doorcfg casts to a byte
                                        // array and the row's DotID parses as an integer.
                                        iLockID = getLockID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()), S);
                                    }
                                    catch { }
                                    try
                                    {
                                        iOpenButtonID = getOpenButtonID(iModelID, int.Parse(dt.Rows[i]["DotID"].ToString()));
                                    }
                                    catch { }
                                }

                                ret_param += "<Item>";
                                ret_param += "<LineID>" + dt.Rows[i]["LineID"].ToString() + "</LineID>";
                                ret_param += "<LineName>" + StringUnit.GetXmlValue(dt.Rows[i]["LineName"].ToString()) + "</LineName>";
                                ret_param += "<DPUID>" + dt.Rows[i]["DPUID"].ToString() + "</DPUID>";
                                ret_param += "<DPUName>" + StringUnit.GetXmlValue(dt.Rows[i]["DPUName"].ToString()) + "</DPUName>";
                                ret_param += "<DotID>" + dt.Rows[i]["DotID"].ToString() + "</DotID>";
                                ret_param += "<DotName>" + StringUnit.GetXmlValue(dt.Rows[i]["DotName"].ToString()) + "</DotName>";
                                ret_param += "<DotType>" + dt.Rows[i]["DotType"].ToString() + "</DotType>";
                                ret_param += "<DotState>" + dt.Rows[i]["DotST"].ToString() + "</DotState>";
                                ret_param += "<DotByHand>" + dt.Rows[i]["STHand"].ToString() + "</DotByHand>";
                                ret_param += "<Visible>" + bVisible.ToString() + "</Visible>";
                                ret_param += "<DoorID>" + sDoorID + "</DoorID>";
                                ret_param += "<SensorID>" + iSensorID.ToString() + "</SensorID>";
                                ret_param += "<LockID>" + iLockID.ToString() + "</LockID>";
                                ret_param += "<OpenButtonID>" + iOpenButtonID.ToString() + "</OpenButtonID>";
                                ret_param += "<AddressName>" + dt.Rows[i]["AddressName"].ToString() + "</AddressName>";
                                ret_param += "</Item>";
                            }

                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("GetControllerDots2,exception:" + ex.Message + "，input：LineID " + LineID.ToString() + ",DpuID " + DpuID.ToString() + ",DotID " + DotID.ToString());
                        }
                    }

                    if (!string.IsNullOrEmpty(ret_param.Trim()))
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


            wsResult = "<Integration><GetControllerDots2><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ret_param + "</Body></GetControllerDots2></Integration>";

            // The whole reply, including every Item, goes to the log.
            ErrorLog.Write("GetControllerDots2,output:" + wsResult);

            return wsResult;
        }
        #endregion

        #region Save dot name
        /// <summary>
        /// Save dot name
        /// </summary>
        /// <param name="AppKey">相应系统登录用户名</param>
        /// <param name="TimeStamp">访问WS的时间戳</param>
        /// <param name="LineID">线路ＩＤ</param>
        /// <param name="DpuID">控制器ＩＤ</param>
        /// <param name="DotID">门点ＩＤ</param>
        /// <param name="DotName">门点名称</param>
        /// <param name="ValidCode">业务标识码</param>
        /// <returns></returns>
        [WebMethod]
        public string SetDotName(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string DotName, string ValidCode)
        {
            ErrorLog.Write("SetDotName,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，DotName：" + DotName + "，ValidCode：" + ValidCode);

            //读取连接数据
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sUserName = string.Empty;
            string ret_param = string.Empty;
            string wsResult;

            if (Business.DataCatch.ValidateSuppportWebService() == false)
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                // SetDotName replies carry only a Head, with no Body element, on every path.
                wsResult = "<Integration><SetDotName><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetDotName></Integration>";
                return wsResult;
            }

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sUserName) == false)
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
                wsResult = "<Integration><SetDotName><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetDotName></Integration>";
                return wsResult;
            }

            // Here the rights check needs a rights row for exactly the requested line, controller
            // and dot. Zeros are not wildcards: DotID 0 looks for a row with DotID=0.
            if (AppKey.Trim().Length > 0)
            {
                if (sUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                {
                    DataTable dtOperatorsAccessRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                    if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                    {
                        DataRow[] dtr = dtOperatorsAccessRights.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                        if (dtr.Length == 0)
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
            }

            //操作
            if (ErrCode == "0")
            {
                // The rename returns a result table, and the error column of its first row carries
                // the outcome.
                DataTable dtRes = ServiceFactory.CommQueryBLL.SetDotName(LineID, DpuID, DotID, DotName);
                if (dtRes != null && dtRes.Rows.Count > 0)
                {
                    string iErr = dtRes.Rows[0]["error"].ToString();
                    // Only "0" and "-1" are mapped. Any other value leaves ErrCode at "0" with
                    // ErrMsg empty.
                    switch (iErr)
                    {
                        case "0"://OK
                            ErrCode = "0";
                            ErrMsg = "SUCCESS";
                            break;
                        case "-1"://failed
                            ErrCode = "-1";
                            ErrMsg = "message：dot is not exist!";
                            break;
                    }
                }
                else
                {
                    // A null or empty result table is reported as -3, the same code a rights
                    // refusal uses; only ErrMsg tells the two apart.
                    ErrCode = "-3";
                    ErrMsg = "message：set failure!";
                }
            }

            wsResult = "<Integration><SetDotName><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetDotName></Integration>";

            // The reply is logged with the request logged on entry, so each call leaves a matching
            // pair of log lines.
            ErrorLog.Write("SetDotName,output:" + wsResult);

            return wsResult;
        }
        #endregion

        #region Change dot Status(OpenDoor) by operator
        /// <summary>
        /// Change dot Status(OpenDoor) by operator
        /// </summary>
        /// <param name="AppKey">相应系统登录用户名</param>
        /// <param name="TimeStamp">访问WS的时间戳</param>
        /// <param name="LineID">线路ＩＤ</param>
        /// <param name="DpuID">控制器ＩＤ</param>
        /// <param name="DotID">门点ＩＤ</param>
        /// <param name="Status">状态：OpenGrant:1,OpenRefuse:2,Close Normal:4,Close force	:5,Close alarm：6</param>
        /// <param name="BacktoNormal">是否正常:True,False（指常开）</param>
        /// <param name="ValidCode">业务标识码</param>
        /// <returns></returns>
        [WebMethod]
        public string ChangeOneDotStatus(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, int Status, bool BacktoNormal, string ValidCode)
        {
            ErrorLog.Write("GetTcpClient,begin1");
            ErrorLog.Write("ChangeOneDotStatus,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，LineID：" + LineID.ToString() + "，Controller ID：" + DpuID.ToString() + "，DotID：" + DotID.ToString() + "，Status：" + Status.ToString() + "，BacktoNormal：" + BacktoNormal.ToString() + "，ValidCode：" + ValidCode);
            //读取连接数据
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string sUserName = string.Empty;
            string strModel = string.Empty;
            // The client is created up front and is connected later by Socket.GetTcpClient. The
            // finally block closes it once the command path has run.
            TcpClient tcpClient = new TcpClient();

            // A negative ID sets -1 but does not return. The two gates below can still overwrite
            // it; otherwise the non-zero code skips the whole command path and the reply is -1.
            if (LineID < 0 || DpuID < 0 || DotID < 0)
            {
                ErrCode = "-1";
                ErrMsg = "message：parameter error";
            }

            string wsResult;
            // Unlike in the query methods, these early returns are also written to the log as
            // output.
            if (Business.DataCatch.ValidateSuppportWebService() == false)
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
                wsResult = "<Integration><ChangeOneDotStatus><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></ChangeOneDotStatus></Integration>";
                ErrorLog.Write("ChangeOneDotStatus,output:" + wsResult);
                return wsResult;
            }

            if (ValidateMD5(AppKey, TimeStamp, ValidCode, out sUserName) == false)
            {
                ErrCode = "-2";
                ErrMsg = "message：invalid validcode";
                wsResult = "<Integration><ChangeOneDotStatus><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></ChangeOneDotStatus></Integration>";
                ErrorLog.Write("ChangeOneDotStatus,output:" + wsResult);
                return wsResult;
            }

            if (ErrCode == "0")
            {
                /**********判断门点是否存在-开始（按照统一的门点命名规则，适合未去掉按钮对应门点前）*********/
                int iDotID = DotID;
                // iDotID starts as the caller's DotID and is remapped below according to the
                // controller model. It is sent only in commands for models outside the 200 to 206
                // range.
                try
                {
                    // This inner try turns any failure into -4, including a controller query with
                    // no rows, where Rows[0] throws. The outer try exists only for its finally.
                    try
                    {
                        DataTable dtController = ServiceFactory.CommQueryBLL.GetControllers(LineID, DpuID);
                        // ModelID drives all of the branching below, and a non-numeric value
                        // throws straight to the catch, giving -4.
                        int modelid = int.Parse(dtController.Rows[0]["ModelID"].ToString());
                        strModel = dtController.Rows[0]["Model"].ToString();

                        DataTable dtOperatorsAccessRights = null;
                        DataRow[] dtr = null;
                        // The rights check runs after the controller lookup, so an unknown
                        // controller is reported as -4 before any rights are considered.
                        if (AppKey.Trim().Length > 0)
                        {
                            if (sUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                            {
                                dtOperatorsAccessRights = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                                if (dtOperatorsAccessRights != null && dtOperatorsAccessRights.Rows.Count > 0)
                                {
                                    // This is an exact triple match on the IDs as requested,
                                    // before any remapping, for example "LineID=3 and DpuID=7 and
                                    // DotID=2".
                                    dtr = dtOperatorsAccessRights.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                                    if (dtr.Length == 0)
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

                                // Besides the right on the dot, a non-super operator also needs
                                // the acDotState operation right. Lacking it sets -1011, which
                                // overrides a -3 set just above.
                                if (ValidateUserOperationRight(AppKey, "acDotState") == false)
                                {
                                    ErrCode = "-1011";
                                    ErrMsg = "message：don't have permission";
                                }
                            }
                        }

                        // For models 6 and 34 the dot ID is offset by 80, and the caller's Status
                        // and BacktoNormal are replaced with 1 and true. For example, DotID 2 is
                        // sent as 82 with Status 1, whatever Status was passed.
                        if (modelid == 6 || modelid == 34)
                        {
                            iDotID = 80 + DotID;
                            BacktoNormal = true;
                            Status = 1;
                        }
                        else if (modelid >= 200 && modelid <= 206)//门禁一体机
                        {
                            // For models 200 to 206, a LineID longer than three digits is cut to
                            // its last two digits: 1205 becomes "05" and then 5, while 812 stays
                            // 812. The trimmed value is used for the line lookup, the command and
                            // the operator log, but the rights check above used the original
                            // LineID.
                            if (LineID.ToString().Length > 3)
                            {
                                LineID = int.Parse(LineID.ToString().Substring(LineID.ToString().Length - 2));
                            }
                        }
                        else
                        {
                            try
                            {
                                // Every other model looks up the controller's doorcount and
                                // dputype in V_WS_Access_Dots, and these two values decide how
                                // DotID maps to iDotID.
                                QueryModel qm = new QueryModel("V_WS_Access_Dots");
                                qm.Add("lineid", LineID);
                                qm.Add("DpuID", DpuID);
                                DataTable dt = ServiceFactory.CommQueryBLL.GetData(qm);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    int doorcount = int.Parse(dt.Rows[0]["doorcount"].ToString());
                                    int doortype = int.Parse(dt.Rows[0]["dputype"].ToString());
                                    // When doorcount equals dputype, a DotID of 16 or less is
                                    // offset by 95: DotID 3 becomes 98 and DotID 0 becomes 95.
                                    // DotIDs above 16 pass through unchanged.
                                    if (doorcount == doortype)
                                    {
                                        if (DotID <= 16)
                                        {
                                            iDotID = 95 + DotID;
                                        }
                                        else
                                        {
                                            iDotID = DotID;
                                        }
                                    }
                                    else
                                    {
                                        if (DotID <= 16)
                                        {
                                            // Otherwise a DotID of 16 or less is halved by integer
                                            // division, so adjacent dots share a value. DotID 3
                                            // and DotID 4 both give 95 + 2 = 97, and DotID 1 gives
                                            // 96.
                                            iDotID = 95 + (DotID + 1) / 2;
                                        }
                                        else
                                        {
                                            iDotID = DotID;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no row for this line and controller, the command is
                                    // stopped with -5.
                                    ErrCode = "-5";
                                    ErrMsg = "message：this dot is not exist";
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed lookup is logged but leaves ErrCode unchanged, so the
                                // command still goes out with the unmapped DotID.
                                ErrorLog.Write("ChangeOneDotStatus,ex，" + ex.Message);
                                iDotID = DotID;
                            }

                        }

                        // Any code set above (-3, -1011 or -5) skips connecting; only "0" reaches
                        // the socket.
                        if (ErrCode == "0")
                        {
                            // Socket.GetTcpClient prepares tcpClient, then the operator logs in
                            // with AppKey and the password stored for that key. The command is
                            // written later on this same logged-in client.
                            Socket.GetTcpClient(tcpClient);

                            string sPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                            if (Socket.LoginSphinx(tcpClient, AppKey, sPwd))
                            {
                                ErrorLog.Write("GetTcpClient,连接开始5");
                                // By default the receiver host name is the line's LocalName, and
                                // it stays empty if the line has no row.
                                DataTable dtHostName = ServiceFactory.CommQueryBLL.GetLines(LineID);
                                string sReceiverHostName = string.Empty;
                                if (dtHostName != null && dtHostName.Rows.Count > 0)
                                {
                                    sReceiverHostName = dtHostName.Rows[0]["LocalName"].ToString();
                                }

                                object[] paras = null;
                                // Models 200 to 206 send a device command with 0 in the dot slot
                                // and their own pair of leading values. The receiver becomes the
                                // LocalName returned by GetFaceDevices for the given type string,
                                // and it falls back to this machine's host name only when a row
                                // exists but its LocalName is blank.
                                if (modelid >= 200 && modelid <= 206)
                                {
                                    switch (modelid)
                                    {
                                        case 203://宇泛
                                            dtHostName = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF4000");
                                            if (dtHostName != null && dtHostName.Rows.Count > 0)
                                            {
                                                sReceiverHostName = dtHostName.Rows[0]["LocalName"].ToString();
                                                if (string.IsNullOrEmpty(sReceiverHostName))
                                                    sReceiverHostName = Dns.GetHostName();
                                            }
                                            // Every branch uses the same 13-value layout: two
                                            // leading values, LineID, DpuID, dot, Status,
                                            // BacktoNormal as 1 or 0, three zeros, the sender host
                                            // name, the receiver host name and an empty string.
                                            paras = new object[13] { 0x4000000000UL, 0x00010UL, LineID, DpuID, 0, Status, (BacktoNormal ? 1 : 0), 0, 0, 0, Dns.GetHostName(), sReceiverHostName, string.Empty };
                                            ErrorLog.Write("GetTcpClient,宇泛UF参数命令");
                                            break;
                                        case 204://答案
                                            dtHostName = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF5000");
                                            if (dtHostName != null && dtHostName.Rows.Count > 0)
                                            {
                                                sReceiverHostName = dtHostName.Rows[0]["LocalName"].ToString();
                                                if (string.IsNullOrEmpty(sReceiverHostName))
                                                    sReceiverHostName = Dns.GetHostName();
                                            }
                                            paras = new object[13] { 0x20000000000UL, 0x00010UL, LineID, DpuID, 0, Status, (BacktoNormal ? 1 : 0), 0, 0, 0, Dns.GetHostName(), sReceiverHostName, string.Empty };
                                            ErrorLog.Write("GetTcpClient,答案CY参数命令");
                                            break;
                                        case 205://宇视
                                            dtHostName = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF6000");
                                            if (dtHostName != null && dtHostName.Rows.Count > 0)
                                            {
                                                sReceiverHostName = dtHostName.Rows[0]["LocalName"].ToString();
                                                if (string.IsNullOrEmpty(sReceiverHostName))
                                                    sReceiverHostName = Dns.GetHostName();
                                            }
                                            paras = new object[13] { 0x800000000000UL, 0x00010UL, LineID, DpuID, 0, Status, (BacktoNormal ? 1 : 0), 0, 0, 0, Dns.GetHostName(), sReceiverHostName, string.Empty };
                                            ErrorLog.Write("GetTcpClient,宇视UNV参数命令");
                                            break;
                                        case 209://海清
                                            dtHostName = ServiceFactory.CommQueryBLL.GetFaceDevices(LineID, "NF3500");
                                            if (dtHostName != null && dtHostName.Rows.Count > 0)
                                            {
                                                sReceiverHostName = dtHostName.Rows[0]["LocalName"].ToString();
                                                if (string.IsNullOrEmpty(sReceiverHostName))
                                                    sReceiverHostName = Dns.GetHostName();
                                            }
                                            paras = new object[13] { 0x800000000UL, 0x10000000UL, LineID, DpuID, 0, Status, (BacktoNormal ? 1 : 0), 0, 0, 0, Dns.GetHostName(), sReceiverHostName, string.Empty };
                                            ErrorLog.Write("GetTcpClient,海清HQ参数命令");
                                            break;
                                    }
                                }
                                else
                                {
                                    // Every other model puts the remapped iDotID in the dot slot,
                                    // together with its own pair of leading values.
                                    paras = new object[13] { 0x00000008u, 0x2000000000UL, LineID, DpuID, iDotID, Status, (BacktoNormal ? 1 : 0), 0, 0, 0, Dns.GetHostName(), sReceiverHostName, string.Empty };
                                    ErrorLog.Write("GetTcpClient,执行开门参数命令");
                                }

                                // The log shows the values actually sent, after any LineID
                                // trimming and any Status or BacktoNormal override.
                                ErrorLog.Write("ChangeOneDotStatus,paras,LineID:" + LineID.ToString() + ",DpuID:" + DpuID.ToString() + ",buttonID:" + iDotID.ToString() + ",Status:" + Status.ToString() + ",BacktoNormal:" + BacktoNormal.ToString() + ",HostName:" + Dns.GetHostName() + ",ReceiverHostName:" + sReceiverHostName);
                                // Socket.Combination packs the values into a TCommBlock, and
                                // StructToBytes turns that block into the bytes to write. The
                                // 52-byte array created next is replaced by that result.
                                Socket.TCommBlock CommBlock = Socket.Combination(paras);//合并命令
                                byte[] buff = new byte[52];
                                buff = Socket.StructToBytes(CommBlock);

                                //写数据
                                NetworkStream _writer = tcpClient.GetStream();
                                // The whole buffer is written in one call and no reply is read, so
                                // success is reported as soon as the write returns.
                                _writer.Write(buff, 0, buff.Length);

                                ErrCode = "0";
                                ErrMsg = "success";

                                // The operator log records the caller's original DotID, not
                                // iDotID, together with this machine's host name.
                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, 1, "ChangeDotStatus", LineID, DpuID, DotID, Dns.GetHostName());

                                // Delay(5000) runs while the connection is still open and before
                                // the finally block closes it, so the reply waits for it to
                                // return.
                                Delay(5000);
                            }
                            else
                            {
                                // A login refusal reuses -3, the rights-refusal code, with a
                                // different message.
                                ErrCode = "-3";
                                ErrMsg = "message：login access system failure";
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception on this path, whether in the controller lookup, the login
                        // or the write, becomes -4, and its message goes only to the log.
                        ErrCode = "-4";
                        ErrMsg = "message：link access system failure";
                        ErrorLog.Write("ChangeOneDotStatus,exception：" + ex.Message);
                    }
                }
                finally
                {
                    // Once the command path has been entered, the client is closed here whether
                    // the path ends in success, a refusal or an exception.
                    tcpClient.Close();
                }
            }

            // The reply has no Body, so the caller learns only the code and message; a success
            // means the command bytes were written.
            wsResult = "<Integration><ChangeOneDotStatus><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></ChangeOneDotStatus></Integration>";

            ErrorLog.Write("ChangeOneDotStatus,output:" + wsResult);

            return wsResult;
        }
        #endregion
    }
}
