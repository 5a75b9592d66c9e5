/*
 * Exposes access-control operations as ASMX web methods: storing fingerprint templates, pushing
 * fingerprints to a controller, maintaining security groups with their door and floor items,
 * granting door ATG rights to people and departments, and reading those rights back. Every method
 * takes the same path: it logs its input (QryPersonnelAccessDoorList does not), sets the
 * business-layer connection string from configuration, and checks the service-enabled flag and the
 * ValidateMD5 result. It may then check the operator's rights, calls ServiceFactory.CommQueryBLL,
 * maps the result to an ErrCode/ErrMsg pair and returns a hand-built Integration XML string. Write
 * methods that succeed then call further download or apply methods of this partial class, whose
 * results are not inspected.
 */
using Integration.Interface.WebService.ServiceBLL;
using MADTL.ORM;
using MADTL.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.Services;
using System.Security.Cryptography;
using System.Configuration;
using LitJson;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        /// <summary>
        /// 设置用户门禁指纹
        /// </summary>
        [WebMethod]
        public string EnterPersonnelFPInfo(string AppKey, string TimeStamp, int Model, int PersonnelID, int AuthMode, int AdminLevel, bool UseCardPIN, string FPPIN, int SecurityLevel, byte FingerNum, byte[] FingerData, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // The PIN is written as "***" when present and as empty otherwise, so its value never
            // reaches the log; FingerData is not logged at all, while AppKey and ValidCode are
            // written as received.
            ErrorLog.Write("EnterPersonnelFPInfo,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，Model:" + Model.ToString() + "，PersonnelID:" + PersonnelID.ToString() + "，AuthMode:" + AuthMode.ToString() + "，AdminLevel:" + AdminLevel.ToString() + "，UseCardPIN:" + UseCardPIN.ToString() + "，FPPIN:" + (string.IsNullOrEmpty(FPPIN) ? "" : "***") + ",SecurityLevel:" + SecurityLevel.ToString() + ",FingerNum:" + FingerNum.ToString() + ",ValidCode：" + ValidCode);
            // AppSettings returns null for a missing ConnectString key, so Trim would throw a
            // NullReferenceException before any validation; the call runs on every request, ahead
            // of the first CommQueryBLL query.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            // ErrCode starts at "0", and each failing check overwrites it; the later steps run
            // only while it is still "0", so the first failure decides the reply.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            // The service-wide switch is checked first; when it is off, the reply is -99 and
            // nothing else runs, not even the ValidCode check.
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // ValidateMD5 also yields the operator name used by the permission check below; a
                // false result gives -2 in this method.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    DataTable dtDepartments = null;
                    // The department-rights lookup applies only when AppKey is non-blank and the
                    // operator is not the configured super user; the name comparison ignores case
                    // because both sides are upper-cased.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // Rights count as granted only when the result holds at least one table
                        // and its first table has at least one row; a null result, no tables or
                        // zero rows all give -3.
                        TabList resultDept = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (resultDept != null && resultDept.Count > 0 && resultDept.TableArray[0].Rows.Count > 0)
                        {
                            dtDepartments = resultDept.TableArray[0];
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：you don't have permission to get departments.";
                        }
                    }

                    if (ErrCode == "0")
                    {

                        // The person must have card rows: GetCardInfos is called with the ID and
                        // an empty second argument, and a null or empty table gives -1 "no card
                        // data" before any fingerprint work.
                        DataTable dtPerisonDeptCardInfo = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");
                        if (dtPerisonDeptCardInfo != null && dtPerisonDeptCardInfo.Rows.Count > 0)
                        {
                            // Only Model 5 builds and stores data; every other value, including 0
                            // to 4, breaks out with ErrCode still "0" and an empty ErrMsg, so the
                            // caller gets a success code with nothing saved.
                            switch (Model.ToString())
                            {
                                case "0":
                                    break;
                                case "1":
                                    break;
                                case "2":
                                    break;
                                case "3":
                                    break;
                                case "4":
                                    break;
                                case "5":
                                    // The header length counts a 12-byte header plus 512 bytes per
                                    // finger; for FingerNum 2, length is 12 + 1024 = 1036.
                                    int length = 12 + 512 * FingerNum;
                                    int fingerinfolength = 512;
                                    byte reservedbyte1 = 0;
                                    // The header's last four bytes are FingerNum, a zero byte, the
                                    // constant 1 in fpts and another zero byte, in that order.
                                    byte fpts = 1;
                                    byte reservedbyte2 = 0;
                                    byte[] finger_fi = new byte[512 * FingerNum];
                                    // The capacity equals length, so the list does not grow when
                                    // FingerData is exactly 512 bytes per finger.
                                    List<byte> list = new List<byte>(12 + 512 * FingerNum);
                                    // BitConverter writes in the host's byte order, which is
                                    // little-endian on common hosts: 1036 (0x040C) becomes 0C 04
                                    // 00 00, and 512 becomes 00 02 00 00.
                                    list.AddRange(BitConverter.GetBytes(length));
                                    list.AddRange(BitConverter.GetBytes(fingerinfolength));
                                    list.Add(FingerNum);
                                    list.Add(reservedbyte1);
                                    list.Add(fpts);
                                    list.Add(reservedbyte2);
                                    // FingerData is appended as sent, and its size is not checked;
                                    // the header's length field comes from FingerNum, so it
                                    // matches the real array size only when the caller sends
                                    // exactly 512 bytes per finger. A null FingerData makes
                                    // AddRange throw, and nothing here catches it.
                                    list.AddRange(FingerData);
                                    byte[] FPInfo = list.ToArray();
                                    // The person-level settings go to the business layer together
                                    // with the packed FPInfo; any non-null table counts as
                                    // success, and its contents are not read.
                                    DataTable dtReturn = ServiceFactory.CommQueryBLL.entPersonnelFPInfo(PersonnelID, AuthMode, AdminLevel, UseCardPIN, FPPIN, SecurityLevel, FingerNum, FPInfo);
                                    if (dtReturn != null)
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "message：succeed";
                                    }
                                    else
                                    {
                                        ErrCode = "-1";
                                        ErrMsg = "message：failure";
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // This branch is reached when the person has no card rows, not when
                            // storing fails.
                            ErrCode = "-1";
                            ErrMsg = "message：no card data";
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

            // The reply has only a Head element; ErrMsg comes from the fixed strings above.
            ReturnXML = "<Integration><EnterPersonnelFPInfo><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></EnterPersonnelFPInfo></Integration>";

            ErrorLog.Write("EnterPersonnelFPInfo,output:" + ReturnXML);

            return ReturnXML;
        }

        /// <summary>
        /// 将指纹数据下载到DPU或License
        /// </summary>
        [WebMethod]
        public string DownloadPersonnelFP(string AppKey, string TimeStamp, int PersonnelID, int LineID, int DpuID, byte[] CardATG, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // BitConverter.ToString renders the array as hyphen-separated hex, for example {1, 2,
            // 3} becomes "01-02-03"; a null CardATG throws here, before any check runs.
            ErrorLog.Write("DownloadPersonnelFP,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", CardATG:" + BitConverter.ToString(CardATG, 0) + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    DataTable dtDepartments = null;
                    // The same department-rights gate as in EnterPersonnelFPInfo: blank AppKey or
                    // the super user skips it, and other operators need at least one department
                    // row or get -3.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList resultDept = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (resultDept != null && resultDept.Count > 0 && resultDept.TableArray[0].Rows.Count > 0)
                        {
                            dtDepartments = resultDept.TableArray[0];
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：you don't have permission to get departments.";
                        }
                    }

                    if (ErrCode == "0")
                    {
                        // 判断ID是否存在
                        QueryModel q = new QueryModel("Access_StandalonePerson");
                        // Existence is checked in Access_StandalonePerson by personnelid instead
                        // of through card data; when no row matches, the reply still reads "no
                        // card data" with -1.
                        q.Add("personnelid", (object)PersonnelID);
                        DataTable Person = ServiceFactory.CommQueryBLL.GetData(q);
                        if (Person != null && Person.Rows.Count > 0)
                        {
                            // The byte array is folded into one int in which each byte value n
                            // adds 10^(n-1), so each value sets a decimal digit.
                            int cardatg = 0;
                            for (int i = 0; i < CardATG.Length; i++)
                            {
                                // "1".PadRight(n, '0') yields "1" for n of 0 or 1 and a 1 followed
                                // by n-1 zeros otherwise; for {1, 2, 3} the sum is 1 + 10 + 100 =
                                // 111, and {2, 2} gives 20. A value of 11 or more gives a number
                                // past int's range, so int.Parse throws an OverflowException.
                                cardatg = cardatg + int.Parse("1".PadRight(int.Parse(CardATG[i].ToString()) , '0'));
                            }
                            // Any non-null table from the business call counts as success.
                            DataTable dtReturn = ServiceFactory.CommQueryBLL.DownloadPersonnelFP(PersonnelID, LineID, DpuID, cardatg);
                            if (dtReturn != null)
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";
                                // The controller download for the person runs only after success
                                // is set, and its outcome does not change the reply.
                                DownloadDPUByPersonnel(AppKey, PersonnelID);
                            }
                            else
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：failure";
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：no card data";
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

            // Same Head-only reply layout as EnterPersonnelFPInfo, under a DownloadPersonnelFP
            // element.
            ReturnXML = "<Integration><DownloadPersonnelFP><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></DownloadPersonnelFP></Integration>";

            ErrorLog.Write("DownloadPersonnelFP,output:" + ReturnXML);

            return ReturnXML;
        }

        /// <summary>
        /// 添加修改门禁组（获取所有门禁组）
        /// </summary>
        /// <param name="OperateType">0：增加 1：修改 2:删除 9：查询</param>
        [WebMethod]
        public string SetSecurityGroup(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, string SecurityGroupName, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // Concatenating a null SecurityGroupName writes nothing for that field, so logging
            // cannot fail on it.
            ErrorLog.Write("SetSecurityGroup,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，SecurityGroupName:" + SecurityGroupName  + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            // ReturnBody stays empty unless the business call reports error "0", so the Body
            // element is empty on every failure.
            string ReturnBody = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    // Here there is no per-department lookup: any non-blank AppKey whose operator
                    // is not the super user is refused with -3, so only the super user or a blank
                    // AppKey reaches the business call.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                    }

                    if (ErrCode == "0")
                    {
                        // OperateType is passed through unchecked; the XML doc lists 0 add, 1
                        // modify, 2 delete and 9 query.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetSecurityGroup(OperateType, SecurityGroupID, SecurityGroupName);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            // Only the first row is read; its "error" column is compared as text,
                            // so a numeric 0 and the string "0" map to the same case.
                            string er = dtReturn.Rows[0]["error"].ToString();
                            switch (er)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "message：success";
                                    // On success the body carries the SecurityGroupID from that
                                    // first row, such as
                                    // <Item><SecurityGroupID>7</SecurityGroupID></Item>, which
                                    // lets a caller read the ID after an add.
                                    ReturnBody = ReturnBody + "<Item><SecurityGroupID>" + dtReturn.Rows[0]["SecurityGroupID"].ToString() + "</SecurityGroupID></Item>";
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMsg = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMsg = "message：data not exists or this security group ID is in use!";
                                    break;
                                // Any other error value leaves ErrCode "0" and ErrMsg empty.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty table gives -1 "save failure".
                            ErrCode = "-1";
                            ErrMsg = "message：save failure";
                        }
                    }
                }
                else
                {
                    // A bad ValidCode gives -3 in this method, the same code as the permission
                    // refusal above, while the personnel methods use -2.
                    ErrCode = "-3";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // Unlike the other write methods, this reply always includes a Body element.
            ReturnXML = "<Integration><SetSecurityGroup><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ReturnBody + "</Body></SetSecurityGroup></Integration>";

            ErrorLog.Write("SetSecurityGroup,output:" + ReturnXML);

            return ReturnXML;
        }

        /// <summary>
        /// 添加修改删除门禁组明细ITEM（获取所有门禁组明细ITEM）
        /// </summary>
        /// <param name="OperateType">0：增加 1：修改 2:删除 9：查询</param>
        /// <param name="FloorID">与ATG二选一</param>
        [WebMethod]
        public string SetSecurityGroupItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DpuID, int DotID, int DoorATG, int FloorID, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // Both DoorATG and FloorID are logged, whichever of the two the caller meant to use.
            ErrorLog.Write("SetSecurityGroupItem,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + "，DotID:" + DotID.ToString() + "，DoorATG:" + DoorATG.ToString() + "，FloorID:" + FloorID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    // Same super-user-only gate as SetSecurityGroup.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                    }

                    if (ErrCode == "0")
                    {
                        // DoorATG and FloorID both go to the business layer unchanged; the
                        // documented "one or the other" rule is not checked here.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetSecurityGroupItem(OperateType, SecurityGroupID, LineID, DpuID, DotID, DoorATG, FloorID);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            string er = dtReturn.Rows[0]["error"].ToString();
                            switch (er)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "message：success";
                                    // After success, the group's controllers are updated by
                                    // calling DownloadDPUBySecurityGroup with the caller's own
                                    // AppKey, TimeStamp and ValidCode; its reply is discarded, and
                                    // ErrCode is already "0" before the call.
                                    DownloadDPUBySecurityGroup(AppKey, TimeStamp, SecurityGroupID, ValidCode);
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMsg = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    // Here -2 means only that the item does not exist, while
                                    // SetSecurityGroup also uses -2 when the group is in use.
                                    ErrMsg = "message：data not exists!";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A null or empty table from the item save gives -1 "save failure".
                            ErrCode = "-1";
                            ErrMsg = "message：save failure";
                        }
                    }
                }
                else
                {
                    // Bad ValidCode shares -3 with the permission refusal here too.
                    ErrCode = "-3";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // Head-only reply; the Body used by SetSecurityGroup is not included.
            ReturnXML = "<Integration><SetSecurityGroupItem><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetSecurityGroupItem></Integration>";

            ErrorLog.Write("SetSecurityGroupItem,output:" + ReturnXML);

            return ReturnXML;
        }

        /// <summary>
        /// 添加修改删除轿厢授权楼层项（获取所有轿厢授权楼层项）
        /// </summary>
        /// <param name="OperateType">0：增加 1：修改 2:删除 9：查询</param>
        [WebMethod]
        public string SetSecurityGroupFloorItem(string AppKey, string TimeStamp, int OperateType, int SecurityGroupID, int LineID, int DpuID, int DotID, int FloorID, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // Logged like SetSecurityGroupItem but without DoorATG, because floor items carry only
            // a FloorID.
            ErrorLog.Write("SetSecurityGroupFloorItem,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + "，DotID:" + DotID.ToString() + "，FloorID:" + FloorID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    // Same super-user-only gate as the other security-group methods.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        ErrCode = "-3";
                        ErrMsg = "message：you don't have permission to operate Access Security Groups.";
                    }

                    if (ErrCode == "0")
                    {
                        // The floor item is saved through its own business call, with the same
                        // error-column mapping as door items.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetSecurityGroupFloorItem(OperateType, SecurityGroupID, LineID, DpuID, DotID, FloorID);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            string er = dtReturn.Rows[0]["error"].ToString();
                            switch (er)
                            {
                                case "0":
                                    ErrCode = "0";
                                    ErrMsg = "message：success";
                                    // The same group-wide download follows a successful floor-item
                                    // change, again with the caller's credentials and with its
                                    // result ignored.
                                    DownloadDPUBySecurityGroup(AppKey, TimeStamp, SecurityGroupID, ValidCode);
                                    break;
                                case "-1":
                                    ErrCode = "-1";
                                    ErrMsg = "message：data already exists!";
                                    break;
                                case "-2":
                                    ErrCode = "-2";
                                    ErrMsg = "message：data not exists!";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            ErrCode = "-1";
                            ErrMsg = "message：save failure";
                        }
                    }
                }
                else
                {
                    // Bad ValidCode gives -3 here as well.
                    ErrCode = "-3";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }

            // Head-only reply under a SetSecurityGroupFloorItem element.
            ReturnXML = "<Integration><SetSecurityGroupFloorItem><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetSecurityGroupFloorItem></Integration>";

            ErrorLog.Write("SetSecurityGroupFloorItem,output:" + ReturnXML);

            return ReturnXML;
        }
        /// <summary>
        /// 设置人员ATG权限（单条）
        /// </summary>
        /// <param name="OperateType">1：增加 2：修改 3：删除</param>
        [WebMethod]
        public string SetPersonnelAccessDoorList(string AppKey, string TimeStamp, int OperateType, int PersonnelID, int LineID, int DpuID, int DotID, int DoorAccess, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // The log tag and the reply element use the spelling "SetPersonnelAccessDoorlist" with
            // a lowercase l, so clients must match that element name rather than the method name.
            ErrorLog.Write("SetPersonnelAccessDoorlist,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    DataTable dtDepartments = null;
                    DataRow[] drDepartment = null;

                    DataTable drOperatorsAccessRight = null;
                    DataRow[] drOperator = null;

                    // Operators other than the super user, with a non-blank AppKey, must hold a
                    // right to the exact line, DPU and dot being changed.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // The operator's dot rights come back as one table, which is filtered in
                        // memory below.
                        drOperatorsAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (drOperatorsAccessRight != null && drOperatorsAccessRight.Rows.Count > 0)
                        {
                            // DataTable.Select builds a filter such as "LineID=1 and DpuID=2 and
                            // DotID=5"; the values are ints, so each becomes a plain numeric
                            // literal.
                            drOperator = drOperatorsAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                            // No matching row means the operator lacks this dot, giving -3.
                            if (drOperator.Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this dot";
                            }
                        }
                        else
                        {
                            // A null or empty rights table also gives -3, so an operator with no
                            // rights at all is refused the same way.
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this dot";
                        }
                    }

                    if (ErrCode == "0")
                    {
                        DataTable dtAccessDoor1 = null;
                        // For a delete, the person's security-group details are read before
                        // SetPersonATGDetail is called, so any change that call makes is not
                        // reflected in dtAccessDoor1; the snapshot is later handed to
                        // AutoDownLoadDPUParameter.
                        if (OperateType == 3)
                        {
                            dtAccessDoor1 = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // OperateType is passed through; the XML doc lists 1 add, 2 modify and 3
                        // delete.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetPersonATGDetail(PersonnelID, LineID, DpuID, DotID, DoorAccess, OperateType);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            // The result row's "status" column is read as text; it is a different
                            // column from the "error" column used by the security-group calls.
                            string er = dtReturn.Rows[0]["status"].ToString();
                            if (er == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";
                                // An add or modify pushes the person's parameters with the fixed
                                // arguments 1 and null; every other OperateType that returns
                                // status "0" goes to the DPU branch with the snapshot, which is
                                // null unless OperateType was 3.
                                if (OperateType == 1 || OperateType == 2)
                                {
                                    //先单人授权
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                }
                                else
                                {
                                    // The delete branch passes the pre-change snapshot along with
                                    // the line and DPU of the removed right.
                                    AutoDownLoadDPUParameter(AppKey, PersonnelID, dtAccessDoor1, LineID, DpuID);
                                }
                            }
                            else if (er == "1")
                            {
                                // Status values map to ErrCode as -(status + 1): status 1 gives
                                // -2, 2 gives -3, up to 5 giving -6; the -2 and -3 codes overlap
                                // with the ValidCode and permission errors, and an unlisted status
                                // leaves ErrCode "0" with an empty message.
                                ErrCode = "-2";
                                ErrMsg = "message：person already have this access";
                            }
                            else if (er == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：person is not exist";
                            }
                            else if (er == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (er == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this dooratg is not exist";
                            }
                            else if (er == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：person don't have this access";
                            }
                        }
                        else
                        {
                            // A null or empty table gives -1.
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

            // The reply has only a Head element, under the lowercase-l element name noted above.
            ReturnXML = "<Integration><SetPersonnelAccessDoorlist><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetPersonnelAccessDoorlist></Integration>";
            ErrorLog.Write("SetPersonnelAccessDoorlist,output:" + ReturnXML);
            return ReturnXML;
        }

        /// <summary>
        /// 设置人员ATG权限（单条）
        /// </summary>
        /// <param name="OperateType">1：增加 2：修改 3：删除</param>
        [WebMethod]
        public string SetPersonnelAccessDoorByCode(string AppKey, string TimeStamp, int OperateType, string PersonnelCode, int LineID, int DpuID, int DotID, int DoorAccess, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // The log line includes ValidCode twice under two labels.
            ErrorLog.Write("SetPersonnelAccessDoorByCode,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，PersonnelCode:" + PersonnelCode + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString() + ", ValidCode:" + ValidCode + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            // -1 is the "not resolved" value; only an ID greater than zero lets the change run.
            int PersonnelID = -1;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    DataTable dtDepartments = null;
                    DataRow[] drDepartment = null;
                    DataTable drOperatorsAccessRight = null;
                    DataRow[] drOperator = null;
                    // Same dot-level rights gate as SetPersonnelAccessDoorList.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        drOperatorsAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (drOperatorsAccessRight != null && drOperatorsAccessRight.Rows.Count > 0)
                        {
                            drOperator = drOperatorsAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                            if (drOperator.Length == 0)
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

                    // The code is resolved to an ID among rows whose IsDelete is "0"; this lookup
                    // runs even after the permission check has failed, and only the first matching
                    // row is used.
                    QueryModel q1 = new QueryModel("Basic_Personnel");
                    q1.Add("PersonnelCode", (object)PersonnelCode);
                    q1.Add("IsDelete", (object)"0");
                    DataTable table = ServiceFactory.CommQueryBLL.GetData(q1);
                    if (table != null && table.Rows.Count > 0)
                    {
                        try
                        {
                            // A PersonnelID value that is not an int gives -7 "data exception",
                            // and the exception text is logged.
                            PersonnelID = int.Parse(table.Rows[0]["PersonnelID"].ToString());
                        }
                        catch (Exception ex)
                        {
                            ErrCode = "-7";
                            ErrMsg = "message：data exception!";
                            ErrorLog.Write("SetPersonnelAccessDoorByCode,ex:" + ex.Message);
                        }
                    }

                    // Both the error code and a resolved ID are required; when the code matches no
                    // live person, nothing runs and the reply carries ErrCode "0" with an empty
                    // ErrMsg.
                    if (ErrCode == "0" && PersonnelID > 0)
                    {
                        DataTable dtAccessDoor1 = null;
                        if (OperateType == 3)
                        {
                            // As in SetPersonnelAccessDoorList, the delete snapshot is taken
                            // before the change.
                            dtAccessDoor1 = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                        }
                        // From here on the flow matches SetPersonnelAccessDoorList, using the
                        // resolved ID.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetPersonATGDetail(PersonnelID, LineID, DpuID, DotID, DoorAccess, OperateType);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            string er = dtReturn.Rows[0]["status"].ToString();
                            if (er == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";
                                if (OperateType == 1 || OperateType == 2)
                                {
                                    //先单人授权
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                }
                                else
                                {
                                    AutoDownLoadDPUParameter(AppKey, PersonnelID, dtAccessDoor1, LineID, DpuID);
                                }
                            }
                            else if (er == "1")
                            {
                                // The status-to-ErrCode mapping is the same -(status + 1) scheme
                                // as SetPersonnelAccessDoorList.
                                ErrCode = "-2";
                                ErrMsg = "message：person already have this access";
                            }
                            else if (er == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：person is not exist";
                            }
                            else if (er == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (er == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this dooratg is not exist";
                            }
                            else if (er == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：person don't have this access";
                            }
                        }
                        else
                        {
                            // A null or empty table gives -1.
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

            // Here the reply element matches the method name exactly.
            ReturnXML = "<Integration><SetPersonnelAccessDoorByCode><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetPersonnelAccessDoorByCode></Integration>";
            ErrorLog.Write("SetPersonnelAccessDoorByCode,output:" + ReturnXML);
            return ReturnXML;
        }

        /// <summary>
        /// 设置部门ATG权限（单条）
        /// </summary>
        /// <param name="OperateType">1：增加 2：修改 3：删除</param>
        [WebMethod]
        public string SetDeptAccessDoorList(string AppKey, string TimeStamp, int OperateType, int DeptID, int LineID, int DpuID, int DotID, int DoorAccess, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // Logged the same way as the personnel variant, with DeptID in place of PersonnelID.
            ErrorLog.Write("SetDeptAccessDoorList,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，OperateType:" + OperateType.ToString() + "，DeptID:" + DeptID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + ", DotID:" + DotID.ToString() + ", DoorATG:" + DoorAccess.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    DataTable dtDepartments = null;
                    DataRow[] drDepartment = null;

                    DataTable drOperatorsAccessRight = null;
                    DataRow[] drOperator = null;

                    int PersonnelID = -1;

                    // Same dot-level rights gate as the personnel methods.
                    if (AppKey.Trim().Length > 0 && OperatorName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        drOperatorsAccessRight = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);
                        if (drOperatorsAccessRight != null && drOperatorsAccessRight.Rows.Count > 0)
                        {
                            drOperator = drOperatorsAccessRight.Select("LineID=" + LineID.ToString() + " and DpuID=" + DpuID.ToString() + " and DotID=" + DotID.ToString());
                            if (drOperator.Length == 0)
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

                    if (ErrCode == "0")
                    {
                        // The department right is written with the same OperateType codes as the
                        // personnel methods, 1, 2 and 3.
                        DataTable dtReturn = ServiceFactory.CommQueryBLL.SetDeptATGDetail(DeptID, LineID, DpuID, DotID, DoorAccess, OperateType);
                        if (dtReturn != null && dtReturn.Rows.Count > 0)
                        {
                            string er = dtReturn.Rows[0]["status"].ToString();
                            if (er == "0")
                            {
                                ErrCode = "0";
                                ErrMsg = "message：succeed";
                                // Any successful status, including one from a delete, re-applies
                                // the department's ATG by calling ApplyDeptATG with the caller's
                                // credentials and the fixed arguments true and 1; its reply is
                                // discarded.
                                ApplyDeptATG(AppKey, TimeStamp, DeptID, true, 1, ValidCode);
                            }
                            else if (er == "1")
                            {
                                // Same -(status + 1) mapping as the personnel methods, with
                                // department wording in the messages.
                                ErrCode = "-2";
                                ErrMsg = "message：department already have this access";
                            }
                            else if (er == "2")
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：department is not exist";
                            }
                            else if (er == "3")
                            {
                                ErrCode = "-4";
                                ErrMsg = "message：not exist this dot";
                            }
                            else if (er == "4")
                            {
                                ErrCode = "-5";
                                ErrMsg = "message：this dooratg is not exist";
                            }
                            else if (er == "5")
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：department don't have this access";
                            }
                        }
                        else
                        {
                            // A null or empty table gives -1.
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

            // Head-only reply under a SetDeptAccessDoorList element.
            ReturnXML = "<Integration><SetDeptAccessDoorList><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head></SetDeptAccessDoorList></Integration>";
            ErrorLog.Write("SetDeptAccessDoorList,output:" + ReturnXML);
            return ReturnXML;
        }

        /// <summary>
        /// 获取人员ATG权限信息
        /// </summary>
        [WebMethod]
        public string QryPersonnelAccessDoorList(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";
            // This method writes no input or output log line.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string ReturnBody = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // There is no operator-rights step after validation, so any caller who passes
                // ValidateMD5 can read the rights of any PersonnelID.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    // Each returned row describes one dot right for the person.
                    DataTable dtReturn = ServiceFactory.CommQueryBLL.GetPersonAccessDoorList(PersonnelID);
                    if (dtReturn != null && dtReturn.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtReturn.Rows.Count; i++)
                        {
                            // DirectFloorID and VisitFloorID are optional: the DataRow indexer
                            // throws an ArgumentException when a column is missing, and the empty
                            // catch leaves the field as an empty string instead of failing the
                            // row.
                            string directFloorId = string.Empty;
                            try
                            {
                                directFloorId = dtReturn.Rows[i]["DirectFloorID"].ToString();
                            }
                            catch
                            { }

                            string visitFloorId = string.Empty;
                            try
                            {
                                visitFloorId = dtReturn.Rows[i]["VisitFloorID"].ToString();
                            }
                            catch
                            { }
                            try
                            {
                                // One Item is built per row from LineID, DpuID, DotID and DoorATG,
                                // the last returned as DoorAccess; DBNull values become empty text
                                // through ToString.
                                ReturnBody = ReturnBody + "<Item><LineID>" + dtReturn.Rows[i]["LineID"].ToString() + "</LineID><DpuID>" + dtReturn.Rows[i]["DpuID"].ToString() + "</DpuID><DotID>" + dtReturn.Rows[i]["DotID"].ToString() + "</DotID><DoorAccess>" + dtReturn.Rows[i]["DoorATG"].ToString() + "</DoorAccess><DirectFloorID>" + directFloorId + "</DirectFloorID><VisitFloorID>" + visitFloorId + "</VisitFloorID></Item>";
                            }
                            catch (Exception ex)
                            {
                                // A row missing a required column is logged and skipped, and the
                                // loop continues; ErrCode stays "0", so a partial list looks like
                                // a full one.
                                ErrorLog.Write("QryPersonnelAccessDoorlist,exception:" + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        // A null or empty result returns a single empty Item rather than an empty
                        // Body.
                        ReturnBody = ReturnBody + "<Item></Item>";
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

            // The root element uses the lowercase spelling QryPersonnelAccessDoorlist, like the
            // SetPersonnelAccessDoorList reply.
            ReturnXML = "<Integration><QryPersonnelAccessDoorlist><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ReturnBody + "</Body></QryPersonnelAccessDoorlist></Integration>";

            return ReturnXML;
        }

        /// <summary>
        /// 获取部门ATG授权信息
        /// </summary>
        [WebMethod]
        public string QryDeptAccessDoorList(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            //创建返回参数XML字符

            string ReturnXML = "";

            // Unlike the personnel query, this method logs its input and its output.
            ErrorLog.Write("QryDeptAccessDoorList,input，AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID:" + DeptID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string OperatorName = string.Empty;
            string ReturnBody = string.Empty;
            if (Business.DataCatch.ValidateSuppportWebService())
            {
                // As in the personnel query, there is no operator-rights step after ValidateMD5.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out OperatorName))
                {
                    // Each returned row describes one dot right held by the department.
                    DataTable dtReturn = ServiceFactory.CommQueryBLL.GetDeptAccessDoorList(DeptID);
                    if (dtReturn != null && dtReturn.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtReturn.Rows.Count; i++)
                        {
                            try
                            {
                                // Each Item echoes DeptID along with the line, DPU, dot and
                                // DoorATG, the last named DoorAccess; there are no floor fields
                                // here.
                                ReturnBody = ReturnBody + "<Item><DeptID>" + dtReturn.Rows[i]["DeptID"].ToString() + "</DeptID><LineID>" + dtReturn.Rows[i]["LineID"].ToString() + "</LineID><DpuID>" + dtReturn.Rows[i]["DpuID"].ToString() + "</DpuID><DotID>" + dtReturn.Rows[i]["DotID"].ToString() + "</DotID><DoorAccess>" + dtReturn.Rows[i]["DoorATG"].ToString() + "</DoorAccess></Item>";
                            }
                            catch (Exception ex)
                            {
                                // A failing row is logged and skipped, and the remaining rows are
                                // still returned.
                                ErrorLog.Write("QryDeptAccessDoorList,exception:" + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        // A null or empty result gives a single empty Item, the same as in the
                        // personnel query.
                        ReturnBody = ReturnBody + "<Item></Item>";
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

            // The full reply, including every Item, is logged before being returned.
            ReturnXML = "<Integration><QryDeptAccessDoorList><Head><ErrCode>" + ErrCode + "</ErrCode><ErrMsg>" + ErrMsg + "</ErrMsg></Head><Body>" + ReturnBody + "</Body></QryDeptAccessDoorList></Integration>";
            ErrorLog.Write("QryDeptAccessDoorList,output:" + ReturnXML);
            return ReturnXML;           
        }
    }
}
