namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class PartType : ComponentType {
        
        private CamberType _camber;
        
        private AlignmentType _alignment;
        
        public PartType() {
            _alignment = new AlignmentType();
            _camber = new CamberType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CamberType Camber {
            get {
                return _camber;
            }
            set {
                _camber = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public AlignmentType Alignment {
            get {
                return _alignment;
            }
            set {
                _alignment = value;
            }
        }
    }
}
