/*
 * Acts as a data-access facade for access-control and parking operations. Nearly every public
 * method builds a stored-procedure call (ParamsList) or a view query (QueryModel), runs it through
 * one of the static ServiceFactory business objects, and returns the first result table. Read
 * methods return an empty DataTable when no result set comes back, while many write methods return
 * null for a null TabList and an empty table for an empty one. Methods that take pageIndex and
 * pageSize fetch the whole result and slice it in memory through GetPagedTable, and return null
 * when nothing matched. The two card-edit methods read CardNumberBis and WiegandCardIDLength
 * through GetSysRef and use them to split the card number before calling the procedure; the person
 * and card edits then save photos as a second step. Only GetData and GetPageData use the
 * instance's ObjectOperator; they, GetLines and GetGates log exceptions, while most other methods
 * have no handler.
 */
using System;
using System.Data;
using System.Linq;
using MADTL;
using MADTL.ORM;
using MADTL.UI;
using MADTL.EAL;
using Integration.Business.IntegrationSystem.Entity;

using Integration.Business.Facade.Entity;


namespace Integration.Business.Facade.BLL
{
    /// <summary>
    /// //公共查询服务
    /// </summary>
    public class ParkCommonQueryBLL
    {

        /// <summary>
        /// Set by the constructor and used by only two methods, GetData and GetPageData. Every
        /// other method ignores it and calls the static ServiceFactory business objects directly.
        /// </summary>
        private MADTL.EAL.ObjectOperator operatorFactory = null;
        public ParkCommonQueryBLL()
        {
            // Resolved once for each instance. GetData and GetPageData call through this object,
            // so they rely on this assignment having succeeded.
            operatorFactory = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
        }

        #region 查询方法

        #region 内存查询方法测试

        private sealed class MemcacheManage
        {
            public static void SetValue(string key, object obj)
            {
            }

            public static object GetValue(string key)
            {
                return null;
            }
        }

        #endregion
        /// <summary>
        /// 取得部门
        /// </summary>
        /// <param name="DeptID">部门ID</param>
        /// <returns>16H</returns>
        public DataTable GetDepartments(int DeptID)
        {
            // Starts as an empty table with no columns and stays that way unless the procedure
            // returns a result set. Callers therefore get an empty table rather than null when
            // nothing came back.
            DataTable table = new DataTable();

            // A ParamsList carries the bracketed procedure name together with its named
            // parameters. GetMutilTableBySproc executes it and returns every result set as a
            // TabList.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetDepartments]");
            param.Add("DeptID", DeptID);
            
            // Only the first result set is used. Any later tables in the TabList are dropped.
            TabList tables = ServiceFactory.Basic_DepartmentBLL.GetMutilTableBySproc(param);
            // A null TabList and an empty TabList both fail this test, and in both cases the empty
            // default is returned unchanged.
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 获得部门下安全组
        /// </summary>
        /// <param name="DeptID"></param>
        /// <returns></returns>
        public DataTable GetDeptAccessSecurityGroups(int DeptID)
        {
            DataTable table = new DataTable();

            // Same fetch-first-table shape as GetDepartments, but executed through the
            // access_DepartmentSecurityGroupBLL service. The department filter is applied inside
            // the procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_DepartmentSecurityGroup]");
            param.Add("DeptID", DeptID);

            TabList tables = ServiceFactory.access_DepartmentSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 取得分组
        /// </summary>
        /// <param name="GroupID">分组ID</param>
        /// <returns></returns>
        public DataTable GetGroups(int GroupID)
        {
            DataTable table = new DataTable();

            // Builds a view query rather than a procedure call, so the conditions added below
            // become the filter.
            QueryModel conds = new QueryModel("Basic_Groups");

            // A positive GroupID matches that group exactly. Zero or a negative value falls
            // through to a not-equal test against an empty string instead of an ID match, so the
            // query still carries exactly one GroupID condition.
            if (GroupID > 0)
            {
                conds.Add("GroupID", GroupID);
            }
            else
            {
                conds.Add("GroupID", "", QueryType.NotEqual);
            }

            // The empty default is replaced by whatever the service returns, so this method can
            // return a table produced entirely by GetData.
            table = ServiceFactory.Basic_GroupsBLL.GetData(conds);

            return table;
        }

        /// <summary>
        /// 创建或修改安全组
        /// </summary>
        /// <param name="OperateType"></param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="SecurityGroupName"></param>
        /// <returns></returns>
        public DataTable SetSecurityGroup(int OperateType,
            int SecurityGroupID,
            string SecurityGroupName)
        {
            // Unlike the read methods, this method returns the first result table directly. It
            // returns null both when the TabList is null and when it holds no tables.
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_EditAccessSecurityGroup]");
            // OperateType goes to the procedure unchanged. Its meaning, such as create or modify,
            // is decided by the procedure.
            param.Add("OperateType", OperateType);

            param.Add("SecurityGroupID", SecurityGroupID);
            param.Add("SecurityGroupName", SecurityGroupName);

            // Runs through Basic_PersonnelBLL even though the procedure edits security groups.
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                return tables.TableArray[0];
            }

            return null;
        }

        /// <summary>
        /// 创建或修改安全组设置
        /// </summary>
        /// <param name="OperateType"></param>
        /// <param name="SecurityGroupID"></param>
        /// <param name="GateID"></param>
        /// <returns></returns>
        public DataTable SetSecurityGroupItem(int OperateType,
            int SecurityGroupID,
            int GateID)
        {
            DataTable table = new DataTable();

            // Links one gate to one security group under the given OperateType. Null is returned
            // whenever no result set comes back, as in SetSecurityGroup.
            ParamsList param = new ParamsList("[dbo].[proc_WS_EditSecurityGroupItem]");
            param.Add("OperateType", OperateType);

            param.Add("SecurityGroupID", SecurityGroupID);
            param.Add("GateID", GateID);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                return tables.TableArray[0];
            }
            return null;
        }

        /// <summary>
        /// 取得门禁安全组
        /// </summary>
        /// <param name="SecurityGroupID">安全组ID</param>
        public DataTable GetAccessSecurityGroups(int SecurityGroupID)
        {
            DataTable table = new DataTable();

            // Takes only the security group ID. Its result-set handling matches GetDepartments.
            ParamsList param = new ParamsList("[dbo].[proc_WS_SecurityGroupDetails]");
            param.Add("SecurityGroupID", SecurityGroupID);

            TabList tables = ServiceFactory.Access_SecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 获取下装安全门禁组
        /// </summary>
        /// <param name="SecurityGroupID"></param>
        /// <returns></returns>
        public DataTable GetAccessSecurityGroupsForDownLoad(int SecurityGroupID)
        {
            DataTable table = new DataTable();

            // Same parameter and service as GetAccessSecurityGroups, but it calls the separate
            // download-detail procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_SecurityGroupDetailsForDownLoad]");
            param.Add("SecurityGroupID", SecurityGroupID);

            TabList tables = ServiceFactory.Access_SecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 取得人员信息
        /// </summary>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="IncludeSubDept">是否包括子部门</param>
        public DataTable GetPersonInfos(int PersonnalID, int DeptID, bool IncludeSubDept)
        {
            DataTable table = new DataTable();

            // All three filters go straight to the procedure, including the IncludeSubDept flag as
            // a bool. No filtering happens in this method.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonnalInfos]");
            param.Add("PersonnalID", PersonnalID);
            param.Add("DeptID", DeptID);
            param.Add("IncludeSubDept", IncludeSubDept);
            
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 取得持卡人信息
        /// </summary>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="CardNo">卡号</param>
        public DataTable GetCardInfos(int PersonnalID, string CardNo)
        {
            DataTable table = new DataTable();

            // Queries the personnel-card view directly. The two optional filters below decide the
            // WHERE conditions.
            QueryModel conds = new QueryModel("V_WEB_Access_PersonnelCardAll");

            // Only positive IDs filter. Zero or a negative ID adds no person condition.
            if (PersonnalID > 0)
            {
                conds.Add("PersonnelID", PersonnalID);
            }

            // A null or empty CardNo adds no card condition. Otherwise a Like match is used. With
            // both inputs absent, the query runs with no conditions at all.
            if (!string.IsNullOrEmpty(CardNo))
            {
                conds.Add("CardNo", CardNo, QueryType.Like);
            }

            table = ServiceFactory.Basic_CardsBLL.GetData(conds);

            return table;
        }

        /// <summary>
        /// 取得人员卡信息通过人员ID范围
        /// </summary>
        /// <param name="StartPersonnalID"></param>
        /// <param name="EndPersonnalID"></param>
        /// <returns></returns>
        public DataTable GetPersonCardInfos(int StartPersonnalID, int EndPersonnalID)
        {
            DataTable table = new DataTable();

            // The ID range is passed as two separate bounds. Inclusivity and ordering are left to
            // the procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetPersonCardInfos]");
            param.Add("StartPersonnalID", StartPersonnalID);
            param.Add("EndPersonnalID",EndPersonnalID); 

            TabList tables = ServiceFactory.Basic_CardsBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 通过部门获取部门下所有的人和人的ID
        /// </summary>
        /// <param name="DeptID"></param>
        /// <param name="IncludeSubDept"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetPersonCardInfosByDeptID(int DeptID, bool IncludeSubDept, int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();
            // Runs the procedure once for the whole department, then pages the full result in
            // memory. Every page request re-reads all rows.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonnaleCardInfosByDeptID]");
            param.Add("DeptID", DeptID);
            param.Add("IncludeSubDept", IncludeSubDept);
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit entity = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                // Paging happens only when the first table has rows. With no tables or no rows,
                // the method returns null rather than an empty page unit.
                if (table != null && table.Rows.Count > 0)
                {
                    entity = new InfoFacadePageingUnit();
                    // GetPagedTable builds and returns its own unit, and that unit is the one
                    // returned.
                    entity = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return entity;
        }

        /// <summary>
        /// 取得人员门禁安全组
        /// </summary>
        /// <param name="PersonnalID">人员ID</param>
        /// <returns></returns>
        public DataTable GetPersonAccessSecurityGroups(int PersonnalID)
        {
            DataTable table = new DataTable();

            // Looks up a person's security groups through Access_PersonnelSecurityGroupBLL. An
            // empty table comes back when no result set exists.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonnalSecurityGroup]");
            param.Add("PersonnalID", PersonnalID);

            TabList tables = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 取得人员门禁安全组明细
        /// </summary>
        /// <param name="PersonnalID">人员ID</param>
        /// <returns></returns>
        public DataTable GetPersonAccessSecurityGroupDetails(int PersonnalID)
        {
            DataTable table = new DataTable();

            // Same service and parameter as GetPersonAccessSecurityGroups, but it calls the
            // details procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonnalSecurityGroupDetails]");
            param.Add("PersonnalID", PersonnalID);

            TabList tables = ServiceFactory.Access_PersonnelSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }

            return table;
        }

        /// <summary>
        /// 根据区域和单元获取对应的控制器列表
        /// </summary>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <returns></returns>
        public DataTable GetControllers(int LineID,int DpuID)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_Controllers]");
            param.Add("LineID", LineID);
            // The DpuID argument is sent under the parameter name DeviceID, so the procedure sees
            // it as DeviceID.
            param.Add("DeviceID", DpuID);

            TabList tables = ServiceFactory.Access_DpuesBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 根据入口ID获得停车场设备IP
        /// </summary>
        /// <param name="GateID"></param>
        /// <returns></returns>
        public DataTable GetControllers_PRWS(int GateID)
        {
            DataTable table = new DataTable();

            // Looks up controllers by gate alone, through the same Access_DpuesBLL service as
            // GetControllers.
            ParamsList param = new ParamsList("[dbo].[proc_WS_Controllers2]");
            param.Add("GateID", GateID);

            TabList tables = ServiceFactory.Access_DpuesBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 获取控制器点列表
        /// </summary>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <returns></returns>
        public DataTable GetControllerDots(int LineID, int DpuID, int DotID)
        {
            DataTable table = new DataTable();

            // Queries the dots view directly. Each of the three IDs below adds at most one
            // condition.
            QueryModel conds = new QueryModel("dbo.V_WS_Access_Dots");

            // A LineID of zero or more is an exact match. A negative LineID still adds a
            // condition, a not-equal test against "-1", rather than no condition.
            if (LineID >= 0)
            {
                conds.Add("LineID", LineID);
            }
            else
            {
                conds.Add("LineID", "-1", QueryType.NotEqual);
            }

            // The DpuID argument filters the DeviceID column. Negative DpuID or DotID values add
            // no condition. Example: (LineID -1, DpuID 3, DotID -1) queries LineID not equal to
            // "-1" and DeviceID equal to 3.
            if (DpuID >= 0)
            {
                conds.Add("DeviceID", DpuID);
            }

            if (DotID >= 0)
            {
                conds.Add("DotID", DotID);
            }

            table = ServiceFactory.Access_DotsBLL.GetData(conds);
            return table;
        }

        /// <summary>
        /// 获取卡状态
        /// </summary>
        /// <param name="CardID"></param>
        /// <returns></returns>
        public DataTable GetCardStatus(string CardID)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetCardStatus]");
            // The CardID argument is sent under the parameter name CardNO.
            param.Add("CardNO", CardID);

            // Runs through the departmentBLL service instance.
            TabList tables = ServiceFactory.departmentBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        #endregion



        #region 添加方法

        /// <summary>
        /// 添加/更新部门
        /// </summary>
        /// <param name="Type">0:添加;1:更新;2:删除</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="DeptName">部门名称</param>
        /// <returns></returns>
        public DataTable DeptOperations(int Type, int DeptID, string DeptName)
        {
            // rtn is passed to the procedure with the value -1, and the method never reads it
            // back.
            int rtn = -1;
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_DepartmentOperations]");
            param.Add("Type", Type);

            param.Add("DeptID", DeptID);
            param.Add("DeptName", DeptName);

            param.Add("rtn", rtn);

            // The null TabList returns null below, while an empty TabList returns the empty table
            // created above, so callers can tell these two outcomes apart.
            TabList tables = ServiceFactory.departmentBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 添加/更新部门
        /// </summary>
        /// <param name="Type">0:添加;1:更新;2:删除</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="DeptName">部门名称</param>
        /// <returns></returns>
        public DataTable DeptOperations2(int Type, int DeptID, string DeptName, string DeptCode, string Remark)
        {
            int rtn = -1;
            DataTable table = new DataTable();

            // Same flow as DeptOperations, with DeptCode and Remark added to the parameters and a
            // separate procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_DepartmentOperations2]");
            param.Add("Type", Type);

            param.Add("DeptID", DeptID);
            param.Add("DeptName", DeptName);
            param.Add("DeptCode", DeptCode);
            param.Add("Remark", Remark);

            param.Add("rtn", rtn);

            TabList tables = ServiceFactory.departmentBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 添加/更新/删除人员
        /// </summary>
        /// <param name="Type">0:添加;1:更新;2:删除</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="DeptID">部门ID</param>
        /// <param name="GroupID">组ID</param>
        /// <param name="LastName">侓</param>
        /// <param name="FirstName">名</param>
        /// <param name="PersonnalCode">人员卡号</param>
        /// <param name="Gender">性别</param>
        /// <param name="IDCard">身份证</param>
        /// <param name="Birthday">生日</param>
        /// <param name="Marriage">是否结婚</param>
        /// <param name="Nativeplace">籍贯</param>
        /// <param name="Nation">民族</param>
        /// <param name="AccessionDate">入职日期</param>
        /// <param name="DimissionDate">离职日期</param>
        /// <param name="Duty">职务</param>
        /// <param name="Diploma">文凭</param>
        /// <param name="School">学校</param>
        /// <param name="Speciality">专业</param>
        /// <param name="Address">地址</param>
        /// <param name="Phone">电话</param>
        /// <param name="Email">email</param>
        /// <param name="Remark">备注</param>
        /// <param name="FloorNumber">楼层号</param>
        /// <param name="HasPhoto">是否有照片</param>
        /// <param name="Photo">照片</param>
        /// <returns></returns>
        public DataTable PersonOperations(int Type, 
            int PersonnalID,
            int DeptID,
            int GroupID,
            string LastName,
            string FirstName,
            string PersonnalCode,
            string Gender,
            string IDCard,
            DateTime Birthday,
            bool Marriage,
            string Nativeplace,
            string Nation,
            DateTime AccessionDate,
            DateTime DimissionDate,
            string Duty,
            string Diploma,
            string School,
            string Speciality,
            string Address,
            string Phone,
            string Email,
            string Remark,
            int FloorNumber,
            bool HasPhoto,
            byte[] Photo
            )
        {
            DataTable table = new DataTable();

            // Photo is not among the procedure parameters. It is saved in a separate call after
            // the procedure returns.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonOperations]");
            param.Add("Type", Type);

            param.Add("PersonnalID", PersonnalID);
            param.Add("DeptID", DeptID);
            param.Add("GroupID", GroupID);
            param.Add("LastName", LastName);
            param.Add("FirstName", FirstName);
            param.Add("PersonnalCode", PersonnalCode);
            param.Add("Gender", Gender);
            param.Add("IDCard", IDCard);
            param.Add("Birthday", Birthday);
            param.Add("Marriage", Marriage);
            param.Add("Nativeplace", Nativeplace);
            param.Add("Nation", Nation);
            param.Add("AccessionDate", AccessionDate);
            param.Add("DimissionDate", DimissionDate);
            param.Add("Duty", Duty);
            param.Add("Diploma", Diploma);
            param.Add("School", School);
            param.Add("Speciality", Speciality);
            param.Add("Address", Address);
            param.Add("Phone", Phone);
            param.Add("Email", Email);
            param.Add("Remark", Remark);
            param.Add("FloorNumber", FloorNumber);
            param.Add("HasPhoto", HasPhoto);

            // Five fields (IsLose, IsStop, IsVisitor, MeetingPerson and Purpose) are always sent
            // with fixed values. Callers of this method can never set them.
            param.Add("IsLose", false);
            param.Add("IsStop", false);
            param.Add("IsVisitor", false);
            param.Add("MeetingPerson", "");
            param.Add("Purpose", "");
            


            // The person record is written first, so the photo step below only runs once the
            // procedure has produced a result row.
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                // The photo step needs a non-null first table with at least one row and a non-null
                // Photo. Otherwise the result is returned with no photo handling.
                if (table != null && table.Rows.Count > 0 && Photo != null)
                {
                    // Any exception from reading the ID or saving the photo is swallowed by the
                    // empty catch. The person result is still returned when the photo step fails.
                    try
                    {
                        // PersonnalID is replaced by the PersonnelID column of the first result
                        // row. Example: a call with PersonnalID 0 whose result row holds
                        // PersonnelID 57 stores the photo under 57.
                        PersonnalID = int.Parse(table.Rows[0]["PersonnelID"].ToString());
                        // A negative ID from the result skips the photo save.
                        if (PersonnalID >= 0)
                        {
                            CommonBLL commonBLL = new CommonBLL();
                            // The photo goes through CommonBLL here, not through this class's own
                            // OperatePersonPicture.
                            commonBLL.OperatePersonPicture(PersonnalID, Photo);
                        }
                    }
                    catch { }
                }
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 删除人员信息
        /// </summary>
        /// <param name="PersonnalID"></param>
        /// <returns></returns>
        public DataTable DeletePersonInfo(int PersonnalID)
        {
            DataTable table = new DataTable();

            // Deletes by person ID alone. It uses the same null-versus-empty return rule as
            // DeptOperations.
            ParamsList param = new ParamsList("[dbo].[proc_WS_DeletePersonInfo]");
            param.Add("PersonnalID", PersonnalID);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 添加/更新/删除人员卡
        /// </summary>
        /// <param name="Type">0:添加;1:更新;2:删除</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Deactivate">?是否需要销卡</param>
        /// <param name="DeactivateDays">多少天销卡</param>
        /// <param name="LastCardEVTime">最近上班/最近下班/最近一次扣费时间</param>
        /// <param name="Foregift">押金</param>
        /// <param name="Charge">是否收费</param>
        /// <param name="Cardtype">卡类型. m 月卡 t 临时卡 v 访客卡 p 巡检卡</param>
        /// <param name="ExpiryDate">截止日期</param>
        /// <param name="AreaID">区域ID</param>
        /// <param name="Seat">车位</param>
        /// <param name="CarTypeID">车种</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="CarColor">车颜色</param>
        /// <param name="HasCarPhoto">是否有车牌照片</param>
        /// <param name="CarPhoto">车牌照片</param>
        /// <param name="HostName">操作员计算机名</param>
        /// <returns></returns>
        public DataTable EditPersonnelCardOperations
        (
            string AppKey,
            int Type,
            int PersonnalID,
            long CardNo,
            bool Deactivate,
            int DeactivateDays,
            string LastCardEVTime,
            decimal Foregift,
            decimal Charge,
            int Cardtype,
            DateTime ExpiryDate,
            int AreaID,
            string Seat,
            int CarTypeID,
            string CarNum,
            string CarColor,
            bool HasCarPhoto,
            byte[] CarPhoto,
            string HostName
        )
        {
            // The three derived card forms start empty and stay empty when CardNumberBis is
            // anything other than 32, 40 or 64. In that case no CardNo parameter is added either.
            string CardZN = string.Empty;
            string CardNo_ID = string.Empty;
            string CardHex = string.Empty;
            DataTable table = new DataTable();

            // AppKey and Deactivate-related inputs are not used to choose the procedure. Every
            // call goes to this one procedure, with Type selecting the operation.
            ParamsList param = new ParamsList("[dbo].[proc_WS_EditPersonnalCardOperations]");
            param.Add("Type", Type);

            param.Add("PersonnalID", PersonnalID);

            // These defaults apply only when the Basic_SysRef lookup below returns no row for the
            // setting.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            // tmp is the seed digit "1". PadLeft fills it with more '1' characters to build binary
            // mask strings of the needed width.
            int tmp = 1;

            // Both settings are read from Basic_SysRef on every call, so changing them takes
            // effect on the next card edit.
            DataTable tabSys1 = GetSysRef("CardNumberBis");
            DataTable tabSys2 = GetSysRef("WiegandCardIDLength");
            if (tabSys1 != null && tabSys1.Rows.Count > 0)
            {
                // int.Parse throws when refValue is not an integer. The exception is not caught,
                // so a bad setting stops the call before the procedure runs.
                CardNumberBis = int.Parse(tabSys1.Rows[0]["refValue"].ToString());
            }
            if (tabSys2 != null && tabSys2.Rows.Count > 0)
            {
                WiegandCardIDLength = int.Parse(tabSys2.Rows[0]["refValue"].ToString());
            }

            // In the 32-bit layout, the low WiegandCardIDLength bits become CardID, and the
            // remaining high bits, shifted down, become CardZN.
            if (CardNumberBis == 32) //32bit 
            {
                // In each supported layout CardNo is sent as its decimal string form, not as a
                // number.
                param.Add("CardNo", CardNo.ToString());

                // CardHex is the upper-case hexadecimal form without leading zeros. Example:
                // CardNo 1234567 gives "12D687".
                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                // The mask is WiegandCardIDLength ones, so 16 gives 65535. Zero-padding to 10
                // digits and parsing back in decimal leaves the value unchanged. Example: 1234567
                // AND 65535 gives CardID 54919.
                CardNo_ID = (Convert.ToInt64(tmp.ToString().PadLeft(WiegandCardIDLength, '1'), 2) &
                             Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')))
                    .ToString(); //160814补0，以取得正确的低位厂号数据 卡号
                // This mask is (CardNumberBis - WiegandCardIDLength) ones followed by zeros up to
                // CardNumberBis bits. With the defaults it is 16 ones and 16 zeros. Example:
                // 1234567 AND that mask is 1179648, written in binary as a 21-digit string.
                CardZN = Convert.ToString(
                    Convert.ToInt64(tmp.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) &
                    Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                // Cutting the last six binary digits divides by 64. Example: the 21-digit string
                // keeps 15 digits, giving CardZN 18432. A masked value of zero produces "0", which
                // is kept because it is not longer than six digits.
                if (CardZN.Length > 6)
                    CardZN = Convert.ToInt64(CardZN.Substring(0, CardZN.Length - 6), 2).ToString(); //卡号 10 标准的
            }
            else if (CardNumberBis == 40) //40bit 
            {
                // In the 40-bit layout, the CardID mask is the same WiegandCardIDLength ones.
                // Padding to 13 digits before the decimal parse also leaves the value unchanged.
                param.Add("CardNo", CardNo.ToString());

                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                CardNo_ID = (Convert.ToInt64(tmp.ToString().PadLeft(WiegandCardIDLength, '1'), 2) &
                             Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString(); //160814补0，以取得正确的低位厂号数据 
                // Default mask here is 24 ones then 16 zeros. Example: CardNo 4328719365 (hex
                // 0102030405) gives CardID 1029, a masked value of 4328718336 with 33 binary
                // digits, and CardZN 67636224 after cutting six digits.
                CardZN = Convert.ToString(
                    Convert.ToInt64(tmp.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) &
                    Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (CardZN.Length > 6)
                    CardZN = Convert.ToInt64(CardZN.Substring(0, CardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                param.Add("CardNo", CardNo.ToString());

                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                // In the 64-bit layout, the hex form is zero-padded to 16 digits. Its first 8
                // digits give CardZN and its last 8 give CardID, both in decimal. Example: CardNo
                // 4294967298 pads to "0000000100000002", giving CardZN "1" and CardID "2".
                CardZN = Convert.ToInt64(CardHex.PadLeft(16, '0').Substring(0, 8), 16).ToString().ToUpper();
                CardNo_ID = Convert.ToInt64(CardHex.PadLeft(16, '0').Substring(8, 8), 16).ToString().ToUpper();
            }

            // The three derived values are always sent, even as empty strings when no layout
            // branch matched.
            param.Add("CardHex", CardHex);
            param.Add("CardZN", CardZN);
            param.Add("CardID", CardNo_ID);

            // ExpiryDate is sent under the parameter name EndTime.
            param.Add("EndTime", ExpiryDate);
            param.Add("AreaID", AreaID);
            param.Add("Deactivate", Deactivate);
            param.Add("DeactivateDays", DeactivateDays);

            DateTime lastCardEVTime = DateTime.Now;
            // DateTime.Parse uses the current culture. A parsed value is sent as a DateTime, while
            // an empty or unparsable string sends a fixed date literal string instead. Exactly one
            // LastCardEVTime parameter is added on every path.
            if (!string.IsNullOrEmpty(LastCardEVTime))
            {
                try
                {
                    lastCardEVTime = DateTime.Parse(LastCardEVTime);
                    param.Add("LastCardEVTime", lastCardEVTime);
                }
                catch
                {
                    param.Add("LastCardEVTime", "1753-01-01");
                }
            }
            else
            {
                param.Add("LastCardEVTime", "1753-01-01");
            }

            param.Add("Foregift", Foregift);
            param.Add("Charge", Charge);
            param.Add("Cardtype", Cardtype);
            param.Add("Seat", Seat);
            param.Add("CarTypeID", CarTypeID);
            param.Add("CarNum", CarNum);
            param.Add("CarColor", CarColor);
            param.Add("HasCarPhoto", HasCarPhoto);
            param.Add("HostName", HostName);

            // The card procedure runs only after every parameter above is added, so a failure in
            // the settings lookup or the card derivation stops the call before it starts.
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                // The car photo is saved only when the result has rows and CarPhoto is non-null.
                // Exceptions from the save are swallowed, so the card result is still returned.
                if (table != null && table.Rows.Count > 0 && CarPhoto != null)
                {
                    try
                    {
                        // Unlike PersonOperations, this step uses the caller's PersonnalID rather
                        // than an ID read from the result row.
                        if (PersonnalID >= 0)
                        {
                            // The car photo is written through OperatePersonPicture, the personnel
                            // photo procedure, for that person.
                            OperatePersonPicture(PersonnalID, CarPhoto);
                        }
                    }
                    catch { }
                }
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 添加/更新/删除人员卡
        /// </summary>
        /// <param name="Type">0:添加;1:更新;2:删除</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="Foregift">押金</param>
        /// <param name="Charge">是否收费</param>
        /// <param name="Cardtype">卡类型. m 月卡 t 临时卡 v 访客卡 p 巡检卡</param>
        /// <param name="ExpiryDate">截止日期</param>
        /// <param name="AreaID">区域ID</param>
        /// <param name="Seat">车位</param>
        /// <param name="CarTypeID">车种</param>
        /// <param name="CarNum">车牌号</param>
        /// <param name="CarColor">车颜色</param>
        /// <param name="HasCarPhoto">是否有车牌照片</param>
        /// <param name="CarPhoto">车牌照片</param>
        /// <param name="HostName">操作员计算机名</param>
        /// <returns></returns>
        public DataTable EditPersonnelCardOperations_PRWS
        (
            string AppKey,
            int Type,
            int PersonnalID,
            long CardNo,
            decimal Foregift,
            decimal Charge,
            int Cardtype,
            DateTime ExpiryDate,
            int AreaID,
            string Seat,
            int CarTypeID,
            string CarNum,
            string CarColor,
            bool HasCarPhoto,
            byte[] CarPhoto,
            string HostName
        )
        {
            string CardZN = string.Empty;
            string CardNo_ID = string.Empty;
            string CardHex = string.Empty;
            DataTable table = new DataTable();

            // Calls the same procedure as EditPersonnelCardOperations. The differences are the
            // fixed values sent for the deactivation and last-event fields.
            ParamsList param = new ParamsList("[dbo].[proc_WS_EditPersonnalCardOperations]");
            param.Add("Type", Type);

            param.Add("PersonnalID", PersonnalID);

            // Reads the same two Basic_SysRef settings with the same defaults and int.Parse
            // behaviour as EditPersonnelCardOperations.
            int CardNumberBis = 32;
            int WiegandCardIDLength = 16;
            int tmp = 1;

            DataTable tabSys1 = GetSysRef("CardNumberBis");
            DataTable tabSys2 = GetSysRef("WiegandCardIDLength");
            if (tabSys1 != null && tabSys1.Rows.Count > 0)
            {
                CardNumberBis = int.Parse(tabSys1.Rows[0]["refValue"].ToString());
            }
            if (tabSys2 != null && tabSys2.Rows.Count > 0)
            {
                WiegandCardIDLength = int.Parse(tabSys2.Rows[0]["refValue"].ToString());
            }

            // The card derivation is the same as in EditPersonnelCardOperations. Example: with
            // defaults, CardNo 1234567 gives CardHex "12D687", CardID 54919 and CardZN 18432.
            if (CardNumberBis == 32) //32bit 
            {
                param.Add("CardNo", CardNo.ToString());

                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                CardNo_ID = (Convert.ToInt64(tmp.ToString().PadLeft(WiegandCardIDLength, '1'), 2) &
                             Convert.ToInt64(CardNo.ToString().PadLeft(10, '0'))).ToString(); 
                CardZN = Convert.ToString(
                    Convert.ToInt64(tmp.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) &
                    Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (CardZN.Length > 6)
                    CardZN = Convert.ToInt64(CardZN.Substring(0, CardZN.Length - 6), 2).ToString(); 
            }
            else if (CardNumberBis == 40) //40bit 
            {
                param.Add("CardNo", CardNo.ToString());

                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                CardNo_ID = (Convert.ToInt64(tmp.ToString().PadLeft(WiegandCardIDLength, '1'), 2) &
                             Convert.ToInt64(CardNo.ToString().PadLeft(13, '0'))).ToString(); 
                CardZN = Convert.ToString(
                    Convert.ToInt64(tmp.ToString().PadLeft(CardNumberBis - WiegandCardIDLength, '1').PadRight(CardNumberBis, '0'), 2) &
                    Convert.ToInt64(CardNo.ToString().PadLeft(10, '0')), 2);
                if (CardZN.Length > 6)
                    CardZN = Convert.ToInt64(CardZN.Substring(0, CardZN.Length - 6), 2).ToString();
            }
            else if (CardNumberBis == 64)
            {
                // In the 64-bit layout, the high and low 32 bits of the zero-padded hex form
                // become CardZN and CardID, exactly as in the non-PRWS method.
                param.Add("CardNo", CardNo.ToString());

                CardHex = Convert.ToString(CardNo, 16).ToUpper();
                CardZN = Convert.ToInt64(CardHex.PadLeft(16, '0').Substring(0, 8), 16).ToString().ToUpper();
                CardNo_ID = Convert.ToInt64(CardHex.PadLeft(16, '0').Substring(8, 8), 16).ToString().ToUpper();
            }
            param.Add("CardHex", CardHex);
            param.Add("CardZN", CardZN);
            param.Add("CardID", CardNo_ID);

            param.Add("EndTime", ExpiryDate);
            param.Add("AreaID", AreaID);
            // Deactivate is always false, DeactivateDays is always 30, and LastCardEVTime is
            // always the fixed date literal string, because this variant takes no arguments for
            // them.
            param.Add("Deactivate", false);
            param.Add("DeactivateDays", 30);
            param.Add("LastCardEVTime", "1753-01-01");
            param.Add("Foregift", Foregift);
            param.Add("Charge", Charge);
            param.Add("Cardtype", Cardtype);
            param.Add("Seat", Seat);
            param.Add("CarTypeID", CarTypeID);
            param.Add("CarNum", CarNum);
            param.Add("CarColor", CarColor);
            param.Add("HasCarPhoto", HasCarPhoto);
            param.Add("HostName", HostName);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                // The photo step follows the same rule as in EditPersonnelCardOperations: rows
                // present, CarPhoto non-null, PersonnalID not negative, and any exception
                // swallowed.
                if (table != null && table.Rows.Count > 0 && CarPhoto != null)
                {
                    try
                    {
                        if (PersonnalID >= 0)
                        {
                            OperatePersonPicture(PersonnalID, CarPhoto);
                        }
                    }
                    catch { }
                }
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 更新/添加照片
        /// </summary>
        /// <param name="PersonnelID"></param>
        /// <param name="picture"></param>
        /// <returns></returns>
        public DataTable OperatePersonPicture(int PersonnelID, byte[] picture)
        {
            DataTable table = new DataTable();

            // Sends the byte array as is under PersonnelPhoto. Both card-edit methods call this
            // method, and it returns an empty table when no result set comes back.
            ParamsList param = new ParamsList("[dbo].[mp_WS_OperatePersonPicture]");
            param.Add("PersonnelID", PersonnelID);
            param.Add("PersonnelPhoto", picture);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 手动扣费
        /// </summary>
        /// <param name="OPName">操作员</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="CardNo">卡号</param>
        /// <param name="CardType">卡类型</param>
        /// <param name="ExpiryDate">截止时间</param>
        /// <param name="Amount">扣费金额</param>
        /// <param name="HostName">主机名</param>
        /// <returns></returns>
        public DataTable ReloadPersonnalCard(string OPName,
            int PersonnalID,
            long CardNo,
            int CardType,
            DateTime ExpiryDate,
            decimal Amount,
            string HostName)
        {
            DataTable table = new DataTable();

            // OPName and HostName are sent alongside the card details. The charge itself is
            // applied by the procedure.
            ParamsList param = new ParamsList("[dbo].[proc_WS_ReloadPersonnalCard]");
            param.Add("OPName", OPName);
            param.Add("HostName", HostName);

            param.Add("PersonnalID", PersonnalID);
            // Unlike the card-edit methods, CardNo is passed as a long rather than as a decimal
            // string.
            param.Add("CardNo", CardNo);
            param.Add("CardType", CardType);
            param.Add("ExpiryDate", ExpiryDate);
            param.Add("Amount", Amount);

            // This is the one method that uses Park_Basic_CardsBLL. It follows the same
            // null-versus-empty return rule as DeptOperations.
            TabList tables = ServiceFactory.Park_Basic_CardsBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }
        
        /// <summary>
        /// 挂/解挂/注销
        /// </summary>
        /// <param name="Type">0:挂失;1:解挂;2:注销</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <returns></returns>
        public DataTable PersonnelCardOperations(int Type, int PersonnalID)
        {
            DataTable table = new DataTable();

            // The card is identified by the person ID alone. Type selects the operation as listed
            // in the summary.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PersonnalCardOperations]");
            param.Add("Type", Type);

            param.Add("PersonnalID", PersonnalID);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }
        

        /// <summary>
        /// 写操作记录
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="LogEvent"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="HostName"></param>
        /// <returns></returns>
        public DataTable WriteOperatorLog(string OpName, 
            string LogEvent,
            int LineID,
            int DpuID,
            int DotID,
            string HostName)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[mp_WS_OperatorLog]");
            // The operator name is sent under the parameter name Opname, with a lower-case n.
            param.Add("Opname", OpName);
            param.Add("LogEvent", LogEvent);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);
            param.Add("HostName", HostName);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 粘贴人员时区资料
        /// </summary>
        /// <param name="SourcePersonnalID"></param>
        /// <param name="DestPersonnalID"></param>
        /// <returns></returns>
        public DataTable PastePersonATG(int SourcePersonnalID, int DestPersonnalID)
        {
            DataTable table = new DataTable();

            // Passes the source and destination person IDs to the procedure, which copies the
            // data. The order of the two IDs matters.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PastePersonATG]");
            param.Add("SourcePersonnalID", SourcePersonnalID);
            param.Add("DestPersonnalID", DestPersonnalID);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 从部门中粘贴人员时区资料
        /// </summary>
        /// <param name="DeptID"></param>
        /// <param name="PersonnalID"></param>
        /// <returns></returns>
        public DataTable PastePersonATGFromDept(int DeptID, int PersonnalID)
        {
            DataTable table = new DataTable();

            // Copies from a department to one person. It uses the same null-versus-empty return
            // rule as the other write methods.
            ParamsList param = new ParamsList("[dbo].[proc_WS_PastePersonATGFromDept]");
            param.Add("DeptID", DeptID);
            param.Add("PersonnalID", PersonnalID);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 应用部门时区资料到指定员工及部门
        /// </summary>
        /// <param name="DeptID"></param>
        /// <param name="IncludeSubDept"></param>
        /// <returns></returns>
        public DataTable ApplyDeptATG(int DeptID, bool IncludeSubDept)
        {
            DataTable table = new DataTable();

            // Applies a department's data to that department, and optionally to its
            // sub-departments, through the IncludeSubDept flag.
            ParamsList param = new ParamsList("[dbo].[proc_WS_ApplyDeptATG]");
            param.Add("DeptID", DeptID);
            param.Add("IncludeSubDept", IncludeSubDept);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }


        /// <summary>
        /// 处理部门安全组
        /// </summary>
        /// <param name="DeptID"></param>
        /// <param name="SecurityGroupID"></param>
        public DataTable OperateDeptSecurityGroupID(int Type, int DeptID, int SecurityGroupID)
        {
            DataTable table = new DataTable();

            // Type, DeptID and SecurityGroupID are all passed through unchanged. The procedure
            // decides whether the link is added or removed.
            ParamsList param = new ParamsList("[dbo].[proc_WS_OperateDeptSecurityGroupID]");
            param.Add("Type", Type);
            param.Add("DeptID", DeptID);
            param.Add("SecurityGroupID", SecurityGroupID);

            TabList tables = ServiceFactory.access_DepartmentSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                    
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 车辆放入/清除
        /// </summary>
        /// <param name="personnelid"></param>
        /// <param name="carno"></param>
        /// <param name="operatetype"></param>
        /// <param name="begintime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable PresetPark(int personnelid, string carno, int operatetype, string begintime, string endtime)
        {
            DataTable table = new DataTable();

            // Unlike the other procedures here, this one uses no WS segment in its name. It runs
            // through the access_DepartmentSecurityGroupBLL service.
            ParamsList param = new ParamsList("[dbo].[proc_OperatePresetPark]");

            param.Add("personnelid", personnelid);
            param.Add("carno", carno);
            // Both time strings are parsed with DateTime.Parse before any database call, so a null
            // or unparsable value throws here. Parsed values are resent as text in a fixed 24-hour
            // pattern, so a time part of 8:03 PM is sent as 20:03:00.
            param.Add("begintime", DateTime.Parse(begintime).ToString("yyyy-MM-dd HH:mm:ss"));
            param.Add("endtime", DateTime.Parse(endtime).ToString("yyyy-MM-dd HH:mm:ss"));
            param.Add("operatetype", operatetype);


            TabList tables = ServiceFactory.access_DepartmentSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];

            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// 处理人员安全组
        /// </summary>
        /// <param name="PersonnalID"></param>
        /// <param name="SecurityGroupID"></param>
        /// <returns></returns>
        public DataTable OperatePersonSecurityGroupID(int Type, int PersonnalID, int SecurityGroupID)
        {
            DataTable table = new DataTable();

            // Same flow as OperateDeptSecurityGroupID, but for a single person. It also runs
            // through access_DepartmentSecurityGroupBLL.
            ParamsList param = new ParamsList("[dbo].[proc_WS_OperatePersonSecurityGroupID]");
            param.Add("Type", Type);
            param.Add("PersonnalID", PersonnalID);
            param.Add("SecurityGroupID", SecurityGroupID);

            TabList tables = ServiceFactory.access_DepartmentSecurityGroupBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            else if (tables == null)
            {
                return null;
            }
            return table;
        }

        #endregion

        #region 查询门禁记录方法

        /// <summary>
        /// 查询门禁记录
        /// </summary>
        /// <param name="StartTime">起始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="PersonnalID">人员ID</param>
        /// <param name="LineID">区域ID</param>
        /// <param name="DpuID">控制器ID</param>
        /// <param name="DotID">读卡器ID</param>
        public DataTable GetTransCardLog(DateTime StartTime, 
            DateTime EndTime, 
            int PersonnalID, 
            int LineID,
            int DpuID,
            int DotID)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransCardLog]");
            param.Add("StartTime", StartTime);
            // The procedure receives an upper bound one day later than the caller's EndTime. An
            // EndTime at a day's midnight therefore becomes the next midnight, which covers that
            // whole day.
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

       /// <summary>
        /// 门禁刷卡记录分页
       /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTransCardLogPagination(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            int LineID,
            int DpuID,
            int DotID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            // Calls the same procedure with the same parameters as GetTransCardLog, including the
            // extra day on EndTime. The full result is then paged in memory.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransCardLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                // Returns null when there are no tables or the first table has no rows. Otherwise
                // it returns the unit built by GetPagedTable.
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 实时门禁刷卡记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        /// <returns></returns>
        public DataTable GetTransCardRealTimeLog(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            int LineID,
            int DpuID,
            int DotID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // Num and AutoID are passed through for the procedure to use. This method does no
            // limiting or position tracking itself.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransCardRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 查询出入记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="InOrOut"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardType"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTransitLogPagination(DateTime StartTime,
            DateTime EndTime,
            int InOrOut,
            int PersonnalID,
            int CardType,
            int LineID,
            int DpuID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            // InOrOut and CardType are extra filters over the card-log query. Paging and the
            // null-on-empty rule are the same as in GetTransCardLogPagination.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("InOrOut", InOrOut);
            param.Add("PersonnalID", PersonnalID);
            param.Add("CardType", CardType);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 查询停车场进历史出入记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardType"></param>
        /// <returns>19H</returns>
        public InfoFacadePageingUnit GetTransitInHisRecord(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            string CarNum,
            int CardType,
            int GateID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            // Entry-side history filtered by person, plate number, card type and gate. The extra
            // day on EndTime and the in-memory paging match the other paginated logs.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitInHisRecord]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("CarNum", CarNum);
            param.Add("CardType", CardType);
            param.Add("GateID", GateID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 查询停车场出历史出入记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CarNum"></param>
        /// <param name="CardType"></param>
        /// <param name="GateID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns>19H</returns>
        public InfoFacadePageingUnit GetTransitOutHisRecord(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            string CarNum,
            int CardType,
            int GateID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            // Mirror of GetTransitInHisRecord for the exit side. It calls the Out procedure with
            // identical parameters.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitOutHisRecord]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("CarNum", CarNum);
            param.Add("CardType", CardType);
            param.Add("GateID", GateID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 实时查询出入记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="InOrOut"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardType"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        public DataTable GetTransitRealTimeLog(DateTime StartTime,
            DateTime EndTime,
            int InOrOut,
            int PersonnalID,
            int CardType,
            int LineID,
            int DpuID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // Real-time variant of the transit log. Num and AutoID are passed through, and no
            // paging is done here.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("InOrOut", InOrOut);
            param.Add("PersonnalID", PersonnalID);
            param.Add("CardType", CardType);
            param.Add("LineID", LineID);
            // As in GetControllers, DpuID is sent under the name DeviceID.
            param.Add("DeviceID", DpuID);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 查询停车场实时进历史出入记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CarNum"></param>
        /// <param name="CardType"></param>
        /// <param name="GateID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        /// <returns></returns>
        public DataTable GetTransitInRealRecord(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            string CarNum,
            int CardType,
            int GateID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // The procedure name says RealTimeLog even though the method says RealRecord. It takes
            // the same filters as the entry history plus Num and AutoID.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitInRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("CarNum", CarNum);
            param.Add("CardType", CardType);
            param.Add("GateID", GateID);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 查询停车场实时处出记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CarNum"></param>
        /// <param name="CardType"></param>
        /// <param name="GateID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        /// <returns></returns>
        public DataTable GetTransitOutRealRecord(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            string CarNum,
            int CardType,
            int GateID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // Exit-side counterpart of GetTransitInRealRecord, with identical parameters.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransitOutRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("CarNum", CarNum);
            param.Add("CardType", CardType);
            param.Add("GateID", GateID);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 查询事件记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        public DataTable GetTransEventLog(DateTime StartTime, 
            DateTime EndTime, 
            int LineID, 
            int DpuID,
            int DotID)
        {
            DataTable table = new DataTable();

            // Event log filtered by line, controller and dot, with the same one-day extension of
            // EndTime.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransEventLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 事件记录分页
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTransEventLogPagination(DateTime StartTime,
            DateTime EndTime,
            int LineID,
            int DpuID,
            int DotID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            // Same procedure and parameters as GetTransEventLog. The full result is then paged in
            // memory through GetPagedTable.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransEventLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 楼层停留查询分页
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardType"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetTransAreaLogPagination(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            int CardType,
            int LineID,
            int DpuID,
            int pageIndex,
            int pageSize)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransAreaLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            // The person filter is sent under the name PersonnelID, not PersonnalID as in the
            // other log queries.
            param.Add("PersonnelID", PersonnalID);
            param.Add("CardType", CardType);
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            InfoFacadePageingUnit infoFacadePageingUnit = null;
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
                if (table != null && table.Rows.Count > 0)
                {
                    infoFacadePageingUnit = new InfoFacadePageingUnit();
                    infoFacadePageingUnit = GetPagedTable(table, pageIndex, pageSize);
                }
            }

            return infoFacadePageingUnit;
        }

        /// <summary>
        /// 实时查询区域停留记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="PersonnalID"></param>
        /// <param name="CardType"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        public DataTable GetTransAreaRealTimeLog(DateTime StartTime,
            DateTime EndTime,
            int PersonnalID,
            int CardType,
            int LineID,
            int DpuID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // The area real-time query sends DpuID as DeviceID and adds CardType, Num and AutoID.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransAreaRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("PersonnalID", PersonnalID);
            param.Add("LineID", LineID);
            param.Add("DeviceID", DpuID);
            param.Add("CardType", CardType);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 实时查询事件记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="LineID"></param>
        /// <param name="DpuID"></param>
        /// <param name="DotID"></param>
        /// <param name="Num"></param>
        /// <param name="AutoID"></param>
        public DataTable GetTransEventLogRealTime(DateTime StartTime,
            DateTime EndTime,
            int LineID,
            int DpuID,
            int DotID,
            int Num,
            int AutoID)
        {
            DataTable table = new DataTable();

            // Real-time event log. It takes the same filters as GetTransEventLog plus Num and
            // AutoID.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransEventRealTimeLog]");
            param.Add("StartTime", StartTime);
            param.Add("EndTime", EndTime.AddDays(1));
            param.Add("LineID", LineID);
            param.Add("DpuID", DpuID);
            param.Add("DotID", DotID);
            param.Add("Num", Num);
            param.Add("AutoID", AutoID);

            TabList tables = ServiceFactory.Access_TransCardBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        #endregion


        #region 停车场管理

        /// <summary>
        /// 取得出入口列表
        /// </summary>
        /// <param name="LineID"></param>
        /// <returns></returns>
        public DataTable GetLines(int LineID)
        {
            DataTable table = new DataTable();
            // Exceptions are logged and swallowed, so the empty default table is returned on
            // failure.
            try
            {
                QueryModel conds = new QueryModel("dbo.Park_Lines");

                // A LineID of zero or more is an exact match. A negative LineID becomes a
                // not-equal test against "-1", the same pattern as GetControllerDots.
                if (LineID >= 0)
                {
                    conds.Add("LineID", LineID);
                }
                else
                {
                    conds.Add("LineID", "-1", QueryType.NotEqual);
                }

                table = ServiceFactory.Access_LinesBLL.GetData(conds);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ParkCommonQueryBLL.GetLines," + ex.Message);
            }
            return table;
        }
        /// <summary>
        /// 取得停车场入口
        /// </summary>
        /// <param name="GateID"></param>
        /// <returns></returns>
        public DataTable GetGates(int GateID)
        {
            DataTable table = new DataTable();
            try
            {
                // Gates are read from the Park_Gates source through the Access_LinesBLL service,
                // with the same zero-or-more versus negative rule as GetLines.
                QueryModel conds = new QueryModel("dbo.Park_Gates");

                if (GateID >= 0)
                {
                    conds.Add("GateID", GateID);
                }
                else
                {
                    conds.Add("GateID", "-1", QueryType.NotEqual);
                }

                table = ServiceFactory.Access_LinesBLL.GetData(conds);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ParkCommonQueryBLL.GetLines," + ex.Message);
            }
            return table;
        }
        /// <summary>
        /// 取得验证数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetValidationData()
        {
            DataTable table = new DataTable();

            // Takes no parameters and returns the whole validation table. GetLoginPwd filters it
            // in memory.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetValidationData]");
            TabList tables = ServiceFactory.Basic_OperatorsBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 获得登陆密码
        /// </summary>
        /// <param name="AppKey"></param>
        /// <returns></returns>
        public string GetLoginPwd(string AppKey)
        {
            string pwd = string.Empty;
            // Reloads the full validation table on every call, then searches it locally.
            DataTable table = GetValidationData();
            if (table != null && table.Rows.Count > 0)
            {
                // Single quotes in AppKey are doubled so they stay inside the quoted literal of
                // the DataTable.Select expression. A null AppKey is treated as empty.
                DataRow[] CorpData = table.Select("OPName='" + (AppKey ?? string.Empty).Replace("'", "''") + "'");
                if (CorpData != null && CorpData.Length > 0)
                {
                    // Returns the Password column of the first matching row. When no row matches,
                    // or the table is empty, the empty-string default is returned.
                    pwd = CorpData[0]["Password"].ToString();
                }
            }
            return pwd;
        }

        /// <summary>
        /// 取得登陆操作员停车场可访问设备权限
        /// </summary>
        /// <param name="OPName">操作员名称</param>
        /// <returns></returns>
        public DataTable GetOperatorsAccessRight(string OPName)
        {
            DataTable table = new DataTable();

            // Unlike most procedure names here, this one is written without brackets.
            ParamsList param = new ParamsList("dbo.proc_WS_OperatorsParkingRight");
            param.Add("OPName", OPName);

            TabList tables = ServiceFactory.Basic_OperatorsAccessRightBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// Returns the whole TabList with every result set, not only the first table. It returns
        /// null when the procedure yields nothing.
        /// </summary>
        public TabList GetOperatorsDeptRight(string OPName)//V5增加
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("dbo.proc_WS_OperatorsDeptRight");
            param.Add("OPName", OPName);

            TabList tables = ServiceFactory.Basic_OperatorsDeptRightBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                return tables;
            }
            else
            {
                return null;
            }
        }
         /// <summary>
        /// 取得登陆操作员停车场可访问安全组权限 2014-7-17改V1.5
        /// </summary>
        /// <param name="OPName">操作员名称</param>
        /// <returns></returns>
        public DataTable GetOperatorsSecurityRight(string OPName)
        {
            DataTable table = new DataTable();

            // Runs through the same Basic_OperatorsDeptRightBLL service as GetOperatorsDeptRight,
            // but returns only the first result table.
            ParamsList param = new ParamsList("dbo.proc_WS_OperatorsSecurityRight");
            param.Add("OPName", OPName);

            TabList tables = ServiceFactory.Basic_OperatorsDeptRightBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        
        /// <summary>
        /// 取得显示列
        /// </summary>
        /// <param name="Form"></param>
        /// <param name="OPName"></param>
        /// <returns></returns>
        public DataTable GetShowField(string Form, string OPName)
        {
            // Selects all columns for the form and operator, sorted by OrderID in ascending order.
            QueryModel conds = new QueryModel("dbo.ShowField", "*", "OrderID", OrderType.Ascending);
            conds.Add("Form", Form);
            conds.Add("OPName", OPName);
            DataTable table = ServiceFactory.ShowFieldAllBLL.GetData(conds);

            if (table != null && table.Rows.Count > 0)
            {
                // Removes tab characters from both caption columns in every row. The rows in the
                // returned table are changed in place, so their state is no longer unchanged.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    table.Rows[i]["FieldCHS"] = table.Rows[i]["FieldCHS"].ToString().Replace("\t", "");
                    table.Rows[i]["FieldENG"] = table.Rows[i]["FieldENG"].ToString().Replace("\t", "");
                }
            }
            return table;
        }

        /// <summary>
        /// 操作列－增删改
        /// </summary>
        /// <param name="Form"></param>
        /// <param name="OPName"></param>
        /// <param name="FieldENG"></param>
        /// <param name="Type">0δ设置 1已设置 2自定义</param>
        /// <returns></returns>
        public int OperateShowField(string Form, string OPName, string FieldENG, int Type)
        {
            // Copies the four inputs onto an InfoShowField entity, which the service executes as
            // one procedure call.
            InfoShowField entityShowField = new InfoShowField();
            entityShowField.OPName = OPName;
            entityShowField.Form = Form;
            entityShowField.FieldENG = FieldENG;
            entityShowField.Type = Type;

            // IUDType.Delete is passed for every call. Type travels as an entity field for the
            // procedure to act on, and the service's integer result is returned as is.
            return ServiceFactory.ShowFieldBLL.ExecSprocByEntityObject(entityShowField, IUDType.Delete);
        }

        /// <summary>
        /// 取得Sys参数表
        /// </summary>
        /// <param name="refname"></param>
        /// <returns></returns>
        public DataTable GetSysRef(string refname)
        {
            // Exact match on RefName. The card-edit methods read refValue from row 0 of the result
            // and fall back to defaults when it has no rows.
            DataTable table = new DataTable();
            QueryModel conds = new QueryModel("dbo.Basic_SysRef");
            conds.Add("RefName", refname);
            table = ServiceFactory.Access_LinesBLL.GetData(conds);
            return table;
        }

        /// <summary>
        /// 取得分区列表
        /// </summary>
        /// <param name="AreaID"></param>
        /// <returns></returns>
        public DataTable GetAreas(int AreaID)
        {
            DataTable table = new DataTable();

            // Fetches areas through the Basic_DepartmentBLL service. An empty table comes back
            // when no result set exists.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetAreas]");
            param.Add("AreaID", AreaID);           

            TabList tables = ServiceFactory.Basic_DepartmentBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 用户登录/退出
        /// </summary>
        /// <param name="OPName">用户名</param>
        /// <param name="HostName"></param>
        /// <param name="Type">0:login-to server;1:login-to client;2:logout</param>
        /// <returns></returns>
        public DataTable UserLoginOrLogout(string OPName, string HostName, int Type)
        {
            DataTable table = new DataTable();

            // Type is passed through unchanged; the summary lists the three values. Nothing else
            // is kept in this class between a login call and a logout call.
            ParamsList param = new ParamsList("[dbo].[proc_WS_UserLoginOrOut]");
            param.Add("OPName", OPName);
            param.Add("HostName", HostName);
            param.Add("Type", Type);

            TabList tables = ServiceFactory.Basic_OperatorWorkListBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        
        /// <summary>
        /// 停车场-获取车辆车种列表
        /// </summary>
        /// <param name="CarTypeID">CarTypeID = -1获取所有</param>
        /// <returns></returns>
        public DataTable GetCarTypes(int CarTypeID)
        {
            DataTable table = new DataTable();

            // CarTypeID is passed straight to the procedure. The summary says -1 means all types.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetCarTypes]");
            param.Add("CarTypeID", CarTypeID);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        
        /// <summary>
        /// 停车场管理-派班管理
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public DataTable GetTrafficDayList(DateTime StartTime, DateTime EndTime)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTrafficdaylist]");
            // Unlike the log queries, EndTime is sent as given, with no extra day added, under the
            // name EndDate.
            param.Add("StartDate", StartTime);
            param.Add("EndDate", EndTime);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 获取停车场流动车辆记录
        /// </summary>
        /// <param name="CarNum"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public DataTable GetTransCarPlatelist(string CarNum,int GateID, DateTime StartTime, DateTime EndTime)
        {
            DataTable table = new DataTable();

            // Filters by plate and gate over a date range, with the bounds sent unchanged as
            // StartDate and EndDate.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTransCarPlatelist]");
            param.Add("CarNum", CarNum);
            param.Add("GateID", GateID);
            param.Add("StartDate", StartTime);
            param.Add("EndDate", EndTime);
            

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        /// <summary>
        /// Calls the traffic day-list procedure that GetTrafficDayList uses, but adds CarNum and
        /// GateID to the same date bounds.
        /// </summary>
        public DataTable GetTransCarPlate(string CarNum, int GateID, DateTime StartTime, DateTime EndTime)
        {
            DataTable table = new DataTable();

            ParamsList param = new ParamsList("[dbo].[proc_WS_GetTrafficdaylist]");
            param.Add("CarNum", CarNum);
            param.Add("GateID", GateID);
            param.Add("StartDate", StartTime);
            param.Add("EndDate", EndTime);


            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        /// <summary>
        /// 获取停车场区域信息
        /// </summary>
        /// <param name="AreaID"></param>
        /// <returns></returns>
        public DataTable GetParkArea(int AreaID)
        {
            DataTable table = new DataTable();

            // Looks up a parking area by ID through the Patrol_PersonnelBLL service.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetParkArea]");
            param.Add("AreaID", AreaID);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 统计临时卡费用
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="CarTypeID"></param>
        /// <returns></returns>
        public DataTable GetTempCardCharge(DateTime StartTime, DateTime EndTime, int CarTypeID)
        {
            DataTable table = new DataTable();

            // This overload sends a time range and a car type. The overload below calls the same
            // procedure with a plate number instead.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetCarFee]");
            param.Add("StartDateTime", StartTime);
            param.Add("EndDateTime", EndTime);
            param.Add("CarTypeID", CarTypeID);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 停车出口停车费用计算
        /// </summary>
        /// <param name="CarNo">车牌号</param>
        /// <param name="CarTypeID">车种</param>
        /// <returns></returns>
        public DataTable GetTempCardCharge(string CarNo, int CarTypeID)
        {
            DataTable table = new DataTable();

            // Sends only CarNo and CarTypeID to the fee procedure. No time bounds are added here.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetCarFee]");
            param.Add("CarNo", CarNo);
            param.Add("CarTypeID", CarTypeID);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 不用智能平台的计费系统，时间取统一的后台的时间
        /// </summary>
        /// <param name="CarNo">车牌号</param>
        /// <returns></returns>
        public DataTable GetTempCardCharge_PRWS(string CarNo)
        {
            DataTable table = new DataTable();

            // Sends only the plate number to a separate fee procedure. The summary says this
            // procedure takes its time from the backend rather than from the caller.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetCarFee_PRWS]");
            param.Add("CarNo", CarNo);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 添加临时卡收费记录
        /// </summary>
        /// <param name="ChargeType"></param>
        /// <param name="CardNo"></param>
        /// <param name="Barcode"></param>
        /// <param name="CarNum"></param>
        /// <param name="InTime"></param>
        /// <param name="LateOutTime"></param>
        /// <param name="CarType"></param>
        /// <param name="Fee"></param>
        /// <param name="FreeType"></param>
        /// <param name="FreeMoney"></param>
        /// <param name="Remark"></param>
        /// <param name="Opname"></param>
        /// <returns></returns>
        public DataTable InsertTempCardChargeRecord(int ChargeType, 
            string CardNo, string Barcode, string CarNum,
            DateTime InTime, DateTime LateOutTime, int CarType, decimal Fee,
            int FreeType, decimal FreeMoney, int FreeMinute ,
            string Remark, string Opname)
        {
            DataTable table = new DataTable();

            // All thirteen inputs are passed through unchanged, including FreeMinute, which the
            // summary's parameter list omits.
            ParamsList param = new ParamsList("[dbo].[proc_WS_TempCardChargeRecord]");

            param.Add("ChargeType", ChargeType);
            param.Add("CardNo", CardNo);
            param.Add("Barcode", Barcode);
            param.Add("CarNum", CarNum);
            param.Add("InTime", InTime);
            param.Add("LateOutTime", LateOutTime);
            param.Add("CarType", CarType);
            param.Add("Fee", Fee);
            param.Add("FreeType", FreeType);
            param.Add("FreeMoney", FreeMoney);
            param.Add("FreeMinute", FreeMinute);
            param.Add("Remark", Remark);
            param.Add("Opname", Opname);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 添加固定卡收费记录
        /// </summary>
        /// <param name="ChargeType"></param>
        /// <param name="CardNo"></param>
        /// <param name="PersonnelName"></param>
        /// <param name="CarNum"></param>
        /// <param name="CarTypeId"></param>
        /// <param name="EffectiveTime"></param>
        /// <param name="ExpireTime"></param>
        /// <param name="BuyDays"></param>
        /// <param name="Fee"></param>
        /// <param name="Remark"></param>
        /// <param name="Opname"></param>
        /// <returns></returns>
        public DataTable InsertMonthCardChargeRecord(int ChargeType, string CardNo, string PersonnelName,
            string CarNum, int CarTypeID, DateTime EffectiveTime, DateTime ExpireTime,
            int BuyDays, decimal Fee, string Remark, string Opname)
        {
            DataTable table = new DataTable();

            // Records a fixed-card charge. The effective and expiry times and BuyDays are passed
            // through without any check against each other.
            ParamsList param = new ParamsList("[dbo].[proc_WS_MonthCardChargeRecord]");

            param.Add("ChargeType", ChargeType);
            param.Add("CardNo", CardNo);
            param.Add("PersonnelName", PersonnelName);
            param.Add("CarNum", CarNum);
            param.Add("CarTypeID", CarTypeID);
            param.Add("EffectiveTime", EffectiveTime);
            param.Add("ExpireTime", ExpireTime);
            param.Add("BuyDays", BuyDays);
            param.Add("Fee", Fee);
            param.Add("Remark", Remark);
            param.Add("Opname", Opname);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }
        
        /// <summary>
        /// 取得停车开始收费时间
        /// </summary>
        /// <param name="ChargeType"></param>
        /// <param name="No"></param>
        /// <returns></returns>
        public DataTable GetInTime(int ChargeType, string No)
        {
            DataTable table = new DataTable();

            // ChargeType is passed with the generic No value, and the procedure decides which kind
            // of number No holds.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetInTime]");
            param.Add("ChargeType", ChargeType);
            param.Add("No", No);

            TabList tables = ServiceFactory.Patrol_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                table = tables.TableArray[0];
            }
            return table;
        }

        /// <summary>
        /// 停车场车辆入场查询
        /// </summary>
        /// <param name="CarNo"></param>
        /// <returns></returns>
        public DataTable GetAdmissionInfo(string CarNo)
        {
            DataTable table = new DataTable();

            // Returns the first result table directly, or null when no result set comes back,
            // instead of the empty-table default used by most read methods.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetAdmissionInfo]");
            param.Add("CarNo", CarNo);

            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                return tables.TableArray[0];
            }
            return null;
        }

        /// <summary>
        /// 获取停车场剩余泊位数
        /// </summary>
        /// <returns></returns>
        public DataTable GetSeatNum()
        {
            DataTable table = new DataTable();

            // Takes no parameters. It follows the same null rule as GetAdmissionInfo.
            ParamsList param = new ParamsList("[dbo].[proc_WS_GetSeatNum]");
            TabList tables = ServiceFactory.Basic_PersonnelBLL.GetMutilTableBySproc(param);
            if (tables != null && tables.Count > 0)
            {
                return tables.TableArray[0];
            }
            return null;
        }
        #endregion

        #region 基础数据

        /// <summary>
        /// 取得数据－视图入口
        /// </summary>
        /// <returns></returns>
        public DataTable GetData(QueryModel conditions)
        {
            try
            {
                // Goes through the ObjectOperator obtained in the constructor rather than through
                // ServiceFactory.
                return operatorFactory.GetData(conditions);
            }
            catch (Exception ex)
            {
                // The exception is logged with its object, and null is returned, so callers must
                // handle a null table.
                ErrorLog.Write("ParkCommonQueryBLL.GetData", ex);
                return null;
            }
        }

        /// <summary>
        /// 取得数据－带服务器端分页
        /// </summary>
        /// <returns></returns>
        public DataTable GetPageData(QueryModel conditions, PageClient entity)
        {
            try
            {
                // Server-side paging through the ObjectOperator. It uses the same
                // log-and-return-null handling as GetData.
                return operatorFactory.GetPageData(conditions, entity);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("ParkCommonQueryBLL.GetPageData", ex);
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 分页(服务端分页)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public InfoFacadePageingUnit GetPagedTable(DataTable dt, int pageIndex, int pageSize)
        {
            // Every path returns this unit. It is left empty when the input table has no rows.
            InfoFacadePageingUnit infoFacadePageingUnit = new InfoFacadePageingUnit();
            // Clone copies the column layout without any rows, and it runs before the null check,
            // so dt must not be null.
            DataTable newdt = dt.Clone();
            // Zero is treated as the first page and a page size of ten. Other values are used as
            // given.
            pageIndex = pageIndex == 0 ? 1 : pageIndex;
            pageSize = pageSize == 0 ? 10 : pageSize;
            if (dt != null && dt.Rows.Count > 0)
            {
                infoFacadePageingUnit.TotalRecord = dt.Rows.Count;
                // TotalPage rounds up. Example: 25 rows with pageSize 10 gives 25 % 10 = 5, so
                // TotalPage is 25 / 10 + 1 = 3.
                infoFacadePageingUnit.TotalPage = dt.Rows.Count % pageSize == 0
                    ? dt.Rows.Count / pageSize
                    : dt.Rows.Count / pageSize + 1;
            }
            else return infoFacadePageingUnit;
            // When all rows fit on one page, the input table itself is returned with TotalPage 1,
            // whatever pageIndex was asked for.
            if (dt.Rows.Count <= pageSize)
            {
                infoFacadePageingUnit.TotalPage = 1;
                infoFacadePageingUnit.ResultDataTable = dt;
                return infoFacadePageingUnit;
            }
            // Example: pageIndex 3 and pageSize 10 give minRow 20 and maxRow 30, and maxRow is
            // then capped at 25 for a 25-row table.
            int minRow = (pageIndex - 1) * pageSize;
            int maxRow = pageIndex * pageSize;
            maxRow = maxRow > dt.Rows.Count ? dt.Rows.Count : maxRow;
            // A page past the end leaves ResultDataTable null, while TotalRecord and TotalPage
            // stay set. Example: pageIndex 4 on 25 rows gives minRow 30.
            if (minRow >= dt.Rows.Count)
            {
                infoFacadePageingUnit.ResultDataTable = null;
                return infoFacadePageingUnit;

            }
            // Copies rows from minRow up to but not including maxRow, by their item values, into
            // the cloned table. Example: rows 20 to 24 for the third page of 25.
            for (int i = minRow; i < maxRow; i++)
            {
                newdt.Rows.Add(dt.Rows[i].ItemArray);
            }
            infoFacadePageingUnit.ResultDataTable = newdt;
            return infoFacadePageingUnit;
        }

        
    }
}
