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
    public partial class NailContourType : ProcessingType {
        
        private SimpleContourType _contour;
        private uint _toolID;

        public NailContourType() {
            _contour = new SimpleContourType();
           
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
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
}
