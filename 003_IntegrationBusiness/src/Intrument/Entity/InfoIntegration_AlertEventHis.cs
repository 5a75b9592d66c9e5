/*
 * Holds one serializable alert-history row with exactly the same property names and types as
 * InfoIntegration_AlertEvent, so a live alert can be copied in property by property with nothing
 * to convert or drop. Each property is a plain get/set over a private field with no validation.
 * The two classes share no base type or interface, so a property added to one must be added to the
 * other by hand for copies to stay complete.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// [Serializable] formatters store the private fields by name under this type's own name, so
    /// the two alert classes serialize as different types even though their fields match.
    /// </summary>
    [Serializable()]
    public class InfoIntegration_AlertEventHis
    {
        public InfoIntegration_AlertEventHis()
        {
            
        }

        private int _AutoID;
        public int AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }

        private int _EVSource;
        public int EVSource
        {
            get { return _EVSource; }
            set { _EVSource = value; }
        }

        private int _EVSourceAutoID;
        public int EVSourceAutoID
        {
            get { return _EVSourceAutoID; }
            set { _EVSourceAutoID = value; }
        }

        private int _EVTableID;
        public int EVTableID
        {
            get { return _EVTableID; }
            set { _EVTableID = value; }
        }

        private int _EVSubTableID;
        public int EVSubTableID
        {
            get { return _EVSubTableID; }
            set { _EVSubTableID = value; }
        }

        private int _EVCode;
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }

        private int _EVStatus;
        public int EVStatus
        {
            get { return _EVStatus; }
            set { _EVStatus = value; }
        }

        private int _EVSeverity;
        public int EVSeverity
        {
            get { return _EVSeverity; }
            set { _EVSeverity = value; }
        }

        /// <summary>
        /// EVTime, AckTime and EndTime stay DateTime.MinValue when never assigned. A history row
        /// copied from an alert that was never acknowledged or ended carries that value through
        /// unchanged.
        /// </summary>
        private DateTime _EVTime;
        public DateTime EVTime
        {
            get { return _EVTime; }
            set { _EVTime = value; }
        }

        private int _LineID;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _SystemID = 0;
        public int SystemID
        {
            get { return _SystemID; }
            set { _SystemID = value; }
        }

        private int _SystemSubID = 0;
        public int SystemSubID
        {
            get { return _SystemSubID; }
            set { _SystemSubID = value; }
        }

        private DateTime _AckTime;
        public DateTime AckTime
        {
            get { return _AckTime; }
            set { _AckTime = value; }
        }

        private string _AckOPName;
        public string AckOPName
        {
            get { return _AckOPName; }
            set { _AckOPName = value; }
        }

        private DateTime _EndTime;
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        private string _EndOPName;
        public string EndOPName
        {
            get { return _EndOPName; }
            set { _EndOPName = value; }
        }

        /// <summary>
        /// Null until assigned; the setter stores null, empty or any other string as given.
        /// </summary>
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
