/*
 * Wraps database calls for an access-control web system: people, departments, operators, security
 * groups, cards, reports, time attendance and alarms. Most methods put a procedure name and named
 * parameters into a ParamsList, or a view or table name and filters into a QueryModel. They hand
 * it to one of the ServiceFactory service objects and return the first table of the result. Report
 * and combobox methods then pass that table through DeleteColumns, which keeps only the columns
 * named in a showfield string, and the paged report methods slice it with GetPagedTable. The
 * card-editing methods call GetSysRef first to read the card-number bit layout from Basic_SysRef,
 * then derive decimal, hex and split card fields from it. The class keeps no fields, so calls are
 * independent and can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MADTL;
using MADTL.ORM;
using MADTL.UI;
using Integration.Business.Facade.Entity;
using System.Data;
using System.Web.Script.Serialization;

namespace Integration.Business.Facade.BLL
{
    /// <summary>
    /// 公共下拉业务逻辑层
    /// </summary>
    public class CommonBLL
    {

        #region 页面查询
        /// <summary>
        /// 获取安全组，根据人员
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <returns></returns>
        public DataTable GetPersonnelSecurityGroup(int PersonnelID)
        {


            // Three outcomes: a null TabList from the service gives null, a non-empty list gives
            // its first table, and an empty but non-null list gives this fresh DataTable, which
            // has no columns. Callers must therefore test for null and for zero rows separately.
            DataTable result = new DataTable();

            // The ParamsList carries the procedure name; only the first table it produces is used
            // below, and any further tables are ignored.
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_PersonnelSecurityGroup]");
            // The ID is passed through unchecked, so zero or negative IDs reach the procedure as
            // they are.
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);


            // Runs through the Basic_PersonnelBLL object from ServiceFactory; nothing here catches
            // exceptions, so a database failure reaches the caller instead of becoming null.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            // The Count test guards the TableArray[0] access; a non-null list with no tables skips
            // both branches and the empty table created above is returned.
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取安全组，根据部门
        /// </summary>
        /// <param name="DeptID">部门ID</param>
        /// <returns></returns>
        public DataTable GetDepartmentSecurityGroup(int DeptID)
        {


            // Same null, empty and first-table contract as GetPersonnelSecurityGroup, keyed by
            // department instead of person.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DepartmentSecurityGroup]");
            // The department ID goes in under the name DeptID, which must match the parameter name
            // the procedure declares.
            paramList.Add("DeptID", DeptID, true, MADTL.QueryType.Equal);


            // Department lookups also run through Basic_PersonnelBLL, the same entry point as the
            // person lookup.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            // Only a null TabList maps to null; an empty one returns the column-less table from
            // above.
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取人员列表，根据安全组
        /// </summary>
        /// <param name="SecurityGroupID">安全组ID</param>
        /// <returns></returns>
        public DataTable GetPersonListBySecurityGroupID(int SecurityGroupID)
        {


            // Reverse of the security-group lookups: given a group, returns the people in it, with
            // the same null-or-first-table contract.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryPersonnelByGroup]");
            // The group ID is the only filter; passing an ID that does not exist gives whatever
            // the procedure returns for no match, often an empty first table.
            paramList.Add("SecurityGroupID", SecurityGroupID, true, MADTL.QueryType.Equal);


            // As in the lookups above, an exception from the service is not caught here.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                // First result set only; the procedure's other result sets, if any, are dropped.
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }


        /// <summary>
        /// 获取权限点
        /// </summary>
        /// <param name="PersonnalID"></param>
        /// <returns></returns>
        public DataTable GetPersonAccessSecurityDots(int PersonnalID)
        {
            // Unlike the security-group lookups above, a null TabList is not mapped to null: null
            // and empty results both return this empty table, so this method never returns null.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_PersonnelSecurityDots]");
            // The method parameter is spelled PersonnalID but the procedure parameter is
            // PersonnelID; only the latter has to match the procedure.
            paramList.Add("PersonnelID", PersonnalID, true, MADTL.QueryType.Equal);
            // Runs through Access_PersonnelSecurityGroupBLL rather than Basic_PersonnelBLL.
            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            return result;

        }


        /// <summary>
        /// Returns the security points allowed for a department: the first table of
        /// mp_WEB_DepartmentSecurityDots, or an empty column-less table when the service gives null
        /// or no tables, so the result is never null.
        /// </summary>
        public DataTable GetDepartmentAccessSecurityDots(int DeptID)
        {
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DepartmentSecurityDots]");
            paramList.Add("DeptID", DeptID, true, MADTL.QueryType.Equal);
            // Same service object as the person variant, so both point lookups share one path.
            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            return result;

        }

        /// <summary>
        /// 得到人员信息
        /// </summary>
        /// <param name="lastName"></param>
        /// <param name="personnelName"></param>
        /// <returns></returns>
        public DataTable GetPersonInfo(string lastName, string personnelName)
        {
            // Starts as null and is replaced by whatever GetData returns, so the result is exactly
            // the service's return value with no empty-table substitution.
            DataTable dtRtn = null;
            // The QueryModel targets Basic_Personnel directly; both Add calls are equality
            // filters, so the last name and the personnel name must each match exactly.
            QueryModel model = new QueryModel("Basic_Personnel");
            model.Add("LastName", lastName, MADTL.QueryType.Equal);
            model.Add("PersonnelName", personnelName, MADTL.QueryType.Equal);
            // Reads through Basic_PersonnelBLL; the filter values are passed as given, with no
            // trimming or empty-string check.
            dtRtn = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return dtRtn;
        }

        /// <summary>
        /// Saves a person's card through proc_WEB_EditPersonnalCardOperations. The card number is
        /// expanded into padded decimal, hex and two split fields according to the CardNumberBis
        /// setting. Date parameters that look empty or cannot be parsed are replaced by a fixed
        /// fallback date string. The procedure's first table is returned, or null if the service
        /// returns null.
        /// </summary>
        public DataTable EditPersonnalCardOperations(int Type, int PersonnalID, long CardNo, DateTime EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, decimal Balance, int TwinCard)
        {
            //卡号
            string cardZN = string.Empty;
            // cardZN, cardID and cardHex stay empty when CardNumberBis is not 32, 40 or 64, and
            // are then sent as empty strings while CardNo is not added at all.
            string cardID = string.Empty;
            string cardHex = string.Empty;

            DataTable result = new DataTable();
            // Type is sent first and is passed through unchecked; which operation runs for a given
            // Type is decided inside the procedure.
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_EditPersonnalCardOperations]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnalID", PersonnalID, true, MADTL.QueryType.Equal);

            // Defaults used when Basic_SysRef has no row for a setting: a 32-bit card number whose
            // low 16 bits form the card ID part.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            // Bis is the seed digit that PadLeft extends with '1' characters to build all-ones
            // binary masks; it must stay 1, since a seed of 0 would leave a zero in the lowest
            // mask bit.
            int Bis = 1;
            // Two GetSysRef queries run on every card operation, before anything is sent to the
            // card procedure.
            DataTable CardNumberBisRef = GetSysRef("CardNumberBis"); //卡号卡长度
            DataTable WiegandCardIDLengthRef = GetSysRef("WiegandCardIDLength"); //韦根卡号长度
            // Only the first row's refValue is read; int.Parse throws FormatException on
            // non-numeric text and nothing here catches it, so the card operation fails before the
            // procedure is called.
            if (CardNumberBisRef != null && CardNumberBisRef.Rows.Count > 0)
                CardNumberBis = int.Parse(CardNumberBisRef.Rows[0]["refValue"].ToString());
            if (WiegandCardIDLengthRef != null && WiegandCardIDLengthRef.Rows.Count > 0)
                WiegandCardIDLength = int.Parse(WiegandCardIDLengthRef.Rows[0]["refValue"].ToString());

            // 32-bit layout, traced with WiegandCardIDLength 16 and CardNo 305419896 (hex
            // 12345678): CardNo is sent as "0305419896", cardHex is "12345678", cardID is the low
            // 16 bits, 0x5678 = 22136, and cardZN is the high 16 bits, 0x1234 = 4660.
            if (CardNumberBis == 32)
            {
                // Left-padding to ten digits gives a fixed-width decimal string; PadLeft never
                // shortens, so longer numbers pass through at full length.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(10, '0'), true, MADTL.QueryType.Equal);
                // Convert.ToString(long, 16) gives lower-case hex without leading zeros, hence the
                // pad to eight characters and ToUpper.
                cardHex = Convert.ToString(CardNo, 16).PadLeft(8, '0').ToUpper();
                // The mask is WiegandCardIDLength ones read as base 2, e.g. 16 ones = 65535, and
                // the AND keeps only the low bits. Convert.ToUInt32 throws OverflowException if
                // CardNo is above the UInt32 range, or if the mask is longer than 32 digits.
                cardID = (Convert.ToUInt32(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0'))).ToString();
                // This mask is (CardNumberBis − WiegandCardIDLength) ones followed by zeros up to
                // CardNumberBis digits, e.g. 16 ones then 16 zeros = 0xFFFF0000. The AND keeps the
                // high bits and the result is written as a binary string without leading zeros.
                cardZN = Convert.ToString(Convert.ToUInt32(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0')), 2);
                // Dropping the last 16 binary digits shifts the value right by 16: for 0x12340000
                // the 29-digit string becomes "1001000110100" = 4660. When the high bits are all
                // zero the string is just "0", too short to trim, so cardZN stays "0".
                if (cardZN.Length > 16)
                    cardZN = Convert.ToUInt32(cardZN.Substring(0, cardZN.Length - 16), 2).ToString();
            }
            else if (CardNumberBis == 40)
            {
                paramList.Add("CardNo", CardNo.ToString().PadLeft(13, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(10, '0').ToUpper();
                // Same low-bit mask as the 32-bit branch, worked in Int64, so cardID is CardNo's
                // low WiegandCardIDLength bits in decimal.
                cardID = (Convert.ToInt64(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                // The high-bit mask is (40 − WiegandCardIDLength) ones then zeros up to 40 digits;
                // the AND result is again rendered in binary.
                cardZN = Convert.ToString(Convert.ToInt64(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                // This branch drops only the last six binary digits. With WiegandCardIDLength 16
                // and CardNo 305419896 the AND gives 0x12340000 = 305397760; its 29-digit binary
                // string shortened by six digits reads as 4771840.
                if (cardZN.Length > 6)
                    cardZN = Convert.ToInt64(cardZN.Substring(0, cardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // 64-bit layout: cardHex is the full 16-character hex, cardZN is the decimal value
                // of its first eight hex characters (upper 32 bits) and cardID that of its last
                // eight (lower 32 bits). For CardNo 305419896 this gives "0000000012345678",
                // cardZN "0" and cardID "305419896"; WiegandCardIDLength plays no part here.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(20, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(16, '0').ToUpper();
                cardZN = (Convert.ToInt64(cardHex.Substring(0, 8), 16)).ToString().ToUpper();
                cardID = (Convert.ToInt64(cardHex.Substring(8, 8), 16)).ToString().ToUpper();
            }
            // These three are added whatever branch ran, so the procedure always receives CardHex,
            // CardZN and CardID, even when no CardNo parameter was added.
            paramList.Add("CardHex", cardHex, true, MADTL.QueryType.Equal);
            paramList.Add("CardZN", cardZN, true, MADTL.QueryType.Equal);
            paramList.Add("CardID", cardID, true, MADTL.QueryType.Equal);
            // EndTime is a DateTime, so its current-culture text is searched; DateTime.MinValue
            // prints with year 0001. Text containing 0001 or 1753 anywhere is replaced by the
            // fixed fallback date string, otherwise the DateTime itself is sent.
            if (EndTime.ToString().IndexOf("0001") >= 0 || EndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("EndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                paramList.Add("EndTime", EndTime, true, MADTL.QueryType.Equal);
            }
            // AreaID, CardPINID, the flags and DeactivateDays pass through unchanged, with no
            // range check here.
            paramList.Add("AreaID", AreaID, true, MADTL.QueryType.Equal);
            paramList.Add("CardPINID", CardPINID, true, MADTL.QueryType.Equal);
            paramList.Add("IsTemp", IsTemp, true, MADTL.QueryType.Equal);
            paramList.Add("IsSpecial", IsSpecial, true, MADTL.QueryType.Equal);
            paramList.Add("IsFirst", IsFirst, true, MADTL.QueryType.Equal);
            paramList.Add("IsArea", IsArea, true, MADTL.QueryType.Equal);
            paramList.Add("Deactivate", Deactivate, true, MADTL.QueryType.Equal);
            paramList.Add("DeactivateDays", DeactivateDays, true, MADTL.QueryType.Equal);

            // Seeded with DateTime.Now only so the variable is assigned; the value is sent only
            // when parsing succeeds.
            DateTime LastCardEVTimeValue = DateTime.Now;
            // LastCardEVTime is already a string, so ToString returns it as is and the same
            // 0001/1753 substring test chooses the fallback; a null string throws
            // NullReferenceException here.
            if (LastCardEVTime.ToString().IndexOf("0001") >= 0 || LastCardEVTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                // A parse failure, including empty text, is caught and replaced by the fallback
                // date, so bad date text never stops the card operation.
                try
                {
                    LastCardEVTimeValue = DateTime.Parse(LastCardEVTime);
                    paramList.Add("LastCardEVTime", LastCardEVTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // CardPIN is sent exactly as given, between the last-event time and the temporary-card
            // window.
            paramList.Add("CardPIN", CardPIN, true, MADTL.QueryType.Equal);

            // The start and end of a temporary card are normalised separately by the same rules;
            // nothing checks that the start comes before the end.
            DateTime TempCardStartTimeValue = DateTime.Now;
            DateTime TempCardEndTimeValue = DateTime.Now;
            // Like LastCardEVTime, a null TempCardStartTime throws here, before the try block is
            // reached.
            if (TempCardStartTime.ToString().IndexOf("0001") >= 0 || TempCardStartTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardStartTimeValue = DateTime.Parse(TempCardStartTime);
                    paramList.Add("TempCardStartTime", TempCardStartTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // Handled independently of the start time, so one bound can fall back while the other
            // is sent as a parsed DateTime.
            if (TempCardEndTime.ToString().IndexOf("0001") >= 0 || TempCardEndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardEndTimeValue = DateTime.Parse(TempCardEndTime);
                    paramList.Add("TempCardEndTime", TempCardEndTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // CustomID, Balance and TwinCard are the last parameters and pass through unchanged.
            paramList.Add("CustomID", CustomID, true, MADTL.QueryType.Equal);
            paramList.Add("Balance", Balance, true, MADTL.QueryType.Equal);

            paramList.Add("TwinCard", TwinCard, true, MADTL.QueryType.Equal);

            // Logs the caller's original date texts, not the normalised values already in
            // paramList, through ErrorLog before every call, so a stored fallback date can be
            // matched to the input that caused it.
            ErrorLog.Write("Basic_PersonnelBLL.GetMutilTableBySproc参数,EndTime:" + EndTime.ToString()
                            + ",LastCardEVTime:" + LastCardEVTime
                            + ",TempCardStartTime:" + TempCardStartTime
                            + ",TempCardEndTime:" + TempCardEndTime);

            // Same null, empty and first-table contract as the lookup methods above.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }


        /// <summary>
        /// Variant of EditPersonnalCardOperations that calls proc_WEB_EditPersonnalCardOperations2,
        /// takes EndTime as a string and adds GroupCardType; the card-number derivation and the
        /// fallbacks for the other dates work the same way.
        /// </summary>
        public DataTable EditPersonnalCardOperationsEng(int Type, int PersonnalID, long CardNo, string EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, decimal Balance,int GroupCardType,int TwinCard)
        {
            //卡号
            string cardZN = string.Empty;
            // As in the first card method, the three derived fields stay empty strings for an
            // unsupported bit length.
            string cardID = string.Empty;
            string cardHex = string.Empty;

            DataTable result = new DataTable();
            // Differs from the first card method in the procedure it calls and in the
            // GroupCardType parameter added further down.
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_EditPersonnalCardOperations2]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnalID", PersonnalID, true, MADTL.QueryType.Equal);

            // Defaults and the settings lookup repeat the first card method, so a change to the
            // card layout rules has to be made in each card method of this class.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            int Bis = 1;
            DataTable CardNumberBisRef = GetSysRef("CardNumberBis"); //卡号卡长度
            DataTable WiegandCardIDLengthRef = GetSysRef("WiegandCardIDLength"); //韦根卡号长度
            if (CardNumberBisRef != null && CardNumberBisRef.Rows.Count > 0)
                CardNumberBis = int.Parse(CardNumberBisRef.Rows[0]["refValue"].ToString());
            if (WiegandCardIDLengthRef != null && WiegandCardIDLengthRef.Rows.Count > 0)
                WiegandCardIDLength = int.Parse(WiegandCardIDLengthRef.Rows[0]["refValue"].ToString());

            // 32-bit split: the low WiegandCardIDLength bits become cardID, the bits above them
            // cardZN, and the UInt32 overflow limits apply.
            if (CardNumberBis == 32)
            {
                paramList.Add("CardNo", CardNo.ToString().PadLeft(10, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(8, '0').ToUpper();
                cardID = (Convert.ToUInt32(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToUInt32(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 16)
                    cardZN = Convert.ToUInt32(cardZN.Substring(0, cardZN.Length - 16), 2).ToString();
            }
            else if (CardNumberBis == 40)
            {
                // 40-bit branch, worked in Int64 with the six-digit trim of the binary high part
                // described in the first card method.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(13, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(10, '0').ToUpper();
                cardID = (Convert.ToInt64(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToInt64(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 6)
                    cardZN = Convert.ToInt64(cardZN.Substring(0, cardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // 64-bit branch: upper and lower 32 bits of the 16-character hex become cardZN and
                // cardID.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(20, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(16, '0').ToUpper();
                cardZN = (Convert.ToInt64(cardHex.Substring(0, 8), 16)).ToString().ToUpper();
                cardID = (Convert.ToInt64(cardHex.Substring(8, 8), 16)).ToString().ToUpper();
            }
            // Sent for every bit length, including the empty strings left by an unsupported one.
            paramList.Add("CardHex", cardHex, true, MADTL.QueryType.Equal);
            paramList.Add("CardZN", cardZN, true, MADTL.QueryType.Equal);
            paramList.Add("CardID", cardID, true, MADTL.QueryType.Equal);
            // EndTime is a string here, so it is sent as given unless it contains 0001 or 1753; it
            // is never parsed, so text that is not a date still reaches the procedure.
            if (EndTime.ToString().IndexOf("0001") >= 0 || EndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("EndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                paramList.Add("EndTime", EndTime, true, MADTL.QueryType.Equal);
            }
            paramList.Add("AreaID", AreaID, true, MADTL.QueryType.Equal);
            paramList.Add("CardPINID", CardPINID, true, MADTL.QueryType.Equal);
            paramList.Add("IsTemp", IsTemp, true, MADTL.QueryType.Equal);
            paramList.Add("IsSpecial", IsSpecial, true, MADTL.QueryType.Equal);
            paramList.Add("IsFirst", IsFirst, true, MADTL.QueryType.Equal);
            paramList.Add("IsArea", IsArea, true, MADTL.QueryType.Equal);
            paramList.Add("Deactivate", Deactivate, true, MADTL.QueryType.Equal);
            paramList.Add("DeactivateDays", DeactivateDays, true, MADTL.QueryType.Equal);

            // Seed value only; the parsed value is sent only when parsing succeeds.
            DateTime LastCardEVTimeValue = DateTime.Now;
            if (LastCardEVTime.ToString().IndexOf("0001") >= 0 || LastCardEVTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                // A parse failure falls back to the fixed date string, as in the first card
                // method.
                try
                {
                    LastCardEVTimeValue = DateTime.Parse(LastCardEVTime);
                    paramList.Add("LastCardEVTime", LastCardEVTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            paramList.Add("CardPIN", CardPIN, true, MADTL.QueryType.Equal);

            DateTime TempCardStartTimeValue = DateTime.Now;
            DateTime TempCardEndTimeValue = DateTime.Now;
            // The start time is normalised apart from the end time, and no ordering between the
            // two is enforced.
            if (TempCardStartTime.ToString().IndexOf("0001") >= 0 || TempCardStartTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardStartTimeValue = DateTime.Parse(TempCardStartTime);
                    paramList.Add("TempCardStartTime", TempCardStartTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // A null TempCardEndTime throws before the try block; unparsable text falls back
            // instead.
            if (TempCardEndTime.ToString().IndexOf("0001") >= 0 || TempCardEndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardEndTimeValue = DateTime.Parse(TempCardEndTime);
                    paramList.Add("TempCardEndTime", TempCardEndTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // CustomID and Balance pass through unchanged.
            paramList.Add("CustomID", CustomID, true, MADTL.QueryType.Equal);
            paramList.Add("Balance", Balance, true, MADTL.QueryType.Equal);
            // GroupCardType is the extra parameter of this variant and is sent before TwinCard.
            paramList.Add("GroupCardType", GroupCardType, true, MADTL.QueryType.Equal); 
            paramList.Add("TwinCard", TwinCard, true, MADTL.QueryType.Equal);
            // Here EndTime is logged as the caller's string, since this overload receives it as
            // text.
            ErrorLog.Write("Basic_PersonnelBLL.GetMutilTableBySproc参数,EndTime:" + EndTime
                            + ",LastCardEVTime:" + LastCardEVTime
                            + ",TempCardStartTime:" + TempCardStartTime
                            + ",TempCardEndTime:" + TempCardEndTime);

            // Returns null only when the service gives null; otherwise the first table or the
            // empty table created above.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 人员卡操作，韦根卡增加群开卡类型及主卡号
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardNo"></param>
        /// <param name="EndTime"></param>
        /// <param name="AreaID"></param>
        /// <param name="CardPINID"></param>
        /// <param name="IsTemp"></param>
        /// <param name="IsSpecial"></param>
        /// <param name="IsFirst"></param>
        /// <param name="IsArea"></param>
        /// <param name="Deactivate"></param>
        /// <param name="DeactivateDays"></param>
        /// <param name="LastCardEVTime"></param>
        /// <param name="CardPIN"></param>
        /// <param name="GroupCardType"></param>
        /// <param name="MasterCardNo"></param>
        /// <param name="SuperCardPIN"></param>
        /// <param name="TempCardStartTime"></param>
        /// <param name="TempCardEndTime"></param>
        /// <param name="CustomID"></param>
        /// <param name="Balance"></param>
        /// <returns></returns>
        public DataTable EditPersonnalCardOperations2(int Type, int PersonnalID, long CardNo, DateTime EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, int GroupCardType, string MasterCardNo, string SuperCardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, decimal Balance)
        {
            //卡号
            string cardZN = string.Empty;
            // Calls proc_WEB_EditPersonnalCardOperations3. Compared with
            // EditPersonnalCardOperations it adds GroupCardType, MasterCardNo and SuperCardPIN and
            // has no TwinCard parameter and no ErrorLog call.
            string cardID = string.Empty;
            string cardHex = string.Empty;

            DataTable result = new DataTable();
            // Third card procedure; its parameter list has to line up with the names added below.
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_EditPersonnalCardOperations3]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnalID", PersonnalID, true, MADTL.QueryType.Equal);

            // Same defaults and Basic_SysRef lookups as the other card methods; a non-numeric
            // refValue throws here.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            int Bis = 1;
            DataTable CardNumberBisRef = GetSysRef("CardNumberBis"); //卡号卡长度
            DataTable WiegandCardIDLengthRef = GetSysRef("WiegandCardIDLength"); //韦根卡号长度
            if (CardNumberBisRef != null && CardNumberBisRef.Rows.Count > 0)
                CardNumberBis = int.Parse(CardNumberBisRef.Rows[0]["refValue"].ToString());
            if (WiegandCardIDLengthRef != null && WiegandCardIDLengthRef.Rows.Count > 0)
                WiegandCardIDLength = int.Parse(WiegandCardIDLengthRef.Rows[0]["refValue"].ToString());

            // 32-bit split as traced in the first card method, e.g. 305419896 gives cardID 22136
            // and cardZN 4660 with a 16-bit card ID.
            if (CardNumberBis == 32)
            {
                paramList.Add("CardNo", CardNo.ToString().PadLeft(10, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(8, '0').ToUpper();
                cardID = (Convert.ToUInt32(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToUInt32(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 16)
                    cardZN = Convert.ToUInt32(cardZN.Substring(0, cardZN.Length - 16), 2).ToString();
            }
            else if (CardNumberBis == 40)
            {
                // 40-bit branch with Int64 masks and the six-digit trim of the binary high part.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(13, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(10, '0').ToUpper();
                cardID = (Convert.ToInt64(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToInt64(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 6)
                    cardZN = Convert.ToInt64(cardZN.Substring(0, cardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // 64-bit branch: the upper eight and lower eight hex characters give cardZN and
                // cardID.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(20, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(16, '0').ToUpper();
                cardZN = (Convert.ToInt64(cardHex.Substring(0, 8), 16)).ToString().ToUpper();
                cardID = (Convert.ToInt64(cardHex.Substring(8, 8), 16)).ToString().ToUpper();
            }
            // Added whatever branch ran, so unsupported bit lengths send empty strings here.
            paramList.Add("CardHex", cardHex, true, MADTL.QueryType.Equal);
            paramList.Add("CardZN", cardZN, true, MADTL.QueryType.Equal);
            paramList.Add("CardID", cardID, true, MADTL.QueryType.Equal);
            // EndTime is a DateTime again; text containing 0001 or 1753 is replaced by the
            // fallback date string.
            if (EndTime.ToString().IndexOf("0001") >= 0 || EndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("EndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                paramList.Add("EndTime", EndTime, true, MADTL.QueryType.Equal);
            }
            paramList.Add("AreaID", AreaID, true, MADTL.QueryType.Equal);
            paramList.Add("CardPINID", CardPINID, true, MADTL.QueryType.Equal);
            // GroupCardType, MasterCardNo and SuperCardPIN are sent without checks; MasterCardNo
            // is not padded or converted the way CardNo is.
            paramList.Add("GroupCardType", GroupCardType, true, MADTL.QueryType.Equal);
            paramList.Add("MasterCardNo", MasterCardNo, true, MADTL.QueryType.Equal);
            paramList.Add("SuperCardPIN", SuperCardPIN, true, MADTL.QueryType.Equal);
            paramList.Add("IsTemp", IsTemp, true, MADTL.QueryType.Equal);
            paramList.Add("IsSpecial", IsSpecial, true, MADTL.QueryType.Equal);
            paramList.Add("IsFirst", IsFirst, true, MADTL.QueryType.Equal);
            paramList.Add("IsArea", IsArea, true, MADTL.QueryType.Equal);
            paramList.Add("Deactivate", Deactivate, true, MADTL.QueryType.Equal);
            paramList.Add("DeactivateDays", DeactivateDays, true, MADTL.QueryType.Equal);

            // Seed only; the value is sent only after a successful parse.
            DateTime LastCardEVTimeValue = DateTime.Now;
            if (LastCardEVTime.ToString().IndexOf("0001") >= 0 || LastCardEVTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    LastCardEVTimeValue = DateTime.Parse(LastCardEVTime);
                    paramList.Add("LastCardEVTime", LastCardEVTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            paramList.Add("CardPIN", CardPIN, true, MADTL.QueryType.Equal);

            DateTime TempCardStartTimeValue = DateTime.Now;
            DateTime TempCardEndTimeValue = DateTime.Now;
            // Temporary-card window normalised one bound at a time, as in the first card method.
            if (TempCardStartTime.ToString().IndexOf("0001") >= 0 || TempCardStartTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardStartTimeValue = DateTime.Parse(TempCardStartTime);
                    paramList.Add("TempCardStartTime", TempCardStartTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            if (TempCardEndTime.ToString().IndexOf("0001") >= 0 || TempCardEndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardEndTimeValue = DateTime.Parse(TempCardEndTime);
                    paramList.Add("TempCardEndTime", TempCardEndTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // The last parameters; no ErrorLog entry is written before the call in this method.
            paramList.Add("CustomID", CustomID, true, MADTL.QueryType.Equal);
            paramList.Add("Balance", Balance, true, MADTL.QueryType.Equal);

            // Null from the service gives null; an empty list gives the column-less table.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 人员卡操作，用于魏根与巡更联动服务
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardNo"></param>
        /// <param name="EndTime"></param>
        /// <param name="AreaID"></param>
        /// <param name="CardPINID"></param>
        /// <param name="IsTemp"></param>
        /// <param name="IsSpecial"></param>
        /// <param name="IsFirst"></param>
        /// <param name="IsArea"></param>
        /// <param name="Deactivate"></param>
        /// <param name="DeactivateDays"></param>
        /// <param name="LastCardEVTime"></param>
        /// <param name="CardPIN"></param>
        /// <param name="TempCardStartTime"></param>
        /// <param name="TempCardEndTime"></param>
        /// <param name="CustomID"></param>
        /// <param name="Balance"></param>
        /// <param name="GroupCardType"></param>
        /// <param name="MasterCardNo"></param>
        /// <param name="SuperCardPIN"></param>
        /// <returns></returns>
        public DataTable EditPersonnalCardOperationsForWatchNet(int Type, int PersonnalID, long CardNo, DateTime EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, decimal Balance, int GroupCardType, string MasterCardNo, string SuperCardPIN)
        {
            //卡号
            string cardZN = string.Empty;
            // Uses the same procedure as EditPersonnalCardOperations but sends GroupCardType,
            // MasterCardNo and SuperCardPIN instead of TwinCard, so the procedure gets a different
            // parameter set depending on which method called it.
            string cardID = string.Empty;
            string cardHex = string.Empty;

            DataTable result = new DataTable();
            // Shares proc_WEB_EditPersonnalCardOperations with the first card method and the
            // parking method.
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_EditPersonnalCardOperations]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnalID", PersonnalID, true, MADTL.QueryType.Equal);

            // Same defaults and settings lookup as the other card methods.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            int Bis = 1;
            DataTable CardNumberBisRef = GetSysRef("CardNumberBis"); //卡号卡长度
            DataTable WiegandCardIDLengthRef = GetSysRef("WiegandCardIDLength"); //韦根卡号长度
            if (CardNumberBisRef != null && CardNumberBisRef.Rows.Count > 0)
                CardNumberBis = int.Parse(CardNumberBisRef.Rows[0]["refValue"].ToString());
            if (WiegandCardIDLengthRef != null && WiegandCardIDLengthRef.Rows.Count > 0)
                WiegandCardIDLength = int.Parse(WiegandCardIDLengthRef.Rows[0]["refValue"].ToString());

            // 32-bit split with UInt32 masks, as traced in the first card method.
            if (CardNumberBis == 32)
            {
                paramList.Add("CardNo", CardNo.ToString().PadLeft(10, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(8, '0').ToUpper();
                cardID = (Convert.ToUInt32(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToUInt32(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 16)
                    cardZN = Convert.ToUInt32(cardZN.Substring(0, cardZN.Length - 16), 2).ToString();
            }
            else if (CardNumberBis == 40)
            {
                // 40-bit branch, Int64 arithmetic.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(13, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(10, '0').ToUpper();
                cardID = (Convert.ToInt64(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToInt64(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 6)
                    cardZN = Convert.ToInt64(cardZN.Substring(0, cardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // 64-bit branch, hex halves.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(20, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(16, '0').ToUpper();
                cardZN = (Convert.ToInt64(cardHex.Substring(0, 8), 16)).ToString().ToUpper();
                cardID = (Convert.ToInt64(cardHex.Substring(8, 8), 16)).ToString().ToUpper();
            }
            paramList.Add("CardHex", cardHex, true, MADTL.QueryType.Equal);
            paramList.Add("CardZN", cardZN, true, MADTL.QueryType.Equal);
            paramList.Add("CardID", cardID, true, MADTL.QueryType.Equal);
            // DateTime EndTime with the 0001/1753 substring fallback.
            if (EndTime.ToString().IndexOf("0001") >= 0 || EndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("EndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                paramList.Add("EndTime", EndTime, true, MADTL.QueryType.Equal);
            }
            paramList.Add("AreaID", AreaID, true, MADTL.QueryType.Equal);
            paramList.Add("CardPINID", CardPINID, true, MADTL.QueryType.Equal);
            paramList.Add("IsTemp", IsTemp, true, MADTL.QueryType.Equal);
            paramList.Add("IsSpecial", IsSpecial, true, MADTL.QueryType.Equal);
            paramList.Add("IsFirst", IsFirst, true, MADTL.QueryType.Equal);
            paramList.Add("IsArea", IsArea, true, MADTL.QueryType.Equal);
            paramList.Add("Deactivate", Deactivate, true, MADTL.QueryType.Equal);
            paramList.Add("DeactivateDays", DeactivateDays, true, MADTL.QueryType.Equal);

            // Seed only; the fallback string is sent on a bad or empty value.
            DateTime LastCardEVTimeValue = DateTime.Now;
            if (LastCardEVTime.ToString().IndexOf("0001") >= 0 || LastCardEVTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    LastCardEVTimeValue = DateTime.Parse(LastCardEVTime);
                    paramList.Add("LastCardEVTime", LastCardEVTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("LastCardEVTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            paramList.Add("CardPIN", CardPIN, true, MADTL.QueryType.Equal);

            DateTime TempCardStartTimeValue = DateTime.Now;
            DateTime TempCardEndTimeValue = DateTime.Now;
            // The start bound is normalised on its own; a null string throws before the try.
            if (TempCardStartTime.ToString().IndexOf("0001") >= 0 || TempCardStartTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardStartTimeValue = DateTime.Parse(TempCardStartTime);
                    paramList.Add("TempCardStartTime", TempCardStartTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardStartTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            if (TempCardEndTime.ToString().IndexOf("0001") >= 0 || TempCardEndTime.ToString().IndexOf("1753") >= 0)
            {
                paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
            }
            else
            {
                try
                {
                    TempCardEndTimeValue = DateTime.Parse(TempCardEndTime);
                    paramList.Add("TempCardEndTime", TempCardEndTimeValue, true, MADTL.QueryType.Equal);
                }
                catch
                {
                    paramList.Add("TempCardEndTime", "1899-01-01", true, MADTL.QueryType.Equal);
                }
            }

            // CustomID and Balance come first, then the three group and master-card fields that
            // set this variant apart.
            paramList.Add("CustomID", CustomID, true, MADTL.QueryType.Equal);
            paramList.Add("Balance", Balance, true, MADTL.QueryType.Equal);
            paramList.Add("GroupCardType", GroupCardType, true, MADTL.QueryType.Equal);
            paramList.Add("MasterCardNo", MasterCardNo, true, MADTL.QueryType.Equal);
            paramList.Add("SuperCardPIN", SuperCardPIN, true, MADTL.QueryType.Equal);

            // Logs the original date inputs before the call, as the first card method does.
            ErrorLog.Write("Basic_PersonnelBLL.GetMutilTableBySproc参数,EndTime:" + EndTime.ToString()
                            + ",LastCardEVTime:" + LastCardEVTime
                            + ",TempCardStartTime:" + TempCardStartTime
                            + ",TempCardEndTime:" + TempCardEndTime);

            // Same null, empty and first-table result contract.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 停放车辆管理人员信息操作
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardNo"></param>
        /// <param name="Deactivate"></param>
        /// <param name="DeactivateDays"></param>
        /// <param name="CardType"></param>
        /// <param name="ExpiryDate"></param>
        /// <param name="CarType"></param>
        /// <param name="CarColor"></param>
        /// <param name="CarNum"></param>
        /// <param name="Seat"></param>
        /// <param name="Balance"></param>
        /// <param name="InOrOut"></param>
        /// <param name="AreaID"></param>
        /// <param name="OPName"></param>
        /// <returns></returns>
        public DataTable EditPersonnalCardOperationsForPark(int Type, int PersonnalID, long CardNo,  bool Deactivate, int DeactivateDays, int CardType, string ExpiryDate, int CarType, string CarColor, string CarNum, string Seat, decimal Balance, bool InOrOut, int AreaID, string OPName)
        {
            //卡号
            string cardZN = string.Empty;
            // Parking variant: same procedure and card-number derivation, but no date
            // normalisation, no PIN or temporary-card fields, and vehicle fields are added
            // instead.
            string cardID = string.Empty;
            string cardHex = string.Empty;

            DataTable result = new DataTable();
            // Same procedure as the first card method, fed a vehicle-oriented parameter set.
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_EditPersonnalCardOperations]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnalID", PersonnalID, true, MADTL.QueryType.Equal);

            // Card layout settings are read here as in every card method.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            int Bis = 1;
            DataTable CardNumberBisRef = GetSysRef("CardNumberBis"); //卡号卡长度
            DataTable WiegandCardIDLengthRef = GetSysRef("WiegandCardIDLength"); //韦根卡号长度
            if (CardNumberBisRef != null && CardNumberBisRef.Rows.Count > 0)
                CardNumberBis = int.Parse(CardNumberBisRef.Rows[0]["refValue"].ToString());
            if (WiegandCardIDLengthRef != null && WiegandCardIDLengthRef.Rows.Count > 0)
                WiegandCardIDLength = int.Parse(WiegandCardIDLengthRef.Rows[0]["refValue"].ToString());

            // 32-bit split: low WiegandCardIDLength bits to cardID, the bits above to cardZN.
            if (CardNumberBis == 32)
            {
                paramList.Add("CardNo", CardNo.ToString().PadLeft(10, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(8, '0').ToUpper();
                cardID = (Convert.ToUInt32(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToUInt32(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToUInt32(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 16)
                    cardZN = Convert.ToUInt32(cardZN.Substring(0, cardZN.Length - 16), 2).ToString();
            }
            else if (CardNumberBis == 40)
            {
                // 40-bit branch.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(13, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(10, '0').ToUpper();
                cardID = (Convert.ToInt64(Bis.ToString().PadLeft(WiegandCardIDLength, '1'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString();
                cardZN = Convert.ToString(Convert.ToInt64(Bis.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) & Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (cardZN.Length > 6)
                    cardZN = Convert.ToInt64(cardZN.Substring(0, cardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // 64-bit branch.
                paramList.Add("CardNo", CardNo.ToString().PadLeft(20, '0'), true, MADTL.QueryType.Equal);
                cardHex = Convert.ToString(CardNo, 16).PadLeft(16, '0').ToUpper();
                cardZN = (Convert.ToInt64(cardHex.Substring(0, 8), 16)).ToString().ToUpper();
                cardID = (Convert.ToInt64(cardHex.Substring(8, 8), 16)).ToString().ToUpper();
            }
            // Always added, even when no branch matched.
            paramList.Add("CardHex", cardHex, true, MADTL.QueryType.Equal);
            paramList.Add("CardZN", cardZN, true, MADTL.QueryType.Equal);
            paramList.Add("CardID", cardID, true, MADTL.QueryType.Equal);
            
            // Deactivate fields follow straight after the card forms; this method adds no EndTime.
            paramList.Add("Deactivate", Deactivate, true, MADTL.QueryType.Equal);
            paramList.Add("DeactivateDays", DeactivateDays, true, MADTL.QueryType.Equal);

            paramList.Add("CardType", CardType, true, MADTL.QueryType.Equal);
            // ExpiryDate is a string sent without parsing or fallback, unlike the date handling in
            // the other card methods.
            paramList.Add("ExpiryDate", ExpiryDate, true, MADTL.QueryType.Equal);
            paramList.Add("CarType", CarType, true, MADTL.QueryType.Equal);
            paramList.Add("CarColor", CarColor, true, MADTL.QueryType.Equal);
            paramList.Add("CarNum", CarNum, true, MADTL.QueryType.Equal);
            paramList.Add("Seat", Seat, true, MADTL.QueryType.Equal);
            paramList.Add("Balance", Balance, true, MADTL.QueryType.Equal);
            // InOrOut is a bool flag and AreaID comes after it; OPName is sent as given.
            paramList.Add("InOrOut", InOrOut, true, MADTL.QueryType.Equal);
            paramList.Add("AreaID", AreaID, true, MADTL.QueryType.Equal);
            paramList.Add("OPName", OPName, true, MADTL.QueryType.Equal);
      

            // Null from the service gives null; an empty list gives the empty table.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }
        /// <summary>
        /// 操作人员权限
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="SecurityGroupList">illustr</param>
        /// <returns></returns>
        public DataTable SavePersonnelSecurityGroup(string PersonnelID, string SecurityGroupList)
        {


            // Save-style wrapper: the IDs arrive as strings and the security-group list is one
            // string handed over unparsed, in whatever format mp_WEB_SavePersonnelSecurityGroup
            // expects. A null TabList and an empty one both return this empty table.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SavePersonnelSecurityGroup]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            // Save operations run through Access_PersonnelSecurityGroupBLL; an exception from the
            // procedure is not caught here.
            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 操作权限关联人员
        /// </summary>
        /// <param name="SecurityGroupID"></param>
        /// <param name="personList"></param>
        /// <returns></returns>
        public DataTable SaveSecurityGroupPersonList(string SecurityGroupID, string personList)
        {


            // Links a list of people to one security group; the reverse direction of
            // SavePersonnelSecurityGroup, with the same never-null contract.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SaveSecurityGroupPersonList]");
            paramList.Add("SecurityGroupID", SecurityGroupID, true, MADTL.QueryType.Equal);
            // The parameter name personList starts in lower case here, while the delete procedure
            // below uses PersonList.
            paramList.Add("personList", personList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 删除安全组关联的操作员
        /// </summary>
        /// <param name="SecurityGroupID"></param>
        /// <param name="personpList"></param>
        /// <returns></returns>
        public DataTable DeleteSecurityGroupPersonList(string SecurityGroupID, string personpList)
        {


            // Removes people from a group; the string overload. The int overload further down
            // calls the same procedure.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeleteSecurityGroupPersonList]");
            paramList.Add("SecurityGroupID", SecurityGroupID, true, MADTL.QueryType.Equal);
            // The local name personpList is passed under the procedure name PersonList.
            paramList.Add("PersonList", personpList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 操作部门关联权限
        /// </summary>
        /// <param name="DeptID">部门ID</param>
        /// <param name="SecurityGroupList">illustr</param>
        /// <returns></returns>
        public DataTable SaveDepartmentSecurityGroup(string DeptID, string SecurityGroupList)
        {


            // Department counterpart of SavePersonnelSecurityGroup; returns the first table or an
            // empty one, never null.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SaveDepartmentSecurityGroup]");
            paramList.Add("DeptID", DeptID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 保存人员的权限
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="DotList">设备的集合</param>
        /// <param name="Type">类型</param>
        /// <returns></returns>
        public DataTable SavePersonnelDotSecurity(string PersonnelID, string DotList, int Type)
        {


            // Stores point-level rights for a person; Type is passed as an int and its meaning is
            // decided by the procedure.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SavePersonnelDotSecurity]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            // DotList is one string carrying many point IDs; the procedure splits it.
            paramList.Add("DotList", DotList, true, MADTL.QueryType.Equal);
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);



            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 保存部门的权限
        /// </summary>
        /// <param name="DeptID">部门ID</param>
        /// <param name="DotList">设备的集合</param>
        /// <param name="Type">类型</param>
        /// <returns></returns>
        public DataTable SaveDepartmentDotSecurity(string DeptID, string DotList, int Type)
        {


            // Department counterpart of SavePersonnelDotSecurity with the same three-parameter
            // shape.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SaveDepartmentDotSecurity]");
            paramList.Add("DeptID", DeptID, true, MADTL.QueryType.Equal);
            paramList.Add("DotList", DotList, true, MADTL.QueryType.Equal);
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);



            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 设置人员权限
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="DotList">设备ID集合,以逗号分割</param>
        /// <param name="DicID">权限类型(同Basic_SysDict.ItemName)</param>
        /// <param name="ItemID">权限ID(类型为设备组时，此参数为设备组ID)</param>
        /// <param name="OperatorID">操作人ID,为0时表示操作人为系统</param>
        /// <returns></returns>
        public DataTable SavePersonnelSecurityGroup(string PersonnelID, string DotList, int DicID, int ItemID, string OperatorID)
        {


            // Overload of SavePersonnelSecurityGroup chosen by its five-argument signature; it
            // calls a different procedure, mp_WEB_SavePersonnelSecurityGroup2, and adds DicID,
            // ItemID and OperatorID.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SavePersonnelSecurityGroup2]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("DotList", DotList, true, MADTL.QueryType.Equal);
            paramList.Add("DicID", DicID, true, MADTL.QueryType.Equal);
            paramList.Add("ItemID", ItemID, true, MADTL.QueryType.Equal);
            // OperatorID is a string here although the other values are ints; it is sent
            // unchanged.
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);



            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 查询人员24小时权限
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <param name="DotList"></param>
        /// <returns></returns>
        public DataTable QueryPersonnelSecurity24Hour(string PersonnelID, string DotList)
        {


            // Read query despite the Save-style pattern: returns the first table of the 24-hour
            // rights procedure, or an empty table.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_QueryPersonSecurityWith24Hour]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("DotList", DotList, true, MADTL.QueryType.Equal);

            // A null TabList is not mapped to null here, so callers always get a table.
            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        /// <summary>
        /// 查询人员ATG权限
        /// </summary>
        /// <param name="DotList"></param>
        /// <param name="DoorATG"></param>
        /// <param name="DoorATGName"></param>
        /// <returns></returns>
        public DataTable QueryPersonnelDoorATG(string DotList, int DoorATG, string DoorATGName)
        {


            // Door ATG query over a point list; DoorATG and DoorATGName are both sent, even when
            // only one of them is relevant to the caller.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[proc_web_queryDoorATG]");
            paramList.Add("DotList", DotList, true, MADTL.QueryType.Equal);
            paramList.Add("DoorATG", DoorATG, true, MADTL.QueryType.Equal);
            paramList.Add("DoorATGName", DoorATGName, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 删除人员的权限关联
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="SecurityGroupList">illustr</param>
        /// <returns></returns>
        public DataTable DeletePersonnelSecurityGroup(string PersonnelID, string SecurityGroupList)
        {
            // Removes security groups from a person; same empty-table-on-null contract as the save
            // methods.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeletePersonnelSecurityGroup]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 删除权限关联的人员
        /// </summary>
        /// <param name="SecurityGroupID"></param>
        /// <param name="personList"></param>
        /// <returns></returns>
        public DataTable DeleteSecurityGroupPersonList(int SecurityGroupID, string personList)
        {


            // Overload taking an int SecurityGroupID; it calls the same procedure with the same
            // parameter names as the string overload, so the two differ only in the value's type.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeleteSecurityGroupPersonList]");
            paramList.Add("SecurityGroupID", SecurityGroupID, true, MADTL.QueryType.Equal);
            paramList.Add("PersonList", personList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 删除部门的权限关联
        /// </summary>
        /// <param name="DeptID">部门ID</param>
        /// <param name="SecurityGroupList">illustr</param>
        /// <returns></returns>
        public DataTable DeleteDepartmentSecurityGroup(string DeptID, string SecurityGroupList)
        {


            // Department counterpart of DeletePersonnelSecurityGroup.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeleteDepartmentSecurityGroup]");
            paramList.Add("DeptID", DeptID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 操作人员关联权限
        /// </summary>
        /// <param name="OperatorID">操作人员ID</param>
        /// <param name="SecurityGroupList">illustr</param>
        /// <returns></returns>
        public DataTable SaveOperatorSecurityGroup(string OperatorID, string SecurityGroupList)
        {


            // Grants security groups to an operator; OperatorID arrives as a string.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SaveOperatorSecurityGroup]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        /// <summary>
        /// 操作人员关联部门权限
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <param name="DepartmentList"></param>
        /// <returns></returns>
        public DataTable SaveOperatorDepartment(string OperatorID, string DepartmentList)
        {


            // Grants departments to an operator; DepartmentList is one unparsed string.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_SaveOperatorDepartment]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);
            paramList.Add("DepartmentList", DepartmentList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        /// <summary>
        /// 删除操作人员的权限关联
        /// </summary>
        /// <param name="OperatorID">人员ID</param>
        /// <param name="SecurityGroupList">权限ID</param>
        /// <returns></returns>
        public DataTable DeleteOperatorSecurityGroup(string OperatorID, string SecurityGroupList)
        {
            // Removes security groups from an operator.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeleteOperatorSecurityGroup]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);
            paramList.Add("SecurityGroupList", SecurityGroupList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 删除操作人员的部门权限
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <param name="DepartmentList"></param>
        /// <returns></returns>
        public DataTable DeleteOperatorDepartment(string OperatorID, string DepartmentList)
        {
            // Removes departments from an operator; never returns null.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_DeleteOperatorDepartment]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);
            paramList.Add("DepartmentList", DepartmentList, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 人员挂失
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <returns></returns>
        public DataTable LoseOperations(int PersonnelID)
        {


            // Marks a person's card as lost through mp_WEB_LoseOperations; the first table of the
            // result, or an empty one, is returned.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_LoseOperations]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);


            // Runs through Basic_PersonnelBLL, not the security-group service used by the methods
            // above.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }
        /// <summary>
        /// 人员暂停
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <returns></returns>
        public DataTable StopOperations(int PersonnelID)
        {


            // Suspends a person through mp_WEB_StopOperations, with the same empty-table-on-null
            // contract as LoseOperations.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_StopOperations]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        #region <<--------人员管理树---------->>

        /// <summary>
        /// 查询树结构
        /// 列：DeptID、upDeleteID、DeptType
        /// </summary>
        /// <returns></returns>
        public DataTable GetDepartmentTreeView()
        {
            // Reads V_WEB_Department filtered to IsDelete = 0, so deleted departments are left
            // out; no ordering is set.
            DataTable result = new DataTable();
            QueryModel paramList = new QueryModel("V_WEB_Department");
            paramList.Add("IsDelete", 0, MADTL.QueryType.Equal);
            // The new DataTable above is replaced by GetData's return value, so if the service
            // returns null the caller gets null.
            result = ServiceFactory.departmentBLL.GetData(paramList);
            return result;
        }

        /// <summary>
        /// 查询人员管理树
        /// 列：DataType(0为部门，1为人员)、DataID、UpID
        /// UXMessage(为A为部门，0为人员，DeptType为部门类型，DepUserNum为部门子人员数)
        /// </summary>
        /// <returns></returns>
        public TabList QryDepartmentPersonTreeView(string username)
        {
            // Returns the whole TabList instead of its first table, so callers get every table the
            // procedure produced, or null, and must index TableArray themselves.
            ParamsList paramList = new ParamsList("[dbo].[proc_QryDepartmentPersonTree]");
            paramList.Add("username", username, true, MADTL.QueryType.Equal);
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);
            return list;
        }
        #endregion

        #region <<--------部门管理--------->>

        /// <summary>
        /// 根据操作员限制获取部门
        /// </summary>
        /// <returns></returns>
        public DataTable GetDepartmentByOperator(string OperatorName)
        {
            // Filters V_WEB_DepartmentByOperator by exact OperatorName and hides deleted
            // departments.
            DataTable result = new DataTable();
            QueryModel paramList = new QueryModel("V_WEB_DepartmentByOperator");
            paramList.Add("IsDelete", 0, MADTL.QueryType.Equal);
            paramList.Add("OperatorName", OperatorName, MADTL.QueryType.Equal);
            paramList.OrderType = OrderType.Desc;
            // Two order columns share one OrderType of Desc, so both are passed with the same
            // direction.
            paramList.OrderField = "DeptID,DeptCode";
            result = ServiceFactory.departmentBLL.GetData(paramList);
            return result;
        }
        #endregion


        #region <<--------卡片管理--------->>

        /// <summary>
        /// 进行人员照片操作
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <param name="picture"></param>
        /// <returns></returns>
        public DataTable OperatePersonPicture(int PersonnelID, byte[] picture)
        {
            // The raw image bytes go into PersonnelPhoto; no size or format check is done here.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_OperatePersonPicture]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnelPhoto", picture, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        /// <summary>
        /// 进行人员照片操作
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <param name="picture"></param>
        /// <param name="pictureLength"></param>
        /// <returns></returns>
        public DataTable OperatePersonPicture2(int PersonnelID, byte[] picture, int pictureLength)
        {
            // PictureLength comes from the caller and is not compared with picture.Length here.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_OperatePersonPicture2]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnelPhoto", picture, true, MADTL.QueryType.Equal);
            paramList.Add("PictureLength", pictureLength, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }

        /// <summary>
        /// 进行人脸删除操作
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <param name="FaceDeviceType"></param>
        /// <returns></returns>
        public DataTable OperatePersonFace(int PersonnelID, string FaceDeviceType)
        {
            // Face-data removal for one person; FaceDeviceType is passed as a string for the
            // procedure to interpret.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_OperatePersonFace]");
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("FaceDeviceType", FaceDeviceType, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }


            return result;
        }


        /// <summary>
        /// 获得照片
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <returns></returns>
        public DataTable GetPersonPicture(int PersonnelID)
        {
            // Queries Basic_PersonnelPhoto through Basic_GroupsBLL rather than the personnel
            // service; GetData's return value is passed back as is, so it may be null.
            DataTable result = new DataTable();
            QueryModel paramList = new QueryModel("Basic_PersonnelPhoto");
            paramList.Add("PersonnelID", PersonnelID, MADTL.QueryType.Equal);
            result = ServiceFactory.Basic_GroupsBLL.GetData(paramList);
            return result;
        }


        #endregion

        #endregion

        #region 取得GRID $Combobox$数据源集合

        /// <summary>
        /// 部门
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="DeptName"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetDepartment(string DeptCode, string DeptName, string showfield)
        {

            // Combobox source: null or empty filters are skipped, so with both empty every row of
            // V_WEB_Department comes back, including rows flagged as deleted, since no IsDelete
            // filter is added. DeptCode must match exactly, while DeptName uses Like.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Department");
            if (!string.IsNullOrEmpty(DeptCode))
            {
                model.Add("DeptCode", DeptCode, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(DeptName))
            {
                model.Add("DeptName", DeptName, MADTL.QueryType.Like);
            }
            // Sorted by code and then ID; no OrderType is set here.
            model.OrderField = "DeptCode,DeptID";


            table = ServiceFactory.Basic_DepartmentBLL.GetData(model);
            // DeleteColumns keeps only the columns named in showfield; a result with no rows
            // becomes a table with no columns.
            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// 部门
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="DeptName"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetDepartmentLikeQry(string DeptCode, string DeptName, string showfield)
        {
            // Same as GetDepartment except that DeptCode also uses Like, so a partial code can
            // match several departments.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Department");
            if (!string.IsNullOrEmpty(DeptCode))
            {
                model.Add("DeptCode", DeptCode, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(DeptName))
            {
                model.Add("DeptName", DeptName, MADTL.QueryType.Like);
            }
            model.OrderField = "DeptCode,DeptID";


            table = ServiceFactory.Basic_DepartmentBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// 获取部门：根据权限控制人员部门
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="DeptName"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetDepartmentByOperator(string DeptCode, string DeptName, string OperatorName, string showfield)
        {
            // OperatorName is a Like filter on V_WEB_Department here, unlike the other
            // GetDepartmentByOperator overload, which matches it exactly on
            // V_WEB_DepartmentByOperator.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Department");
            if (!string.IsNullOrEmpty(DeptCode))
            {
                model.Add("DeptCode", DeptCode, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(DeptName))
            {
                model.Add("DeptName", DeptName, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(OperatorName))
            {
                model.Add("OperatorName", OperatorName, MADTL.QueryType.Like);
            }
            model.OrderField = "DeptCode,DeptID";

            table = ServiceFactory.Basic_DepartmentBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 用户组
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="groupName"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetGroup(string groupID, string groupName, string showfield)
        {
            // GroupID is filtered with Like although it is an ID, so a partial value can match
            // several groups.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("Basic_Groups");
            if (!string.IsNullOrEmpty(groupID))
            {
                model.Add("GroupID", groupID, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(groupName))
            {
                model.Add("GroupName", groupName, MADTL.QueryType.Like);
            }

            model.OrderField = "GroupID";

            // Read through Basic_GroupsBLL, then trimmed to the showfield columns.
            table = ServiceFactory.Basic_GroupsBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 人员
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dept"></param>
        /// <param name="cardno"></param>
        /// <param name="idcard"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetPerson(string code, string name, string dept, string cardno, string idcard, string showfield)
        {
            // Person combobox source from V_Access_Personnel; each non-empty filter adds one
            // condition, so all empty returns every person.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_Access_Personnel");
            if (!string.IsNullOrEmpty(code))
            {
                model.Add("PersonnelCode", code, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(name))
            {
                // LastName and PersonnelName are joined with isnull so that a NULL part still
                // yields a searchable string; a full name typed without a separator matches the
                // joined value.
                model.Add("isnull(LastName,'')+isnull(PersonnelName,'')", name, MADTL.QueryType.Like);
            }
            // A dept of "-1" is treated the same as an empty filter and adds no condition.
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(cardno))
            {
                model.Add("CardNo", cardno, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(idcard))
            {
                model.Add("IDCard", idcard, MADTL.QueryType.Like);
            }
            // Highest PersonnelID first, as OrderType is Desc.
            model.OrderField = "PersonnelID";

            model.OrderType = OrderType.Desc;

            table = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// Overload taking only showfield; whatever its name suggests, it reads
        /// V_WEB_Meet_Statistics through Meet_TopicsBLL, ordered by MeetID, with no filters.
        /// </summary>
        public DataTable GetPerson(string showfield)
        {
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Meet_Statistics");

            model.OrderField = "MeetID";

            table = ServiceFactory.Meet_TopicsBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 权限人员
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dept"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetPersonSecurity(string code, string name, string dept, string showfield)
        {
            // Person-and-security-group rows from V_WEB_Access_PersonnelATG_SecurityGroup2;
            // DeptCode uses Like here, while GetPerson matches it exactly.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Access_PersonnelATG_SecurityGroup2");
            if (!string.IsNullOrEmpty(code))
            {
                model.Add("PersonnelCode", code, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(name))
            {
                model.Add("isnull(LastName,'')+isnull(PersonnelName,'')", name, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Like);
            }
            // Rows are grouped by person and then by security group, one row per pair.
            model.OrderField = "PersonnelID,SecurityGroupID";

            table = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 事件查询
        /// </summary>
        /// <param name="address"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetTransEvent(string address, string startDate, string endDate, string showfield)
        {
            // Event query through mp_WEB_getTransEvent; startDate is sent unchanged and endDate is
            // adjusted first.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[mp_WEB_getTransEvent]");

            // address and startDate are added even when empty, so the procedure must accept empty
            // values.
            model.Add("address", address, MADTL.QueryType.Equal);
            model.Add("startdate", startDate, MADTL.QueryType.GreaterEqual);
            // Moves the end bound one day later so the Less comparison still covers the whole end
            // day; a date-only end value D becomes midnight of D plus one. Unparsable text becomes
            // an empty string instead of an error.
            if (!string.IsNullOrEmpty(endDate))
            {
                try
                {
                    DateTime tmp = DateTime.Parse(endDate);
                    tmp = tmp.AddDays(1);
                    // tmp.ToString() uses the current culture's format, so the text sent depends
                    // on the server's culture settings.
                    endDate = tmp.ToString();
                }
                catch
                {
                    endDate = "";
                }
            }



            model.Add("enddate", endDate, MADTL.QueryType.Less);

            // A null or empty TabList leaves the empty table, which DeleteColumns returns with no
            // columns.
            TabList list = ServiceFactory.Access_TransEventBLL.GetMutilTableBySproc(model);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// 事件查询-根据操作员
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="address"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetTransEventByOperator(string OperatorName, string address, string startDate, string endDate, string showfield)
        {
            // Same as GetTransEvent, with the operator name sent first to mp_WEB_getTransEvent2.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[mp_WEB_getTransEvent2]");
            model.Add("operatorname", OperatorName, MADTL.QueryType.Equal);
            model.Add("address", address, MADTL.QueryType.Equal);
            model.Add("startdate", startDate, MADTL.QueryType.GreaterEqual);
            // The one-day shift and the parse fallback match GetTransEvent.
            if (!string.IsNullOrEmpty(endDate))
            {
                try
                {
                    DateTime tmp = DateTime.Parse(endDate);
                    tmp = tmp.AddDays(1);
                    endDate = tmp.ToString();
                }
                catch
                {
                    endDate = "";
                }
            }



            model.Add("enddate", endDate, MADTL.QueryType.Less);

            TabList list = ServiceFactory.Access_TransEventBLL.GetMutilTableBySproc(model);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// 刷卡查询
        /// </summary>
        /// <param name="dept"></param>
        /// <param name="address"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <param name="name"></param>
        /// <param name="showfield"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public DataTable GetTransCard(string dept, string address, string startdate, string enddate, string name, string showfield, string code)
        {
            // Card-swipe query; this Add overload takes no flag or QueryType. DeptCode "-1" is
            // sent as an empty string, while address and the date texts are passed as given.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[mp_WEB_Access_TransCard]");
            model.Add("AddressID", address);
            model.Add("DeptCode", dept == "-1" ? "" : dept);

            model.Add("StartTime", startdate);
            model.Add("EndTime", enddate);
            model.Add("Name", name);
            model.Add("Code", code);



            // First table only, then trimmed by showfield.
            TabList list = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(model);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 刷卡查询再次个性
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="dept"></param>
        /// <param name="address"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dotname"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetTransCard(string OperatorName, string dept, string address, string startdate, string enddate, string code, string name, string dotname, string showfield)
        {
            // Overload with nine string arguments; its order differs from the seven-argument
            // GetTransCard (code comes before name here), so callers passing values by position
            // must follow this signature.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[mp_WEB_Access_TransCard2]");

            model.Add("OperatorName", OperatorName);
            model.Add("AddressID", address);
            // Same "-1" to empty-string rule for DeptCode as the other overload.
            model.Add("DeptCode", dept == "-1" ? "" : dept);


            model.Add("StartTime", startdate);
            model.Add("EndTime", enddate);
            model.Add("Code", code);
            model.Add("Name", name);
            model.Add("DotName", dotname);




            TabList list = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(model);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];

            }

            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 会议统计明细
        /// </summary>
        /// <param name="MeetID"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetMeet_StatisticsDetail(int MeetID, string showfield)
        {
            // A negative MeetID skips the filter and returns detail rows for every meeting; zero
            // and above filter by equality.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Meet_StatisticsDetail");
            if (MeetID >= 0)
            {
                model.Add("MeetID", MeetID, MADTL.QueryType.Equal);
            }



            table = ServiceFactory.Meet_TopicsBLL.GetData(model);

            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 查询统计区域人数数量
        /// </summary>
        /// <param name="area"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetPersonNumberStatistic(string area, string showfield)
        {
            // Area head-count view; an area of "-1" or empty gives every area, ordered by AreaID
            // descending.
            DataTable table = new DataTable();
            QueryModel paramList = new QueryModel("V_WEB_AreaCount");
            if (!string.IsNullOrEmpty(area) && area != "-1")
            {
                paramList.Add("AreaID", area, MADTL.QueryType.Equal);
            }
            paramList.OrderField = "AreaID ";
            paramList.OrderType = OrderType.Desc;


            table = ServiceFactory.Basic_PersonnelBLL.GetData(paramList);

            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 查询区域人员
        /// </summary>
        /// <param name="area"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetQueryPerson(string area, string showfield)
        {
            // People per area from V_WEB_Access_Personnel, with the same "-1" rule and ordering by
            // AreaID then PersonnelID.
            DataTable table = new DataTable();
            QueryModel paramList = new QueryModel("V_WEB_Access_Personnel");
            if (!string.IsNullOrEmpty(area) && area != "-1")
            {
                paramList.Add("AreaID", area, MADTL.QueryType.Equal);
            }
            paramList.OrderField = "AreaID,PersonnelID";
            paramList.OrderType = OrderType.Desc;


            table = ServiceFactory.Basic_PersonnelBLL.GetData(paramList);

            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 人员进出通道记录
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="name"></param>
        /// <param name="dept"></param>
        /// <param name="address"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetChangeEvent(string startDate, string endDate, string name, string dept, string address, string showfield)
        {
            // The procedure name here has no schema prefix or brackets; it is passed as written.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("mp_WEB_Access_TransAreaHis_Address_Parent");
            // Empty bounds are replaced with fixed far-apart DateTime values so the procedure
            // always gets both dates; supplied bounds are passed as the caller's text without
            // parsing.
            if (!string.IsNullOrEmpty(startDate))
            {
                model.Add("StartDate", startDate, true, MADTL.QueryType.Equal);
            }
            else
            {
                model.Add("StartDate", DateTime.Parse("1899-12-31"), true, MADTL.QueryType.Equal);
            }

            if (!string.IsNullOrEmpty(endDate))
            {
                model.Add("EndDate", endDate, true, MADTL.QueryType.Equal);
            }
            else
            {
                model.Add("EndDate", DateTime.Parse("2099-01-01"), true, MADTL.QueryType.Equal);
            }
            // Name, DeptCode and AddressID are sent even when empty, and no "-1" translation is
            // done here.
            model.Add("Name", name, true, MADTL.QueryType.Equal);
            model.Add("DeptCode", dept, true, MADTL.QueryType.Equal);
            model.Add("AddressID", address, true, MADTL.QueryType.Equal);

            // Runs through Time_WorkRecordBLL although the data is area entry history.
            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(model);
            // Tests TableArray.Length instead of Count; a null list leaves the empty table.
            if (list != null && list.TableArray.Length > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);
        }


        /// <summary>
        /// 人员权限查询
        /// </summary>
        /// <param name="dept"></param>
        /// <param name="address"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dotname"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetQueryPersonSecurity(string dept, string address, string code, string name, string dotname, string showfield)
        {
            // All five filters are sent on every call, empty strings and "-1" included, so the
            // procedure decides how they apply.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[proc_WEB_Access_PersonnelATG]");

            model.Add("DeptCode", dept, true, MADTL.QueryType.Equal);
            model.Add("AddressID", address, true, MADTL.QueryType.Equal);
            model.Add("Code", code, true, MADTL.QueryType.Equal);
            model.Add("Name", name, true, MADTL.QueryType.Equal);
            model.Add("DotName", dotname, true, MADTL.QueryType.Equal);

            // Read through Time_WorkRecordBLL and trimmed by showfield.
            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(model);
            if (list != null && list.TableArray.Length > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 根据控制人员查询权限
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="dept"></param>
        /// <param name="address"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dotname"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetQueryPersonSecurity2(string OperatorName, string dept, string address, string code, string name, string dotname, string showfield)
        {
            // Operator-scoped version: OperatorName is sent first to
            // proc_WEB_Access_PersonnelATG2.
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[proc_WEB_Access_PersonnelATG2]");
            model.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
            model.Add("DeptCode", dept, true, MADTL.QueryType.Equal);
            model.Add("AddressID", address, true, MADTL.QueryType.Equal);
            model.Add("Code", code, true, MADTL.QueryType.Equal);
            model.Add("Name", name, true, MADTL.QueryType.Equal);
            model.Add("DotName", dotname, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(model);
            if (list != null && list.TableArray.Length > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// Identical to GetQueryPersonSecurity2 apart from the procedure it calls,
        /// proc_WEB_Access_PersonnelATG3.
        /// </summary>
        public DataTable GetQueryPersonSecurity3(string OperatorName, string dept, string address, string code, string name, string dotname, string showfield)
        {
            DataTable table = new DataTable();
            ParamsList model = new ParamsList("[dbo].[proc_WEB_Access_PersonnelATG3]");
            model.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
            model.Add("DeptCode", dept, true, MADTL.QueryType.Equal);
            model.Add("AddressID", address, true, MADTL.QueryType.Equal);
            model.Add("Code", code, true, MADTL.QueryType.Equal);
            model.Add("Name", name, true, MADTL.QueryType.Equal);
            model.Add("DotName", dotname, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(model);
            if (list != null && list.TableArray.Length > 0)
            {
                table = list.TableArray[0];
            }


            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取操作员权限组
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <returns></returns>
        public DataTable GetOperatorSecurityGroup(int OperatorID)
        {


            // Security groups for an operator ID; returns null when the service returns null,
            // otherwise the first table or an empty one.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_OperatorSecurityGroup]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);


            // Operator lookups run through Basic_PersonnelBLL.
            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员权限部门
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <returns></returns>
        public DataTable GetOperatorDepartment(int OperatorID)
        {


            // Departments for an operator ID, with the same null-or-first-table contract.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_OperatorDepartment]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }


        /// <summary>
        /// 获取操作员权限组
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <returns></returns>
        public DataTable QryOperatorSecurityGroup(int OperatorID)
        {


            // Qry- counterpart of GetOperatorSecurityGroup, calling
            // mp_WEB_QryOperatorSecurityGroup; the contract is the same.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorSecurityGroup]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员权限部门
        /// </summary>
        /// <param name="OperatorID"></param>
        /// <returns></returns>
        public DataTable QryOperatorDepartment(int OperatorID)
        {


            // Qry- counterpart of GetOperatorDepartment, calling mp_WEB_QryOperatorDepartment.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorDepartment]");
            paramList.Add("OperatorID", OperatorID, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员权限组
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <returns></returns>
        public DataTable QryOperatorSecuGroupByName(string OperatorName)
        {


            // Looks up by operator name instead of ID; null from the service gives null.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorSecuGroupByName]");
            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 按操作人查询人员访问权限组
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <returns></returns>
        public DataTable QryOperatorPersonByName(string OperatorName)
        {


            // People reachable by an operator, keyed by name.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorPersonByName]");
            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员权限设备
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <returns></returns>
        public DataTable QryOperatorSecuDotsByName(string OperatorName)
        {


            // The C# name says Dots but the procedure is mp_WEB_QryOperatorSecuDotByName, in the
            // singular; only the string below is used.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorSecuDotByName]");
            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员权限部门
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <returns></returns>
        public DataTable QryOperatorDepartmentByName(string OperatorName)
        {


            // Departments for an operator, keyed by name.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorDepartmentByName]");
            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// 获取操作员-设备
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <returns></returns>
        public DataTable QryOperatorAccessRightByDots(string OperatorName)
        {


            // Operator access rights by point, keyed by operator name; same contract as the name
            // lookups above.
            DataTable result = new DataTable();

            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_QryOperatorAccessRightByDots]");
            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(paramList);

            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return result;
        }
        

        #endregion

        #region 报表查询
        /// <summary>
        /// 充值报表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="card"></param>
        /// <param name="IsShow"></param>
        /// <param name="dept"></param>
        /// <param name="person"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetRechargeReport(string startDate, string endDate, string card, bool IsShow, string dept, string person, string showfield)
        {
            // Both date bounds filter SupplyTime: the start is inclusive and sent as text, the end
            // is the parsed date plus one day with Less, so the whole end day counts.
            // DateTime.Parse throws FormatException on bad end text, and it is not caught.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Eatery_SupplyMoneyList");
            if (!string.IsNullOrEmpty(startDate))
            {
                model.Add("SupplyTime", startDate, MADTL.QueryType.GreaterEqual);
            }
            if (!string.IsNullOrEmpty(endDate))
            {
                model.Add("SupplyTime", DateTime.Parse(endDate).AddDays(1), MADTL.QueryType.Less);
            }
            // "-1" or empty for person, dept or card adds no filter; person matches PersonnelID
            // exactly.
            if (!string.IsNullOrEmpty(person) && person != "-1")
            {
                model.Add("PersonnelID", person, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(card) && card != "-1")
            {
                model.Add("CardNO", card, MADTL.QueryType.Like);
            }
            // With IsShow false, only rows with IsDelete 0 are kept, and the condition is given
            // the Like query type.
            if (!IsShow)
            {
                model.Add("IsDelete", 0, MADTL.QueryType.Like);
            }

            // Newest AutoID first; the field text ends with a space and is passed as written.
            model.OrderField = "AutoID,PersonnelID ";
            model.OrderType = OrderType.Desc;
            table = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 补助报表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="card"></param>
        /// <param name="IsShow"></param>
        /// <param name="dept"></param>
        /// <param name="person"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetAllowanceReport(string startDate, string endDate, string card, bool IsShow, string dept, string person, string showfield)
        {
            // Same shape as GetRechargeReport over the subsidy view, filtered on SubsidyTime.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Eatery_SubsidyMoneyList");
            if (!string.IsNullOrEmpty(startDate))
            {
                model.Add("SubsidyTime", startDate, MADTL.QueryType.GreaterEqual);
            }
            if (!string.IsNullOrEmpty(endDate))
            {
                // Parsing the end date can throw FormatException, which is not caught here.
                model.Add("SubsidyTime", DateTime.Parse(endDate).AddDays(1), MADTL.QueryType.Less);
            }
            if (!string.IsNullOrEmpty(person) && person != "-1")
            {
                model.Add("PersonnelID", person, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(card) && card != "-1")
            {
                model.Add("CardNO", card, MADTL.QueryType.Like);
            }
            if (!IsShow)
            {
                // As in the recharge report, the IsDelete condition uses Like.
                model.Add("IsDelete", 0, MADTL.QueryType.Like);
            }

            model.OrderField = "AutoID";
            model.OrderType = OrderType.Desc;
            table = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }

        /// <summary>
        /// 退款报表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="card"></param>
        /// <param name="IsShow"></param>
        /// <param name="dept"></param>
        /// <param name="person"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetWithdrawReport(string startDate, string endDate, string card, bool IsShow, string dept, string person, string showfield)
        {
            // Withdrawal report: person is matched by name with Like on the joined name fields
            // rather than by PersonnelID, and IsDelete uses Equal.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Eatery_TakeMoneyList");
            if (!string.IsNullOrEmpty(startDate))
            {
                model.Add("SupplyTime", startDate, MADTL.QueryType.GreaterEqual);
            }
            if (!string.IsNullOrEmpty(endDate))
            {
                // The end bound is the parsed date plus one day with Less, as in the other money
                // reports.
                model.Add("SupplyTime", DateTime.Parse(endDate).AddDays(1), MADTL.QueryType.Less);
            }
            if (!string.IsNullOrEmpty(person))
            {
                model.Add("isnull(LastName,'')+isnull(PersonnelName,'')", person, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Equal);
            }
            if (!string.IsNullOrEmpty(card) && card != "-1")
            {
                model.Add("CardNO", card, MADTL.QueryType.Like);
            }
            if (!IsShow)
            {
                model.Add("IsDelete", 0, MADTL.QueryType.Equal);
            }

            model.OrderField = "AutoID";
            model.OrderType = OrderType.Desc;
            table = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return DeleteColumns(table, showfield);

        }


        /// <summary>
        /// 消费查询
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="card"></param>
        /// <param name="dept"></param>
        /// <param name="person"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetExpenseDetail(string startDate, string endDate, string card, string dept, string person, string showfield)
        {
            // Consumption records filtered on EatDate; the card matches exactly here and there is
            // no IsDelete filter.
            DataTable table = new DataTable();
            QueryModel model = new QueryModel("V_WEB_Eatery_QryTransrecord");
            if (!string.IsNullOrEmpty(startDate))
            {
                model.Add("EatDate", startDate, MADTL.QueryType.GreaterEqual);
            }
            if (!string.IsNullOrEmpty(endDate))
            {
                model.Add("EatDate", DateTime.Parse(endDate).AddDays(1), MADTL.QueryType.Less);
            }
            if (!string.IsNullOrEmpty(person))
            {
                model.Add("isnull(LastName,'')+isnull(PersonnelName,'')", person, MADTL.QueryType.Like);
            }
            if (!string.IsNullOrEmpty(dept) && dept != "-1")
            {
                model.Add("DeptCode", dept, MADTL.QueryType.Equal);
            }
            // A card of "-1" or empty adds no condition.
            if (!string.IsNullOrEmpty(card) && card != "-1")
            {
                model.Add("CardNO", card, MADTL.QueryType.Equal);
            }

            model.OrderField = "AutoID";
            model.OrderType = OrderType.Desc;
            table = ServiceFactory.Basic_PersonnelBLL.GetData(model);
            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取考勤统计-明细报表
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <param name="Person"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetTimeDetailReport(string OperatorName, string DeptCode, DateTime StartDate
            , DateTime EndDate, string State, string Person, string showfield)
        {
            // Attendance detail report through mp_WEB_TimeDetailReport; returns null if the
            // service gives null, otherwise the first table trimmed by showfield.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeDetailReport]");

            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
            paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);
            paramList.Add("State", State, true, MADTL.QueryType.Equal);
            paramList.Add("Person", Person, true, MADTL.QueryType.Equal);

            // Exceptions from the service are not caught here, unlike the day and month reports
            // below.
            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取考勤统计-明细报表
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetAllTimeDetailReport(string DeptCode, DateTime StartDate
          , DateTime EndDate, string State, int PageIndex, int PageSize)
        {
            // Same procedure without OperatorName and Person; the full result is fetched and then
            // paged in memory by GetPagedTable, so each page request runs the whole report again.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeDetailReport]");

            paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);
            paramList.Add("State", State, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            // GetPagedTable keeps all columns, so paged results are not trimmed by showfield.
            return GetPagedTable(table, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取考勤统计-明细报表-全部导出
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public DataTable GetAllTimeDetailReport(string DeptCode, DateTime StartDate
          , DateTime EndDate, string State)
        {
            // Export overload: returns the whole first table with every column, or null when the
            // service gives null.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeDetailReport]");

            paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);
            paramList.Add("State", State, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return table;
        }


        /// <summary>
        /// 获取考勤统计-按天统计报表
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="DeptCode"></param>
        /// <param name="date"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetPageDataForTimeDayReport(string OperatorName, string DeptCode, DateTime date, string showfield)
        {
            // Any exception, from the service or from DeleteColumns, is swallowed and returned as
            // null, so null here means either no TabList or a failure.
            try
            {
                DataTable table = new DataTable();
                ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeDayReport]");

                paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
                paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
                // The whole DateTime, time part included, is sent as the report day.
                paramList.Add("Date", date, true, MADTL.QueryType.Equal);

                TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
                if (list != null && list.Count > 0)
                {
                    table = list.TableArray[0];
                }
                else if (list == null)
                {
                    return null;
                }

                return DeleteColumns(table, showfield);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取考勤统计-按月统计报表
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetPageDataForTimeMonthReport(string DeptCode, DateTime StartDate, string showfield)
        {
            // Errors become null, as in the day report.
            try
            {
                DataTable table = new DataTable();
                ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeMonthReport]");

                // DeptCode uses the three-argument Add without the boolean flag used elsewhere;
                // the two month bounds carry GreaterEqual and Less.
                paramList.Add("DeptCode", DeptCode, MADTL.QueryType.Equal);
                // Builds the first day of StartDate's month as text, e.g. month 3 of year Y gives
                // "Y-03-01"; the day and time of StartDate are ignored.
                paramList.Add("StartDate", StartDate.Year.ToString() + "-" + StartDate.Month.ToString().PadLeft(2, '0') + "-01", MADTL.QueryType.GreaterEqual);
                // AddMonths rolls month 12 into month 1 of the next year, so a December start
                // gives an end of the next year's first month, day 01, and Less keeps the range to
                // exactly one month.
                paramList.Add("EndDate", StartDate.AddMonths(1).Year.ToString() + "-" + StartDate.AddMonths(1).Month.ToString().PadLeft(2, '0') + "-01", MADTL.QueryType.Less);

                TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
                if (list != null && list.Count > 0)
                {
                    table = list.TableArray[0];
                }
                else if (list == null)
                {
                    return null;
                }

                return DeleteColumns(table, showfield);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取个人统计
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public DataTable GetTimeStatistics(string DeptCode, DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Personal statistics for a date range; any exception yields null.
            try
            {
                DataTable table = new DataTable();
                ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeStatistics]");

                // DeptCode is added without the flag, the two dates with it.
                paramList.Add("DeptCode", DeptCode, MADTL.QueryType.Equal);
                paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
                paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

                TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
                if (list != null && list.Count > 0)
                {
                    table = list.TableArray[0];
                }
                else if (list == null)
                {
                    return null;
                }

                return DeleteColumns(table, showfield);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取个人统计 - 分页数据
        /// </summary>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTimeStatistics(string DeptCode, DateTime StartDate, DateTime EndDate, int PageIndex, int PageSize)
        {
            // Paged overload: no try/catch here, so service exceptions reach the caller, and the
            // paging happens in memory over the full result.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeStatistics]");

            paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            // Paged rows keep every column, since no showfield applies.
            return GetPagedTable(table, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取汇总统计
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTimeCollect(string OperatorName, string DeptCode, DateTime StartDate, DateTime EndDate, int PageIndex, int PageSize)
        {
            // Summary report, paged in memory; dates are formatted as yyyy-MM-dd, so their time
            // parts are dropped and the text does not depend on culture.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_TimeCollectReport]");

            paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
            paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
            paramList.Add("StartDate", StartDate.ToString("yyyy-MM-dd"), true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate.ToString("yyyy-MM-dd"), true, MADTL.QueryType.Equal);

            // Runs through Time_WorkRecordBLL, while the showfield overload below uses
            // Access_DpuesBLL for the same procedure.
            TabList list = ServiceFactory.Time_WorkRecordBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return GetPagedTable(table, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取汇总统计
        /// </summary>
        /// <param name="OperatorName"></param>
        /// <param name="DeptCode"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="showfield"></param>
        /// <returns></returns>
        public DataTable GetTimeCollect(string OperatorName, string DeptCode, DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Non-paged summary: the unbracketed procedure name, Access_DpuesBLL, and null on any
            // exception.
            try
            {
                DataTable table = new DataTable();
                ParamsList paramList = new ParamsList("mp_WEB_TimeCollectReport");

                paramList.Add("OperatorName", OperatorName, true, MADTL.QueryType.Equal);
                paramList.Add("DeptCode", DeptCode, true, MADTL.QueryType.Equal);
                // The same yyyy-MM-dd formatting as the paged overload.
                paramList.Add("StartDate", StartDate.ToString("yyyy-MM-dd"), true, MADTL.QueryType.Equal);
                paramList.Add("EndDate", EndDate.ToString("yyyy-MM-dd"), true, MADTL.QueryType.Equal);


                TabList list = ServiceFactory.Access_DpuesBLL.GetMutilTableBySproc(paramList);
                if (list != null && list.Count > 0)
                {
                    table = list.TableArray[0];
                }
                else if (list == null)
                {
                    return null;
                }

                return DeleteColumns(table, showfield);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 设备状态(和线路、DPU、设备组合查询，只读)
        /// </summary>
        /// <param name="Type">1-和线路、2、线路和DPU、3或多,单值查询则传-1</param>
        /// <param name="LineID"></param>
        /// <param name="DPUID"></param>
        /// <param name="DotID"></param>
        /// <returns></returns>
        public DataTable GetTimeDots_Operate(int Type, int LineID, int DPUID, int DotID)
        {
            // All four values are sent on every call; which of them the procedure uses depends on
            // Type.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_TimeDots_Operate]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("LineID", LineID, true, MADTL.QueryType.Equal);
            paramList.Add("DPUID", DPUID, true, MADTL.QueryType.Equal);
            paramList.Add("DotID", DotID, true, MADTL.QueryType.Equal);

            // Null or empty results give the empty table, never null.
            TabList list = ServiceFactory.Time_DotsBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            return result;
        }
        #endregion


        #region 时间模块

        /// <summary>
        /// 考勤外勤管理
        /// </summary>
        /// <returns></returns>
        public DataTable GetTimeAffair_Operate(int Type, int AffairID,
             int AffairStateID, string deptcode, int PersonnelID, DateTime RangeDate,
              DateTime StartDateTime, DateTime EndDateTime, decimal CountHours,
            string Assessor, DateTime UpdateDate, string OPName, string Remark)
        {

            // Type goes to proc_WEB_TimeAffair_Edit together with every field, so one method
            // serves each edit mode the procedure supports. The DateTime values are sent without
            // normalisation, so DateTime.MinValue reaches the procedure unchanged.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_TimeAffair_Edit]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("AffairID", AffairID, true, MADTL.QueryType.Equal);
            paramList.Add("AffairStateID", AffairStateID, true, MADTL.QueryType.Equal);
            paramList.Add("DeptCode", deptcode, true, MADTL.QueryType.Equal);
            paramList.Add("PersonnelID", PersonnelID, true, MADTL.QueryType.Equal);
            paramList.Add("RangeDate", RangeDate, true, MADTL.QueryType.Equal);
            paramList.Add("StartDateTime", StartDateTime, true, MADTL.QueryType.Equal);
            paramList.Add("EndDateTime", EndDateTime, true, MADTL.QueryType.Equal);
            paramList.Add("CountHours", CountHours, true, MADTL.QueryType.Equal);
            paramList.Add("Assessor", Assessor, true, MADTL.QueryType.Equal);
            paramList.Add("UpdateDate", UpdateDate, true, MADTL.QueryType.Equal);
            paramList.Add("OPName", OPName, true, MADTL.QueryType.Equal);
            paramList.Add("Remark", Remark, true, MADTL.QueryType.Equal);


            // This ServiceFactory member is Time_Affairs, without the BLL suffix the others carry.
            TabList list = ServiceFactory.Time_Affairs.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            return result;
        }

        /// <summary>
        /// 考勤外勤管理 删除
        /// </summary>
        /// <param name="AffairID_xml"></param>
        /// <returns></returns>
        public int GetTimeAffair_Delete(string AffairID_xml)
        {

            // Sends the affair IDs to proc_WEB_TimeAffair_Del as one string parameter.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_TimeAffair_Del]");

            paramList.Add("AffairID_xml", AffairID_xml, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Time_Affairs.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            // Returns 0 whenever no exception is thrown, whatever the procedure reported.
            return 0;
        }

        /// <summary>
        /// 考勤节假日管理
        /// </summary>
        /// <returns></returns>
        public DataTable GetTimeHolidays_Edit(int Type, int HolidayID,
             string HolidayCode, string HolidayName, DateTime HolidayDate,
             DateTime HolidayDateEnd, int HolidayFor, decimal HolidayMultiple, int HolidayType,
              DateTime UpdateDate, string OPName, string Remark)
        {

            // Holiday add or edit chosen by Type; HolidayMultiple is a decimal and every value
            // passes through unchanged.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_TimeHolidays_Edit]");
            paramList.Add("Type", Type, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayID", HolidayID, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayCode", HolidayCode, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayName", HolidayName, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayDate", HolidayDate, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayDateEnd", HolidayDateEnd, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayFor", HolidayFor, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayMultiple", HolidayMultiple, true, MADTL.QueryType.Equal);
            paramList.Add("HolidayType", HolidayType, true, MADTL.QueryType.Equal);
            paramList.Add("UpdateDate", UpdateDate, true, MADTL.QueryType.Equal);
            paramList.Add("OPName", OPName, true, MADTL.QueryType.Equal);
            paramList.Add("Remark", Remark, true, MADTL.QueryType.Equal);


            // First table of the result, or an empty one when the service gives null or nothing.
            TabList list = ServiceFactory.Time_HolidaysBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            return result;
        }

        /// <summary>
        /// 考勤节假日管理 删除
        /// </summary>
        /// <param name="holidaysID"></param>
        /// <returns></returns>
        public DataTable GetTimeHolidays_Del(string holidaysID)
        {

            // The holidaysID argument is sent under the name Xml_HolidayID.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_TimeHolidays_Del]");

            paramList.Add("Xml_HolidayID", holidaysID, true, MADTL.QueryType.Equal);


            TabList list = ServiceFactory.Time_HolidaysBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            return result;
        }

        #endregion

        #region 报警

        /// <summary>
        /// 获取报警事件
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public DataTable GetIntrudeAlarmEventReport(DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Intrusion alarm events between two DateTimes; null from the service gives null,
            // otherwise the trimmed first table.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_IntrudeAlarmEvent]");

            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

            // The alarm reports share the Prosys_TransTroubleHisBLL entry point.
            TabList list = ServiceFactory.Prosys_TransTroubleHisBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取报警系统状态报表
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public DataTable GetIntrudeAlarmSystemStatusReport(DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Alarm system status report with the same contract as the event report.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_IntrudeAlarmSystemStatus]");

            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Prosys_TransTroubleHisBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取视频监控报表
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public DataTable Get_CCTV_VideoSurveillance(DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Video surveillance report; same date parameters and result handling.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_VideoSurveillance]");

            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Prosys_TransTroubleHisBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// 获取报警系统状态报表-报警集成服务
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public DataTable Get_Integration_Alarm(DateTime StartDate, DateTime EndDate, string showfield)
        {
            // Integration alarm report; same shape as the other alarm reports.
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_IntegrationAlarm]");

            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Prosys_TransTroubleHisBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }

            return DeleteColumns(table, showfield);
        }

        /// <summary>
        /// Alarm event query with an extra RecordType filter, run through
        /// Prosys_TransTroubleHisBLL, with the same null-or-trimmed contract as the other alarm
        /// reports.
        /// </summary>
        public DataTable qryAlarmEvent(DateTime StartDate, DateTime EndDate, int RecordType, string showfield)
        {
            DataTable table = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[mp_WEB_qryAlarmEvent]");
            paramList.Add("StartDate", StartDate, true, MADTL.QueryType.Equal);
            paramList.Add("EndDate", EndDate, true, MADTL.QueryType.Equal);
            paramList.Add("RecordType", RecordType, true, MADTL.QueryType.Equal);

            TabList list = ServiceFactory.Prosys_TransTroubleHisBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                table = list.TableArray[0];
            }
            else if (list == null)
            {
                return null;
            }
            return DeleteColumns(table, showfield);
        }
        #endregion


        #region 公共方法
        /// <summary>
        /// 隐藏不用的列
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="delcols"></param>
        /// <returns></returns>
        private DataTable DeleteColumns(DataTable dt, string delcols)
        {
            // Whatever the name suggests, the columns listed in delcols are kept and every other
            // column is removed from a copy. Matching is substring-based on the whole delcols
            // text, so a column named ID stays whenever PersonnelID is listed.
            DataTable result = new DataTable();

            // A null or row-less input returns this new table with no columns, so an empty result
            // loses its schema; a null delcols throws NullReferenceException once there are rows.
            if (dt != null && dt.Rows.Count > 0)
            {
                // Copy gives a separate table with schema and rows, so removals never touch dt,
                // and indexing dt.Columns stays stable while the columns of result shrink.
                result = dt.Copy();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (!delcols.Contains(dt.Columns[i].ColumnName))
                    {
                        result.Columns.Remove(dt.Columns[i].ColumnName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 报表分页生成
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetPagedTable(DataTable dt, int pageIndex, int pageSize)
        {
            // dt must not be null, because Clone is called on it before any null test.
            InfoFacadePageingUnit result = new InfoFacadePageingUnit();
            // The clone has dt's columns and no rows; page rows are added to it below.
            DataTable reDT = dt.Clone();

            // A zero page index means page 1 and a zero page size means 10; negative values are
            // not adjusted.
            pageIndex = pageIndex == 0 ? 1 : pageIndex;
            pageSize = pageSize == 0 ? 10 : pageSize;

            if (dt != null && dt.Rows.Count > 0)
            {
                result.TotalRecord = dt.Rows.Count;
                // Ceiling division: 25 rows with a page size of 10 gives 2 remainder 5, so 3
                // pages.
                result.TotalPage = dt.Rows.Count % pageSize == 0 ? dt.Rows.Count / pageSize : dt.Rows.Count / pageSize + 1;
            }
            else return result;
            // When everything fits on one page, dt itself is returned, not a copy, and pageIndex
            // is ignored.
            if (dt.Rows.Count <= pageSize)
            {
                result.TotalPage = 1;
                result.ResultDataTable = dt;
                return result;
            }

            // For page 3 of size 10, startIndex is 20 and endIndex 30, clamped below to 25 rows,
            // so rows 20 to 24 are copied.
            int startIndex = (pageIndex - 1) * pageSize;
            int endIndex = pageIndex * pageSize;

            endIndex = endIndex > dt.Rows.Count ? dt.Rows.Count : endIndex;

            // A page past the end gives a null ResultDataTable while TotalRecord and TotalPage
            // stay set.
            if (startIndex >= dt.Rows.Count)
            {
                result.ResultDataTable = null;
                return result;
            }

            for (int i = startIndex; i < endIndex; i++)
            {
                // ItemArray copies the row's values into the clone, whose columns match dt.
                reDT.Rows.Add(dt.Rows[i].ItemArray);
            }

            result.ResultDataTable = reDT;
            return result;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// Reads Basic_SysRef rows by RefName through Access_LinesBLL; callers read
        /// Rows[0]["refValue"], so the first row wins when a name occurs twice.
        /// </summary>
        public DataTable GetSysRef(string refname)
        {
            DataTable result = new DataTable();
            QueryModel paramList = new QueryModel("dbo.Basic_SysRef");
            paramList.Add("RefName", refname, MADTL.QueryType.Equal);

            // The return value of GetData replaces the new table above, so a null from the service
            // reaches the caller, whose null checks then apply the defaults.
            result = ServiceFactory.Access_LinesBLL.GetData(paramList);

            return result;

        }


        #endregion


        #region 高级功能

        /// <summary>
        /// 验证是否是支持高级功能的服务器
        /// </summary>
        /// <returns></returns>
        public DataTable GetValidateSupportWebServer()
        {
            // Runs proc_WEB_ValidateSupportWebServer with no parameters through
            // Basic_OperatorsBLL; an empty table covers both a null and an empty TabList.
            DataTable result = new DataTable();
            ParamsList paramList = new ParamsList("[dbo].[proc_WEB_ValidateSupportWebServer]");
            TabList list = ServiceFactory.Basic_OperatorsBLL.GetMutilTableBySproc(paramList);
            if (list != null && list.Count > 0)
            {
                result = list.TableArray[0];
            }

            return result;
        }

        #endregion

    }
}
