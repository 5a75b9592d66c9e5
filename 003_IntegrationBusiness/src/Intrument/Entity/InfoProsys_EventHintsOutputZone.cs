/*
 * Holds five integer IDs that link a hint to a line, panel, zone and action, each read and written
 * through a plain get/set property with no validation. [Serializable] lets runtime serializers
 * store instances, and field-based formatters write the private fields, so renaming those fields
 * changes the stored form.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]
    public class InfoProsys_EventHintsOutputZone
    {
        /// <summary>
        /// Every field here has no initializer and reads 0 until assigned, so an unset instance
        /// cannot be told apart from one explicitly set to all-zero IDs.
        /// </summary>
        private int _HintID;
        /// <summary>
        /// 事件类型ID
        /// </summary>
        public int HintID
        {
            get { return _HintID; }
            set { _HintID = value; }
        }

        private int _LineID;
        /// <summary>
        /// 线路ID
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _PanelID;
        /// <summary>
        /// 主机ID
        /// </summary>
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }

        private int _ZoneID;
        /// <summary>
        /// 防区ID
        /// </summary>
        public int ZoneID
        {
            get { return _ZoneID; }
            set { _ZoneID = value; }
        }

        private int _ActionID;
        /// <summary>
        /// 开关量ID
        /// </summary>
        public int ActionID
        {
            get { return _ActionID; }
            set { _ActionID = value; }
        }
    }
}
