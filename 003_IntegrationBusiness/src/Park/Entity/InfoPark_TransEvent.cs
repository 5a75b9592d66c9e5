/*
 * Records one event without card data: time, line, device, dot and an event code, each behind a
 * plain property. It mirrors InfoPark_TransEventHis, differs only by passing Park_TransEvent
 * through BaseAttribute, and is [Serializable].
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using MADTL.ORM; 
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// 交易事件
    /// </summary> 
    [Serializable]
    [BaseAttribute("Park_TransEvent")]
    public class InfoPark_TransEvent
    {
        #region Fields
        int autoId;
        /// <summary>
        /// Unlike the area and card records, evTime starts as DateTime.Now at construction, so an
        /// instance whose EVTime is never set carries the local time it was created.
        /// </summary>
        System.DateTime evTime = System.DateTime.Now;
        int lineId;
        int deviceId;
        int dotId;
        int evCode;
        #endregion

        #region Constructors
        public InfoPark_TransEvent()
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

        public int EVCode
        {
            set { this.evCode = value; }
            get { return evCode; }
        }
        #endregion
    }
}
