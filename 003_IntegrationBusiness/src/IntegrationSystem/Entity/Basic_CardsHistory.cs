/*
 * Carries one logged change to a card as plain data: the card's identity fields plus the operator
 * name, log time and an integer log type.
 */
using System;
namespace Integration.Business.IntegrationSystem.Entity
{
    #region Entity

    public class Basic_CardsHistory
    {
        #region Constructors

        public Basic_CardsHistory() { }
        #endregion

        public virtual int AutoID { get; set; }
        public virtual string Opname { get; set; }
        public virtual DateTime LogTime { get; set; }
        /// <summary>
        /// LogType is a bare int, and no values for it are defined here.
        /// </summary>
        public virtual int LogType { get; set; }
        public virtual int PersonnelID { get; set; }
        public virtual string CardZN { get; set; }
        public virtual string CardID { get; set; }
        public virtual string CardNO { get; set; }
        public virtual string CardHex { get; set; }
        public virtual DateTime EndTime { get; set; }
    }
    #endregion
}
