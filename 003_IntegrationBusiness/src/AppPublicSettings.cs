/*
 * Holds the text segments that every BLL joins into the prefix it passes to ErrorLog.Write when
 * the object operator throws. For example, a failure in Basic_CardsBLL.GetData logs
 * "IntegrationSystem.Basic_CardsBLL.GetData", then a space and the exception text. The values are
 * written to the log verbatim, so changing one changes the key that searches of existing log files
 * must match.
 */
namespace Integration.Business
{
    /// <summary>
    /// Names joined with "." into the key of each BLL's log entry: module, class, method.
    /// </summary>
    public static class AppPublicSettings
    {
        /// <summary>
        /// First segment of the key; every BLL in the IntegrationSystem.BLL namespace uses
        /// IntegrationSystemModuleName.
        /// </summary>
        public const string IntegrationSystemModuleName = "IntegrationSystem";
        public const string ParkModuleName = "Park";
        public const string TimeModuleName = "Time";
        public const string MeetingModuleName = "Meeting";
        public const string PatrolModuleName = "Patrol";
        public const string IntrumentModuleName = "Intrument";

        /// <summary>
        /// Second segment, matching the name of the class that logs; these are plain strings, so
        /// renaming a class leaves its log key unchanged until the value here is edited too. BLL
        /// classes with only a constructor, such as Access_TransCardHisBLL, write no log lines and
        /// have no entry.
        /// </summary>
        public const string AccessDepartmentSecurityGroupBLL = "Access_DepartmentSecurityGroupBLL";
        public const string AccessDotsBLL = "Access_DotsBLL";
        public const string AccessDpuesBLL = "Access_DpuesBLL";
        public const string AccessLinesBLL = "Access_LinesBLL";
        public const string AccessPersonnelSecurityGroupBLL = "Access_PersonnelSecurityGroupBLL";
        public const string AccessSecurityGroupBLL = "Access_SecurityGroupBLL";
        public const string AccessTransCardBLL = "Access_TransCardBLL";
        public const string AccessTransEventBLL = "Access_TransEventBLL";
        public const string BasicCardsBLL = "Basic_CardsBLL";
        public const string BasicDepartmentBLL = "Basic_DepartmentBLL";
        public const string BasicGroupsBLL = "Basic_GroupsBLL";
        public const string BasicOperatorWorkListBLL = "Basic_OperatorWorkListBLL";
        public const string BasicOperatorsAccessRightBLL = "Basic_OperatorsAccessRightBLL";
        public const string BasicOperatorsBLL = "Basic_OperatorsBLL";
        public const string BasicOperatorsDeptRightBLL = "Basic_OperatorsDeptRightBLL";
        public const string BasicPersonnelBLL = "Basic_PersonnelBLL";
        public const string DepartmentBLL = "DepartmentBLL";
        public const string MeetTopicsBLL = "Meet_TopicsBLL";
        public const string PatrolPersonnelBLL = "Patrol_PersonnelBLL";
        public const string ProsysTransTroubleHisBLL = "Prosys_TransTroubleHisBLL";
        public const string ShowFieldAllBLL = "ShowFieldAllBLL";
        public const string ShowFieldBLL = "ShowFieldBLL";
        public const string TimeAffairs = "Time_Affairs";
        public const string TimeDotsBLL = "Time_DotsBLL";
        public const string TimeHolidaysBLL = "Time_HolidaysBLL";
        public const string TimeWorkRecordBLL = "Time_WorkRecordBLL";

        public const string ParkDotsBLL = "Park_DotsBLL";
        public const string ParkDVRsBLL = "Park_DVRsBLL";
        public const string ParkDepartmentSecurityGroupBLL = "Park_DepartmentSecurityGroupBLL";
        public const string ParkEventCodeBLL = "Park_EventCodeBLL";
        public const string ParkEventHintsBLL = "Park_EventHintsBLL";

        /// <summary>
        /// Third segment, naming the wrapper method that failed; the BLLs here log under
        /// GetMutilTableBySproc or GetData.
        /// </summary>
        public const string AddByEntityObject = "AddByEntityObject";
        public const string UpdateByEntityObject = "UpdateByEntityObject";
        public const string DeleteByEntityObject = "DeleteByEntityObject";
        public const string ExecSprocByEntityObject = "ExecSprocByEntityObject";
        public const string GetEntityObject = "GetEntityObject";
        /// <summary>
        /// Spelled as the object operator method it names, so log keys line up with that call.
        /// </summary>
        public const string GetMutilTableBySproc = "GetMutilTableBySproc";
        public const string GetData = "GetData";
        public const string GetPageData = "GetPageData";
    }
}
