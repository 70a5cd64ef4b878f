namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DParticleEmitterNode : X3DNode
    {
        
        private float _speed;
        
        private float _variation;
        
        private float _mass;
        
        private float _surfaceArea;
        
        public X3DParticleEmitterNode()
        {
            this._speed = 0F;
            this._variation = 0.25F;
            this._mass = 0F;
            this._surfaceArea = 0F;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float speed {
            get {
                return this._speed;
            }
            set {
                this._speed = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.25")]
        public float variation {
            get {
                return this._variation;
            }
            set {
                this._variation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float mass {
            get {
                return this._mass;
            }
            set {
                this._mass = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float surfaceArea {
            get {
                return this._surfaceArea;
            }
            set {
                this._surfaceArea = value;
            }
        }
    }
}
