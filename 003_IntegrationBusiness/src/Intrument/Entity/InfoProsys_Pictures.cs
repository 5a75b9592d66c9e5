/*
 * Holds one picture: a numeric ID, a set of name strings, a type string and the image bytes. Every
 * property stores and returns its field as given, so all the name fields and PicType start null
 * and nothing checks that PicType matches the content of PicData. Because of [Serializable],
 * field-based serializers write the byte array and every name string with each instance, so each
 * stored copy carries the full image bytes.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    [Serializable]
    public class InfoProsys_Pictures
    {
        /// <summary>
        /// PicID starts at 0; uniqueness is not enforced here.
        /// </summary>
        private int _PicID;
        /// <summary>
        /// 图片编号
        /// </summary>
        public int PicID
        {
            get { return _PicID; }
            set { _PicID = value; }
        }

        /// <summary>
        /// PicENGName is the only name field documented as the picture name; PicCHSName through
        /// PicLATName are all marked as spare, and like this one they start null.
        /// </summary>
        private string _PicENGName;
        /// <summary>
        /// 图片名称
        /// </summary>
        public string PicENGName
        {
            get { return _PicENGName; }
            set { _PicENGName = value; }
        }

        private string _PicCHSName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicCHSName
        {
            get { return _PicCHSName; }
            set { _PicCHSName = value; }
        }

        private string _PicCHTName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicCHTName
        {
            get { return _PicCHTName; }
            set { _PicCHTName = value; }
        }

        private string _PicFREName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicFREName
        {
            get { return _PicFREName; }
            set { _PicFREName = value; }
        }

        private string _PicGREName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicGREName
        {
            get { return _PicGREName; }
            set { _PicGREName = value; }
        }

        private string _PicHEBName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicHEBName
        {
            get { return _PicHEBName; }
            set { _PicHEBName = value; }
        }

        private string _PicHUNName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicHUNName
        {
            get { return _PicHUNName; }
            set { _PicHUNName = value; }
        }

        private string _PicITAName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicITAName
        {
            get { return _PicITAName; }
            set { _PicITAName = value; }
        }

        private string _PicNOBName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicNOBName
        {
            get { return _PicNOBName; }
            set { _PicNOBName = value; }
        }

        private string _PicRUSName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicRUSName
        {
            get { return _PicRUSName; }
            set { _PicRUSName = value; }
        }

        private string _PicSPAName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicSPAName
        {
            get { return _PicSPAName; }
            set { _PicSPAName = value; }
        }

        private string _PicTURName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicTURName
        {
            get { return _PicTURName; }
            set { _PicTURName = value; }
        }

        private string _PicPORName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicPORName
        {
            get { return _PicPORName; }
            set { _PicPORName = value; }
        }

        private string _PicPOLName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicPOLName
        {
            get { return _PicPOLName; }
            set { _PicPOLName = value; }
        }

        private string _PicSELName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicSELName
        {
            get { return _PicSELName; }
            set { _PicSELName = value; }
        }

        private string _PicLATName;
        /// <summary>
        /// 备用字段
        /// </summary>
        public string PicLATName
        {
            get { return _PicLATName; }
            set { _PicLATName = value; }
        }

        /// <summary>
        /// PicType is free text; no format or allowed values are checked here.
        /// </summary>
        private string _PicType;
        /// <summary>
        /// 图片类型
        /// </summary>
        public string PicType
        {
            get { return _PicType; }
            set { _PicType = value; }
        }

        /// <summary>
        /// The setter stores the array reference and the getter returns that same reference, so
        /// later changes to the caller's array or to the returned array change this picture's data;
        /// assign a new array to replace it.
        /// </summary>
        private byte[] _PicData;
        /// <summary>
        /// 图片
        /// </summary>
        public byte[] PicData
        {
            get { return _PicData; }
            set { _PicData = value; }
        }

        /// <summary>
        /// PicINDName comes after PicData without a summary and works like the other name fields,
        /// null until set.
        /// </summary>
        private string _PicINDName;
        public string PicINDName
        {
            get { return _PicINDName; }
            set { _PicINDName = value; }
        }
    }
}
