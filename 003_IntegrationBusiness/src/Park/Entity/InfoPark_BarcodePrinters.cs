/*
 * Holds one printer entry under the MADTL.ORM BaseAttribute name Park_BarcodePrinters: a LineID
 * and PrinterID, a linked line, device and dot as three ints, and a Connected flag. The empty
 * constructor leaves every int 0 and Connected false; properties are plain pass-throughs.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_BarcodePrinters")]
    public class InfoPark_BarcodePrinters
    {
        private int lineID;
        private int printerID;
        /// <summary>
        /// The LinkLineID, LinkDeviceID and LinkDotID triple has the same int shape as the in and
        /// out line, device and dot values of InfoPark_BarCodes, but nothing here checks that a
        /// linked triple exists.
        /// </summary>
        private int linkLineID;
        private int linkDeviceID;
        private int linkDotID;
        private bool connected;

        public InfoPark_BarcodePrinters()
        {
        }

        public int LineID
        {
            get
            {
                return lineID;
            }
            set
            {
                lineID = value;
            }
        }

        public int PrinterID
        {
            get
            {
                return printerID;
            }
            set
            {
                printerID = value;
            }
        }

        public int LinkLineID
        {
            get
            {
                return linkLineID;
            }
            set
            {
                linkLineID = value;
            }
        }

        public int LinkDeviceID
        {
            get
            {
                return linkDeviceID;
            }
            set
            {
                linkDeviceID = value;
            }
        }

        public int LinkDotID
        {
            get
            {
                return linkDotID;
            }
            set
            {
                linkDotID = value;
            }
        }

        public bool Connected
        {
            get
            {
                return connected;
            }
            set
            {
                connected = value;
            }
        }
    }
}
