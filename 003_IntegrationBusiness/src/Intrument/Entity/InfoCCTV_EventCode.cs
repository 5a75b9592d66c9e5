/*
 * Holds one event code as a serializable object, together with its display texts, handling
 * numbers, an instructions string and an alarm flag. Seventeen string fields named EV...Name hold
 * text for the same code under different suffixes. All start as null, and none falls back to
 * another when empty. Properties pass values straight through.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// All fields are int, bool or string, so every one is included when the object is serialized.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_EventCode
    {
        /// <summary>
        /// EVCode is a plain int starting at 0. Nothing in this class prevents two instances from
        /// carrying the same code.
        /// </summary>
        private int _EVCode =0;
        private string _EVENGName;
        private string _EVCHSName;
        private string _EVCHTName;
        private string _EVFREName;
        private string _EVGREName;
        private string _EVHEBName;
        private string _EVHUNName;
        private string _EVITAName;
        private string _EVNOBName;
        private string _EVRUSName;
        private string _EVSPAName;
        private string _EVTURName;
        private string _EVPORName;
        private string _EVPOLName;
        private string _EVSELName;
        private string _EVLATName;
        /// <summary>
        /// The only bool in these entity classes that starts true, so a new code object reports
        /// EVSaved as true until a caller clears it.
        /// </summary>
        private bool _EVSaved = true;
        /// <summary>
        /// EVType and EVHandle are bare numbers starting at 0, with no enumeration defined here.
        /// Their meaning rests on the code that reads them.
        /// </summary>
        private int _EVType = 0;
        private int _EVHandle = 0;
        /// <summary>
        /// Alarm state held next to fixed settings. It starts false and, being a field, is
        /// serialized along with them.
        /// </summary>
        private bool _Alarmed = false;
        /// <summary>
        /// Free text with no initializer, so it is null until set.
        /// </summary>
        private string _Instructions;
        /// <summary>
        /// Declared apart from the other name fields but handled the same way: a string that starts
        /// null and is returned as set.
        /// </summary>
        private string _EVINDName;
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }
        public int EVType
        {
            get { return _EVType; }
            set { _EVType = value; }
        }
        public int EVHandle
        {
            get { return _EVHandle; }
            set { _EVHandle = value; }
        }
        public bool EVSaved
        {
            get { return _EVSaved; }
            set { _EVSaved = value; }
        }
        public string EVENGName
        {
            get { return _EVENGName; }
            set { _EVENGName = value; }
        }
        public string EVCHSName
        {
            get { return _EVCHSName; }
            set { _EVCHSName = value; }
        }
        public string EVCHTName
        {
            get { return _EVCHTName; }
            set { _EVCHTName = value; }
        }
        public string EVFREName
        {
            get { return _EVFREName; }
            set { _EVFREName = value; }
        }
        public string EVGREName
        {
            get { return _EVGREName; }
            set { _EVGREName = value; }
        }
        public string EVHEBName
        {
            get { return _EVHEBName; }
            set { _EVHEBName = value; }
        }
        public string EVHUNName
        {
            get { return _EVHUNName; }
            set { _EVHUNName = value; }
        }
        public string EVITAName
        {
            get { return _EVITAName; }
            set { _EVITAName = value; }
        }
        public string EVNOBName
        {
            get { return _EVNOBName; }
            set { _EVNOBName = value; }
        }
        public string EVRUSName
        {
            get { return _EVRUSName; }
            set { _EVRUSName = value; }
        }
        public string EVSPAName
        {
            get { return _EVSPAName; }
            set { _EVSPAName = value; }
        }
        public string EVTURName
        {
            get { return _EVTURName; }
            set { _EVTURName = value; }
        }
        public string EVPORName
        {
            get { return _EVPORName; }
            set { _EVPORName = value; }
        }
        public string EVPOLName
        {
            get { return _EVPOLName; }
            set { _EVPOLName = value; }
        }
        public string EVSELName
        {
            get { return _EVSELName; }
            set { _EVSELName = value; }
        }
        public string EVLATName
        {
            get { return _EVLATName; }
            set { _EVLATName = value; }
        }
        /// <summary>
        /// 已经警报
        /// </summary>
        public bool Alarmed
        {
            get { return _Alarmed; }
            set { _Alarmed = value; }
        }
        public string Instructions
        {
            get { return _Instructions; }
            set { _Instructions = value; }
        }
        public string EVINDName
        {
            get { return _EVINDName; }
            set { _EVINDName = value; }
        }
    }
}
