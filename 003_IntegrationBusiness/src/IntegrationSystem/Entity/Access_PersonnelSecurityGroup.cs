/*
 * Maps one row that links a person to a security group, carrying the group name and a DoorATG
 * value alongside. The MADTL.ORM layer sees it under the name Access_PersonnelSecurityGroup.
 */
namespace Integration.Business.IntegrationSystem.Entity
{
    [MADTL.ORM.BaseAttribute("Access_PersonnelSecurityGroup")]
    public class Access_PersonnelSecurityGroup
    {
        private long _PersonnelID;
        private int _SecurityGroupID;
        private string _SecurityGroupName;
        private int _DoorATG;

        public Access_PersonnelSecurityGroup()
        { }
        /// <summary>
        /// Sets only PersonnelID. SecurityGroupID and DoorATG keep their default of 0, and
        /// SecurityGroupName stays null.
        /// </summary>
        public Access_PersonnelSecurityGroup(long id)
        { this._PersonnelID = id; }

        /// <summary>
        /// No property in this class sets PK. In Access_SecurityGroup and
        /// Access_SecurityGroupDetail, by contrast, every mapped property does.
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelID")]
        public virtual long PersonnelID
        {
            get { return this._PersonnelID; }
            set { this._PersonnelID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupID")]
        public virtual int SecurityGroupID
        {
            get { return this._SecurityGroupID; }
            set { this._SecurityGroupID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupName")]
        public virtual string SecurityGroupName
        {
            get { return this._SecurityGroupName; }
            set { this._SecurityGroupName = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DoorATG")]
        public virtual int DoorATG
        {
            get { return this._DoorATG; }
            set { this._DoorATG = value; }
        }
    }
}
