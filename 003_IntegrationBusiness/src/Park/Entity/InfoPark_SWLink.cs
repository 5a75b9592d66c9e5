/*
 * Describes one link rule: a condition point given by line, device, dot and expected action, and
 * an output point with its own line, device, dot and action, plus delay, priority, action type,
 * action time and an enabled flag. LinkTime and LinkOutID sit beside these, and LinkOutID and the
 * out* fields share names with InfoPark_SWLinkOutput. Each property reads or writes its field
 * directly, and the class is [Serializable] with Park_SWLink passed through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;

namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 联动输出
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_SWLink")]
    public class InfoPark_SWLink
    {
        #region Fields
        /// <summary>
        /// swLinkId and the condition and output line, device and dot IDs have no initializer and
        /// start at 0, the same as the explicitly zeroed action, delay, priority and time fields.
        /// </summary>
        int swLinkId;
        int conLineId;
        int conDeviceId;
        int conDotId;
        int conDotAction = 0;
        int delayTime = 0;
        int priority = 0;
        int actionType = 0;
        int actionTime = 0;
        /// <summary>
        /// enabled is the only field that starts true, so a newly built rule counts as enabled
        /// until a caller clears it.
        /// </summary>
        bool enabled = true;
        int outLineId;
        int outDeviceId;
        int outDotId;
        int outDotAction = 0;
        /// <summary>
        /// linkTime has no initializer, so it holds DateTime.MinValue until assigned.
        /// </summary>
        System.DateTime linkTime;
        int linkOutId;
        #endregion

        #region Constructors
        public InfoPark_SWLink()
        {
        }
        #endregion

        #region Properties

        public int SWLinkID
        {
            set { this.swLinkId = value; }
            get { return swLinkId; }
        }

        public int ConLineID
        {
            set { this.conLineId = value; }
            get { return conLineId; }
        }

        public int ConDeviceID
        {
            set { this.conDeviceId = value; }
            get { return conDeviceId; }
        }

        public int ConDotID
        {
            set { this.conDotId = value; }
            get { return conDotId; }
        }

        public int ConDotAction
        {
            set { this.conDotAction = value; }
            get { return conDotAction; }
        }

        public int DelayTime
        {
            set { this.delayTime = value; }
            get { return delayTime; }
        }

        public int Priority
        {
            set { this.priority = value; }
            get { return priority; }
        }

        public int ActionType
        {
            set { this.actionType = value; }
            get { return actionType; }
        }

        public int ActionTime
        {
            set { this.actionTime = value; }
            get { return actionTime; }
        }

        public bool Enabled
        {
            set { this.enabled = value; }
            get { return enabled; }
        }

        public int OutLineID
        {
            set { this.outLineId = value; }
            get { return outLineId; }
        }

        public int OutDeviceID
        {
            set { this.outDeviceId = value; }
            get { return outDeviceId; }
        }

        public int OutDotID
        {
            set { this.outDotId = value; }
            get { return outDotId; }
        }

        public int OutDotAction
        {
            set { this.outDotAction = value; }
            get { return outDotAction; }
        }

        public System.DateTime LinkTime
        {
            set { this.linkTime = value; }
            get { return linkTime; }
        }

        public int LinkOutID
        {
            set { this.linkOutId = value; }
            get { return linkOutId; }
        }
        #endregion
    }
}
