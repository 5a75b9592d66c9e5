/*
 * Holds a work group's name, description and remark as three strings under the MADTL.ORM
 * BaseAttribute name Basic_WorkGroup; the empty constructor leaves all three null.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_WorkGroup")]
    public class InfoBasic_WorkGroup
    {
        /// <summary>
        /// groupName is the same kind of string InfoBasic_WorkGroupRight stores, but no link or
        /// uniqueness is enforced between the two classes.
        /// </summary>
        private string groupName;
        private string description;
        private string remark;

        public InfoBasic_WorkGroup()
        {
        }

        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                groupName = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
            }
        }
    }
}
