/*
 * Holds the state of one DPU as plain fields behind get/set properties: its line link, identity,
 * connection status, counters and many byte arrays for card, door, floor, display and date
 * settings. Nothing here reads or writes a device or a database. Each accessor only stores or
 * returns its field, so any value is accepted and no property is checked against another. Like
 * Access_Lines, it carries no MADTL.ORM attributes.
 */
using System;

namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// Every property is virtual, so a subclass can override any accessor. Only the implicit
    /// parameterless constructor exists, so fields start at their defaults: 0 for ints, false for
    /// bools, null for strings and byte arrays, and DateTime.MinValue for ConnectedTime.
    /// </summary>
    public class Access_Dpues
    {
        /// <summary>
        /// LineID is a plain number that matches Access_Lines.LineID by value. Nothing here checks
        /// that such a line exists or keeps the two in step.
        /// </summary>
        private int _LineID;
        private int _DPUID;
        private string _DPUName;
        private string _Model;
        private string _Version;

        /// <summary>
        /// Connected and ConnectedTime are set separately. Setting Connected to true does not stamp
        /// ConnectedTime, so a caller that needs both must set both.
        /// </summary>
        private bool _Connected;
        /// <summary>
        /// Eventbagid and Eventbagcount are independent ints. No code here relates one to the other
        /// or bounds either.
        /// </summary>
        private int _Eventbagid;
        private int _Eventbagcount;
        private int _DoorCount;
        private int _DpuType;
        /// <summary>
        /// Each byte array is held by reference: the getter returns the same array the setter
        /// received. Changing an element through any holder of that array changes this object's
        /// state, and no length or format is checked.
        /// </summary>
        private byte[] _CardSet;
        private byte[] _CardPWD;
        private byte[] _CardAttrib;
        /// <summary>
        /// The Temp-prefixed arrays are named to pair with CardSet, CardPWD, CardAttrib, CardATG,
        /// FloorLevel and CardShowID. TempCardTime has no such partner. No code here copies between
        /// a pair or keeps their lengths equal.
        /// </summary>
        private byte[] _TempCardSet;
        private byte[] _TempCardPWD;
        private byte[] _TempCardAttrib;
        private byte[] _TempCardTime;
        private byte[] _SupperPWD;
        private byte[] _DoorCFG;
        private byte[] _DoorSTG;
        private byte[] _DoorATG;
        private byte[] _DotLink;
        private byte[] _EventDriver;
        private byte[] _CardATG;
        private byte[] _TempCardATG;
        private byte[] _FloorLevel;
        private byte[] _TempFloorLevel;
        private byte[] _NormalShow;
        private byte[] _BrushCardShows;
        private byte[] _CardShowID;
        private byte[] _TempCardShowID;
        private byte[] _AlarmClockTimes;
        private byte[] _InOutTimes;

        /// <summary>
        /// CommState is a bare int kept apart from Connected, so any combination of the two can be
        /// stored.
        /// </summary>
        private int _CommState;
        private int _AddressID;
        private byte[] _SpecialDates;
        private byte[] _TempDates;
        /// <summary>
        /// TempDatesFrom is stored as given, with no check against TempDates.
        /// </summary>
        private int _TempDatesFrom;
        private DateTime _ConnectedTime;  //设备最新连接时间 

        /// <summary>
        /// SpecialDatesYear is stored apart from the SpecialDates array. Setting one does not
        /// change the other, and this value is 0 until it is set.
        /// </summary>
        private int _SpecialDatesYear;

        public virtual int LineID
        {
            get { return this._LineID; }
            set { this._LineID = value; }
        }

        public virtual int DPUID
        {
            get { return this._DPUID; }
            set { this._DPUID = value; }
        }
        public virtual string DPUName
        {
            get { return this._DPUName; }
            set { this._DPUName = value; }
        }
        public virtual string Model
        {
            get { return this._Model; }
            set { this._Model = value; }
        }
        public virtual string Version
        {
            get { return this._Version; }
            set { this._Version = value; }
        }
        public virtual bool Connected
        {
            get { return this._Connected; }
            set { this._Connected = value; }
        }
        public virtual int Eventbagid
        {
            get { return this._Eventbagid; }
            set { this._Eventbagid = value; }
        }
        public virtual int Eventbagcount
        {
            get { return this._Eventbagcount; }
            set { this._Eventbagcount = value; }
        }
        public virtual int DoorCount
        {
            get { return this._DoorCount; }
            set { this._DoorCount = value; }
        }
        public virtual int DpuType
        {
            get { return this._DpuType; }
            set { this._DpuType = value; }
        }
        /// <summary>
        /// Returns the stored reference, which is null until a caller assigns an array.
        /// </summary>
        public virtual byte[] CardSet
        {
            get { return this._CardSet; }
            set { this._CardSet = value; }
        }
        public virtual byte[] CardPWD
        {
            get { return this._CardPWD; }
            set { this._CardPWD = value; }
        }
        public virtual byte[] CardAttrib
        {
            get { return this._CardAttrib; }
            set { this._CardAttrib = value; }
        }
        public virtual byte[] TempCardSet
        {
            get { return this._TempCardSet; }
            set { this._TempCardSet = value; }
        }
        public virtual byte[] TempCardPWD
        {
            get { return this._TempCardPWD; }
            set { this._TempCardPWD = value; }
        }
        public virtual byte[] TempCardAttrib
        {
            get { return this._TempCardAttrib; }
            set { this._TempCardAttrib = value; }
        }
        public virtual byte[] TempCardTime
        {
            get { return this._TempCardTime; }
            set { this._TempCardTime = value; }
        }
        /// <summary>
        /// SupperPWD keeps this spelling, while Access_SecurityGroupDetail names its bool flag
        /// SuperPWD, so a search for one spelling misses the other.
        /// </summary>
        public virtual byte[] SupperPWD
        {
            get { return this._SupperPWD; }
            set { this._SupperPWD = value; }
        }
        public virtual byte[] DoorCFG
        {
            get { return this._DoorCFG; }
            set { this._DoorCFG = value; }
        }
        public virtual byte[] DoorSTG
        {
            get { return this._DoorSTG; }
            set { this._DoorSTG = value; }
        }
        public virtual byte[] DoorATG
        {
            get { return this._DoorATG; }
            set { this._DoorATG = value; }
        }
        public virtual byte[] DotLink
        {
            get { return this._DotLink; }
            set { this._DotLink = value; }
        }
        public virtual byte[] EventDriver
        {
            get { return this._EventDriver; }
            set { this._EventDriver = value; }
        }
        public virtual byte[] CardATG
        {
            get { return this._CardATG; }
            set { this._CardATG = value; }
        }
        public virtual byte[] TempCardATG
        {
            get { return this._TempCardATG; }
            set { this._TempCardATG = value; }
        }
        public virtual byte[] FloorLevel
        {
            get { return this._FloorLevel; }
            set { this._FloorLevel = value; }
        }
        public virtual byte[] TempFloorLevel
        {
            get { return this._TempFloorLevel; }
            set { this._TempFloorLevel = value; }
        }
        public virtual byte[] NormalShow
        {
            get { return this._NormalShow; }
            set { this._NormalShow = value; }
        }
        public virtual byte[] BrushCardShows
        {
            get { return this._BrushCardShows; }
            set { this._BrushCardShows = value; }
        }
        public virtual byte[] CardShowID
        {
            get { return this._CardShowID; }
            set { this._CardShowID = value; }
        }
        public virtual byte[] TempCardShowID
        {
            get { return this._TempCardShowID; }
            set { this._TempCardShowID = value; }
        }
        public virtual byte[] AlarmClockTimes
        {
            get { return this._AlarmClockTimes; }
            set { this._AlarmClockTimes = value; }
        }
        public virtual byte[] InOutTimes
        {
            get { return this._InOutTimes; }
            set { this._InOutTimes = value; }
        }
        public virtual int CommState
        {
            get { return this._CommState; }
            set { this._CommState = value; }
        }
        public virtual int AddressID
        {
            get { return this._AddressID; }
            set { this._AddressID = value; }
        }
        public virtual byte[] SpecialDates
        {
            get { return this._SpecialDates; }
            set { this._SpecialDates = value; }
        }
        public virtual byte[] TempDates
        {
            get { return this._TempDates; }
            set { this._TempDates = value; }
        }
        public virtual int TempDatesFrom
        {
            get { return this._TempDatesFrom; }
            set { this._TempDatesFrom = value; }
        }
        /// <summary>
        /// Stays DateTime.MinValue until assigned, which lets a reader tell a time that was never
        /// set apart from a real one.
        /// </summary>
        public virtual DateTime ConnectedTime
        {
            get { return this._ConnectedTime; }
            set { this._ConnectedTime = value; }
        }
        public virtual int SpecialDatesYear
        {
            get { return this._SpecialDatesYear; }
            set { this._SpecialDatesYear = value; }
        }
    }
}
