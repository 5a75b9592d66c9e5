/*
 * Holds one outgoing email entry under the MADTL.ORM BaseAttribute name Email_SendTable: title,
 * content, a file string, a priority, three address strings, a TimeSend value, a status, a report
 * string and a SentTime. The constructor sets only emailStatus, to 0, which equals its default.
 * Properties are plain pass-throughs with no checks.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Email_SendTable")]
    public class InfoEmail_SendTable
    {
        /// <summary>
        /// autoID starts at 0 and is not generated here.
        /// </summary>
        private int autoID;
        private string emailTitle;
        private string emailContent;
        private string emailFile;
        /// <summary>
        /// priority is a bare int starting at 0; no range is enforced.
        /// </summary>
        private int priority;
        /// <summary>
        /// The three address fields are single strings, null until set; the class does no
        /// splitting, parsing or checking of their content.
        /// </summary>
        private string toAddress;
        private string ccAddress;
        private string bccAddress;
        /// <summary>
        /// timeSend and sentTime are separate DateTime fields, both DateTime.MinValue until set;
        /// neither setter updates the other or EmailStatus.
        /// </summary>
        private System.DateTime timeSend;
        /// <summary>
        /// Changing emailStatus does not fill sendReport or sentTime; callers must set those
        /// together if they should agree.
        /// </summary>
        private int emailStatus;
        private string sendReport;
        private System.DateTime sentTime;

        public InfoEmail_SendTable()
        {
            // Assigning 0 repeats the int default, so a new instance would be the same without
            // this line.
            emailStatus = 0;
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

        public string EmailTitle
        {
            get
            {
                return emailTitle;
            }
            set
            {
                emailTitle = value;
            }
        }

        public string EmailContent
        {
            get
            {
                return emailContent;
            }
            set
            {
                emailContent = value;
            }
        }

        public string EmailFile
        {
            get
            {
                return emailFile;
            }
            set
            {
                emailFile = value;
            }
        }

        public int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        public string ToAddress
        {
            get
            {
                return toAddress;
            }
            set
            {
                toAddress = value;
            }
        }

        public string CCAddress
        {
            get
            {
                return ccAddress;
            }
            set
            {
                ccAddress = value;
            }
        }

        public string BCCAddress
        {
            get
            {
                return bccAddress;
            }
            set
            {
                bccAddress = value;
            }
        }

        public System.DateTime TimeSend
        {
            get
            {
                return timeSend;
            }
            set
            {
                timeSend = value;
            }
        }

        public int EmailStatus
        {
            get
            {
                return emailStatus;
            }
            set
            {
                emailStatus = value;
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
