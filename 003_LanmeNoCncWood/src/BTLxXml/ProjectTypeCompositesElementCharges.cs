namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeCompositesElementCharges {
        
        private System.Collections.Generic.List<CompositeElementChargeType> _elementCharge;
        
        public ProjectTypeCompositesElementCharges() {
            _elementCharge = new System.Collections.Generic.List<CompositeElementChargeType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ElementCharge", Order=0)]
        public System.Collections.Generic.List<CompositeElementChargeType> ElementCharge {
            get {
                return _elementCharge;
            }
            set {
                _elementCharge = value;
            }
        }
    }
}
