namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class ParticleSystem : X3DShapeNode
    {
        
        private X3DColorNode _item;
        
        private X3DParticleEmitterNode _item1;
        
        private System.Collections.Generic.List<object> _items;
        
        private TextureCoordinate _textureCoordinate;
        
        private bool _createParticles;
        
        private bool _enabled;
        
        private float _lifetimeVariation;
        
        private string _maxParticles;
        
        private float _particleLifetime;
        
        private string _particleSize;
        
        private string _colorKey;
        
        private particleSystemGeometryTypeValues _geometryType;
        
        private string _texCoordKey;
        
        private string _containerField;
        
        public ParticleSystem()
        {
            this._textureCoordinate = new TextureCoordinate();
            this._items = new System.Collections.Generic.List<object>();
            this._createParticles = true;
            this._enabled = true;
            this._lifetimeVariation = 0.25F;
            this._maxParticles = "200";
            this._particleLifetime = 5F;
            this._particleSize = "0.02 0.02";
            this._geometryType = particleSystemGeometryTypeValues.QUAD;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
        public X3DColorNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ConeEmitter", typeof(ConeEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ExplosionEmitter", typeof(ExplosionEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("PointEmitter", typeof(PointEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("PolylineEmitter", typeof(PolylineEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SurfaceEmitter", typeof(SurfaceEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("VolumeEmitter", typeof(VolumeEmitter), Order=1)]
        public X3DParticleEmitterNode Item1 {
            get {
                return this._item1;
            }
            set {
                this._item1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BoundedPhysicsModel", typeof(BoundedPhysicsModel), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("ForcePhysicsModel", typeof(ForcePhysicsModel), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("WindPhysicsModel", typeof(WindPhysicsModel), Order=2)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public TextureCoordinate TextureCoordinate {
            get {
                return this._textureCoordinate;
            }
            set {
                this._textureCoordinate = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool createParticles {
            get {
                return this._createParticles;
            }
            set {
                this._createParticles = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.25")]
        public float lifetimeVariation {
            get {
                return this._lifetimeVariation;
            }
            set {
                this._lifetimeVariation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("200")]
        public string maxParticles {
            get {
                return this._maxParticles;
            }
            set {
                this._maxParticles = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "5")]
        public float particleLifetime {
            get {
                return this._particleLifetime;
            }
            set {
                this._particleLifetime = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.02 0.02")]
        public string particleSize {
            get {
                return this._particleSize;
            }
            set {
                this._particleSize = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string colorKey {
            get {
                return this._colorKey;
            }
            set {
                this._colorKey = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(particleSystemGeometryTypeValues.QUAD)]
        public particleSystemGeometryTypeValues geometryType {
            get {
                return this._geometryType;
            }
            set {
                this._geometryType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string texCoordKey {
            get {
                return this._texCoordKey;
            }
            set {
                this._texCoordKey = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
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
