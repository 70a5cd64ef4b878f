namespace BTLxXml_11
{
    using System.Xml.Serialization;

    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DComposedGeometryNode : X3DGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private bool _ccw;
        
        private bool _colorPerVertex;
        
        private bool _normalPerVertex;
        
        private bool _solid;
        
        public X3DComposedGeometryNode() {
            this._items = new System.Collections.Generic.List<object>();
            this._ccw = true;
            this._colorPerVertex = true;
            this._normalPerVertex = true;
            this._solid = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FloatVertexAttribute", typeof(FloatVertexAttribute), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FogCoordinate", typeof(FogCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoCoordinate", typeof(GeoCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Matrix3VertexAttribute", typeof(Matrix3VertexAttribute), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Matrix4VertexAttribute", typeof(Matrix4VertexAttribute), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MultiTextureCoordinate", typeof(MultiTextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Normal", typeof(Normal), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTextureCoordinate", typeof(NurbsTextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate", typeof(TextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate3D", typeof(TextureCoordinate3D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate4D", typeof(TextureCoordinate4D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinateGenerator", typeof(TextureCoordinateGenerator), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ccw {
            get {
                return this._ccw;
            }
            set {
                this._ccw = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool colorPerVertex {
            get {
                return this._colorPerVertex;
            }
            set {
                this._colorPerVertex = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool normalPerVertex {
            get {
                return this._normalPerVertex;
            }
            set {
                this._normalPerVertex = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class GeoCoordinate : X3DCoordinateNode {
        
        private GeoOrigin _geoOrigin;
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _point;
        
        private string _containerField;
        
        public GeoCoordinate() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoOrigin = new GeoOrigin();
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoSystem.Add("\"GD\"");
            this._geoSystem.Add("\"WE\"");
            this._containerField = "coord";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GeoOrigin GeoOrigin {
            get {
                return this._geoOrigin;
            }
            set {
                this._geoOrigin = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string point {
            get {
                return this._point;
            }
            set {
                this._point = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("coord")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class GeoOrigin : X3DNode {
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _geoCoords;
        
        private bool _rotateYUp;
        
        private string _containerField;
        
        public GeoOrigin() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoSystem.Add("\"GD\"");
            this._geoSystem.Add("\"WE\"");
            this._geoCoords = "0 0 0";
            this._rotateYUp = false;
            this._containerField = "geoOrigin";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCoords {
            get {
                return this._geoCoords;
            }
            set {
                this._geoCoords = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool rotateYUp {
            get {
                return this._rotateYUp;
            }
            set {
                this._rotateYUp = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geoOrigin")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Normal : X3DNormalNode {
        
        private string _vector;
        
        private string _containerField;
        
        public Normal() {
            this._containerField = "normal";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vector {
            get {
                return this._vector;
            }
            set {
                this._vector = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("normal")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class NurbsTextureCoordinate : X3DNode {
        
        private string _controlPoint;
        
        private string _uDimension;
        
        private string _vDimension;
        
        private string _uKnot;
        
        private string _vKnot;
        
        private string _uOrder;
        
        private string _vOrder;
        
        private string _weight;
        
        private string _containerField;
        
        public NurbsTextureCoordinate() {
            this._uDimension = "0";
            this._vDimension = "0";
            this._uOrder = "3";
            this._vOrder = "3";
            this._containerField = "texCoord";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string controlPoint {
            get {
                return this._controlPoint;
            }
            set {
                this._controlPoint = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string uDimension {
            get {
                return this._uDimension;
            }
            set {
                this._uDimension = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string vDimension {
            get {
                return this._vDimension;
            }
            set {
                this._vDimension = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uKnot {
            get {
                return this._uKnot;
            }
            set {
                this._uKnot = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vKnot {
            get {
                return this._vKnot;
            }
            set {
                this._vKnot = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string uOrder {
            get {
                return this._uOrder;
            }
            set {
                this._uOrder = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string vOrder {
            get {
                return this._vOrder;
            }
            set {
                this._vOrder = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("texCoord")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TextureCoordinate : X3DTextureCoordinateNode {
        
        private string _point;
        
        private containerFieldChoicesTextureCoordinate _containerField;
        
        public TextureCoordinate() {
            this._containerField = containerFieldChoicesTextureCoordinate.texCoord;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string point {
            get {
                return this._point;
            }
            set {
                this._point = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesTextureCoordinate.texCoord)]
        public containerFieldChoicesTextureCoordinate containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TextureCoordinate3D : X3DTextureCoordinateNode {
        
        private string _point;
        
        private string _containerField;
        
        public TextureCoordinate3D() {
            this._containerField = "texCoord";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string point {
            get {
                return this._point;
            }
            set {
                this._point = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("texCoord")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TextureCoordinate4D : X3DTextureCoordinateNode {
        
        private string _point;
        
        private string _containerField;
        
        public TextureCoordinate4D() {
            this._containerField = "texCoord";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string point {
            get {
                return this._point;
            }
            set {
                this._point = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("texCoord")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class TextureCoordinateGenerator : X3DTextureCoordinateNode {
        
        private textureCoordinateGeneratorModeChoices _mode;
        
        private string _parameter;
        
        private containerFieldChoicesTextureCoordinate _containerField;
        
        public TextureCoordinateGenerator() {
            this._mode = textureCoordinateGeneratorModeChoices.SPHERE;
            this._containerField = containerFieldChoicesTextureCoordinate.texCoord;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(textureCoordinateGeneratorModeChoices.SPHERE)]
        public textureCoordinateGeneratorModeChoices mode {
            get {
                return this._mode;
            }
            set {
                this._mode = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string parameter {
            get {
                return this._parameter;
            }
            set {
                this._parameter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesTextureCoordinate.texCoord)]
        public containerFieldChoicesTextureCoordinate containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IndexedLineSet : X3DGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private bool _colorPerVertex;
        
        private string _colorIndex;
        
        private string _coordIndex;
        
        private string _containerField;
        
        public IndexedLineSet() {
            this._items = new System.Collections.Generic.List<object>();
            this._colorPerVertex = true;
            this._containerField = "geometry";
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool colorPerVertex {
            get {
                return this._colorPerVertex;
            }
            set {
                this._colorPerVertex = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string colorIndex {
            get {
                return this._colorIndex;
            }
            set {
                this._colorIndex = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string coordIndex {
            get {
                return this._coordIndex;
            }
            set {
                this._coordIndex = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IndexedTriangleFanSet : X3DComposedGeometryNode {
        
        private string _index;
        
        private string _containerField;
        
        public IndexedTriangleFanSet() {
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index {
            get {
                return this._index;
            }
            set {
                this._index = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IndexedTriangleSet : X3DComposedGeometryNode {
        
        private string _index;
        
        private string _containerField;
        
        public IndexedTriangleSet() {
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index {
            get {
                return this._index;
            }
            set {
                this._index = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IndexedTriangleStripSet : X3DComposedGeometryNode {
        
        private string _index;
        
        private string _containerField;
        
        public IndexedTriangleStripSet() {
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index {
            get {
                return this._index;
            }
            set {
                this._index = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Inline : X3DChildNode {
        
        private bool _load;
        
        private string _bboxCenter;
        
        private string _bboxSize;
        
        private System.Collections.Generic.List<string> _url;
        
        private containerFieldChoicesX3DUrlObject _containerField;
        
        public Inline() {
            this._url = new System.Collections.Generic.List<string>();
            this._load = true;
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._containerField = containerFieldChoicesX3DUrlObject.children;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool load {
            get {
                return this._load;
            }
            set {
                this._load = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DUrlObject.children)]
        public containerFieldChoicesX3DUrlObject containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IntegerSequencer : X3DSequencerNode {
        
        private string _keyValue;
        
        private string _containerField;
        
        public IntegerSequencer() {
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string keyValue {
            get {
                return this._keyValue;
            }
            set {
                this._keyValue = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class IntegerTrigger : X3DTriggerNode {
        
        private string _integerKey;
        
        private string _containerField;
        
        public IntegerTrigger() {
            this._integerKey = "-1";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string integerKey {
            get {
                return this._integerKey;
            }
            set {
                this._integerKey = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class KeySensor : X3DKeyDeviceSensorNode {
        
        private string _containerField;
        
        public KeySensor() {
            this._containerField = "children";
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class LineProperties : X3DAppearanceChildNode {
        
        private bool _applied;
        
        private string _linetype;
        
        private float _linewidthScaleFactor;
        
        private string _containerField;
        
        public LineProperties() {
            this._applied = true;
            this._linetype = "1";
            this._linewidthScaleFactor = 0F;
            this._containerField = "lineProperties";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool applied {
            get {
                return this._applied;
            }
            set {
                this._applied = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string linetype {
            get {
                return this._linetype;
            }
            set {
                this._linetype = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float linewidthScaleFactor {
            get {
                return this._linewidthScaleFactor;
            }
            set {
                this._linewidthScaleFactor = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("lineProperties")]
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
