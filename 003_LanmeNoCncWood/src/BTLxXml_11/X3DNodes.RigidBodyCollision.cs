using System.Xml.Serialization;

namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class CollidableShape : X3DNBodyCollidableNode
    {

        private object _item;

        private string _containerField;

        public CollidableShape()
        {
            this._containerField = "children";
        }

        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public abstract class X3DNBodyCollidableNode : X3DChildNode
    {

        private string _bboxCenter;

        private string _bboxSize;

        private bool _enabled;

        private string _rotation;

        private string _translation;

        public X3DNBodyCollidableNode()
        {
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._enabled = true;
            this._rotation = "0 0 1 0";
            this._translation = "0 0 0";
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter
        {
            get
            {
                return this._bboxCenter;
            }
            set
            {
                this._bboxCenter = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize
        {
            get
            {
                return this._bboxSize;
            }
            set
            {
                this._bboxSize = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation
        {
            get
            {
                return this._rotation;
            }
            set
            {
                this._rotation = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation
        {
            get
            {
                return this._translation;
            }
            set
            {
                this._translation = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class CollisionCollection : X3DNode
    {

        private System.Collections.Generic.List<object> _items;

        private System.Collections.Generic.List<string> _appliedParameters;

        private float _bounce;

        private bool _enabled;

        private string _frictionCoefficients;

        private float _minBounceSpeed;

        private string _slipFactors;

        private float _softnessConstantForceMix;

        private float _softnessErrorCorrection;

        private string _surfaceSpeed;

        private string _containerField;

        public CollisionCollection()
        {
            this._appliedParameters = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._appliedParameters = new System.Collections.Generic.List<string>() { "\"BOUNCE\"" };
            this._bounce = 0F;
            this._enabled = true;
            this._frictionCoefficients = "0 0";
            this._minBounceSpeed = 0.1F;
            this._slipFactors = "0 0";
            this._softnessConstantForceMix = 0.0001F;
            this._softnessErrorCorrection = 0.8F;
            this._surfaceSpeed = "0 0";
            this._containerField = "collider";
        }

        [System.Xml.Serialization.XmlElementAttribute("CollidableOffset", typeof(CollidableOffset), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableShape", typeof(CollidableShape), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollisionSpace", typeof(CollisionSpace), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> appliedParameters
        {
            get
            {
                return this._appliedParameters;
            }
            set
            {
                this._appliedParameters = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float bounce
        {
            get
            {
                return this._bounce;
            }
            set
            {
                this._bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string frictionCoefficients
        {
            get
            {
                return this._frictionCoefficients;
            }
            set
            {
                this._frictionCoefficients = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.1")]
        public float minBounceSpeed
        {
            get
            {
                return this._minBounceSpeed;
            }
            set
            {
                this._minBounceSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string slipFactors
        {
            get
            {
                return this._slipFactors;
            }
            set
            {
                this._slipFactors = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.0001")]
        public float softnessConstantForceMix
        {
            get
            {
                return this._softnessConstantForceMix;
            }
            set
            {
                this._softnessConstantForceMix = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float softnessErrorCorrection
        {
            get
            {
                return this._softnessErrorCorrection;
            }
            set
            {
                this._softnessErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string surfaceSpeed
        {
            get
            {
                return this._surfaceSpeed;
            }
            set
            {
                this._surfaceSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("collider")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class CollisionSpace : X3DNBodyCollisionSpaceNode
    {

        private System.Collections.Generic.List<object> _items;

        private bool _useGeometry;

        private string _containerField;

        public CollisionSpace()
        {
            this._items = new System.Collections.Generic.List<object>();
            this._useGeometry = false;
            this._containerField = "children";
        }

        [System.Xml.Serialization.XmlElementAttribute("CollidableOffset", typeof(CollidableOffset), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableShape", typeof(CollidableShape), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CollisionSpace", typeof(CollisionSpace), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool useGeometry
        {
            get
            {
                return this._useGeometry;
            }
            set
            {
                this._useGeometry = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public abstract class X3DNBodyCollisionSpaceNode : X3DNode
    {

        private string _bboxCenter;

        private string _bboxSize;

        private bool _enabled;

        public X3DNBodyCollisionSpaceNode()
        {
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._enabled = true;
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter
        {
            get
            {
                return this._bboxCenter;
            }
            set
            {
                this._bboxCenter = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize
        {
            get
            {
                return this._bboxSize;
            }
            set
            {
                this._bboxSize = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class CollisionSensor : X3DSensorNode
    {

        private object _item;

        private string _containerField;

        public CollisionSensor()
        {
            this._containerField = "children";
        }

        [System.Xml.Serialization.XmlElementAttribute("CollisionCollection", typeof(CollisionCollection), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class Contact : X3DNode
    {

        private RigidBody _rigidBody;

        private RigidBody _rigidBody1;

        private System.Collections.Generic.List<object> _items;

        private System.Collections.Generic.List<string> _appliedParameters;

        private float _bounce;

        private string _contactNormal;

        private float _depth;

        private string _frictionCoefficients;

        private string _frictionDirection;

        private float _minBounceSpeed;

        private string _position;

        private string _slipCoefficients;

        private float _softnessConstantForceMix;

        private float _softnessErrorCorrection;

        private string _surfaceSpeed;

        private string _containerField;

        public Contact()
        {
            this._appliedParameters = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._rigidBody1 = new RigidBody();
            this._rigidBody = new RigidBody();
            this._appliedParameters = new System.Collections.Generic.List<string>() { "\"BOUNCE\"" };
            this._bounce = 0F;
            this._contactNormal = "0 1 0";
            this._depth = 0F;
            this._frictionCoefficients = "0 0";
            this._frictionDirection = "0 1 0";
            this._minBounceSpeed = 0F;
            this._position = "0 0 0";
            this._slipCoefficients = "0 0";
            this._softnessConstantForceMix = 0.0001F;
            this._softnessErrorCorrection = 0.8F;
            this._surfaceSpeed = "0 0";
            this._containerField = "contacts";
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public RigidBody RigidBody
        {
            get
            {
                return this._rigidBody;
            }
            set
            {
                this._rigidBody = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RigidBody", Order = 1)]
        public RigidBody RigidBody1
        {
            get
            {
                return this._rigidBody1;
            }
            set
            {
                this._rigidBody1 = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CollidableOffset", typeof(CollidableOffset), Order = 2)]
        [System.Xml.Serialization.XmlElementAttribute("CollidableShape", typeof(CollidableShape), Order = 2)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 2)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> appliedParameters
        {
            get
            {
                return this._appliedParameters;
            }
            set
            {
                this._appliedParameters = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float bounce
        {
            get
            {
                return this._bounce;
            }
            set
            {
                this._bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string contactNormal
        {
            get
            {
                return this._contactNormal;
            }
            set
            {
                this._contactNormal = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float depth
        {
            get
            {
                return this._depth;
            }
            set
            {
                this._depth = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string frictionCoefficients
        {
            get
            {
                return this._frictionCoefficients;
            }
            set
            {
                this._frictionCoefficients = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string frictionDirection
        {
            get
            {
                return this._frictionDirection;
            }
            set
            {
                this._frictionDirection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float minBounceSpeed
        {
            get
            {
                return this._minBounceSpeed;
            }
            set
            {
                this._minBounceSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string slipCoefficients
        {
            get
            {
                return this._slipCoefficients;
            }
            set
            {
                this._slipCoefficients = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.0001")]
        public float softnessConstantForceMix
        {
            get
            {
                return this._softnessConstantForceMix;
            }
            set
            {
                this._softnessConstantForceMix = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float softnessErrorCorrection
        {
            get
            {
                return this._softnessErrorCorrection;
            }
            set
            {
                this._softnessErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string surfaceSpeed
        {
            get
            {
                return this._surfaceSpeed;
            }
            set
            {
                this._surfaceSpeed = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("contacts")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class DoubleAxisHingeJoint : X3DRigidJointNode
    {

        private string _anchorPoint;

        private string _axis1;

        private string _axis2;

        private float _desiredAngularVelocity1;

        private float _desiredAngularVelocity2;

        private float _maxAngle1;

        private float _maxTorque1;

        private float _maxTorque2;

        private float _minAngle1;

        private float _stop1Bounce;

        private float _stop1ConstantForceMix;

        private float _stop1ErrorCorrection;

        private float _suspensionErrorCorrection;

        private float _suspensionForce;

        private string _containerField;

        public DoubleAxisHingeJoint()
        {
            this._anchorPoint = "0 0 0";
            this._axis1 = "0 0 0";
            this._axis2 = "0 0 0";
            this._desiredAngularVelocity1 = 0F;
            this._desiredAngularVelocity2 = 0F;
            this._maxAngle1 = 3.141593F;
            this._maxTorque1 = 0F;
            this._maxTorque2 = 0F;
            this._minAngle1 = -3.141593F;
            this._stop1Bounce = 0F;
            this._stop1ConstantForceMix = 0.001F;
            this._stop1ErrorCorrection = 0.8F;
            this._suspensionErrorCorrection = 0.8F;
            this._suspensionForce = 0F;
            this._containerField = "joints";
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string anchorPoint
        {
            get
            {
                return this._anchorPoint;
            }
            set
            {
                this._anchorPoint = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis1
        {
            get
            {
                return this._axis1;
            }
            set
            {
                this._axis1 = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis2
        {
            get
            {
                return this._axis2;
            }
            set
            {
                this._axis2 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float desiredAngularVelocity1
        {
            get
            {
                return this._desiredAngularVelocity1;
            }
            set
            {
                this._desiredAngularVelocity1 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float desiredAngularVelocity2
        {
            get
            {
                return this._desiredAngularVelocity2;
            }
            set
            {
                this._desiredAngularVelocity2 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "3.141593")]
        public float maxAngle1
        {
            get
            {
                return this._maxAngle1;
            }
            set
            {
                this._maxAngle1 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float maxTorque1
        {
            get
            {
                return this._maxTorque1;
            }
            set
            {
                this._maxTorque1 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float maxTorque2
        {
            get
            {
                return this._maxTorque2;
            }
            set
            {
                this._maxTorque2 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.141593")]
        public float minAngle1
        {
            get
            {
                return this._minAngle1;
            }
            set
            {
                this._minAngle1 = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop1Bounce
        {
            get
            {
                return this._stop1Bounce;
            }
            set
            {
                this._stop1Bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.001")]
        public float stop1ConstantForceMix
        {
            get
            {
                return this._stop1ConstantForceMix;
            }
            set
            {
                this._stop1ConstantForceMix = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop1ErrorCorrection
        {
            get
            {
                return this._stop1ErrorCorrection;
            }
            set
            {
                this._stop1ErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float suspensionErrorCorrection
        {
            get
            {
                return this._suspensionErrorCorrection;
            }
            set
            {
                this._suspensionErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float suspensionForce
        {
            get
            {
                return this._suspensionForce;
            }
            set
            {
                this._suspensionForce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class MotorJoint : X3DRigidJointNode
    {

        private bool _autoCalc;

        private float _axis1Angle;

        private float _axis1Torque;

        private float _axis2Angle;

        private float _axis2Torque;

        private float _axis3Angle;

        private float _axis3Torque;

        private string _enabledAxes;

        private string _motor1Axis;

        private string _motor2Axis;

        private string _motor3Axis;

        private float _stop1Bounce;

        private float _stop1ErrorCorrection;

        private float _stop2Bounce;

        private float _stop2ErrorCorrection;

        private float _stop3Bounce;

        private float _stop3ErrorCorrection;

        private string _containerField;

        public MotorJoint()
        {
            this._autoCalc = false;
            this._axis1Angle = 0F;
            this._axis1Torque = 0F;
            this._axis2Angle = 0F;
            this._axis2Torque = 0F;
            this._axis3Angle = 0F;
            this._axis3Torque = 0F;
            this._enabledAxes = "1";
            this._motor1Axis = "0 0 0";
            this._motor2Axis = "0 0 0";
            this._motor3Axis = "0 0 0";
            this._stop1Bounce = 0F;
            this._stop1ErrorCorrection = 0.8F;
            this._stop2Bounce = 0F;
            this._stop2ErrorCorrection = 0.8F;
            this._stop3Bounce = 0F;
            this._stop3ErrorCorrection = 0.8F;
            this._containerField = "joints";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool autoCalc
        {
            get
            {
                return this._autoCalc;
            }
            set
            {
                this._autoCalc = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis1Angle
        {
            get
            {
                return this._axis1Angle;
            }
            set
            {
                this._axis1Angle = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis1Torque
        {
            get
            {
                return this._axis1Torque;
            }
            set
            {
                this._axis1Torque = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis2Angle
        {
            get
            {
                return this._axis2Angle;
            }
            set
            {
                this._axis2Angle = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis2Torque
        {
            get
            {
                return this._axis2Torque;
            }
            set
            {
                this._axis2Torque = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis3Angle
        {
            get
            {
                return this._axis3Angle;
            }
            set
            {
                this._axis3Angle = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float axis3Torque
        {
            get
            {
                return this._axis3Torque;
            }
            set
            {
                this._axis3Torque = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string enabledAxes
        {
            get
            {
                return this._enabledAxes;
            }
            set
            {
                this._enabledAxes = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string motor1Axis
        {
            get
            {
                return this._motor1Axis;
            }
            set
            {
                this._motor1Axis = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string motor2Axis
        {
            get
            {
                return this._motor2Axis;
            }
            set
            {
                this._motor2Axis = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string motor3Axis
        {
            get
            {
                return this._motor3Axis;
            }
            set
            {
                this._motor3Axis = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop1Bounce
        {
            get
            {
                return this._stop1Bounce;
            }
            set
            {
                this._stop1Bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop1ErrorCorrection
        {
            get
            {
                return this._stop1ErrorCorrection;
            }
            set
            {
                this._stop1ErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop2Bounce
        {
            get
            {
                return this._stop2Bounce;
            }
            set
            {
                this._stop2Bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop2ErrorCorrection
        {
            get
            {
                return this._stop2ErrorCorrection;
            }
            set
            {
                this._stop2ErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop3Bounce
        {
            get
            {
                return this._stop3Bounce;
            }
            set
            {
                this._stop3Bounce = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop3ErrorCorrection
        {
            get
            {
                return this._stop3ErrorCorrection;
            }
            set
            {
                this._stop3ErrorCorrection = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }
}
