/*
 * Holds one serializable hint-and-output rule. It contains everything InfoProsys_EventHint holds,
 * with the code property spelled Evcode, plus the LineID, PanelID and ZoneID it is scoped to. It
 * adds four output sections, each gated by a flag: e-mail (SendEmail with Priority, To/CC/BCC,
 * EmailTitle, EmailContent), SMS (SendSMS, PhoneNumber, SMSContent), printer (SendPrinter,
 * PrintContent) and event (SendEvent, EventServerName, EventServerPort, EventClientType,
 * EventContent, EventEncoding). All four flags default to false. Nothing in the class requires a
 * set flag to come with its section filled in, because the properties are plain field wrappers.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// [Serializable] formatters store every private field by name, so each section's fields travel
    /// with an instance whether or not its flag is set.
    /// </summary>
    [Serializable()]
    public class InfoProsys_EventHints
    {
        public InfoProsys_EventHints()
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

        /// <summary>
        /// Spelled Evcode, while InfoProsys_EventHint uses EVCode. C# is case-sensitive, so a
        /// name-based copy between the two must pair these by hand.
        /// </summary>
        private int _Evcode;
        public int Evcode
        {
            get { return _Evcode; }
            set { _Evcode = value; }
        }

        /// <summary>
        /// LineID, PanelID and ZoneID start at 0 and are not validated; InfoProsys_EventHint has no
        /// such fields.
        /// </summary>
        private int _LineID=0;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _PanelID=0;
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }

         private int _ZoneID=0;
        public int ZoneID
        {
            get { return _ZoneID; }
            set { _ZoneID = value; }
        }

        /// <summary>
        /// StartDate, EndDate, StartTime and EndTime are DateTime.MinValue until assigned and are
        /// never combined or compared here.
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
        /// Color and the three BK colors start at 16777215 and the three font colors at 0, the same
        /// defaults as in InfoProsys_EventHint.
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
        /// A bool flag defaulting to false, not a text field.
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

        /// <summary>
        /// Defaults to false; setting it to true does not require ToAddress, EmailTitle or
        /// EmailContent to be non-null.
        /// </summary>
        private bool _SendEmail = false;
        public bool SendEmail
        {
            get { return _SendEmail; }
            set { _SendEmail = value; }
        }

        /// <summary>
        /// Starts at 0 and accepts any int, as Priority does in InfoProsys_AlarmEmail.
        /// </summary>
        private int _Priority = 0;
        public int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        /// <summary>
        /// The address strings are null until set and are stored exactly as given, with no
        /// splitting or format check.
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

        private string _EmailTitle;
        public string EmailTitle
        {
            get { return _EmailTitle; }
            set { _EmailTitle = value; }
        }

        private string _EmailContent;
        public string EmailContent
        {
            get { return _EmailContent; }
            set { _EmailContent = value; }
        }

        /// <summary>
        /// Defaults to false; PhoneNumber and SMSContent stay null until set, whatever this flag
        /// holds.
        /// </summary>
        private bool _SendSMS = false;
        public bool SendSMS
        {
            get { return _SendSMS; }
            set { _SendSMS = value; }
        }



        private string _PhoneNumber;
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }

        private string _SMSContent;
        public string SMSContent
        {
            get { return _SMSContent; }
            set { _SMSContent = value; }
        }


        /// <summary>
        /// Defaults to false, and PrintContent is independent of it.
        /// </summary>
        private bool _SendPrinter = false;
        public bool SendPrinter
        {
            get { return _SendPrinter; }
            set { _SendPrinter = value; }
        }

        private string _PrintContent;
        public string PrintContent
        {
            get { return _PrintContent; }
            set { _PrintContent = value; }
        }

        /// <summary>
        /// Defaults to false; the EventServer fields below keep their own values whether or not it
        /// is set.
        /// </summary>
        private bool _SendEvent = false;
        public bool SendEvent
        {
            get { return _SendEvent; }
            set { _SendEvent = value; }
        }



        /// <summary>
        /// Null until set, so a new instance has a port but no server name.
        /// </summary>
        private string _EventServerName;
        public string EventServerName
        {
            get { return _EventServerName; }
            set { _EventServerName = value; }
        }

        /// <summary>
        /// Apart from the color fields, this is the only int here with a non-zero default, 12201.
        /// Any int is stored, with no port-range check.
        /// </summary>
        private int _EventServerPort = 12201;
        public int EventServerPort
        {
            get { return _EventServerPort; }
            set { _EventServerPort = value; }
        }

        /// <summary>
        /// EventClientType and EventEncoding start at 0 and accept any int; nothing here maps them
        /// to a type or an encoding.
        /// </summary>
        private int _EventClientType = 0;
        public int EventClientType
        {
            get { return _EventClientType; }
            set { _EventClientType = value; }
        }


        private string _EventContent;
        public string EventContent
        {
            get { return _EventContent; }
            set { _EventContent = value; }
        }

        private int _EventEncoding = 0;
        public int EventEncoding
        {
            get { return _EventEncoding; }
            set { _EventEncoding = value; }
        }

    }
}
