/*
 * Holds one serializable alert row. It records what raised the alert (EVSource, EVSourceAutoID,
 * EVTableID, EVSubTableID, EVCode), its EVStatus and EVSeverity, and where it came from (LineID,
 * SystemID, SystemSubID). It also records who acknowledged and ended it, and when. The properties
 * are bare field wrappers with no linkage, so setting AckTime does not touch EVStatus or
 * AckOPName; callers must keep these consistent themselves. InfoIntegration_AlertEventHis declares
 * exactly the same property names and types, so copying between the two is a one-to-one
 * assignment.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoIntegration_AlertEvent
    {
        public InfoIntegration_AlertEvent()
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
        /// Unset DateTime fields such as EVTime, AckTime and EndTime hold DateTime.MinValue rather
        /// than null. Code that tests whether an alert was acknowledged or ended cannot rely on a
        /// null check.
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

        /// <summary>
        /// The explicit = 0 matches the int default, so SystemID and SystemSubID start the same as
        /// the other ints here.
        /// </summary>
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

        /// <summary>
        /// Null until assigned, as are EndOPName and Description.
        /// </summary>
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

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
