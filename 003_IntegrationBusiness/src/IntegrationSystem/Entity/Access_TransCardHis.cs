/*
 * Carries one recorded card event as plain data: each member is a public auto-property with no
 * checks, so values stay exactly as set.
 */
using System;
namespace Integration.Business.IntegrationSystem.Entity
{
    #region Entity

    public class Access_TransCardHis
    {
        #region Constructors

        /// <summary>
        /// The empty constructor leaves strings null, numbers zero, flags false and dates at
        /// DateTime.MinValue until they are set.
        /// </summary>
        public Access_TransCardHis() { }
        #endregion

        public virtual int AutoID { get; set; }
        public virtual DateTime EVTime { get; set; }
        public virtual int LineID { get; set; }
        public virtual int DPUID { get; set; }
        public virtual int DotID { get; set; }
        public virtual string CardZN { get; set; }
        public virtual string CardID { get; set; }
        public virtual string CardNO { get; set; }
        public virtual string CardHex { get; set; }
        public virtual int PersonnelID { get; set; }
        public virtual int EVCode { get; set; }
        public virtual bool HaveCardPhoto { get; set; }
        public virtual bool Manual { get; set; }
        public virtual int EVStatus { get; set; }
        public virtual int EVSeverity { get; set; }
        /// <summary>
        /// AckTime and EndTime are non-nullable DateTime, so they cannot use null to show absence;
        /// when unset they hold DateTime.MinValue.
        /// </summary>
        public virtual DateTime AckTime { get; set; }
        public virtual string AckOPName { get; set; }
        public virtual DateTime EndTime { get; set; }
        public virtual string EndOPName { get; set; }
        public virtual string Description { get; set; }
    }
    #endregion
}
