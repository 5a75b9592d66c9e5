/*
 * Carries one recorded event as plain data. It has the time, location, code, status and
 * acknowledgement fields of the card event record, but no card, photo, manual or personnel fields.
 */
using System;
namespace Integration.Business.IntegrationSystem.Entity
{
    #region Entity

    public class Access_TransEventHis
    {
        #region Constructors

        public Access_TransEventHis() { }
        #endregion

        public virtual int AutoID { get; set; }
        public virtual DateTime EVTime { get; set; }
        public virtual int LineID { get; set; }
        public virtual int DPUID { get; set; }
        public virtual int DotID { get; set; }
        public virtual int EVCode { get; set; }
        public virtual int EVStatus { get; set; }
        public virtual int EVSeverity { get; set; }
        /// <summary>
        /// When unset, AckTime and EndTime stay at DateTime.MinValue, since DateTime cannot be
        /// null.
        /// </summary>
        public virtual DateTime AckTime { get; set; }
        public virtual string AckOPName { get; set; }
        public virtual DateTime EndTime { get; set; }
        public virtual string EndOPName { get; set; }
        public virtual string Description { get; set; }
    }
    #endregion
}
