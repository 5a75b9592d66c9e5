/*
 * Stores one name, a string value and an optional byte array under the MADTL.ORM BaseAttribute
 * name Basic_SysRef; name and value start as empty strings and the byte array starts null.
 */
namespace Integration.Business.Park.Entity
{
    using System;
    using MADTL;
    using MADTL.ORM;

    [Serializable]
    [MADTL.ORM.BaseAttribute("Basic_SysRef")]
    public class InfoBasic_SysRef
    {
        private string refName;
        private string refValue;
        private byte[] refBin;

        public InfoBasic_SysRef()
        {
            this.refName = "";
            this.refValue = "";
        }

        /// <summary>
        /// The public properties are all lowercase (refname, refvalue, refbin) while the fields are
        /// camelCase, so calling code must use the lowercase names.
        /// </summary>
        public string refname
        {
            get
            {
                return refName;
            }
            set
            {
                refName = value;
            }
        }

        public string refvalue
        {
            get
            {
                return refValue;
            }
            set
            {
                refValue = value;
            }
        }

        public byte[] refbin
        {
            get
            {
                return refBin;
            }
            set
            {
                refBin = value;
            }
        }
    }
}
