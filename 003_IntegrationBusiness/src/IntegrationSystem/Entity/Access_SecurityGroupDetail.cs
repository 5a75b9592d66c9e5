/*
 * Maps one row that ties a security group to a point addressed by LineID, DPUID and DotID. The row
 * holds DoorATG, SuperPWD, ShowID and SuperFloorID settings for that point, along with display
 * names for the group, line, DPU and dot. Every accessor only stores or returns its field, so no
 * combination of values is checked.
 */
namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// All twelve mapped properties carry PK = true, with UpdateFlag and AddFlag set. In these
    /// attributes, no single property stands out as the key.
    /// </summary>
    [MADTL.ORM.BaseAttribute("Access_SecurityGroupDetail")]
    public class Access_SecurityGroupDetail
    {
        private int _SecurityGroupID;
        private int _LineID;
        private int _DPUID;
        private int _DotID;
        private int _DoorATG;
        private bool _SuperPWD;
        private int _ShowID;
        private int _SuperFloorID;
        private string _SecurityGroupName;
        private string _LineName;
        private string _DPUName;
        private string _DotName;


        /// <summary>
        /// Only this parameterless constructor exists. Every id starts at 0, SuperPWD starts at
        /// false and the names start at null until set.
        /// </summary>
        public Access_SecurityGroupDetail()
        { }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupID", PK = true)]
        public virtual int SecurityGroupID
        {
            get { return this._SecurityGroupID; }
            set { this._SecurityGroupID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "LineID", PK = true)]
        public virtual int LineID
        {
            get { return this._LineID; }
            set { this._LineID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DPUID", PK = true)]
        public virtual int DPUID
        {
            get { return this._DPUID; }
            set { this._DPUID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DotID", PK = true)]
        public virtual int DotID
        {
            get { return this._DotID; }
            set { this._DotID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DoorATG", PK = true)]
        public virtual int DoorATG
        {
            get { return this._DoorATG; }
            set { this._DoorATG = value; }
        }

        /// <summary>
        /// SuperPWD is a bool here, while Access_Dpues keeps a byte array spelled SupperPWD.
        /// DoorATG is likewise an int here but a byte array on Access_Dpues.
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SuperPWD", PK = true)]
        public virtual bool SuperPWD
        {
            get { return this._SuperPWD; }
            set { this._SuperPWD = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "ShowID", PK = true)]
        public virtual int ShowID
        {
            get { return this._ShowID; }
            set { this._ShowID = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SuperFloorID", PK = true)]
        public virtual int SuperFloorID
        {
            get { return this._SuperFloorID; }
            set { this._SuperFloorID = value; }
        }

        /// <summary>
        /// The group, line and DPU name properties repeat names also held on Access_SecurityGroup,
        /// Access_Lines and Access_Dpues. Nothing in these classes refreshes the copies when those
        /// change.
        /// </summary>
        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "SecurityGroupName", PK = true)]
        public virtual string SecurityGroupName
        {
            get { return this._SecurityGroupName; }
            set { this._SecurityGroupName = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "LineName", PK = true)]
        public virtual string LineName
        {
            get { return this._LineName; }
            set { this._LineName = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DPUName", PK = true)]
        public virtual string DPUName
        {
            get { return this._DPUName; }
            set { this._DPUName = value; }
        }

        [MADTL.ORM.Field(UpdateFlag = true, AddFlag = true, FieldName = "DotName", PK = true)]
        public virtual string DotName
        {
            get { return this._DotName; }
            set { this._DotName = value; }
        }
    }
}
