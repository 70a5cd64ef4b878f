namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class BoundaryEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        
        private float _boundaryOpacity;
        
        private float _opacityFactor;
        
        private float _retainedOpacity;
        
        private string _containerField;
        
        public BoundaryEnhancementVolumeStyle()
        {
            this._boundaryOpacity = 0.9F;
            this._opacityFactor = 2F;
            this._retainedOpacity = 0.2F;
            this._containerField = "renderStyle";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.9")]
        public float boundaryOpacity {
            get {
                return this._boundaryOpacity;
            }
            set {
                this._boundaryOpacity = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "2")]
        public float opacityFactor {
            get {
                return this._opacityFactor;
            }
            set {
                this._opacityFactor = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float retainedOpacity {
            get {
                return this._retainedOpacity;
            }
            set {
                this._retainedOpacity = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
}
