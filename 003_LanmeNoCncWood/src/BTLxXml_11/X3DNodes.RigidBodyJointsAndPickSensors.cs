namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class RigidBodyCollection : X3DChildNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private bool _autoDisable;
        
        private float _constantForceMix;
        
        private float _contactSurfaceThickness;
        
        private float _disableAngularSpeed;
        
        private float _disableLinearSpeed;
        
        private double _disableTime;
        
        private bool _enabled;
        
        private float _errorCorrection;
        
        private string _gravity;
        
        private string _iterations;
        
        private float _maxCorrectionSpeed;
        
        private bool _preferAccuracy;
        
        private string _containerField;
        
        public RigidBodyCollection() {
            this._items = new System.Collections.Generic.List<object>();
            this._autoDisable = false;
            this._constantForceMix = 0.0001F;
            this._contactSurfaceThickness = 0F;
            this._disableAngularSpeed = 0F;
            this._disableLinearSpeed = 0F;
            this._disableTime = 0D;
            this._enabled = true;
            this._errorCorrection = 0.8F;
            this._gravity = "0 -9.8 0";
            this._iterations = "10";
            this._maxCorrectionSpeed = -1F;
            this._preferAccuracy = false;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BallJoint", typeof(BallJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CollisionCollection", typeof(CollisionCollection), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoubleAxisHingeJoint", typeof(DoubleAxisHingeJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MotorJoint", typeof(MotorJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RigidBody", typeof(RigidBody), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SingleAxisHingeJoint", typeof(SingleAxisHingeJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SliderJoint", typeof(SliderJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("UniversalJoint", typeof(UniversalJoint), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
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
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.0001")]
        public float constantForceMix {
            get {
                return this._constantForceMix;
            }
            set {
                this._constantForceMix = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float contactSurfaceThickness {
            get {
                return this._contactSurfaceThickness;
            }
            set {
                this._contactSurfaceThickness = value;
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
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float errorCorrection {
            get {
                return this._errorCorrection;
            }
            set {
                this._errorCorrection = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 -9.8 0")]
        public string gravity {
            get {
                return this._gravity;
            }
            set {
                this._gravity = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("10")]
        public string iterations {
            get {
                return this._iterations;
            }
            set {
                this._iterations = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-1")]
        public float maxCorrectionSpeed {
            get {
                return this._maxCorrectionSpeed;
            }
            set {
                this._maxCorrectionSpeed = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool preferAccuracy {
            get {
                return this._preferAccuracy;
            }
            set {
                this._preferAccuracy = value;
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
    public class SingleAxisHingeJoint : X3DRigidJointNode {
        
        private string _anchorPoint;
        
        private string _axis;
        
        private float _maxAngle;
        
        private float _minAngle;
        
        private float _stopBounce;
        
        private float _stopErrorCorrection;
        
        private string _containerField;
        
        public SingleAxisHingeJoint() {
            this._anchorPoint = "0 0 0";
            this._axis = "0 0 0";
            this._maxAngle = 3.141593F;
            this._minAngle = -3.141593F;
            this._stopBounce = 0F;
            this._stopErrorCorrection = 0.8F;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis {
            get {
                return this._axis;
            }
            set {
                this._axis = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "3.141593")]
        public float maxAngle {
            get {
                return this._maxAngle;
            }
            set {
                this._maxAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.141593")]
        public float minAngle {
            get {
                return this._minAngle;
            }
            set {
                this._minAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stopBounce {
            get {
                return this._stopBounce;
            }
            set {
                this._stopBounce = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stopErrorCorrection {
            get {
                return this._stopErrorCorrection;
            }
            set {
                this._stopErrorCorrection = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class SliderJoint : X3DRigidJointNode {
        
        private string _axis;
        
        private float _maxSeparation;
        
        private float _minSeparation;
        
        private float _sliderForce;
        
        private float _stopBounce;
        
        private float _stopErrorCorrection;
        
        private string _containerField;
        
        public SliderJoint() {
            this._axis = "0 1 0";
            this._maxSeparation = 1F;
            this._minSeparation = 0F;
            this._sliderForce = 0F;
            this._stopBounce = 0F;
            this._stopErrorCorrection = 1F;
            this._containerField = "joints";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string axis {
            get {
                return this._axis;
            }
            set {
                this._axis = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float maxSeparation {
            get {
                return this._maxSeparation;
            }
            set {
                this._maxSeparation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float minSeparation {
            get {
                return this._minSeparation;
            }
            set {
                this._minSeparation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float sliderForce {
            get {
                return this._sliderForce;
            }
            set {
                this._sliderForce = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stopBounce {
            get {
                return this._stopBounce;
            }
            set {
                this._stopBounce = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float stopErrorCorrection {
            get {
                return this._stopErrorCorrection;
            }
            set {
                this._stopErrorCorrection = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class UniversalJoint : X3DRigidJointNode {
        
        private string _anchorPoint;
        
        private string _axis1;
        
        private string _axis2;
        
        private float _stop1Bounce;
        
        private float _stop1ErrorCorrection;
        
        private float _stop2Bounce;
        
        private float _stop2ErrorCorrection;
        
        private string _containerField;
        
        public UniversalJoint() {
            this._anchorPoint = "0 0 0";
            this._axis1 = "0 0 0";
            this._axis2 = "0 0 0";
            this._stop1Bounce = 0F;
            this._stop1ErrorCorrection = 0.8F;
            this._stop2Bounce = 0F;
            this._stop2ErrorCorrection = 0.8F;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis1 {
            get {
                return this._axis1;
            }
            set {
                this._axis1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis2 {
            get {
                return this._axis2;
            }
            set {
                this._axis2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop1Bounce {
            get {
                return this._stop1Bounce;
            }
            set {
                this._stop1Bounce = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop1ErrorCorrection {
            get {
                return this._stop1ErrorCorrection;
            }
            set {
                this._stop1ErrorCorrection = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop2Bounce {
            get {
                return this._stop2Bounce;
            }
            set {
                this._stop2Bounce = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop2ErrorCorrection {
            get {
                return this._stop2ErrorCorrection;
            }
            set {
                this._stop2ErrorCorrection = value;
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
    
    public class LinePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public LinePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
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
    
    public class LayoutGroup : X3DNode {
        
        public LayoutGroup() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PickableGroup : X3DGroupingNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private System.Collections.Generic.List<string> _objectType;
        
        private bool _pickable;
        
        private string _containerField;
        
        public PickableGroup() {
            this._objectType = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._objectType = new System.Collections.Generic.List<string>() {
                    "\"ALL\""};
            this._pickable = true;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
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
        public System.Collections.Generic.List<string> objectType {
            get {
                return this._objectType;
            }
            set {
                this._objectType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool pickable {
            get {
                return this._pickable;
            }
            set {
                this._pickable = value;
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
    
    public class PointPickSensor : X3DPickSensorNode {
        
        private PointSet _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public PointPickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._item = new PointSet();
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PointSet", Order=0)]
        public PointSet Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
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
    
    public class StaticGroup : X3DChildNode {
        
        public StaticGroup() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PrimitivePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public PrimitivePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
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
