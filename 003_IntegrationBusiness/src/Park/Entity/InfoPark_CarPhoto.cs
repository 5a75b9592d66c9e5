using System;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 卡照片对象
    /// </summary>
    [Serializable]
    [MADTL.ORM.Base("Park_CarPhoto")]
    public class InfoPark_CarPhoto
    {
        /// <summary>
        /// 车主ID
        /// </summary>
        private int _PersonnelID;

        /// <summary>
        /// 车辆照片
        /// </summary>
        private byte[] _CarPhoto;

        /// <summary/>
        public InfoPark_CarPhoto() { }

        /// <summary>
        /// 车主ID
        /// </summary>
        public int PersonnelID
        {
            // Uses the same owner key name as InfoPark_CardList.PersonnelID, which has its own
            // CarPhoto field too.
            get { return _PersonnelID; }
            set { _PersonnelID = value; }
        }
        /// <summary>
        /// 车辆照片
        /// </summary>
        public byte[] CarPhoto
        {
            // Returned and replaced by reference, and null until set.
            get { return _CarPhoto; }
            set { _CarPhoto = value; }
        }
    }
}
