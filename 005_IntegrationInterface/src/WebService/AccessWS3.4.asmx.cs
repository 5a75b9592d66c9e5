/*
 * Exposes three SOAP web methods that return personnel access-control data as XML strings built by
 * concatenation, each wrapped in an Integration, method-name, Head and Body envelope. Every call
 * follows the same path: log the inputs, set the business connection string from the ConnectString
 * app setting, check that the web service is enabled, and validate the AppKey, TimeStamp and
 * ValidCode with ValidateMD5. For callers other than the configured super user it then loads the
 * operator's rights by AppKey, and a queried row is emitted only if those rights tables hold a
 * matching row. ErrCode is a string that starts at "0" and is overwritten by the first failing
 * step. Later steps run only while it is still "0". The codes are -99 for service disabled, -2 for
 * a bad validation code, -3 for missing operator rights and -1 for nothing to return.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using MADTL.ORM;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Configuration;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// AccessWS3 的摘要说明
    /// </summary>
    public partial class AccessWS3 : System.Web.Services.WebService
    {

        /// <summary>
        /// Returns one person's access security groups as Item elements holding PersonnelID,
        /// SecurityGroupID and SecurityGroupName. For an ordinary user a group row is returned only
        /// when its SecurityGroupID is in the operator's security rights and its DeptID is in the
        /// operator's department rights, so a person the caller is allowed to see can still produce
        /// an empty Body with ErrCode -1.
        /// </summary>
        [WebMethod]
        public string GetPersonAccessSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // Inputs are written to ErrorLog before any check is made, so every call leaves a log
            // line, including calls that are rejected.
            ErrorLog.Write("GetPersonAccessSecurityGroups,input," +
                "AppKey：" + AppKey +
                "，TimeStamp：" + TimeStamp +
                "，PersonnelID：" + PersonnelID.ToString() +
                "，ValidCode：" + ValidCode);
            // The connection string is set again on every request from the ConnectString app
            // setting; if that setting is absent, Trim on null throws before any XML is built, so
            // the caller receives a SOAP fault instead of an ErrCode.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode doubles as the control flag: it starts at "0", and each later stage runs
            // only while it still equals "0", so assigning any other value skips the data query
            // and goes straight to building the envelope.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            // Collects the Item fragments; it stays empty on every error path, so the Body element
            // is empty whenever ErrCode is not "0".
            string RespondXml = string.Empty;
            // Filled by ValidateMD5; it is compared with BusinessConfigObject.SuperUserName after
            // both sides are upper-cased, so the super-user test ignores letter case.
            string strValidUserName = string.Empty;
            // Service-wide switch: when it returns false the method answers -99 without validating
            // the code or reading any personnel data.
            if (Business.DataCatch.ValidateSuppportWebService() == true)
            {
                // ValidateMD5 judges AppKey, TimeStamp and ValidCode together; on false the answer
                // is -2 and strValidUserName is not used.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidUserName) == true)
                {
                    // Both tables stay null for the super user and for an empty AppKey; the
                    // per-row filter below then admits rows only through the super-user test.
                    DataTable OpdeptTable = null; DataTable OpsecurityTable = null;
                    // Rights are loaded only for a non-empty AppKey whose user is not the super
                    // user. Example: AppKey "" with an ordinary user skips this block, both tables
                    // stay null, no row passes the filter, and the answer is -1 "no data" rather
                    // than -3.
                    if (AppKey.Trim().Length > 0 && strValidUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Only TableArray[1] of the returned TabList is used here, and that same
                        // table is searched both by PersonnelID and by DeptID further down.
                        TabList OpdeptTabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (OpdeptTabList != null && OpdeptTabList.Count > 0)
                        {
                            OpdeptTable = OpdeptTabList.TableArray[1];
                            // PersonnelID 0 skips this up-front person check; the rows are then
                            // still filtered one by one by department and security group.
                            if (PersonnelID != 0)
                            {
                                // A person missing from the operator's department table ends the
                                // request with -3; the security-rights lookup below still runs,
                                // but its result is unused because ErrCode is no longer "0".
                                if (OpdeptTable.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0) { ErrCode = "-3"; ErrMsg = "message：don't have permission to operate this personnel security group info"; }
                            }
                        }
                        else { ErrCode = "-3"; ErrMsg = "message：don't have permission to operate this personnel security group info"; }
                        // Security-group rights come back as a single DataTable, also keyed by
                        // AppKey, and are searched by SecurityGroupID for each result row.
                        OpsecurityTable = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                    }
                    // Reached with "0" only after the service, code and, for ordinary users,
                    // person checks have all passed.
                    if (ErrCode == "0")
                    {
                        // One row per security group of the person; each row must carry
                        // PersonnelID, SecurityGroupID, SecurityGroupName and DeptID columns,
                        // because all four are read below.
                        DataTable Table = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroups(PersonnelID);
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            // Declared outside the loop and assigned only when the matching rights
                            // table has rows; when a rights table is null or empty the array stays
                            // null and the row fails the ordinary-user test.
                            DataRow[] rArrSecurity = null;
                            DataRow[] rArrDept = null;
                            // This loop has no per-row try/catch, so an exception from Select or
                            // from a missing column leaves the method and reaches the caller as a
                            // SOAP fault rather than as an ErrCode.
                            for (int i = 0; i < Table.Rows.Count; i++)
                            {
                                if (OpsecurityTable != null && OpsecurityTable.Rows.Count>0)
                                {
                                    // DataTable.Select takes a filter expression built by
                                    // appending the raw column value, for example
                                    // "SecurityGroupID=12"; a non-empty result means the operator
                                    // may see that group.
                                    rArrSecurity = OpsecurityTable.Select("SecurityGroupID=" + Table.Rows[i]["SecurityGroupID"].ToString());
                                }
                                if (OpdeptTable != null && OpdeptTable.Rows.Count > 0)
                                {
                                    // Same filter pattern on DeptID; the department tested is the
                                    // one stored on the group row itself.
                                    rArrDept = OpdeptTable.Select("DeptID=" + Table.Rows[i]["DeptID"].ToString());
                                }
                                // An ordinary user needs both matches, while the super user
                                // bypasses them. Example: group 12 present in the security rights
                                // but row DeptID 5 absent from the department rights gives no Item
                                // for that row.
                                if (strValidUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() 
                                    || ( rArrSecurity !=null&&rArrSecurity.Length>0 && rArrDept !=null&& rArrDept.Length>0))
                                {
                                    // Names pass through StringUnit.GetXmlValue before being
                                    // placed between tags; the ID columns are written as their
                                    // plain ToString values.
                                    RespondXml = RespondXml +
                                    "<Item>" +
                                        "<PersonnelID>" + Table.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                        "<SecurityGroupID>" + Table.Rows[i]["SecurityGroupID"].ToString() + "</SecurityGroupID>" +
                                        "<SecurityGroupName>" + StringUnit.GetXmlValue(Table.Rows[i]["SecurityGroupName"].ToString()) + "</SecurityGroupName>" +
                                    "</Item>";
                                }                               
                            }
                            // Success is decided by whether any Item was written, not by the row
                            // count, so rows that all fail the rights filter produce -1 "no data".
                            if (RespondXml.Trim().Length > 0)
                            {
                                ErrCode = "0"; ErrMsg = "success";
                            }
                            else
                            {
                                ErrCode = "-1"; ErrMsg = "message：no data";
                            }                            
                        }
                        else
                        {
                            // Reached when the query returned null or zero rows.
                            ErrCode = "-1"; ErrMsg = "message：no data";
                        }
                    }
                }
                else { ErrCode = "-2"; ErrMsg = "message：invalid validcode"; }
            }
            else
            {
                // Set only when the service switch is off; no other stage runs in that case.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The envelope is built on every path, errors included, with the method name as the
            // second element; ErrMsg is inserted as it is, without GetXmlValue.
            string RespondContent =
                "<Integration>" +
                "<GetPersonAccessSecurityGroups>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                "</Head>" + 
                "<Body>" +
                        RespondXml +
                "</Body>" +
                "</GetPersonAccessSecurityGroups>" +
                "</Integration>";
            // This method logs the whole response; the two card methods below log only ErrCode and
            // ErrMsg.
            ErrorLog.Write("GetPersonAccessSecurityGroups,output:" + RespondContent);
            return RespondContent;
        }

        /// <summary>
        /// Returns full personnel and card records for the rows that match one PersonnelCode, one
        /// Item per row. An ordinary user sees only rows whose PersonnelID appears in the
        /// operator's department rights table, while the super user sees every row the query
        /// returns.
        /// </summary>
        [WebMethod]
        public string GetPersonCardInfoByCode(string AppKey, string TimeStamp, string PersonnelCode, string ValidCode)
        {
            // Logged before any validation, in the same way as the other methods.
            ErrorLog.Write("GetPersonCardInfoByCode,input," +
              "AppKey：" + AppKey +
              "，TimeStamp：" + TimeStamp +
              "，PersonnelCode：" + PersonnelCode +
              "，ValidCode：" + ValidCode);
            // Same per-request connection setup as in GetPersonAccessSecurityGroups.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string RespondXml = string.Empty;
            string strValidUserName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService() == true)
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidUserName) == true)
                {
                    // rArr holds the department-rights rows matching the current record's
                    // PersonnelID; it is assigned only when OpdeptTable has rows.
                    DataTable OpdeptTable=null;DataRow[] rArr =null;
                    if (AppKey.Trim().Length > 0 && strValidUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList OpdeptTabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // This check needs at least two tables in the TabList and a non-empty
                        // TableArray[1]; an empty department-rights table gives -3 here instead of
                        // leading to per-row filtering.
                        if (OpdeptTabList != null && OpdeptTabList.Count > 1 && OpdeptTabList.TableArray[1].Rows.Count>0)
                        {
                            OpdeptTable = OpdeptTabList.TableArray[1];
                        }
                        else{ErrCode = "-3";ErrMsg = "message：don't have permissions to operate personnel card info";}
                    }
                    if (ErrCode == "0")
                    {
                        // The query can return several rows for one code; each row is filtered and
                        // rendered on its own.
                        DataTable Table = ServiceFactory.CommQueryBLL.GetPersonCardInfosByPersonnelCode(PersonnelCode);
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            for (int i = 0; i < Table.Rows.Count; i++)
                            {
                                // Per-row guard: an exception while filtering or rendering one row
                                // is logged and that row is dropped, the loop goes on with the
                                // next row, and ErrCode stays "0" until the final emptiness check.
                                try
                                {
                                    if (OpdeptTable != null && OpdeptTable.Rows.Count > 0)
                                    {
                                        // The filter is built from the record's own PersonnelID,
                                        // for example "PersonnelID=42".
                                        rArr=OpdeptTable.Select("PersonnelID=" + Table.Rows[i]["PersonnelID"].ToString());                                        
                                    }
                                    // The super user, or a matching department-rights row, admits
                                    // the record.
                                    if (strValidUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || ( rArr !=null && rArr.Length>0))
                                    {
                                        // Date strings default to empty and are filled below; each
                                        // is normalised in its own try so one bad value does not
                                        // affect the others.
                                        string Birthday = string.Empty; string AccessionDate = string.Empty; string DimissionDate = string.Empty;
                                        string EndTime = string.Empty; string TempCardStartTime = string.Empty; string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PersonnelPhoto = string.Empty;
                                        byte[] b = null;
                                        #region convert field
                                        // Each date column is parsed from its string form using
                                        // the server's current culture and rewritten as
                                        // yyyy-MM-dd, dropping any time of day. A DBNull prints as
                                        // "", which DateTime.Parse rejects, so the catch writes
                                        // the raw string (here empty); unparsable text passes
                                        // through unchanged the same way.
                                        try
                                        {
                                            Birthday = DateTime.Parse(Table.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            Birthday = Table.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(Table.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            AccessionDate = Table.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(Table.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            DimissionDate = Table.Rows[i]["DimissionDate"].ToString();
                                        }
                                        try
                                        {
                                            EndTime = DateTime.Parse(Table.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            EndTime = Table.Rows[i]["EndTime"].ToString();
                                        }
                                        try
                                        {
                                            TempCardStartTime = DateTime.Parse(Table.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardStartTime = Table.Rows[i]["TempCardStartTime"].ToString();
                                        }
                                        try
                                        {
                                            TempCardEndTime = DateTime.Parse(Table.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            TempCardEndTime = Table.Rows[i]["TempCardEndTime"].ToString();
                                        }
                                        try
                                        {
                                            // LastCardEVTime is cut to a date like the other
                                            // fields, so its time of day is not returned.
                                            LastCardEVTime = DateTime.Parse(Table.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch
                                        {
                                            LastCardEVTime = Table.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        try
                                        {
                                            // The photo column is cast straight to byte[]; a
                                            // DBNull value makes the cast throw, the catch leaves
                                            // PersonnelPhoto empty, and the Photo element then
                                            // holds an empty CDATA section.
                                            b = (byte[])Table.Rows[i]["PersonnelPhoto"];
                                            // Base64 text contains only letters, digits, '+', '/'
                                            // and '=', so it can never include the "]]>" sequence
                                            // that would close the CDATA block early.
                                            PersonnelPhoto = Convert.ToBase64String(b);
                                        }
                                        catch
                                        {
                                        }
                                        // Every flag defaults to false and is changed only when
                                        // bool.Parse accepts the column's string form.
                                        bool IsLose = false; bool IsStop = false; bool IsTemp = false; bool IsSpecial = false; bool IsFirst = false; bool IsArea = false; bool Deactivate = false;
                                        try
                                        {
                                            // bool.Parse accepts "True" or "False" in any letter
                                            // case, which is how a boolean column value prints;
                                            // DBNull ("") or numeric text such as "1" throws, and
                                            // the flag stays false.
                                            IsLose = bool.Parse(Table.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsStop = bool.Parse(Table.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsTemp = bool.Parse(Table.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsSpecial = bool.Parse(Table.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsFirst = bool.Parse(Table.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsArea = bool.Parse(Table.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            Deactivate = bool.Parse(Table.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        // Unlike the plain text columns written directly below,
                                        // SuperCardPIN is read inside its own try, so a missing
                                        // column just leaves it empty; a missing column anywhere
                                        // else throws out of the row and drops the whole record.
                                        string superCardpin = "";
                                        try
                                        {
                                            superCardpin = Table.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        {
                                        }
                                        #endregion
                                        // Name joins LastName and PersonnelName with no separator,
                                        // and both parts are also sent separately; AreaName comes
                                        // from the AreaCHSName column. Balance is parsed as
                                        // decimal and printed with two decimals, so 12.5 becomes
                                        // 12.50; an empty or non-numeric Balance throws, and the
                                        // per-row catch turns that into a skipped record.
                                        RespondXml = RespondXml +
                                        "<Item>" +
                                            "<PersonnelID>" + Table.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                            "<Name>" + StringUnit.GetXmlValue(Table.Rows[i]["LastName"].ToString() + Table.Rows[i]["PersonnelName"].ToString()) + "</Name>" +
                                            "<DeptID>" + Table.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                            "<DeptName>" + StringUnit.GetXmlValue(Table.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                            "<GroupID>" + Table.Rows[i]["GroupID"].ToString() + "</GroupID>" +
                                            "<GroupName>" + StringUnit.GetXmlValue(Table.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                            "<LastName>" + StringUnit.GetXmlValue(Table.Rows[i]["LastName"].ToString()) + "</LastName>" +
                                            "<FirstName>" + StringUnit.GetXmlValue(Table.Rows[i]["PersonnelName"].ToString()) + "</FirstName>" +
                                            "<PersonnelCode>" + StringUnit.GetXmlValue(Table.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                            "<Gender>" + Table.Rows[i]["Sex"].ToString() + "</Gender>" +
                                            "<IDCard>" + Table.Rows[i]["IDCard"].ToString() + "</IDCard>" +
                                            "<Birthday>" + Birthday + "</Birthday>" +
                                            "<Marriage>" + Table.Rows[i]["Marriage"].ToString() + "</Marriage>" +
                                            "<Nativeplace>" + Table.Rows[i]["Nativeplace"].ToString() + "</Nativeplace>" +
                                            "<Nation>" + Table.Rows[i]["Nation"].ToString() + "</Nation>" +
                                            "<AccessionDate>" + AccessionDate + "</AccessionDate>" +
                                            "<DimissionDate>" + DimissionDate + "</DimissionDate>" +
                                            "<Duty>" + Table.Rows[i]["Duty"].ToString() + "</Duty>" +
                                            "<Diploma>" + Table.Rows[i]["Diploma"].ToString() + "</Diploma>" +
                                            "<School>" + StringUnit.GetXmlValue(Table.Rows[i]["School"].ToString()) + "</School>" +
                                            "<Speciality>" + Table.Rows[i]["Speciality"].ToString() + "</Speciality>" +
                                            "<Address>" + Table.Rows[i]["Address"].ToString() + "</Address>" +
                                            "<Phone>" + Table.Rows[i]["Phone"].ToString() + "</Phone>" +
                                            "<Email>" + Table.Rows[i]["Email"].ToString() + "</Email>" +
                                            "<Remark>" + StringUnit.GetXmlValue(Table.Rows[i]["Remark"].ToString()) + "</Remark>" +
                                            "<FloorNumber>" + Table.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>" +
                                            "<HasPhoto>" + Table.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>" +
                                            "<Photo>" + "<![CDATA[" + PersonnelPhoto + "]]>" + "</Photo>" +
                                            "<IsLose>" + IsLose.ToString() + "</IsLose>" +
                                            "<IsStop>" + IsStop.ToString() + "</IsStop>" +
                                            "<Balance>" + decimal.Parse(Table.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>" +
                                            "<CardNo>" + Table.Rows[i]["CardNo"].ToString() + "</CardNo>" +
                                            "<EndTime>" + EndTime + "</EndTime>" +
                                            "<AreaID>" + Table.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                            "<AreaName>" + StringUnit.GetXmlValue(Table.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>" +
                                            "<AreaENGName>" + StringUnit.GetXmlValue(Table.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>" +
                                            "<CardPINID>" + Table.Rows[i]["CardPINID"].ToString() + "</CardPINID>" +
                                            "<IsTemp>" + IsTemp.ToString() + "</IsTemp>" +
                                            "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>" +
                                            "<IsFirst>" + IsFirst.ToString() + "</IsFirst>" +
                                            "<IsArea>" + IsArea.ToString() + "</IsArea>" +
                                            "<Deactivate>" + Deactivate.ToString() + "</Deactivate>" +
                                            "<DeactivateDays>" + Table.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>" +
                                            "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>" +
                                            "<CardPIN>" + Table.Rows[i]["CardPIN"].ToString() + "</CardPIN>" +
                                            "<SuperCardPIN>" + superCardpin + "</SuperCardPIN>" +
                                            "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>" +
                                            "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>" +
                                            "<CustomID>" + Table.Rows[i]["CustomID"].ToString() + "</CustomID>" +
                                             "<IsVisitor>" + Table.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>" +
                                             "<MeetingPerson>" + Table.Rows[i]["MeetingPerson"].ToString() + "</MeetingPerson>" +
                                             "<Purpose>" + StringUnit.GetXmlValue(Table.Rows[i]["Purpose"].ToString()) + "</Purpose>" +
                                        "</Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The log line records the exception message and the requested
                                    // code, not the PersonnelID of the failing row.
                                    ErrorLog.Write("GetPersonCardInfoByCode,exception：" + ex.Message + ",input:PersonelCode " + PersonnelCode);
                                }
                            }
                            // As in the first method, success means at least one Item was written;
                            // rows that were all filtered out or all failed give -1.
                            if (RespondXml.Trim().Length > 0)
                            {
                                ErrCode = "0"; ErrMsg = "success";
                            }
                            else
                            {
                                ErrCode = "-1"; ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            // Reached when no row matched the code.
                            ErrCode = "-1"; ErrMsg = "message：no data";
                        }
                    }
                }
                else { ErrCode = "-2"; ErrMsg = "message：invalid validcode"; }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // Same envelope as the other methods; the Body can be large, because every admitted
            // row carries its Base64 photo.
            string RespondContent =
                "<Integration>" +
                "<GetPersonCardInfoByCode>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                "</Head>" + 
                "<Body>" +
                        RespondXml +
                "</Body>" +
                "</GetPersonCardInfoByCode>" +
                "</Integration>";
            // Only ErrCode and ErrMsg are logged on output, so the personal fields and photos in
            // RespondContent are not written to the log.
            ErrorLog.Write("GetPersonCardInfoByCode,output:ErrCode " + ErrCode + ",ErrMsg " + ErrMsg);
            return RespondContent;
        }

        /// <summary>
        /// Same rights rules, per-row handling and record layout as GetPersonCardInfoByCode, but
        /// rows are chosen by a PersonnelID range; both bounds are passed unchanged to
        /// CommQueryBLL.GetPersonCardInfos, which decides how they are applied.
        /// </summary>
        [WebMethod]
        public string GetPersonCardInfos(string AppKey, string TimeStamp, int StartPersonelID, int EndPersonelID, string ValidCode)
        {
            // Both range bounds are logged with the other inputs.
            ErrorLog.Write("GetPersonCardInfos,input," +
              "AppKey：" + AppKey +
              "，TimeStamp：" + TimeStamp +
              "，Start PersonelID：" + StartPersonelID.ToString() +
              "，End PersonelID：" + EndPersonelID.ToString() +
              "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string RespondXml = string.Empty;
            string strValidUserName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService() == true)
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out strValidUserName) == true)
                {
                    // rArr is assigned only when OpdeptTable has rows and holds the rights rows
                    // for the current record's PersonnelID.
                    DataTable OpdeptTable = null; DataRow[] rArr = null;
                    if (AppKey.Trim().Length > 0 && strValidUserName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList OpdeptTabList = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // Fewer than two tables, or an empty TableArray[1], gives -3 before any
                        // personnel data is queried.
                        if (OpdeptTabList != null && OpdeptTabList.Count > 1 && OpdeptTabList.TableArray[1].Rows.Count > 0)
                        {
                            OpdeptTable = OpdeptTabList.TableArray[1];
                        }
                        else { ErrCode = "-3"; ErrMsg = "message：don't have permissions to operate personnel card info"; }
                    }
                    if (ErrCode == "0")
                    {
                        // Whatever the range query returns is filtered row by row; a null or empty
                        // result gives -1.
                        DataTable Table = ServiceFactory.CommQueryBLL.GetPersonCardInfos(StartPersonelID,EndPersonelID);
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            for (int i = 0; i < Table.Rows.Count; i++)
                            {
                                // One failing row is logged and skipped; the others are still
                                // rendered.
                                try
                                {
                                    if (OpdeptTable != null && OpdeptTable.Rows.Count > 0)
                                    {
                                        // Filter expression built from the record's PersonnelID,
                                        // for example "PersonnelID=42".
                                        rArr = OpdeptTable.Select("PersonnelID=" + Table.Rows[i]["PersonnelID"].ToString());
                                    }
                                    // The super user, or a matching department-rights row, admits
                                    // the record.
                                    if (strValidUserName.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper() || (rArr != null && rArr.Length > 0))
                                    {
                                        string Birthday = string.Empty; string AccessionDate = string.Empty; string DimissionDate = string.Empty;
                                        string EndTime = string.Empty; string TempCardStartTime = string.Empty; string TempCardEndTime = string.Empty;
                                        string LastCardEVTime = string.Empty;
                                        string PersonnelPhoto = string.Empty;
                                        byte[] b = null;
                                        #region fields convert
                                        try
                                        {
                                            // Each date is parsed from its string form and
                                            // rewritten as yyyy-MM-dd; DBNull or unparsable text
                                            // falls back to the raw string in the catch.
                                            Birthday = DateTime.Parse(Table.Rows[i]["Birthday"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            Birthday = Table.Rows[i]["Birthday"].ToString();
                                        }
                                        try
                                        {
                                            AccessionDate = DateTime.Parse(Table.Rows[i]["AccessionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            AccessionDate = Table.Rows[i]["AccessionDate"].ToString();
                                        }
                                        try
                                        {
                                            DimissionDate = DateTime.Parse(Table.Rows[i]["DimissionDate"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            DimissionDate = Table.Rows[i]["DimissionDate"].ToString();
                                        }
                                        try
                                        {
                                            EndTime = DateTime.Parse(Table.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            EndTime = Table.Rows[i]["EndTime"].ToString();
                                        }
                                        try 
                                        {
                                            TempCardStartTime = DateTime.Parse(Table.Rows[i]["TempCardStartTime"].ToString()).ToString("yyyy-MM-dd");
                                        } 
                                        catch 
                                        {
                                            TempCardStartTime = Table.Rows[i]["TempCardStartTime"].ToString();
                                        }
                                        try
                                        {
                                            TempCardEndTime = DateTime.Parse(Table.Rows[i]["TempCardEndTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            TempCardEndTime = Table.Rows[i]["TempCardEndTime"].ToString();
                                        }
                                        try
                                        {
                                            LastCardEVTime = DateTime.Parse(Table.Rows[i]["LastCardEVTime"].ToString()).ToString("yyyy-MM-dd");
                                        }
                                        catch 
                                        {
                                            LastCardEVTime = Table.Rows[i]["LastCardEVTime"].ToString();
                                        }
                                        try
                                        {
                                            // A DBNull photo makes this cast throw, leaving
                                            // PersonnelPhoto empty and an empty CDATA section in
                                            // the output.
                                            b = (byte[])Table.Rows[i]["PersonnelPhoto"];
                                            PersonnelPhoto = Convert.ToBase64String(b);
                                        }
                                        catch
                                        {
                                        }
                                        // Flags default to false and change only when bool.Parse
                                        // accepts "True" or "False".
                                        bool IsLose = false; bool IsStop = false; bool IsTemp = false; bool IsSpecial = false; bool IsFirst = false; bool IsArea = false;bool Deactivate = false;
                                        try
                                        {
                                            IsLose = bool.Parse(Table.Rows[i]["IsLose"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsStop = bool.Parse(Table.Rows[i]["IsStop"].ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            IsTemp = bool.Parse(Table.Rows[i]["IsTemp"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsSpecial = bool.Parse(Table.Rows[i]["IsSpecial"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsFirst = bool.Parse(Table.Rows[i]["IsFirst"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            IsArea = bool.Parse(Table.Rows[i]["IsArea"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            Deactivate = bool.Parse(Table.Rows[i]["Deactivate"].ToString());
                                        }
                                        catch
                                        {
                                        }
                                        string superCardpin = "";
                                        try
                                        {
                                            // Read in its own try, so a missing SuperCardPIN
                                            // column yields an empty element instead of dropping
                                            // the row.
                                            superCardpin = Table.Rows[i]["SuperCardPIN"].ToString();
                                        }
                                        catch
                                        {
                                        }
                                        #endregion
                                        // Balance is printed with two decimals, and an unparsable
                                        // Balance throws into the per-row catch, dropping the
                                        // record.
                                        RespondXml = RespondXml +
                                        "<Item>" +
                                            "<PersonnelID>" + Table.Rows[i]["PersonnelID"].ToString() + "</PersonnelID>" +
                                            "<Name>" + StringUnit.GetXmlValue(Table.Rows[i]["LastName"].ToString() + Table.Rows[i]["PersonnelName"].ToString()) + "</Name>" +                                            
                                            "<DeptID>" + Table.Rows[i]["DeptID"].ToString() + "</DeptID>" +
                                            "<DeptName>" + StringUnit.GetXmlValue(Table.Rows[i]["DeptName"].ToString()) + "</DeptName>" +
                                            "<GroupID>" + Table.Rows[i]["GroupID"].ToString() + "</GroupID>" +
                                            "<GroupName>" + StringUnit.GetXmlValue(Table.Rows[i]["GroupName"].ToString()) + "</GroupName>" +
                                            "<LastName>" + StringUnit.GetXmlValue(Table.Rows[i]["LastName"].ToString()) + "</LastName>" +
                                            "<FirstName>" + StringUnit.GetXmlValue(Table.Rows[i]["PersonnelName"].ToString()) + "</FirstName>" +
                                            "<PersonnelCode>" + StringUnit.GetXmlValue(Table.Rows[i]["PersonnelCode"].ToString()) + "</PersonnelCode>" +
                                            "<Gender>" + Table.Rows[i]["Sex"].ToString() + "</Gender>" +
                                            "<IDCard>" + Table.Rows[i]["IDCard"].ToString() + "</IDCard>" +
                                            "<Birthday>" + Birthday + "</Birthday>" +
                                            "<Marriage>" + Table.Rows[i]["Marriage"].ToString() + "</Marriage>" +
                                            "<Nativeplace>" + Table.Rows[i]["Nativeplace"].ToString() + "</Nativeplace>" +
                                            "<Nation>" + Table.Rows[i]["Nation"].ToString() + "</Nation>" +
                                            "<AccessionDate>" + AccessionDate + "</AccessionDate>" +
                                            "<DimissionDate>" + DimissionDate + "</DimissionDate>" +
                                            "<Duty>" + Table.Rows[i]["Duty"].ToString() + "</Duty>" +
                                            "<Diploma>" + Table.Rows[i]["Diploma"].ToString() + "</Diploma>" +
                                            "<School>" + Table.Rows[i]["School"].ToString() + "</School>" +
                                            "<Speciality>" + Table.Rows[i]["Speciality"].ToString() + "</Speciality>" +
                                            "<Address>" + Table.Rows[i]["Address"].ToString() + "</Address>" +
                                            "<Phone>" + Table.Rows[i]["Phone"].ToString() + "</Phone>" +
                                            "<Email>" + Table.Rows[i]["Email"].ToString() + "</Email>" +
                                            "<Remark>" + Table.Rows[i]["Remark"].ToString() + "</Remark>" +
                                            "<FloorNumber>" + Table.Rows[i]["FloorNumber"].ToString() + "</FloorNumber>" +
                                            "<HasPhoto>" + Table.Rows[i]["HasPhoto"].ToString() + "</HasPhoto>" +
                                            "<Photo>" + "<![CDATA[" + PersonnelPhoto + "]]>" + "</Photo>" + 
                                            "<IsLose>" + IsLose.ToString() + "</IsLose>" +
                                            "<IsStop>" + IsStop.ToString() + "</IsStop>" +
                                            "<Balance>" + decimal.Parse(Table.Rows[i]["Balance"].ToString()).ToString("f2") + "</Balance>" +
                                            "<CardNo>" + Table.Rows[i]["CardNo"].ToString() + "</CardNo>" +
                                            "<EndTime>" + EndTime + "</EndTime>" +
                                            "<AreaID>" + Table.Rows[i]["AreaID"].ToString() + "</AreaID>" +
                                            "<AreaName>" + StringUnit.GetXmlValue(Table.Rows[i]["AreaCHSName"].ToString()) + "</AreaName>" +
                                            "<AreaENGName>" + StringUnit.GetXmlValue(Table.Rows[i]["AreaENGName"].ToString()) + "</AreaENGName>" +
                                            "<CardPINID>" + Table.Rows[i]["CardPINID"].ToString() + "</CardPINID>" +
                                            "<IsTemp>" + IsTemp.ToString() + "</IsTemp>" +
                                            "<IsSpecial>" + IsSpecial.ToString() + "</IsSpecial>" +
                                            "<IsFirst>" + IsFirst.ToString() + "</IsFirst>" +
                                            "<IsArea>" + IsArea.ToString() + "</IsArea>" +
                                             "<Deactivate>" + Deactivate.ToString() + "</Deactivate>" +
                                            "<DeactivateDays>" + Table.Rows[i]["DeactivateDays"].ToString() + "</DeactivateDays>" +
                                            "<LastCardEVTime>" + LastCardEVTime + "</LastCardEVTime>" +
                                            "<CardPIN>" + Table.Rows[i]["CardPIN"].ToString() + "</CardPIN>" +
                                            "<SuperCardPIN>" + superCardpin + "</SuperCardPIN>" +
                                            "<TempCardStartTime>" + TempCardStartTime + "</TempCardStartTime>" +
                                            "<TempCardEndTime>" + TempCardEndTime + "</TempCardEndTime>" +
                                            "<CustomID>" + Table.Rows[i]["CustomID"].ToString() + "</CustomID>" +
                                             "<IsVisitor>" + Table.Rows[i]["IsVisitor"].ToString() + "</IsVisitor>" +
                                             "<MeetingPerson>" + Table.Rows[i]["MeetingPerson"].ToString() + "</MeetingPerson>" +
                                             "<Purpose>" + StringUnit.GetXmlValue(Table.Rows[i]["Purpose"].ToString()) + "</Purpose>" +
                                        "</Item>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs the exception message with both range bounds, so a
                                    // failure can be traced to its request but not to the failing
                                    // row.
                                    ErrorLog.Write("GetPersonCardInfos,exception：" + ex.Message + 
                                        ",input:StartPersonelID " + StartPersonelID.ToString() +
                                        ",EndPersonelID:"+ EndPersonelID.ToString());
                                }
                            }
                            // Success requires at least one rendered Item; a range whose rows were
                            // all filtered out or all failed gives -1.
                            if (RespondXml.Trim().Length > 0)
                            {
                                ErrCode = "0"; ErrMsg = "success";
                            }
                            else
                            {
                                ErrCode = "-1"; ErrMsg = "message：no data";
                            }
                        }
                        else
                        {
                            ErrCode = "-1"; ErrMsg = "message：no data";
                        }
                    }
                }
                else { ErrCode = "-2"; ErrMsg = "message：invalid validcode"; }
            }
            else
            {
                // Set only when the service switch is off.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            // The envelope is built on every path, with an empty Body on errors.
            string RespondContent =
                "<Integration>" +
                "<GetPersonCardInfos>" +
                "<Head>" +
                "<ErrCode>" + ErrCode + "</ErrCode>" +
                "<ErrMsg>" + ErrMsg + "</ErrMsg>" +
                "</Head>" + 
                "<Body>" +
                        RespondXml +
                "</Body>" +
                "</GetPersonCardInfos>" +
                "</Integration>";
            // As in the by-code method, only the status is logged, not the personnel records.
            ErrorLog.Write("GetPersonCardInfos,output:ErrCode " + ErrCode + ",ErrMsg " + ErrMsg);
            return RespondContent;
        }


    }
}
