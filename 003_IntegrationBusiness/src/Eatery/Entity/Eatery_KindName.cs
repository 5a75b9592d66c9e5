/*
 * Holds one set of names for a single kind, keyed by an integer ID, as seventeen string
 * properties, one per language code in the property names. It has no methods or constructor: each
 * member is a private field behind a public get/set property, and each property carries a Field
 * attribute with UpdateFlag and AddFlag set to true and a FieldName equal to the property name.
 * The class-level BaseAttribute string likewise equals the class name. Nothing here links
 * EatKindID to the Eatery_Kinds, Eatery_Money or Eatery_Transrecord rows that carry a property of
 * the same name, so matching them is left to the code that fills these objects.
 */
using MADTL.ORM;

namespace Integration.Business.Eatery.Entity
{
    /// <summary>
    /// 格式设定管理
    /// </summary>
    [BaseAttribute("Eatery_KindName")]
    public class Eatery_KindName
    {

        /// <summary>
        /// 格式ID
        /// </summary>
        private int _eatkindid;
        /// <summary>
        /// EatKindID is a plain int, so a new instance starts at 0 until it is set. The setter
        /// accepts any value, including 0 or negatives, so telling an unset ID from a real one is
        /// left to callers.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindID")]
        public int EatKindID
        {
            set { this._eatkindid = value; }
            get { return this._eatkindid; }
        }

        /// <summary>
        /// 简体格式名
        /// </summary>
        private string _eatkindchsname;
        /// <summary>
        /// Each name string starts as null, not as an empty string, and stays null unless assigned.
        /// Reading a name that was never filled in therefore yields null, and code that formats or
        /// compares it must handle that case.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindCHSName")]
        public string EatKindCHSName
        {
            set { this._eatkindchsname = value; }
            get { return this._eatkindchsname; }
        }
        /// <summary>
        /// 繁体格式名
        /// </summary>
        private string _eatkindchtname;
        /// <summary>
        /// The language names are independent fields. Setting one never fills another, so this
        /// class has no fallback from a missing name to the simplified or traditional one.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindCHTName")]
        public string EatKindCHTName
        {
            set { this._eatkindchtname = value; }
            get { return this._eatkindchtname; }
        }

        /// <summary>
        /// 英语格式名
        /// </summary>
        private string _eatkindengname;
        /// <summary>
        /// Names are stored exactly as given, with no trimming, length check or character check.
        /// Any such limit holds only if the caller enforces it before assignment.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindENGName")]
        public string EatKindENGName
        {
            set { this._eatkindengname = value; }
            get { return this._eatkindengname; }
        }

        /// <summary>
        /// 法语格式名
        /// </summary>
        private string _eatkindfrename;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindFREName")]
        public string EatKindFREName
        {
            set { this._eatkindfrename = value; }
            get { return this._eatkindfrename; }
        }

        /// <summary>
        /// 德语格式名
        /// </summary>
        private string _eatkindgrename;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindGREName")]
        public string EatKindGREName
        {
            set { this._eatkindgrename = value; }
            get { return this._eatkindgrename; }
        }

        /// <summary>
        /// 希伯莱格式名
        /// </summary>
        private string _eatkindhebname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindHEBName")]
        public string EatKindHEBName
        {
            set { this._eatkindhebname = value; }
            get { return this._eatkindhebname; }
        }

        /// <summary>
        /// 匈牙利格式格式名
        /// </summary>
        private string _eatkindhunname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindHUNName")]
        public string EatKindHUNName
        {
            set { this._eatkindhunname = value; }
            get { return this._eatkindhunname; }
        }

        /// <summary>
        /// 意大利语格式名
        /// </summary>
        private string _eatkinditaname;
        /// <summary>
        /// The FieldName string in each attribute is written separately from the property name. A
        /// new language property copied from one of these needs its FieldName edited as well, and
        /// renaming a property does not rename its FieldName.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindITAName")]
        public string EatKindITAName
        {
            set { this._eatkinditaname = value; }
            get { return this._eatkinditaname; }
        }

        /// <summary>
        /// 挪威语格式名
        /// </summary>
        private string _eatkindnobname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindNOBName")]
        public string EatKindNOBName
        {
            set { this._eatkindnobname = value; }
            get { return this._eatkindnobname; }
        }

        /// <summary>
        /// 俄语格式名
        /// </summary>
        private string _eatkindrusname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindRUSName")]
        public string EatKindRUSName
        {
            set { this._eatkindrusname = value; }
            get { return this._eatkindrusname; }
        }

        /// <summary>
        /// 西班牙语格式名
        /// </summary>
        private string _eatkindspaname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindSPAName")]
        public string EatKindSPAName
        {
            set { this._eatkindspaname = value; }
            get { return this._eatkindspaname; }
        }

        /// <summary>
        /// 土耳其语格式名
        /// </summary>
        private string _eatkindturname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindTURName")]
        public string EatKindTURName
        {
            set { this._eatkindturname = value; }
            get { return this._eatkindturname; }
        }

        /// <summary>
        /// 葡萄牙语格式名
        /// </summary>
        private string _eatkindporname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindPORName")]
        public string EatKindPORName
        {
            set { this._eatkindporname = value; }
            get { return this._eatkindporname; }
        }

        /// <summary>
        /// 波兰语格式名
        /// </summary>
        private string _eatkindpolname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindPOLName")]
        public string EatKindPOLName
        {
            set { this._eatkindpolname = value; }
            get { return this._eatkindpolname; }
        }

        /// <summary>
        /// 瑞典语格式名
        /// </summary>
        private string _eatkindselname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindSELName")]
        public string EatKindSELName
        {
            set { this._eatkindselname = value; }
            get { return this._eatkindselname; }
        }

        /// <summary>
        /// 南非祖鲁语格式名
        /// </summary>
        private string _eatkindlatname;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindLATName")]
        public string EatKindLATName
        {
            set { this._eatkindlatname = value; }
            get { return this._eatkindlatname; }
        }

        /// <summary>
        /// 印地语格式名
        /// </summary>
        private string _eatkindindname;
        /// <summary>
        /// After the last property, a fresh instance has EatKindID 0 and all seventeen name strings
        /// null.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EatKindINDName")]
        public string EatKindINDName
        {
            set { this._eatkindindname = value; }
            get { return this._eatkindindname; }
        }

    }
}
