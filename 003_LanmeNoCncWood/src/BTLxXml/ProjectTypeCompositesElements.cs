namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeCompositesElements {
        
        private System.Collections.Generic.List<CompositeElementType> _element;
        
        public ProjectTypeCompositesElements() {
            _element = new System.Collections.Generic.List<CompositeElementType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Element", Order=0)]
        public System.Collections.Generic.List<CompositeElementType> Element {
            get {
                return _element;
            }
            set {
                _element = value;
            }
        }
    }
}
