/*
 * Holds one trouble event for a panel on a line: an auto number, event time, code, description,
 * status and category, and who acknowledged and ended it and when. Properties are pass-through
 * with no checks on how the times relate, so a caller can set EndTime earlier than AckTime or
 * EVTime.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]
    public class InfoProsys_TransTrouble
    {
        /// <summary>
        /// AutoID is not generated here; it stays 0 until assigned.
        /// </summary>
        private int _AutoID;
        /// <summary>
        /// 自动编号
        /// </summary>
        public int AutoID
        {
            get { return _AutoID; }
            set { _AutoID = value; }
        }
        /// <summary>
        /// The initializer stamps each new instance with the local time at construction, so a
        /// caller that never sets EVTime gets the creation time. Field-based deserialization does
        /// not run initializers, so restored instances take EVTime from the stream. The field has
        /// no access modifier, which makes it private by C# default.
        /// </summary>
        DateTime _EVTime = DateTime.Now;
        /// <summary>
        /// 故障时间
        /// </summary>
        public DateTime EVTime
        {
            get { return _EVTime; }
            set { _EVTime = value; }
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

        private int _EVCode;
        /// <summary>
        /// 事件编码
        /// </summary>
        public int EVCode
        {
            get { return _EVCode; }
            set { _EVCode = value; }
        }

        private string _Description;
        /// <summary>
        /// 事件描述
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// EVStatus and EVSeverity are raw ints with no enum or range check in this class.
        /// </summary>
        private int _EVStatus;
        /// <summary>
        /// 事件状态
        /// </summary>
        public int EVStatus
        {
            get { return _EVStatus; }
            set { _EVStatus = value; }
        }

        private int _EVSeverity;
        /// <summary>
        /// 事件类别（报警、故障、操作）
        /// </summary>
        public int EVSeverity
        {
            get { return _EVSeverity; }
            set { _EVSeverity = value; }
        }

        /// <summary>
        /// AckTime and EndTime have no initializer and hold DateTime.MinValue until set, so a
        /// MinValue time with a null AckOPName or EndOPName is what an unset acknowledge or end
        /// step looks like.
        /// </summary>
        private DateTime _AckTime;
        /// <summary>
        /// 确认时间
        /// </summary>
        public DateTime AckTime
        {
            get { return _AckTime; }
            set { _AckTime = value; }
        }

        private string _AckOPName;
        /// <summary>
        /// 确认用户
        /// </summary>
        public string AckOPName
        {
            get { return _AckOPName; }
            set { _AckOPName = value; }
        }

        private DateTime _EndTime;
        /// <summary>
        /// 操作结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        private string _EndOPName;
        /// <summary>
        /// 处理用户
        /// </summary>
        public string EndOPName
        {
            get { return _EndOPName; }
            set { _EndOPName = value; }
        }
    }
}
