/*
 * Holds one serializable record that pairs an alarm point (LineID, PanelID, ZoneID, EVCode) with a
 * video channel (DVRLineID, DVRID, ChannelID), along with capture and recording settings for that
 * pair. Every property is a plain get/set over a private field with no validation. Any int,
 * including a negative one, and any null string is stored exactly as given. The only defaults come
 * from the field initializers.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    /// <summary>
    /// [Serializable] lets runtime formatters store the private backing fields by name, so renaming
    /// a field changes the serialized shape even though the public property stays the same.
    /// </summary>
    [Serializable()]
    public class InfoCCTV_ZoneChannels
    {
        /// <summary>
        /// The empty constructor adds nothing: the field initializers have already set the ints to
        /// 0 or 10 and the flags to false before its body runs.
        /// </summary>
        public InfoCCTV_ZoneChannels()
        {
          
        }

        private int _AutoID;
        public int AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }

        private int _LineID = 0;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _PanelID = 0;
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }


        private int _ZoneID = 0;
        public int ZoneID
        {
            get { return _ZoneID; }
            set { _ZoneID = value; }
        }

        private int _EVCode = 0;
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }

        private int _DVRLineID = 0;
        public int DVRLineID
        {
            get { return _DVRLineID; }
            set { _DVRLineID = value; }
        }


        private int _DVRID = 0;
        public int DVRID
        {
            get { return _DVRID; }
            set { _DVRID = value; }
        }

        private int _ChannelID = 0;
        public int ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; }
        }

        private bool _Captured = false;
        public bool Captured
        {
            get { return _Captured; }
            set { _Captured = value; }
        }

        /// <summary>
        /// Stays null until set and is independent of Captured; nothing here clears it when
        /// Captured is set back to false.
        /// </summary>
        private string _CapturedLocation;
        public string CapturedLocation
        {
            get { return _CapturedLocation; }
            set { _CapturedLocation = value; }
        }

        private bool _Recorded = false;
        public bool Recorded
        {
            get { return _Recorded; }
            set { _Recorded = value; }
        }

        private string _RecordedLocation;
        public string RecordedLocation
        {
            get { return _RecordedLocation; }
            set { _RecordedLocation = value; }
        }

        /// <summary>
        /// Starts at 10, as does SecondOfPosting, while CapturedDelay starts at 0; none of the
        /// three is range-checked.
        /// </summary>
        private int _SecondOfPrerecording =10;
        public int SecondOfPrerecording
        {
            get { return _SecondOfPrerecording; }
            set { _SecondOfPrerecording = value; }
        }

        private int _SecondOfPosting = 10;
        public int SecondOfPosting
        {
            get { return _SecondOfPosting; }
            set { _SecondOfPosting = value; }
        }


        private bool _CameraPopup = false;
        public bool CameraPopup
        {
            get { return _CameraPopup; }
            set { _CameraPopup = value; }
        }

        private int _CapturedDelay = 0;
        public int CapturedDelay
        {
            get { return _CapturedDelay; }
            set { _CapturedDelay = value; }
        }


    }
}
