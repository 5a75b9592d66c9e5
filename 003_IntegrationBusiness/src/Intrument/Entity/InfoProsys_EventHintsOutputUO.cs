/*
 * Holds one serializable output row like InfoProsys_EventHintsOutputAccess, tying a HintID to an
 * ActionID. Here the target is given by LineID, PanelID and UOID instead of DPUID and DotID.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoProsys_EventHintsOutputUO
    {
        public InfoProsys_EventHintsOutputUO()
        {
           
        }

        private int _HintID;
        public int HintID
        {
            get { return _HintID; }
            set { _HintID = value; }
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
        /// <summary>
        /// Every field here is an int that defaults to 0, and none is range-checked.
        /// </summary>
        private int _UOID;
        public int UOID
        {
            get { return _UOID; }
            set { _UOID = value; }
        }

        private int _ActionID;
        public int ActionID
        {
            get { return _ActionID; }
            set { _ActionID = value; }
        }


    }
}
