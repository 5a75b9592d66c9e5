/*
 * Holds one serializable display rule for an event code. It carries a HintID and HintName, the
 * EVCode it applies to, and a window split into StartDate/EndDate and StartTime/EndTime. It also
 * carries Color, SoundFile, msgboxpos and msgboxicon, the popup and acknowledge flags, and font
 * and background colors for the default, acknowledge and normal states. Properties are bare field
 * wrappers, so a new instance has only the initializer defaults and nothing checks the window or
 * color values. InfoProsys_EventHints repeats all of these properties, spelling the code property
 * Evcode, and adds scope and output fields.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoProsys_EventHint
    {
        public InfoProsys_EventHint()
        {
           
        }

        private int _HintID;
        public int HintID
        {
            get { return _HintID; }
            set { _HintID = value; }
        }

        private string _HintName;
        public string HintName
        {
            get { return _HintName; }
            set { _HintName = value; }
        }

        private int _EVCode;
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }

        /// <summary>
        /// The four DateTime fields stay DateTime.MinValue until set, and no property joins a date
        /// part with a time part.
        /// </summary>
        private DateTime  _StartDate;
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

        private DateTime  _StartTime;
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

        /// <summary>
        /// Color and the three BK colors start at 16777215 while the three font colors start at 0,
        /// so each default font/background pair starts with two different values.
        /// </summary>
        private int _Color = 16777215;
        public int Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        private string _SoundFile;
        public string SoundFile
        {
            get { return _SoundFile; }
            set { _SoundFile = value; }
        }

        /// <summary>
        /// msgboxpos and msgboxicon start at 0 and accept any int.
        /// </summary>
        private int _msgboxpos = 0;
        public int msgboxpos
        {
            get { return _msgboxpos; }
            set { _msgboxpos = value; }
        }

        private int _msgboxicon = 0;
        public int msgboxicon
        {
            get { return _msgboxicon; }
            set { _msgboxicon = value; }
        }

        private bool _MapPopup=false;
        public bool MapPopup
        {
            get { return _MapPopup; }
            set { _MapPopup = value; }
        }
        /// <summary>
        /// KeepArming, Acknowledge and MapPopup all default to false.
        /// </summary>
        private bool _KeepArming = false;
        public bool KeepArming
        {
            get { return _KeepArming; }
            set { _KeepArming = value; }
        }

        private bool _Acknowledge = false;
        public bool Acknowledge
        {
            get { return _Acknowledge; }
            set { _Acknowledge = value; }
        }

        /// <summary>
        /// Here Description is a bool flag defaulting to false, not text, unlike the string
        /// Description in the alert classes.
        /// </summary>
        private bool _Description = false;
        public bool Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private int _DefaultFontColor = 0;
        public int DefaultFontColor
        {
            get { return _DefaultFontColor; }
            set { _DefaultFontColor = value; }
        }


        private int _DefaultBKColor = 16777215;
        public int DefaultBKColor
        {
            get { return _DefaultBKColor; }
            set { _DefaultBKColor = value; }
        }

        private int _AcknowledgeFontColor = 0;
        public int AcknowledgeFontColor
        {
            get { return _AcknowledgeFontColor; }
            set { _AcknowledgeFontColor = value; }
        }


        private int _AcknowledgeBKColor = 16777215;
        public int AcknowledgeBKColor
        {
            get { return _AcknowledgeBKColor; }
            set { _AcknowledgeBKColor = value; }
        }

        private int _NormalFontColor = 0;
        public int NormalFontColor
        {
            get { return _NormalFontColor; }
            set { _NormalFontColor = value; }
        }


        private int _NormalBKColor  = 16777215;
        public int NormalBKColor
        {
            get { return _NormalBKColor; }
            set { _NormalBKColor = value; }
        }
    }
}
