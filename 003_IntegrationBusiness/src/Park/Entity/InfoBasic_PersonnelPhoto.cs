/*
 * Pairs a PersonnelID with raw photo bytes under the MADTL.ORM BaseAttribute name
 * Basic_PersonnelPhoto; with no defaults set, a new instance has ID 0 and a null array.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_PersonnelPhoto")]
    public class InfoBasic_PersonnelPhoto
    {
        private int personnelID;
        private byte[] personnelPhoto;

        public InfoBasic_PersonnelPhoto()
        {
        }

        public int PersonnelID
        {
            get
            {
                return personnelID;
            }
            set
            {
                personnelID = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, not a copy, so changes a caller makes to it
        /// show up in this object.
        /// </summary>
        public byte[] PersonnelPhoto
        {
            get
            {
                return personnelPhoto;
            }
            set
            {
                personnelPhoto = value;
            }
        }
    }
}
