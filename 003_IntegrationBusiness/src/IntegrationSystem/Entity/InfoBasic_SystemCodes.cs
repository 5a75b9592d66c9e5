/*
 * Holds one row as a plain data object with no logic: two Int64 identifiers (DictID and ItemID),
 * seventeen Item...Name strings and an SPDCode string. The MADTL.ORM attributes carry all of the
 * mapping. The Base attribute holds "InfoBasic_Dictionary", which is not the class name. Each
 * Field attribute states its column name explicitly, and every one of them sets UpdateFlag,
 * AddFlag and PK to true. No constructor is declared, so a new instance has both identifiers at 0
 * and every string null until a caller assigns them.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// The mapped name is this attribute string, not the class name, so renaming the class leaves
    /// "InfoBasic_Dictionary" as it is.
    /// </summary>
    [Base("InfoBasic_Dictionary")]
    public class InfoBasic_SystemCodes
    {

        /// <summary>
        /// DictID
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DictID",PK=true)]
        public virtual Int64 DictID
        {
            // The property is auto-implemented and virtual, so a derived type can override both
            // accessors. With no initializer, DictID reads 0 until it is set.
            set;
            get;
        }

        /// <summary>
        /// ItemID
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemID",PK=true)]
        public virtual Int64 ItemID
        {
            // ItemID follows the same pattern as DictID: Int64, virtual, and 0 until assigned.
            set;
            get;
        }

        /// <summary>
        /// ItemENGName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemENGName",PK=true)]
        public virtual String ItemENGName
        {
            // No string in this class has an initializer, so any Item...Name left unset is null
            // rather than empty, and readers must allow for null.
            set;
            get;
        }

        /// <summary>
        /// ItemCHSName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemCHSName",PK=true)]
        public virtual String ItemCHSName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemCHTName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemCHTName",PK=true)]
        public virtual String ItemCHTName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemFREName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemFREName",PK=true)]
        public virtual String ItemFREName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemGREName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemGREName",PK=true)]
        public virtual String ItemGREName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemHEBName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemHEBName",PK=true)]
        public virtual String ItemHEBName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemHUNName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemHUNName",PK=true)]
        public virtual String ItemHUNName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemITAName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemITAName",PK=true)]
        public virtual String ItemITAName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemNOBName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemNOBName",PK=true)]
        public virtual String ItemNOBName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemRUSName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemRUSName",PK=true)]
        public virtual String ItemRUSName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemSPAName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemSPAName",PK=true)]
        public virtual String ItemSPAName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemTURName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemTURName",PK=true)]
        public virtual String ItemTURName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemPORName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemPORName",PK=true)]
        public virtual String ItemPORName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemPOLName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemPOLName",PK=true)]
        public virtual String ItemPOLName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemSELName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemSELName",PK=true)]
        public virtual String ItemSELName
        {
            set;
            get;
        }

        /// <summary>
        /// ItemLATName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemLATName",PK=true)]
        public virtual String ItemLATName
        {
            set;
            get;
        }


        /// <summary>
        /// SPDCode
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SPDCode", PK = true)]
        public virtual String SPDCode
        {
            // SPDCode sits among the Item...Name properties but has its own column. Its FieldName
            // string, which here equals the property name, is what the attribute carries, so
            // renaming the property alone does not change the mapped name.
            set;
            get;
        }

        /// <summary>
        /// ItemINDName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ItemINDName",PK=true)]
        public virtual String ItemINDName
        {
            // ItemINDName is the last language column and, like the others, is a virtual
            // auto-property that starts as null.
            set;
            get;
        }


    }
}
