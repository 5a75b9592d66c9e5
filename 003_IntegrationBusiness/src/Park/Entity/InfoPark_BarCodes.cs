/*
 * Holds one bar-code record under the MADTL.ORM BaseAttribute name Park_BarCodes: an ID and card
 * number, a card type and area, an in side and an out side each made of a time, line, device and
 * dot ints, a text, a bool and a photo byte array, two decimal amounts, and car type, number and
 * colour plus notes. The constructor sets cardType to 9 and areaID to 1; every other member keeps
 * its default. Properties are plain pass-throughs, but several public names differ from their
 * fields.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_BarCodes")]
    public class InfoPark_BarCodes
    {
        /// <summary>
        /// barCodeID starts at 0 and is not generated here.
        /// </summary>
        private int barCodeID;
        private string cardNO;
        private int cardType;
        private int areaID;
        /// <summary>
        /// inTime and outTime start as DateTime.MinValue, so a record with only its in side filled
        /// reads outtime as DateTime.MinValue rather than null.
        /// </summary>
        private System.DateTime inTime;
        private int inLineID;
        /// <summary>
        /// inDeviceIDValue and outDeviceIDValue carry a Value suffix that the properties inDeviceID
        /// and outDeviceID drop; likewise cashValue is exposed as cash, notesText as notes, and
        /// inPhotoData and outPhotoData as inPhoto and outPhoto.
        /// </summary>
        private int inDeviceIDValue;
        private int inDotID;
        private string inText;
        /// <summary>
        /// inDo and outDo are independent flags, both false on a new instance; nothing here sets
        /// them from the times.
        /// </summary>
        private bool inDo;
        private System.DateTime outTime;
        private int outLineID;
        private int outDeviceIDValue;
        private int outDotID;
        private string outText;
        private bool outDo;
        /// <summary>
        /// cashValue and factCash are separate decimals, both 0 by default; nothing here derives
        /// one from the other.
        /// </summary>
        private decimal cashValue;
        private decimal factCash;
        private int carTypeID;
        private string carNum;
        private string carColor;
        private string notesText;
        /// <summary>
        /// The photo getters return the stored arrays themselves, so a caller that modifies a
        /// returned array changes this record.
        /// </summary>
        private byte[] inPhotoData;
        private byte[] outPhotoData;

        /// <summary>
        /// Worked example: new InfoPark_BarCodes() gives cardtype 9, areaid 1, BarCodeID 0, every
        /// line, device and dot value 0, both flags false, both amounts 0, both times
        /// DateTime.MinValue and every string and photo null.
        /// </summary>
        public InfoPark_BarCodes()
        {
            // The 9 and 1 are the only non-default starting values in the class; code that treats
            // 0 as unset will see both as set.
            cardType = 9;
            areaID = 1;
        }

        public int BarCodeID
        {
            get
            {
                return barCodeID;
            }
            set
            {
                barCodeID = value;
            }
        }

        public string CardNO
        {
            get
            {
                return cardNO;
            }
            set
            {
                cardNO = value;
            }
        }

        /// <summary>
        /// Apart from BarCodeID and CardNO, most public names here are lowercase, such as cardtype
        /// and areaid, while the fields are camelCase; callers must use the property names as
        /// written.
        /// </summary>
        public int cardtype
        {
            get
            {
                return cardType;
            }
            set
            {
                cardType = value;
            }
        }

        public int areaid
        {
            get
            {
                return areaID;
            }
            set
            {
                areaID = value;
            }
        }

        public System.DateTime intime
        {
            get
            {
                return inTime;
            }
            set
            {
                inTime = value;
            }
        }

        public int inlineid
        {
            get
            {
                return inLineID;
            }
            set
            {
                inLineID = value;
            }
        }

        public int inDeviceID
        {
            get
            {
                return inDeviceIDValue;
            }
            set
            {
                inDeviceIDValue = value;
            }
        }

        public int indotid
        {
            get
            {
                return inDotID;
            }
            set
            {
                inDotID = value;
            }
        }

        public string intext
        {
            get
            {
                return inText;
            }
            set
            {
                inText = value;
            }
        }

        public bool indo
        {
            get
            {
                return inDo;
            }
            set
            {
                inDo = value;
            }
        }

        public System.DateTime outtime
        {
            get
            {
                return outTime;
            }
            set
            {
                outTime = value;
            }
        }

        public int outlineid
        {
            get
            {
                return outLineID;
            }
            set
            {
                outLineID = value;
            }
        }

        public int outDeviceID
        {
            get
            {
                return outDeviceIDValue;
            }
            set
            {
                outDeviceIDValue = value;
            }
        }

        public int outdotid
        {
            get
            {
                return outDotID;
            }
            set
            {
                outDotID = value;
            }
        }

        public string outtext
        {
            get
            {
                return outText;
            }
            set
            {
                outText = value;
            }
        }

        public bool outdo
        {
            get
            {
                return outDo;
            }
            set
            {
                outDo = value;
            }
        }

        public decimal cash
        {
            get
            {
                return cashValue;
            }
            set
            {
                cashValue = value;
            }
        }

        public decimal factcash
        {
            get
            {
                return factCash;
            }
            set
            {
                factCash = value;
            }
        }

        public int cartypeid
        {
            get
            {
                return carTypeID;
            }
            set
            {
                carTypeID = value;
            }
        }

        public string carnum
        {
            get
            {
                return carNum;
            }
            set
            {
                carNum = value;
            }
        }

        public string carcolor
        {
            get
            {
                return carColor;
            }
            set
            {
                carColor = value;
            }
        }

        public string notes
        {
            get
            {
                return notesText;
            }
            set
            {
                notesText = value;
            }
        }

        public byte[] inPhoto
        {
            get
            {
                return inPhotoData;
            }
            set
            {
                inPhotoData = value;
            }
        }

        public byte[] outPhoto
        {
            get
            {
                return outPhotoData;
            }
            set
            {
                outPhotoData = value;
            }
        }
    }
}
