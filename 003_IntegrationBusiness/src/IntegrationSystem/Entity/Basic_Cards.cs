/*
 * Carries one card's stored attributes as plain data in public virtual auto-properties with no
 * validation. Nothing ties the fields together; for example, TempCardStartTime is never checked
 * against TempCardEndTime.
 */
using System;
namespace Integration.Business.IntegrationSystem.Entity
{
    #region Entity

    public class Basic_Cards
    {
        #region Constructors

        public Basic_Cards() { }
        #endregion

        public virtual int PersonnelID { get; set; }
        public virtual string CardZN { get; set; }
        public virtual string CardID { get; set; }
        public virtual string CardNO { get; set; }
        public virtual string CardHex { get; set; }
        public virtual DateTime CreateCardTime { get; set; }
        public virtual DateTime UpdateCardTime { get; set; }
        public virtual DateTime EndTime { get; set; }
        public virtual int AreaID { get; set; }
        public virtual int CardPINID { get; set; }
        public virtual bool IsTemp { get; set; }
        public virtual string OPName { get; set; }
        public virtual bool IsAdmin { get; set; }
        /// <summary>
        /// CardPIN is a string next to the int CardPINID; they are separate properties, and nothing
        /// here keeps them in step.
        /// </summary>
        public virtual string CardPIN { get; set; }
        public virtual bool IsSpecial { get; set; }
        public virtual bool IsFirst { get; set; }
        public virtual bool IsArea { get; set; }
        public virtual DateTime TempCardStartTime { get; set; }
        public virtual DateTime TempCardEndTime { get; set; }
        public virtual int CustomID { get; set; }
        public virtual bool Deactivate { get; set; }
        /// <summary>
        /// DeactivateDays is a plain int beside the Deactivate flag, and no code here relates it to
        /// LastCardEVTime.
        /// </summary>
        public virtual int DeactivateDays { get; set; }
        public virtual DateTime LastCardEVTime { get; set; }
    }
    #endregion
}
