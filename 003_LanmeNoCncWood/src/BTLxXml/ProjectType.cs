/*
 * The BTLx Project element, with Rawparts, Parts and Composites as child elements and Name,
 * Number, GUID and ProcessingQuality as attributes.
 */
namespace BTLxXml {
    // The BTLx Project element; written from its callers (BtlxFormat, BtlFormat, JobsByPartsSplitter), as no copy of the schema held it
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProjectType {
        
        /// <summary>
        /// Parts and Composites start as empty containers, so callers can add to them at once.
        /// Rawparts starts null, and XmlSerializer then leaves that element out.
        /// </summary>
        private ProjectTypeParts partsField = new ProjectTypeParts();
        
        private ProjectTypeComposites compositesField = new ProjectTypeComposites();
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public ProjectTypeRawparts Rawparts { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public ProjectTypeParts Parts {
            get {
                return this.partsField;
            }
            set {
                this.partsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public ProjectTypeComposites Composites {
            get {
                return this.compositesField;
            }
            set {
                this.compositesField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer leaves a null string attribute, such as Name, Number or GUID, out of the
        /// XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Number { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID { get; set; }
        
        /// <summary>
        /// As a value type this attribute is always written; unset, it is automatic, the first
        /// member.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessingQualityType ProcessingQuality { get; set; }
    }
}
