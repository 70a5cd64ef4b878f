namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ArcType : LineType {
        
        private CoordinateType _pointOnArc;
        
        public ArcType() {
            this._pointOnArc = new CoordinateType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CoordinateType PointOnArc {
            get {
                return this._pointOnArc;
            }
            set {
                this._pointOnArc = value;
            }
        }
    }
}
