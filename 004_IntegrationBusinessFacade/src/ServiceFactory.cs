/*
 * Creates one shared instance of each business-logic class from the integration, time, meeting,
 * patrol and park modules, and keeps each in an internal static field so that facade code in this
 * assembly reuses the same objects. C# runs all of these field initializers in declaration order
 * the first time the type is used, before the static constructor body. The static constructor then
 * fills a private table that maps ISO8583 response codes to display messages. GetIso8583Message
 * reads that table and returns an empty string for any code the table does not hold.
 */
using System.Collections.Generic;


using Integration.Business.IntegrationSystem.BLL;
using Integration.Business.Facade.Entity;
using Integration.Business.Time.BLL;
using Integration.Business.Meeting.BLL;
using Integration.Business.Meeting;
using Integration.Business.Patrol;
using Integration.Business.Patrol.BLL;
using Integration.Business.Park.BLL;
using Integration.Business.Intrument.BLL;
using Integration.Business.IntegrationSystem.Entity;

namespace Integration.Business.Facade
{
    public class ServiceFactory
    {


        //Basic
        internal static DepartmentBLL departmentBLL = new DepartmentBLL();


        internal static Basic_DepartmentBLL Basic_DepartmentBLL = new Basic_DepartmentBLL();

        internal static Access_DepartmentSecurityGroupBLL access_DepartmentSecurityGroupBLL = new Access_DepartmentSecurityGroupBLL();

        internal static Access_DotsBLL Access_DotsBLL = new Access_DotsBLL();

        internal static Access_DpuesBLL Access_DpuesBLL = new Access_DpuesBLL();

        internal static Access_LinesBLL Access_LinesBLL = new Access_LinesBLL();

        internal static Access_PersonnelSecurityGroupBLL Access_PersonnelSecurityGroupBLL = new Access_PersonnelSecurityGroupBLL();

        internal static Access_SecurityGroupBLL Access_SecurityGroupBLL = new Access_SecurityGroupBLL();

        internal static Access_SecurityGroupDetailBLL Access_SecurityGroupDetailBLL = new Access_SecurityGroupDetailBLL();

        internal static Access_TransCardBLL Access_TransCardBLL = new Access_TransCardBLL();

        internal static Access_TransCardHisBLL Access_TransCardHisBLL = new Access_TransCardHisBLL();

        internal static Access_TransEventBLL Access_TransEventBLL = new Access_TransEventBLL();

        internal static Access_TransEventHisBLL Access_TransEventHisBLL = new Access_TransEventHisBLL();

        /// <summary>
        /// The name is fully qualified because the Park BLL namespace also defines a
        /// Basic_CardsBLL, and without the prefix the two using directives would make the name
        /// ambiguous.
        /// </summary>
        internal static Business.IntegrationSystem.BLL.Basic_CardsBLL Basic_CardsBLL = new Business.IntegrationSystem.BLL.Basic_CardsBLL();

        internal static Basic_CardsHistoryBLL Basic_CardsHistoryBLL = new Basic_CardsHistoryBLL();

        internal static Basic_GroupsBLL Basic_GroupsBLL = new Basic_GroupsBLL();

        internal static Basic_OperatorsBLL Basic_OperatorsBLL = new Basic_OperatorsBLL();

        internal static Basic_PersonnelBLL Basic_PersonnelBLL = new Basic_PersonnelBLL();

        internal static Basic_OperatorsAccessRightBLL Basic_OperatorsAccessRightBLL = new Basic_OperatorsAccessRightBLL();

        internal static Basic_OperatorsDeptRightBLL Basic_OperatorsDeptRightBLL = new Basic_OperatorsDeptRightBLL();

        internal static Basic_OperatorsSecurityRightBLL Basic_OperatorsSecurityRightBLL = new Basic_OperatorsSecurityRightBLL();


        internal static Time_WorkRecordBLL Time_WorkRecordBLL = new Time_WorkRecordBLL();

        internal static Time_DotsBLL Time_DotsBLL = new Time_DotsBLL();

        internal static Time_ClassBLL Time_ClassBLL = new Time_ClassBLL();

        internal static Time_RangeClassBLL Time_RangeClassBLL = new Time_RangeClassBLL();

        internal static Time_HolidaysBLL Time_HolidaysBLL = new Time_HolidaysBLL();

        internal static Time_Affairs Time_Affairs = new Time_Affairs();

        internal static Meet_TopicsBLL Meet_TopicsBLL = new Meet_TopicsBLL();

        /// <summary>
        /// These two types have no module prefix and resolve through one of the imported
        /// namespaces.
        /// </summary>
        internal static ShowFieldAllBLL ShowFieldAllBLL = new ShowFieldAllBLL();
        internal static ShowFieldBLL ShowFieldBLL = new ShowFieldBLL();

        internal static Patrol_PersonnelBLL Patrol_PersonnelBLL = new Patrol_PersonnelBLL();

        internal static ImportResultBLL ImportResultBLL = new ImportResultBLL();

        internal static Basic_ActionsBLL Basic_ActionsBLL = new Basic_ActionsBLL();
        internal static Basic_AddressBLL Basic_AddressBLL = new Basic_AddressBLL();
        internal static Basic_OperatorWorkListBLL Basic_OperatorWorkListBLL = new Basic_OperatorWorkListBLL();

        /// <summary>
        /// The Park_ prefix lets this field sit beside the integration-system Basic_CardsBLL field
        /// above, since the two are distinct classes with separate instances.
        /// </summary>
        internal static Business.Park.BLL.Basic_CardsBLL Park_Basic_CardsBLL = new Business.Park.BLL.Basic_CardsBLL();

        internal static Prosys_TransTroubleHisBLL Prosys_TransTroubleHisBLL = new Prosys_TransTroubleHisBLL();
        internal static Prosys_TransZoneHisBLL Prosys_TransZoneHisBLL = new Prosys_TransZoneHisBLL();
        /// <summary>
        ///  获取后台定义的ISO8583返回值和注释
        /// </summary>
        internal static string GetIso8583Message(string no)
        {
            // For example, "00" returns the success text added in the static constructor, while
            // any other code such as "05" returns string.Empty. A null code makes ContainsKey
            // throw ArgumentNullException. Only the static constructor changes the table, so both
            // lookups see the same contents.
            return ServiceFactory.cache_ISO8583_MESSAGE.ContainsKey(no) ? ServiceFactory.cache_ISO8583_MESSAGE[no] : string.Empty;
        }
        /// <summary>
        /// ISO8583 返回常规消息
        /// </summary>
        private static Dictionary<string, string> cache_ISO8583_MESSAGE = null;
        /// <summary>
        /// This runs once, before the first access and after every static field initializer above,
        /// so all BLL instances exist before the message table is filled.
        /// </summary>
        static ServiceFactory()
        {
            cache_ISO8583_MESSAGE = null;
            // Add throws on a duplicate key, so each response code may be registered only once
            // here.
            cache_ISO8583_MESSAGE = new Dictionary<string, string>();
            // This is the only registered code, so GetIso8583Message returns non-empty text only
            // for "00".
            cache_ISO8583_MESSAGE.Add("00", "交易成功！");
        }
    }
}
