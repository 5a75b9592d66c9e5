/*
 * Exposes ASMX web methods of the partial AccessWS2 service that issue or edit a person's card,
 * store fingerprint templates, list access security groups and count authorised people per area,
 * department or group. Every method follows the same path: it logs its inputs with PINs masked,
 * sets the business connection string from the ConnectString app setting, and returns -99 if web
 * service use is not enabled. It then checks the caller's ValidCode through ValidateMD5, which
 * also yields CreatedBy, and returns -2 on failure. The card, fingerprint and group-detail calls
 * also check the operator's department or security-group rights, except for the super user. Each
 * result leaves as one JSON string, built by string concatenation, with an OutputFlag holding the
 * function name, ErrCode and ErrMsg, plus an OutputData array; that string is logged before it is
 * returned, and ErrCode "0" means success.
 */
using System;
using System.Data;
using System.Net;
using System.Configuration;
using System.Resources;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using MADTL.UI;
using MADTL.UI.ExceptionHandling;
using MADTL.UI.WebControls;
using MADTL.UI.Utilities;
using MADTL.ORM;
using Integration;
using Integration.Sample;
using Integration.IO;
using Integration.DBA;
using Integration.Util;
using Integration.Interface;
using Integration.Interface.Business;
using Integration.Business;
using Integration.Interface.WebService;
using Integration.Interface.WebService.DataModel;
using Integration.Interface.WebService.DataAccess;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// 增加变更人员对应的卡的部分授权信息，如电梯组等信息处理的接入服务,输出返回结果为Json格式.
    /// 
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Issues (Type 1) or edits (Type 2) a person's card through EditPersonnelCardOperations3,
        /// then pushes the person's parameters and writes an operator log. Flag starts at "0" and
        /// each failing check overwrites it, so the last failing check decides the ErrCode, and
        /// only a Flag still at "0" reaches the data call.
        /// </summary>
        [WebMethod]
        public string EditPersonnelCardOperations2(string AppKey, string TimeStamp, int Type,
            int PersonnelID, string CardNo, int IssueCode, string EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate,
            int DeactivateDays, string LastCardEVTime, string CardPIN, string SuperCardPIN, string TempCardStartTime,
            string TempCardEndTime, int CustomID, string ValidCode)
        {
            // CardPIN and SuperCardPIN are written as *** so the log never holds the PIN values;
            // every other argument is logged as received.
            ErrorLog.Write("EditPersonnelCardOperations2,input,AppKey："
                + AppKey + "，TimeStamp：" + TimeStamp
                + "，Type：" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，CardNo："
                + CardNo + "，IssueCode：" + IssueCode.ToString() + "，EndTime："
                + EndTime + "，AreaID：" + AreaID.ToString() + "，CardPINID：" 
                + CardPINID.ToString() + "，IsTemp：" + IsTemp.ToString() + "，IsSpecial："
                + IsSpecial.ToString() + "，IsFirst：" + IsFirst.ToString() + "，IsArea："
                + IsArea.ToString() + "，Deactivate：" + Deactivate.ToString()
                + "，DeactivateDays：" + DeactivateDays.ToString() + "，LastCardEVTime："
                + LastCardEVTime + "，CardPIN：" + "***" + "，SuperCardPIN："
                + "***" + "，TempCardStartTime：" + TempCardStartTime + "，TempCardEndTime："
                + TempCardEndTime + "，CustomID：" + CustomID.ToString() + "，ValidCode：" + ValidCode);

            // Must run before any ServiceFactory call in this method, because those calls use this
            // connection string; the value read from config is trimmed of surrounding whitespace
            // first.
            BusinessConfigObject.SetConnectString( ConfigurationManager.AppSettings["ConnectString"].Trim());
            // rslt is never replaced in this method, so OutputData is always the empty array "[]"
            // whatever the outcome.
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string rslt = "[]";
            string[] strRslt;
            string OutputResultString;

            // Failing this gate skips every other check and data call and goes straight to
            // building the -99 response.
            if (!DataCatch.ValidateSuppportWebService())
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            else
            {
                try
                {
                    // ulong.Parse throws on empty, non-digit, negative or too-large input, and
                    // that gives -1. The parsed values are discarded; the card number is parsed
                    // again with long.Parse when it is handed to the data layer.
                    ulong cardno = ulong.Parse(CardNo);
                    long tmpcardno = (long)cardno;
                }
                catch (Exception)
                {
                    Flag = "-1";
                    ErrMessage = "message：card no is out of range";
                }

                // A temp card is rejected only when both its start and end times are empty; giving
                // either one alone passes this check.
                if (IsTemp && string.IsNullOrEmpty(TempCardStartTime) && string.IsNullOrEmpty(TempCardEndTime))
                {
                    Flag = "-10";
                    ErrMessage = "message：the time range of temp card is empty！";
                }

                // This check runs even after -1 or -10 was set, and a failure replaces those codes
                // with -2. When it passes, an earlier code stays in Flag and the Flag == "0" test
                // below blocks the write.
                if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                }
                else
                {
                    DataTable operatorDeptRight = null;
                    // Department and module checks apply only when AppKey is non-blank and
                    // CreatedBy differs from the configured super user name, compared
                    // case-insensitively through ToUpper; the super user skips both checks.
                    if ((AppKey.Trim().Length > 0) && (CreatedBy.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        // The second table (index 1) of the returned TabList is used as the set of
                        // personnel this operator may manage, so the list must hold more than one
                        // table, or the caller gets -3.
                        TabList tls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tls != null && tls.Count > 1)
                        {
                            operatorDeptRight = tls.TableArray[1];
                            // PersonnelID is an int, so the filter is a plain numeric comparison.
                            // If no row matches, the person is outside the operator's departments.
                            if (operatorDeptRight.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                            {
                                Flag = "-3";
                                ErrMessage = "message：don't have permission to operate this personnel card info";
                            }
                        }
                        else
                        {
                            Flag = "-3";
                            ErrMessage = "message：don't have permission to operate this personnel card info";
                        }

                        string moduleName = string.Empty;
                        // The module right is checked even when -3 is already set, so failing it
                        // replaces -3 with -1011.
                        moduleName = "acPersonAccessEdit";
                        if (!ValidateUserOperationRight(AppKey, moduleName))
                        {
                            Flag = "-1011";
                            ErrMessage = "message：don't have permission to operate";
                        }
                    }

                    // Reached with "0" only if every earlier check passed: the service gate, card
                    // number, temp card range, ValidCode and, for restricted callers, the
                    // department and module rights.
                    if (Flag == "0")
                    {
                        // Only 1 and 2 are accepted; for example Type 0 or 3 yields -4 without
                        // touching the database.
                        if (Type < 1 || Type > 2)
                        {
                            Flag = "-4";
                            ErrMessage = "message：type of operate is incorrect";
                        }
                        else
                        {
                            DataTable personAccessSecurityGroupList = null;
                            personAccessSecurityGroupList = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);

                            // CardNo is converted with long.Parse here. The call gets every card
                            // setting as given and returns a table whose first row's rtn column
                            // carries the outcome.
                            DataTable table = ServiceFactory.CommQueryBLL.EditPersonnelCardOperations3(Type, PersonnelID, long.Parse(CardNo), IssueCode, EndTime,
                                    AreaID, CardPINID, IsTemp, IsSpecial, IsFirst, IsArea, Deactivate, DeactivateDays, LastCardEVTime, CardPIN, SuperCardPIN, 
                                    TempCardStartTime, TempCardEndTime, CustomID);

                            // A null or row-less result means the call gave no status at all,
                            // reported as -7.
                            if (table == null || table.Rows.Count < 1)
                            {
                                Flag = "-7";
                                ErrMessage = "message：operate failure";
                            }
                            else
                            {
                                // The database status is mapped to service codes: rtn -1 becomes
                                // -5, -2 becomes -6, -3 becomes -8 and -5 becomes -9. Any other
                                // nonzero value, such as -4, becomes -7, and only "0" is success.
                                string rtn = table.Rows[0]["rtn"].ToString();
                                if (rtn != "0")
                                {
                                    if (rtn == "-1")
                                    {
                                        Flag = "-5";
                                        ErrMessage = "message：no such person";
                                    }
                                    else if (rtn == "-2")
                                    {
                                        Flag = "-6";
                                        ErrMessage = "message：this card belong to other person already";
                                    }
                                    else if (rtn == "-3")
                                    {
                                        Flag = "-8";
                                        ErrMessage = "message：this person already have other card";
                                    }
                                    else if (rtn == "-5")
                                    {
                                        Flag = "-9";
                                        ErrMessage = "message：no such operate type";
                                    }
                                    else
                                    {
                                        Flag = "-7";
                                        ErrMessage = "message：operate data failure";
                                    }
                                }
                                else
                                {
                                    Flag = "0";
                                    ErrMessage = "success";

                                    // The Type range check above means this always holds here, so
                                    // every successful issue or edit calls
                                    // AutoDownLoadPersonDPUParameter with the fixed arguments 1
                                    // and null.
                                    if (Type == 1 || Type == 2)
                                    {
                                        AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                    }

                                    string log_info = string.Empty;

                                    // Type 1 is logged as an issue and Type 2 as an edit; for
                                    // example, Type 1, PersonnelID 12 and CardNo 100 give "Issue
                                    // Card,PersonnelID:12,CardNo:100".
                                    log_info = Type == 1 ? "Issue Card,PersonnelID:" + PersonnelID.ToString() + ",CardNo:" + CardNo : "Edit Card,PersonnelID:" + PersonnelID.ToString() + ",CardNo:" + CardNo;
                                    // The operator log entry records this server's host name from
                                    // Dns.GetHostName, next to the AppKey and the text built
                                    // above.
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey,
                                        log_info, 0, 0, 0, Dns.GetHostName());
                                }
                            }
                        }
                    }
                }
            }

            // ErrMessage and rslt are inserted without escaping, so message texts must not contain
            // double quotes or backslashes if the JSON is to stay valid. For example, Flag -2
            // produces
            // {"OutputFlag":{"Function":"EditPersonnelCardOperations2","ErrCode":"-2","ErrMsg":"message：invalid
            // validcode"},"OutputData":[]}.
            strRslt = new string[] { "{\"OutputFlag\":{\"Function\":\"EditPersonnelCardOperations2\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", rslt, "}" };
            OutputResultString = string.Concat(strRslt);
            ErrorLog.Write("EditPersonnelCardOperations2,output:" + OutputResultString);
            return OutputResultString;
        }


        /// <summary>
        /// 人员卡片指纹信息建立
        /// </summary> 
        [WebMethod]
        public string EnterPersonnelFPInfo(string AppKey, string TimeStamp, 
            int Model, int PersonnelID, int AuthMode, int AdminLevel, bool UseCardPIN, string FPPIN,
            int SecurityLevel, byte FingerNum, byte[] FingerData, string ValidCode)
        {
            // Stores fingerprint templates for a person who already has a card; only Model 5
            // builds and saves a template buffer. result receives the final JSON envelope.
            string result = "";
            // FPPIN is masked, and the raw FingerData bytes are not logged; only FingerNum shows
            // how many templates were sent.
            ErrorLog.Write("EnterPersonnelFPInfo,input，AppKey："
                + AppKey + ",TimeStamp：" + TimeStamp + "，Model:" + Model.ToString() + "，PersonnelID:"
                + PersonnelID.ToString() + "，AuthMode:" + AuthMode.ToString()
                + "，AdminLevel:" + AdminLevel.ToString() + "，UseCardPIN:" + UseCardPIN.ToString()
                + "，FPPIN:" + "***" + ",SecurityLevel:" + SecurityLevel.ToString() + ",FingerNum:"
                + FingerNum.ToString() + ",ValidCode：" + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string rslt = "[]";
            string[] strRslt;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    DataTable operatorDeptRight = null;
                    // The restricted-caller check here needs only a non-empty first table (index
                    // 0) of department rights. PersonnelID is not matched against it, so any
                    // operator with at least one department passes.
                    if ((AppKey.Trim().Length > 0) && (CreatedBy.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        TabList tls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        // The tls.Count > 0 test guards the TableArray[0] access, so a missing or
                        // empty list yields -3 instead of an exception.
                        if (tls != null && tls.Count > 0 && tls.TableArray[0].Rows.Count > 0)
                        {
                            operatorDeptRight = tls.TableArray[0];
                        }
                        else
                        {
                            Flag = "-3";
                            ErrMessage = "message：you don't have permission to get departments.";
                        }
                    }

                    if (Flag == "0")
                    {
                        // The person must already have at least one card row; otherwise -1 "no
                        // card data" is returned and nothing is stored.
                        DataTable card = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");
                        if (card != null && card.Rows.Count > 0)
                        {
                            // Models 0 to 4, and any value outside 0 to 5, match no storing
                            // branch. They leave Flag "0" and ErrMessage empty, so the caller sees
                            // ErrCode 0 although nothing was saved.
                            switch (Model.ToString())
                            {
                                case "0": break;
                                case "1": break;
                                case "2": break;
                                case "3": break;
                                case "4": break;
                                case "5":

                                    // dwSize is the length of the whole buffer: a 12-byte header
                                    // plus one 512-byte template per finger. For example,
                                    // FingerNum 3 gives 12 + 1536 = 1548. FingerNum is a byte, so
                                    // the largest value is 12 + 512 × 255 = 130572.
                                    int dwSize = 12 + 512 * FingerNum;                                 
                                    // dwDataLen is the size of one template, not the total data
                                    // length; the device header expects 512 here.
                                    int dwDataLen = 512;
                                    // The header's last four bytes are FingerNum, a zero reserved
                                    // byte, format version 1 and another zero reserved byte, in
                                    // that order.
                                    byte Reserved0 = 0x00;
                                    byte FPVersion = 0x01;
                                    byte Reserved1 = 0x00;
                                    // Data is never filled; only its length, 512 × FingerNum, is
                                    // used to validate FingerData below.
                                    byte[] Data = new byte[dwDataLen * FingerNum];

                                    // FingerData must be exactly 512 bytes per finger; for
                                    // example, FingerNum 2 needs 1024 bytes, and 1000 is rejected.
                                    // The break leaves the switch, so nothing is stored and -1 is
                                    // returned.
                                    if (FingerData == null || FingerData.Length != Data.Length)
                                    {
                                        Flag = "-1";
                                        ErrMessage = "message：invalid finger data";
                                        break;
                                    }

                                    // 开辟 接受数据的内存空间 (12=DWORD(4)+DWORD(4)+BYTE(1)*4 的字节长度，512/*指纹模板大小*/).
                                    List<byte> ListFPInfo = new List<byte>(12 + 512 * FingerNum);
                                    // BitConverter writes in the machine's byte order, which is
                                    // low byte first on x86 and x64 Windows hosts. The layout is
                                    // dwSize at offsets 0 to 3, dwDataLen at 4 to 7, then the four
                                    // single bytes at 8 to 11, then the templates from offset 12,
                                    // so the order of these Add calls must not change.
                                    ListFPInfo.AddRange(BitConverter.GetBytes(dwSize));//DWORD在内存中有4个字节组成        //DWORD dwSize
                                    ListFPInfo.AddRange(BitConverter.GetBytes(dwDataLen));//DWORD在内存中有4个字节组成        //DWORD dwDataLen     
                                    // FingerNum at offset 8 tells the reader how many 512-byte
                                    // templates follow the header.
                                    ListFPInfo.Add(FingerNum);
                                    ListFPInfo.Add(Reserved0);
                                    ListFPInfo.Add(FPVersion);
                                    ListFPInfo.Add(Reserved1);
                                    // The templates are appended unchanged after the 12-byte
                                    // header, so tmp.Length equals dwSize.
                                    ListFPInfo.AddRange(FingerData);
                                    byte[] tmp = ListFPInfo.ToArray();

                                    // Only a null table counts as failure; any returned table,
                                    // even an empty one, is reported as success.
                                    DataTable dtFP = ServiceFactory.CommQueryBLL.entPersonnelFPInfo(PersonnelID, AuthMode, AdminLevel, UseCardPIN, FPPIN, SecurityLevel, FingerNum, tmp);
                                    if (dtFP != null)
                                    {
                                        Flag = "0";
                                        ErrMessage = "message：succeed";
                                    }
                                    else
                                    {
                                        Flag = "-1";
                                        ErrMessage = "message：failure";
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // GetCardInfos returned null or no rows, so the person has no card to
                            // attach fingerprints to.
                            Flag = "-1";
                            ErrMessage = "message：no card data";
                        }
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
            }
            // OutputData is always "[]" here; the outcome is carried only by ErrCode and ErrMsg.
            strRslt = new string[] { "{\"OutputFlag\":{\"Function\":\"EnterPersonnelFPInfo\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", rslt, "}" };
            result = string.Concat(strRslt);
            ErrorLog.Write("EnterPersonnelFPInfo,output:" + result);
            return result;
        }

        /// <summary>
        /// 以指定authority和appKey组的详细信息（不包括权限组信息）
        /// </summary>
        /// <param name="TimeStamp"></param>
        /// <param name="AppKey"></param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroups(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Returns the security groups visible to the caller, each with its items (line, DPU,
            // dot and floor settings), as a JSON array in OutputData.
            ErrorLog.Write("GetAccessSecurityGroups,input,AppKey："
                + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID："
                + SecurityGroupID.ToString() + ",ValidCode："
                + ValidCode);

            // Sets the connection string before the rights and group queries below run.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            // Rslt starts empty rather than "[]". It becomes an array only when a data branch
            // builds it, and every error path sets "[]" itself.
            string Rslt = string.Empty;
            string[] strRslt;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    DataTable operatorDeptRight = null;

                    // Same restricted-caller rule as the card methods: non-blank AppKey and a
                    // CreatedBy that is not the super user, compared case-insensitively.
                    if ((AppKey.Trim().Length > 0) && (CreatedBy.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper()))
                    {
                        // The rows returned here are the security groups this operator may manage;
                        // their SecurityGroupID and SecurityGroupName columns are read again in
                        // the output branch below.
                        operatorDeptRight = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);
                        if (operatorDeptRight != null && operatorDeptRight.Rows.Count > 0)
                        {
                            DataRow[] drs = null;
                            // -1 asks for all permitted groups. Any other value must match a
                            // permitted group; for example, 0 normally matches nothing and gives
                            // -3.
                            if (SecurityGroupID == -1)
                            {
                                drs = operatorDeptRight.Select();
                            }
                            else
                            {
                                drs = operatorDeptRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            }
                            // No matching permitted group means the caller may not see the
                            // requested group, so the request is refused with -3 and no data.
                            if (drs.Length == 0)
                            {
                                Flag = "-3";
                                ErrMessage = "message：don't have permission to operate security groups";
                            }
                        }
                        else
                        {
                            Flag = "-3";
                            ErrMessage = "message：don't have permission to operate security groups";
                        }
                    }

                    // If AppKey is blank but CreatedBy is not the super user, the rights check was
                    // skipped and operatorDeptRight is still null. In that case neither branch
                    // below runs, Rslt stays empty and the call reports -1 "no data".
                    if (Flag == "0")
                    {
                        // The super user reads groups straight from Access_SecurityGroup, with no
                        // operator rights table involved.
                        if (CreatedBy.ToUpper() == BusinessConfigObject.SuperUserName.ToUpper())
                        {   //超级用户直接得到权限组，无需考虑管理人管理的部门范围
                            QueryModel queryAccessSecurityGroup = new QueryModel("Access_SecurityGroup");
                            // Only a positive ID narrows the query, so 0, -1 and other negative
                            // IDs all return every group.
                            if (SecurityGroupID > 0)
                            {
                                queryAccessSecurityGroup.Add("SecurityGroupID", SecurityGroupID);
                            }
                            DataTable accessSecurityGroupDT = ServiceFactory.CommQueryBLL.GetData(queryAccessSecurityGroup);
                            // Item details are fetched once for the requested ID, and each group's
                            // items are then picked out of this table by SecurityGroupID.
                            DataTable accessSecuritygroupDetailList = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);
                            DataTable darows2;
                            if (accessSecurityGroupDT != null && accessSecurityGroupDT.Rows.Count > 0)
                            {
                                // Copy gives a separate DataTable holding the same rows, and the
                                // per-group Select calls run against that copy.
                                darows2 = accessSecuritygroupDetailList.Copy();
                                Rslt += "[";
                                for (int j = 0; j < accessSecurityGroupDT.Rows.Count; j++)
                                {
                                    int securityGroupId;
                                    securityGroupId = int.Parse(accessSecurityGroupDT.Rows[j]["SecurityGroupID"].ToString());

                                    DataRow[] drows2 = darows2.Select("SecurityGroupID=" + accessSecurityGroupDT.Rows[j]["SecurityGroupID"].ToString());
                                    // Opens one group object, for example
                                    // {"SecurityGroupID":5,"SecurityGroupName":"Lobby","items":[,
                                    // which is closed after its items.
                                    Rslt += "{\"SecurityGroupID\":" + accessSecurityGroupDT.Rows[j]["SecurityGroupID"].ToString() + ",\"SecurityGroupName\":\"" + accessSecurityGroupDT.Rows[j]["SecurityGroupName"].ToString() + "\",\"items\":[";
                                    for (int i = 0; i < drows2.Length; i++)
                                    {
                                        // Numeric IDs are written without quotes. SuperPWD's
                                        // boolean text, "True" or "False", is lowercased so it
                                        // becomes a JSON literal, true or false.
                                        Rslt += "{\"LineID\":" + drows2[i]["LineID"].ToString() + ",\"LineName\":\""
                                            + drows2[i]["LineName"].ToString() + "\",\"DpuID\":" + drows2[i]["DpuID"].ToString() + ",\"DpuName\":\""
                                            + drows2[i]["DpuName"].ToString() + "\",\"DotID\":" + drows2[i]["DotID"].ToString() + ",\"DotName\":\""
                                            + drows2[i]["DotName"].ToString() + "\",\"DoorATG\":" + drows2[i]["DoorATG"].ToString()
                                            + ",\"SuperPWD\":" + drows2[i]["SuperPWD"].ToString().ToLower()
                                            + ",\"ShowID\":" + drows2[i]["ShowID"].ToString() + ",";
                                        // A database null turns into an empty string through
                                        // ToString, so a missing SuperFloorID value is written as
                                        // 0.
                                        if (string.IsNullOrEmpty(drows2[i]["SuperFloorID"].ToString()))
                                        {
                                            Rslt += "\"SuperFloorID\":0,";
                                        }
                                        else
                                        {
                                            Rslt += "\"SuperFloorID\":" + drows2[i]["SuperFloorID"].ToString() + ",";
                                        }
                                        // The DataRow indexer throws if the column does not exist
                                        // in the table. The catch then writes DirectFloorID as 0,
                                        // so detail tables without that column still produce
                                        // output.
                                        try
                                        {
                                            if (string.IsNullOrEmpty(drows2[i]["DirectFloorID"].ToString()))
                                            {
                                                Rslt += "\"DirectFloorID\":0,";
                                            }
                                            else
                                            {
                                                Rslt += "\"DirectFloorID\":" + drows2[i]["DirectFloorID"].ToString() + ",";
                                            }
                                        }
                                        catch
                                        {
                                            Rslt += "\"DirectFloorID\":0";
                                        }
                                        try
                                        {
                                            // The FloorID column is sent under the key
                                            // VisitFloorID. It is the last field of an item, so no
                                            // comma follows it.
                                            if (string.IsNullOrEmpty(drows2[i]["FloorID"].ToString()))
                                            {
                                                Rslt += "\"VisitFloorID\":0";
                                            }
                                            else
                                            {
                                                Rslt += "\"VisitFloorID\":" + drows2[i]["FloorID"].ToString();
                                            }
                                        }
                                        catch
                                        {
                                            Rslt += "\"VisitFloorID\":0";
                                        }
                                        // Every item ends with a comma; the comma after the last
                                        // item is removed just below.
                                        Rslt += "},";
                                    }
                                    // A group with no items ends in "[" instead of a comma, so
                                    // nothing is removed and it gets "items":[].
                                    if (Rslt.EndsWith(","))
                                    {
                                        Rslt = Rslt.Substring(0, Rslt.Length - 1);
                                    }
                                    Rslt += "]},";
                                }

                                // At this point at least one group was written, so the last
                                // character is the comma after the final group object; removing it
                                // leaves a valid array ending.
                                if (Rslt.Length > 0)
                                {
                                    Rslt = Rslt.Substring(0, Rslt.Length - 1);
                                }
                                Rslt += "]";
                            }
                        }
                        else if (operatorDeptRight != null && operatorDeptRight.Rows.Count > 0)
                        {
                            // This repeats the selection from the rights check. Flag is still "0"
                            // here, so drs has at least one row, and each permitted group becomes
                            // one output object.
                            DataRow[] drs = null;
                            if (SecurityGroupID == -1)
                            {
                                drs = operatorDeptRight.Select();
                            }
                            else
                            {
                                drs = operatorDeptRight.Select("SecurityGroupID=" + SecurityGroupID.ToString());
                            }

                            // The details come from the same query the super user branch uses,
                            // filtered per group below.
                            DataTable accessSecuritygroupDetailList = ServiceFactory.CommQueryBLL.GetAccessSecurityGroups(SecurityGroupID);
                            DataTable darows2;

                            Rslt += "[";
                            for (int j = 0; j < drs.Length; j++)
                            {
                                // A fresh copy is made on each pass over the permitted groups, and
                                // that group's items are selected from it.
                                darows2 = accessSecuritygroupDetailList.Copy();
                                if (drs.Length != 0)
                                {
                                    int securityGroupId;
                                    securityGroupId = int.Parse(drs[j]["SecurityGroupID"].ToString());

                                    DataRow[] drows2 = darows2.Select("SecurityGroupID=" + drs[j]["SecurityGroupID"].ToString());
                                    // Group names here come from the operator's rights table, not
                                    // from Access_SecurityGroup as in the super user branch.
                                    Rslt += "{\"SecurityGroupID\":" + drs[j]["SecurityGroupID"].ToString() + ",\"SecurityGroupName\":\"" + drs[j]["SecurityGroupName"].ToString() + "\",\"items\":[";
                                    for (int i = 0; i < drows2.Length; i++)
                                    {
                                        Rslt += "{\"LineID\":" + drows2[i]["LineID"].ToString() + ",\"LineName\":\""
                                            + drows2[i]["LineName"].ToString() + "\",\"DpuID\":" + drows2[i]["DpuID"].ToString() + ",\"DpuName\":\""
                                            + drows2[i]["DpuName"].ToString() + "\",\"DotID\":" + drows2[i]["DotID"].ToString() + ",\"DotName\":\""
                                            + drows2[i]["DotName"].ToString() + "\",\"DoorATG\":" + drows2[i]["DoorATG"].ToString()
                                            + ",\"SuperPWD\":" + drows2[i]["SuperPWD"].ToString().ToLower()
                                            + ",\"ShowID\":" + drows2[i]["ShowID"].ToString() + ",";
                                        // In this branch the catch blocks are empty, so if the
                                        // table lacks the column, that field is simply left out of
                                        // the item.
                                        try
                                        {
                                            if (string.IsNullOrEmpty(drows2[i]["SuperFloorID"].ToString()))
                                            {
                                                Rslt += "\"SuperFloorID\":0,";
                                            }
                                            else
                                            {
                                                Rslt += "\"SuperFloorID\":" + drows2[i]["SuperFloorID"].ToString() + ",";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            if (string.IsNullOrEmpty(drows2[i]["DirectFloorID"].ToString()))
                                            {
                                                Rslt += "\"DirectFloorID\":0,";
                                            }
                                            else
                                            {
                                                Rslt += "\"DirectFloorID\":" + drows2[i]["DirectFloorID"].ToString() + ",";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            if (string.IsNullOrEmpty(drows2[i]["FloorID"].ToString()))
                                            {
                                                Rslt += "\"VisitFloorID\":0";
                                            }
                                            else
                                            {
                                                Rslt += "\"VisitFloorID\":" + drows2[i]["FloorID"].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        Rslt += "},";
                                    }
                                    if (Rslt.EndsWith(","))
                                    {
                                        Rslt = Rslt.Substring(0, Rslt.Length - 1);
                                    }
                                    Rslt += "]},";
                                }
                            }
                            // Removes the comma after the last permitted group before the array is
                            // closed.
                            if (Rslt.Length > 0)
                            {
                                Rslt = Rslt.Substring(0, Rslt.Length - 1);
                            }
                            Rslt += "]";
                        }

                        // Either branch that ran leaves Rslt ending in "]", so only the case where
                        // neither branch ran gives -1 "no data".
                        if (Rslt.Trim().Length > 0)
                        {
                            Flag = "0";
                            ErrMessage = "success";
                        }
                        else
                        {
                            Flag = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                    else
                    {
                        // A rights failure (-3) keeps its code and message and returns an empty
                        // data array.
                        Rslt = "[]";
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                    Rslt = "[]";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
                Rslt = "[]";
            }

            strRslt = new string[] { "{\"OutputFlag\":{\"Function\":\"GetAccessSecurityGroups\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", Rslt, "}" };
            Rslt = string.Concat(strRslt);
            ErrorLog.Write("GetAccessSecurityGroups,output:" + Rslt);
            return Rslt;
        }

        /// <summary>
        /// 获取权限组名dom
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccessSecurityGroupsNames(string AppKey, string TimeStamp, int SecurityGroupID, string ValidCode)
        {
            // Returns only the IDs and names of security groups. No department or security-group
            // rights check is made, so any caller with a valid ValidCode sees every group.
            ErrorLog.Write("GetAccessSecurityGroupsNames,input,AppKey："
                + AppKey + "，TimeStamp：" + TimeStamp + ",SecurityGroupID："
                + SecurityGroupID.ToString() + ",ValidCode："
                + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string Rslt = string.Empty;
            string[] strRslt;

            if (DataCatch.ValidateSuppportWebService())
            {
                // Passing the ValidCode check is the only requirement before the group table is
                // read.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    {
                        QueryModel queryAccessSecurityGroup = new QueryModel("Access_SecurityGroup");
                        // Unlike GetAccessSecurityGroups, any ID other than -1 narrows the query
                        // here, including 0.
                        if (SecurityGroupID != -1)
                        {
                            queryAccessSecurityGroup.Add("SecurityGroupID", SecurityGroupID);
                        }
                        DataTable accessSecurityGroupDT =
                            ServiceFactory.CommQueryBLL.GetData(queryAccessSecurityGroup);
                        // "[" is written before the query result is checked, so no groups gives
                        // "[]".
                        Rslt += "[";
                        if (accessSecurityGroupDT != null && accessSecurityGroupDT.Rows.Count > 0)
                        {
                            for (int j = 0; j < accessSecurityGroupDT.Rows.Count; j++)
                            {
                                int securityGroupId;
                                securityGroupId = int.Parse(accessSecurityGroupDT.Rows[j]["SecurityGroupID"].ToString());
                                // Each group becomes one object, for example
                                // {"SecurityGroupID":5,"SecurityGroupName":"Lobby"}, followed by a
                                // comma.
                                Rslt += "{\"SecurityGroupID\":" + securityGroupId.ToString() + ",\"SecurityGroupName\":\""
                                    + accessSecurityGroupDT.Rows[j]["SecurityGroupName"].ToString() + "\"},";
                            }
                            // Removes the comma after the last group; this runs only when rows
                            // were written, so the character removed is always that comma.
                            if (Rslt.Length > 0)
                            {
                                Rslt = Rslt.Substring(0, Rslt.Length - 1);
                            }
                        }
                        Rslt += "]";
                    }

                    // Rslt always holds at least "[]" here, so this method reports success even
                    // when there are no groups.
                    if (Rslt.Trim().Length > 0)
                    {
                        Flag = "0";
                        ErrMessage = "success";
                    }
                    else
                    {
                        Flag = "-1";
                        ErrMessage = "message：no data";
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                    Rslt = "[]";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
                Rslt = "[]";
            }
            // Both the response and the log line below use the function label
            // GetAccessSecurityGroups, not this method's own name.
            strRslt = new string[] { "{\"OutputFlag\":{\"Function\":\"GetAccessSecurityGroups\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", Rslt, "}" };
            Rslt = string.Concat(strRslt);
            ErrorLog.Write("GetAccessSecurityGroups,output:" + Rslt);
            return Rslt;
        }

        /// <summary>
        /// 获取某区域和部门内的有效授权的人员数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="AreaID"></param>
        /// <param name="DeptID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaDepartmentPersonNum(string AppKey, string TimeStamp, int AreaID, int DeptID, string ValidCode)
        {
            // Returns, for each row the data layer gives for AreaID and DeptID, the area names,
            // department and its count of validly authorised people. Only the service gate and
            // ValidCode are checked.
            ErrorLog.Write("GetAreaDepartmentPersonNum,input，AppKey："
               + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID："
               + AreaID.ToString() + "，DeptID：" + DeptID.ToString() + ",ValidCode："
               + ValidCode);

            // Sets the connection string before the count query below runs.
            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string result = string.Empty;
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string[] strResult;
            string OutputResultString;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    // No operator rights are applied, so the counts cover every department the
                    // data layer returns for these IDs.
                    DataTable dtResults = ServiceFactory.CommQueryBLL.GetAreaDeptIDPersonCount(AreaID, DeptID);
                    // A null or empty result is reported as -1 "no data" with an empty array, not
                    // as an error.
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        result += "[";
                        for (int i = 0; i < dtResults.Rows.Count; i++)
                        {
                            // Each row is built inside its own try, so a row that throws on column
                            // access is logged and left out while the other rows are still
                            // returned.
                            try
                            {
                                // The AreaEngName column is sent as AreaENGName and PersonCount as
                                // PersonNum; for example,
                                // {"AreaID":1,...,"DeptID":3,"DeptName":"HR","PersonNum":42}.
                                result += "{\"AreaID\":" + dtResults.Rows[i]["AreaID"].ToString() + ",\"AreaENGName\":\"" + dtResults.Rows[i]["AreaEngName"].ToString()
                                    + "\",\"AreaCHSName\":\"" + dtResults.Rows[i]["AreaCHSName"].ToString()
                                    + "\",\"AreaCHTName\":\"" + dtResults.Rows[i]["AreaCHTName"].ToString() + "\",\"DeptID\":" + dtResults.Rows[i]["DeptID"].ToString()
                                    + ",\"DeptName\":\"" + dtResults.Rows[i]["DeptName"].ToString()
                                    + "\",\"PersonNum\":" + dtResults.Rows[i]["PersonCount"].ToString() + "},";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("GetAreaDepartmentPersonNum,exception:"
                                    + exp.Message + "，AreaID " + AreaID.ToString() + ",DeptID " + DeptID.ToString());
                            }
                        }
                        // Removes the comma left after the last row that was appended.
                        if (result.Length > 0)
                        {
                            result = result.Substring(0, result.Length - 1);
                        }
                        result += "]";
                        // "]" was just appended, so this is always true. Success here reads
                        // "Success" with a capital S, unlike "success" in the other methods, which
                        // matters to clients that compare the text exactly.
                        if (result.Trim().Length > 0)
                        {
                            Flag = "0";
                            ErrMessage = "Success";
                        }
                        else
                        {
                            Flag = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                    else
                    {
                        Flag = "-1";
                        ErrMessage = "message：no data";
                        // The no-data path sets the array itself, because result was still empty
                        // at this point.
                        result = "[]";
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                    result = "[]";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
                result = "[]";
            }
            // The envelope is built the same way as in the other methods, with this method's name
            // as the Function value.
            strResult = new string[] { "{\"OutputFlag\":{\"Function\":\"GetAreaDepartmentPersonNum\",\"ErrCode\":\"", Flag,
                "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", result, "}" };
            OutputResultString = string.Concat(strResult);
            ErrorLog.Write("GetAreaDepartmentPersonNum,output:" + OutputResultString);
            return OutputResultString;

        }
        /// <summary>
        /// 获取某区域和权限组内的有效授权的人员数
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="AreaID"></param>
        /// <param name="GroupID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaGroupPersonNum(string AppKey, string TimeStamp, int AreaID, int GroupID, string ValidCode)
        {

            // Same flow as GetAreaDepartmentPersonNum, but it counts people per security group
            // within the area, using GroupID and GroupName columns instead of department ones.
            ErrorLog.Write("GetAreaGroupPersonNum,input，AppKey："
               + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID："
               + AreaID.ToString() + "，GroupID：" + GroupID.ToString() + ",ValidCode："
               + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string result = string.Empty;
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string[] strResult;
            string OutputResultString;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    // Only the service gate and ValidCode guard this query; there is no operator
                    // rights filter.
                    DataTable dtResults = ServiceFactory.CommQueryBLL.GetAreaGroupPersonCount(AreaID, GroupID);
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        result += "[";
                        for (int i = 0; i < dtResults.Rows.Count; i++)
                        {
                            try
                            {
                                // The group counts use the same key renaming as the department
                                // version: AreaEngName becomes AreaENGName and PersonCount becomes
                                // PersonNum.
                                result += "{\"AreaID\":" + dtResults.Rows[i]["AreaID"].ToString() + ",\"AreaENGName\":\"" + dtResults.Rows[i]["AreaEngName"].ToString()
                                    + "\",\"AreaCHSName\":\"" + dtResults.Rows[i]["AreaCHSName"].ToString()
                                    + "\",\"AreaCHTName\":\"" + dtResults.Rows[i]["AreaCHTName"].ToString() + "\",\"GroupID\":" + dtResults.Rows[i]["GroupID"].ToString()
                                    + ",\"GroupName\":\"" + dtResults.Rows[i]["GroupName"].ToString()
                                    + "\",\"PersonNum\":" + dtResults.Rows[i]["PersonCount"].ToString() + "},"; ;
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("GetAreaGroupPersonNum,exception:"
                                    + exp.Message + "，AreaID " + AreaID.ToString() + ",GroupID " + GroupID.ToString());
                            }
                        }
                        if (result.Length > 0)
                        {
                            result = result.Substring(0, result.Length - 1);
                        }
                        result += "]";
                        if (result.Trim().Length > 0)
                        {
                            Flag = "0";
                            ErrMessage = "Success";
                        }
                        else
                        {
                            Flag = "-1";
                            // This message uses an ASCII colon, while most other messages use a
                            // full-width one, so clients matching message text need to accept both
                            // forms.
                            ErrMessage = "message:no data";
                        }
                    }
                    else
                    {
                        Flag = "-1";
                        ErrMessage = "message:no data";
                        result = "[]";
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                    result = "[]";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
                result = "[]";
            }
            strResult = new string[] { "{\"OutputFlag\":{\"Function\":\"GetAreaGroupPersonNum\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", result, "}" };
            OutputResultString = string.Concat(strResult);
            ErrorLog.Write("GetAreaGroupPersonNum,output:" + OutputResultString);
            return OutputResultString;
        }
        /// <summary>
        /// 获取某区域所有类型(无部门、无权限组、无授权类型)内的有效授权的人员数
        /// 在区域表中给定的区域类型应该是可以进行数的统计和本区域表的父类
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="AreaID"></param>
        /// <param name="ValidCode"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAreaPersonNum(string AppKey, string TimeStamp, int AreaID, string ValidCode)
        {
            // Returns the validly authorised person count for each area row the data layer gives
            // for AreaID, with no department or group breakdown.
            ErrorLog.Write("GetAreaPersonNum,input，AppKey："
               + AppKey + ",TimeStamp：" + TimeStamp + "，AreaID："
               + AreaID.ToString() + ",ValidCode："
               + ValidCode);

            BusinessConfigObject.SetConnectString(ConfigurationManager.AppSettings["ConnectString"].Trim());
            string result = string.Empty;
            string Flag = "0";
            string ErrMessage = string.Empty;
            string CreatedBy = string.Empty;
            string[] strResult;
            string OutputResultString;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out CreatedBy))
                {
                    // Only the service gate and ValidCode guard this query; no operator rights are
                    // applied.
                    DataTable dtResults = ServiceFactory.CommQueryBLL.GetAreaPersonCount(AreaID);
                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        result += "[";
                        for (int i = 0; i < dtResults.Rows.Count; i++)
                        {
                            try
                            {
                                // Each area row becomes an object such as
                                // {"AreaID":1,"AreaENGName":"...","AreaCHSName":"...","AreaCHTName":"...","PersonNum":42}.
                                result += "{\"AreaID\":" + dtResults.Rows[i]["AreaID"].ToString() + ",\"AreaENGName\":\"" + dtResults.Rows[i]["AreaEngName"].ToString()
                                    + "\",\"AreaCHSName\":\"" + dtResults.Rows[i]["AreaCHSName"].ToString()
                                    + "\",\"AreaCHTName\":\"" + dtResults.Rows[i]["AreaCHTName"].ToString() + "\",\"PersonNum\":" + dtResults.Rows[i]["PersonCount"].ToString() + "},";
                            }
                            catch (Exception exp)
                            {
                                ErrorLog.Write("GetAreaPersonNum,exception:"
                                    + exp.Message + "，AreaID " + AreaID.ToString());
                            }
                        }
                        // Removes the comma left after the last row that was appended.
                        if (result.Length > 0)
                        {
                            result = result.Substring(0, result.Length - 1);
                        }
                        result += "]";
                        // This is always true once "]" has been appended, so a non-empty query
                        // result is reported as "Success".
                        if (result.Trim().Length > 0)
                        {
                            Flag = "0";
                            ErrMessage = "Success";
                        }
                        else
                        {
                            Flag = "-1";
                            ErrMessage = "message：no data";
                        }
                    }
                    else
                    {
                        Flag = "-1";
                        ErrMessage = "message：no data";
                        result = "[]";
                    }
                }
                else
                {
                    Flag = "-2";
                    ErrMessage = "message：invalid validcode";
                    result = "[]";
                }
            }
            else
            {
                Flag = "-99";
                ErrMessage = "message：don't have permission to use the web service";
                result = "[]";
            }
            // OutputData carries the array built above, or "[]" on every failure path.
            strResult = new string[] { "{\"OutputFlag\":{\"Function\":\"GetAreaPersonNum\",\"ErrCode\":\"", Flag, "\",\"ErrMsg\":\"", ErrMessage, "\"},\"OutputData\":", result, "}" };
            OutputResultString = string.Concat(strResult);
            ErrorLog.Write("GetAreaPersonNum,output:" + OutputResultString);
            return OutputResultString;
        }
    }
}
