/*
 * Exposes SOAP web methods through which an external caller, identified by an AppKey, can do five
 * things: assign or remove a person's security group, copy security groups from another person or
 * from a department, change a person's card state, and add or edit a person. Every method follows
 * the same path: log the raw input, point the business layer at the configured connection string,
 * check that the web service is enabled, and verify the ValidCode against AppKey and TimeStamp.
 * Unless the caller is the configured super user, the method then checks department, personnel and
 * operation rights. The CommQueryBLL operation runs only while ErrCode is still "0"; its "rtn"
 * code is mapped to a public ErrCode, and on success device parameters are pushed and an operator
 * log is written. Each method returns a JSON string holding an OutputFlag object (Function,
 * ErrCode, ErrMsg) and an OutputData value, and logs that string before returning it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

using System.Data.SqlClient;
using DRARIRIX.ORM;
using LitJson;


namespace Integration.Interface.WebService
{
    /// <summary>
    /// 该服务由第三方使用，应该使用强加密（MD5）的数据传输方式，使用POST或GET请求
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// 为人员分配权限组或者解除权限组
        /// </summary>
        /// <param name="Type">操作类型1添加2删除</param>
        [WebMethod]
        public string  OperatePersonSecurityGroupID(string AppKey, string TimeStamp, int Type, int PersonnelID, int SecurityGroupID,string ValidCode)
        {
            // The raw arguments are logged before any check, so rejected calls are recorded as
            // well; together with the output log at the end, each call leaves an input and an
            // output entry.
            ErrorLog.Write("OperatePersonSecurityGroupID,input:，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "Type：" + Type.ToString() + ",PersonnelID："+PersonnelID.ToString()+",SecurityGroupID：" + SecurityGroupID.ToString() +"，ValidCode：" + ValidCode );

            // ErrCode "0" is the running success flag. Each failing check below overwrites ErrCode
            // and ErrMsg, and the later stages run only while it is still "0". OutputData is never
            // changed in this method, so the response always carries an empty JSON array.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string SuperName = string.Empty;
            string OutputData = "[]";

            //connectionString
            {
                // The connection string is set from the ConnectString app setting on every call,
                // before any business-layer query. If the setting is absent, the indexer returns
                // null and Trim throws, and that exception leaves the method without a JSON
                // response.
                BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            }
            //-99 don't have permission to use this webservice
            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // This is the first gate. When it fails, none of the later checks or operations
                // run and the method goes straight to building the response.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else
            {
                //-2   invalid validcode
                if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out SuperName))
                {
                    // Besides validating, ValidateMD5 returns SuperName through its out parameter,
                    // and that value decides below whether the scope and right checks are skipped.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
                else
                {
                    //查询操作员的部门权限和权限组权限
                    DataTable dtSg = null;
                    DataTable dtPers = null;
                    // Scope checks apply only when AppKey is non-blank and SuperName differs from
                    // BusinessConfigObject.SuperUserName, compared case-insensitively through
                    // ToUpper. For example, SuperName "admin" against SuperUserName "Admin" counts
                    // as equal, so no department, group or operation rights are checked for that
                    // caller.
                    if (AppKey.Trim().Length > 0 && SuperName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // GetOperatorsDeptRight returns a TabList. Its table at index 1 is used as
                        // the set of personnel the operator may manage, matched on a PersonnelID
                        // column.
                        TabList tbLists = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        if (tbLists != null && tbLists.Count > 0)
                        {
                            dtPers = tbLists.TableArray[1];
                            // The filter is built from the number, so PersonnelID 42 gives
                            // "PersonnelID=42", and an empty result means the person is outside
                            // the operator's scope. A PersonnelID of 0 or less skips this check
                            // entirely.
                            if (PersonnelID > 0 && dtPers.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnel info";
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        // The groups the operator may manage are read separately from the
                        // personnel scope, and a SecurityGroupID of 0 or less is not checked.
                        dtSg = ServiceFactory.CommQueryBLL.GetOperatorsSecurityRight(AppKey);

                        // If both the personnel check and this group check fail, this message and
                        // code replace the personnel one, so only the last failure reaches the
                        // caller.
                        if (SecurityGroupID > 0 && dtSg.Select("SecurityGroupID=" + SecurityGroupID.ToString()).Length == 0)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate security group";
                        }

                        string StrOperationID = string.Empty;
                        // Assigning and removing groups share the one operation right
                        // "acAccessRightPersonEdit". It is checked even when a scope check above
                        // already failed, and a missing right reports -1011 in place of any
                        // earlier code.
                        StrOperationID = "acAccessRightPersonEdit";//权限组人员
                        if (!ValidateUserOperationRight(AppKey, StrOperationID))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }


                    }


                    if (ErrCode == "0")
                    {
                        // Type is validated only after the rights checks, so an operator without
                        // rights gets a rights error even with a bad Type. Only 1 (add) and 2
                        // (remove) get through.
                        if (Type < 1 || Type > 2)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：the type of operation is incorrect";
                        }
                        else
                        {
                            DataTable dtSecurityGroup = null;
                            if (Type == 2)
                            {
                                // For a removal, the person's details for this group are read
                                // before the delete runs, so the table reflects the assignment as
                                // it was. On success, that captured table is handed to
                                // AutoDownLoadDPUParameter.
                                dtSecurityGroup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID, SecurityGroupID);
                            }


                            {
                                // The business call returns a table whose first row carries an
                                // "rtn" column. A null or empty table is reported as -1 without
                                // pushing anything to devices or writing the operator log.
                                DataTable dt = ServiceFactory.CommQueryBLL.OperatePersonSecurityGroupID(Type, PersonnelID, SecurityGroupID);

                                if (dt == null || dt.Rows.Count == 0)
                                {
                                    ErrCode = "-1";
                                    ErrMsg = "message：operate failure";
                                }
                                else
                                {
                                    // The business layer's rtn codes are renumbered into different
                                    // public ErrCodes. For example, rtn "-2" becomes ErrCode "-6"
                                    // and rtn "-4" becomes "-8"; any rtn value not listed below
                                    // becomes "-1".
                                    string Valid = dt.Rows[0]["rtn"].ToString();
                                    if(Valid == "0")
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "success";

                                        // Device pushes and the operator log happen only for rtn
                                        // "0". An add reloads the person's groups and pushes that
                                        // person's parameters with mode 1, while a remove pushes
                                        // using the table captured before the delete.
                                        if (Type == 1)
                                        {
                                            dtSecurityGroup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1);
                                        }
                                        else if(Type == 2)
                                        {
                                            //解除权限
                                            AutoDownLoadDPUParameter(AppKey, PersonnelID, dtSecurityGroup);
                                        }

                                        string functionName = string.Empty;
                                        if (Type == 1)
                                        {
                                            // With PersonnelID 42 and SecurityGroupID 7 the log
                                            // text reads "add personnel
                                            // security,PersonnelID42,SecurityGroupID:7"; no
                                            // separator follows PersonnelID.
                                            functionName = "add personnel security,PersonnelID" + PersonnelID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        else if (Type == 2)
                                        {
                                            functionName = "delete personnel security,PersonnelID" + PersonnelID.ToString() + ",SecurityGroupID:" + SecurityGroupID.ToString();
                                        }
                                        // The host name recorded is that of the machine running
                                        // this service, from Dns.GetHostName, not the caller's.
                                        // The three zero arguments are passed as-is in every
                                        // operator log call here.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, functionName, 0, 0, 0, System.Net.Dns.GetHostName());

                                    }
                                    else if (Valid == "-1")
                                    {
                                        ErrCode = "-5";
                                        ErrMsg = "message：the personnelid is not exist";
                                    }
                                    else if (Valid == "-2")
                                    {
                                        ErrCode = "-6";
                                        ErrMsg = "message：the security id is exists";
                                    }                                    
                                    else if (Valid == "-3")
                                    {
                                        ErrCode = "-7";
                                        ErrMsg = "message：data is already exist";
                                    }
                                    else if (Valid == "-4")
                                    {
                                        ErrCode = "-8";
                                        ErrMsg = "message：don't have this data,can't delete";
                                    }
                                    else if (Valid == "-5")
                                    {
                                        ErrCode = "-9";
                                        ErrMsg = "message：type of operation is not exist";
                                    }
                                    else
                                    {
                                        ErrCode = "-1";
                                        ErrMsg = "message：operation data failure";
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // A successful call returns
            // {"OutputFlag":{"Function":"OperatePersonSecurityGroupID","ErrCode":"0","ErrMsg":"success"},"OutputData":[]},
            // built by string concatenation.
            string strRtn = "{\"OutputFlag\":{\"Function\":\"OperatePersonSecurityGroupID\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";

            ErrorLog.Write("OperatePersonSecurityGroupID,output:" + strRtn);
            return strRtn;
        }

        /// <summary>
        /// 将某一人员的权限组下全部人员的权限组Copy到另外一个指定的人员, 清除旧的权限，写入新的
        /// </summary>
        [WebMethod]
        public string PastePersonATG(string AppKey, string TimeStamp, int SourcePersonnelID, int DestPersonnelID, string ValidCode)
        {
            // The copy flow is gated the same way as the other methods, with the scope check
            // covering both the source and the destination person.
            ErrorLog.Write("PastePersonATG,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，SourcePersonnelID：" + SourcePersonnelID.ToString() + "，DestPersonnelID：" + DestPersonnelID.ToString() + "，ValidCode：" + ValidCode);


            // ErrCode starts at "0" and is overwritten by each failing check. OutputData stays
            // "[]" throughout this method.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string SuperName = string.Empty;
            string OutputData = "[]";
            //connectionString
            {
                // The connection string is refreshed from configuration on each call, before any
                // business-layer query.
                BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            }
            //-99 don't have permission to use this webservice
            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                // When the service is not enabled, neither the ValidCode nor any rights are
                // checked.
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the WebService";
            }
            else
            {
                //-2   invalid validcode
                if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out SuperName))
                {
                    // A ValidCode mismatch stops here; SuperName is only meaningful after a
                    // successful validation.
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
                else
                {
                    DataTable dtPers = null;
                    // As in the other methods, the configured super user, or a blank AppKey that
                    // passed validation, bypasses every scope and right check below.
                    if (AppKey.Trim().Length > 0 && SuperName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbLists = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        // The TabList must hold more than one table before index 1 is read as the
                        // personnel scope. Fewer tables, or null, is treated as having no
                        // personnel scope at all.
                        if (tbLists != null && tbLists.Count > 1)
                        {
                            dtPers = tbLists.TableArray[1];
                            // Both people must be in the operator's personnel table. If both are
                            // missing, the destination check runs second and its message wins; for
                            // example, with source 5 and destination 9 both out of scope, the
                            // reply names personnelid 9.
                            if (dtPers.Select("PersonnelID=" + SourcePersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnel " + SourcePersonnelID.ToString();
                            }

                            if (dtPers.Select("PersonnelID=" + DestPersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnelid " + DestPersonnelID.ToString();
                            }
                            
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        string StrOperationID = string.Empty;
                        StrOperationID = "acAccessRightPersonEdit";//权限组人员
                        // The copy is governed by the same "acAccessRightPersonEdit" right as
                        // single group assignment. It is still checked after a scope failure and
                        // would replace that error with -1011.
                        if (!ValidateUserOperationRight(AppKey, StrOperationID))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }


                    }
                    if (ErrCode == "0")
                    {
                        {
                            // rtn "-1" maps to -3 (source missing), "-2" to -4 (destination
                            // missing) and "-3" to -5 (source has no groups). A null or empty
                            // table, or any other rtn, gives -6. ErrCode -3 can therefore mean
                            // either a scope refusal or a missing source person.
                            DataTable dt = ServiceFactory.CommQueryBLL.PastePersonATG(SourcePersonnelID, DestPersonnelID);

                            if (dt == null || dt.Rows.Count == 0)
                            {
                                ErrCode = "-6";
                                ErrMsg = "message：operate failure";
                            }
                            else
                            {

                                string ValidResult = dt.Rows[0]["rtn"].ToString();
                                if (ValidResult == "0")
                                {
                                    ErrCode = "0";
                                    ErrMsg = "success";

                                    // On success, only the destination person's parameters are
                                    // pushed, with mode 1, as after an add in
                                    // OperatePersonSecurityGroupID. The source person's devices
                                    // are not touched.
                                    DataTable dtSecurityGroup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(DestPersonnelID);
                                    AutoDownLoadPersonDPUParameter(AppKey, DestPersonnelID, 1);

                                    // With source 5 and destination 9 the log text reads
                                    // "PastePersonATG,from personnelid 5to personnelid9", with no
                                    // spaces around the second number.
                                    string functionName = "PastePersonATG,from personnelid " + SourcePersonnelID.ToString() + "to personnelid" + DestPersonnelID.ToString();
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, functionName, 0, 0, 0, System.Net.Dns.GetHostName());
                                }

                                else if (ValidResult == "-1")
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：the SourcePersonnelID is not exist";
                                }
                                else if (ValidResult == "-2")
                                {
                                    ErrCode = "-4";
                                    ErrMsg = "message：the DestPersonnelID is not exist";
                                }
                                else if (ValidResult == "-3")
                                {
                                    ErrCode = "-5";
                                    ErrMsg = "message：the SourcePersonnelID don't have security info";
                                }

                                else
                                {
                                    ErrCode = "-6";
                                    ErrMsg = "message：operate data failure";
                                }

                            }

                        }

                    }
                }
            }
            // The response has the same shape as in the other methods, with Function set to
            // "PastePersonATG".
            string strRtn = "{\"OutputFlag\":{\"Function\":\"PastePersonATG\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";

            ErrorLog.Write("PastePersonATG,output:" + strRtn);
            return strRtn;
        }



        /// <summary>
        /// 将某一部门的权限组Copy到另外一个指定的人员（清除旧的权限，写入新的），支持跨部门操作
        /// </summary>
        [WebMethod]
        public string PastePersonATGFromDept(string AppKey, string TimeStamp, int DeptID, int PersonnelID, string ValidCode)
        {
            // This method copies a department's groups to one person, so the scope check below
            // covers both a department and a person.
            ErrorLog.Write("PastePersonATGFromDept,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，DeptID：" + DeptID.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode);


            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string SuperName = string.Empty;
            string OutputData = "[]";
            //connectionString
            {
                // The connection string is set before the first business-layer query, as in the
                // sibling methods.
                BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            }
            //-99 don't have permission to use this webservice
            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else
            {
                //-2   invalid validcode
                if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out SuperName))
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
                else
                {
                    DataTable dtDept = null;
                    DataTable dtPers = null;
                    // Scope and right checks are skipped for the super user and for a blank AppKey
                    // that passed validation.
                    if (AppKey.Trim().Length > 0 && SuperName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbLists = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        // Table 0 of the TabList is read as the departments the operator may
                        // manage and table 1 as the personnel. Both are needed, so more than one
                        // table is required.
                        if (tbLists != null && tbLists.Count > 1)
                        {
                            //绝对拿到部门和人员
                            dtDept = tbLists.TableArray[0];
                            dtPers = tbLists.TableArray[1];

                            // The department check and the person check are independent, so the
                            // department need not be the person's own as long as both are in
                            // scope. When both fail, the person message is reported.
                            if (dtDept.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate DeptID " + DeptID.ToString();
                            }
                           

                            if (dtPers.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate personnelid " + PersonnelID.ToString();
                            }
                            
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        string StrOperationID = string.Empty;
                        StrOperationID = "acAccessRightPersonEdit";//权限组人员
                        // A missing "acAccessRightPersonEdit" right replaces any scope error with
                        // -1011, using a message specific to security info.
                        if (!ValidateUserOperationRight(AppKey, StrOperationID))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have the permission to operate security info";
                        }


                    }


                    if (ErrCode == "0")
                    {
                        {
                            // rtn "-1" maps to -3 (department missing), "-2" to -4 (person
                            // missing), "-3" to -5 (department has no groups), and anything else
                            // to -6. A null or empty table gives -1 here, not the -6 that
                            // PastePersonATG uses.
                            DataTable dt = ServiceFactory.CommQueryBLL.PastePersonATGFromDept(DeptID, PersonnelID);

                            if (dt == null || dt.Rows.Count == 0)
                            {
                                ErrCode = "-1";
                                ErrMsg = "message：operate failure";
                            }
                            else
                            {

                                string strValid = dt.Rows[0]["rtn"].ToString();
                                if (strValid == "0")
                                {
                                    ErrCode = "0";
                                    ErrMsg = "success";
                                    DataTable dtSecurityGroup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                                    // On success, the person's parameters are pushed with mode 1,
                                    // and the operator log records department and person, e.g.
                                    // "PastePersonATGFromDept,from department 3to personnel 42".
                                    AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1);

                                    string functionName = "PastePersonATGFromDept,from department " + DeptID.ToString() + "to personnel " + PersonnelID.ToString();
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, functionName, 0, 0, 0, System.Net.Dns.GetHostName());
                                }

                                else if (strValid == "-1")
                                {
                                    ErrCode = "-3";
                                    ErrMsg = "message：DeptID is not exist";
                                }
                                else if (strValid == "-2")
                                {
                                    ErrCode = "-4";
                                    ErrMsg = "message：PersonnelID is not exist";
                                }
                                else if (strValid == "-3")
                                {
                                    ErrCode = "-5";
                                    ErrMsg = "message：the source department don't have security info";
                                }

                                else
                                {
                                    ErrCode = "-6";
                                    ErrMsg = "message：operate data failure";
                                }

                            }

                        }
                    }
                }
                

            }
            string strRtn = "{\"OutputFlag\":{\"Function\":\"PastePersonATGFromDept\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";

            ErrorLog.Write("PastePersonATGFromDept,output:" + strRtn);
            return strRtn;
        }

                

        /// <summary>
        /// 人员卡操作
        /// </summary>
        /// <param name="Type">操作类型3删除卡4挂失5解挂6启用7禁用</param>
        [WebMethod]
        public string PersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string ValidCode)
        {
            // The card operation acts on a person's card as a whole; only PersonnelID identifies
            // it, with no card number among the inputs.
            ErrorLog.Write("PersonnelCardOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + ",Type:" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，ValidCode：" + ValidCode );

         
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string SuperName = string.Empty;
            string OutputData = "[]";
            //connectionString
            {
                // The connection string is set before any rights or card queries run.
                BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            }

            //-99 don't have permission to use this webservice
            if (!Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";
            }
            else
            {
                //-2   invalid validcode
                if (!ValidateMD5(AppKey, TimeStamp, ValidCode, out SuperName))
                {
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
                else
                {
                    DataTable dtPers = null;
                    // The super user, or a blank AppKey that passed validation, skips both the
                    // personnel scope check and the operation right check.
                    if (AppKey.Trim().Length > 0 && SuperName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbLists = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        // Only the personnel table (index 1) is used here, and it requires a
                        // TabList with more than one table.
                        if (tbLists != null && tbLists.Count > 1)
                        {
                            dtPers = tbLists.TableArray[1];
                            if (dtPers.Select("PersonnelID=" + PersonnelID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate this personnelid " + PersonnelID.ToString();
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        string StrOperationID = string.Empty;
                        // Each Type needs its own operation right: 3 needs "acPersonAccessEdit", 4
                        // and 5 need "acPersonLose", and 6 and 7 need "acPersonStop". A Type
                        // outside 3 to 7 leaves StrOperationID empty, and that empty string is
                        // still passed to ValidateUserOperationRight.
                        if (Type == 3)
                        {
                            StrOperationID = "acPersonAccessEdit";//卡操作
                        }

                        if (Type == 4 || Type == 5)
                        {
                            StrOperationID = "acPersonLose";//挂失解挂
                        }

                        if (Type == 6 || Type == 7)
                        {
                            StrOperationID = "acPersonStop";//启用禁用
                        }
                        if (!ValidateUserOperationRight(AppKey, StrOperationID))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }

                    }
                    if (ErrCode == "0")
                    {
                        // The Type range is checked only after the rights checks. For the super
                        // user it is the only Type check.
                        if (Type < 3 || Type > 7)
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：type of operate is incorrect";
                        }
                        else
                        {
                            DataTable dtSecurityGroup = null;
                            if (Type >= 3 && Type <= 7)
                            {
                                dtSecurityGroup = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                            }

                            // The person's card info is read before the card operation runs, so
                            // the table holds the state before deletion, loss or stop. On success
                            // it is passed with mode 2 to AutoDownLoadPersonDPUParameter.
                            DataTable dtCardInfo = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");

                            {
                                // rtn "-1" maps to -4 (no card info) and "-2" to -5 (unknown
                                // operation type). A null or empty table, and any other rtn, both
                                // give -6.
                                DataTable dt = ServiceFactory.CommQueryBLL.PersonnelCardOperations(Type, PersonnelID);

                                if (dt == null || dt.Rows.Count == 0)
                                {
                                    ErrCode = "-6";
                                    ErrMsg = "message：operate failure";
                                }
                                else
                                {
                                    string strValid = dt.Rows[0]["rtn"].ToString();
                                    if (strValid == "0")
                                    {
                                        ErrCode = "0";
                                        ErrMsg = "success";

                                        if (Type >= 3 && Type <= 7)
                                        {
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 2, dtCardInfo);
                                        }

                                        // Each Type gets its own log label with the PersonnelID
                                        // appended; for example, Type 4 for person 42 logs "Lose
                                        // Personnel Card,PersonnelID:42".
                                        string functionName = string.Empty;
                                        if (Type == 3)
                                        {
                                            functionName = "Delete Personnel Card";
                                        }
                                        else if (Type == 4)
                                        {
                                            functionName = "Lose Personnel Card";
                                        }
                                        else if (Type == 5)
                                        {
                                            functionName = "Remove the loss of Personnel Card";
                                        }
                                        else if (Type == 6)
                                        {
                                            functionName = "Activate Personnel Card";
                                        }
                                        else if (Type == 7)
                                        {
                                            functionName = "Stop Personnel Card";

                                        }
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, functionName + ",PersonnelID:" + PersonnelID.ToString(), 0, 0, 0, System.Net.Dns.GetHostName());
                                    }

                                    else if (strValid == "-1")
                                    {
                                        ErrCode = "-4";
                                        ErrMsg = "message：this personnel card info is not exist";
                                    }
                                    else if (strValid == "-2")
                                    {
                                        ErrCode = "-5";
                                        ErrMsg = "message：no such operate type";
                                    }

                                    else
                                    {
                                        ErrCode = "-6";
                                        ErrMsg = "message：operate data failure";
                                    }

                                }

                            }
                        }
                    }
                }

            }

            // The response has the same shape as in the other methods, with Function set to
            // "PersonnelCardOperations".
            string strRtn = "{\"OutputFlag\":{\"Function\":\"PersonnelCardOperations\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";

            ErrorLog.Write("PersonnelCardOperations,output:" + strRtn);
            return strRtn;

        }

        /// <summary>
        /// 人员信息操作（支持网络摄像头抓照片，采集人脸特征数据）
        /// </summary>
        /// <param name="Type">操作类型1添加2修改</param>
        [WebMethod]
        public string PersonOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, int DeptID, int GroupID, string LastName, string FirstName, string PersonnelCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace, string Nation, string AccessionDate, string DimissionDate, string Duty,
            string Diploma, string School, string Speciality, string Address, string Phone, string Email, string Remark, int FloorNumber, bool HasPhoto, bool IsLose, bool IsStop, bool IsVisitor, string MeetingPerson, string Purpose, Byte[] Photo, string FaceDeviceType,
            string ValidCode)
        {
            // Every text, numeric and flag argument is logged, but the Photo bytes themselves are
            // not.
            ErrorLog.Write("PersonOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type.ToString() +
                "，PersonnelID：" + PersonnelID.ToString() + "，DeptID：" + DeptID.ToString() + "，GroupID：" + GroupID.ToString() + "，LastName：" + LastName +
                "，FirstName：" + FirstName + "，PersonnelCode：" + PersonnelCode + "，Gender：" + Gender + "，IDCard：" + IDCard + "，Birthday：" + Birthday +
                "，Marriage：" + Marriage.ToString() + "，NativePlace：" + NativePlace + "，Nation：" + Nation + 
                "，AccessionDate：" + AccessionDate + "，DimissionDate：" + DimissionDate + "，Duty：" + Duty +
                "，Diploma：" + Diploma + "，School：" + School + "，Speciality：" + Speciality + "，Address：" + Address + "，Phone：" + Phone + "，Email：" + Email + "，Remark：" + Remark + 
                "，FloorNumber："+FloorNumber.ToString()+"，HasPhoto："+HasPhoto.ToString()+
                "，IsLose："+IsLose.ToString()+"，IsStop："+IsStop.ToString()+
                "，IsVisitor："+IsVisitor.ToString()+"，MeetingPerson："+MeetingPerson+"，Purpose："+Purpose+
                "，FaceDeviceType：" + FaceDeviceType +
                "，ValidCode：" + ValidCode );

            //connectionString
            {
                // The connection string is set before the photo handling and before any
                // business-layer query.
                BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            }

            // The photo is decoded as a bitmap and saved as JPEG to "1.jpg" in the application
            // base directory, ahead of the service, ValidCode and rights checks and for any Type.
            // Each call with a photo replaces that same file. A null Photo throws on Length and,
            // like a decode or write error, is only logged, after which the call continues.
            try
            {
                if (Photo.Length != 0)
                {
                    using (MemoryStream ms = new MemoryStream(Photo))
                    {
                        Bitmap bpmg = new Bitmap(ms);

                        string fJpegPath2 = AppDomain.CurrentDomain.BaseDirectory + "\\";
                        if (!System.IO.Directory.Exists(fJpegPath2))
                        {
                            System.IO.Directory.CreateDirectory(fJpegPath2);
                        }
                        bpmg.Save(fJpegPath2 + "1.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                        bpmg.Dispose();
                    }
                }
                else
                {
                    // An empty photo array is not an error; it is only logged, and the same array
                    // is still passed to the business call below.
                    ErrorLog.Write("DownVisitor,照片是空的");
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("photo:" + ex.Message);
            }





            // The state variables start here, after the photo step. intPersonnelID receives the
            // PersonnelID returned by the business call and is used in the edit log text.
            string ErrCode = "0";
            string ErrMsg = string.Empty;
            string SuperName = string.Empty;
            string OutputData = "[]";
            string intPersonnelID = string.Empty;

            // The gates are written as positive conditions, with their failure branches at the end
            // of the method; they produce the same -99 and -2 codes as the sibling methods.
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out SuperName))
                {
                    //查询操作员的部门权限
                    DataTable dtDept = null;
                    // Only the target DeptID is checked, against table 0 of the operator's
                    // TabList; no personnel-table check is made in this method.
                    if (AppKey.Trim().Length > 0 && SuperName.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbLists = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);

                        if (tbLists != null && tbLists.Count > 1)
                        {
                            dtDept = tbLists.TableArray[0];
                            //判断部门
                            if (dtDept.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {
                                ErrCode = "-3";
                                ErrMsg = "message：don't have permission to operate personnel info of this department " + DeptID.ToString();
                            }
                        }
                        else
                        {
                            ErrCode = "-3";
                            ErrMsg = "message：don't have permission to operate this personnel info";
                        }

                        string StrOperationID = string.Empty;
                        // Type 1 needs "acPersonAdd" and Type 2 needs "acPersonEdit". Any other
                        // Type leaves the operation ID empty before the right check.
                        if (Type == 1)
                        {
                            StrOperationID = "acPersonAdd";//添加人员
                        }
                        else if (Type == 2)
                        {
                            StrOperationID = "acPersonEdit";//编辑人员
                        }

                        
                        if (!ValidateUserOperationRight(AppKey, StrOperationID))
                        {
                            ErrCode = "-1011";
                            ErrMsg = "message：don't have permission to operate";
                        }



                    }

                    if (ErrCode == "0")
                    {
                        if (Type >= 1 && Type <= 2)
                        {


                            // Each date string goes through DateTime.Parse with the server's
                            // current culture. Any text that fails, including an empty string or
                            // null, becomes 1753-01-01 instead of the DateTime.MinValue it started
                            // with; for example, Birthday "" yields 1753-01-01, while "1990-05-20"
                            // parses normally.
                            DateTime DtBirthday = DateTime.MinValue;
                            try
                            {
                                DtBirthday = DateTime.Parse(Birthday);
                            }
                            catch
                            {
                                DtBirthday = DateTime.Parse("1753-01-01");
                            }


                            DateTime DtAccessionDate = DateTime.MinValue;
                            try
                            {
                                DtAccessionDate = DateTime.Parse(AccessionDate);
                            }
                            catch
                            {
                                DtAccessionDate = DateTime.Parse("1753-01-01");
                            }



                            DateTime DtDimissionDate = DateTime.MinValue;
                            try
                            {
                                DtDimissionDate = DateTime.Parse(DimissionDate);
                            }
                            catch
                            {
                                DtDimissionDate = DateTime.Parse("1753-01-01");
                            }

                        // Any exception from the business call or from reading its result becomes
                        // ErrCode -8 with a generic message; the exception detail is not logged.
                        try
                        {
                        DataTable dt = ServiceFactory.CommQueryBLL.PersonOperations(Type, PersonnelID, DeptID, GroupID, LastName, FirstName, PersonnelCode, Gender, IDCard, DtBirthday, Marriage, NativePlace,Nation, DtAccessionDate, DtDimissionDate, Duty, Diploma, School, Speciality, Address, Phone, Email, Remark, FloorNumber, HasPhoto, IsLose, IsStop, IsVisitor, MeetingPerson, Purpose,Photo, FaceDeviceType);

                        if (dt == null || dt.Rows.Count == 0)
                        {
                            //-7	操作失败
                            ErrCode = "-7";
                            ErrMsg = "message：operate failure";
                        }
                        else
                        {
                            // Both "rtn" and "PersonnelID" are read from the first row. A result
                            // table without a PersonnelID column makes the indexer throw, which is
                            // reported as -8.
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            intPersonnelID = dt.Rows[0]["PersonnelID"].ToString();
                            // rtn "-1" maps to -4 (code exists), "-2" to -5 (no such person), "-3"
                            // to -3 (bad type), and anything else to -6. A null or empty table
                            // gives -7.
                            switch (rtn)
                            {
                                case "0":
                                    //0	成功
                                    ErrCode = "0";
                                    ErrMsg = "success";

                                    string functionName = string.Empty;
                                    if (Type == 1)
                                    {
                                        // The add log joins first and last name without a space,
                                        // so "Ann" and "Lee" give "add person,full name:AnnLee".
                                        // The edit log uses the PersonnelID returned by the
                                        // business layer, not the one passed in.
                                        functionName = "add person,full name:" + FirstName + LastName;
                                    }
                                    else if (Type == 2)
                                    {
                                        functionName = "eidt person,personnelID:" + intPersonnelID;
                                    }
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, functionName, 0, 0, 0, System.Net.Dns.GetHostName());

                                    break;
                                case "-1":
                                    //-4	该员工编号已存在
                                    ErrCode = "-4";
                                    ErrMsg = "message：this PersonnelID is already exist";
                                    break;
                                case "-2":
                                    //-5	记录不存在
                                    ErrCode = "-5";
                                    ErrMsg = "message：no such person";
                                    break;
                                case "-3":
                                    //-3	操作类型不正确
                                    ErrCode = "-3";
                                    ErrMsg = "message：type of operate is incorrect";
                                    break;
                                default:
                                    //-6	操作数据失败
                                    ErrCode = "-6";
                                    ErrMsg = "message：operate data failure";
                                    break;
                            }
                        }
                        }
                        catch (Exception)
                        {
                            //-8	异常
                            ErrCode = "-8";
                            ErrMsg = "message：exception";
                        }
                        }
                        else
                        {
                            //-3	操作类型不正确
                            ErrCode = "-3";
                            // The same -3 code is used when Type is outside 1 to 2 and when the
                            // business layer returns rtn "-3".
                            ErrMsg = "message：type of operate is incorrect";
                        }
                    }

                }
                else
                {
                    //-2	输入参数验证错误
                    ErrCode = "-2";
                    ErrMsg = "message：invalid validcode";
                }
            }
            else
            {
                //-99	无权限
                ErrCode = "-99";
                ErrMsg = "message：don't have permission to use the web service";


            }


            // Like the other methods, the response sends OutputData as "[]", even after a
            // successful add that produced a new PersonnelID.
            string strRtn = "{\"OutputFlag\":{\"Function\":\"PersonOperations\",\"ErrCode\":\"" + ErrCode + "\",\"ErrMsg\":\"" + ErrMsg + "\"},\"OutputData\":" + OutputData + "}";

            ErrorLog.Write("PersonOperations,output:" + strRtn);
            return strRtn;
        }




    }
}
