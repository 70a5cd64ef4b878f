namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class DualContourType {
        
        private SimpleContourType _principalContour;
        
        private SimpleContourType _associatedContour;
        
        public DualContourType() {
            this._associatedContour = new SimpleContourType();
            this._principalContour = new SimpleContourType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType PrincipalContour {
            get {
                return this._principalContour;
            }
            set {
                this._principalContour = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SimpleContourType AssociatedContour {
            get {
                return this._associatedContour;
            }
            set {
                this._associatedContour = value;
            }
        }
    }
}
