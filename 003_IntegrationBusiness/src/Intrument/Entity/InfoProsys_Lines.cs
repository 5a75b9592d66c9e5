/*
 * Stores a line's number, name and local name as a serializable record with pass-through
 * properties and no checks.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]   
    public class InfoProsys_Lines
    {
        //线路号
        private int _LineID;
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }
        //线路名称
        private string _LineName = "";
        public string LineName
        {
            get { return _LineName; }
            set { _LineName = value; }
        }

        //线路地址
        private string _LocalName;
        public string LocalName
        {
            get { return _LocalName; }
            set { _LocalName = value; }
        }
    }
}
