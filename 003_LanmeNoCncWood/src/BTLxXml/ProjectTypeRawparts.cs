namespace BTLxXml {
    // The Rawparts list of the BTLx Project element; written from its callers (BtlFormat), as no copy of the schema held it
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTypeRawparts {
        
        private System.Collections.Generic.List<RawPartType> rawpartField = new System.Collections.Generic.List<RawPartType>();
        
        [System.Xml.Serialization.XmlElementAttribute("Rawpart")]
        public System.Collections.Generic.List<RawPartType> Rawpart {
            get {
                return this.rawpartField;
            }
            set {
                this.rawpartField = value;
            }
        }
    }
}
