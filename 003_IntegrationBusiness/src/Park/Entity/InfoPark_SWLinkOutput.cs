/*
 * Holds one output action: which link rule it belongs to, the target line, device and dot with the
 * action to apply, timing and priority values, and two state pairs recording when and whether the
 * output was linked and closed. Properties are plain pass-throughs to private fields with no
 * checks tying a flag to its time. The class is [Serializable] and passes Park_SWLinkOutput
 * through BaseAttribute.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 联动输出动作
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_SWLinkOutput")]
    public class InfoPark_SWLinkOutput
    {
        #region Fields
        /// <summary>
        /// linkOutId and swLinkId start at 0; they carry the same property names, LinkOutID and
        /// SWLinkID, that InfoPark_SWLink exposes.
        /// </summary>
        int linkOutId;
        int swLinkId;
        int outLineId;
        int outDeviceId;
        int outDotId;
        int outDotAction = 0;
        int delayTime = 0;
        int priority = 0;
        int actionType = 0;
        int actionTime = 0;
        /// <summary>
        /// linkTime and closeTime have no initializer, so they are DateTime.MinValue until set, and
        /// isLinked and isClose start false.
        /// </summary>
        System.DateTime linkTime;
        bool isLinked;
        System.DateTime closeTime;
        bool isClose;
        #endregion

        #region Constructors
        public InfoPark_SWLinkOutput()
        {
        }
        #endregion

        #region Properties

        public int LinkOutID
        {
            set { this.linkOutId = value; }
            get { return linkOutId; }
        }

        public int SWLinkID
        {
            set { this.swLinkId = value; }
            get { return swLinkId; }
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

        public System.DateTime LinkTime
        {
            set { this.linkTime = value; }
            get { return linkTime; }
        }

        /// <summary>
        /// IsLinked and LinkTime are separate fields; setting one leaves the other unchanged, so
        /// keeping them consistent is up to the caller.
        /// </summary>
        public bool IsLinked
        {
            set { this.isLinked = value; }
            get { return isLinked; }
        }

        public System.DateTime CloseTime
        {
            set { this.closeTime = value; }
            get { return closeTime; }
        }

        public bool IsClose
        {
            set { this.isClose = value; }
            get { return isClose; }
        }
        #endregion
    }
}
