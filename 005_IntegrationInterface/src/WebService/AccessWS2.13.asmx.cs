/*
 * Exposes ASP.NET web methods that let an outside system add or edit personnel, preset a person's
 * door or security-group rights, and read door time periods, department door lists and dining,
 * subsidy and supply records. Each method runs the same steps in the same order: it logs the raw
 * input through ErrorLog, points BusinessConfigObject at the ConnectString app setting, tests the
 * DataCatch service switch, and then calls ValidateMD5. That signature check also returns the
 * login user name through an out parameter. Some methods apply further permission checks to
 * callers who are not the super user and whose AppKey is not blank; the work itself is then handed
 * to ServiceFactory.CommQueryBLL. Every method logs and returns a hand-built JSON string made of
 * an OutputFlag object (Function, ErrCode, ErrMsg) and OutputData, an array text. ErrCode "0"
 * means success, "-99" means the service switch is off, and "-2" means the signature failed.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using MADTL.ORM;
using MADTL.UI;
using Integration.Business.Facade.Entity;
using System.Data;

namespace Integration.Interface.WebService
{
    /// <summary>
    /// MS SQL系统与应用程序数据交互接口
    /// </summary>
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        #region 人员资料操作
        /// <summary>
        /// Adds a person when Type is 1 and edits one when Type is 2. OutputData is always [], so
        /// the outcome is carried only by ErrCode and ErrMsg. The photo step runs before the switch
        /// and signature checks, and its failures are logged without stopping the request. After
        /// the permission stage the date strings are parsed leniently, and the BLL's rtn column is
        /// mapped to the public error codes.
        /// </summary>
        [WebMethod]
        public string PersonOperations2(string AppKey, string TimeStamp, int Type, int PersonnelID, int DeptID, int GroupID, string LastName,
          string FirstName, string PersonnelCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace,
          string Nation, string AccessionDate, string DimissionDate, string Duty, string Diploma, string School, string Speciality,
          string Address, string Phone, string Email, string Remark, int FloorNumber, bool HasPhoto, bool IsLose, bool IsStop, bool IsVisitor,
          string MeetingPerson, string Purpose, string PhotoBase64, string FaceDeviceType,
          string ValidCode)
        {
            //记录输入信息
            ErrorLog.Write("PersonOperations2,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp
                + "，Type：" + Type.ToString() + "，PersonnelID：" + PersonnelID.ToString() + "，DeptID：" + DeptID.ToString()
                + "，GroupID：" + GroupID.ToString() + "，LastName：" + LastName + "，FirstName：" + FirstName
                + "，PersonnelCode：" + PersonnelCode + "，Gender：" + Gender + "，IDCard：" + IDCard
                + "，Birthday：" + Birthday + "，Marriage：" + Marriage.ToString() + "，NativePlace：" + NativePlace
                + "，Nation：" + Nation + "，AccessionDate：" + AccessionDate + "，DimissionDate：" + DimissionDate
                + "，Duty：" + Duty + "，Diploma：" + Diploma + "，School：" + School
                + "，Speciality：" + Speciality + "，Address：" + Address + "，Phone：" + Phone
                + "，Email：" + Email + "，Remark：" + Remark
                + "，FloorNumber：" + FloorNumber.ToString() + "，HasPhoto：" + HasPhoto.ToString()
                + "，IsLose：" + IsLose.ToString() + "，IsStop：" + IsStop.ToString() + "，IsVisitor：" + IsVisitor.ToString()
                + "，MeetingPerson：" + MeetingPerson + "，Purpose：" + Purpose
                + "，FaceDeviceType：" + FaceDeviceType + "，ValidCode：" + ValidCode);
            //配置数据访问
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            //返回结果
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            // Receives the PersonnelID column of the BLL result row; here it only feeds the edit
            // entry in the operator log.
            string opPersonnelID = string.Empty;
            //照片转二进制
            byte[] photo = null;
            // Never reassigned in this method, which is why OutputData is an empty array for every
            // outcome.
            string returnString = "[]";

            try
            {
                // A null PhotoBase64 throws here; the catch below logs it and the request goes on
                // without a photo. An empty string takes the else branch, whose log line carries
                // the DownVisitor label.
                if (PhotoBase64.Length > 0)
                {
                    #region Base64字符串转object
                    // Invalid Base64 raises FormatException, which is also only logged by the
                    // catch below.
                    photo = Convert.FromBase64String(PhotoBase64);//照片转二进制
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(photo))
                    {
                        // Building a Bitmap from the stream checks that the bytes form an image
                        // GDI+ can read. Any such format is accepted, because the file written
                        // below is re-encoded as JPEG.
                        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);
                        //保存图片的目录
                        string fileUploadPath = AppDomain.CurrentDomain.BaseDirectory + "\\";
                        if (!System.IO.Directory.Exists(fileUploadPath))
                        {
                            System.IO.Directory.CreateDirectory(fileUploadPath);
                        }
                        // Every call writes to the same 1.jpg in the application's base directory,
                        // so only the most recently received photo remains on disk.
                        bmp.Save(fileUploadPath + "1.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                        //释放资源
                        bmp.Dispose();
                    }
                    #endregion
                }
                else { ErrorLog.Write("DownVisitor,照片是空的");}
            }
            catch (Exception ex)
            { ErrorLog.Write("photo:" + ex.Message); }
            // The service-wide switch is tested before the signature. When it is off the call ends
            // with -99 and no BLL work is done.
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                // ValidateMD5 checks ValidCode against AppKey and TimeStamp and fills loginUser,
                // which the next test compares with the super user's name.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    // Filled only for non-super users whose rights come back as more than one
                    // table; it holds the first of those tables.
                    DataTable dtAllDeptPower = null;
                    // The comparison with SuperUserName ignores case. All permission checks are
                    // skipped for the super user and for any AppKey that is blank after trimming.
                    if (AppKey.Trim().Length > 0 && loginUser.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {//不是超级用户    
                        // The result must hold more than one table before TableArray[0] is used. A
                        // list with a single table is therefore treated the same as having no
                        // department rights.
                        TabList deptRight = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);//用户管辖部门
                        if (deptRight != null && deptRight.Count > 1)
                        {
                            dtAllDeptPower = deptRight.TableArray[0];
                            // Select with a filter such as "DeptID=5" returns the matching rows.
                            // For example, rights rows for departments 3 and 7 with DeptID 5 give
                            // an empty array, so the call is refused with -3.
                            if (dtAllDeptPower.Select("DeptID=" + DeptID.ToString()).Length == 0)
                            {//未授权该操作当前的部门人员
                                errcode = "-3"; errmsg = "message：don't have permission to operate personnel info of this department " + DeptID.ToString();
                            }
                        }
                        else
                        {//未授权该操作当前的部门人员
                            // Uses the same -3 code as an unmatched department, with a more
                            // general message.
                            errcode = "-3"; errmsg = "message：don't have permission to operate this personnel info";
                        }
                        //是否管辖到权限(增加/修改)
                        string opCode = string.Empty;
                        // Maps Type to the operation code checked next: 1 gives acPersonAdd and 2
                        // gives acPersonEdit. Any other Type leaves opCode empty, and that empty
                        // code is still passed to ValidateUserOperationRight.
                        if (Type == 1)
                        {
                            opCode = "acPersonAdd";
                        }
                        else if (Type == 2)
                        {
                            opCode = "acPersonEdit";
                        }
                        // Runs even when a department check above has already failed. A failure
                        // here replaces -3 with -1011, so the caller sees only the last failing
                        // check.
                        if (!ValidateUserOperationRight(AppKey, opCode))
                        {
                            errcode = "-1011"; errmsg = "message：don't have permission to operate";
                        }
                    }
                    // errcode is still 0 here either because every permission check passed or
                    // because the checks were skipped for the super user or a blank AppKey.
                    if (errcode == "0")
                    {//用户管辖权通过
                        //输入合法
                        if (Type >= 1 && Type <= 2)
                        {
                            // Each date string is parsed with the server's current culture. A
                            // null, empty or unparseable value falls back to 1753-01-01, the
                            // earliest value SQL Server's datetime type accepts, instead of
                            // DateTime.MinValue, which that type rejects.
                            DateTime tmpBirthday = DateTime.MinValue; DateTime tmpAccessionDate = DateTime.MinValue; DateTime tmpDimissionDate = DateTime.MinValue;
                            try { tmpBirthday = DateTime.Parse(Birthday); }
                            catch { tmpBirthday = DateTime.Parse("1753-01-01"); }
                            try { tmpAccessionDate = DateTime.Parse(AccessionDate); }
                            catch { tmpAccessionDate = DateTime.Parse("1753-01-01"); }
                            try { tmpDimissionDate = DateTime.Parse(DimissionDate); }
                            catch { tmpDimissionDate = DateTime.Parse("1753-01-01"); }
                            // Any exception from the BLL call, or from reading the rtn and
                            // PersonnelID columns, ends in the catch below as -8; the exception
                            // text is not logged.
                            try
                            {
                                //数据处理
                                DataTable dtResult = ServiceFactory.CommQueryBLL.PersonOperations(Type, PersonnelID, DeptID, GroupID, LastName,
                                    FirstName, PersonnelCode, Gender, IDCard, tmpBirthday, Marriage, NativePlace,
                                    Nation, tmpAccessionDate, tmpDimissionDate, Duty, Diploma, School, Speciality,
                                    Address, Phone, Email, Remark, FloorNumber, HasPhoto, IsLose, IsStop, IsVisitor,
                                    MeetingPerson, Purpose, photo, FaceDeviceType);
                                // The BLL reports its outcome in the first row: column rtn holds a
                                // status code as text and column PersonnelID holds the affected
                                // person's key.
                                if (dtResult != null && dtResult.Rows.Count > 0)
                                {//有操作结果
                                    // errcode is set to -1 first, but every switch branch
                                    // overwrites it. errmsg briefly holds the raw rtn text so the
                                    // switch can test it.
                                    errcode = "-1"; errmsg = dtResult.Rows[0]["rtn"].ToString();
                                    opPersonnelID = dtResult.Rows[0]["PersonnelID"].ToString();//用于输出参数返回，返回添加后的主键
                                    // Maps rtn to public codes: "0" gives 0 and success, "-1"
                                    // gives -4 (PersonnelID already exists), "-2" gives -5 (no
                                    // such person), "-3" gives -3 (bad operation type), and
                                    // anything else gives -6. For example, rtn "-2" on an edit
                                    // yields ErrCode -5.
                                    switch (errmsg)
                                    {
                                        case "0":
                                            {
                                                errcode = "0"; errmsg = "success";
                                                string opLog = string.Empty;
                                                if (Type == 1)
                                                {
                                                    // FirstName and LastName are joined with no
                                                    // separator, so "Li" and "Wei" are logged as
                                                    // "LiWei".
                                                    opLog = "add person,full name:" + FirstName + LastName;
                                                }
                                                else
                                                {
                                                    // Edits are logged by the PersonnelID the BLL
                                                    // returned, not by the person's name.
                                                    opLog = "eidt person,personnelID:" + opPersonnelID;
                                                }
                                                // Only the success branch writes to the operator
                                                // log, tagging the entry with AppKey and the web
                                                // server's host name from Dns.GetHostName.
                                                ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, opLog, 0, 0, 0, System.Net.Dns.GetHostName());//记录操作日志
                                                break;
                                            }
                                        case "-1":
                                            {
                                                errcode = "-4"; errmsg = "message：this PersonnelID is already exist";//重复插入主键
                                                break;
                                            }
                                        case "-2":
                                            {
                                                errcode = "-5"; errmsg = "message：no such person";//修改但不存在
                                                break;
                                            }
                                        case "-3":
                                            {
                                                errcode = "-3"; errmsg = "message：type of operate is incorrect";//操作类型
                                                break;
                                            }
                                        default:
                                            {
                                                errcode = "-6"; errmsg = "message：operate data failure";//数据库操作失败
                                                break;
                                            }
                                    }
                                }
                                else
                                { //操作失败
                                    // A null result table, or one with no rows, means the BLL
                                    // returned no status row at all.
                                    errcode = "-7"; errmsg = "message：operate failure";
                                }
                            }
                            catch (Exception ex)
                            {
                                errcode = "-8"; errmsg = "message：exception";
                            }
                        }
                        else
                        {//操作类型错误
                            // Reached for a Type outside 1 and 2 once the permission stage has
                            // passed, including for the super user, who skips the operation-right
                            // check.
                            errcode = "-3"; errmsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service";
            }
            // The envelope is built by concatenation: ErrCode is written as a quoted string and
            // OutputData is inserted raw, so returnString must already be array text.
            string outInfo = "{\"OutputFlag\":{\"Function\":\"PersonOperations2\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
              + ",\"OutputData\":" + returnString + "}";
            // The full response is logged for every outcome, matching the input log written at the
            // start.
            ErrorLog.Write("PersonOperations2,output:" + outInfo);
            return outInfo;
        }
        #endregion
        
        #region 预赋权人员
        /// <summary>
        /// Presets a person's access to one door point, named by LineID, DpuID and DotID, with a
        /// DoorAccess value and a StartTime/EndTime window. The time strings and OperateType go
        /// unchanged to SetPresetPersonATG. OutputData is always [], and ErrCode 0 comes with the
        /// message "message：succeed".
        /// </summary>
        [WebMethod]//预赋权人员区域
        public string PresetPersonnelDots(string AppKey, string TimeStamp, int PersonnelID, int LineID, int DpuID, int DotID, int DoorAccess, string StartTime,
          string EndTime, int OperateType, string ValidCode)
        {
            string outInfo = "";
            //记录输入信息
            ErrorLog.Write("PresetPersonnelDots,input，AppKey："
                + AppKey + "，TimeStamp:" + TimeStamp
                + "，PersonnelID:" + PersonnelID.ToString() + "，LineID:" + LineID.ToString() + "，DpuID:" + DpuID.ToString() + "，DotID:" + DotID.ToString()
                + "，DoorAccess:" + DoorAccess.ToString() + "，StartTime:" + StartTime + "，EndTime:" + EndTime
                + "，OperateType:" + OperateType.ToString()
                + "，ValidCode:" + ValidCode);
            //配置数据访问
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            //返回结果
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            string returnString = "[]";
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    DataTable dtResult = null;
                    // For non-super users the only gate is GetOperatorsAccessRight: any row at all
                    // lets the call go ahead, and the requested line, DPU and dot are not looked
                    // up in that table.
                    if (AppKey.Trim().Length > 0 && loginUser.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {//不是超级用户    
                        dtResult = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);//用户管辖门
                        if (dtResult == null || dtResult.Rows.Count <= 0)
                        {//未授权该门禁
                            errcode = "-3"; errmsg = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errcode == "0")
                    {//用户管辖权通过              
                        // The BLL receives the time strings without parsing. Success is judged
                        // only by whether at least one row comes back, whatever that row contains.
                        DataTable dtPresetATG = ServiceFactory.CommQueryBLL.SetPresetPersonATG(PersonnelID, LineID, DpuID, DotID, DoorAccess, StartTime, EndTime, OperateType);
                        if (dtPresetATG != null && dtPresetATG.Rows.Count > 0)
                        {
                            errcode = "0"; errmsg = "message：succeed";
                        }
                        else
                        {//操作失败
                            // A null or empty result from the preset call becomes -1 with a bare
                            // failure message.
                            errcode = "-1"; errmsg = "message：failure";
                        }
                    }
                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service";
            }
            // Uses the same envelope layout as the other methods, with this method's name in the
            // Function field.
            outInfo = "{\"OutputFlag\":{\"Function\":\"PresetPersonnelDots\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
            + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("PresetPersonnelDots,output:" + outInfo);
            return outInfo;
        }


        /// <summary>
        /// Presets a person's membership of a security group for a StartTime/EndTime window by
        /// calling SetPresetPersonSecurityGroup. The time strings and OperateType are passed
        /// unchanged. It uses the same switch, signature and access-right gate, and the same result
        /// rules, as PresetPersonnelDots; OutputData is always [].
        /// </summary>
        [WebMethod]//预赋权人员权限组
        public string PresetPersonnelSecurityGroups(string AppKey, string TimeStamp, int PersonnelID, int SecurityGroupID, string StartTime,
          string EndTime, int OperateType, string ValidCode)
        {
            string outInfo = "";
            //记录输入信息
            ErrorLog.Write("PresetPersonnelDots,input，AppKey："
                + AppKey + "，TimeStamp:" + TimeStamp
                + "，PersonnelID:" + PersonnelID.ToString() + "，SecurityGroupID:" + SecurityGroupID.ToString() + "，StartTime:" + StartTime + "，EndTime:" + EndTime
                + "，OperateType:" + OperateType.ToString()
                + "，ValidCode:" + ValidCode);
            //配置数据访问
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            //返回结果
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            string returnString = "[]";
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    DataTable dtResult = null;
                    // Non-super users need at least one row from GetOperatorsAccessRight.
                    // SecurityGroupID itself is not checked against that table.
                    if (AppKey.Trim().Length > 0 && loginUser.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {//不是超级用户    
                        dtResult = ServiceFactory.CommQueryBLL.GetOperatorsAccessRight(AppKey);//用户管辖门
                        if (dtResult == null || dtResult.Rows.Count <= 0)
                        {//未授权该门禁
                            errcode = "-3"; errmsg = "message：don't have permission to operate this dot";
                        }
                    }
                    if (errcode == "0")
                    {//用户管辖权通过              
                        // Success means only that the BLL returned one or more rows; a null or
                        // empty table gives -1.
                        DataTable dtPresetSecurity = ServiceFactory.CommQueryBLL.SetPresetPersonSecurityGroup(PersonnelID, SecurityGroupID, StartTime, EndTime, OperateType);
                        if (dtPresetSecurity != null && dtPresetSecurity.Rows.Count > 0)
                        {
                            errcode = "0"; errmsg = "message：succeed";
                        }
                        else
                        {//操作失败
                            errcode = "-1"; errmsg = "message：failure";
                        }
                    }
                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service";
            }
            outInfo = "{\"OutputFlag\":{\"Function\":\"PresetPersonnelSecurityGroups\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
           + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("PresetPersonnelSecurityGroups,output:" + outInfo);
            return outInfo;
        }
        #endregion

        #region 门禁信息
        /// <summary>
        /// For DPU rows in view dbo.V_WEB_DPU matching LineID and DpuID, returns the line and DPU
        /// names together with time-period names and contents taken from GetDoorATGInfo. Only the
        /// super user, or a caller with a blank AppKey, receives data; every other caller with a
        /// valid signature gets -3 and an empty array.
        /// </summary>
        [WebMethod]//查询通行时段
        public string QryAccessTimes(string AppKey, string TimeStamp, int LineID, int DpuID, int DotID, string ValidCode)
        {
            ErrorLog.Write("QryAccessTimes,input,AppKey：" + AppKey + ",TimeStamp：" + TimeStamp + ",LineID：" + LineID.ToString()
                + ",DpuID：" + DpuID.ToString() + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnString = string.Empty;
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            // Both strings are declared once for the whole method and extended inside the row loop
            // below.
            string timeName = string.Empty, timeValue=string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    // No rights lookup is made here: any non-super user with a non-blank AppKey is
                    // refused outright with -3.
                    if (AppKey.Trim().Length > 0 && loginUser.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {//不是超级用户           
                        errcode = "-3"; errmsg = "message：don't have permission to operate this";
                    }
                    if (errcode == "0")
                    {//用户管辖权通过
                        try
                        {
                            // The dictionary indexer throws KeyNotFoundException if the key Name
                            // or Time is missing, and a null dictionary throws as well. Either
                            // exception lands in the catch below, which answers -3 with no data.
                            Dictionary<string, string[]> AC = GetDoorATGInfo(LineID, DpuID, DotID);
                            #region 查询通行时段名称
                            // The view is filtered by equality on LineID and DpuID only; DotID is
                            // used only in the GetDoorATGInfo call above.
                            QueryModel q = new QueryModel("dbo.V_WEB_DPU");
                            q.Add("LineID", LineID, MADTL.QueryType.Equal);
                            q.Add("DpuID", DpuID, MADTL.QueryType.Equal);
                            DataTable dt = ServiceFactory.CommQueryBLL.GetData(q);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                returnString += "[";
                                for (int i = 0; i < dt.Rows.Count; i++)//门禁时段
                                {
                                    string[] names = AC["Name"];
                                    string[] values = AC["Time"];
                                    // Names are joined with commas and times with semicolons, and
                                    // the trailing separator is cut off after each loop. For
                                    // example, names ["Day","Night"] and times
                                    // ["08:00-18:00","18:00-22:00"] produce TimeName "Day,Night"
                                    // and TimeContent "08:00-18:00;18:00-22:00".
                                    for (int j = 0; j < names.Length; j++)//时段Name
                                    {
                                        timeName += names[j].ToString()+",";  
                                    }
                                    if (timeName.Length > 0) timeName = timeName.Substring(0, timeName.Length - 1);
                                    for (int j = 0; j < values.Length; j++)//时段Value
                                    {                                      
                                        timeValue += values[j].ToString() + ";"; 
                                    }

                                    if (timeValue.Length > 0) timeValue = timeValue.Substring(0, timeValue.Length - 1);
                                    

                                    // LineID and DpuID are written unquoted as numbers and the
                                    // names are quoted. Each object ends with a comma that is
                                    // trimmed after the loop.
                                    returnString += "{\"LineID\":" + dt.Rows[i]["LineID"].ToString()
                                    + ",\"LineName\":\"" + dt.Rows[i]["LineName"].ToString() + "\""
                                    + ",\"DpuID\":" + dt.Rows[i]["DpuID"].ToString()
                                    + ",\"DpuName\":\"" + dt.Rows[i]["DpuName"].ToString() + "\""
                                    + ",\"TimeName\":\"" + timeName + "\"" //时段Name
                                    + ",\"TimeContent\":\"" + timeValue + "\"" //时段Value
                                    + "},";
                                }
                                // dt has at least one row here and every iteration appends "},",
                                // so the removed last character is that trailing comma.
                                if (returnString.Length > 0) returnString = returnString.Substring(0, returnString.Length - 1);
                                returnString += "]";
                                if (returnString.Trim().Length > 0)
                                {//有数据
                                    errcode = "0"; errmsg = "success";
                                }
                                else
                                {
                                    errcode = "-1"; errmsg = "message：no data";
                                }
                            }
                            else
                            {
                                errcode = "-1"; errmsg = "message：no data"; returnString = "[]";
                            }
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            // Any exception raised while reading the door data or building the
                            // text is reported as -3 with "no data"; the exception itself is not
                            // logged.
                            errcode = "-3"; errmsg = "message：no data"; returnString = "[]";
                        }

                    }
                    else
                    {//Quantum请求无数据
                        // Only the non-super-user refusal reaches this branch: errcode is already
                        // -3, so only the output array is set.
                        returnString = "[]";
                    }
                }
                else
                {//签名无效
                    errcode = "-2"; errmsg = "message：invalid validcode"; returnString = "[]";
                }
            }
            else
            {//接口服务关闭
                errcode = "-99"; errmsg = "message：don't have permission to use the web service";
            }
            string outInfo = "{\"OutputFlag\":{\"Function\":\"QryAccessTimes\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
              + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("QryAccessTimes,output:" + outInfo);
            return outInfo;
        }

        /// <summary>
        /// Lists each door point (LineID, DpuID, DotID) and door access value that
        /// GetDeptAccessDoorList returns for one department. Any caller with a valid signature gets
        /// the list, with no super-user or rights check. ErrCode stays 0 even when no rows are
        /// found, in which case OutputData is [].
        /// </summary>
        [WebMethod]//查询授权人员组群属门
        public string QryDeptAccessDoorList(string AppKey, string TimeStamp, int DeptID, string ValidCode)
        {
            string outInfo = "";
            ErrorLog.Write("QryDeptAccessDoorList,input，AppKey："
                + AppKey + ",TimeStamp：" + TimeStamp + "，DeptID:" + DeptID.ToString()
                + ",ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            string returnString = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    DataTable dtResult = ServiceFactory.CommQueryBLL.GetDeptAccessDoorList(DeptID);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        returnString += "[";
                        for (int i = 0; i < dtResult.Rows.Count; i++)
                        {
                            try
                            {
                                // The DoorATG column is published as DoorAccess, the same name
                                // PresetPersonnelDots uses for its input. All four values are
                                // written unquoted.
                                returnString += "{\"DeptID\":" + dtResult.Rows[i]["DeptID"].ToString()
                               + ",\"LineID\":" + dtResult.Rows[i]["LineID"].ToString()
                               + ",\"DpuID\":" + dtResult.Rows[i]["DpuID"].ToString()
                               + ",\"DotID\":" + dtResult.Rows[i]["DotID"].ToString()
                               + ",\"DoorAccess\":" + dtResult.Rows[i]["DoorATG"].ToString()
                               + "},";
                            }
                            catch (Exception ex)
                            {
                                // A row whose columns cannot be read is logged and left out; the
                                // remaining rows are still returned.
                                ErrorLog.Write("QryDeptAccessDoorList,exception:" + ex.Message);
                            }
                        }
                        // Trims the comma after the last object that was appended before the
                        // closing bracket is added.
                        if (returnString.Length > 0) returnString = returnString.Substring(0, returnString.Length - 1);
                        returnString += "]";
                    }
                    else
                    {
                        returnString = "[]";
                    }
                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode"; returnString = "[]";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service"; returnString = "[]";
            }
            outInfo = "{\"OutputFlag\":{\"Function\":\"QryDeptAccessDoorList\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
           + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("QryDeptAccessDoorList,output:" + outInfo);
            return outInfo;
        }
        #endregion

        #region ***餐饮 补贴 补助***
        #region ...餐饮流水...
        /// <summary>
        /// Returns one page of dining records filtered by time range, department, card number and
        /// door point. Paging is done by qryEateryDetail using PageIdx and NumPerPage, and each row
        /// of the page becomes one object with time, department, card, person, door, group, spent
        /// amount and balance.
        /// </summary>
        [WebMethod]//查询餐饮明细
        public string QryEateryDetail(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int DeptID, string CardNo,
               int LineID, int DpuID, int DotID, int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEateryDetail,input，AppKey："
                + AppKey + ",TimeStamp：" + TimeStamp
                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString()
                + "，CardNo " + CardNo + "，LineID " + LineID.ToString() + "，DpuID " + DpuID.ToString()
                + "，DotID " + DotID.ToString()
                + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString()
                + ",ValidCode：" + ValidCode);

            //数据库连接配置
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnString = string.Empty;
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    // A null unit or a TotalRecord of 0 is reported as -1 "no data". The rows
                    // written out come from ResultDataTable, the page the BLL returned.
                    InfoFacadePageingUnit pageUnit = ServiceFactory.CommQueryBLL.qryEateryDetail(StartTime, EndTime, DeptID, CardNo, LineID, DpuID, DotID, PageIdx, NumPerPage);
                    if (pageUnit != null && pageUnit.TotalRecord > 0)
                    {
                        returnString += "[";
                        DataTable dt = pageUnit.ResultDataTable;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string eatBalance = string.Empty;
                            // The balance is reformatted to two decimals, so 12.5 becomes "12.50",
                            // and written as a quoted string. A value that does not parse as
                            // decimal, such as an empty database value, leaves it empty instead of
                            // failing the row.
                            try { eatBalance = decimal.Parse(dt.Rows[i]["EatBalance"].ToString()).ToString("f2"); }
                            catch { }
                            try
                            {
                                // EatTime is reparsed and written as yyyy-MM-dd HH:mm:ss; a time
                                // that cannot be parsed throws and the row is skipped. EatMoney is
                                // inserted raw and unquoted, unlike EatBalance.
                                returnString += "{\"EatTime\":\"" + DateTime.Parse(dt.Rows[i]["EatTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"DeptID\":" + dt.Rows[i]["DeptID"].ToString()
                                + ",\"DeptName\":\"" + dt.Rows[i]["DeptName"].ToString() + "\",\"CardNo\":\"" + dt.Rows[i]["CardNO"].ToString() + "\""
                                + ",\"PersonnelName\":\"" + dt.Rows[i]["PersonnelName"].ToString() + "\",\"LastName\":\"" + dt.Rows[i]["LastName"].ToString() + "\""
                                + ",\"LineID\":" + dt.Rows[i]["LineID"].ToString() + ",\"DpuID\":" + dt.Rows[i]["DPUID"].ToString()
                                + ",\"DpuName\":\"" + dt.Rows[i]["DPUName"].ToString() + "\",\"DotID\":" + dt.Rows[i]["DotID"].ToString()
                                + ",\"DotName\":\"" + dt.Rows[i]["DotName"].ToString() + "\""
                                + ",\"GroupID\":" + dt.Rows[i]["GroupID"].ToString() + ",\"GroupName\":\"" + dt.Rows[i]["GroupName"].ToString() + "\""
                                + ",\"EatMoney\":" + dt.Rows[i]["EatMoney"].ToString() + ",\"EatBalance\":\"" + eatBalance + "\""
                                + "},";
                            }
                            catch (Exception ex)
                            {
                                // Row failures log the request filters rather than the row's
                                // values, and the loop moves on to the next row.
                                ErrorLog.Write("QryEateryDetail,exception:" + ex.Message
                                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString()
                                + "，CardNo " + CardNo + "，LineID " + LineID.ToString() + "，DpuID " + DpuID.ToString()
                                + "，DotID " + DotID.ToString());
                            }
                        }
                        // Trims the comma after the last appended object before the closing
                        // bracket is added.
                        if (returnString.Length > 0) returnString = returnString.Substring(0, returnString.Length - 1);
                        returnString += "]";
                        if (returnString.Trim().Length > 0)
                        {//有数据
                            errcode = "0"; errmsg = "Success";
                        }
                        else
                        {
                            errcode = "-1"; errmsg = "message：no data";
                        }
                    }
                    else
                    {
                        errcode = "-1"; errmsg = "message：no data"; returnString = "[]";
                    }

                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode"; returnString = "[]";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service"; returnString = "[]";
            }
            string outInfo = "{\"OutputFlag\":{\"Function\":\"QryEateryDetail\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
           + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("QryEateryDetail,output:" + outInfo);
            return outInfo;
        }
        #endregion

        #region ...餐饮补贴...
        /// <summary>
        /// Returns one page of subsidy records filtered by time range, department and card number,
        /// with no door filter. Paging, the no-data rule and per-row error handling are the same as
        /// in QryEateryDetail, with SubsidyTime reformatted and SubsidyMoney written unquoted.
        /// </summary>
        [WebMethod]//查询补贴明细
        public string QryEaterySubsidyDetail(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int DeptID, string CardNo,
               int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEaterySubsidyDetail,input，AppKey："
                + AppKey + ",TimeStamp：" + TimeStamp
                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString()
                + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString()
                + ",ValidCode：" + ValidCode);

            //数据库连接配置
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            string returnString = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    // A null unit or a TotalRecord of 0 gives -1 "no data" and an empty array.
                    InfoFacadePageingUnit pageUnit = ServiceFactory.CommQueryBLL.qryEaterySubsidyDetail(StartTime, EndTime, DeptID, CardNo, PageIdx, NumPerPage);
                    if (pageUnit != null && pageUnit.TotalRecord > 0)
                    {
                        returnString += "[";
                        DataTable dt = pageUnit.ResultDataTable;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // An unparseable SubsidyTime, or a missing column, throws here and
                                // the row is skipped after logging.
                                returnString += "{\"SubsidyTime\":\"" + DateTime.Parse(dt.Rows[i]["SubsidyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"DeptID\":" + dt.Rows[i]["DeptID"].ToString()
                                + ",\"DeptName\":\"" + dt.Rows[i]["DeptName"].ToString() + "\",\"CardNo\":\"" + dt.Rows[i]["CardNO"].ToString() + "\""
                                + ",\"PersonnelName\":\"" + dt.Rows[i]["PersonnelName"].ToString() + "\",\"LastName\":\"" + dt.Rows[i]["LastName"].ToString() + "\""
                                + ",\"SubsidyMoney\":" + dt.Rows[i]["SubsidyMoney"].ToString()
                                + ",\"GroupID\":" + dt.Rows[i]["GroupID"].ToString() + ",\"GroupName\":\"" + dt.Rows[i]["GroupName"].ToString() + "\""
                                + "},";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("QryEaterySubsidyDetail,exception:" + ex.Message
                                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString()
                                + "，CardNo " + CardNo);
                            }
                        }
                        if (returnString.Length > 0) returnString = returnString.Substring(0, returnString.Length - 1);
                        returnString += "]";
                        if (returnString.Trim().Length > 0)
                        {//有数据
                            errcode = "0"; errmsg = "Success";
                        }
                        else
                        {
                            errcode = "-1"; errmsg = "message：no data";
                        }
                    }
                    else
                    {
                        errcode = "-1"; errmsg = "message：no data"; returnString = "[]";
                    }

                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode"; returnString = "[]";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service"; returnString = "[]";
            }
            // The envelope and output log spell the function name with a lower-case q,
            // "qryEaterySubsidyDetail", while the input log uses "QryEaterySubsidyDetail".
            string outInfo = "{\"OutputFlag\":{\"Function\":\"qryEaterySubsidyDetail\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
           + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("qryEaterySubsidyDetail,output:" + outInfo);
            return outInfo;
        }
        #endregion

        #region ...餐饮补助...
        /// <summary>
        /// Returns one page of supply records filtered by time range, department and card number
        /// through qryEaterySupplyDetail. It follows the same paging, no-data and row-skipping
        /// rules as the subsidy query, with SupplyTime reformatted to yyyy-MM-dd HH:mm:ss and
        /// SupplyMoney written unquoted.
        /// </summary>
        [WebMethod]//查询补助明细
        public string QryEaterySupplyDetail(string AppKey, string TimeStamp, DateTime StartTime, DateTime EndTime, int DeptID, string CardNo,
               int PageIdx, int NumPerPage, string ValidCode)
        {
            ErrorLog.Write("QryEaterySupplyDetail,input，AppKey："
                + AppKey + ",TimeStamp：" + TimeStamp
                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString()
                + "，DeptID " + DeptID.ToString() + "，CardNo " + CardNo + "，PageIdx " + PageIdx.ToString() + "，NumPerPage " + NumPerPage.ToString()
                + ",ValidCode：" + ValidCode);

            //数据库连接配置
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());
            string returnString = string.Empty;
            string errcode = "0";
            string errmsg = string.Empty;
            string loginUser = string.Empty;
            if (Integration.Interface.Business.DataCatch.ValidateSuppportWebService())
            {//验证webservice开关
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out loginUser))
                {//验证传入的加密字符串
                    // A null unit or a TotalRecord of 0 gives -1 "no data" and an empty array.
                    InfoFacadePageingUnit pageUnit = ServiceFactory.CommQueryBLL.qryEaterySupplyDetail(StartTime, EndTime, DeptID, CardNo, PageIdx, NumPerPage);
                    if (pageUnit != null && pageUnit.TotalRecord > 0)
                    {
                        DataTable dt = pageUnit.ResultDataTable;
                        returnString += "[";
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // CardNo is read from column CardNO and published as a quoted
                                // string. A row that cannot be read or whose time cannot be parsed
                                // is logged and left out.
                                returnString += "{\"SupplyTime\":\"" + DateTime.Parse(dt.Rows[i]["SupplyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"DeptID\":" + dt.Rows[i]["DeptID"].ToString()
                                + ",\"DeptName\":\"" + dt.Rows[i]["DeptName"].ToString() + "\",\"CardNo\":\"" + dt.Rows[i]["CardNO"].ToString() + "\""
                                + ",\"PersonnelName\":\"" + dt.Rows[i]["PersonnelName"].ToString() + "\",\"LastName\":\"" + dt.Rows[i]["LastName"].ToString() + "\""
                                + ",\"SupplyMoney\":" + dt.Rows[i]["SupplyMoney"].ToString()
                                + ",\"GroupID\":" + dt.Rows[i]["GroupID"].ToString() + ",\"GroupName\":\"" + dt.Rows[i]["GroupName"].ToString() + "\""
                                + "},";
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Write("QryEaterySupplyDetail,exception:" + ex.Message
                                + "，StartTime " + StartTime.ToString() + "，EndTime " + EndTime.ToString() + "，DeptID " + DeptID.ToString()
                                + "，CardNo " + CardNo);
                            }
                        }
                        if (returnString.Length > 0) returnString = returnString.Substring(0, returnString.Length - 1);
                        returnString += "]";
                        if (returnString.Trim().Length > 0)
                        {//有数据
                            errcode = "0"; errmsg = "Success";
                        }
                        else
                        {
                            errcode = "-1"; errmsg = "message：no data";
                        }
                    }
                    else
                    {
                        errcode = "-1"; errmsg = "message：no data"; returnString = "[]";
                    }

                }
                else
                {//签名错误
                    errcode = "-2"; errmsg = "message：invalid validcode"; returnString = "[]";
                }
            }
            else
            {
                errcode = "-99"; errmsg = "message：don't have permission to use the web service"; returnString = "[]";
            }
            // Uses the same envelope as the other queries, with Function set to
            // "QryEaterySupplyDetail".
            string outInfo = "{\"OutputFlag\":{\"Function\":\"QryEaterySupplyDetail\",\"ErrCode\":\"" + errcode + "\",\"ErrMsg\":\"" + errmsg + "\"}"
           + ",\"OutputData\":" + returnString + "}";
            ErrorLog.Write("QryEaterySupplyDetail,output:" + outInfo);
            return outInfo;
        }
        #endregion

        #endregion
    }
}
