namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeCompositesLayers {
        
        private System.Collections.Generic.List<CompositeLayerType> _layer;
        
        public ProjectTypeCompositesLayers() {
            _layer = new System.Collections.Generic.List<CompositeLayerType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Layer", Order=0)]
        public System.Collections.Generic.List<CompositeLayerType> Layer {
            get {
                return _layer;
            }
            set {
                _layer = value;
            }
        }
    }
}
