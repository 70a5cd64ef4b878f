namespace BTLxXml_11 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ComposedTexture3D : X3DTexture3DNode {

        private System.Collections.Generic.List<object> _items;

        private containerFieldChoicesX3DTexture3DNode _containerField;

        public ComposedTexture3D() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = containerFieldChoicesX3DTexture3DNode.texture;
        }

        [System.Xml.Serialization.XmlElementAttribute("ImageTexture", typeof(ImageTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture", typeof(PixelTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture3DNode.texture)]
        public containerFieldChoicesX3DTexture3DNode containerField {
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
    public abstract class X3DTexture3DNode : X3DTextureNode {

        private object _item;

        private bool _repeatS;

        private bool _repeatT;

        private bool _repeatR;

        public X3DTexture3DNode() {
            this._repeatS = false;
            this._repeatT = false;
            this._repeatR = false;
        }

        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureProperties", typeof(TextureProperties), Order = 0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool repeatS {
            get {
                return this._repeatS;
            }
            set {
                this._repeatS = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool repeatT {
            get {
                return this._repeatT;
            }
            set {
                this._repeatT = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool repeatR {
            get {
                return this._repeatR;
            }
            set {
                this._repeatR = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ImageTexture3D : X3DTexture3DNode {

        private System.Collections.Generic.List<string> _url;

        private containerFieldChoicesX3DTexture3DNode _containerField;

        public ImageTexture3D() {
            this._url = new System.Collections.Generic.List<string>();
            this._containerField = containerFieldChoicesX3DTexture3DNode.texture;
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
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture3DNode.texture)]
        public containerFieldChoicesX3DTexture3DNode containerField {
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
    public class PixelTexture3D : X3DTexture3DNode {

        private string _image;

        private containerFieldChoicesX3DTexture3DNode _containerField;

        public PixelTexture3D() {
            this._image = "0 0 0 0";
            this._containerField = containerFieldChoicesX3DTexture3DNode.texture;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 0")]
        public string image {
            get {
                return this._image;
            }
            set {
                this._image = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture3DNode.texture)]
        public containerFieldChoicesX3DTexture3DNode containerField {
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
    public class TextureTransformMatrix3D : X3DTextureTransformNode {

        private string _matrix;

        private string _containerField;

        public TextureTransformMatrix3D() {
            this._matrix = "1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1";
            this._containerField = "textureTransform";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1")]
        public string matrix {
            get {
                return this._matrix;
            }
            set {
                this._matrix = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("textureTransform")]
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
    public class TextureTransform3D : X3DTextureTransformNode {

        private string _center;

        private string _rotation;

        private string _scale;

        private string _translation;

        private string _containerField;

        public TextureTransform3D() {
            this._center = "0 0 0";
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._translation = "0 0 0";
            this._containerField = "textureTransform";
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string scale {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("textureTransform")]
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
    public class OrthoViewpoint : X3DViewpointNode {

        private string _centerOfRotation;

        private string _fieldOfView;

        private string _position;

        private string _containerField;

        public OrthoViewpoint() {
            this._centerOfRotation = "0 0 0";
            this._fieldOfView = "-1 -1 1 1";
            this._position = "0 0 10";
            this._containerField = "children";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string centerOfRotation {
            get {
                return this._centerOfRotation;
            }
            set {
                this._centerOfRotation = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 1 1")]
        public string fieldOfView {
            get {
                return this._fieldOfView;
            }
            set {
                this._fieldOfView = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 10")]
        public string position {
            get {
                return this._position;
            }
            set {
                this._position = value;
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
    public class ViewpointGroup : X3DChildNode {

        private System.Collections.Generic.List<object> _items;

        private string _center;

        private string _description;

        private bool _displayed;

        private bool _retainUserOffsets;

        private string _size;

        private string _containerField;

        public ViewpointGroup() {
            this._items = new System.Collections.Generic.List<object>();
            this._center = "0 0 0";
            this._displayed = true;
            this._retainUserOffsets = false;
            this._size = "0 0 0";
            this._containerField = "children";
        }

        [System.Xml.Serialization.XmlElementAttribute("GeoViewpoint", typeof(GeoViewpoint), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("OrthoViewpoint", typeof(OrthoViewpoint), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Viewpoint", typeof(Viewpoint), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ViewpointGroup", typeof(ViewpointGroup), Order = 0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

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
        public bool displayed {
            get {
                return this._displayed;
            }
            set {
                this._displayed = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string size {
            get {
                return this._size;
            }
            set {
                this._size = value;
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
    public class Viewport : X3DViewportNode {

        private string _clipBoundary;

        private string _containerField;

        public Viewport() {
            this._clipBoundary = "0 1 0 1";
            this._containerField = "viewport";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 1")]
        public string clipBoundary {
            get {
                return this._clipBoundary;
            }
            set {
                this._clipBoundary = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("viewport")]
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
    public class X3DViewportNode : X3DGroupingNode {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class Layout : X3DLayoutNode {

        private layoutAlignChoices _align;

        private string _offset;

        private layoutUnitsChoices _offsetUnits;

        private layoutScaleModeChoices _scaleMode;

        private string _size;

        private layoutUnitsChoices _sizeUnits;

        private string _containerField;

        public Layout() {
            this._align = layoutAlignChoices.CENTERCENTER;
            this._offset = "0 0";
            this._offsetUnits = layoutUnitsChoices.WORLDWORLD;
            this._scaleMode = layoutScaleModeChoices.NONENONE;
            this._size = "1 1";
            this._sizeUnits = layoutUnitsChoices.WORLDWORLD;
            this._containerField = "layout";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(layoutAlignChoices.CENTERCENTER)]
        public layoutAlignChoices align {
            get {
                return this._align;
            }
            set {
                this._align = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string offset {
            get {
                return this._offset;
            }
            set {
                this._offset = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(layoutUnitsChoices.WORLDWORLD)]
        public layoutUnitsChoices offsetUnits {
            get {
                return this._offsetUnits;
            }
            set {
                this._offsetUnits = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(layoutScaleModeChoices.NONENONE)]
        public layoutScaleModeChoices scaleMode {
            get {
                return this._scaleMode;
            }
            set {
                this._scaleMode = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1")]
        public string size {
            get {
                return this._size;
            }
            set {
                this._size = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(layoutUnitsChoices.WORLDWORLD)]
        public layoutUnitsChoices sizeUnits {
            get {
                return this._sizeUnits;
            }
            set {
                this._sizeUnits = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("layout")]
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
    public abstract class X3DLayoutNode : X3DChildNode {
    }

    public class LayoutLayer : X3DLayerNode {
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LayoutLayer))]
    public abstract class X3DLayerNode : X3DNode {

        public X3DLayerNode() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ScreenGroup : X3DGroupingNode {

        private string _containerField;

        public ScreenGroup() {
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
    public class BallJoint : X3DRigidJointNode {

        private string _anchorPoint;

        private string _containerField;

        public BallJoint() {
            this._anchorPoint = "0 0 0";
            this._containerField = "joints";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string anchorPoint {
            get {
                return this._anchorPoint;
            }
            set {
                this._anchorPoint = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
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
    public abstract class X3DRigidJointNode : X3DNode {

        private System.Collections.Generic.List<object> _items;

        private System.Collections.Generic.List<string> _forceOutput;
        
        public X3DRigidJointNode() {
            this._forceOutput = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._forceOutput = new System.Collections.Generic.List<string>();
            this._forceOutput.Add("\"NONE\"");
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RigidBody", typeof(RigidBody), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> forceOutput {
            get {
                return this._forceOutput;
            }
            set {
                this._forceOutput = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class RigidBody : X3DNode {

        private System.Collections.Generic.List<object> _items;

        private float _angularDampingFactor;

        private string _angularVelocity;

        private bool _autoDamp;

        private bool _autoDisable;

        private string _centerOfMass;

        private float _disableAngularSpeed;

        private float _disableLinearSpeed;

        private double _disableTime;

        private bool _enabled;

        private string _finiteRotationAxis;

        private bool _fixed;

        private string _forces;

        private string _inertia;

        private float _linearDampingFactor;

        private string _linearVelocity;

        private float _mass;

        private string _position;

        private string _orientation;

        private string _torques;

        private bool _useFiniteRotation;

        private bool _useGlobalGravity;

        private RigidBodyContainerField _containerField;

        public RigidBody() {
            this._items = new System.Collections.Generic.List<object>();
            this._angularDampingFactor = 0.001F;
            this._angularVelocity = "0 0 0";
            this._autoDamp = false;
            this._autoDisable = false;
            this._centerOfMass = "0 0 0";
            this._disableAngularSpeed = 0F;
            this._disableLinearSpeed = 0F;
            this._disableTime = 0;
            this._enabled = true;
            this._finiteRotationAxis = "0 1 0";
            this._fixed = false;
            this._inertia = "1 0 0 0 1 0 0 0 1";
            this._linearDampingFactor = 0.001F;
            this._linearVelocity = "0 0 0";
            this._mass = 1F;
            this._position = "0 0 0";
            this._orientation = "0 0 1 0";
            this._useFiniteRotation = false;
            this._useGlobalGravity = true;
            this._containerField = RigidBodyContainerField.bodies;
        }

        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableOffset", typeof(CollidableOffset), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableShape", typeof(CollidableShape), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order = 0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.001")]
        public float angularDampingFactor {
            get {
                return this._angularDampingFactor;
            }
            set {
                this._angularDampingFactor = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string angularVelocity {
            get {
                return this._angularVelocity;
            }
            set {
                this._angularVelocity = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool autoDamp {
            get {
                return this._autoDamp;
            }
            set {
                this._autoDamp = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool autoDisable {
            get {
                return this._autoDisable;
            }
            set {
                this._autoDisable = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string centerOfMass {
            get {
                return this._centerOfMass;
            }
            set {
                this._centerOfMass = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float disableAngularSpeed {
            get {
                return this._disableAngularSpeed;
            }
            set {
                this._disableAngularSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float disableLinearSpeed {
            get {
                return this._disableLinearSpeed;
            }
            set {
                this._disableLinearSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double disableTime {
            get {
                return this._disableTime;
            }
            set {
                this._disableTime = value;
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
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string finiteRotationAxis {
            get {
                return this._finiteRotationAxis;
            }
            set {
                this._finiteRotationAxis = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @fixed {
            get {
                return this._fixed;
            }
            set {
                this._fixed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string forces {
            get {
                return this._forces;
            }
            set {
                this._forces = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 0 0 0 1 0 0 0 1")]
        public string inertia {
            get {
                return this._inertia;
            }
            set {
                this._inertia = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.001")]
        public float linearDampingFactor {
            get {
                return this._linearDampingFactor;
            }
            set {
                this._linearDampingFactor = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string linearVelocity {
            get {
                return this._linearVelocity;
            }
            set {
                this._linearVelocity = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float mass {
            get {
                return this._mass;
            }
            set {
                this._mass = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string position {
            get {
                return this._position;
            }
            set {
                this._position = value;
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
        public string torques {
            get {
                return this._torques;
            }
            set {
                this._torques = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool useFiniteRotation {
            get {
                return this._useFiniteRotation;
            }
            set {
                this._useFiniteRotation = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool useGlobalGravity {
            get {
                return this._useGlobalGravity;
            }
            set {
                this._useGlobalGravity = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(RigidBodyContainerField.bodies)]
        public RigidBodyContainerField containerField {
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
    public class CollidableOffset : X3DNBodyCollidableNode {

        private object _item;
        
        private string _containerField;
        
        public CollidableOffset() {
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CollidableOffset", typeof(CollidableOffset), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableShape", typeof(CollidableShape), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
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
