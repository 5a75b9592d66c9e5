/*
 * Holds one area record under the MADTL.ORM BaseAttribute name Park_Area: an int AreaID, an int
 * SeatNum and 17 name strings, one per suffix from ENG to IND, in the same order as
 * InfoBasic_SystemCodes. The constructor sets only seatNum, to 0, which equals its default, so a
 * new instance has ID 0, 0 seats and every name null. All properties are plain pass-throughs.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Park_Area")]
    public class InfoPark_Area
    {
        /// <summary>
        /// areaID starts at 0 here, while InfoPark_BarCodes defaults its own areaID to 1, so a new
        /// bar code record and a new area record do not share an ID.
        /// </summary>
        private int areaID;
        /// <summary>
        /// seatNum is an int with no lower bound; zero and negatives are stored as given.
        /// </summary>
        private int seatNum;
        /// <summary>
        /// Seventeen name fields follow, one per suffix; none has a default and the class does not
        /// fall back from an empty one to another, so asking for an unfilled suffix returns null.
        /// </summary>
        private string areaENGName;
        private string areaCHSName;
        private string areaCHTName;
        private string areaFREName;
        private string areaGREName;
        private string areaHEBName;
        private string areaHUNName;
        private string areaITAName;
        private string areaNOBName;
        private string areaRUSName;
        private string areaSPAName;
        private string areaTURName;
        private string areaPORName;
        private string areaPOLName;
        private string areaSELName;
        private string areaLATName;
        private string areaINDName;

        public InfoPark_Area()
        {
            // Setting seatNum to 0 repeats the default; dropping the line leaves a new instance
            // unchanged.
            seatNum = 0;
        }

        public int AreaID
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

        public int SeatNum
        {
            get
            {
                return seatNum;
            }
            set
            {
                seatNum = value;
            }
        }

        /// <summary>
        /// Each Area...Name property maps to the field with the same suffix, for example
        /// AreaENGName to areaENGName; choosing which one to show is left to the caller.
        /// </summary>
        public string AreaENGName
        {
            get
            {
                return areaENGName;
            }
            set
            {
                areaENGName = value;
            }
        }

        /// <summary>
        /// AreaCHSName and AreaCHTName are separate fields; writing one leaves the other untouched.
        /// </summary>
        public string AreaCHSName
        {
            get
            {
                return areaCHSName;
            }
            set
            {
                areaCHSName = value;
            }
        }

        public string AreaCHTName
        {
            get
            {
                return areaCHTName;
            }
            set
            {
                areaCHTName = value;
            }
        }

        public string AreaFREName
        {
            get
            {
                return areaFREName;
            }
            set
            {
                areaFREName = value;
            }
        }

        public string AreaGREName
        {
            get
            {
                return areaGREName;
            }
            set
            {
                areaGREName = value;
            }
        }

        public string AreaHEBName
        {
            get
            {
                return areaHEBName;
            }
            set
            {
                areaHEBName = value;
            }
        }

        public string AreaHUNName
        {
            get
            {
                return areaHUNName;
            }
            set
            {
                areaHUNName = value;
            }
        }

        public string AreaITAName
        {
            get
            {
                return areaITAName;
            }
            set
            {
                areaITAName = value;
            }
        }

        public string AreaNOBName
        {
            get
            {
                return areaNOBName;
            }
            set
            {
                areaNOBName = value;
            }
        }

        public string AreaRUSName
        {
            get
            {
                return areaRUSName;
            }
            set
            {
                areaRUSName = value;
            }
        }

        public string AreaSPAName
        {
            get
            {
                return areaSPAName;
            }
            set
            {
                areaSPAName = value;
            }
        }

        public string AreaTURName
        {
            get
            {
                return areaTURName;
            }
            set
            {
                areaTURName = value;
            }
        }

        public string AreaPORName
        {
            get
            {
                return areaPORName;
            }
            set
            {
                areaPORName = value;
            }
        }

        public string AreaPOLName
        {
            get
            {
                return areaPOLName;
            }
            set
            {
                areaPOLName = value;
            }
        }

        public string AreaSELName
        {
            get
            {
                return areaSELName;
            }
            set
            {
                areaSELName = value;
            }
        }

        public string AreaLATName
        {
            get
            {
                return areaLATName;
            }
            set
            {
                areaLATName = value;
            }
        }

        /// <summary>
        /// AreaINDName closes the list; a new suffix needs a field and property here and, if the
        /// two lists are to stay parallel, in InfoBasic_SystemCodes too.
        /// </summary>
        public string AreaINDName
        {
            get
            {
                return areaINDName;
            }
            set
            {
                areaINDName = value;
            }
        }
    }
}
