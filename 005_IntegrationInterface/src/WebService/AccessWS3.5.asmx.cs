/*
 * Serves SOAP web methods that return personnel and card records as hand-built XML strings, and
 * has a private dispatcher that calls a method chosen by a trade id. Each public method takes the
 * same path. It logs the raw input and sets the database connection string from app settings. It
 * checks that the web service is enabled and validates the request with ValidateMD5. Unless the
 * operator is the configured super user, it checks the operator's department or personnel rights
 * before querying through ServiceFactory.CommQueryBLL. Rows are turned into <Item> elements one at
 * a time, and every outcome uses the same Integration/Head/Body envelope, which is logged before
 * it is returned.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using Integration.Interface.Business;
using Integration.Business;
using Integration.Business.Facade.Entity;
using Integration.Business.Facade.BLL;
using Integration.Business.Facade;
using MADTL.DAL;
using MADTL.ORM;
using System.Security.Cryptography;
using MADTL.INTF;

namespace Integration.Interface.WebService
{
    public partial class AccessWS3 : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns one page of people with their card details for a department, as an XML string.
        /// Error codes in the Head are 0 for success, -1 for no rows, -2 when ValidateMD5 rejects
        /// the request, -3 for no right to the department and -99 when the web service is not
        /// enabled. PageIdx and NumPerPage go unchanged to the query layer. TotalPage and
        /// TotalRecord come back from it, and CurrentPage echoes PageIdx as sent, even on errors.
        /// </summary>
        [WebMethod]//GetPersonCardInfosByDeptID
        public string GetPersonCardInfosByDeptID(string AppKey,
       string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto, int PageIdx, int NumPerPage, string ValidCode)
        {
            // Every argument, ValidCode included, is logged before any check, so rejected calls
            // appear in the log as well.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：" + AppKey +
          "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
          +
          "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString()
          + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);

            // The connection string is read from the ConnectString app setting and handed to
            // BusinessConfigObject on every call, before any ServiceFactory data access. The
            // setting must exist, because AppSettings returns null for a missing key and Trim
            // would then throw before any response is built.
            BusinessConfigObject.SetConnectString
            (System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            // errcode also acts as the control flag. Each later step runs only while it is still
            // "0", and the first check that fails sets the code and message that the Head reports.
            string errcode = "0";
            string errmsg = string.Empty;
            string operatorName = string.Empty;
            string retrString = string.Empty;
            // The page totals stay 0 unless the query returns at least one row, so error and empty
            // responses report 0 pages and 0 records.
            int iTotalPage = 0;
            int iTotalRecord = 0;

            // The service-level switch is tested first. When it is off, the answer is -99, and
            // neither AppKey nor ValidCode is looked at.
            if (DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 checks AppKey, TimeStamp and ValidCode together. When it accepts
                // them, it fills operatorName, which is used in the super-user test below.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                {

                    DataTable dt = null;
                    // Department rights are checked only when AppKey is not blank and the operator
                    // is not the super user. The name comparison goes through ToUpper, so "admin"
                    // and "ADMIN" count as the same. A blank AppKey or the super user goes
                    // straight to the query.
                    if ((AppKey.Trim().Length > 0) && (operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        // The first table in the returned list holds the departments this AppKey
                        // may access.
                        TabList tlist = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if ((tlist != null) && (tlist.Count > 0))
                        {
                            dt = tlist.TableArray[0];
                            // A DeptID of 0 or below skips this lookup. For DeptID 12 the
                            // DataTable.Select filter is "DeptID=12", and if no rights row
                            // matches, the call ends with -3 and no query runs.
                            if ((DeptID > 0) && (dt.Select("DeptID=" + DeptID.ToString()).Length == 0))
                            {
                                errcode = "-3";
                                errmsg = "message：don't have permission to operate personnel info of this department";
                            }
                        }
                        else
                        {
                            // A null or empty rights list means the operator has no department
                            // rights at all, so the request is refused even when DeptID is 0.
                            errcode = "-3";
                            errmsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }

                    // Reached only when every earlier check has left errcode at "0".
                    if (errcode == "0")
                    {
                        // The query layer handles department selection, sub-department expansion,
                        // photo inclusion and paging. This method only formats what comes back.
                        InfoFacadePageingUnit intfPageUnit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID
                        (AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage);

                        // A null unit, a null table or zero rows all end as -1 with zero totals.
                        if ((intfPageUnit != null) && (intfPageUnit.ResultDataTable != null) && (intfPageUnit.ResultDataTable.Rows.Count > 0))
                        {
                            DataTable tbPersons = intfPageUnit.ResultDataTable;
                            iTotalPage = intfPageUnit.TotalPage;
                            iTotalRecord = intfPageUnit.TotalRecord;

                            if ((tbPersons != null) && (tbPersons.Rows.Count > 0))
                            {

                                // Each row is formatted inside its own try. An exception in one
                                // row, such as a missing column or a Balance that won't parse, is
                                // logged and that person is left out, while the other rows still
                                // appear. The item text is appended only after the whole
                                // concatenation succeeds, so a failing row leaves no partial
                                // element in retrString.
                                for (int i = 0; i < tbPersons.Rows.Count; i++)
                                {
                                    try
                                    {
                                        string birthday = string.Empty;
                                        string accessionDate = string.Empty;
                                        string dimissionDate = string.Empty;
                                        string cardEndTime = string.Empty;
                                        string tempCardStartTime = string.Empty;
                                        string tempCardEndTime = string.Empty;
                                        string lastCardEVTime = string.Empty;
                                        string pphoto = string.Empty;
                                        byte[] bphoto = null;
                                        // Each date column is parsed and reformatted as yyyy-MM-dd
                                        // inside its own try. A DBNull value becomes an empty
                                        // string, DateTime.Parse throws on that, and the field
                                        // stays empty. For example, 2020-03-05 08:30 becomes
                                        // 2020-03-05.
                                        try
                                        {
                                            birthday = DateTime.Parse(tbPersons.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            accessionDate = DateTime.Parse(tbPersons.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            dimissionDate = DateTime.Parse(tbPersons.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            cardEndTime = DateTime.Parse(tbPersons.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            tempCardStartTime = DateTime.Parse(tbPersons.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            tempCardEndTime = DateTime.Parse(tbPersons.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            lastCardEVTime = DateTime.Parse(tbPersons.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        // The photo is read only when IsReturnPhoto is true, and
                                        // it is sent as Base64, whose characters can never form
                                        // the CDATA terminator. A DBNull photo fails the byte[]
                                        // cast and leaves the CDATA section empty.
                                        try
                                        {
                                            if (IsReturnPhoto)
                                            {
                                                bphoto = (byte[])tbPersons.Rows[i]["PersonnelPhoto"];
                                                pphoto = Convert.ToBase64String(bphoto);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        bool isLost = false;
                                        bool isStop = false;
                                        bool isTemp = false;
                                        bool isSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool IsDeactivate = false;
                                        // Flag columns go through bool.Parse, which accepts only
                                        // text such as True or false. A column holding 1, 0 or
                                        // DBNull, or a missing column, leaves the flag false
                                        // instead of failing the row.
                                        try
                                        {
                                            isLost = bool.Parse(tbPersons.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isStop = bool.Parse(tbPersons.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isTemp = bool.Parse(tbPersons.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isSpecial = bool.Parse(tbPersons.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsFirst = bool.Parse(tbPersons.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsArea = bool.Parse(tbPersons.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsDeactivate = bool.Parse(tbPersons.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        // cardPIN, CustomID and SuperCardPIN are optional. A
                                        // missing column throws inside its own try and leaves the
                                        // value empty, unlike the columns read directly in the
                                        // concatenation below, where a missing column drops the
                                        // whole row.
                                        string cardPIN = string.Empty;

                                        try
                                        {
                                            cardPIN = tbPersons.Rows[i]["cardPIN"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                     

                                        string customID = string.Empty;

                                       

                                        try
                                        {
                                            customID = tbPersons.Rows[i]["CustomID"].ToString();
                                        }
                                        catch
                                        {
                                        }
                                        
                                        string superCardPIN = "";
                                        try
                                        {
                                            superCardPIN = tbPersons.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        { }
                                        // Builds one <Item> per person. Name joins LastName and
                                        // PersonnelName with no separator, so Li and Ming give
                                        // LiMing. Only some text fields go through
                                        // StringUnit.GetXmlValue, while others such as Phone,
                                        // Email and CardNo are inserted as their ToString text.
                                        // Balance is parsed as a decimal and written with two
                                        // decimals in the current culture, so 12.5 becomes 12.50,
                                        // and an empty Balance throws and drops the row. AreaName
                                        // comes from the AreaCHSName column.
                                        retrString += "<Item><PersonnelID>" + tbPersons.Rows[i]["PersonnelID"].ToString() + "</PersonnelID><Name>"
                                        + StringUnit.GetXmlValue(tbPersons.Rows[i]["LastName"].ToString() + tbPersons.Rows[i]["PersonnelName"].ToString()) +
                                        "</Name><DeptID>" + tbPersons.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["DeptName"].ToString()) +
                                        "</DeptName><GroupID>" + tbPersons.Rows[i]["GroupID"].ToString() + "</GroupID><GroupName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["GroupName"].ToString())
                                        + "</GroupName><LastName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["LastName"].ToString()) + "</LastName><FirstName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["PersonnelName"].ToString()) +
                                        "</FirstName><PersonnelCode>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode><Gender>"
                                        + tbPersons.Rows[i]["Sex"].ToString() + "</Gender><IDCard>" + tbPersons.Rows[i]["IDCard"].ToString() + "</IDCard><Birthday>" + birthday +
                                        "</Birthday><Marriage>" + tbPersons.Rows[i]["Marriage"].ToString() +
                                        "</Marriage><Nativeplace>" + tbPersons.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + tbPersons.Rows[i]["Nation"].ToString() + "</Nation><AccessionDate>"
                                        + accessionDate + "</AccessionDate><DimissionDate>"
                                        + dimissionDate + "</DimissionDate><Duty>" + tbPersons.Rows[i]["Duty"].ToString() + "</Duty><Diploma>" + tbPersons.Rows[i]["Diploma"].ToString() +
                                        "</Diploma><School>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["School"].ToString())
                                        + "</School><Speciality>" + tbPersons.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Address"].ToString()) +
                                        "</Address><Phone>" + tbPersons.Rows[i]["Phone"].ToString() + "</Phone><Email>" + tbPersons.Rows[i]["Email"].ToString() + "</Email><Remark>"
                                        + StringUnit.GetXmlValue(tbPersons.Rows[i]["Remark"].ToString()) + "</Remark><FloorNumber>" + tbPersons.Rows[i]["FloorNumber"].ToString() +
                                        "</FloorNumber><HasPhoto>" + tbPersons.Rows[i]["HasPhoto"].ToString() + "</HasPhoto><Photo>" + "<![CDATA[" + pphoto + "]]>" +
                                        "</Photo><IsLose>" + isLost.ToString() + "</IsLose><IsStop>" + isStop.ToString() + "</IsStop><Balance>" + decimal.Parse(tbPersons.Rows[i]["Balance"].ToString()).ToString("f2") +
                                        "</Balance><IsVisitor>" + tbPersons.Rows[i]["IsVisitor"].ToString() + "</IsVisitor><MeetingPerson>"
                                        + tbPersons.Rows[i]["MeetingPerson"].ToString() + "</MeetingPerson><Purpose>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Purpose"].ToString()) + "</Purpose><CardNo>" + tbPersons.Rows[i]["CardNo"].ToString()
                                        + "</CardNo><EndTime>" + cardEndTime + "</EndTime><AreaID>" + tbPersons.Rows[i]["AreaID"].ToString() + "</AreaID><AreaName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["AreaCHSName"].ToString()) +
                                        "</AreaName><AreaENGName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName><CardPINID>" + tbPersons.Rows[i]["CardPINID"].ToString() + "</CardPINID><IsTemp>"
                                        + isTemp.ToString() + "</IsTemp><IsSpecial>" + isSpecial.ToString() + "</IsSpecial><IsFirst>" + IsFirst.ToString() + "</IsFirst><IsArea>" + IsArea.ToString() + "</IsArea><Deactivate>"
                                        + IsDeactivate.ToString() + "</Deactivate><DeactivateDays>" + tbPersons.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays><LastCardEVTime>" + lastCardEVTime
                                        + "</LastCardEVTime><CardPIN>" + cardPIN + "</CardPIN><SuperCardPIN>" + superCardPIN + "</SuperCardPIN><TempCardStartTime>"
                                        + tempCardStartTime + "</TempCardStartTime><TempCardEndTime>"
                                        + tempCardEndTime + "</TempCardEndTime><CustomID>" + customID + "</CustomID></Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        // The log carries the request's DeptID and IncludeSubDept
                                        // but not the failing row's id. The loop goes on with the
                                        // next row.
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message +
                                        ",input:DeptID " + DeptID.ToString() + ",IncludeSubDept:"
                                        + IncludeSubDept.ToString()
                                        );
                                    }
                                }

                                // If rows came back but every one of them threw, retrString stays
                                // empty and the answer is -1, even though TotalPage and
                                // TotalRecord were already set from the query.
                                if (retrString.Trim().Length > 0)
                                {
                                    errcode = "0";
                                    errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-1";
                                    errmsg = "message：no data";
                                }
                            }
                            else
                            {
                                errcode = "-1";
                                errmsg = "message：no data";
                            }
                        }
                        else
                        {
                            errcode = "-1";
                            errmsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // The rights check and the query never run for a request that ValidateMD5
                    // rejects.
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }

            // The envelope is the same for every outcome. ErrMsg is inserted as it stands, and the
            // Body is empty on every error.
            string result = "<Integration><GetPersonCardInfosByDeptID><Head><ErrCode>"
            + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg><TotalPage>"
            + iTotalPage.ToString() + "</TotalPage><CurrentPage>"
            + PageIdx.ToString() + "</CurrentPage><TotalRecord>"
            + iTotalRecord.ToString() + "</TotalRecord></Head><Body>"
            + retrString + "</Body></GetPersonCardInfosByDeptID></Integration>";

            // The full response is logged before it is returned, including any Base64 photos.
            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + result);
            return result;
        }


        /// <summary>
        /// Follows the same flow, checks and item layout as GetPersonCardInfosByDeptID, with one
        /// extra argument, PersonnelName. It is passed as the last argument to the query layer's
        /// GetPersonCardInfosByDeptID. Its log prefix and the response root element still use the
        /// name GetPersonCardInfosByDeptID.
        /// </summary>
        [WebMethod]//GetPersonCardInfosByDeptID
        public string GetPersonCardInfosByDeptID2(string AppKey,
        string TimeStamp, int DeptID, bool IncludeSubDept, bool IsReturnPhoto,string PersonnelName, int PageIdx, int NumPerPage, string ValidCode)
        {
            // PersonnelName is logged along with the other arguments, under the
            // GetPersonCardInfosByDeptID prefix.
            ErrorLog.Write("GetPersonCardInfosByDeptID,input,AppKey：" + AppKey +
          "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString()
          +
          "，IncludeSubDept：" + IncludeSubDept.ToString() + "，IsReturnPhoto：" + IsReturnPhoto.ToString()
          + "，PersonnelName：" + PersonnelName + "，PageIdx：" + PageIdx.ToString() + "，NumPerPage：" + NumPerPage.ToString() + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString
            (System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errcode = "0";
            string errmsg = string.Empty;
            string operatorName = string.Empty;
            string retrString = string.Empty;
            int iTotalPage = 0;
            int iTotalRecord = 0;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                {

                    DataTable dt = null;
                    // Same rule as in the first method: rights are loaded only for a non-blank
                    // AppKey and a non-super-user operator, and DeptID is tested against them only
                    // when it is above 0.
                    if ((AppKey.Trim().Length > 0) && (operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        TabList tlist = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if ((tlist != null) && (tlist.Count > 0))
                        {
                            dt = tlist.TableArray[0];
                            if ((DeptID > 0) && (dt.Select("DeptID=" + DeptID.ToString()).Length == 0))
                            {
                                errcode = "-3";
                                errmsg = "message：don't have permission to operate personnel info of this department";
                            }
                        }
                        else
                        {
                            // A null or empty rights list refuses the call with -3 whatever DeptID
                            // is.
                            errcode = "-3";
                            errmsg = "message：don't have permission to operate personnel info of this department";
                        }
                    }

                    if (errcode == "0")
                    {
                        // PersonnelName is passed unchanged, and nothing in this method trims or
                        // checks it.
                        InfoFacadePageingUnit intfPageUnit = ServiceFactory.CommQueryBLL.GetPersonCardInfosByDeptID
                        (AppKey, DeptID, IsReturnPhoto, IncludeSubDept, PageIdx, NumPerPage, PersonnelName);

                        // A null unit, a null table or zero rows give -1 with zero totals, as in
                        // the first method.
                        if ((intfPageUnit != null) && (intfPageUnit.ResultDataTable != null) && (intfPageUnit.ResultDataTable.Rows.Count > 0))
                        {
                            DataTable tbPersons = intfPageUnit.ResultDataTable;
                            iTotalPage = intfPageUnit.TotalPage;
                            iTotalRecord = intfPageUnit.TotalRecord;

                            if ((tbPersons != null) && (tbPersons.Rows.Count > 0))
                            {

                                for (int i = 0; i < tbPersons.Rows.Count; i++)
                                {
                                    // Each row has its own try: a failing person is logged and
                                    // skipped, and the remaining rows still appear.
                                    try
                                    {
                                        string birthday = string.Empty;
                                        string accessionDate = string.Empty;
                                        string dimissionDate = string.Empty;
                                        string cardEndTime = string.Empty;
                                        string tempCardStartTime = string.Empty;
                                        string tempCardEndTime = string.Empty;
                                        string lastCardEVTime = string.Empty;
                                        string pphoto = string.Empty;
                                        byte[] bphoto = null;
                                        // Dates that don't parse leave empty strings, and those
                                        // that do are written as yyyy-MM-dd.
                                        try
                                        {
                                            birthday = DateTime.Parse(tbPersons.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            accessionDate = DateTime.Parse(tbPersons.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            dimissionDate = DateTime.Parse(tbPersons.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            cardEndTime = DateTime.Parse(tbPersons.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            tempCardStartTime = DateTime.Parse(tbPersons.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            tempCardEndTime = DateTime.Parse(tbPersons.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            lastCardEVTime = DateTime.Parse(tbPersons.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            // The photo is included only when IsReturnPhoto is
                                            // true, as Base64 inside CDATA. A DBNull photo leaves
                                            // it empty.
                                            if (IsReturnPhoto)
                                            {
                                                bphoto = (byte[])tbPersons.Rows[i]["PersonnelPhoto"];
                                                pphoto = Convert.ToBase64String(bphoto);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        bool isLost = false;
                                        bool isStop = false;
                                        bool isTemp = false;
                                        bool isSpecial = false;
                                        bool IsFirst = false;
                                        bool IsArea = false;
                                        bool IsDeactivate = false;
                                        // Flags default to false when bool.Parse rejects the
                                        // column text or the column is missing.
                                        try
                                        {
                                            isLost = bool.Parse(tbPersons.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isStop = bool.Parse(tbPersons.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isTemp = bool.Parse(tbPersons.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            isSpecial = bool.Parse(tbPersons.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsFirst = bool.Parse(tbPersons.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsArea = bool.Parse(tbPersons.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsDeactivate = bool.Parse(tbPersons.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        string cardPIN = string.Empty;

                                        try
                                        {
                                            cardPIN = tbPersons.Rows[i]["cardPIN"].ToString();
                                        }
                                        catch
                                        {
                                        }



                                        string customID = string.Empty;



                                        try
                                        {
                                            customID = tbPersons.Rows[i]["CustomID"].ToString();
                                        }
                                        catch
                                        {
                                        }

                                        string superCardPIN = "";
                                        try
                                        {
                                            superCardPIN = tbPersons.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        { }
                                        // The element list and formatting match the first method
                                        // field for field. A change to one item layout does not
                                        // carry over to the other.
                                        retrString += "<Item><PersonnelID>" + tbPersons.Rows[i]["PersonnelID"].ToString() + "</PersonnelID><Name>"
                                        + StringUnit.GetXmlValue(tbPersons.Rows[i]["LastName"].ToString() + tbPersons.Rows[i]["PersonnelName"].ToString()) +
                                        "</Name><DeptID>" + tbPersons.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["DeptName"].ToString()) +
                                        "</DeptName><GroupID>" + tbPersons.Rows[i]["GroupID"].ToString() + "</GroupID><GroupName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["GroupName"].ToString())
                                        + "</GroupName><LastName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["LastName"].ToString()) + "</LastName><FirstName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["PersonnelName"].ToString()) +
                                        "</FirstName><PersonnelCode>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode><Gender>"
                                        + tbPersons.Rows[i]["Sex"].ToString() + "</Gender><IDCard>" + tbPersons.Rows[i]["IDCard"].ToString() + "</IDCard><Birthday>" + birthday +
                                        "</Birthday><Marriage>" + tbPersons.Rows[i]["Marriage"].ToString() +
                                        "</Marriage><Nativeplace>" + tbPersons.Rows[i]["Nativeplace"].ToString() + "</Nativeplace><Nation>" + tbPersons.Rows[i]["Nation"].ToString() + "</Nation><AccessionDate>"
                                        + accessionDate + "</AccessionDate><DimissionDate>"
                                        + dimissionDate + "</DimissionDate><Duty>" + tbPersons.Rows[i]["Duty"].ToString() + "</Duty><Diploma>" + tbPersons.Rows[i]["Diploma"].ToString() +
                                        "</Diploma><School>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["School"].ToString())
                                        + "</School><Speciality>" + tbPersons.Rows[i]["Speciality"].ToString() + "</Speciality><Address>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Address"].ToString()) +
                                        "</Address><Phone>" + tbPersons.Rows[i]["Phone"].ToString() + "</Phone><Email>" + tbPersons.Rows[i]["Email"].ToString() + "</Email><Remark>"
                                        + StringUnit.GetXmlValue(tbPersons.Rows[i]["Remark"].ToString()) + "</Remark><FloorNumber>" + tbPersons.Rows[i]["FloorNumber"].ToString() +
                                        "</FloorNumber><HasPhoto>" + tbPersons.Rows[i]["HasPhoto"].ToString() + "</HasPhoto><Photo>" + "<![CDATA[" + pphoto + "]]>" +
                                        "</Photo><IsLose>" + isLost.ToString() + "</IsLose><IsStop>" + isStop.ToString() + "</IsStop><Balance>" + decimal.Parse(tbPersons.Rows[i]["Balance"].ToString()).ToString("f2") +
                                        "</Balance><IsVisitor>" + tbPersons.Rows[i]["IsVisitor"].ToString() + "</IsVisitor><MeetingPerson>"
                                        + tbPersons.Rows[i]["MeetingPerson"].ToString() + "</MeetingPerson><Purpose>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Purpose"].ToString()) + "</Purpose><CardNo>" + tbPersons.Rows[i]["CardNo"].ToString()
                                        + "</CardNo><EndTime>" + cardEndTime + "</EndTime><AreaID>" + tbPersons.Rows[i]["AreaID"].ToString() + "</AreaID><AreaName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["AreaCHSName"].ToString()) +
                                        "</AreaName><AreaENGName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName><CardPINID>" + tbPersons.Rows[i]["CardPINID"].ToString() + "</CardPINID><IsTemp>"
                                        + isTemp.ToString() + "</IsTemp><IsSpecial>" + isSpecial.ToString() + "</IsSpecial><IsFirst>" + IsFirst.ToString() + "</IsFirst><IsArea>" + IsArea.ToString() + "</IsArea><Deactivate>"
                                        + IsDeactivate.ToString() + "</Deactivate><DeactivateDays>" + tbPersons.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays><LastCardEVTime>" + lastCardEVTime
                                        + "</LastCardEVTime><CardPIN>" + cardPIN + "</CardPIN><SuperCardPIN>" + superCardPIN + "</SuperCardPIN><TempCardStartTime>"
                                        + tempCardStartTime + "</TempCardStartTime><TempCardEndTime>"
                                        + tempCardEndTime + "</TempCardEndTime><CustomID>" + customID + "</CustomID></Item>";
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message +
                                        ",input:DeptID " + DeptID.ToString() + ",IncludeSubDept:"
                                        + IncludeSubDept.ToString()
                                        );
                                    }
                                }

                                // Gives -1 when every row threw, even though the totals were
                                // already set from the query.
                                if (retrString.Trim().Length > 0)
                                {
                                    errcode = "0";
                                    errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-1";
                                    errmsg = "message：no data";
                                }
                            }
                            else
                            {
                                errcode = "-1";
                                errmsg = "message：no data";
                            }
                        }
                        else
                        {
                            errcode = "-1";
                            errmsg = "message：no data";
                        }
                    }
                }
                else
                {
                    // Means ValidateMD5 rejected AppKey, TimeStamp and ValidCode.
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }

            // The root and method elements are named GetPersonCardInfosByDeptID here too, not
            // GetPersonCardInfosByDeptID2.
            string result = "<Integration><GetPersonCardInfosByDeptID><Head><ErrCode>"
            + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg><TotalPage>"
            + iTotalPage.ToString() + "</TotalPage><CurrentPage>"
            + PageIdx.ToString() + "</CurrentPage><TotalRecord>"
            + iTotalRecord.ToString() + "</TotalRecord></Head><Body>"
            + retrString + "</Body></GetPersonCardInfosByDeptID></Integration>";

            ErrorLog.Write("GetPersonCardInfosByDeptID,output:" + result);
            return result;
        }


        /// <summary>
        /// Returns people selected by PersonnelID, by DeptID (optionally with sub-departments) or
        /// by both, unpaged, as XML with a Head that has no page totals. Unlike the card methods,
        /// it checks personnel rights as well as department rights. It also filters each returned
        /// row against those rights, so a row appears only if the operator is the super user or
        /// that row's person or department is in the rights tables.
        /// </summary>
        [WebMethod]//GetPersonInfos
        public string GetPersonInfos(string AppKey,
        string TimeStamp, int PersonnelID, int DeptID, bool IncludeSubDept, string ValidCode)
        {
            // The raw input is logged first, as in the other methods.
            ErrorLog.Write("GetPersonInfos,input,AppKey：" + AppKey +
            "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID.ToString()
            + "，DeptID：" + DeptID.ToString()
            + "，IncludeSubDept：" + IncludeSubDept.ToString() + "，ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString
            (System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;
            string operatorName = string.Empty;
            string retrString = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out operatorName))
                {
                    // At least one selector must be above 0. When both are 0 or negative, the
                    // answer is -2, the same code used for a rejected request, and no query runs.
                    if ((PersonnelID <= 0) && (DeptID <= 0))
                    {
                        errcode = "-2";
                        errmsg = "message：PersonnelID and includeSubDept can not both less than or equal to 0";
                    }
                    else
                    {
                        DataTable dtPerson = null;
                        DataTable dtDept = null;
                        // Rights are loaded only for a non-blank AppKey and a non-super-user
                        // operator. The same condition decides the row filter further down,
                        // because without it dtPerson and dtDept stay null.
                        if ((AppKey.Trim().Length > 0) && (operatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                        {
                            TabList tlist = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            // Two tables are needed here, not one as in the card methods. A list
                            // holding only the department table counts as no rights and gives -3.
                            if ((tlist != null) && (tlist.Count > 1))
                            {
                                dtDept = tlist.TableArray[0];//First table stored dept right info
                                dtPerson = tlist.TableArray[1];//Second table stored person right info

                                // Both checks always run. When both fail, the department message
                                // overwrites the personnel one, and the code is -3 either way. For
                                // PersonnelID 7 the filter is "PersonnelID=7".
                                if ((PersonnelID > 0) && (dtPerson.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0))
                                {
                                    errcode = "-3";
                                    errmsg = "message：don't have permission to operate personnel infos";
                                }
                                if ((DeptID > 0) && (dtDept.Select("DeptID=" + DeptID.ToString()).Length == 0))
                                {
                                    errcode = "-3";
                                    errmsg = "message：don't have permission to operate departments infos";
                                }
                            }
                            else
                            {
                                // A missing or short rights list ends the call with -3 before any
                                // query.
                                errcode = "-3";
                                errmsg = "message：don't have permission to operate personnel infos";
                            }
                        }

                        if (errcode == "0")
                        {
                            // There is no paging, so every matching person comes back in one
                            // response.
                            DataTable tbPersons = ServiceFactory.CommQueryBLL.GetPersonInfos(PersonnelID, DeptID, IncludeSubDept);
                            if ((tbPersons != null) && (tbPersons.Rows.Count > 0))
                            {
                                // These are declared outside the loop, but the conditions that set
                                // them don't change from row to row. They are either recomputed
                                // for every row or stay null throughout.
                                DataRow[] drPerson = null;
                                DataRow[] drDept = null;

                                for (int i = 0; i < tbPersons.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // Each row is matched by its own PersonnelID and DeptID,
                                        // not by the requested ids. With IncludeSubDept, a
                                        // sub-department row therefore needs its own department in
                                        // the rights table, unless its person matches. With
                                        // PersonnelID 0, drPerson is never set.
                                        if (PersonnelID != 0 && dtPerson != null && dtPerson.Rows.Count > 0)
                                        {
                                            drPerson = dtPerson.Select("PersonnelID=" + tbPersons.Rows[i]["PersonnelID"].ToString());
                                        }
                                        // With DeptID 0, drDept is never set, so only the
                                        // personnel match can admit a row.
                                        if (DeptID != 0 && dtDept != null && dtDept.Rows.Count > 0)
                                        {
                                            drDept = dtDept.Select("DeptID=" + tbPersons.Rows[i]["DeptID"].ToString());
                                        }
                                        // A row is written when the operator is the super user or
                                        // either rights lookup found a match. For a non-super-user
                                        // with a blank AppKey, both arrays stay null, so every row
                                        // is skipped and the answer is -1.
                                        if (operatorName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || ((drPerson != null && drPerson.Length > 0) || (drDept != null && drDept.Length > 0)))
                                        {
                                            #region
                                            string birthday = string.Empty;
                                            string accessionDate = string.Empty;
                                            string dimissionDate = string.Empty;
                                            string pphoto = string.Empty;
                                            byte[] bphoto = null;

                                            // Unlike the card methods, an unparsable date falls
                                            // back to the raw column text. DBNull still yields an
                                            // empty string, but other text that isn't a date
                                            // passes through unformatted.
                                            try
                                            {
                                                birthday = DateTime.Parse(tbPersons.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                // This is the fallback: the column's raw text, which
                                                // is empty for DBNull.
                                                birthday = tbPersons.Rows[i]["Birthday"].ToString();
                                            }
                                            try
                                            {
                                                accessionDate = DateTime.Parse(tbPersons.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                accessionDate = tbPersons.Rows[i]["AccessionDate"].ToString();
                                            }
                                            try
                                            {
                                                dimissionDate = DateTime.Parse(tbPersons.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                            }
                                            catch
                                            {
                                                dimissionDate = tbPersons.Rows[i]["DimissionDate"].ToString();
                                            }
                                            // The photo is always attempted here, with no switch
                                            // to turn it off. A DBNull photo fails the cast and
                                            // leaves the CDATA section empty.
                                            try
                                            {
                                                bphoto = (byte[])tbPersons.Rows[i]["PersonnelPhoto"];
                                                pphoto = Convert.ToBase64String(bphoto);
                                            }
                                            catch
                                            {
                                            }
                                            // This item is smaller than the card items: it has no
                                            // card, area or PIN fields, and IsLose and IsStop are
                                            // written as raw column text rather than parsed
                                            // booleans. Name again joins LastName and
                                            // PersonnelName with no space. Balance is written with
                                            // two decimals, so 3 becomes 3.00, and an empty
                                            // Balance throws and skips the row. PersonnelCode and
                                            // School are inserted without StringUnit.GetXmlValue.
                                            retrString += "<Item><PersonnelID>" + tbPersons.Rows[i]["PersonnelID"].ToString() +
                                            "</PersonnelID><PersonnelCode>" + tbPersons.Rows[i]["PersonnelCode"].ToString() +
                                            "</PersonnelCode><Name>" + StringUnit.GetXmlValue
                                            (tbPersons.Rows[i]["LastName"].ToString() + tbPersons.Rows[i]["PersonnelName"].ToString()) +
                                            "</Name><DeptID>" + tbPersons.Rows[i]["DeptID"].ToString() + "</DeptID><DeptName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["DeptName"].ToString()) +
                                            "</DeptName><GroupID>" + tbPersons.Rows[i]["GroupID"].ToString() + "</GroupID><GroupName>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["GroupName"].ToString())
                                            + "</GroupName><Gender>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Sex"].ToString()) +
                                            "</Gender><IDCard>" + tbPersons.Rows[i]["IDCard"].ToString() + "</IDCard><Birthday>" + birthday +
                                            "</Birthday><Marriage>" + tbPersons.Rows[i]["Marriage"].ToString() + "</Marriage><Nativeplace>"
                                            + StringUnit.GetXmlValue(tbPersons.Rows[i]["Nativeplace"].ToString()) + "</Nativeplace><Nation>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Nation"].ToString())
                                            + "</Nation><AccessionDate>" +
                                            accessionDate + "</AccessionDate><DimissionDate>" +
                                            dimissionDate + "</DimissionDate><Duty>" + tbPersons.Rows[i]["Duty"].ToString()
                                            + "</Duty><Diploma>" + tbPersons.Rows[i]["Diploma"].ToString() + "</Diploma><School>" + tbPersons.Rows[i]["School"].ToString() +
                                            "</School><Speciality>" + tbPersons.Rows[i]["Speciality"].ToString()
                                            + "</Speciality><Address>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Address"].ToString()) +
                                            "</Address><Phone>" + tbPersons.Rows[i]["Phone"].ToString() + "</Phone><Email>" + tbPersons.Rows[i]["Email"].ToString()
                                            + "</Email><FloorNumber>" + tbPersons.Rows[i]["FloorNumber"].ToString() + "</FloorNumber><HasPhoto>"
                                            + tbPersons.Rows[i]["HasPhoto"].ToString() + "</HasPhoto><Photo>" + "<![CDATA[" + pphoto + "]]>" + "</Photo><IsLose>"
                                            + tbPersons.Rows[i]["IsLose"].ToString() + "</IsLose><IsStop>" + tbPersons.Rows[i]["IsStop"].ToString() + "</IsStop><Balance>"
                                            + decimal.Parse(tbPersons.Rows[i]["Balance"].ToString()).ToString("f2") +
                                            "</Balance><Remark>" + StringUnit.GetXmlValue(tbPersons.Rows[i]["Remark"].ToString()) + "</Remark></Item>";
                                            #endregion
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The request ids are logged with the exception message,
                                        // and the loop moves on to the next row.
                                        ErrorLog.Write("GetPersonInfos,exception：" + ex.Message +
                                        ",input:PersonnelID " + PersonnelID.ToString() + ",DeptID:"
                                        + DeptID.ToString() + ",IncludeSubDept:" + IncludeSubDept.ToString()
                                        );
                                    }
                                }

                                // -1 also covers a query that returned rows when all of them were
                                // filtered out by the rights check or threw.
                                if (retrString.Trim().Length > 0)
                                {
                                    errcode = "0";
                                    errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-1";
                                    errmsg = "message：no data";
                                }
                            }
                            else
                            {
                                errcode = "-1";
                                errmsg = "message：no data";
                            }
                        }
                    }
                }
                else
                {
                    // Means ValidateMD5 rejected the request, and nothing is queried.
                    errcode = "-2";
                    errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99";
                errmsg = "message：don't have permission to use the web service";
            }
            // This Head has only ErrCode and ErrMsg, with no page fields.
            string result = "<Integration><GetPersonInfos><Head><ErrCode>"
            + errcode + "</ErrCode><ErrMsg>" + errmsg + "</ErrMsg></Head><Body>"
            + retrString + "</Body></GetPersonInfos></Integration>";
            ErrorLog.Write("GetPersonInfos,output:" + result);
            return result;
        }


        /// <summary>
        /// Calls a web method by trade id, passing the strings in info as its arguments, and
        /// returns that method's XML.
        /// </summary>
        private string getResult(string tradeId, string[] info)
        {
            string result = "";

            // The switch compares the id exactly and case-sensitively. Only "GetDepartments" has a
            // case, so any other id returns the empty string set above.
            switch (tradeId)
            {
                case "GetDepartments":

                    // info needs at least four entries, or the indexing throws. info[0], info[1]
                    // and info[3] are passed as strings, and info[2] goes through int.Parse, which
                    // throws if it is not a whole number. For info[2] = "5", GetDepartments
                    // receives 5 as its third argument.
                    result = GetDepartments(info[0].ToString(),
                    info[1].ToString(), int.Parse(info[2].ToString()),
                    info[3].ToString()
                    );

                    break;
            }
            // Returns the called method's result unchanged, or an empty string when the id is not
            // matched.
            return result;
        }


    }
}
