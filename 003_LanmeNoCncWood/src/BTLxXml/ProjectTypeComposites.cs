namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeComposites {
        
        private ProjectTypeCompositesModules _modules;
        
        private ProjectTypeCompositesLayers _layers;
        
        private ProjectTypeCompositesElements _elements;
        
        private ProjectTypeCompositesElementCharges _elementCharges;
        
        public ProjectTypeComposites() {
            _elementCharges = new ProjectTypeCompositesElementCharges();
            _elements = new ProjectTypeCompositesElements();
            _layers = new ProjectTypeCompositesLayers();
            _modules = new ProjectTypeCompositesModules();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ProjectTypeCompositesModules Modules {
            get {
                return _modules;
            }
            set {
                _modules = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ProjectTypeCompositesLayers Layers {
            get {
                return _layers;
            }
            set {
                _layers = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ProjectTypeCompositesElements Elements {
            get {
                return _elements;
            }
            set {
                _elements = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ProjectTypeCompositesElementCharges ElementCharges {
            get {
                return _elementCharges;
            }
            set {
                _elementCharges = value;
            }
        }
    }
}
