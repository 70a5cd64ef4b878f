namespace BTLxXml {
    // The BTLx Rawpart element, a raw board the parts are cut from; written from its callers (SheathingRawpartProvider, BtlFormat), as no copy of the schema held it
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RawPartType : ComponentType {
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public RawPartTypePartRefs PartRefs { get; set; }
    }
}
