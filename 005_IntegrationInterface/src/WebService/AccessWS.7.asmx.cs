/*
 * Creates, edits and deletes personnel records and issues or edits their cards through SOAP web
 * methods, then pushes the changes to access controllers over TCP. Each web method follows the
 * same chain: log the input, set the database connection string, check that the web service is
 * enabled, check the valid code, and then check department or person scope and a named operation
 * right. The scope and right checks are skipped for a blank AppKey or the super user. Every step
 * writes into a local errCode/errMsg pair, and the business call runs only while errCode is still
 * "0". The outcome is returned as an XML string built by concatenation and also logged. After a
 * card change, AutoDownLoadPersonDPUParameter logs in over TCP and sends one command block, while
 * a delete starts background threads for the same kind of work.
 */
using System;
using System.Data;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Web.Services;
using Integration.Interface.Business;
using MADTL.ORM;
using System.Security.Cryptography;
using System.IO;
using System.Drawing;
using MADTL.Collections;
using Integration.Interface.Common;

namespace Integration.Interface.WebService
{
    public partial class AccessWS : System.Web.Services.WebService
    {
        #region 人员基本信息

        /// <summary>
        /// 人员基本信息操作
        /// </summary>
        /// <param name="AppKey">登录标识</param>
        /// <param name="TimeStamp">时间戳，取系统时间的UTC时间，精确到秒</param>
        /// <param name="Type">类型, 1:新增，2:编辑</param>
        /// <param name="PersonnelID">人员编号，-1：新增，其它：编辑</param>
        /// <param name="DeptID">部门编号</param>
        /// <param name="GroupID">人员组编号</param>
        /// <param name="LastName">姓</param>
        /// <param name="FirstName">名</param>
        /// <param name="PersonnelCode">人员工号</param>
        /// <param name="Gender">性别，M.男，F.女</param>
        /// <param name="IDCard">身份证号</param>
        /// <param name="Birthday">生日</param>
        /// <param name="Marriage">是否已婚</param>
        /// <param name="NativePlace">籍贯</param>
        /// <param name="Nation">民族</param>
        /// <param name="AccessionDate">加入日期</param>
        /// <param name="DimissionDate">离职日期</param>
        /// <param name="Duty">职位</param>
        /// <param name="Diploma">学历</param>
        /// <param name="School">毕业院校</param>
        /// <param name="Speciality">专业</param>
        /// <param name="Address">家庭住址</param>
        /// <param name="Phone">联系电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Remark">备注</param>
        /// <param name="FloorNumber">楼层数</param>
        /// <param name="HasPhoto">是否有照片</param>
        /// <param name="IsLose">是否挂失</param>
        /// <param name="IsStop">是否停用</param>
        /// <param name="IsVisitor">是否访客</param>
        /// <param name="MeetingPerson">被访人</param>
        /// <param name="Purpose">来访目的</param>
        /// <param name="PhotoBase64">照片的base64字符串</param>
        /// <param name="FaceDeviceType">设备型号: 1.NF1000; 2.NF1500; 3.NF2000;4.NF3000;5.NF3500; 6.NF4000; 7.NF5000;8.NF6000; 9.NF7000;10.NF8000; 11.NF9000; 12.NF9500;</param>
        /// <param name="ValidCode">MD5加密:md5(AppKey|TimeStamp)</param>
        /// <returns></returns>
        [WebMethod]
        public string PersonOperations2(string AppKey, string TimeStamp, int Type, int PersonnelID, int DeptID, int GroupID, string LastName, string FirstName, string PersonnelCode, string Gender, string IDCard, string Birthday, bool Marriage, string NativePlace, string Nation, string AccessionDate, string DimissionDate,
            string Duty, string Diploma, string School, string Speciality, string Address, string Phone, string Email, string Remark, int FloorNumber, bool HasPhoto, bool IsLose, bool IsStop, bool IsVisitor, string MeetingPerson, string Purpose, string PhotoBase64, string FaceDeviceType, string ValidCode)
        {
            // Every argument except PhotoBase64 is written to the log, ValidCode included, so the
            // log line stays short even when a photo is sent.
            ErrorLog.Write("PersonOperations2,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type + "，PersonnelID：" + PersonnelID + "，DeptID：" + DeptID + "，GroupID：" + GroupID + "，LastName：" + LastName + "，FirstName：" + FirstName + "，PersonnelCode：" + PersonnelCode + "，Gender：" + Gender + "，IDCard：" + IDCard + "，Birthday：" + Birthday + "，Marriage：" + Marriage + "，NativePlace：" + NativePlace + "，Nation：" + Nation + "，AccessionDate：" + AccessionDate + "，DimissionDate：" + DimissionDate + "，Duty：" + Duty + "，Diploma：" + Diploma + "，School：" + School + "，Speciality：" + Speciality + "，Address：" + Address + "，Phone：" + Phone + "，Email：" + Email + "，Remark：" + Remark + "，FloorNumber：" + FloorNumber + "，HasPhoto：" + HasPhoto + "，IsLose：" + IsLose + "，IsStop：" + IsStop + "，IsVisitor：" + IsVisitor + "，MeetingPerson：" + MeetingPerson + "，Purpose：" + Purpose + "，FaceDeviceType：" + FaceDeviceType + "，ValidCode：" + ValidCode);
            // The connection string is read from the ConnectString app setting on every call,
            // before any business object is used. If the setting is missing, AppSettings yields
            // null and the Trim call throws before any XML is produced.
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            // errCode starts at "0" and each later stage runs only while it is still "0". Inside
            // the permission block both checks always run, so the last failing check decides which
            // code the caller sees.
            string errCode = "0", errMsg = string.Empty;
            string username = string.Empty;
            string personnelID = string.Empty;
            byte[] imgByte = null;
            string photo_path = string.Empty;

            // When the web service is disabled, the response is -99 and neither the valid code nor
            // any permission is examined.
            if (DataCatch.ValidateSuppportWebService())
            {
                // Besides accepting or rejecting ValidCode, ValidateMD5 supplies the user name
                // that decides whether the scope and right checks below are skipped.
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out username))
                {
                    DataTable dtData = null;
                    // The checks are bypassed when the trimmed AppKey is empty or when username
                    // equals BusinessConfigObject.SuperUserName, compared case-insensitively
                    // through ToUpper.
                    if (AppKey.Trim().Length > 0 && username.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        // GetOperatorsDeptRight returns a list of tables and at least two are
                        // required; fewer, or null, counts as no permission. This method filters
                        // the first table by department, while the delete and card methods filter
                        // the second table by person.
                        TabList tbls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tbls != null && tbls.Count > 1)
                        {
                            dtData = tbls.TableArray[0];
                            // DeptID is an int, so the filter is a plain numeric expression such
                            // as "DeptID=12". An empty result means the department is outside the
                            // operator's scope and sets -3.
                            DataRow[] FiDataRow = dtData.Select("DeptID=" + DeptID);
                            if (FiDataRow.Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate personnel info of this department " + DeptID;
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this personnel info";
                        }
                        string RightName = string.Empty;
                        // Type 1 needs the acPersonAdd right and Type 2 needs acPersonEdit. Any
                        // other Type leaves RightName empty, and if that right check passes the
                        // request is still rejected later with -3.
                        if (Type == 1)
                        {
                            RightName = "acPersonAdd";
                        }
                        else if (Type == 2)
                        {
                            RightName = "acPersonEdit";
                        }
                        // A failed right check overwrites any -3 set by the scope check, so a
                        // caller lacking both sees -1011.
                        if (!ValidateUserOperationRight(AppKey, RightName))
                        {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                    // The photo is handled only after every check has passed, so a rejected
                    // request never touches the Upload folder.
                    if (errCode == "0")
                    {
                        try
                        {
                            // Exceptions in this block are only logged and errCode stays "0", so a
                            // bad photo does not stop the record from being saved. A null
                            // PhotoBase64 fails on Length and lands in the same catch. If decoding
                            // throws, imgByte stays null. If decoding succeeds but the Bitmap
                            // cannot be built, imgByte keeps the decoded bytes.
                            if (PhotoBase64.Length > 0)
                            {
                                // imgByte holds the raw decoded bytes. These bytes, not the
                                // re-encoded JPEG written below, are what PersonOperations
                                // receives.
                                imgByte = Convert.FromBase64String(PhotoBase64);
                                using (MemoryStream mStream = new MemoryStream(imgByte))
                                {
                                    // Building a Bitmap from the stream is what shows the bytes
                                    // form a readable image. The image is then re-encoded as JPEG
                                    // for SaveUFPicture.
                                    Bitmap bmp = new Bitmap(mStream);
                                    // Every call uses the same fixed file, Upload\1.jpg under the
                                    // application base directory. The folder is created on first
                                    // use.
                                    string path = AppDomain.CurrentDomain.BaseDirectory + @"Upload\";
                                    if (!Directory.Exists(path))
                                    {
                                        Directory.CreateDirectory(path);
                                    }
                                    // An existing file is deleted first. A failed delete is
                                    // ignored and Save is attempted anyway, and a failing Save is
                                    // caught by the outer catch.
                                    if (File.Exists(path + "1.jpg"))
                                    {
                                        try
                                        {
                                            File.Delete(path + "1.jpg");
                                        }
                                        catch
                                        { }
                                    }
                                    bmp.Save(path + "1.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                                    // The Bitmap is not in a using block, so it is disposed here
                                    // explicitly, before the memory stream closes at the end of
                                    // the using.
                                    bmp.Dispose();
                                    photo_path = path + "1.jpg";
                                }
                                // SaveUFPicture receives the temporary JPEG path, the numbers 800
                                // and 0, and PersonnelCode. Its return value is treated as a saved
                                // path when it contains ".jpg" and as an error message otherwise.
                                string uploadPath = PublicMethods.SaveUFPicture(photo_path, 800, 0, PersonnelCode);
                                // A result without ".jpg" becomes errMsg with code -50, which
                                // stops the database call below.
                                if (!uploadPath.Contains(".jpg"))
                                {
                                    errCode = "-50";
                                    errMsg = uploadPath;
                                }
                            }
                            else
                            {
                                // An empty photo string is only logged and imgByte stays null, so
                                // the record is saved without photo bytes.
                                ErrorLog.Write("DownVisitor,照片是空的");
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write("photo:" + ex.Message);
                        }
                    }
                    if (errCode == "0")
                    {
                        // A Type outside 1 and 2 skips the database entirely and returns -3.
                        if (Type >= 1 && Type <= 2)
                        {
                            // Each date string is parsed independently with DateTime.Parse under
                            // the server's culture. An empty, null or unparseable value is caught
                            // and replaced by the fixed fallback date in the catch, so a bad date
                            // never fails the request.
                            DateTime dtBirthday = DateTime.MinValue;
                            try
                            {
                                dtBirthday = DateTime.Parse(Birthday);
                            }
                            catch
                            { 
                                dtBirthday = DateTime.Parse("1753-01-01");
                            }
                            DateTime dtAccessionDate = DateTime.MinValue;
                            try
                            {
                                dtAccessionDate = DateTime.Parse(AccessionDate);
                            }
                            catch
                            {
                                dtAccessionDate = DateTime.Parse("1753-01-01");
                            }
                            DateTime dtDimissionDate = DateTime.MinValue;
                            try
                            {
                                dtDimissionDate = DateTime.Parse(DimissionDate);
                            }
                            catch
                            {
                                dtDimissionDate = DateTime.Parse("1753-01-01");
                            }
                            try
                            {
                                // All fields, the photo bytes and the FaceDeviceType string go to
                                // CommQueryBLL.PersonOperations. It answers with a table whose
                                // first row carries rtn and PersonnelID.
                                DataTable dtResult = ServiceFactory.CommQueryBLL.PersonOperations(Type, PersonnelID, DeptID, GroupID, LastName, FirstName, PersonnelCode, Gender, IDCard, dtBirthday, Marriage, NativePlace, Nation, dtAccessionDate, dtDimissionDate,
                                    Duty, Diploma, School, Speciality, Address, Phone, Email, Remark, FloorNumber, HasPhoto, IsLose, IsStop, IsVisitor, MeetingPerson, Purpose, imgByte, FaceDeviceType);
                                if (dtResult != null && dtResult.Rows.Count >= 0)
                                {
                                    // PersonnelID is read before the switch, so it is returned in
                                    // the XML whatever rtn is. rtn "0" means success, "-1" maps to
                                    // -4 (already exists), "-2" to -5 (no such person), "-3" to
                                    // -3, and anything else to -6.
                                    string rtn = dtResult.Rows[0]["rtn"].ToString();
                                    personnelID = dtResult.Rows[0]["PersonnelID"].ToString();
                                    switch (rtn)
                                    {
                                        case "0":
                                            errCode = "0";
                                            errMsg = "success";
                                            // On success an operator-log entry is written with the
                                            // server host name. An add logs FirstName followed
                                            // directly by LastName with no separator, and an edit
                                            // logs the returned PersonnelID.
                                            string operationLog = string.Empty;
                                            if (Type == 1)
                                            {
                                                operationLog = "add person,full name:" + FirstName + LastName;
                                            }
                                            else
                                            {
                                                operationLog = "eidt person,personnelID:" + personnelID;
                                            }
                                            ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationLog, 0, 0, 0, Dns.GetHostName());
                                            break;
                                        case "-1":
                                            errCode = "-4";
                                            errMsg = "message：this personnelid or code or name is already exist";
                                            break;
                                        case "-2":
                                            errCode = "-5";
                                            errMsg = "message：no such person";
                                            break;
                                        case "-3":
                                            errCode = "-3";
                                            errMsg = "message：type of operate is incorrect";
                                            break;
                                        default:
                                            errCode = "-6";
                                            errMsg = "message：operate data failure";
                                            break;
                                    }
                                }
                                else
                                {
                                    errCode = "-7";
                                    errMsg = "message：operate failure";
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception from PersonOperations or from the log write maps
                                // to -8. The exception text is not written to the log.
                                errCode = "-8";
                                errMsg = "message：exception";
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }
            // PersonnelID stays empty unless the business call returned a row, so callers get an
            // empty element on every failure that happens before it.
            string xmlString = "<Integration><PersonOperations2><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg><PersonnelID>" + personnelID + "</PersonnelID></Head></PersonOperations2></Integration>";
            ErrorLog.Write("PersonOperations2,output:" + xmlString);
            return xmlString;
        }

        /// <summary>
        /// 删除人员基本信息
        /// </summary>
        /// <param name="AppKey">登录标识</param>
        /// <param name="TimeStamp">时间戳，取系统时间的UTC时间，精确到秒</param>
        /// <param name="PersonnelID">本地人员编号</param>
        /// <param name="ValidCode">MD5加密:md5(AppKey|TimeStamp)</param>
        /// <returns></returns>
        [WebMethod]
        public string DeletePersonInfo(string AppKey, string TimeStamp, int PersonnelID, string ValidCode)
        {
            // The log line holds the same four arguments the method receives.
            ErrorLog.Write("DeletePersonInfo,input，AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，PersonnelID：" + PersonnelID + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errCode = "0", errMsg = string.Empty;
            string username = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out username))
                {
                    // Only 0 is rejected here, with -4, before any permission lookup. Negative IDs
                    // pass through to the scope check and to the business calls.
                    if (PersonnelID == 0)
                    {
                        errCode = "-4";
                        errMsg = "message：PersonnelID can not be 0";
                    }
                    else
                    {
                        DataTable dtData = null;
                        if (AppKey.Trim().Length > 0 && username.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                        {
                            TabList tbls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                            if (tbls != null && tbls.Count > 1)
                            {
                                // For deletes, scope is checked per person: the second table of
                                // GetOperatorsDeptRight must contain a row with this PersonnelID.
                                dtData = tbls.TableArray[1];
                                DataRow[] FiDataRow = dtData.Select("PersonnelID=" + PersonnelID);
                                if (FiDataRow.Length == 0)
                                {
                                    errCode = "-3";
                                    errMsg = "message：don't have permission to operate this personnel info";
                                }
                            }
                            else
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this personnel info";
                            }
                            string RightName = string.Empty;
                            // Deleting needs the acPersonDelete right. Its failure overwrites a
                            // scope failure, as in the other methods.
                            RightName = "acPersonDelete";
                            if (!ValidateUserOperationRight(AppKey, RightName))
                            {
                                errCode = "-1011";
                                errMsg = "message：don't have permission to operate";
                            }
                        }
                    }
                    if (errCode == "0")
                    {
                        // Card information is read before DeletePersonInfo runs and, after a
                        // successful delete, is handed to the background thread started below.
                        DataTable cardInfo = ServiceFactory.CommQueryBLL.GetCardInfos(PersonnelID, "");
                        // proc_JudgeFaceDevice returns a list of tables. One background thread is
                        // started for each non-empty table, using that table's first row. These
                        // threads start before the delete runs, and the response never waits for
                        // them.
                        TabList tbls2 = ServiceFactory.CommQueryBLL.proc_JudgeFaceDevice(PersonnelID);
                        if (tbls2 != null)
                        {
                            for (int i = 0; i < tbls2.TableArray.Length; i++)
                            {
                                DataTable fiDT = tbls2.TableArray[i];
                                if (fiDT != null && fiDT.Rows.Count > 0)
                                {
                                    myThreadClass mc = new myThreadClass();
                                    mc.AppKey = AppKey;
                                    mc.PersonnelID = PersonnelID;
                                    // int.Parse requires PersonnelType to be numeric. This code is
                                    // outside any try, so a non-numeric value ends the request
                                    // with an exception instead of an XML reply.
                                    mc.PersonnelType = int.Parse(fiDT.Rows[0]["PersonnelType"].ToString());
                                    Thread myt = null;
                                    string faceDevice = fiDT.Rows[0]["FaceDevice"].ToString();
                                    // The device model name is mapped to a FaceDeviceType number
                                    // that does not follow the order in the FaceDeviceType
                                    // parameter doc: NF2000 gives 0 and NF1500 gives 6. A name not
                                    // listed here leaves FaceDeviceType unassigned by this switch.
                                    switch (faceDevice)
                                    {
                                        case "NF1000": mc.FaceDeviceType = 1; break;
                                        case "NF1500": mc.FaceDeviceType = 6; break;
                                        case "NF2000": mc.FaceDeviceType = 0; break;
                                        case "NF3000": mc.FaceDeviceType = 2; break;
                                        case "NF3500": mc.FaceDeviceType = 9; break;
                                        case "NF4000": mc.FaceDeviceType = 3; break;
                                        case "NF5000": mc.FaceDeviceType = 4; break;
                                        case "NF6000": mc.FaceDeviceType = 5; break;
                                        case "NF7000": mc.FaceDeviceType = 8; break;
                                        case "NF8000": mc.FaceDeviceType = 7; break;
                                        case "NF9000": mc.FaceDeviceType = 10; break;
                                        case "NF9500": mc.FaceDeviceType = 11; break;
                                    }
                                    // Each thread runs AutoDownLoadPersonDPUParameter2 on its own
                                    // myThreadClass instance, so threads for different tables
                                    // share no fields.
                                    myt = new Thread(mc.AutoDownLoadPersonDPUParameter2);
                                    myt.Start();
                                }
                            }

                        }
                        // rtn "0" from DeletePersonInfo means deleted, "-1" maps to -3 (no such
                        // person), and any other value maps to -1.
                        DataTable dt = ServiceFactory.CommQueryBLL.DeletePersonInfo(PersonnelID);
                        if (dt != null && dt.Rows.Count >= 0)
                        {
                            string rtn = dt.Rows[0]["rtn"].ToString();
                            switch (rtn)
                            {
                                case "0":
                                    errCode = "0";
                                    errMsg = "success";
                                    // After a successful delete, a second background thread is
                                    // started with Type 2 and the card table captured before the
                                    // delete. The operator log is then written synchronously
                                    // before the response is built.
                                    myThreadClass objmyThreadClass = new myThreadClass();
                                    objmyThreadClass.AppKey = AppKey;
                                    objmyThreadClass.PersonnelID = PersonnelID;
                                    objmyThreadClass.Type = 2;
                                    objmyThreadClass.dtCardInfo = cardInfo;
                                    Thread myth = new Thread(objmyThreadClass.AutoDownLoadPersonDPUParameter);
                                    myth.Start();
                                    ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, "delete person,PersonnelID:" + PersonnelID, 0, 0, 0, Dns.GetHostName());
                                    break;
                                case "-1":
                                    errCode = "-3";
                                    errMsg = "message：no such person";
                                    break;
                                default:
                                    errCode = "-1";
                                    errMsg = "message：operate data failure";
                                    break;
                            }
                        }
                        else
                        {
                            errCode = "-1";
                            errMsg = "message：operate failure";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }
            // The delete reply carries only the error code and message, with no PersonnelID
            // element.
            string xmlString = "<Integration><DeletePersonInfo><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head></DeletePersonInfo></Integration>";
            ErrorLog.Write("DeletePersonInfo,output:" + xmlString);
            return xmlString;
        }


        #endregion
        #region 人员发卡信息

        /// <summary>
        /// 发卡、修改卡
        /// </summary>
        /// <param name="AppKey">登录标识</param>
        /// <param name="TimeStamp">时间戳，取系统时间的UTC时间，精确到秒</param>
        /// <param name="Type">类型, 1:发卡，2:编辑</param>
        /// <param name="PersonnelID">本地人员编号</param>
        /// <param name="CardNo">卡号'ULong',-1:表示按指纹发卡</param>
        /// <param name="EndTime">有效期,形如：2013-06-19 11:00:00</param>
        /// <param name="AreaID">区域编号</param>
        /// <param name="CardPINID">密码组编号</param>
        /// <param name="IsTemp">是否临时卡</param>
        /// <param name="IsSpecial">是否特赦卡</param>
        /// <param name="IsFirst">是否提升卡</param>
        /// <param name="IsArea">是否门内判定</param>
        /// <param name="Deactivate">是否失活卡</param>
        /// <param name="DeactivateDays">失活天数</param>
        /// <param name="LastCardEVTime">第一次按卡时间</param>
        /// <param name="CardPIN">卡密码</param>
        /// <param name="SuperCardPIN">超级按卡密码</param>
        /// <param name="TempCardStartTime">临时卡开始时间</param>
        /// <param name="TempCardEndTime">临时卡结束时间</param>
        /// <param name="CustomID">卡式格式ID</param>
        /// <param name="ValidCode">MD5加密:md5(AppKey|TimeStamp)</param>
        /// <returns></returns>
        [WebMethod]
        public string EditPersonnelCardOperations(string AppKey, string TimeStamp, int Type, int PersonnelID, string CardNo, string EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string SuperCardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, string ValidCode)
        {
            // CardPIN and SuperCardPIN are masked as *** in the log. ValidCode and all other
            // fields are logged as given.
            ErrorLog.Write("EditPersonnelCardOperations,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type + "，PersonnelID：" + PersonnelID + "，CardNo：" + CardNo + "，EndTime：" + EndTime + "，AreaID：" + AreaID + "，CardPINID：" + CardPINID + "，IsTemp：" + IsTemp + "，IsSpecial：" + IsSpecial + "，IsFirst：" + IsFirst + "，IsArea：" + IsArea + "，Deactivate：" + Deactivate + "，DeactivateDays：" + DeactivateDays + "，LastCardEVTime：" + LastCardEVTime + "，CardPIN：***" + "，SuperCardPIN：***" + "，TempCardStartTime：" + TempCardStartTime + "，TempCardEndTime：" + TempCardEndTime + "，CustomID：" + CustomID + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errCode = "0", errMsg = string.Empty;
            string username = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                // This parse only validates CardNo, and its value is discarded. Null, empty,
                // negative values such as "-1" and anything above the ulong range set -1. This
                // check and the temp-card check run before ValidateMD5, so an invalid valid code
                // replaces them with -2.
                try
                {
                    ulong cardNo = ulong.Parse(CardNo);
                }
                catch (Exception)
                {
                    errCode = "-1";
                    errMsg = "message：card no is out of range";
                }
                // A temporary card is rejected only when both its start and end times are empty.
                // Supplying either one passes.
                if (IsTemp && string.IsNullOrEmpty(TempCardStartTime) && string.IsNullOrEmpty(TempCardEndTime))
                {
                    errCode = "-10";
                    errMsg = "message：the time range of temp card is empty！";
                }
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out username))
                {
                    DataTable dtData = null;
                    if (AppKey.Trim().Length > 0 && username.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tbls != null && tbls.Count > 1)
                        {
                            // Card operations are scoped per person, like deletes: the second
                            // table of GetOperatorsDeptRight must contain this PersonnelID.
                            dtData = tbls.TableArray[1];
                            DataRow[] FiDataRow = dtData.Select("PersonnelID=" + PersonnelID);
                            if (FiDataRow.Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this personnel card info";
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this personnel card info";
                        }
                        string RightName = string.Empty;
                        // Issuing and editing a card both require the acPersonAccessEdit right.
                        RightName = "acPersonAccessEdit";
                        if (!ValidateUserOperationRight(AppKey, RightName))
                        {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                    if (errCode == "0")
                    {
                        // Type must be 1 (issue) or 2 (edit); any other value returns -4 without a
                        // database call.
                        if (Type >= 1 && Type <= 2)
                        {
                            DataTable dtPersonAccessSecurityGroups = null;
                            dtPersonAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                            // CardNo is parsed again, this time as a signed 64-bit value, for the
                            // business call. EndTime and the other time fields are passed as the
                            // raw strings.
                            DataTable dt = ServiceFactory.CommQueryBLL.EditPersonnelCardOperations2(Type, PersonnelID, Int64.Parse(CardNo), EndTime, AreaID, CardPINID, IsTemp, IsSpecial, IsFirst, IsArea, Deactivate, DeactivateDays, LastCardEVTime, CardPIN, SuperCardPIN, TempCardStartTime, TempCardEndTime, CustomID);

                            if (Type == 2)
                            {
                            }

                            if (dt != null && dt.Rows.Count >= 0)
                            {
                                // rtn "0" means success. "-1" maps to -5, "-2" to -6 (card owned
                                // by someone else), "-3" to -8 (person already has a card), "-5"
                                // to -9, and any other value, including "-4", to -7.
                                string rtn = dt.Rows[0]["rtn"].ToString();
                                switch (rtn)
                                {
                                    case "0":
                                        errCode = "0";
                                        errMsg = "success";
                                        if (Type == 1 || Type == 2)
                                        {
                                            // The controller push runs synchronously with Type 1
                                            // and no card table, so the command carries only
                                            // PersonnelID. Its boolean result is not checked, and
                                            // the reply stays success even when the push fails.
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                        }
                                        string operationLog = string.Empty;
                                        if (Type == 1)
                                        {
                                            operationLog = "Issue Card,PersonnelID:" + PersonnelID + ",CardNo:" + CardNo;
                                        }
                                        else
                                        {
                                            operationLog = "Edit Card,PersonnelID:" + PersonnelID + ",CardNo:" + CardNo;
                                        }
                                        // The log entry names the operation by Type and records
                                        // the CardNo string exactly as the caller sent it.
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationLog, 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        errCode = "-5";
                                        errMsg = "message：no such person";
                                        break;
                                    case "-2":
                                        errCode = "-6";
                                        errMsg = "message：this card belong to other person already";
                                        break;
                                    case "-3":
                                        errCode = "-8";
                                        errMsg = "message：this person already have other card";
                                        break;
                                    case "-5":
                                        errCode = "-9";
                                        errMsg = "message：no such operate type";
                                        break;
                                    default:
                                        errCode = "-7";
                                        errMsg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                errCode = "-7";
                                errMsg = "message：operate failure";
                            }
                        }
                        else
                        {
                            errCode = "-4";
                            errMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }
            // The reply has only ErrCode and ErrMsg; no card or person identifiers are echoed
            // back.
            string xmlString = "<Integration><EditPersonnelCardOperations><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head></EditPersonnelCardOperations></Integration>";
            ErrorLog.Write("EditPersonnelCardOperations,output:" + xmlString);
            return xmlString;
        }

        /// <summary>
        /// 发卡、修改卡
        /// </summary>
        /// <param name="AppKey">登录标识</param>
        /// <param name="TimeStamp">时间戳，取系统时间的UTC时间，精确到秒</param>
        /// <param name="Type">类型, 1:发卡，2:编辑</param>
        /// <param name="PersonnelID">本地人员编号</param>
        /// <param name="CardNo">卡号'ULong',-1:表示按指纹发卡</param>
        /// <param name="IssueCode">发卡者</param>
        /// <param name="EndTime">有效期,形如：2013-06-19 11:00:00</param>
        /// <param name="AreaID">区域编号</param>
        /// <param name="CardPINID">密码组编号</param>
        /// <param name="IsTemp">是否临时卡</param>
        /// <param name="IsSpecial">是否特赦卡</param>
        /// <param name="IsFirst">是否提升卡</param>
        /// <param name="IsArea">是否门内判定</param>
        /// <param name="Deactivate">是否失活卡</param>
        /// <param name="DeactivateDays">失活天数</param>
        /// <param name="LastCardEVTime">第一次按卡时间</param>
        /// <param name="CardPIN">卡密码</param>
        /// <param name="SuperCardPIN">超级按卡密码</param>
        /// <param name="TempCardStartTime">临时卡开始时间</param>
        /// <param name="TempCardEndTime">临时卡结束时间</param>
        /// <param name="CustomID">卡式格式ID</param>
        /// <param name="ValidCode">MD5加密:md5(AppKey|TimeStamp)</param>
        /// <returns></returns>
        [WebMethod]
        public string EditPersonnelCardOperations2(string AppKey, string TimeStamp, int Type, int PersonnelID, string CardNo, int IssueCode, string EndTime, int AreaID, int CardPINID, bool IsTemp, bool IsSpecial, bool IsFirst, bool IsArea, bool Deactivate, int DeactivateDays, string LastCardEVTime, string CardPIN, string SuperCardPIN, string TempCardStartTime, string TempCardEndTime, int CustomID, string ValidCode)
        {
            // This log line matches EditPersonnelCardOperations plus IssueCode, with both PINs
            // masked the same way.
            ErrorLog.Write("EditPersonnelCardOperations2,input,AppKey：" + AppKey + "，TimeStamp：" + TimeStamp + "，Type：" + Type + "，PersonnelID：" + PersonnelID + "，CardNo：" + CardNo + "，IssueCode：" + IssueCode + "，EndTime：" + EndTime + "，AreaID：" + AreaID + "，CardPINID：" + CardPINID + "，IsTemp：" + IsTemp + "，IsSpecial：" + IsSpecial + "，IsFirst：" + IsFirst + "，IsArea：" + IsArea + "，Deactivate：" + Deactivate + "，DeactivateDays：" + DeactivateDays + "，LastCardEVTime：" + LastCardEVTime + "，CardPIN：***" + "，SuperCardPIN：***" + "，TempCardStartTime：" + TempCardStartTime + "，TempCardEndTime：" + TempCardEndTime + "，CustomID：" + CustomID + "，ValidCode：" + ValidCode);
            BusinessConfigObject.SetConnectString(System.Configuration.ConfigurationManager.AppSettings["ConnectString"].Trim());

            string errCode = "0", errMsg = string.Empty;
            string username = string.Empty;

            if (DataCatch.ValidateSuppportWebService())
            {
                // As in EditPersonnelCardOperations, CardNo and the temporary-card range are
                // validated before the valid code, so a failing ValidateMD5 replaces these codes
                // with -2.
                try
                {
                    ulong cardNo = ulong.Parse(CardNo);
                }
                catch (Exception)
                {
                    errCode = "-1";
                    errMsg = "message：card no is out of range";
                }
                if (IsTemp && string.IsNullOrEmpty(TempCardStartTime) && string.IsNullOrEmpty(TempCardEndTime))
                {
                    errCode = "-10";
                    errMsg = "message：the time range of temp card is empty！";
                }
                if (ValidateMD5(AppKey, TimeStamp, ValidCode, out username))
                {
                    DataTable dtData = null;
                    // The scope and right checks match EditPersonnelCardOperations: the person
                    // must be in the operator's second table, and the operator needs
                    // acPersonAccessEdit.
                    if (AppKey.Trim().Length > 0 && username.ToUpper() != BusinessConfigObject.SuperUserName.ToUpper())
                    {
                        TabList tbls = ServiceFactory.CommQueryBLL.GetOperatorsDeptRight(AppKey);
                        if (tbls != null && tbls.Count > 1)
                        {
                            dtData = tbls.TableArray[1];
                            DataRow[] FiDataRow = dtData.Select("PersonnelID=" + PersonnelID);
                            if (FiDataRow.Length == 0)
                            {
                                errCode = "-3";
                                errMsg = "message：don't have permission to operate this personnel card info";
                            }
                        }
                        else
                        {
                            errCode = "-3";
                            errMsg = "message：don't have permission to operate this personnel card info";
                        }
                        string RightName = string.Empty;
                        RightName = "acPersonAccessEdit";
                        if (!ValidateUserOperationRight(AppKey, RightName))
                        {
                            errCode = "-1011";
                            errMsg = "message：don't have permission to operate";
                        }
                    }
                    if (errCode == "0")
                    {
                        if (Type >= 1 && Type <= 2)
                        {
                            DataTable dtPersonAccessSecurityGroups = null;
                            dtPersonAccessSecurityGroups = ServiceFactory.CommQueryBLL.GetPersonAccessSecurityGroupDetails(PersonnelID);
                            // The only difference from EditPersonnelCardOperations is that
                            // IssueCode is passed to EditPersonnelCardOperations3.
                            DataTable dt = ServiceFactory.CommQueryBLL.EditPersonnelCardOperations3(Type, PersonnelID, Int64.Parse(CardNo), IssueCode, EndTime, AreaID, CardPINID, IsTemp, IsSpecial, IsFirst, IsArea, Deactivate, DeactivateDays, LastCardEVTime, CardPIN, SuperCardPIN, TempCardStartTime, TempCardEndTime, CustomID);

                            if (Type == 2)
                            {
                            }

                            if (dt != null && dt.Rows.Count >= 0)
                            {
                                // The rtn values map to the same reply codes as in
                                // EditPersonnelCardOperations.
                                string rtn = dt.Rows[0]["rtn"].ToString();
                                switch (rtn)
                                {
                                    case "0":
                                        errCode = "0";
                                        errMsg = "success";
                                        if (Type == 1 || Type == 2)
                                        {
                                            // The same synchronous Type 1 push follows a
                                            // successful issue or edit, and its result is not
                                            // checked.
                                            AutoDownLoadPersonDPUParameter(AppKey, PersonnelID, 1, null);
                                        }
                                        string operationLog = string.Empty;
                                        if (Type == 1)
                                        {
                                            operationLog = "Issue Card,PersonnelID:" + PersonnelID + ",CardNo:" + CardNo;
                                        }
                                        else
                                        {
                                            operationLog = "Edit Card,PersonnelID:" + PersonnelID + ",CardNo:" + CardNo;
                                        }
                                        ServiceFactory.CommQueryBLL.WriteOperatorLog(AppKey, operationLog, 0, 0, 0, Dns.GetHostName());
                                        break;
                                    case "-1":
                                        errCode = "-5";
                                        errMsg = "message：no such person";
                                        break;
                                    case "-2":
                                        errCode = "-6";
                                        errMsg = "message：this card belong to other person already";
                                        break;
                                    case "-3":
                                        errCode = "-8";
                                        errMsg = "message：this person already have other card";
                                        break;
                                    case "-5":
                                        errCode = "-9";
                                        errMsg = "message：no such operate type";
                                        break;
                                    default:
                                        errCode = "-7";
                                        errMsg = "message：operate data failure";
                                        break;
                                }
                            }
                            else
                            {
                                errCode = "-7";
                                errMsg = "message：operate failure";
                            }
                        }
                        else
                        {
                            errCode = "-4";
                            errMsg = "message：type of operate is incorrect";
                        }
                    }
                }
                else
                {
                    errCode = "-2";
                    errMsg = "message：invalid validcode";
                }
            }
            else
            {
                errCode = "-99";
                errMsg = "message：don't have permission to use the web service";
            }
            // The root child element is named after this method, so callers can tell the two card
            // replies apart.
            string xmlString = "<Integration><EditPersonnelCardOperations2><Head><ErrCode>" + errCode + "</ErrCode><ErrMsg>" + errMsg + "</ErrMsg></Head></EditPersonnelCardOperations2></Integration>";
            ErrorLog.Write("EditPersonnelCardOperations2,output:" + xmlString);
            return xmlString;
        }

        /// <summary>
        /// 自动下载控制器参数（按个人）
        /// </summary>
        /// <param name="Type">:1=>新增、编辑;2=>删除</param>
        /// <returns></returns>
        public bool AutoDownLoadPersonDPUParameter(string AppKey, int PersonnelID, int Type, DataTable dtCardInfo)
        {
            // Only AppKey and PersonnelID are logged; Type and the card table are not.
            ErrorLog.Write("AutoDownLoadPersonDPUParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID);

            bool ret = false;
            try
            {
                // The project's Socket helper prepares the TcpClient before its stream is taken.
                // If the client is not connected, GetStream throws InvalidOperationException,
                // which the outer catch turns into false.
                TcpClient client = new TcpClient();
                Socket.GetTcpClient(client);
                NetworkStream writer = client.GetStream();
                // The operator's password is looked up by AppKey and used by LoginSphinx on the
                // same connection. Nothing is written unless the login succeeds.
                string password = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(client, AppKey, password))
                {
                    try
                    {
                        object[] objs = null;
                        // Type 1 sends a 13-element array: a uint, a ulong, PersonnelID as an int,
                        // seven int zeros and three empty strings. The literal suffixes fix the
                        // boxed types.
                        if (Type == 1)
                        {
                            objs = new object[13] { 4u, 2ul, PersonnelID, (int)0, (int)0, (int)0, (int)0, (int)0, (int)0, (int)0, "", "", "" };
                        }
                        else if (Type == 2)
                        {
                            // Type 2 needs a card table with at least one row. A null or empty
                            // table throws into the inner catch and the method returns false. An
                            // empty CardNo is sent as 0.
                            string cardNO = dtCardInfo.Rows[0]["CardNo"].ToString();
                            ErrorLog.Write("AutoDownLoadPersonDPUParameter,type=2, input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID);

                            ulong cardNo = 0;
                            if (!string.IsNullOrEmpty(cardNO))
                            {
                                cardNo = ulong.Parse(cardNO);
                            }
                            int CardPINID = 0;
                            if (!string.IsNullOrEmpty(dtCardInfo.Rows[0]["CardPINID"].ToString()))
                            {
                                CardPINID = int.Parse(dtCardInfo.Rows[0]["CardPINID"].ToString());
                            }
                            // The card number is split into two ulong values, the high 32 bits
                            // first and the low 32 bits second. For example, 4294967301
                            // (0x100000005) gives 1 and 5, and any number below 2^32 gives 0 and
                            // the number itself.
                            objs = new object[13] { 4u, 4ul, 
									(cardNo & 0xffffffff00000000) >> 32, cardNo & 0xffffffff, CardPINID, (int)0, (int)0, (int)0, (int)0, (int)0, "", "", "" };
                        }
                        // Combination packs the array into a TCommBlock, StructToBytes serializes
                        // it, and the whole buffer is written in one call.
                        Socket.TCommBlock a = Socket.Combination(objs);
                        Byte[] buffer = Socket.StructToBytes(a);
                        writer.Write(buffer, 0, buffer.Length);
                        // Success means only that Write returned. Nothing is read back from the
                        // server to confirm the command.
                        ret = true;
                    }
                    catch (Exception exc)
                    {
                        ret = false;
                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + exc.Message);
                    }
                    // The stream is closed only on the logged-in path. The client is closed on
                    // both paths, but an exception before this point skips both closes and goes
                    // straight to the outer catch.
                    writer.Close();
                    writer.Dispose();
                }
                else
                {
                    ret = false;
                }
                client.Close();
            }
            catch (Exception exc)
            {
                ret = false;
                ErrorLog.Write("AutoDownLoadPersonDPUParameter,exception2：" + exc.Message);
            }
            // Callers receive false for a failed login, a failed write or any exception; only the
            // exceptions are logged.
            return ret;
        }

        /// <summary>
        /// 自动下载控制器参数（按个人）
        /// </summary>
        /// <param name="dtPersonAccessSecurityGroups">权限组</param>
        /// <returns></returns>
        public bool AutoDownLoadDPUParameter(string AppKey, int PersonnelID, DataTable dtPersonAccessSecurityGroups)
        {
            // This method pushes one command per access-group row instead of the single
            // person-level command.
            ErrorLog.Write("AutoDownLoadDPUParameter,自动下载参数，入参，AppKey：" + AppKey + "，人员序号：" + PersonnelID);
            bool ret = false;
            // A null or empty group table returns false at once, without opening a connection.
            if (dtPersonAccessSecurityGroups != null && dtPersonAccessSecurityGroups.Rows.Count > 0)
            {
                try
                {
                    TcpClient client = new TcpClient();
                    Socket.GetTcpClient(client);
                    // If the first GetTcpClient call leaves the client unconnected, it is called
                    // once more. There is no third attempt, and GetStream then throws into the
                    // outer catch.
                    if (!client.Connected)
                    {
                        Socket.GetTcpClient(client);
                    }
                    NetworkStream writer = client.GetStream();
                    string password = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                    if (Socket.LoginSphinx(client, AppKey, password))
                    {
                        // Each row is sent inside its own try, so a failing row does not stop the
                        // rest. ret is overwritten on each pass, so it reflects only the last
                        // row's outcome.
                        for (int i = 0; i < dtPersonAccessSecurityGroups.Rows.Count; i++)
                        {
                            try
                            {
                                // LineID must parse as an int to look up the line. The line's
                                // LocalName is sent in the command and is empty when no line row
                                // is found.
                                DataTable dtLine = ServiceFactory.CommQueryBLL.GetLines(int.Parse(dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString()));
                                // The card number and CardPINID are read from the first row on
                                // every pass, while LineID and DPUID come from the current row.
                                string cardNO = dtPersonAccessSecurityGroups.Rows[0]["CardNo"].ToString();
                                ErrorLog.Write("AutoDownLoadDPUParameter,input,cardNO：" + cardNO + "，PersonnelID：" + PersonnelID + ", LineID:" + dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString() + ", DPUID:" + dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString());
                                ulong cardNo = 0;
                                if (!string.IsNullOrEmpty(cardNO))
                                {
                                    cardNo = ulong.Parse(cardNO);
                                }
                                int CardPINID = 0;
                                if (!string.IsNullOrEmpty(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString()))
                                {
                                    CardPINID = int.Parse(dtPersonAccessSecurityGroups.Rows[0]["CardPINID"].ToString());
                                }

                                string localName = string.Empty;
                                if (dtLine != null && dtLine.Rows.Count > 0)
                                {
                                    localName = dtLine.Rows[0]["LocalName"].ToString();
                                }
                                // Array layout: a uint, a ulong, LineID and DPUID as strings, the
                                // card number's high and low 32-bit halves, CardPINID, three int
                                // zeros, the server host name, the line's LocalName and an empty
                                // string.
                                object[] objs = new object[13] { 4u, 1ul,
                                    dtPersonAccessSecurityGroups.Rows[i]["LineID"].ToString(), dtPersonAccessSecurityGroups.Rows[i]["DPUID"].ToString(), 
                                    (cardNo & 0xffffffff00000000) >> 32, cardNo & 0xffffffff, CardPINID, (int)0, (int)0, (int)0, Dns.GetHostName(), localName, "" };
                                Socket.TCommBlock a = Socket.Combination(objs);
                                Byte[] buffer = Socket.StructToBytes(a);
                                writer.Write(buffer, 0, buffer.Length);

                                ret = true;
                            }
                            catch (Exception exc)
                            {
                                ret = false;
                                ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常1：" + exc.Message);
                            }
                        }
                        // The stream is closed once, after all rows have been sent on the same
                        // logged-in connection.
                        writer.Close();
                        writer.Dispose();
                    }
                    else
                    {
                        ret = false;
                    }
                    client.Close();
                }
                catch (Exception exc)
                {
                    ret = false;
                    ErrorLog.Write("AutoDownLoadDPUParameter,自动按个人下载控制器参数异常2：" + exc.Message);
                }
            }
            else
            {
                ret = false;
            }
            // false is returned for an empty table, a failed login, an exception while connecting,
            // or a failure on the last row.
            return ret;
        }
        #endregion
    }
}
