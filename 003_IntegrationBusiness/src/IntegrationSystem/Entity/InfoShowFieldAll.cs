/*
 * Holds one row mapped to "assistant.ShowFieldAll". It has an Int64 ID, a Form string, the same
 * seventeen Field... label properties as InfoShowField with identical FieldName strings, and a
 * Boolean DefaultShow. It has none of InfoShowField's OPName, ShowFieldID, orderID or Type. Every
 * Field attribute sets UpdateFlag and AddFlag, and none sets PK. Code copying between the two
 * classes can match on Form and the label properties, but DefaultShow has no partner in
 * InfoShowField.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
    [Base("assistant.ShowFieldAll")]
    public class InfoShowFieldAll
    {
        /// <summary>
        /// ID
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ID")]
        public virtual Int64 ID
        {
            // ID starts at 0 unless the long constructor or a caller sets it.
            set;
            get;
        }

        /// <summary>
        /// Form
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Form")]
        public virtual String Form
        {
            // Form has no initializer, so it is null until assigned. The same holds for every
            // label property below.
            set;
            get;
        }

        /// <summary>
        /// FieldCHS
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldCHS")]
        public virtual String FieldCHS
        {
            // The label strings are independent; none falls back to another when null or empty.
            set;
            get;
        }

        /// <summary>
        /// FieldCHT
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldCHT")]
        public virtual String FieldCHT
        {
            set;
            get;
        }

        /// <summary>
        /// FieldENG
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldENG")]
        public virtual String FieldENG
        {
            set;
            get;
        }

        /// <summary>
        /// FieldFREName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldFREName")]
        public virtual String FieldFREName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldGREName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldGREName")]
        public virtual String FieldGREName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldHEBName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldHEBName")]
        public virtual String FieldHEBName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldHUNName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldHUNName")]
        public virtual String FieldHUNName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldITAName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldITAName")]
        public virtual String FieldITAName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldNOBName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldNOBName")]
        public virtual String FieldNOBName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldRUSName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldRUSName")]
        public virtual String FieldRUSName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldSPAName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldSPAName")]
        public virtual String FieldSPAName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldTURName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldTURName")]
        public virtual String FieldTURName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldPORName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldPORName")]
        public virtual String FieldPORName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldPOLName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldPOLName")]
        public virtual String FieldPOLName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldSELName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldSELName")]
        public virtual String FieldSELName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldLATName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldLATName")]
        public virtual String FieldLATName
        {
            set;
            get;
        }

        /// <summary>
        /// FieldINDName
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldINDName")]
        public virtual String FieldINDName
        {
            set;
            get;
        }

        /// <summary>
        /// DefaultShow
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DefaultShow")]
        public virtual Boolean DefaultShow
        {
            // DefaultShow is a non-nullable Boolean, so an unset value reads false, exactly like
            // an explicit false.
            set;
            get;
        }

        /// <summary>
        /// Leaves ID at 0, every string null and DefaultShow false.
        /// </summary>
        public InfoShowFieldAll()
        {
        }

        /// <summary>
        /// Assigns only ID, through its virtual setter, and leaves every other property at its
        /// default.
        /// </summary>
        public InfoShowFieldAll(long id)
        {
            this.ID = id;
        }
    }
}
