namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class AlignmentType {
        
        private LocationType _location;
        
        private EndType _endtype;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LocationType Location {
            get {
                return _location;
            }
            set {
                _location = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EndType Endtype {
            get {
                return _endtype;
            }
            set {
                _endtype = value;
            }
        }
    }
    

    public class Appearance : X3DAppearanceNode {
        
        private string _containerField;
        
        public Appearance() {
            this._containerField = "appearance";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("appearance")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    public abstract class X3DAppearanceNode : X3DNode {
        
        public X3DAppearanceNode() {
        }
    }
    
    public class Arc2D : X3DGeometryNode {
        
        private float _radius;
        
        private float _startAngle;
        
        private float _endAngle;
        
        private string _containerField;
        
        public Arc2D() {
            this._radius = 1F;
            this._startAngle = 0F;
            this._endAngle = 1.570796F;
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float radius {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float startAngle {
            get {
                return this._startAngle;
            }
            set {
                this._startAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1.570796")]
        public float endAngle {
            get {
                return this._endAngle;
            }
            set {
                this._endAngle = value;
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
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DParametricGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DNurbsSurfaceGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DComposedGeometryNode))]
    public abstract class X3DGeometryNode : X3DNode {
        
        public X3DGeometryNode() {
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DGeometricPropertyNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DVertexAttributeNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTextureCoordinateNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DNormalNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DCoordinateNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DColorNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DParametricGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DNurbsSurfaceGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DComposedGeometryNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DAppearanceChildNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTextureNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTexture2DNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DEnvironmentTextureNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DShaderNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DMaterialNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DAppearanceNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DChildNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DShapeNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DLightNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DInterpolatorNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DGroupingNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DBindableNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DViewpointNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DBackgroundNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DMetadataObject))]
    public abstract class X3DNode {
        
        public X3DNode() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class ArcClose2D : X3DGeometryNode {
        
        private float _radius;

        private float _startAngle;

        private float _endAngle;

        private closureTypeChoices _closureType;

        private bool _solid;

        private string _containerField;

        public ArcClose2D() {
            this._radius = 1F;
            this._startAngle = 0F;
            this._endAngle = 1.570796F;
            this._closureType = closureTypeChoices.PIE;
            this._solid = false;
            this._containerField = "geometry";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float radius {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float startAngle {
            get {
                return this._startAngle;
            }
            set {
                this._startAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1.570796")]
        public float endAngle {
            get {
                return this._endAngle;
            }
            set {
                this._endAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(closureTypeChoices.PIE)]
        public closureTypeChoices closureType {
            get {
                return this._closureType;
            }
            set {
                this._closureType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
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
    
    public class AudioClip : X3DSoundSourceNode {
        
        private System.Collections.Generic.List<string> _url;
        
        private containerFieldChoicesAudioClip _containerField;
        
        public AudioClip() {
            this._url = new System.Collections.Generic.List<string>();
            this._containerField = containerFieldChoicesAudioClip.source;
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
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesAudioClip.source)]
        public containerFieldChoicesAudioClip containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    public abstract class X3DSoundSourceNode : X3DTimeDependentNode {
        
        private string _description;
        
        private float _pitch;
        
        public X3DSoundSourceNode() {
            this._pitch = 1F;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float pitch {
            get {
                return this._pitch;
            }
            set {
                this._pitch = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DSoundSourceNode))]
    public abstract class X3DTimeDependentNode : X3DChildNode {
        
        private bool _loop;
        
        private double _pauseTime;
        
        private double _resumeTime;
        
        private double _startTime;
        
        private double _stopTime;
        
        public X3DTimeDependentNode() {
            this._loop = false;
            this._pauseTime = 0D;
            this._resumeTime = 0D;
            this._startTime = 0D;
            this._stopTime = 0D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool loop {
            get {
                return this._loop;
            }
            set {
                this._loop = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double pauseTime {
            get {
                return this._pauseTime;
            }
            set {
                this._pauseTime = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double resumeTime {
            get {
                return this._resumeTime;
            }
            set {
                this._resumeTime = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double startTime {
            get {
                return this._startTime;
            }
            set {
                this._startTime = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double stopTime {
            get {
                return this._stopTime;
            }
            set {
                this._stopTime = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTimeDependentNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DSoundSourceNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DShapeNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DLightNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DInterpolatorNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DGroupingNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DBindableNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DViewpointNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DBackgroundNode))]
    public abstract class X3DChildNode : X3DNode {
        
        public X3DChildNode() {
        }
    }
    
    public abstract class X3DShapeNode : X3DChildNode {
        
        public X3DShapeNode() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Background : X3DBackgroundNode {
        
        private System.Collections.Generic.List<string> _backUrl;
        
        private System.Collections.Generic.List<string> _bottomUrl;

        private System.Collections.Generic.List<string> _frontUrl;

        private System.Collections.Generic.List<string> _leftUrl;

        private System.Collections.Generic.List<string> _rightUrl;

        private System.Collections.Generic.List<string> _topUrl;

        private string _containerField;

        public Background() {
            this._topUrl = new System.Collections.Generic.List<string>();
            this._rightUrl = new System.Collections.Generic.List<string>();
            this._leftUrl = new System.Collections.Generic.List<string>();
            this._frontUrl = new System.Collections.Generic.List<string>();
            this._bottomUrl = new System.Collections.Generic.List<string>();
            this._backUrl = new System.Collections.Generic.List<string>();
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> backUrl {
            get {
                return this._backUrl;
            }
            set {
                this._backUrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> bottomUrl {
            get {
                return this._bottomUrl;
            }
            set {
                this._bottomUrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> frontUrl {
            get {
                return this._frontUrl;
            }
            set {
                this._frontUrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> leftUrl {
            get {
                return this._leftUrl;
            }
            set {
                this._leftUrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> rightUrl {
            get {
                return this._rightUrl;
            }
            set {
                this._rightUrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> topUrl {
            get {
                return this._topUrl;
            }
            set {
                this._topUrl = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DBackgroundNode : X3DBindableNode {
        
        private string _groundAngle;
        
        private string _groundColor;
        
        private string _skyAngle;
        
        private string _skyColor;
        
        private float _transparency;

        public X3DBackgroundNode() {
            this._skyColor = "0 0 0";
            this._transparency = 0F;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string groundAngle {
            get {
                return this._groundAngle;
            }
            set {
                this._groundAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string groundColor {
            get {
                return this._groundColor;
            }
            set {
                this._groundColor = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string skyAngle {
            get {
                return this._skyAngle;
            }
            set {
                this._skyAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string skyColor {
            get {
                return this._skyColor;
            }
            set {
                this._skyColor = value;
            }
        }
        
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
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DViewpointNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DBackgroundNode))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DBindableNode : X3DChildNode {

        protected X3DBindableNode() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DViewpointNode : X3DBindableNode {
        
        private string _description;
        
        private bool _jump;
        
        private string _orientation;
        
        private bool _retainUserOffsets;
        
        public X3DViewpointNode() {
            this._jump = true;
            this._orientation = "0 0 1 0";
            this._retainUserOffsets = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool jump {
            get {
                return this._jump;
            }
            set {
                this._jump = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool retainUserOffsets {
            get {
                return this._retainUserOffsets;
            }
            set {
                this._retainUserOffsets = value;
            }
        }
    }

    public class Billboard : X3DGroupingNode {
        
        private string _axisOfRotation;
        
        private string _containerField;
        
        public Billboard() {
            this._axisOfRotation = "0 1 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string axisOfRotation {
            get {
                return this._axisOfRotation;
            }
            set {
                this._axisOfRotation = value;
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
    
    public abstract class X3DGroupingNode : X3DChildNode {
        
        public X3DGroupingNode() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class BooleanFilter : X3DChildNode {
        
        private string _containerField;

        public BooleanFilter() {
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
    public partial class BooleanSequencer : X3DSequencerNode {
        
        private string _keyValue;
        
        private string _containerField;
        
        public BooleanSequencer() {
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DSequencerNode : X3DChildNode {
        
        private string _key;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            get {
                return this._key;
            }
            set {
                this._key = value;
            }
        }
        
        protected X3DSequencerNode() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class BooleanToggle : X3DChildNode {
        
        private bool _toggle;
        
        private string _containerField;
        
        public BooleanToggle() {
            this._toggle = false;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool toggle {
            get {
                return this._toggle;
            }
            set {
                this._toggle = value;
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
    public partial class BooleanTrigger : X3DTriggerNode {
        
        private string _containerField;
        
        public BooleanTrigger() {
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DTriggerNode : X3DChildNode {
        
        protected X3DTriggerNode() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Box : X3DGeometryNode {
        
        private string _size;
        
        private bool _solid;
        
        private string _containerField;
        
        public Box() {
            this._size = "2 2 2";
            this._solid = true;
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("2 2 2")]
        public string size {
            get {
                return this._size;
            }
            set {
                this._size = value;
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
}
