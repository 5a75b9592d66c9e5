/*
 * Exposes access-control operations as ASMX web methods that return hand-built XML strings. The
 * operations are presetting a person's dot time windows or security groups, batch adding vice
 * cards, and reading the system log. Private and static helpers push a person's rights to
 * controllers over TCP and decode a controller's stored door time-group blob. Each web method runs
 * the same sequence: log the input, set the business-layer connection string from configuration,
 * check that the service is enabled, check the validation code through ValidateMD5, usually check
 * the operator's access right, then call CommQueryBLL and wrap an error code and message in XML.
 * The shared codes are 0 for success, -1 for a failed business call, -2 for a bad validation code,
 * -3 for missing permission and -99 when the service is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Services;
using ServiceFactory;
using Integration.Interface.Business;
using MADTL;
using ThoughtWorks.QRCode;
using LitJson;
using Integration.Interface.Entity;
using Integration.Interface.UF;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// 门禁服务
    /// 
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AccessWS : System.Web.Services.WebService
    {

        #region 预置时间组
        /// <summary>
        /// <para>预置人员权限时间组</para> 
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员编号</param>
        /// <param name="LineID">线路编号</param>
        /// <param name="DpuID">控制器</param>
        /// <param name="DotID">控制点号</param>
        /// <param name="DoorAccess">开门控制参数</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="OperateType">0：增加；1：删除；2：修改</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <returns>XML格式的字符串</returns>
        [WebMethod]
        public string PresetPersonnelDots(string AppKey, string TimeStamp, int PersonnelID, int LineID, int DpuID, int DotID, int DoorAccess, string StartTime, string EndTime, int OperateType, string ValidCode)
        {
            // The reply always has this one XML shape, an ErrCode and ErrMsg head with no body;
            // the checks below only decide which code and message go into it.
            string xmlResult = "";
            // Inputs are logged before any check, so rejected calls still leave a trace; ValidCode
            // is not part of the logged text.
            ErrorLog.Write("PresetPersonnelDots,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp
                + "，PersonnelID:" + PersonnelID.ToString()
                + "，LineID:" + LineID.ToString()
                + "，DpuID:" + DpuID.ToString()
                + "，DotID:" + DotID.ToString()
                + "，DoorAccess:" + DoorAccess.ToString()
                + "，StartTime:" + StartTime
                + "，EndTime:" + EndTime
                + "，OperateType:" + OperateType.ToString());
            // Sets the business layer's connection string from the ConnectString app setting on
            // every call, before any query; if the setting is missing, Trim throws before any
            // check runs.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // errorNo starts at "0" and each failed gate overwrites it, so a later step runs only
            // while it is still "0".
            string errorNo = "0";
            string errorInfo = string.Empty;
            string tempName = string.Empty;
            // First gate: when the service is switched off, the call ends with -99 and the
            // validation code is never examined.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Second gate: ValidateMD5 checks ValidCode against AppKey and TimeStamp and
                // returns, through tempName, the login name used below; a mismatch gives -2.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out tempName))
                {
                    DataTable ut = null;
                    // The per-operator rights lookup is skipped for the super user, compared
                    // case-insensitively, and for an AppKey that is blank after trimming; when MD5
                    // checking is off, ValidateMD5 hands back the super user name, so this branch
                    // does not run.
                    if (AppKey.Trim().Length > 0 && tempName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ut = CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        // Any returned row counts as permission; a null or empty table sets -3 and
                        // blocks the write below.
                        if (ut == null || ut.Rows.Count <= 0)
                        {
                            errorNo = "-3";
                            errorInfo = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errorNo == "0")
                    {
                        // OperateType is passed through unchanged (0 add, 1 delete, 2 modify per
                        // the parameter docs); success is judged only by the returned table having
                        // at least one row.
                        DataTable res = CommQueryBLL.SetPresetPersonATG(PersonnelID, LineID, DpuID, DotID, DoorAccess, StartTime, EndTime, OperateType);
                        if (res != null && res.Rows.Count > 0)
                        {
                            errorNo = "0";
                            errorInfo = "message：succeed";
                        }
                        else
                        {
                            errorNo = "-1";
                            errorInfo = "message：failure";
                        }
                    }
                }
                else
                {
                    errorNo = "-2";
                    errorInfo = "message：invalid validcode";
                }
            }
            else
            {
                errorNo = "-99";
                errorInfo = "message：don't have permission to use the web service";
            }
            xmlResult = "<Integration><PresetPersonnelDots><Head><ErrCode>" + errorNo + "</ErrCode><ErrMsg>" + errorInfo + "</ErrMsg></Head>" +
                "</PresetPersonnelDots></Integration>";
            ErrorLog.Write("QryFaceAccessTimes,output:" + xmlResult);
            return xmlResult;
        }
        /// <summary>
        /// <para>预置人员权限时间组</para>
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="LineID">线路编号</param>
        /// <param name="DpuID">控制器</param>
        /// <param name="DotID">控制点号</param>
        /// <param name="DoorAccess">开门控制参数</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="OperateType">0：增加；1：删除；2：修改</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <returns>XML格式的字符串</returns>
        [WebMethod]
        public string PresetPersonnelDots2(string AppKey, string TimeStamp, string CardNo, int LineID, int DpuID, int DotID, int DoorAccess, string StartTime, string EndTime, int OperateType, string ValidCode)
        {
            // Same gates and reply as PresetPersonnelDots; the difference is that the person is
            // found from CardNo before the preset is written.
            string xmlResult = "";
            ErrorLog.Write("PresetPersonnelDots2,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp
                + "，CardNo:" + CardNo
                + "，LineID:" + LineID.ToString()
                + "，DpuID:" + DpuID.ToString()
                + "，DotID:" + DotID.ToString()
                + "，DoorAccess:" + DoorAccess.ToString()
                + "，StartTime:" + StartTime
                + "，EndTime:" + EndTime
                + "，OperateType:" + OperateType.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errorNo = "0";
            string errorInfo = string.Empty;
            string tempName = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out tempName))
                {
                    DataTable ut = null;
                    if (AppKey.Trim().Length > 0 && tempName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ut = CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (ut == null || ut.Rows.Count <= 0)
                        {
                            errorNo = "-3";
                            errorInfo = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errorNo == "0")
                    {
                        int PersonnelID = -1;
                        // Looks the card up with -1 as the first argument and CardNo as the
                        // second; only the first matching row supplies PersonnelID.
                        DataTable cdt = CommQueryBLL.GetPersonCardInfo(-1, CardNo);
                        if (cdt != null && cdt.Rows.Count > 0)
                        {
                            // int.Parse throws if the PersonnelID column is empty or not numeric;
                            // nothing here catches it, so the exception leaves the web method.
                            PersonnelID = int.Parse(cdt.Rows[0]["PersonnelID"].ToString());
                            DataTable res = CommQueryBLL.SetPresetPersonATG(PersonnelID, LineID, DpuID, DotID, DoorAccess, StartTime, EndTime, OperateType);
                            if (res != null && res.Rows.Count > 0)
                            {
                                errorNo = "0";
                                errorInfo = "message：succeed";
                            }
                            else
                            {
                                errorNo = "-1";
                                errorInfo = "message：failure";
                            }
                        }
                        else
                        {
                            // An unknown card reuses code -3, the same code as a missing operator
                            // right, so callers must read ErrMsg ("failure" here) to tell the two
                            // apart.
                            errorNo = "-3";
                            errorInfo = "message：failure";
                        }
                    }
                }
                else
                {
                    errorNo = "-2";
                    errorInfo = "message：invalid validcode";
                }
            }
            else
            {
                errorNo = "-99";
                errorInfo = "message：don't have permission to use the web service";
            }
            xmlResult = "<Integration><PresetPersonnelDots><Head><ErrCode>" + errorNo + "</ErrCode><ErrMsg>" + errorInfo + "</ErrMsg></Head>" +
                "</PresetPersonnelDots></Integration>";
            ErrorLog.Write("QryFaceAccessTimes,output:" + xmlResult);
            return xmlResult;
        }

        /// <summary>
        /// <para>预置人员权限组</para> 
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="PersonnelID">人员编号</param>
        /// <param name="SecurityGroupID">权限组ID</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="OperateType">0：增加；1：删除；2：修改</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <returns>XML格式的字符串</returns>
        [WebMethod]
        public string PresetPersonnelSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, int SecurityGroupID, string StartTime, string EndTime, int OperateType, string ValidCode)
        {
            // Follows the same gate sequence as PresetPersonnelDots, but assigns a security group
            // for a time window instead of a single dot, and answers in the same
            // PresetPersonnelDots reply element.
            string xmlResult = "";
            ErrorLog.Write("PresetPersonnelDots,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp
                + "，PersonnelID:" + PersonnelID.ToString()
                + "，SecurityGroupID:" + SecurityGroupID.ToString()
                + "，StartTime:" + StartTime
                + "，EndTime:" + EndTime
                + "，OperateType:" + OperateType.ToString());
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errorNo = "0";
            string errorInfo = string.Empty;
            string tempName = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out tempName))
                {
                    DataTable ut = null;
                    if (AppKey.Trim().Length > 0 && tempName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ut = CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (ut == null || ut.Rows.Count <= 0)
                        {
                            errorNo = "-3";
                            errorInfo = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errorNo == "0")
                    {
                        // A non-empty result table is treated as success; the table's contents are
                        // not inspected.
                        DataTable res = CommQueryBLL.SetPresetPersonSecurityGroup(PersonnelID, SecurityGroupID, StartTime, EndTime, OperateType);
                        if (res != null && res.Rows.Count > 0)
                        {
                            errorNo = "0";
                            errorInfo = "message：succeed";
                        }
                        else
                        {
                            errorNo = "-1";
                            errorInfo = "message：failure";
                        }
                    }
                }
                else
                {
                    errorNo = "-2";
                    errorInfo = "message：invalid validcode";
                }
            }
            else
            {
                errorNo = "-99";
                errorInfo = "message：don't have permission to use the web service";
            }
            xmlResult = "<Integration><PresetPersonnelDots><Head><ErrCode>" + errorNo + "</ErrCode><ErrMsg>" + errorInfo + "</ErrMsg></Head>" +
                "</PresetPersonnelDots></Integration>";
            ErrorLog.Write("QryFaceAccessTimes,output:" + xmlResult);
            return xmlResult;
        }
        #endregion 

        #region 批量增加副卡
        /// <summary>
        /// 批量增加副卡
        /// InfoJson:{"list":[{"personnelid":233,"operatetype":1,"vicecardno":["1234567891"]},{"personnelid":236,"operatetype":1,"vicecardno":["1234567892"]}]}
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="InfoJson">json信息,vicecardno中卡号数据位数应与卡运行结构中卡位数一致</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <returns>XML格式的字符串</returns>
        [WebMethod]
        public string BatchAddViceCards(string AppKey, string TimeStamp, string InfoJson, string ValidCode)
        {
            // Unlike the single-item methods, ErrMsg here collects one entry per person, and
            // ErrCode reflects only the last person processed.
            string xmlResult = "";
            ErrorLog.Write("BatchAddViceCards,input，AppKey：" + AppKey + "，TimeStamp:" + TimeStamp
                + "，InfoJson:" + InfoJson);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errorNo = "0";
            string errorInfo = string.Empty;
            string tempName = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out tempName))
                {
                    DataTable ut = null;
                    if (AppKey.Trim().Length > 0 && tempName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ut = CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (ut == null || ut.Rows.Count <= 0)
                        {
                            errorNo = "-3";
                            errorInfo = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errorNo == "0")
                    {
                        // InfoJson must hold a "list" array of person objects; malformed JSON
                        // makes JsonMapper throw, and nothing in this method catches it.
                        JsonData itemlist = JsonMapper.ToObject(InfoJson)["list"];
                        int PersonnelID = 0;
                        string OperateType = "";
                        // Each list entry is one person, whose cards are encoded and sent in a
                        // single BatchAddViceCard call, so one failing person does not stop the
                        // others.
                        for (int z = 0; z < itemlist.Count; z++)
                        {
                            // personnelid must parse as an int, while operatetype is kept as text
                            // and passed through as is.
                            PersonnelID = int.Parse(itemlist[z]["personnelid"].ToString());
                            OperateType = itemlist[z]["operatetype"].ToString();
                            JsonData cardlist = itemlist[z]["vicecardno"];
                            // strCard is reset for each person; it accumulates entries of the form
                            // decimal|hex|wiegand|facility joined by commas.
                            Int64 tempCard = 0;
                            string strCard = "";
                            string tempFacility = string.Empty;
                            string tempWCard = string.Empty;
                            string tempCard16 = string.Empty;
                            // Each card adds one entry to strCard; the entry's layout depends on
                            // the card width read from the system parameters.
                            for (int c = 0; c < cardlist.Count; c++)
                            {
                                // Cards arrive as decimal text; Int64.Parse throws on non-numeric
                                // text or values beyond the signed 64-bit range.
                                tempCard = Int64.Parse(cardlist[c].ToString());
                                //卡位数及韦根卡号位数取系统参数，缺省为32位和16位
                                int CardBIS = 32;
                                int CardIDLength = 16;
                                // Both system parameters are re-read for every card: CardNumberBis
                                // selects the branch below, and WiegandCardIDLength is the number
                                // of low bits kept as the Wiegand card number.
                                DataTable bisdt = CommQueryBLL.GetSysRef("CardNumberBis");
                                DataTable lendt = CommQueryBLL.GetSysRef("WiegandCardIDLength");
                                if (bisdt != null && bisdt.Rows.Count > 0)
                                {
                                    CardBIS = int.Parse(bisdt.Rows[0]["refValue"].ToString());
                                }
                                if (lendt != null && lendt.Rows.Count > 0)
                                {
                                    CardIDLength = int.Parse(lendt.Rows[0]["refValue"].ToString());
                                }
                                // Only 32, 40 and 64 bits get dedicated handling; any other width
                                // falls to the generic mask path in the default branch.
                                switch (CardBIS)
                                {
                                    case 32:
                                        {
                                            // Worked example with 32 and 16 bits and card 327683
                                            // (0x00050003): hex "00050003", low mask 0xFFFF gives
                                            // Wiegand 3, high mask 0xFFFF0000 gives 327680, whose
                                            // binary form has 19 digits, so dropping the low 16
                                            // leaves "101", facility 5, and the entry becomes
                                            // "0000327683|00050003|3|5".
                                            tempCard16 = Convert.ToString(tempCard, 16).PadLeft(8, '0').ToUpper();
                                            // The padded string is parsed back as decimal, so the
                                            // leading zeros do not change the value; the mask is
                                            // CardIDLength ones written as a binary string and
                                            // parsed in base 2.
                                            Int64 tempFC = Convert.ToInt64("1".PadLeft(CardIDLength, '1'), 2) & Convert.ToInt64(tempCard.ToString().PadLeft(10, '0'));
                                            tempWCard = tempFC.ToString();
                                            //取卡号高（CardBIS-CardIDLength）位，转为10进制即为设施码
                                            tempFacility = Convert.ToString(
                                                      Convert.ToInt64("1".PadLeft(CardBIS - CardIDLength, '1').PadRight(CardBIS, '0'), 2)
                                                      & Convert.ToInt64(tempCard.ToString().PadLeft(10, '0')),
                                                  2);
                                            // A zero facility field yields "0", which stays as is;
                                            // any non-zero field has a bit at or above
                                            // CardIDLength set, so its binary text is longer and
                                            // the low CardIDLength digits are cut off before
                                            // converting back.
                                            if (tempFacility.Length > CardIDLength)
                                            {
                                                tempFacility = Convert.ToInt64(tempFacility.Substring(0, tempFacility.Length - CardIDLength), 2).ToString();
                                            }
                                            // The decimal card number is padded to 10 digits,
                                            // enough for any 32-bit value.
                                            strCard = strCard + tempCard.ToString().PadLeft(10, '0') + "|" + tempCard16 + "|" + tempWCard + "|" + tempFacility + ",";
                                        }
                                        break;
                                    case 40:
                                        {
                                            // This branch pads the hex form to 10 digits and the
                                            // stored decimal to 13, and builds the facility mask
                                            // 40 bits wide from CardBIS.
                                            tempCard16 = Convert.ToString(tempCard, 16).PadLeft(10, '0').ToUpper();
                                            Int64 tempFC = Convert.ToInt64("1".PadLeft(CardIDLength, '1'), 2) & Convert.ToInt64(tempCard.ToString().PadLeft(13, '0'));
                                            tempWCard = tempFC.ToString();
                                            tempFacility = Convert.ToString(
                                                      Convert.ToInt64("1".PadLeft(CardBIS - CardIDLength, '1').PadRight(CardBIS, '0'), 2)
                                                      & Convert.ToInt64(tempCard.ToString().PadLeft(10, '0')),
                                                  2);
                                            if (tempFacility.Length > CardIDLength)
                                            {
                                                tempFacility = Convert.ToInt64(tempFacility.Substring(0, tempFacility.Length - CardIDLength), 2).ToString();
                                            }
                                            strCard = strCard + tempCard.ToString().PadLeft(13, '0') + "|" + tempCard16 + "|" + tempWCard + "|" + tempFacility + ",";
                                        }
                                        break;
                                    default:
                                        // 64-bit cards are split by hex digits rather than by
                                        // CardIDLength: card 4294967297 gives hex
                                        // "0000000100000001", facility 1 from the first eight
                                        // digits and Wiegand 1 from the last eight.
                                        if (CardBIS == 64)
                                        {
                                            //64位卡：高32位为设施码，低32位为卡号
                                            tempCard16 = Convert.ToString(tempCard, 16).PadLeft(16, '0').ToUpper();
                                            tempFacility = Convert.ToInt64(tempCard16.Substring(0, 8), 16).ToString().ToUpper();
                                            tempWCard = Convert.ToInt64(tempCard16.Substring(8, 8), 16).ToString().ToUpper();
                                            strCard = strCard + tempCard.ToString().PadLeft(20, '0') + "|" + tempCard16 + "|" + tempWCard + "|" + tempFacility + ",";
                                        }
                                        else
                                        {
                                            // Any other width uses the same masks as the 32-bit
                                            // branch, with CardBIS and CardIDLength taken from the
                                            // parameters; a CardBIS smaller than CardIDLength
                                            // gives PadLeft a negative width, which throws.
                                            tempCard16 = Convert.ToString(tempCard, 16).PadLeft(8, '0').ToUpper();
                                            tempWCard = (Convert.ToInt64("1".PadLeft(CardIDLength, '1'), 2) & Convert.ToInt64(tempCard.ToString().PadLeft(10, '0'))).ToString();
                                            tempFacility = Convert.ToString(
                                                      Convert.ToInt64("1".PadLeft(CardBIS - CardIDLength, '1').PadRight(CardBIS, '0'), 2)
                                                      & Convert.ToInt64(tempCard.ToString().PadLeft(10, '0')),
                                                  2);
                                            if (tempFacility.Length > CardIDLength)
                                            {
                                                tempFacility = Convert.ToInt64(tempFacility.Substring(0, tempFacility.Length - CardIDLength), 2).ToString();
                                            }
                                            strCard = strCard + tempCard.ToString().PadLeft(10, '0') + "|" + tempCard16 + "|" + tempWCard + "|" + tempFacility + ",";
                                        }
                                        break;
                                }
                            }
                            // Drops the trailing comma; a person with an empty vicecardno array
                            // sends an empty string.
                            if (strCard.Length > 0)
                            {
                                strCard = strCard.Substring(0, strCard.Length - 1);
                            }
                            DataTable res = CommQueryBLL.BatchAddViceCard(PersonnelID, strCard, OperateType);
                            // Success also needs the first row's error column to be zero or more;
                            // a negative value from BatchAddViceCard counts as failure.
                            if (res != null && res.Rows.Count > 0 && int.Parse(res.Rows[0]["error"].ToString()) >= 0)
                            {
                                errorNo = "0";
                                // Example: with two people where the second fails, ErrCode ends as
                                // -1 and ErrMsg, once the trailing semicolon is trimmed, reads
                                // "id:233,msg:succeed;id:236,msg:failure".
                                errorInfo += "id:" + PersonnelID.ToString() + ",msg:succeed;";
                            }
                            else
                            {
                                errorNo = "-1";
                                errorInfo += "id:" + PersonnelID.ToString() + ",msg:failure;";
                            }
                        }
                        // With an empty list no entries are added, so ErrCode stays 0 and ErrMsg
                        // is empty.
                        if (errorInfo.Length > 0)
                        {
                            errorInfo = errorInfo.Substring(0, errorInfo.Length - 1);
                        }
                    }
                }
                else
                {
                    errorNo = "-2";
                    errorInfo = "message：invalid validcode";
                }
            }
            else
            {
                errorNo = "-99";
                errorInfo = "message：don't have permission to use the web service";
            }
            xmlResult = "<Integration><BatchAddViceCards><Head><ErrCode>" + errorNo + "</ErrCode><ErrMsg>" + errorInfo + "</ErrMsg></Head>" +
                "</BatchAddViceCards></Integration>";
            ErrorLog.Write("BatchAddViceCards,output:" + xmlResult);
            return xmlResult;
        }
        #endregion
          

        /// <summary>
        /// 读取系统日志
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="EventLike">事件关键字，可以为空</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <returns>XML格式的字符串</returns>
        [WebMethod]
        public string GetSystemLog(string AppKey, string TimeStamp, string StartTime, string EndTime, string EventLike, string ValidCode)
        {
            // Only the service switch and the validation code gate this query; unlike the preset
            // methods it does no operator-rights lookup, and it is the one method here that fills
            // a Body element.
            string xmlResult = "";
            ErrorLog.Write("GetSystemLog,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp
                + "，StartTime:" + StartTime
                + "，EndTime:" + EndTime
                + "，EventLike:" + EventLike);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errorNo = "0";
            string errorInfo = string.Empty;
            string tempName = string.Empty;
            string strResult = string.Empty;
            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out tempName))
                {
                    #region
                    // EventLike may be empty per the parameter docs; filtering by time range and
                    // keyword happens inside CommQueryBLL.GetSystemLog.
                    DataTable ut = CommQueryBLL.GetSystemLog(StartTime, EndTime, EventLike);
                    if (ut != null && ut.Rows.Count > 0)
                    {
                        for (int i = 0; i < ut.Rows.Count; i++)
                        {
                            // Each row is built inside its own try, so a row whose LogTime does
                            // not parse is logged and left out while the other rows are still
                            // returned.
                            try
                            {
                                // LogTime is reformatted to yyyy-MM-dd HH:mm:ss; the other columns
                                // are written as their ToString text.
                                strResult = strResult + "<Item>" + "<AutoID>" + ut.Rows[i]["AutoID"].ToString() +
                              "</AutoID>" + "<OpName>" + ut.Rows[i]["Opname"].ToString() +                               
                              "</OpName>" + "<LogTime>" + DateTime.Parse(ut.Rows[i]["LogTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") +
                              "</LogTime>" + "<LogEvent>" + ut.Rows[i]["LogEvent"].ToString() +  
                              "</LogEvent>" + "<LineID>" + ut.Rows[i]["LineID"].ToString() +
                              "</LineID>" + "<DeviceID>" + ut.Rows[i]["DeviceID"].ToString() +
                              "</DeviceID>" + "<DotID>" + ut.Rows[i]["DotID"].ToString() +
                              "</DotID>" + "<HostName>" + ut.Rows[i]["HostName"].ToString() + "</HostName>" +
                              "</Item>";
                            }
                            catch (Exception ex)
                            {
                               
                                    ErrorLog.Write("GetSystemLog,exception:" + ex.Message);
                            }
                            
                        }
                    }
                    else
                    {
                        // A null or empty result still yields one empty Item, so callers see
                        // <Body><Item></Item></Body> rather than an empty Body.
                        strResult += "<Item></Item>";
                    }
                    #endregion
                }
                else
                {
                    errorNo = "-2";
                    errorInfo = "message：invalid validcode";
                }
            }
            else 
            {
                errorNo = "-99";
                errorInfo = "message：don't have permission to use the web service";
            }
            // On the -2 and -99 paths strResult is still empty, which gives an empty Body.
            xmlResult = "<Integration><GetSystemLog><Head><ErrCode>" + errorNo + "</ErrCode><ErrMsg>" + errorInfo + "</ErrMsg></Head>" +
                "<Body>" + strResult + "</Body></GetSystemLog></Integration>";
            ErrorLog.Write("GetSystemLog,output:" + xmlResult);
            return xmlResult;
        }
        /// <summary>
        /// //验证效验码
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <param name="ValidCode">验证码:MD5(TimeStamp+Login+Password)</param>
        /// <param name="GroupName">AppKey对应的登录名</param>
        /// <returns>验证通过true,未通过为false</returns>
        private bool ValidateMD5(string AppKey, string TimeStamp, string ValidCode, out string GroupName)
        {
            // Passes in two ways. With IsValidateMD5 set to "1", only a compare result of exactly
            // 1 passes and the login name comes from DataCatch. With any other setting, every
            // request passes as the upper-cased super user.
            bool retResult = false;
            int result = -1;
            if (BusinessConfigObject.IsValidateMD5 == "1")
            {
                // The comparison of ValidCode against AppKey and TimeStamp is done entirely by
                // DataCatch; only its return value 1 is treated as a match.
                result = DataCatch.CompareClientPasswordForEnglish(AppKey,TimeStamp, ValidCode, out GroupName);
                if (result == 1)
                {
                    retResult = true;
                }
                else
                {
                    // Clears the name on failure so callers never receive a login name for a
                    // rejected code; the out parameter must be assigned on every path.
                    GroupName = "";
                }
            }
            else
            {
                GroupName = BusinessConfigObject.SuperUserName.ToUpper();
                retResult = true;
            }
            return retResult;
        }

        /// <summary>
        /// 验证指定客户端对应的操作员是否具有指定操作功能权限
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="ActionName">操作功能英文名称</param>
        /// <returns></returns>
        private bool ValidateUserOperationRight(string AppKey, string ActionName)
        {
            // Grants only when the first row's ActionID parses to a positive number; a null or
            // empty table, a non-numeric ActionID or any exception from the lookup all yield
            // false.
            bool retResult = false;
            try
            {
                DataTable result = CommQueryBLL.ValidateUserOperationRight(AppKey, ActionName);
                if (result != null && result.Rows.Count > 0 && int.Parse(result.Rows[0]["ActionID"].ToString()) > 0)
                {
                    retResult = true;
                }
            }
            catch 
            {
            }
            return retResult;
        }
        /// <summary>
        /// 下载权限到控制器
        /// </summary>
        /// <param name="AppKey">AppKey</param>
        /// <param name="PersonnelID">人员编号</param>
        public bool DownloadDPUByPersonnel(string AppKey, int PersonnelID)
        {
             // Not marked [WebMethod], so ASMX does not expose it as an operation; it returns true
             // only after login succeeds and every row's block has been written, and any exception
             // is logged and leaves the result false.
             bool retResult = false;
             ErrorLog.Write("DownloadDPUByPersonnel,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
             string errorNo = "0";
             string errorInfo = string.Empty;
             string tempName = string.Empty;
             string msg = string.Empty;
             // One row per line and controller the person holds rights on; with no rows nothing is
             // sent and the method returns false.
             DataTable pt = CommQueryBLL.GetPersonAccessSecurityGroupDetailFP(PersonnelID);
             if (pt != null && pt.Rows.Count > 0)
             {
                 try
                 {
                     // A new TcpClient is handed to Socket.GetTcpClient before the login; the same
                     // client then carries every block.
                     System.Net.Sockets.TcpClient Client = new System.Net.Sockets.TcpClient();
                     Socket.GetTcpClient(Client);
                     // The password for AppKey is read from the database and used for the login to
                     // the access system.
                     string pwdStr = CommQueryBLL.GetLoginPwd(AppKey);
                     if (Socket.LoginSphinx(Client, AppKey, pwdStr))
                     {
                         System.Net.Sockets.NetworkStream ns = Client.GetStream();
                         for (int i = 0; i < pt.Rows.Count; i++)
                         {
                             // The line's LocalName is looked up for each row; an unknown line
                             // leaves the name empty.
                             DataTable ldt = CommQueryBLL.GetLines(int.Parse(pt.Rows[i]["LineID"].ToString()));
                             string linename = string.Empty;
                             if (ldt != null && ldt.Rows.Count > 0)
                             {
                                 linename = ldt.Rows[0]["LocalName"].ToString();
                             }
                             // The block has exactly 13 fields in the order Socket.Combination
                             // expects: two fixed leading numbers, then line ID, controller ID,
                             // person ID, five zeros, this host's name, the line name and an empty
                             // string.
                             object[] param = new object[13] { 134217728ul, 
                         549755813888ul, pt.Rows[i]["LineID"].ToString(),pt.Rows[i]["DPUID"].ToString(),
                         PersonnelID,0,0,0,0,0,Dns.GetHostName(),linename,""};
                             // The block is serialized to bytes and written to the shared stream,
                             // one block per row, and no reply is read here.
                             Socket.TCommBlock CommBlock = Socket.Combination(param);
                             byte[] tBytes = Socket.StructToBytes(CommBlock);
                             ns.Write(tBytes, 0, tBytes.Length);
                             errorNo = "0";
                             errorInfo = "success";
                             //写入系统日志
                             CommQueryBLL.WriteOperatorLog(AppKey, "Download controller configuration.PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, Dns.GetHostName());
                         }
                         // The stream is closed before the client, and retResult becomes true only
                         // on this path.
                         ns.Close();
                         ns.Dispose();
                         retResult = true;
                         Client.Close();
                     }
                     else
                     {
                         errorNo = "-4";
                         errorInfo = "message：link access system failure";
                     }
                 }
                 catch (Exception ex)
                 {
                     errorNo = "-4";
                     errorInfo = "message：link access system failure";
                     ErrorLog.Write("PersonnelID:" + PersonnelID.ToString() + "DownloadDPUByPersonnel,exception：" + ex.Message);
                 }
             }
             else
             {
                 errorNo = "-1";
                 errorInfo = "message：no data of security";
                 ErrorLog.Write("PersonnelID:" + PersonnelID.ToString() + "没有权限数据");
             }
             return retResult;
        }
        /// <summary>
        /// 获取门禁时间组信息
        /// </summary>
        /// <param name="lineid">线路ID</param>
        /// <param name="dpuid">控制器ID</param>
        /// <param name="dotid">控制点ID</param>
        /// <returns>返回门禁名称组合</returns>
        public static Dictionary<string, string[]> GetDoorATGInfo(int lineid, int dpuid, int dotid)
        {
            // Returns a dictionary whose "Name" holds 15 door names and whose "Time" holds 105
            // time ranges for one dot, decoded from the controller's DoorATG blob. If no
            // controller row matches, the dictionary is empty. An exception midway is logged and
            // may leave only "Name".
            Dictionary<string, string[]> dismm = new Dictionary<string, string[]>();
            //每个控制点开门时间配置630个字节
            byte[] btemp = new byte[126 * 5];
            //每个控制点门禁名称配置315个字节
            byte[] btemp2 = new byte[63 * 5];
            // Sizes follow the slice widths: 315 name bytes at 21 bytes per name gives 15 names,
            // and 630 time bytes at 6 bytes per range gives 105 ranges.
            string[] retMing = new string[15];
            string[] retShiJianData = new string[105];

            DataTable retdatatable = new DataTable();
            retdatatable.Columns.Add("timeid", typeof(string));
            retdatatable.Columns.Add("timename", typeof(string));
            retdatatable.Columns.Add("updtime", typeof(string));
            retdatatable.Columns.Add("desc", typeof(string));
            retdatatable.Columns.Add("operflag", typeof(string));
            try
            {
                // Queries dbo.Access_Dpues for the controller row matching lineid and dpuid.
                MADTL.UI.QueryModel qrym = new MADTL.UI.QueryModel("dbo.Access_Dpues");
                qrym.Add("LineID", lineid, QueryType.EqualTo);
                qrym.Add("DpuID", dpuid, QueryType.EqualTo);
                DataTable dt= ServiceFactory.CommQueryBLL.GetData(qrym);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The view is filtered again to the same lineid and dpuid before DecreaseBytes
                    // reads its first row.
                    dt.DefaultView.RowFilter = "lineid=" + lineid + " and dpuid=" + dpuid;
                    //执行数组分解
                    Dictionary<string, byte[]> dimm = DecreaseBytes(dt.DefaultView);
                    // These zero arrays remain in use when DecreaseBytes returns an empty
                    // dictionary for an empty DoorATG. The key lookup then throws and the catch
                    // swallows it, so every name decodes as empty and every range as
                    // "00:00-00:00".
                    byte[] bsaaa = new byte[2520];
                    byte[] bstemp = new byte[5040];
                    try
                    {
                        bsaaa = dimm["Name"];
                        bstemp = dimm["Time"];
                    }
                    catch { }

                    // The name area holds eight 315-byte slices, one per dot, so dot n starts at
                    // (n-1)*315; dotid must be 1 to 8, otherwise the index leaves the array and
                    // the outer catch ends the decode.
                    for (int i = 0; i < 315; i++)
                    {
                        btemp2[i] = bsaaa[i + ((dotid-1) * 2520 / 8)];
                    }

                    // Likewise the time area holds eight 630-byte slices, with dot n starting at
                    // (n-1)*630; dot 3, for example, reads bytes 1260 to 1889.
                    for (int i = 0; i < 126 * 5; i++)
                    {
                        btemp[i] = bstemp[i + ((dotid - 1) * 5040 / 8)]; 
                    }

                    StringBuilder strB = new StringBuilder("");
                    byte[] tempBytes = new byte[21]; int mingcishu = 0; object mingObj = null;
                    for (int i = 0; i < btemp2.Length; i++)
                    {
                        // Names are 21-byte records: byte 0 is skipped, bytes 1 to 20 are decoded
                        // with the system default code page, and NUL padding is then removed.
                        tempBytes[i % 21] = btemp2[i];
                        if (i != 0 && i % 21 == 20)
                        {
                            mingObj = System.Text.Encoding.Default.GetString(tempBytes, 1, 20);
                            strB.Append(mingObj.ToString().Replace("\0", ""));
                            retMing[mingcishu] = strB.ToString();
                            // mingcishu counts finished records and reaches 15 after all 315
                            // bytes.
                            mingcishu++;
                            strB = new StringBuilder("");
                        }
                        else
                        {
                        }
                    }
                    dismm.Add("Name", retMing);

                    byte[] tempBytes2 = new byte[6]; int shijiancishu = 0; object objShiJian = null;
                    for (int i = 0; i < btemp.Length; i++)
                    {
                        // Time ranges are 6-byte records mapped onto Socket.TParklock to get
                        // StartTime, EndTime and Remark.
                        tempBytes2[i % 6] = btemp[i];
                        if (i != 0 && i % 6 == 5)
                        {
                            objShiJian = Socket.BytesToStruct(tempBytes2, typeof(Socket.TParklock));
                            int timestart = ((Socket.TParklock)objShiJian).StartTime; int timeend = ((Socket.TParklock)objShiJian).EndTime;
                            byte[] timebeizhu = ((Socket.TParklock)objShiJian).Remark;
                            // The two bytes of each time are swapped before use, and the result is
                            // minutes since midnight: a read value of 0x1C02 becomes "021C" = 540,
                            // shown as 09:00, and 0x3804 becomes 1080, shown as 18:00.
                            string stTemp = Convert.ToString(timestart, 16).PadLeft(4, '0').ToUpper();
                            stTemp = stTemp.Substring(2) + stTemp.Substring(0, 2);
                            timestart = Convert.ToInt32(stTemp, 16);
                            int timestarthour = 0;
                            int timestartmin = 0;
                            if (timestart > 0)
                            {
                                timestarthour = timestart / 60;
                                timestartmin = timestart % 60;
                            }
                            strB.Append(Convert.ToString(timestarthour).PadLeft(2, '0') + ":" + Convert.ToString(timestartmin).PadLeft(2, '0') + "-");
                            string skTemp = Convert.ToString(timeend, 16).PadLeft(4, '0').ToUpper();
                            skTemp = skTemp.Substring(2) + skTemp.Substring(0, 2);
                            timeend = Convert.ToInt32(skTemp, 16);
                            int timeendhour = 0;
                            int timeendmin = 0;
                            if (timeend > 0)
                            {
                                timeendhour = timeend / 60;
                                timeendmin = timeend % 60;
                            }
                            strB.Append(Convert.ToString(timeendhour).PadLeft(2, '0') + ":" + Convert.ToString(timeendmin).PadLeft(2, '0') + "-");
                            string beizhu = string.Empty;
                            // Each Remark byte becomes eight binary digits, most significant bit
                            // first, so the first 14 digits carry the weekday and holiday flags.
                            for (int j = 0; j < timebeizhu.Length; j++)
                            {
                                //普通形式　  星期、日期、假期、全日
                                beizhu += Convert.ToString(int.Parse(timebeizhu[j].ToString()), 2).PadLeft(8, '0');
                            }
                            // Digits 0 to 6 are bits 7 to 1 of the first Remark byte, with bit 1
                            // meaning Sun up to bit 7 meaning Sat; a first byte of 0x3E, for
                            // example, gives "Sun,Mon,Tue,Wed,Thu".
                            string str1 = beizhu.Substring(0, 7);
                            string str2 = string.Empty;
                            if (str1.Substring(6, 1) == "1")
                                str2 += "Sun,";
                            if (str1.Substring(5, 1) == "1")
                                str2 += "Mon,";
                            if (str1.Substring(4, 1) == "1")
                                str2 += "Tue,";
                            if (str1.Substring(3, 1) == "1")
                                str2 += "Wed,";
                            if (str1.Substring(2, 1) == "1")
                                str2 += "Thu,";
                            if (str1.Substring(1, 1) == "1")
                                str2 += "Fri,";
                            if (str1.Substring(0, 1) == "1")
                                str2 += "Sat,";
                            // Digits 7 to 13 are bit 0 of the first byte (H7) followed by bits 7
                            // to 2 of the second byte (H6 down to H1), checked from the end so H1
                            // is listed first.
                            string str3 = beizhu.Substring(7, 7);
                            if (str3.Substring(6, 1) == "1")
                                str2 += "H1,";
                            if (str3.Substring(5, 1) == "1")
                                str2 += "H2,";
                            if (str3.Substring(4, 1) == "1")
                                str2 += "H3,";
                            if (str3.Substring(3, 1) == "1")
                                str2 += "H4,";
                            if (str3.Substring(2, 1) == "1")
                                str2 += "H5,";
                            if (str3.Substring(1, 1) == "1")
                                str2 += "H6,";
                            if (str3.Substring(0, 1) == "1")
                                str2 += "H7,";

                            // With flags an entry reads like "09:00-18:00-Sun,Mon,Tue,Wed,Thu";
                            // with none, the trailing dash is cut to give "09:00-18:00".
                            if (str2.Length > 0 && str2.Substring(str2.Length - 1) == ",")
                            {
                                str2 = str2.Substring(0, str2.Length - 1);
                                strB.Append(str2);
                                retShiJianData[shijiancishu] = strB.ToString();
                            }
                            else
                            {
                                retShiJianData[shijiancishu] = strB.ToString().Substring(0, strB.ToString().Length - 1);
                            }

                            // shijiancishu reaches 105 once all 630 bytes are consumed.
                            shijiancishu++;
                            strB = new StringBuilder("");
                        }
                        else { }
                    }
                    dismm.Add("Time", retShiJianData);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("获取门禁时间组异常:", ex);
            }
            return dismm;
        }

        /// <summary>
        /// 读取门禁时间组数据
        /// </summary>
        /// <param name="dtView">控制器数据视图</param>
        /// <returns></returns>
        private static Dictionary<string, byte[]> DecreaseBytes(DataView dtView)
        {
            // Splits the first row's DoorATG bytes into "Time" (the first 5040 bytes) and "Name"
            // (the next 2520 bytes). An empty DoorATG, including DBNull, whose text is empty,
            // returns an empty dictionary so the caller keeps its zero arrays.
            Dictionary<string, byte[]> rrdd = new Dictionary<string, byte[]>();
            if (dtView[0]["DoorATG"].ToString() == "") return rrdd;
            StringBuilder strB = new StringBuilder("");
            byte[] mm = null;
            // Non-empty values reach this cast to byte[], so the column must hold binary data of
            // at least 7560 bytes for the copies below.
            if (dtView[0]["DoorATG"].ToString() == "" || dtView[0]["DoorATG"] != null)
            {
                mm = (byte[])dtView[0]["DoorATG"];
            }
            else
            {
                mm = new byte[7560];//定义一个全零的数组
                for (int i = 0; i < mm.Length; i++)
                {
                    mm[i] = 0;
                }
            }

            //以下操作截取头5040个字节 （一天开门时间配置情况）
            byte[] btemp = new byte[126 * 5 * 8];
            // 5040 = 126*5*8, eight dot slices of 630 time bytes each.
            for (int i = 0; i < 126 * 5 * 8; i++)
            {
                btemp[i] = mm[i];
            }
           
            rrdd.Add("Time", btemp);

            //以下操作截取尾2520个字节 （门禁名称配置）
            StringBuilder strC = new StringBuilder("");
            byte[] btemp2 = new byte[63 * 5 * 8];
            // 2520 = 63*5*8, eight dot slices of 315 name bytes, starting right after the time
            // area.
            for (int i = 0; i < 63 * 5 * 8; i++)
            {
                btemp2[i] = mm[i + (126 * 5 * 8)];
            }
            
            rrdd.Add("Name", btemp2);

            return rrdd;
        }

        /// <summary>
        /// 执行数组分解（开门时间和门禁名称两部分）
        /// </summary>
        /// <param name="mm">门禁时间组数据</param>
        private static Dictionary<string, string[]> ReleaseBytes(byte[] mm)
        {
            // Decodes a whole DoorATG blob for all eight dots at once: 840 time entries from the
            // first 5040 bytes and 120 names from the rest, returned under "Time" and "Name".
            Dictionary<string, string[]> retdictionary = new Dictionary<string, string[]>();

            StringBuilder strB = new StringBuilder("");
            //以下操作截取头5040个字节 （一天开门时间配置情况）
            byte[] btemp = new byte[126 * 5 * 8];
            // 840 = 5040 / 6 bytes per record.
            string[] retKaiMenTime = new string[126 * 5 * 8 / 6];
            for (int i = 0; i < 126 * 5 * 8; i++)
            {
                btemp[i] = mm[i];
            }
            //一个时间段6个字节（开始时间，结束时间，备注（节假日控制））
            byte[] tempBytes2 = new byte[6];
            object objShiJian = null;
            int shijiancishu = 0;
            for (int i = 0; i < btemp.Length; i++)
            {
                // Same 6-byte TParklock records as in GetDoorATGInfo, decoded in one pass over all
                // dots.
                tempBytes2[i % 6] = btemp[i];
                if (i != 0 && i % 6 == 5)
                {
                    objShiJian = Socket.BytesToStruct(tempBytes2, typeof(Socket.TParklock));
                    //取出器数据（开始时间，结束时间，备注）
                    int timestart = ((Socket.TParklock)objShiJian).StartTime; int timeend = ((Socket.TParklock)objShiJian).EndTime;
                    byte[] timebeizhu = ((Socket.TParklock)objShiJian).Remark;

                    //先将开始时间的两个字节倒序，再转换为10进制，即为当天的分钟数
                    string stTemp = Convert.ToString(timestart, 16).PadLeft(4, '0').ToUpper();
                    stTemp = stTemp.Substring(2) + stTemp.Substring(0, 2);
                    timestart = Convert.ToInt32(stTemp, 16);

                    int timestarthour = 0;
                    int timestartmin = 0;
                    if (timestart > 0)
                    {
                        timestarthour = timestart / 60;
                        timestartmin = timestart % 60;
                    }
                    strB.Append(Convert.ToString(timestarthour).PadLeft(2, '0') + ":" + Convert.ToString(timestartmin).PadLeft(2, '0') + "-");
                    string skTemp = Convert.ToString(timeend, 16).PadLeft(4, '0').ToUpper();
                    skTemp = skTemp.Substring(2) + skTemp.Substring(0, 2);
                    timeend = Convert.ToInt32(skTemp, 16);
                    int timeendhour = 0;
                    int timeendmin = 0;
                    if (timeend > 0)
                    {
                        timeendhour = timeend / 60;
                        timeendmin = timeend % 60;
                    }
                    strB.Append(Convert.ToString(timeendhour).PadLeft(2, '0') + ":" + Convert.ToString(timeendmin).PadLeft(2, '0') + "-");
                    string beizhu = string.Empty;
                    // Remark bytes are written in binary without per-byte padding and the whole
                    // string is then left-padded to 16; bytes 0x3E and 0x01 give "111110" + "1",
                    // padded to "0000000001111101", so an entry reads
                    // "09:00-18:00-0000000001111101".
                    for (int j = 0; j < timebeizhu.Length; j++)
                    {
                        beizhu += Convert.ToString(int.Parse(timebeizhu[j].ToString()), 2);
                    }
                    strB.Append(beizhu.PadLeft(16, '0'));
                    retKaiMenTime[shijiancishu] = strB.ToString();
                    shijiancishu++;
                    strB = new StringBuilder("");
                }
                else { }
            }
            retdictionary.Add("Time", retKaiMenTime);
            //以下操作截取尾部的2520个字节 （门禁名称配置）
            strB = new StringBuilder("");
            byte[] btemp2 = new byte[63 * 5 * 8];
            // 120 = 2520 / 21 names; the copy runs for mm.Length minus 5040 bytes, so a 7560-byte
            // blob fills the name area exactly.
            string[] retMingName = new string[63 * 5 * 8 / 21];
            for (int i = 0; i < mm.Length - (126 * 5 * 8); i++)
            {
                btemp2[i] = mm[i + (126 * 5 * 8)];
            }
            //每个名称21个字节，前面一个是个0，数据从数组下标1开始取20个数
            byte[] tempBytes = new byte[21]; int mingcishu = 0; object mingObj = null;
            for (int i = 0; i < btemp2.Length; i++)
            {
                tempBytes[i % 21] = btemp2[i];
                if (i != 0 && i % 21 == 20)
                {
                    mingObj = System.Text.Encoding.Default.GetString(tempBytes, 1, 20);
                    strB.Append(mingObj.ToString().Replace("\0", ""));
                    retMingName[mingcishu] = strB.ToString();
                    mingcishu++;
                    strB = new StringBuilder("");
                }
                else
                {
                }
            }
            retdictionary.Add("Name", retMingName);
            return retdictionary;

        }

    }
}
