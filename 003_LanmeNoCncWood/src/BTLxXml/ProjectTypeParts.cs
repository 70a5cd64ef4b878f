namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProjectTypeParts {
        
        private System.Collections.Generic.List<PartType> _part;
        
        public ProjectTypeParts() {
            _part = new System.Collections.Generic.List<PartType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Part", Order=0)]
        public System.Collections.Generic.List<PartType> Part {
            get {
                return _part;
            }
            set {
                _part = value;
            }
        }
    }
}
