namespace BTLxXml_11 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TextureProperties : X3DNode {
        private float _anisotropicDegree;
        
        private string _borderColor;
        
        private string _borderWidth;
        
        private textureBoundaryModeChoices _boundaryModeS;
        
        private textureBoundaryModeChoices _boundaryModeT;
        
        private textureBoundaryModeChoices _boundaryModeR;
        
        private textureMagnificationModeChoices _magnificationFilter;
        
        private textureMinificationModeChoices _minificationFilter;
        
        private textureCompressionModeChoices _textureCompression;
        
        private float _texturePriority;
        
        private bool _generateMipMaps;
        
        private string _containerField;
        
        public TextureProperties() {
            this._anisotropicDegree = 1F;
            this._borderColor = "0 0 0 0";
            this._borderWidth = "0";
            this._boundaryModeS = textureBoundaryModeChoices.REPEAT;
            this._boundaryModeT = textureBoundaryModeChoices.REPEAT;
            this._boundaryModeR = textureBoundaryModeChoices.REPEAT;
            this._magnificationFilter = textureMagnificationModeChoices.FASTEST;
            this._minificationFilter = textureMinificationModeChoices.FASTEST;
            this._textureCompression = textureCompressionModeChoices.FASTEST;
            this._texturePriority = 0F;
            this._generateMipMaps = false;
            this._containerField = "textureProperties";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float anisotropicDegree {
            get {
                return this._anisotropicDegree;
            }
            set {
                this._anisotropicDegree = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 0")]
        public string borderColor {
            get {
                return this._borderColor;
            }
            set {
                this._borderColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string borderWidth {
            get {
                return this._borderWidth;
            }
            set {
                this._borderWidth = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureBoundaryModeChoices.REPEAT)]
        public textureBoundaryModeChoices boundaryModeS {
            get {
                return this._boundaryModeS;
            }
            set {
                this._boundaryModeS = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureBoundaryModeChoices.REPEAT)]
        public textureBoundaryModeChoices boundaryModeT {
            get {
                return this._boundaryModeT;
            }
            set {
                this._boundaryModeT = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureBoundaryModeChoices.REPEAT)]
        public textureBoundaryModeChoices boundaryModeR {
            get {
                return this._boundaryModeR;
            }
            set {
                this._boundaryModeR = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureMagnificationModeChoices.FASTEST)]
        public textureMagnificationModeChoices magnificationFilter {
            get {
                return this._magnificationFilter;
            }
            set {
                this._magnificationFilter = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureMinificationModeChoices.FASTEST)]
        public textureMinificationModeChoices minificationFilter {
            get {
                return this._minificationFilter;
            }
            set {
                this._minificationFilter = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureCompressionModeChoices.FASTEST)]
        public textureCompressionModeChoices textureCompression {
            get {
                return this._textureCompression;
            }
            set {
                this._textureCompression = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float texturePriority {
            get {
                return this._texturePriority;
            }
            set {
                this._texturePriority = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool generateMipMaps {
            get {
                return this._generateMipMaps;
            }
            set {
                this._generateMipMaps = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("textureProperties")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class LineSet : X3DGeometryNode {
        private System.Collections.Generic.List<object> _items;
        
        private string _vertexCount;
        
        private string _containerField;
        
        public LineSet() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoCoordinate", typeof(GeoCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vertexCount {
            get {
                return this._vertexCount;
            }
            set {
                this._vertexCount = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class LocalFog : X3DChildNode {
        private bool _enabled;
        
        private string _color;
        
        private fogTypeChoices _fogType;
        
        private float _visibilityRange;
        
        private string _containerField;
        
        public LocalFog() {
            this._enabled = true;
            this._color = "1 1 1";
            this._fogType = fogTypeChoices.LINEAR;
            this._visibilityRange = 0F;
            this._containerField = "children";
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string color {
            get {
                return this._color;
            }
            set {
                this._color = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(fogTypeChoices.LINEAR)]
        public fogTypeChoices fogType {
            get {
                return this._fogType;
            }
            set {
                this._fogType = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float visibilityRange {
            get {
                return this._visibilityRange;
            }
            set {
                this._visibilityRange = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class LOD : X3DGroupingNode {
        private bool _forceTransitions;
        
        private string _center;
        
        private string _range;
        
        private containerFieldChoicesGroupLODShapeTransform _containerField;
        
        public LOD() {
            this._forceTransitions = false;
            this._center = "0 0 0";
            this._containerField = containerFieldChoicesGroupLODShapeTransform.children;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool forceTransitions {
            get {
                return this._forceTransitions;
            }
            set {
                this._forceTransitions = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string center {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string range {
            get {
                return this._range;
            }
            set {
                this._range = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesGroupLODShapeTransform.children)]
        public containerFieldChoicesGroupLODShapeTransform containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DMaterialNode : X3DAppearanceChildNode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Material : X3DMaterialNode {
        private float _ambientIntensity;
        
        private string _diffuseColor;
        
        private string _emissiveColor;
        
        private float _shininess;
        
        private string _specularColor;
        
        private float _transparency;
        
        private string _containerField;
        
        public Material() {
            this._ambientIntensity = 0.2F;
            this._diffuseColor = "0.8 0.8 0.8";
            this._emissiveColor = "0 0 0";
            this._shininess = 0.2F;
            this._specularColor = "0 0 0";
            this._transparency = 0F;
            this._containerField = "material";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float ambientIntensity {
            get {
                return this._ambientIntensity;
            }
            set {
                this._ambientIntensity = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string diffuseColor {
            get {
                return this._diffuseColor;
            }
            set {
                this._diffuseColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string emissiveColor {
            get {
                return this._emissiveColor;
            }
            set {
                this._emissiveColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float shininess {
            get {
                return this._shininess;
            }
            set {
                this._shininess = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string specularColor {
            get {
                return this._specularColor;
            }
            set {
                this._specularColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float transparency {
            get {
                return this._transparency;
            }
            set {
                this._transparency = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("material")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TwoSidedMaterial : X3DMaterialNode {
        private float _ambientIntensity;
        
        private float _backAmbientIntensity;
        
        private string _diffuseColor;
        
        private string _backDiffuseColor;
        
        private string _emissiveColor;
        
        private string _backEmissiveColor;
        
        private float _shininess;
        
        private float _backShininess;
        
        private string _specularColor;
        
        private string _backSpecularColor;
        
        private float _transparency;
        
        private float _backTransparency;
        
        private bool _separateBackColor;
        
        private string _containerField;
        
        public TwoSidedMaterial() {
            this._ambientIntensity = 0.2F;
            this._backAmbientIntensity = 0.2F;
            this._diffuseColor = "0.8 0.8 0.8";
            this._backDiffuseColor = "0.8 0.8 0.8";
            this._emissiveColor = "0 0 0";
            this._backEmissiveColor = "0 0 0";
            this._shininess = 0.2F;
            this._backShininess = 0.2F;
            this._specularColor = "0 0 0";
            this._backSpecularColor = "0 0 0";
            this._transparency = 0F;
            this._backTransparency = 0F;
            this._separateBackColor = false;
            this._containerField = "material";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float ambientIntensity {
            get {
                return this._ambientIntensity;
            }
            set {
                this._ambientIntensity = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float backAmbientIntensity {
            get {
                return this._backAmbientIntensity;
            }
            set {
                this._backAmbientIntensity = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string diffuseColor {
            get {
                return this._diffuseColor;
            }
            set {
                this._diffuseColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string backDiffuseColor {
            get {
                return this._backDiffuseColor;
            }
            set {
                this._backDiffuseColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string emissiveColor {
            get {
                return this._emissiveColor;
            }
            set {
                this._emissiveColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string backEmissiveColor {
            get {
                return this._backEmissiveColor;
            }
            set {
                this._backEmissiveColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float shininess {
            get {
                return this._shininess;
            }
            set {
                this._shininess = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float backShininess {
            get {
                return this._backShininess;
            }
            set {
                this._backShininess = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string specularColor {
            get {
                return this._specularColor;
            }
            set {
                this._specularColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string backSpecularColor {
            get {
                return this._backSpecularColor;
            }
            set {
                this._backSpecularColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float transparency {
            get {
                return this._transparency;
            }
            set {
                this._transparency = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float backTransparency {
            get {
                return this._backTransparency;
            }
            set {
                this._backTransparency = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool separateBackColor {
            get {
                return this._separateBackColor;
            }
            set {
                this._separateBackColor = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("material")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MetadataBoolean : X3DMetadataObject {
        private string _value;
        
        private containerFieldChoicesMetadata _containerField;
        
        public MetadataBoolean() {
            this._containerField = containerFieldChoicesMetadata.metadata;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesMetadata.metadata)]
        public containerFieldChoicesMetadata containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DMetadataObject : X3DNode {
        private string _name;
        
        private string _reference;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string reference {
            get {
                return this._reference;
            }
            set {
                this._reference = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MetadataDouble : X3DMetadataObject {
        private string _value;
        
        private containerFieldChoicesMetadata _containerField;
        
        public MetadataDouble() {
            this._containerField = containerFieldChoicesMetadata.metadata;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesMetadata.metadata)]
        public containerFieldChoicesMetadata containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MetadataFloat : X3DMetadataObject {
        private string _value;
        
        private containerFieldChoicesMetadata _containerField;
        
        public MetadataFloat() {
            this._containerField = containerFieldChoicesMetadata.metadata;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesMetadata.metadata)]
        public containerFieldChoicesMetadata containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MetadataInteger : X3DMetadataObject {
        private string _value;
        
        private containerFieldChoicesMetadata _containerField;
        
        public MetadataInteger() {
            this._containerField = containerFieldChoicesMetadata.metadata;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesMetadata.metadata)]
        public containerFieldChoicesMetadata containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    public class MetadataSet {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MetadataString : X3DMetadataObject {
        private System.Collections.Generic.List<string> _value;
        
        private containerFieldChoicesMetadata _containerField;
        
        public MetadataString() {
            this._value = new System.Collections.Generic.List<string>();
            this._containerField = containerFieldChoicesMetadata.metadata;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesMetadata.metadata)]
        public containerFieldChoicesMetadata containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MovieTexture : X3DSoundSourceNode {
        private System.Collections.Generic.List<string> _url;
        
        private bool _repeatS;
        
        private bool _repeatT;
        
        private float _speed;
        
        private containerFieldChoicesX3dUrlObjectTexture _containerField;
        
        public MovieTexture() {
            this._url = new System.Collections.Generic.List<string>();
            this._repeatS = true;
            this._repeatT = true;
            this._speed = 1F;
            this._containerField = containerFieldChoicesX3dUrlObjectTexture.texture;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool repeatS {
            get {
                return this._repeatS;
            }
            set {
                this._repeatS = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool repeatT {
            get {
                return this._repeatT;
            }
            set {
                this._repeatT = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float speed {
            get {
                return this._speed;
            }
            set {
                this._speed = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3dUrlObjectTexture.texture)]
        public containerFieldChoicesX3dUrlObjectTexture containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class MultiTexture : X3DTextureNode {
        private System.Collections.Generic.List<object> _items;
        
        private float _alpha;
        
        private string _color;
        
        private System.Collections.Generic.List<string> _function;
        
        private System.Collections.Generic.List<string> _mode;
        
        private System.Collections.Generic.List<string> _source;
        
        private containerFieldChoicesX3DTexture2DNode _containerField;
        
        public MultiTexture() {
            this._source = new System.Collections.Generic.List<string>();
            this._mode = new System.Collections.Generic.List<string>();
            this._function = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._alpha = 1F;
            this._color = "1 1 1";
            this._containerField = containerFieldChoicesX3DTexture2DNode.texture;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture", typeof(ImageTexture), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture", typeof(PixelTexture), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float alpha {
            get {
                return this._alpha;
            }
            set {
                this._alpha = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string color {
            get {
                return this._color;
            }
            set {
                this._color = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> function {
            get {
                return this._function;
            }
            set {
                this._function = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> mode {
            get {
                return this._mode;
            }
            set {
                this._mode = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> source {
            get {
                return this._source;
            }
            set {
                this._source = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture2DNode.texture)]
        public containerFieldChoicesX3DTexture2DNode containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class PixelTexture : X3DTexture2DNode {
        
        private string _image;
        
        private containerFieldChoicesX3DTexture2DNode _containerField;
        
        public PixelTexture() {
            this._image = "0 0 0";
            this._containerField = containerFieldChoicesX3DTexture2DNode.texture;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string image {
            get {
                return this._image;
            }
            set {
                this._image = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture2DNode.texture)]
        public containerFieldChoicesX3DTexture2DNode containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
}
