/*
 * Holds one partition of a panel on a line: its number, name, a state code and eight counters,
 * STPic1 to STPic8. All properties are plain get/set wrappers; the name starts null and every int
 * starts at 0.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]
    public class InfoProsys_Partitions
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

        //分区号
        private int _PartitionID;
        public int PartitionID
        {
            get { return _PartitionID; }
            set { _PartitionID = value; }
        }

        //分区名称
        private string _PartitionName;
        public string PartitionName
        {
            get { return _PartitionName; }
            set { _PartitionName = value; }
        }


        //分区状态
        private int _PartitionState = 0;
        /// <summary>
        /// PartitionState is a raw int with no enum or range check here; nothing in this class
        /// updates it from the STPic counters or the reverse.
        /// </summary>
        public int PartitionState
        {
            get { return _PartitionState; }
            set { _PartitionState = value; }
        }

        //分区状态数量
        private int _STPic1 = 0;
        /// <summary>
        /// The eight STPic values are separate ints, not an array, so iterating them needs each
        /// property named; all start at 0 and negatives are accepted.
        /// </summary>
        public int STPic1
        {
            get { return _STPic1; }
            set { _STPic1 = value; }
        }

        private int _STPic2 = 0;
        public int STPic2
        {
            get { return _STPic2; }
            set { _STPic2 = value; }
        }

        private int _STPic3 = 0;
        public int STPic3
        {
            get { return _STPic3; }
            set { _STPic3 = value; }
        }

        private int _STPic4 = 0;
        public int STPic4
        {
            get { return _STPic4; }
            set { _STPic4 = value; }
        }

        private int _STPic5 = 0;
        public int STPic5
        {
            get { return _STPic5; }
            set { _STPic5 = value; }
        }

        private int _STPic6 = 0;
        public int STPic6
        {
            get { return _STPic6; }
            set { _STPic6 = value; }
        }

        private int _STPic7 = 0;
        public int STPic7
        {
            get { return _STPic7; }
            set { _STPic7 = value; }
        }

        /// <summary>
        /// STPic8 is the last counter; adding a ninth means another field and property, and because
        /// of [Serializable] it also changes the set of stored fields.
        /// </summary>
        private int _STPic8 = 0;
        public int STPic8
        {
            get { return _STPic8; }
            set { _STPic8 = value; }
        }
    }
}
