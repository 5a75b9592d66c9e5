/*
 * Wraps parking stored procedures and table queries behind methods that each return one DataTable.
 * Most methods name a stored procedure in a ParamsList and add its parameters. They run it through
 * ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc and keep the first table of the
 * result; a null table list comes back as null. Report methods that take a showfield string pass
 * that table through DeleteColumns, which keeps only the listed columns and returns null when
 * there are no rows. UpdateCard also reads two settings through GetSysRef and derives the card's
 * split numbers and hex form before calling its procedure. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MADTL;
using MADTL.ORM;
using MADTL.UI;

namespace Integration.Business.Facade.BLL
{
    ///<summary>
    /// 停车场BLL类
    /// </summary>
    public class ParkCommonBLL
    {

        /// <summary>
        /// 充值统计表
        /// </summary>
        /// <param name="sDate"></param>
        /// <param name="eDate"></param>
        /// <returns></returns>
        public System.Data.DataTable ChargeStatistic(DateTime sDate, DateTime eDate)
        {
            // This empty table is what callers get when the procedure returns a non-null but empty
            // table list; a null list is returned as null instead, so callers must handle both
            // cases.
            System.Data.DataTable data = new DataTable();
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_ParkCashStat]");
            // The parameters are named sDate and eDate here, while the other date-range procedures
            // in this class take StartDate and EndDate; each name must match the procedure's own
            // parameter name.
            parList.Add("sDate", sDate, true);
            parList.Add("eDate", eDate, true);
            // Every procedure call in this class goes through Basic_OperatorWorkListBLL, whatever
            // the report. Only the first table of the returned list is used, and any further
            // tables are ignored.
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return data;
        }
        /// <summary>
        /// 发卡统计表
        /// </summary>
        /// <param name="sDate"></param>
        /// <param name="eDate"></param>
        /// <returns></returns>
        public System.Data.DataTable CardNumStatistic(DateTime sDate, DateTime eDate)
        {
            System.Data.DataTable data = new DataTable();
            // Same flow as ChargeStatistic, but the full table is returned with all its columns;
            // the showfield overload further down filters them.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_CardNumStatistic]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return data;
        }
        /// <summary>
        /// 充值统计表
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable ChargeStatistic(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // Runs the same procedure with the same parameters as the two-argument
            // ChargeStatistic; only the column filtering at the end differs.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_ParkCashStat]");
            parList.Add("sDate", sDate, true);
            parList.Add("eDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            // Unlike the two-argument version, an empty result ends as null here, because
            // DeleteColumns returns null for a table with no rows.
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 工作量统计表
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable WorkStatistic(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // The date range goes in as StartDate and EndDate, and the result is cut down to the
            // columns named in showfield.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_OperatorWorkList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 发卡记录
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable IssueCardRecord(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_IssueCardList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 计时充值记录
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable FillCardRecord(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // The record reports from here on differ only in the procedure they name; all share
            // the StartDate/EndDate parameters and the DeleteColumns filter.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_FcashList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 包月充值记录
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable MonthCardRecord(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // Identical flow to FillCardRecord; only the procedure name differs.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_McashList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 更换卡片记录
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable UpdateCardRecord(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_UpdateCardList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 票卡销毁记录
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable DeleteCardRecord(DateTime sDate, DateTime eDate,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_DeleteCardList]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 发卡统计
        /// </summary>
        /// <param name="sDate">开始时间</param>
        /// <param name="eDate">结束时间</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable CardNumStatistic(DateTime sDate, DateTime eDate, string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // Same procedure and parameters as the two-argument CardNumStatistic, with the column
            // filter applied.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_CardNumStatistic]");
            parList.Add("StartDate", sDate, true);
            parList.Add("EndDate", eDate, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 所有进出场记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="name">姓名</param>
        /// <param name="cardNo">卡号</param>
        /// <param name="cardType">卡类型</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="carType">车类型</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable AllInOrOutRecord(DateTime startDate, DateTime endDate, string name, string cardNo, int cardType, string carNum, int carType,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // The five filter values are passed through unchanged, including null strings and
            // whatever integers the caller supplies; this method does not interpret empty or zero
            // filters itself.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_TransitHis]");
            parList.Add("StartDate", startDate, true);
            parList.Add("EndDate", endDate, true);
            parList.Add("Name", name, true);
            parList.Add("CardNo", cardNo, true);
            parList.Add("CardType", cardType, true);
            parList.Add("CarNum", carNum, true);
            parList.Add("CarType", carType, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 临时卡进出场记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="name">姓名</param>
        /// <param name="cardNo">卡号</param>
        /// <param name="cardType">卡类型</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="carType">车类型</param>
        /// <param name="showfield">显示字段</param>
        /// <returns></returns>
        public System.Data.DataTable TempCardInOrOutRecord(DateTime startDate, DateTime endDate, string name, string cardNo, int cardType, string carNum, int carType,string showfield)
        {
            System.Data.DataTable data = new DataTable();
            // Reads dbo.Park_TransitHis through a QueryModel instead of a stored procedure. All
            // seven values, the two dates included, are added with QueryType.Equal.
            QueryModel market = new QueryModel("dbo.Park_TransitHis");
            market.Add("StartDate", startDate, QueryType.Equal);
            market.Add("EndDate", endDate, QueryType.Equal);
            market.Add("Name", name, QueryType.Equal);
            market.Add("CardNo", cardNo, QueryType.Equal);
            market.Add("CardType", cardType, QueryType.Equal);
            market.Add("CarNum", carNum, QueryType.Equal);
            market.Add("CarType", carType, QueryType.Equal);

            // GetData's result is not checked for null here; DeleteColumns itself returns null for
            // a null or row-less table.
            data = ServiceFactory.Basic_OperatorWorkListBLL.GetData(market);

            return DeleteColumns(data, showfield);
        }
        /// <summary>
        /// 获取员工车信息
        /// </summary>
        /// <param name="InField"></param>
        /// <param name="IsExpire"></param>
        /// <param name="DeptCode"></param>
        /// <param name="GroupID"></param>
        /// <param name="CardType"></param>
        /// <returns></returns>
        public System.Data.DataTable PersonnelCarInfo(bool InField, bool IsExpire, string DeptCode, int GroupID, int CardType)
        {
            System.Data.DataTable data = new DataTable();
            // These parameters are added with QueryType.Equal as the third argument, where the
            // other procedure calls pass true. The result is returned without column filtering.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_Personnel]");
            parList.Add("InField", InField, QueryType.Equal);
            parList.Add("IsExpire", IsExpire, QueryType.Equal);
            parList.Add("DeptCode", DeptCode, QueryType.Equal);
            parList.Add("GroupID", GroupID, QueryType.Equal);
            parList.Add("CardType", CardType, QueryType.Equal);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }
            return data;
        }
        /// <summary>
        /// 更新卡信息
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="UpdateType">换卡类型</param>
        /// <param name="UpdateFee">换卡费用</param>
        /// <param name="OLDCardNO">旧卡卡号</param>
        /// <param name="CardNO">新卡卡号</param>
        /// <param name="HostName">操作主机</param>
        /// <param name="OPName">操作员姓名</param>
        /// <returns></returns>
        public System.Data.DataTable UpdateCard(int PersonnelID, int UpdateType,decimal UpdateFee, long OLDCardNO, long CardNO, string HostName, string OPName)
        {
            string CardZN = string.Empty;
            string CardID = string.Empty;
            string CardHex = string.Empty;
            System.Data.DataTable data = new DataTable();
            // Only PersonnelID and OldCardNo are added up front. NewCardNo is added inside the
            // branch chosen by the Wiegand length, so for a length other than 32, 40 or 64 the
            // procedure gets no NewCardNo, and CardZN, CardID and CardHex stay empty.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_UpdateCard]");
            parList.Add("PersonnelID", PersonnelID, true);
            parList.Add("OldCardNo", OLDCardNO, true);
            // These defaults hold when the settings lookups return no rows. wgnfaciCode is never
            // overridden; it only supplies the single "1" that the padding below extends into a
            // bit mask.
            int wgnCardNo = 32; //韦根位数（高频26位或32位,卡片必须32位）
            int wgnsiteCode = 16;   //韦根站点号长度
            int wgnfaciCode = 1;    //韦根设施代号
            //处理高频
            System.Data.DataTable syswgnCardNo = GetSysRef("CardNumberBis");  //获取参数
            System.Data.DataTable syswgnsiteCode = GetSysRef("WiegandCardIDLength");  //获取参数
            if (syswgnCardNo != null && syswgnCardNo.Rows.Count > 0)
            {
                wgnCardNo = int.Parse(syswgnCardNo.Rows[0]["refValue"].ToString());
            }
            if (syswgnsiteCode != null && syswgnsiteCode.Rows.Count > 0)
            {
                wgnsiteCode = int.Parse(syswgnsiteCode.Rows[0]["refValue"].ToString());
            }
            if (wgnCardNo == 32)
            {
                parList.Add("NewCardNo", CardNO.ToString(),true);
                // CardHex is the number in uppercase hex padded to eight digits, so 123456789
                // gives "075BCD15"; LeftTrimString strips the leading zeros before it is sent.
                CardHex = Convert.ToString(CardNO, 16).PadLeft(8, '0').ToUpper();
                // The site mask is wgnsiteCode ones read as binary, 0xFFFF with the default 16, so
                // CardID keeps the low bits: 123456789 & 0xFFFF = 52501. The card number is
                // re-parsed from its decimal text, so it must fit in a UInt32, or Convert.ToUInt32
                // throws OverflowException.
                CardID = (Convert.ToUInt32(wgnfaciCode.ToString().PadLeft(wgnsiteCode, '1'), 2) & Convert.ToUInt32(CardNO.ToString().PadLeft(10, '0'))).ToString();
                // The zone mask is (32 minus wgnsiteCode) ones followed by zeros up to 32 bits,
                // 0xFFFF0000 by default. The AND keeps only the high bits in place, and the result
                // is written out as a binary string.
                CardZN = Convert.ToString((Convert.ToUInt32(wgnfaciCode.ToString().PadLeft(wgnCardNo - wgnsiteCode, '1').PadRight(wgnCardNo, '0'), 2) & Convert.ToUInt32(CardNO.ToString().PadLeft(10, '0'))), 2);
                // Dropping the last 16 binary digits shifts the high part down: for 123456789 the
                // masked value 0x075B0000 becomes 0x075B, so CardZN is "1883". When the high bits
                // are all zero the string is just "0" and is kept as it is.
                if (CardZN.Length > 16)
                {
                    CardZN = Convert.ToUInt32(CardZN.Substring(0, CardZN.Length - 16), 2).ToString();
                }
            }
            else if (wgnCardNo == 40)
            {
                // In the 40-bit case the values are handled as Int64, and CardHex is padded to ten
                // hex digits.
                parList.Add("NewCardNo", CardNO.ToString(), true);
                CardHex = Convert.ToString(CardNO, 16).PadLeft(10, '0').ToUpper();
                // CardID is again CardNO ANDed with wgnsiteCode low ones, which is 0xFFFF by
                // default.
                CardID = (Convert.ToInt64(wgnfaciCode.ToString().PadLeft(wgnsiteCode, '1'), 2) & Convert.ToInt64(CardNO.ToString().PadLeft(13, '0'))).ToString();
                // The zone mask here is (40 minus wgnsiteCode) ones followed by zeros up to 40
                // bits, so 24 ones and 16 zeros by default.
                CardZN = Convert.ToString((Convert.ToInt64(wgnfaciCode.ToString().PadLeft(wgnCardNo - wgnsiteCode, '1').PadRight(wgnCardNo, '0'), 2) & Convert.ToInt64(CardNO.ToString().PadLeft(10, '0'))), 2);
                // Here the last six binary digits are removed before the rest is parsed, so CardZN
                // equals the masked value shifted right by six. With the default masks, CardNO
                // 65536 gives 1024.
                if (CardZN.Length > 6)
                {
                    CardZN = Convert.ToInt64(CardZN.Substring(0, CardZN.Length - 6), 2).ToString();
                }
            }
            else if (wgnCardNo == 64)
            {
                parList.Add("NewCardNo", CardNO.ToString(), true);
                // In the 64-bit case CardZN is the first eight of sixteen hex digits read as a
                // number (the high 32 bits) and CardID is the last eight (the low 32 bits). For
                // example, CardNO 4294967297 (0x100000001) gives CardZN "1" and CardID "1";
                // wgnsiteCode is not used.
                CardHex = Convert.ToString(CardNO, 16).PadLeft(16, '0').ToUpper();
                CardZN = Convert.ToInt64(CardHex.Substring(0, 8), 16).ToString().ToUpper();
                CardID = Convert.ToInt64(CardHex.Substring(8, 8), 16).ToString().ToUpper();
            }
            // These values are added after the branch, so they are sent for every Wiegand length,
            // and they are empty when no branch matched.
            parList.Add("CardZN", CardZN, true);
            parList.Add("CardID", CardID, true);
            // CardHex is sent without its leading zeros.
            parList.Add("CardHex", LeftTrimString(CardHex, "0"), true);
            parList.Add("UpdateType", UpdateType, true);
            parList.Add("UpdateFee", UpdateFee, true);
            parList.Add("HostName", HostName, true);
            parList.Add("OPName", OPName, true);

            // The procedure's first result table is returned without column filtering, and a null
            // table list gives null.
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);

            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }

            return data;
        }
        /// <summary>
        /// 去除首位字符
        /// </summary>
        /// <param name="strSource">源字符串</param>
        /// <param name="strValue">要去除的字符</param>
        /// <returns></returns>
        private string LeftTrimString(string strSource, string strValue)
        {
            // Strips leading characters one at a time by recursion, checking each first character
            // against "0", so "075BCD15" becomes "75BCD15". The recursion depth equals the number
            // of leading zeros.
            string strReturn = string.Empty;
            // The length check stops the recursion once the string has been used up.
            if (strSource.Length > 0 && strSource.Substring(0, 1) == "0")
            {
                strReturn = LeftTrimString(strSource.Substring(1), strValue);
            }
            else
            {
                strReturn = strSource;
            }
            return strReturn;
        }
        /// <summary>
        /// 计时充值
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="CardNO">卡号</param>
        /// <param name="Cash">充值金额</param>
        /// <param name="Buydatefrom">开始时间</param>
        /// <param name="Buydateto">结束时间</param>
        /// <param name="HostName">操作机器名</param>
        /// <param name="OPName">操作员名称</param>
        /// <returns></returns>
        public System.Data.DataTable FCash(int PersonnelID, long CardNO, decimal Cash, DateTime Buydatefrom, DateTime Buydateto, string Notes, string HostName, string OPName)
        {
            string CardZN = string.Empty;
            string CardID = string.Empty;
            string CardHex = string.Empty;
            System.Data.DataTable data = new DataTable();
            // The card number is sent as decimal text; the amount, purchase period and notes go to
            // the procedure as given, with no checks here.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_Fcash]");
            parList.Add("PersonnelID", PersonnelID, true);
            parList.Add("CardNo", CardNO.ToString(), true);
            parList.Add("Cash", Cash, true);
            parList.Add("Buydatefrom", Buydatefrom, true);
            parList.Add("Buydateto", Buydateto, true);
            parList.Add("Notes", Notes, true);
            parList.Add("HostName", HostName, true);
            parList.Add("OPName", OPName, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }

            return data;
        }
        /// <summary>
        /// 包月充值
        /// </summary>
        /// <param name="PersonnelID">人员ID</param>
        /// <param name="CardNO">卡号</param>
        /// <param name="Cash">充值金额</param>
        /// <param name="Buydays">包月天数</param>
        /// <param name="Buydatefrom">开始时间</param>
        /// <param name="Buydateto">结束时间</param>
        /// <param name="HostName">操作机器名</param>
        /// <param name="OPName">操作员名称</param>
        /// <returns></returns>
        public System.Data.DataTable MCash(int PersonnelID, long CardNO, decimal Cash, int Buydays, DateTime Buydatefrom, DateTime Buydateto, string Notes, string HostName, string OPName)
        {
            string CardZN = string.Empty;
            string CardID = string.Empty;
            string CardHex = string.Empty;
            System.Data.DataTable data = new DataTable();
            // Same as FCash plus Buydays; the day count is passed as given and is not compared
            // here with the span from Buydatefrom to Buydateto.
            ParamsList parList = new ParamsList("[dbo].[proc_WEB_Park_Mcash]");
            parList.Add("PersonnelID", PersonnelID, true);
            parList.Add("CardNo", CardNO.ToString(), true);
            parList.Add("Cash", Cash, true);
            parList.Add("Buydays", Buydays, true);
            parList.Add("Buydatefrom", Buydatefrom, true);
            parList.Add("Buydateto", Buydateto, true);
            parList.Add("Notes", Notes, true);
            parList.Add("HostName", HostName, true);
            parList.Add("OPName", OPName, true);
            TabList tabList = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(parList);
            if (tabList != null && tabList.Count > 0)
            {
                data = tabList.TableArray[0];
            }
            else if (tabList == null)
            {
                return null;
            }

            return data;
        }
        /// <summary>
        /// 只返回传入的字段列集
        /// </summary>
        /// <param name="dt">源DataTable</param>
        /// <param name="delcols">源字段名称集合，用逗号分隔</param>
        /// <returns></returns>
        private DataTable DeleteColumns(DataTable dt, string delcols)
        {
            // dtt stays null when the source is null or has no rows, so a table that has columns
            // but no rows also comes back as null.
            DataTable dtt = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Columns are removed from a copy, so the table passed in keeps all its columns.
                dtt = dt.Copy();
                // Looping over the source's columns while removing from the copy by name keeps the
                // index i valid; removing from the table being iterated would shift later columns
                // down and skip one.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // The test searches the whole delcols string for the column name as a
                    // substring rather than splitting it on commas. A column is kept when its name
                    // appears anywhere in it, so column "Card" is kept if delcols is
                    // "CardNo,Name". A null delcols throws when there are rows.
                    if (!delcols.Contains(dt.Columns[i].ColumnName))
                    {
                        dtt.Columns.Remove(dt.Columns[i].ColumnName);
                    }
                }
            }
            return dtt;
        }
        /// <summary>
        /// 获取高级参数
        /// </summary>
        /// <param name="refname"></param>
        /// <returns></returns>
        public System.Data.DataTable GetSysRef(string refname)
        {
            System.Data.DataTable data = new DataTable();
            // Reads the rows of dbo.Basic_SysRef whose RefName equals refname, through
            // Access_LinesBLL. UpdateCard takes refValue from the first row and keeps its own
            // default when the result is null or empty.
            QueryModel markket = new QueryModel("dbo.Basic_SysRef");
            markket.Add("RefName", refname, QueryType.Equal);
            data = ServiceFactory.Access_LinesBLL.GetData(markket);
            return data;
        }
    }
}
