/*
 * Holds one outgoing event entry under the MADTL.ORM BaseAttribute name Event_SendTable: a content
 * string, a server name and port, two int settings EventClientType and EventEncoding, a status, a
 * report string and a SentTime. The constructor gives the port a non-zero default and zeroes the
 * other ints.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Event_SendTable")]
    public class InfoEvent_SendTable
    {
        private int autoID;
        /// <summary>
        /// eventContent and eventServerName start null, and sentTime starts as DateTime.MinValue,
        /// until a caller assigns them.
        /// </summary>
        private string eventContent;
        private string eventServerName;
        /// <summary>
        /// eventServerPort is a plain int with no range check; values outside 0 to 65535 are stored
        /// as given.
        /// </summary>
        private int eventServerPort;
        private int eventClientType;
        private int eventEncoding;
        private string sendReport;
        private System.DateTime sentTime;
        private int eventStatus;

        public InfoEvent_SendTable()
        {
            // A new instance reports EventServerPort 12201; a caller that wants another port must
            // set it after construction.
            eventServerPort = 12201;
            // These three zeros match the int defaults, so a new instance has EventClientType,
            // EventEncoding and EventStatus all 0.
            eventClientType = 0;
            eventEncoding = 0;
            eventStatus = 0;
        }

        public int AutoID
        {
            get
            {
                return autoID;
            }
            set
            {
                autoID = value;
            }
        }

        public string EventContent
        {
            get
            {
                return eventContent;
            }
            set
            {
                eventContent = value;
            }
        }

        public string EventServerName
        {
            get
            {
                return eventServerName;
            }
            set
            {
                eventServerName = value;
            }
        }

        public int EventServerPort
        {
            get
            {
                return eventServerPort;
            }
            set
            {
                eventServerPort = value;
            }
        }

        public int EventClientType
        {
            get
            {
                return eventClientType;
            }
            set
            {
                eventClientType = value;
            }
        }

        public int EventEncoding
        {
            get
            {
                return eventEncoding;
            }
            set
            {
                eventEncoding = value;
            }
        }

        public int EventStatus
        {
            get
            {
                return eventStatus;
            }
            set
            {
                eventStatus = value;
            }
        }

        public string SendReport
        {
            get
            {
                return sendReport;
            }
            set
            {
                sendReport = value;
            }
        }

        public System.DateTime SentTime
        {
            get
            {
                return sentTime;
            }
            set
            {
                sentTime = value;
            }
        }
    }
}
