/*
 * Holds one serializable e-mail rule with these parts: an EmailID and EmailName, the alarm point
 * it applies to (LineID, PanelID, ZoneID, Evcode), a window split into StartDate/EndDate and
 * StartTime/EndTime, a Priority, and To, CC and BCC address strings. All properties are bare field
 * wrappers. Nothing here combines the date and time parts, checks that a start precedes its end,
 * or parses the address strings.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoProsys_AlarmEmail
    {
        public InfoProsys_AlarmEmail()
        {
            
        }

        private int _EmailID;
        public int EmailID
        {
            get { return _EmailID; }
            set { _EmailID = value; }
        }

        private string _EmailName;
        public string EmailName
        {
            get { return _EmailName; }
            set { _EmailName = value; }
        }

        private int _LineID;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _PanelID;
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }

        private int _ZoneID;
        public int ZoneID
        {
            get { return _ZoneID; }
            set { _ZoneID = value; }
        }

        /// <summary>
        /// Spelled Evcode, unlike EVCode in the CCTV and alert classes. C# names are
        /// case-sensitive, so any mapping by property name must pair these two explicitly.
        /// </summary>
        private int _Evcode;
        public int Evcode
        {
            get { return _Evcode; }
            set { _Evcode = value; }
        }

        /// <summary>
        /// All four DateTime fields hold DateTime.MinValue until set.
        /// </summary>
        private DateTime _StartDate;
        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        private DateTime _EndDate;
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        private DateTime _StartTime;
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        private DateTime _EndTime;
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        private int _Priority;
        public int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        /// <summary>
        /// Null until set; the three address strings are stored exactly as given.
        /// </summary>
        private string _ToAddress;
        public string ToAddress
        {
            get { return _ToAddress; }
            set { _ToAddress = value; }
        }

        private string _CCAddress;
        public string CCAddress
        {
            get { return _CCAddress; }
            set { _CCAddress = value; }
        }

        private string _BCCAddress;
        public string BCCAddress
        {
            get { return _BCCAddress; }
            set { _BCCAddress = value; }
        }
    }
}
