/*
 * Holds one panel's line and panel IDs, name, network endpoint, connection flag, zone and UO
 * counts, tamper flags, description and address ID as a serializable record. Properties are
 * pass-through with no checks, so Connected is only a stored flag that changes when something
 * assigns it, and the counts are not tied to any collection.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]
    public class InfoProsys_Panels
    {
        //线路ID
        private int _LineID;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        //主机ID
        private int _PanelID;
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }

        //主机名称
        private string _PanelName;
        public string PanelName
        {
            get { return _PanelName; }
            set { _PanelName = value; }
        }

        /// <summary>
        /// PanelIP has no initializer, starts null and is not parsed or validated here.
        /// </summary>
        private string _PanelIP;
        /// <summary>
        /// 主机地址
        /// </summary>
        public string PanelIP
        {
            get { return _PanelIP; }
            set { _PanelIP = value; }
        }

        /// <summary>
        /// PanelPort defaults to 502 and accepts any int, including values outside the 0 to 65535
        /// range of a TCP port.
        /// </summary>
        private int _PanelPort = 502;
        /// <summary>
        /// 主机端口
        /// </summary>
        public int PanelPort
        {
            get { return _PanelPort; }
            set { _PanelPort = value; }
        }

        private bool _Connected = false;
        /// <summary>
        /// 是否连接在线
        /// </summary>
        public bool Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }

        /// <summary>
        /// ZoneCount has no initializer and reads 0, while UOCount below starts at 8.
        /// </summary>
        private int _ZoneCount;
        /// <summary>
        /// 防区数量
        /// </summary>
        public int ZoneCount
        {
            get { return _ZoneCount; }
            set { _ZoneCount = value; }
        }


        private int _UOCount = 8;
        /// <summary>
        /// 密码键盘数量
        /// </summary>
        public int UOCount
        {
            get { return _UOCount; }
            set { _UOCount = value; }
        }

        /// <summary>
        /// BoxTamper is set false explicitly and BellTamper by default; both read false on a new
        /// instance.
        /// </summary>
        private bool _BoxTamper = false;
        public bool BoxTamper
        {
            get { return _BoxTamper; }
            set { _BoxTamper = value; }
        }

        private bool _BellTamper;
        public bool BellTamper
        {
            get { return _BellTamper; }
            set { _BellTamper = value; }
        }

        private string _Description;
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// AddressID starts at 1 rather than 0, unlike the ID fields above.
        /// </summary>
        private int _AddressID = 1;
        /// <summary>
        /// 地址ID
        /// </summary>
        public int AddressID
        {
            get { return _AddressID; }
            set { _AddressID = value; }
        }



    }
}
