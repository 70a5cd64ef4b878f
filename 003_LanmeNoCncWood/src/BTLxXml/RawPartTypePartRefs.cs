namespace BTLxXml {
    // The PartRefs list of a BTLx Rawpart: where each part lies on the raw board; written from its callers (SheathingRawpartProvider), as no copy of the schema held it
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RawPartTypePartRefs {
        
        [System.Xml.Serialization.XmlElementAttribute("PartRef")]
        public System.Collections.Generic.List<ReferenceType> PartRef { get; set; }
    }
}
