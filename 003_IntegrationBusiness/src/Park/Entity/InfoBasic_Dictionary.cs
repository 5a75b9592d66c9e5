/*
 * Holds one dictionary row that describes a field: its name, a maximum length and one caption
 * string per language code, tagged Basic_Dictionary through MADTL.ORM's BaseAttribute. Every
 * property is a plain get and set over its own field, with no trimming or validation, so captions
 * that are never set stay null and DictID and DictLength stay 0. Nothing ties DictLength to
 * FieldName or to the caption lengths, so any limit it implies is left to callers.
 */
using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Marked serializable, so all the caption fields below travel with an instance, including ones
    /// that are still null.
    /// </summary>
    [Serializable]
    [BaseAttribute("Basic_Dictionary")]
    public class InfoBasic_Dictionary
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
          int __DictID;
        /// <summary>
        /// 字段英文名
        /// </summary>	
        string __FieldName;
        /// <summary>
        /// 字段最大长度
        /// </summary>	
        int __DictLength;
        /// <summary>
        /// 字段英文标题
        /// </summary>	
        string __ENGCaption;
        /// <summary>
        /// 字段简体中文标题
        /// </summary>	
        string __CHSCaption;
        /// <summary>
        /// 字段繁体中文标题
        /// </summary>	
        string __CHTCaption;
        /// <summary>
        /// 预留字段.
        /// </summary>	
        string __FRECaption;
        /// <summary>
        /// 预留字段.
        /// </summary>	
        string __GRECaption;
        /// <summary>
        /// 预留字段.
        /// </summary>	
        string __HEBCaption;
        /// <summary>
        /// 预留字段.
        /// </summary>	
        string __HUNCaption;
        /// <summary>
        /// From here the caption fields have no summary but follow the same pattern as the captions
        /// above: one private string per language code, read and written only through its matching
        /// property.
        /// </summary>
        private string __ITACaption;
        private string __NOBCaption;
        private string __RUSCaption;
        private string __SPACaption;
        private string __TURCaption;
        private string __PORCaption;
        private string __POLCaption;
        private string __SELCaption;
        private string __LATCaption;
        private string __INDCaption;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int DictID
        {
            set { this.__DictID = value; }
            get { return this.__DictID; }
        }
        /// <summary>
        /// 字段英文名
        /// </summary>	
        public string FieldName
        {
            // FieldName is free text here; the class does not enforce uniqueness, so two instances
            // may carry the same name.
            set { this.__FieldName = value; }
            get { return this.__FieldName; }
        }
        /// <summary>
        /// 字段最大长度
        /// </summary>	
        public int DictLength
        {
            // A plain int with no range check, so 0 or negative values are stored as given.
            set { this.__DictLength = value; }
            get { return this.__DictLength; }
        }
        /// <summary>
        /// 字段英文标题
        /// </summary>	
        public string ENGCaption
        {
            set { this.__ENGCaption = value; }
            get { return this.__ENGCaption; }
        }
        /// <summary>
        /// 字段简体中文标题
        /// </summary>	
        public string CHSCaption
        {
            set { this.__CHSCaption = value; }
            get { return this.__CHSCaption; }
        }
        /// <summary>
        /// 字段繁体中文标题
        /// </summary>	
        public string CHTCaption
        {
            set { this.__CHTCaption = value; }
            get { return this.__CHTCaption; }
        }
        /// <summary>
        /// 预留字段.
        /// </summary>	
        public string FRECaption
        {
            set { this.__FRECaption = value; }
            get { return this.__FRECaption; }
        }
        /// <summary>
        /// 预留字段.
        /// </summary>	
        public string GRECaption
        {
            set { this.__GRECaption = value; }
            get { return this.__GRECaption; }
        }
        /// <summary>
        /// 预留字段.
        /// </summary>	
        public string HEBCaption
        {
            set { this.__HEBCaption = value; }
            get { return this.__HEBCaption; }
        }
        /// <summary>
        /// 预留字段.
        /// </summary>	
        public string HUNCaption
        {
            set { this.__HUNCaption = value; }
            get { return this.__HUNCaption; }
        }

        /// <summary>
        /// Like every caption property after HUNCaption, this one has no summary and simply exposes
        /// its field. A missing caption shows up as null rather than falling back to ENGCaption or
        /// CHSCaption.
        /// </summary>
        public string ITACaption
        {
            set { this.__ITACaption = value; }
            get { return this.__ITACaption; }
        }

        public string NOBCaption
        {
            set { this.__NOBCaption = value; }
            get { return this.__NOBCaption; }
        }

        public string RUSCaption
        {
            set { this.__RUSCaption = value; }
            get { return this.__RUSCaption; }
        }

        public string SPACaption
        {
            set { this.__SPACaption = value; }
            get { return this.__SPACaption; }
        }

        public string TURCaption
        {
            set { this.__TURCaption = value; }
            get { return this.__TURCaption; }
        }

        public string PORCaption
        {
            set { this.__PORCaption = value; }
            get { return this.__PORCaption; }
        }

        public string POLCaption
        {
            set { this.__POLCaption = value; }
            get { return this.__POLCaption; }
        }

        public string SELCaption
        {
            set { this.__SELCaption = value; }
            get { return this.__SELCaption; }
        }

        public string LATCaption
        {
            set { this.__LATCaption = value; }
            get { return this.__LATCaption; }
        }

        /// <summary>
        /// INDCaption is the last caption; a new language code needs both a private field and a
        /// matching property added in the same pattern.
        /// </summary>
        public string INDCaption
        {
            set { this.__INDCaption = value; }
            get { return this.__INDCaption; }
        }

    }
}
