/*
 * Holds one personnel record as a plain mutable object whose public properties each read and write
 * one private backing field, with no checks and no side effects. The BaseAttribute on the class
 * and the Field attribute on each property come from MADTL.ORM and supply the names and flags that
 * library works with. Instances start either empty or with only PersonnelID filled in. No property
 * reads or changes another property's field, so values can be set in any order and any subset can
 * be left unset.
 */
using System;
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// The string given to BaseAttribute is a literal, so renaming the class leaves it unchanged.
    /// Equals and GetHashCode are not overridden, so two instances holding the same PersonnelID and
    /// the same values are still unequal under Equals. Compare PersonnelID when matching by id is
    /// needed.
    /// </summary>
    [BaseAttribute("Basic_Personnel")]
	public class Basic_Personnel
	{
         
        /// <summary>
        /// Assigns nothing, so every field keeps its language default: numbers are 0, Balance is
        /// 0m, flags are false, strings are null and each DateTime is DateTime.MinValue.
        /// </summary>
        public Basic_Personnel(){}
        /// <summary>
        /// Sets only PersonnelID. For example, new Basic_Personnel(42) gives PersonnelID 42 while
        /// DeptID stays 0, the strings stay null and the dates stay DateTime.MinValue. The id is
        /// taken as given, so 0 or a negative value is accepted.
        /// </summary>
        public Basic_Personnel(long id){ this.m_PersonnelID=id;}
        /// <summary>
        /// Stored as long while DeptID, GroupID, AreaID and the other ids here are int. Moving it
        /// into one of those needs an explicit cast, and values above int.MaxValue don't fit.
        /// </summary>
        long m_PersonnelID;
        /// <summary>
        /// Every Field attribute in this class has the same shape: UpdateFlag and AddFlag are both
        /// true and FieldName is a literal equal to the property name. A new property follows the
        /// pattern with its own literal, and renaming a property does not rename its FieldName.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelID")]
        public virtual long PersonnelID
        {
            // The properties are virtual, so a subclass can override any getter or setter. Here
            // each getter only returns its field and each setter only overwrites it.
            get{ return m_PersonnelID;}
            set{ m_PersonnelID=value;}
        }

        /// <summary>
        /// DeptID, DeptCode and DeptName are three separate fields, and no setter touches the
        /// others. Keeping them on the same department is left to the caller.
        /// </summary>
        int m_DeptID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeptID")]
        public virtual int DeptID
        {
            get{ return m_DeptID;}
            set{ m_DeptID=value;}
        }

        /// <summary>
        /// LastName and PersonnelName are stored independently; neither is built from the other
        /// here.
        /// </summary>
        string m_LastName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LastName")]
        public virtual string LastName
        {
            get{ return m_LastName;}
            set{ m_LastName=value;}
        }

        string m_PersonnelName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelName")]
        public virtual string PersonnelName
        {
            get{ return m_PersonnelName;}
            set{ m_PersonnelName=value;}
        }

        string m_PersonnelCode;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PersonnelCode")]
        public virtual string PersonnelCode
        {
            get{ return m_PersonnelCode;}
            set{ m_PersonnelCode=value;}
        }

        /// <summary>
        /// Sex and Marriage are free strings. No fixed set of values is enforced, and null stays
        /// distinct from an empty string.
        /// </summary>
        string m_Sex;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Sex")]
        public virtual string Sex
        {
            get{ return m_Sex;}
            set{ m_Sex=value;}
        }

        /// <summary>
        /// IDCard is a string, so leading zeros and letters are kept exactly as given. No length or
        /// format check is made.
        /// </summary>
        string m_IDCard;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IDCard")]
        public virtual string IDCard
        {
            get{ return m_IDCard;}
            set{ m_IDCard=value;}
        }

        /// <summary>
        /// Birthday is a non-nullable DateTime, so when it is never assigned it reads
        /// DateTime.MinValue rather than null. A test for "no birthday" must compare against that
        /// value, and the same holds for every DateTime property below.
        /// </summary>
        DateTime m_Birthday;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Birthday")]
        public virtual DateTime Birthday
        {
            get{ return m_Birthday;}
            set{ m_Birthday=value;}
        }

        string m_Marriage;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Marriage")]
        public virtual string Marriage
        {
            get{ return m_Marriage;}
            set{ m_Marriage=value;}
        }

        string m_Nativeplace;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Nativeplace")]
        public virtual string Nativeplace
        {
            get{ return m_Nativeplace;}
            set{ m_Nativeplace=value;}
        }

        string m_Nation;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Nation")]
        public virtual string Nation
        {
            get{ return m_Nation;}
            set{ m_Nation=value;}
        }

        /// <summary>
        /// AccessionDate and DimissionDate are set independently, and nothing keeps one before the
        /// other.
        /// </summary>
        DateTime m_AccessionDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AccessionDate")]
        public virtual DateTime AccessionDate
        {
            get{ return m_AccessionDate;}
            set{ m_AccessionDate=value;}
        }

        DateTime m_DimissionDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DimissionDate")]
        public virtual DateTime DimissionDate
        {
            get{ return m_DimissionDate;}
            set{ m_DimissionDate=value;}
        }

        string m_Duty;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Duty")]
        public virtual string Duty
        {
            get{ return m_Duty;}
            set{ m_Duty=value;}
        }

        string m_Diploma;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Diploma")]
        public virtual string Diploma
        {
            get{ return m_Diploma;}
            set{ m_Diploma=value;}
        }

        string m_School;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "School")]
        public virtual string School
        {
            get{ return m_School;}
            set{ m_School=value;}
        }

        string m_Speciality;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Speciality")]
        public virtual string Speciality
        {
            get{ return m_Speciality;}
            set{ m_Speciality=value;}
        }

        /// <summary>
        /// Address, Phone and Email are stored exactly as passed in. Email gets no format check.
        /// </summary>
        string m_Address;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Address")]
        public virtual string Address
        {
            get{ return m_Address;}
            set{ m_Address=value;}
        }

        string m_Phone;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Phone")]
        public virtual string Phone
        {
            get{ return m_Phone;}
            set{ m_Phone=value;}
        }

        string m_Email;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Email")]
        public virtual string Email
        {
            get{ return m_Email;}
            set{ m_Email=value;}
        }

        string m_Remark;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Remark")]
        public virtual string Remark
        {
            get{ return m_Remark;}
            set{ m_Remark=value;}
        }

        /// <summary>
        /// HasPhoto is only a flag. The class holds no image data, so the flag is whatever the
        /// caller last set.
        /// </summary>
        bool m_HasPhoto;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "HasPhoto")]
        public virtual bool HasPhoto
        {
            get{ return m_HasPhoto;}
            set{ m_HasPhoto=value;}
        }

        /// <summary>
        /// Setting IsDelete does not fill DeleteDate or DeleteOPName, and clearing it does not
        /// reset them. Callers that use these three together must assign each one.
        /// </summary>
        bool m_IsDelete;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsDelete")]
        public virtual bool IsDelete
        {
            get{ return m_IsDelete;}
            set{ m_IsDelete=value;}
        }

        /// <summary>
        /// CreateDate and UpdateDate are never stamped here. They stay DateTime.MinValue until
        /// assigned, and CreateOPName and UpdateOPName stay null the same way.
        /// </summary>
        DateTime m_CreateDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CreateDate")]
        public virtual DateTime CreateDate
        {
            get{ return m_CreateDate;}
            set{ m_CreateDate=value;}
        }

        DateTime m_UpdateDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "UpdateDate")]
        public virtual DateTime UpdateDate
        {
            get{ return m_UpdateDate;}
            set{ m_UpdateDate=value;}
        }

        DateTime m_DeleteDate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeleteDate")]
        public virtual DateTime DeleteDate
        {
            get{ return m_DeleteDate;}
            set{ m_DeleteDate=value;}
        }

        /// <summary>
        /// InvitingPerson, MeetingPerson, Purpose and IsVisitor are independent; setting IsVisitor
        /// to false leaves the other three as they were.
        /// </summary>
        string m_InvitingPerson;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "InvitingPerson")]
        public virtual string InvitingPerson
        {
            get{ return m_InvitingPerson;}
            set{ m_InvitingPerson=value;}
        }

        string m_MeetingPerson;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "MeetingPerson")]
        public virtual string MeetingPerson
        {
            get{ return m_MeetingPerson;}
            set{ m_MeetingPerson=value;}
        }

        string m_Purpose;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Purpose")]
        public virtual string Purpose
        {
            get{ return m_Purpose;}
            set{ m_Purpose=value;}
        }

        bool m_IsVisitor;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsVisitor")]
        public virtual bool IsVisitor
        {
            get{ return m_IsVisitor;}
            set{ m_IsVisitor=value;}
        }

        /// <summary>
        /// CustomField1 to CustomField5 and CustomDict1 to CustomDict5 are ten plain strings
        /// handled identically. No lookup or validation is done on any of them.
        /// </summary>
        string m_CustomField1;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomField1")]
        public virtual string CustomField1
        {
            get{ return m_CustomField1;}
            set{ m_CustomField1=value;}
        }

        string m_CustomField2;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomField2")]
        public virtual string CustomField2
        {
            get{ return m_CustomField2;}
            set{ m_CustomField2=value;}
        }

        string m_CustomField3;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomField3")]
        public virtual string CustomField3
        {
            get{ return m_CustomField3;}
            set{ m_CustomField3=value;}
        }

        string m_CustomField4;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomField4")]
        public virtual string CustomField4
        {
            get{ return m_CustomField4;}
            set{ m_CustomField4=value;}
        }

        string m_CustomField5;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomField5")]
        public virtual string CustomField5
        {
            get{ return m_CustomField5;}
            set{ m_CustomField5=value;}
        }

        string m_CustomDict1;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomDict1")]
        public virtual string CustomDict1
        {
            get{ return m_CustomDict1;}
            set{ m_CustomDict1=value;}
        }

        string m_CustomDict2;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomDict2")]
        public virtual string CustomDict2
        {
            get{ return m_CustomDict2;}
            set{ m_CustomDict2=value;}
        }

        string m_CustomDict3;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomDict3")]
        public virtual string CustomDict3
        {
            get{ return m_CustomDict3;}
            set{ m_CustomDict3=value;}
        }

        string m_CustomDict4;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomDict4")]
        public virtual string CustomDict4
        {
            get{ return m_CustomDict4;}
            set{ m_CustomDict4=value;}
        }

        string m_CustomDict5;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomDict5")]
        public virtual string CustomDict5
        {
            get{ return m_CustomDict5;}
            set{ m_CustomDict5=value;}
        }

        /// <summary>
        /// FloorNumber and TimeRangeType accept any int. Because 0 is both the default and a
        /// storable value, an unset value can't be told apart from an explicit 0.
        /// </summary>
        int m_FloorNumber;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FloorNumber")]
        public virtual int FloorNumber
        {
            get{ return m_FloorNumber;}
            set{ m_FloorNumber=value;}
        }

        int m_TimeRangeType;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TimeRangeType")]
        public virtual int TimeRangeType
        {
            get{ return m_TimeRangeType;}
            set{ m_TimeRangeType=value;}
        }

        string m_CreateOPName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CreateOPName")]
        public virtual string CreateOPName
        {
            get{ return m_CreateOPName;}
            set{ m_CreateOPName=value;}
        }

        string m_UpdateOPName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "UpdateOPName")]
        public virtual string UpdateOPName
        {
            get{ return m_UpdateOPName;}
            set{ m_UpdateOPName=value;}
        }

        string m_DeleteOPName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeleteOPName")]
        public virtual string DeleteOPName
        {
            get{ return m_DeleteOPName;}
            set{ m_DeleteOPName=value;}
        }

        /// <summary>
        /// GroupID, like the other int ids, defaults to 0 and has no range check.
        /// </summary>
        int m_GroupID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GroupID")]
        public virtual int GroupID
        {
            get{ return m_GroupID;}
            set{ m_GroupID=value;}
        }

        /// <summary>
        /// Balance is decimal, so 0.1m + 0.2m gives exactly 0.3m, where double would not. It
        /// defaults to 0m and negative values are accepted.
        /// </summary>
        decimal m_Balance;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Balance")]
        public virtual decimal Balance
        {
            get{ return m_Balance;}
            set{ m_Balance=value;}
        }

        /// <summary>
        /// IsLose and IsStop are separate flags; setting one never changes the other.
        /// </summary>
        bool m_IsLose;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsLose")]
        public virtual bool IsLose
        {
            get{ return m_IsLose;}
            set{ m_IsLose=value;}
        }

        bool m_IsStop;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsStop")]
        public virtual bool IsStop
        {
            get{ return m_IsStop;}
            set{ m_IsStop=value;}
        }

        /// <summary>
        /// CardZN, CardID, CardNO and CardHex are four separate strings. Setting one does not
        /// recompute the others, so code that changes a card must update every form it relies on.
        /// </summary>
        string m_CardZN;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardZN")]
        public virtual string CardZN
        {
            get{ return m_CardZN;}
            set{ m_CardZN=value;}
        }

        string m_CardID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardID")]
        public virtual string CardID
        {
            get{ return m_CardID;}
            set{ m_CardID=value;}
        }

        string m_CardNO;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardNO")]
        public virtual string CardNO
        {
            get{ return m_CardNO;}
            set{ m_CardNO=value;}
        }

        string m_CardHex;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardHex")]
        public virtual string CardHex
        {
            get{ return m_CardHex;}
            set{ m_CardHex=value;}
        }

        /// <summary>
        /// CreateCardTime and UpdateCardTime are only what the caller assigns; neither changes when
        /// a card field is set.
        /// </summary>
        DateTime m_CreateCardTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CreateCardTime")]
        public virtual DateTime CreateCardTime
        {
            get{ return m_CreateCardTime;}
            set{ m_CreateCardTime=value;}
        }

        DateTime m_UpdateCardTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "UpdateCardTime")]
        public virtual DateTime UpdateCardTime
        {
            get{ return m_UpdateCardTime;}
            set{ m_UpdateCardTime=value;}
        }

        /// <summary>
        /// Left unset, EndTime is DateTime.MinValue. For example, EndTime &lt; DateTime.Now is true
        /// for an instance never given an EndTime.
        /// </summary>
        DateTime m_EndTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "EndTime")]
        public virtual DateTime EndTime
        {
            get{ return m_EndTime;}
            set{ m_EndTime=value;}
        }

        /// <summary>
        /// AreaID keeps its value whatever IsArea holds, and both default to 0 and false.
        /// </summary>
        int m_AreaID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "AreaID")]
        public virtual int AreaID
        {
            get{ return m_AreaID;}
            set{ m_AreaID=value;}
        }

        /// <summary>
        /// CardPINID (int) and CardPIN (string) are held apart, with no lookup between them here.
        /// </summary>
        int m_CardPINID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardPINID")]
        public virtual int CardPINID
        {
            get{ return m_CardPINID;}
            set{ m_CardPINID=value;}
        }

        /// <summary>
        /// IsTemp does not gate TempCardStartTime or TempCardEndTime: clearing it leaves both times
        /// set.
        /// </summary>
        bool m_IsTemp;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsTemp")]
        public virtual bool IsTemp
        {
            get{ return m_IsTemp;}
            set{ m_IsTemp=value;}
        }

        string m_OPName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "OPName")]
        public virtual string OPName
        {
            get{ return m_OPName;}
            set{ m_OPName=value;}
        }

        /// <summary>
        /// IsAdmin, IsSpecial and IsFirst are independent booleans defaulting to false.
        /// </summary>
        bool m_IsAdmin;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsAdmin")]
        public virtual bool IsAdmin
        {
            get{ return m_IsAdmin;}
            set{ m_IsAdmin=value;}
        }

        string m_CardPIN;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CardPIN")]
        public virtual string CardPIN
        {
            get{ return m_CardPIN;}
            set{ m_CardPIN=value;}
        }

        bool m_IsSpecial;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsSpecial")]
        public virtual bool IsSpecial
        {
            get{ return m_IsSpecial;}
            set{ m_IsSpecial=value;}
        }

        bool m_IsFirst;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsFirst")]
        public virtual bool IsFirst
        {
            get{ return m_IsFirst;}
            set{ m_IsFirst=value;}
        }

        bool m_IsArea;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "IsArea")]
        public virtual bool IsArea
        {
            get{ return m_IsArea;}
            set{ m_IsArea=value;}
        }

        /// <summary>
        /// Nothing checks that TempCardStartTime is not after TempCardEndTime. Either can be
        /// assigned alone, and an unset one stays DateTime.MinValue.
        /// </summary>
        DateTime m_TempCardStartTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TempCardStartTime")]
        public virtual DateTime TempCardStartTime
        {
            get{ return m_TempCardStartTime;}
            set{ m_TempCardStartTime=value;}
        }

        DateTime m_TempCardEndTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TempCardEndTime")]
        public virtual DateTime TempCardEndTime
        {
            get{ return m_TempCardEndTime;}
            set{ m_TempCardEndTime=value;}
        }

        /// <summary>
        /// CustomID is an int separate from the string custom fields and defaults to 0.
        /// </summary>
        int m_CustomID;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CustomID")]
        public virtual int CustomID
        {
            get{ return m_CustomID;}
            set{ m_CustomID=value;}
        }

        /// <summary>
        /// Setting Deactivate to false does not zero DeactivateDays.
        /// </summary>
        bool m_Deactivate;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "Deactivate")]
        public virtual bool Deactivate
        {
            get{ return m_Deactivate;}
            set{ m_Deactivate=value;}
        }

        /// <summary>
        /// DeactivateDays accepts any int, including 0 and negative numbers.
        /// </summary>
        int m_DeactivateDays;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeactivateDays")]
        public virtual int DeactivateDays
        {
            get{ return m_DeactivateDays;}
            set{ m_DeactivateDays=value;}
        }

        /// <summary>
        /// LastCardEVTime starts at DateTime.MinValue. A "keep the later time" update that uses
        /// newTime &gt; LastCardEVTime therefore takes the new time on first use.
        /// </summary>
        DateTime m_LastCardEVTime;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LastCardEVTime")]
        public virtual DateTime LastCardEVTime
        {
            get{ return m_LastCardEVTime;}
            set{ m_LastCardEVTime=value;}
        }

        /// <summary>
        /// DeptCode and DeptName are set apart from DeptID, and neither is looked up or refreshed
        /// when DeptID changes.
        /// </summary>
        string m_DeptCode;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeptCode")]
        public virtual string DeptCode
        {
            get{ return m_DeptCode;}
            set{ m_DeptCode=value;}
        }

        string m_DeptName;
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DeptName")]
        public virtual string DeptName
        {
            get{ return m_DeptName;}
            set{ m_DeptName=value;}
        }

	}
}
