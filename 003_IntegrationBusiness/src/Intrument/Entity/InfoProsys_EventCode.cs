/*
 * Holds one serializable event-code definition. It contains the EVCode key, seventeen EV…Name
 * string properties, EVType and EVHandle, the EVSaved and Alarmed flags, and Instructions text.
 * Each property wraps a private field with no checks and no fallback between the name fields, so
 * an unset name stays null rather than taking EVENGName's value. Callers that pick a name must
 * handle null themselves.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// [Serializable] formatters store the private fields by name, so adding another name field
    /// changes the serialized layout.
    /// </summary>
    [Serializable()]
    public class InfoProsys_EventCode
    {
        public InfoProsys_EventCode()
        {

        }

        /// <summary>
        /// EVCode starts at 0, and nothing here reserves or rejects 0, so a new instance cannot be
        /// told apart by key from one loaded with code 0.
        /// </summary>
        private int _EVCode = 0;
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }

        /// <summary>
        /// Each EV…Name string is null until assigned, and no property reads another, so filling in
        /// one name leaves the rest null.
        /// </summary>
        private string _EVENGName;
        public string EVENGName
        {
            get { return _EVENGName; }
            set { _EVENGName = value; }
        }

        private string _EVCHSName;
        public string EVCHSName
        {
            get { return _EVCHSName; }
            set { _EVCHSName = value; }
        }

        private string _EVCHTName;
        public string EVCHTName
        {
            get { return _EVCHTName; }
            set { _EVCHTName = value; }
        }

        private string _EVFREName;
        public string EVFREName
        {
            get { return _EVFREName; }
            set { _EVFREName = value; }
        }

        private string _EVGREName;
        public string EVGREName
        {
            get { return _EVGREName; }
            set { _EVGREName = value; }
        }

        private string _EVHEBName;
        public string EVHEBName
        {
            get { return _EVHEBName; }
            set { _EVHEBName = value; }
        }

        private string _EVHUNName;
        public string EVHUNName
        {
            get { return _EVHUNName; }
            set { _EVHUNName = value; }
        }

        private string _EVITAName;
        public string EVITAName
        {
            get { return _EVITAName; }
            set { _EVITAName = value; }
        }

        private string _EVNOBName;
        public string EVNOBName
        {
            get { return _EVNOBName; }
            set { _EVNOBName = value; }
        }

        private string _EVRUSName;
        public string EVRUSName
        {
            get { return _EVRUSName; }
            set { _EVRUSName = value; }
        }

        private string _EVSPAName;
        public string EVSPAName
        {
            get { return _EVSPAName; }
            set { _EVSPAName = value; }
        }

        private string _EVTURName;
        public string EVTURName
        {
            get { return _EVTURName; }
            set { _EVTURName = value; }
        }

        private string _EVPORName;
        public string EVPORName
        {
            get { return _EVPORName; }
            set { _EVPORName = value; }
        }

        private string _EVPOLName;
        public string EVPOLName
        {
            get { return _EVPOLName; }
            set { _EVPOLName = value; }
        }

        private string _EVSELName;
        public string EVSELName
        {
            get { return _EVSELName; }
            set { _EVSELName = value; }
        }

        private string _EVLATName;
        public string EVLATName
        {
            get { return _EVLATName; }
            set { _EVLATName = value; }
        }

        /// <summary>
        /// EVType and EVHandle start at 0 and accept any int without range checks.
        /// </summary>
        private int _EVType = 0;
        public int EVType
        {
            get { return _EVType; }
            set { _EVType = value; }
        }

        private int _EVHandle = 0;
        public int EVHandle
        {
            get { return _EVHandle; }
            set { _EVHandle = value; }
        }

        /// <summary>
        /// EVSaved is the only flag here that defaults to true, while Alarmed defaults to false. A
        /// new instance therefore has EVSaved true and Alarmed false until assigned otherwise.
        /// </summary>
        private bool _EVSaved = true;
        public bool EVSaved
        {
            get { return _EVSaved; }
            set { _EVSaved = value; }
        }

        private bool _Alarmed = false;
        public bool Alarmed
        {
            get { return _Alarmed; }
            set { _Alarmed = value; }
        }

        private string _Instructions;
        public string Instructions
        {
            get { return _Instructions; }
            set { _Instructions = value; }
        }



        /// <summary>
        /// EVINDName comes after Instructions but is another name string like the rest, null until
        /// set.
        /// </summary>
        private string _EVINDName;
        public string EVINDName
        {
            get { return _EVINDName; }
            set { _EVINDName = value; }
        }
    }
}
