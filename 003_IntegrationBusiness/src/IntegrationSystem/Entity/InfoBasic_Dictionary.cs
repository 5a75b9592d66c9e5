/*
 * Maps one row of dictionary captions to properties tagged with attributes from MADTL.ORM. The
 * class carries a BaseAttribute naming InfoBasic_Dictionary, and each property carries a Field
 * attribute giving a FieldName string. DictID is the only property marked PK = true, and every
 * property sets both UpdateFlag and AddFlag to true. The getters and setters do no more than read
 * and write private fields.
 */
using MADTL.ORM;

namespace Integration.Business.IntegrationSystem.Entity
{
    /// <summary>
    /// The class-level string is a literal, so renaming the class does not change it.
    /// </summary>
    [BaseAttribute("InfoBasic_Dictionary")]
	public class InfoBasic_Dictionary     
	{
        private long dictID;
        private string fieldName;
        private string engCaption;
        private string chsCaption;
        private string chtCaption;
        private string freCaption;
        private string greCaption;
        private string hebCaption;
        private string hunCaption;
        private string itaCaption;
        private string nobCaption;
        private string rusCaption;
        private string spaCaption;
        private string turCaption;
        private string porCaption;
        private string polCaption;
        private string selCaption;
        private string latCaption;
        /// <summary>
        /// DictLength is held as a string, not a number, so any length check is left to the caller.
        /// </summary>
        private string dictLength;
        private string indCaption;

		/// <summary>
		/// Leaves DictID at 0 and every string field null.
		/// </summary>
		public InfoBasic_Dictionary()
		{
        }


		/// <summary>
		/// Sets only DictID from dicid; every other field stays null until a setter runs.
		/// </summary>
		public InfoBasic_Dictionary(long dicid)
		{
            this.dictID = dicid;
		}

        #region Public Properties

        /// <summary>
        /// Each FieldName argument is a fixed string. For DictID and FieldName it equals the
        /// property name, so renaming a property leaves its FieldName unchanged, and both must be
        /// edited together to keep them matching.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DictID", PK = true)]
        public virtual long DictID
		{
			get { return dictID; }			
			set { dictID = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FieldName")]
        public virtual string FieldName
		{
			get { return fieldName; }			
			set { fieldName = value; }		
		}


        /// <summary>
        /// The caption properties all follow one pattern: a string field, a Field attribute with
        /// UpdateFlag and AddFlag set, and no PK flag. Adding a caption means adding a field, a
        /// property and an attribute in the same form.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ENGCaption")]
        public virtual string ENGCaption
		{
			get { return engCaption; }			
			set { engCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CHSCaption")]
        public virtual string CHSCaption
		{
			get { return chsCaption; }			
			set { chsCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "CHTCaption")]
        public virtual string CHTCaption
		{
			get { return chtCaption; }			
			set { chtCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "FRECaption")]
        public virtual string FRECaption
		{
			get { return freCaption; }			
			set { freCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "GRECaption")]
        public virtual string GRECaption
		{
			get { return greCaption; }			
			set { greCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "HEBCaption")]
        public virtual string HEBCaption
		{
			get { return hebCaption; }			
			set { hebCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "HUNCaption")]
        public virtual string HUNCaption
		{
			get { return hunCaption; }			
			set { hunCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "ITACaption")]
        public virtual string ITACaption
		{
			get { return itaCaption; }			
			set { itaCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "NOBCaption")]
        public virtual string NOBCaption
		{
			get { return nobCaption; }			
			set { nobCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "RUSCaption")]
        public virtual string RUSCaption
		{
			get { return rusCaption; }			
			set { rusCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SPACaption")]
        public virtual string SPACaption
		{
			get { return spaCaption; }			
			set { spaCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "TURCaption")]
        public virtual string TURCaption
		{
			get { return turCaption; }			
			set { turCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "PORCaption")]
        public virtual string PORCaption
		{
			get { return porCaption; }			
			set { porCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "POLCaption")]
        public virtual string POLCaption
		{
			get { return polCaption; }			
			set { polCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "SELCaption")]
        public virtual string SELCaption
		{
			get { return selCaption; }			
			set { selCaption = value; }		
		}


        [Field(UpdateFlag = true, AddFlag = true, FieldName = "LATCaption")]
        public virtual string LATCaption
		{
			get { return latCaption; }			
			set { latCaption = value; }		
		}


        /// <summary>
        /// DictLength sits inside the caption block and uses the same flags, even though it is not
        /// a caption.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "DictLength")]
        public virtual string DictLength
		{
			get { return dictLength; }			
			set { dictLength = value; }		
		}


        /// <summary>
        /// INDCaption is declared last, after DictLength, but carries the same flags as the other
        /// captions.
        /// </summary>
        [Field(UpdateFlag = true, AddFlag = true, FieldName = "INDCaption")]
        public virtual string INDCaption
		{
			get { return indCaption; }			
			set { indCaption = value; }		
		}


        #endregion

	}
}
