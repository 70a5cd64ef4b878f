namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class SimpleContourType {
        
        private PointType _startPoint;
        
        private System.Collections.Generic.List<LineType> _items;
        
        public SimpleContourType() {
            this._items = new System.Collections.Generic.List<LineType>();
            this._startPoint = new PointType();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PointType StartPoint {
            get {
                return this._startPoint;
            }
            set {
                this._startPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Arc", typeof(ArcType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Line", typeof(LineType), Order=1)]
        public System.Collections.Generic.List<LineType> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
    }
}
