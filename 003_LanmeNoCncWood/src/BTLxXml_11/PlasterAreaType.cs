namespace BTLxXml {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml;
    using System.Xml.Serialization;

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PlasterAreaType : ProcessingType {
        
        private PlasterAreaTypeContour _contour;
        private uint _toolID;

        public PlasterAreaType() {
            _contour = new PlasterAreaTypeContour();
           
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PlasterAreaTypeContour Contour {
            get {
                return _contour;
            }
            set {
                _contour = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return _toolID;
            }
            set {
                _toolID = value;
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class PlasterAreaTypeContour : SimpleContourType {
        
        private double _thickness;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Thickness {
            get {
                return _thickness;
            }
            set {
                _thickness = value;
            }
        }
    }
}
