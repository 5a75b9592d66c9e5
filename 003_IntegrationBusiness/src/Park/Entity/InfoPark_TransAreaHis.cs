/*
 * Records one area event in the same shape as InfoPark_TransArea: event time, reporting line,
 * device and dot, person, four card identifier strings, event code and enter and exit area
 * numbers. The only difference is the name passed through BaseAttribute, Park_TransAreaHis, so a
 * record of one type can be copied to the other property by property. The class is [Serializable]
 * and every property reads or writes its field directly.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 区域交易明细
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_TransAreaHis")]
    public class InfoPark_TransAreaHis
    {
        #region Fields
        int autoId;
        /// <summary>
        /// With no initializer, evTime is DateTime.MinValue until EVTime is assigned.
        /// </summary>
        System.DateTime evTime;
        int lineId;
        int deviceId;
        int dotId;
        int personnelId;
        /// <summary>
        /// cardZN, cardId, cardNo and cardHex start null; the integer fields start at 0.
        /// </summary>
        string cardZN;
        string cardId;
        string cardNo;
        string cardHex;
        int evCode;
        int enterArea;
        int exitArea;
        #endregion

        #region Constructors
        public InfoPark_TransAreaHis()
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
        /// EnterArea and ExitArea are separate values with no check tying them together.
        /// </summary>
        public int EnterArea
        {
            set { this.enterArea = value; }
            get { return enterArea; }
        }

        public int ExitArea
        {
            set { this.exitArea = value; }
            get { return exitArea; }
        }
        #endregion
    }
}
