/*
 * Pairs a group name with an int ActionID under the MADTL.ORM BaseAttribute name
 * Basic_WorkGroupRight; a new instance has a null name and ActionID 0, and duplicate pairs are not
 * prevented here.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_WorkGroupRight")]
    public class InfoBasic_WorkGroupRight
    {
        private string groupName;
        private int actionID;

        public InfoBasic_WorkGroupRight()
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

        public int ActionID
        {
            get
            {
                return actionID;
            }
            set
            {
                actionID = value;
            }
        }
    }
}
