/*
 * Holds one personnel record as a flat set of private fields, each read and written through a
 * property that does no checks, conversion or side effects. The type is marked [Serializable] and
 * carries the MADTL.ORM BaseAttribute name Basic_Personnel. Its only behaviour is the constructor,
 * which gives a few fields fixed starting values; every other field starts at its language
 * default. The same PersonnelID also appears in InfoBasic_PersonnelPhoto and InfoBasic_UpdateCard,
 * but nothing in these classes ties the records together or keeps HasPhoto in step with a stored
 * photo.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    /// <summary>
    /// [Serializable] makes runtime serialization copy the private fields by name, so renaming or
    /// retyping a field such as personnelID changes the serialized shape even when the property
    /// names stay the same.
    /// </summary>
    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_Personnel")]
    public class InfoBasic_Personnel
    {
        /// <summary>
        /// Zero after construction; nothing here generates or validates it, so a fresh instance
        /// carries 0 until a caller assigns a value.
        /// </summary>
        private int personnelID;
        /// <summary>
        /// The constructor sets deptID to 0 but groupID to 1, so a fresh instance reports GroupID 1
        /// and a test for zero will not pick out instances whose group was never assigned.
        /// </summary>
        private int deptID;
        private int groupID;
        private string personnelName;
        private string personnelCode;
        /// <summary>
        /// lastName, like marriage, nativeplace, nation, duty, diploma, school and speciality, is
        /// not set in the constructor and is null until assigned, whereas personnelName,
        /// personnelCode, sex, idCard, address, phone, email and remark start as empty strings;
        /// string methods called on the former need a null check.
        /// </summary>
        private string lastName;
        private string sex;
        private string idCard;
        /// <summary>
        /// birthday and every other DateTime field except createDate are never set by the
        /// constructor, so they hold default(DateTime), which is DateTime.MinValue, until assigned.
        /// </summary>
        private System.DateTime birthday;
        private string marriage;
        private string nativeplace;
        private string nation;
        /// <summary>
        /// accessionDate and dimissionDate are independent fields; nothing here requires one to be
        /// earlier than the other, or that either be set.
        /// </summary>
        private System.DateTime accessionDate;
        private System.DateTime dimissionDate;
        private string duty;
        private string diploma;
        private string school;
        private string speciality;
        private string address;
        private string phone;
        private string email;
        private string remark;
        /// <summary>
        /// floorNumber is set to 0 explicitly, which matches its default; there is no range check,
        /// so negative values are stored as given.
        /// </summary>
        private int floorNumber;
        /// <summary>
        /// hasPhoto is a plain flag starting false; it is not derived from or checked against any
        /// InfoBasic_PersonnelPhoto record.
        /// </summary>
        private bool hasPhoto;
        /// <summary>
        /// isDelete, deleteDate and deleteOPName are stored separately: setting IsDelete leaves
        /// DeleteDate at DateTime.MinValue and DeleteOPName null unless the caller sets them too.
        /// </summary>
        private bool isDelete;
        /// <summary>
        /// createDate is the only DateTime the constructor fills, while the operator names
        /// createOPName, updateOPName and deleteOPName all start null.
        /// </summary>
        private System.DateTime createDate;
        private string createOPName;
        /// <summary>
        /// No setter in this class refreshes updateDate; a caller changing other properties must
        /// set UpdateDate itself if it should move.
        /// </summary>
        private System.DateTime updateDate;
        private string updateOPName;
        private System.DateTime deleteDate;
        private string deleteOPName;
        /// <summary>
        /// Five free-form string slots, customField1 to customField5, all null until assigned; the
        /// class attaches no meaning or format to them.
        /// </summary>
        private string customField1;
        private string customField2;
        private string customField3;
        private string customField4;
        private string customField5;
        /// <summary>
        /// customDict1 to customDict5 are likewise five plain strings, null until assigned; this
        /// class does not look them up in InfoBasic_SystemCodes or anywhere else.
        /// </summary>
        private string customDict1;
        private string customDict2;
        private string customDict3;
        private string customDict4;
        private string customDict5;

        /// <summary>
        /// Worked example: new InfoBasic_Personnel() yields PersonnelID 0, DeptID 0, GroupID 1,
        /// eight empty strings, FloorNumber 0, both flags false and CreateDate equal to the clock
        /// at that moment; all other members keep their defaults.
        /// </summary>
        public InfoBasic_Personnel()
        {
            this.personnelID = 0;
            this.deptID = 0;
            this.groupID = 1;
            this.personnelName = "";
            this.personnelCode = "";
            this.sex = "";
            this.idCard = "";
            this.address = "";
            this.phone = "";
            this.email = "";
            this.remark = "";
            this.floorNumber = 0;
            this.hasPhoto = false;
            this.isDelete = false;
            // DateTime.Now is local time, read once when the object is built, so an instance
            // created well before it is used carries the earlier creation time.
            this.createDate = DateTime.Now;
        }

        /// <summary>
        /// None of the properties validate; this setter stores whatever int it receives, including
        /// 0 or negatives.
        /// </summary>
        public int PersonnelID
        {
            get
            {
                return personnelID;
            }
            set
            {
                personnelID = value;
            }
        }

        public int DeptID
        {
            get
            {
                return deptID;
            }
            set
            {
                deptID = value;
            }
        }

        public int GroupID
        {
            get
            {
                return groupID;
            }
            set
            {
                groupID = value;
            }
        }

        public string PersonnelName
        {
            get
            {
                return personnelName;
            }
            set
            {
                personnelName = value;
            }
        }

        public string LastName
        {
            get
            {
                return lastName;
            }
            set
            {
                lastName = value;
            }
        }

        public string PersonnelCode
        {
            get
            {
                return personnelCode;
            }
            set
            {
                personnelCode = value;
            }
        }

        public string Sex
        {
            get
            {
                return sex;
            }
            set
            {
                sex = value;
            }
        }

        /// <summary>
        /// IDCard maps to idCard and starts as an empty string; no format or length is enforced.
        /// </summary>
        public string IDCard
        {
            get
            {
                return idCard;
            }
            set
            {
                idCard = value;
            }
        }

        public System.DateTime Birthday
        {
            get
            {
                return birthday;
            }
            set
            {
                birthday = value;
            }
        }

        public string Marriage
        {
            get
            {
                return marriage;
            }
            set
            {
                marriage = value;
            }
        }

        public string Nativeplace
        {
            get
            {
                return nativeplace;
            }
            set
            {
                nativeplace = value;
            }
        }

        public string Nation
        {
            get
            {
                return nation;
            }
            set
            {
                nation = value;
            }
        }

        public System.DateTime AccessionDate
        {
            get
            {
                return accessionDate;
            }
            set
            {
                accessionDate = value;
            }
        }

        public System.DateTime DimissionDate
        {
            get
            {
                return dimissionDate;
            }
            set
            {
                dimissionDate = value;
            }
        }

        public string Duty
        {
            get
            {
                return duty;
            }
            set
            {
                duty = value;
            }
        }

        public string Diploma
        {
            get
            {
                return diploma;
            }
            set
            {
                diploma = value;
            }
        }

        public string School
        {
            get
            {
                return school;
            }
            set
            {
                school = value;
            }
        }

        public string Speciality
        {
            get
            {
                return speciality;
            }
            set
            {
                speciality = value;
            }
        }

        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        public string Phone
        {
            get
            {
                return phone;
            }
            set
            {
                phone = value;
            }
        }

        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
            }
        }

        public int FloorNumber
        {
            get
            {
                return floorNumber;
            }
            set
            {
                floorNumber = value;
            }
        }

        public bool HasPhoto
        {
            get
            {
                return hasPhoto;
            }
            set
            {
                hasPhoto = value;
            }
        }

        public bool IsDelete
        {
            get
            {
                return isDelete;
            }
            set
            {
                isDelete = value;
            }
        }

        public System.DateTime CreateDate
        {
            get
            {
                return createDate;
            }
            set
            {
                createDate = value;
            }
        }

        public string CreateOPName
        {
            get
            {
                return createOPName;
            }
            set
            {
                createOPName = value;
            }
        }

        public System.DateTime UpdateDate
        {
            get
            {
                return updateDate;
            }
            set
            {
                updateDate = value;
            }
        }

        public string UpdateOPName
        {
            get
            {
                return updateOPName;
            }
            set
            {
                updateOPName = value;
            }
        }

        public System.DateTime DeleteDate
        {
            get
            {
                return deleteDate;
            }
            set
            {
                deleteDate = value;
            }
        }

        public string DeleteOPName
        {
            get
            {
                return deleteOPName;
            }
            set
            {
                deleteOPName = value;
            }
        }

        public string CustomField1
        {
            get
            {
                return customField1;
            }
            set
            {
                customField1 = value;
            }
        }

        public string CustomField2
        {
            get
            {
                return customField2;
            }
            set
            {
                customField2 = value;
            }
        }

        public string CustomField3
        {
            get
            {
                return customField3;
            }
            set
            {
                customField3 = value;
            }
        }

        public string CustomField4
        {
            get
            {
                return customField4;
            }
            set
            {
                customField4 = value;
            }
        }

        public string CustomField5
        {
            get
            {
                return customField5;
            }
            set
            {
                customField5 = value;
            }
        }

        public string CustomDict1
        {
            get
            {
                return customDict1;
            }
            set
            {
                customDict1 = value;
            }
        }

        public string CustomDict2
        {
            get
            {
                return customDict2;
            }
            set
            {
                customDict2 = value;
            }
        }

        public string CustomDict3
        {
            get
            {
                return customDict3;
            }
            set
            {
                customDict3 = value;
            }
        }

        public string CustomDict4
        {
            get
            {
                return customDict4;
            }
            set
            {
                customDict4 = value;
            }
        }

        public string CustomDict5
        {
            get
            {
                return customDict5;
            }
            set
            {
                customDict5 = value;
            }
        }
    }
}
