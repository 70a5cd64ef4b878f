namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class WindPhysicsModel : X3DParticlePhysicsModelNode
    {
        
        private string _direction;
        
        private float _gustiness;
        
        private float _speed;
        
        private float _turbulence;
        
        private string _containerField;
        
        public WindPhysicsModel()
        {
            this._direction = "1 0 0";
            this._gustiness = 0.1F;
            this._speed = 0.1F;
            this._turbulence = 0F;
            this._containerField = "physics";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 0 0")]
        public string direction {
            get {
                return this._direction;
            }
            set {
                this._direction = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.1")]
        public float gustiness {
            get {
                return this._gustiness;
            }
            set {
                this._gustiness = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.1")]
        public float speed {
            get {
                return this._speed;
            }
            set {
                this._speed = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float turbulence {
            get {
                return this._turbulence;
            }
            set {
                this._turbulence = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("physics")]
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
