/*
 * Holds one serializable output row that ties a HintID to an ActionID on a target given by LineID,
 * DPUID and DotID. Its properties are plain field wrappers with no checks.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable()]
    public class InfoProsys_EventHintsOutputAccess
    {
        public InfoProsys_EventHintsOutputAccess()
        {
           
        }

        private int _HintID;
        public int HintID
        {
            get { return _HintID; }
            set { _HintID = value; }
        }

        /// <summary>
        /// The explicit = 0 on LineID, DPUID and DotID equals the int default, which HintID and
        /// ActionID also start at.
        /// </summary>
        private int _LineID =0;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        private int _DPUID = 0;
        public int DPUID
        {
            get { return _DPUID; }
            set { _DPUID = value; }
        }
        private int _DotID = 0;
        public int DotID
        {
            get { return _DotID; }
            set { _DotID = value; }
        }

        private int _ActionID;
        public int ActionID
        {
            get { return _ActionID; }
            set { _ActionID = value; }
        }
    }
}
