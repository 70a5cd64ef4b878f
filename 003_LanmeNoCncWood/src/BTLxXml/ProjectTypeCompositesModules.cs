namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeCompositesModules {
        
        private System.Collections.Generic.List<CompositeModuleType> _module;
        
        public ProjectTypeCompositesModules() {
            _module = new System.Collections.Generic.List<CompositeModuleType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Module", Order=0)]
        public System.Collections.Generic.List<CompositeModuleType> Module {
            get {
                return _module;
            }
            set {
                _module = value;
            }
        }
    }
}
