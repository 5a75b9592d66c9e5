/*
 * Records one card event: its time, the line, device and dot that reported it, the person, four
 * card identifier strings, an event code and a photo byte array. It has the same members as
 * InfoPark_TransCardHis and passes Park_TransCard through BaseAttribute; the class is
 * [Serializable], so the photo bytes are serialized with the rest of the fields.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 交易卡
    /// </summary> 
    [ Serializable]
    [BaseAttribute("Park_TransCard")]
    public class InfoPark_TransCard
    {
        #region Fields
        int autoId;
        /// <summary>
        /// evTime has no initializer and reads as DateTime.MinValue until set; the card strings
        /// start null.
        /// </summary>
        System.DateTime evTime;
        int lineId;
        int deviceId;
        int dotId;
        int personnelId;
        string cardZN;
        string cardId;
        string cardNo;
        string cardHex;
        int evCode;
        byte[] photo;
        #endregion

        #region Constructors
        public InfoPark_TransCard()
        {
        }
        #endregion

        #region Properties

        public int AutoID
        {
            set { this.autoId = value; }
            get { return autoId; }
        }

        public System.DateTime EVTime
        {
            set { this.evTime = value; }
            get { return evTime; }
        }

        public int LineID
        {
            set { this.lineId = value; }
            get { return lineId; }
        }

        public int DeviceID
        {
            set { this.deviceId = value; }
            get { return deviceId; }
        }

        public int DotID
        {
            set { this.dotId = value; }
            get { return dotId; }
        }

        public int PersonnelID
        {
            set { this.personnelId = value; }
            get { return personnelId; }
        }

        public string CardZN
        {
            set { this.cardZN = value; }
            get { return cardZN; }
        }

        public string CardID
        {
            set { this.cardId = value; }
            get { return cardId; }
        }

        public string CardNO
        {
            set { this.cardNo = value; }
            get { return cardNo; }
        }

        public string CardHex
        {
            set { this.cardHex = value; }
            get { return cardHex; }
        }

        public int EVCode
        {
            set { this.evCode = value; }
            get { return evCode; }
        }

        /// <summary>
        /// Photo starts null, and the getter returns the stored array itself, so a caller that
        /// edits the bytes changes this record's photo.
        /// </summary>
        public byte[] Photo
        {
            set { this.photo = value; }
            get { return photo; }
        }
        #endregion
    }
}
