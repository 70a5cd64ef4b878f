namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ArcType))]
    public partial class LineType {
        
        private CoordinateType _endPoint;
        
        private double _inclination;
        
        private double _nailSpacing;
        
        private ContourRecessType _recess;
        
        private BooleanType _process;
        
        public LineType() {
            this._endPoint = new CoordinateType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CoordinateType EndPoint {
            get {
                return this._endPoint;
            }
            set {
                this._endPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NailSpacing {
            get {
                return this._nailSpacing;
            }
            set {
                this._nailSpacing = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ContourRecessType Recess {
            get {
                return this._recess;
            }
            set {
                this._recess = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Process {
            get {
                return this._process;
            }
            set {
                this._process = value;
            }
        }
    }
}
