/*
 * Holds one time state record: a numeric ID, display names in many languages, a short character
 * code, visibility and classification flags, a pair of sub-state IDs and a colour value. Each
 * property wraps a private field and carries a Field attribute whose FieldName equals the property
 * name, with both UpdateFlag and AddFlag set to true. The class has no behaviour of its own, so a
 * fresh instance reports the field initializers' values until something assigns others.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.Time.Entity
{
    /// <summary>
    /// Serializable marks every private field for runtime serialization, including fields that have
    /// no initializer.
    /// </summary>
    [Serializable]
    public class Time_StateName
    {
        /// <summary>
        /// Parameterless constructor; all starting values come from the field initializers below.
        /// </summary>
        public Time_StateName() { }
        /// <summary>
        /// Zero until assigned, so new instances are indistinguishable by ID until TimeStateID is
        /// set.
        /// </summary>
        private Int32 _TimeStateID = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateID")]
        public Int32 TimeStateID
        {
            get { return _TimeStateID; }
            set { _TimeStateID = value; }
        }

        /// <summary>
        /// The English and CHS names start as empty strings, while the other language names below
        /// start as null, so code that reads a name should handle both empty and null.
        /// </summary>
        private String _TimeStateENGName = "";
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateENGName")]
        public String TimeStateENGName
        {
            get { return _TimeStateENGName; }
            set { _TimeStateENGName = value; }
        }

        private String _TimeStateCHSName = "";
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateCHSName")]
        public String TimeStateCHSName
        {
            get { return _TimeStateCHSName; }
            set { _TimeStateCHSName = value; }
        }

        /// <summary>
        /// From this field on, the language names have no initializer and are null on a new
        /// instance.
        /// </summary>
        private String _TimeStateCHTName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateCHTName")]
        public String TimeStateCHTName
        {
            get { return _TimeStateCHTName; }
            set { _TimeStateCHTName = value; }
        }

        private String _TimeStateFREName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateFREName")]
        public String TimeStateFREName
        {
            get { return _TimeStateFREName; }
            set { _TimeStateFREName = value; }
        }

        private String _TimeStateGREName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateGREName")]
        public String TimeStateGREName
        {
            get { return _TimeStateGREName; }
            set { _TimeStateGREName = value; }
        }
						
        private String _TimeStateHEBName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateHEBName")]
        public String TimeStateHEBName
        {
            get { return _TimeStateHEBName; }
            set { _TimeStateHEBName = value; }
        }
						
        private String _TimeStateHUNName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateHUNName")]
        public String TimeStateHUNName
        {
            get { return _TimeStateHUNName; }
            set { _TimeStateHUNName = value; }
        }

        private String _TimeStateITAName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateITAName")]
        public String TimeStateITAName
        {
            get { return _TimeStateITAName; }
            set { _TimeStateITAName = value; }
        }
						
        private String _TimeStateNOBName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateNOBName")]
        public String TimeStateNOBName
        {
            get { return _TimeStateNOBName; }
            set { _TimeStateNOBName = value; }
        }
						
        private String _TimeStateRUSName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateRUSName")]
        public String TimeStateRUSName
        {
            get { return _TimeStateRUSName; }
            set { _TimeStateRUSName = value; }
        }

        private String _TimeStateSPAName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateSPAName")]
        public String TimeStateSPAName
        {
            get { return _TimeStateSPAName; }
            set { _TimeStateSPAName = value; }
        }
						
        private String _TimeStateTURName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateTURName")]
        public String TimeStateTURName
        {
            get { return _TimeStateTURName; }
            set { _TimeStateTURName = value; }
        }
						
        private String _TimeStatePORName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStatePORName")]
        public String TimeStatePORName
        {
            get { return _TimeStatePORName; }
            set { _TimeStatePORName = value; }
        }
						
        private String _TimeStatePOLName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStatePOLName")]
        public String TimeStatePOLName
        {
            get { return _TimeStatePOLName; }
            set { _TimeStatePOLName = value; }
        }

        private String _TimeStateSELName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateSELName")]
        public String TimeStateSELName
        {
            get { return _TimeStateSELName; }
            set { _TimeStateSELName = value; }
        }
						
        private String _TimeStateLATName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateLATName")]
        public String TimeStateLATName
        {
            get { return _TimeStateLATName; }
            set { _TimeStateLATName = value; }
        }
						
        /// <summary>
        /// TimeStateChar is null on a new instance, and this class places no limit on its length.
        /// </summary>
        private String _TimeStateChar;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateChar")]
        public String TimeStateChar
        {
            get { return _TimeStateChar; }
            set { _TimeStateChar = value; }
        }
						
        /// <summary>
        /// Visibility defaults to true, so a newly built state counts as visible unless it is
        /// turned off.
        /// </summary>
        private Boolean _TimeStateVisible = true;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateVisible")]
        public Boolean TimeStateVisible
        {
            get { return _TimeStateVisible; }
            set { _TimeStateVisible = value; }
        }
						
        /// <summary>
        /// IsAffairEvent defaults to true, while IsMainAffair and IsNormally default to false.
        /// </summary>
        private Boolean _IsAffairEvent = true;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsAffairEvent")]
        public Boolean IsAffairEvent
        {
            get { return _IsAffairEvent; }
            set { _IsAffairEvent = value; }
        }
						
        private Boolean _IsMainAffair = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsMainAffair")]
        public Boolean IsMainAffair
        {
            get { return _IsMainAffair; }
            set { _IsMainAffair = value; }
        }
						
        private Boolean _IsNormally = false;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsNormally")]
        public Boolean IsNormally
        {
            get { return _IsNormally; }
            set { _IsNormally = value; }
        }
						
        /// <summary>
        /// Start and end sub-state IDs both default to 0; this class does not check that they refer
        /// to existing states or that start comes before end.
        /// </summary>
        private Int32 _StartSubTimeStateID = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "StartSubTimeStateID")]
        public Int32 StartSubTimeStateID
        {
            get { return _StartSubTimeStateID; }
            set { _StartSubTimeStateID = value; }
        }
						
        private Int32 _EndSubTimeStateID = 0;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EndSubTimeStateID")]
        public Int32 EndSubTimeStateID
        {
            get { return _EndSubTimeStateID; }
            set { _EndSubTimeStateID = value; }
        }
						
        /// <summary>
        /// 16777215 equals 0xFFFFFF, with all low 24 bits set; the setter stores any Int32 without
        /// a range check.
        /// </summary>
        private Int32 _BGColor = 16777215;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "BGColor")]
        public Int32 BGColor
        {
            get { return _BGColor; }
            set { _BGColor = value; }
        }

        /// <summary>
        /// Comes after the colour field but follows the same pattern as the other language names
        /// and is null by default.
        /// </summary>
        private String _TimeStateINDName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeStateINDName")]
        public String TimeStateINDName
        {
            get { return _TimeStateINDName; }
            set { _TimeStateINDName = value; }
        }

    }
}
