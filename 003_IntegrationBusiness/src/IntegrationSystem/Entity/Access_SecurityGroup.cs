/*
 * Maps one security group, with its id, name and an ordering number, for the MADTL.ORM layer under
 * the name Access_SecurityGroup.
 */
namespace Integration.Business.IntegrationSystem.Entity
{
    [MADTL.ORM.BaseAttribute("Access_SecurityGroup")]
    public class Access_SecurityGroup
    {
        private long _SecurityGroupID;
        private string _SecurityGroupName;
        private int _OrderID;

        public Access_SecurityGroup()
        { }
        /// <summary>
        /// Sets only SecurityGroupID. The name stays null and OrderID stays 0.
        /// </summary>
        public Access_SecurityGroup(long id)
        { this._SecurityGroupID = id; }

        /// <summary>
        /// All three properties, not only the id, carry PK = true, so these attributes mark the
        /// name and OrderID the same way as the id.
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupID", PK = true)]
        public virtual long SecurityGroupID
        {
            get { return this._SecurityGroupID; }
            set { this._SecurityGroupID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupName", PK = true)]
        public virtual string SecurityGroupName
        {
            get { return this._SecurityGroupName; }
            set { this._SecurityGroupName = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "OrderID", PK = true)]
        public virtual int OrderID
        {
            get { return this._OrderID; }
            set { this._OrderID = value; }
        }
    }
}
