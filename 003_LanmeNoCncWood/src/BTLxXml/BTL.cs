using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BTLxXml
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TriangleCutType : ProcessingType
    {

        private double startXField;

        private double startYField;

        private double startDepthField;

        private double normal1XField;

        private double normal1YField;

        private double normal1ZField;

        private double normal2XField;

        private double normal2YField;

        private double normal2ZField;

        public TriangleCutType()
        {
            this.startXField = 0d;
            this.startYField = 60d;
            this.startDepthField = 60d;
            this.normal1XField = 1d;
            this.normal1YField = 0d;
            this.normal1ZField = 0d;
            this.normal2XField = 1d;
            this.normal2YField = 0d;
            this.normal2ZField = 0d;
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(60)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(60)]
        public double StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(1)]
        public double Normal1X
        {
            get
            {
                return this.normal1XField;
            }
            set
            {
                this.normal1XField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Normal1Y
        {
            get
            {
                return this.normal1YField;
            }
            set
            {
                this.normal1YField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Normal1Z
        {
            get
            {
                return this.normal1ZField;
            }
            set
            {
                this.normal1ZField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(1)]
        public double Normal2X
        {
            get
            {
                return this.normal2XField;
            }
            set
            {
                this.normal2XField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Normal2Y
        {
            get
            {
                return this.normal2YField;
            }
            set
            {
                this.normal2YField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Normal2Z
        {
            get
            {
                return this.normal2ZField;
            }
            set
            {
                this.normal2ZField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SphereType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double startYField;

        private double startDepthField;

        private double lengthField;

        private double radiusField;

        private double startOffsetField;

        public SphereType()
        {
            this.startXField = 0d;
            this.startYField = 60d;
            this.startDepthField = 60d;
            this.lengthField = 50d;
            this.radiusField = 50d;
            this.startOffsetField = 0d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(60)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(60)]
        public double StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartOffset
        {
            get
            {
                return this.startOffsetField;
            }
            set
            {
                this.startOffsetField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileHeadType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private ProfileHeadTypeArc1 arc1Field;

        private ProfileArcType arc2Field;

        private double lapLengthField;

        private double lapHeightField;

        public ProfileHeadType()
        {
            this.startXField = 0d;
            this.lapLengthField = 10d;
            this.lapHeightField = 10d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        public ProfileHeadTypeArc1 Arc1
        {
            get
            {
                return this.arc1Field;
            }
            set
            {
                this.arc1Field = value;
            }
        }

        public ProfileArcType Arc2
        {
            get
            {
                return this.arc2Field;
            }
            set
            {
                this.arc2Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(10)]
        public double LapLength
        {
            get
            {
                return this.lapLengthField;
            }
            set
            {
                this.lapLengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(10)]
        public double LapHeight
        {
            get
            {
                return this.lapHeightField;
            }
            set
            {
                this.lapHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileHeadTypeArc1 : ProfileArcType
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileArcType
    {

        private object itemField;

        private ArcShapeType arcShapeField;

        private double lapLengthField;

        private double lapHeightField;

        private double displacementField;

        public ProfileArcType()
        {
            this.arcShapeField = ArcShapeType.convex;
            this.lapLengthField = 10d;
            this.lapHeightField = 10d;
            this.displacementField = 10d;
        }

        [System.Xml.Serialization.XmlElementAttribute("QuarterArc", typeof(ProfileArcTypeQuarterArc))]
        [System.Xml.Serialization.XmlElementAttribute("Segment", typeof(ProfileArcTypeSegment))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape
        {
            get
            {
                return this.arcShapeField;
            }
            set
            {
                this.arcShapeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public double LapLength
        {
            get
            {
                return this.lapLengthField;
            }
            set
            {
                this.lapLengthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public double LapHeight
        {
            get
            {
                return this.lapHeightField;
            }
            set
            {
                this.lapHeightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public double Displacement
        {
            get
            {
                return this.displacementField;
            }
            set
            {
                this.displacementField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileArcTypeQuarterArc
    {

        private double radiusField;

        public ProfileArcTypeQuarterArc()
        {
            this.radiusField = 50d;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileArcTypeSegment
    {

        private double lengthField;

        private double heightField;

        private double camberField;

        public ProfileArcTypeSegment()
        {
            this.lengthField = 50d;
            this.heightField = 50d;
            this.camberField = 50d;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public double Camber
        {
            get
            {
                return this.camberField;
            }
            set
            {
                this.camberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RoundArchType : ProcessingType
    {

        private double startXField;

        private double lengthField;

        private double camberField;

        private ArcShapeType arcShapeField;

        private PremillType premillField;

        public RoundArchType()
        {
            this.startXField = 0d;
            this.lengthField = 500d;
            this.camberField = 30d;
            this.arcShapeField = ArcShapeType.concave;
            this.premillField = PremillType.angular;
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(500)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(30)]
        public double Camber
        {
            get
            {
                return this.camberField;
            }
            set
            {
                this.camberField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.concave)]
        public ArcShapeType ArcShape
        {
            get
            {
                return this.arcShapeField;
            }
            set
            {
                this.arcShapeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill
        {
            get
            {
                return this.premillField;
            }
            set
            {
                this.premillField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileCamberedType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double lengthField;

        private double startDepthField;

        private double maxDepthField;

        private double minDepthField;

        private double endDepthField;

        private PremillType premillField;

        public ProfileCamberedType()
        {
            this.startXField = 0d;
            this.lengthField = 0d;
            this.startDepthField = 40d;
            this.maxDepthField = 60d;
            this.minDepthField = 10d;
            this.endDepthField = 40d;
            this.premillField = PremillType.angular;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(60)]
        public double MaxDepth
        {
            get
            {
                return this.maxDepthField;
            }
            set
            {
                this.maxDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(10)]
        public double MinDepth
        {
            get
            {
                return this.minDepthField;
            }
            set
            {
                this.minDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double EndDepth
        {
            get
            {
                return this.endDepthField;
            }
            set
            {
                this.endDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill
        {
            get
            {
                return this.premillField;
            }
            set
            {
                this.premillField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProfileFrontType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private ArcShapeType arcShapeField;

        private double depthField;

        private double startRotationField;

        private double rotation1Field;

        private double radius1Field;

        private double rotation2Field;

        private double radius2Field;

        public ProfileFrontType()
        {
            this.startXField = 0d;
            this.arcShapeField = ArcShapeType.convex;
            this.depthField = 0d;
            this.startRotationField = 0d;
            this.rotation1Field = 90d;
            this.radius1Field = 250d;
            this.rotation2Field = 90d;
            this.radius2Field = 250d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape
        {
            get
            {
                return this.arcShapeField;
            }
            set
            {
                this.arcShapeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Depth
        {
            get
            {
                return this.depthField;
            }
            set
            {
                this.depthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartRotation
        {
            get
            {
                return this.startRotationField;
            }
            set
            {
                this.startRotationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(90)]
        public double Rotation1
        {
            get
            {
                return this.rotation1Field;
            }
            set
            {
                this.rotation1Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(250)]
        public double Radius1
        {
            get
            {
                return this.radius1Field;
            }
            set
            {
                this.radius1Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(90)]
        public double Rotation2
        {
            get
            {
                return this.rotation2Field;
            }
            set
            {
                this.rotation2Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(250)]
        public double Radius2
        {
            get
            {
                return this.radius2Field;
            }
            set
            {
                this.radius2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StepJointNotchType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double startYField;

        private double strutInclinationField;

        private bool strutInclinationFieldSpecified;

        private BooleanType notchLimitedField;

        private double notchWidthField;

        private double stepDepthField;

        private double heelDepthField;

        private double strutHeightField;

        private StepShapeType stepShapeField;

        private BooleanType mortiseField;

        private double mortiseWidthField;

        private double mortiseHeightField;

        public StepJointNotchType()
        {
            this.startXField = 0d;
            this.startYField = 0d;
            this.notchLimitedField = BooleanType.no;
            this.notchWidthField = 20d;
            this.stepDepthField = 20d;
            this.heelDepthField = 20d;
            this.strutHeightField = 20d;
            this.stepShapeField = StepShapeType.@double;
            this.mortiseField = BooleanType.no;
            this.mortiseWidthField = 40d;
            this.mortiseHeightField = 40d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        public double StrutInclination
        {
            get
            {
                return this.strutInclinationField;
            }
            set
            {
                this.strutInclinationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StrutInclinationSpecified
        {
            get
            {
                return this.strutInclinationFieldSpecified;
            }
            set
            {
                this.strutInclinationFieldSpecified = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType NotchLimited
        {
            get
            {
                return this.notchLimitedField;
            }
            set
            {
                this.notchLimitedField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double NotchWidth
        {
            get
            {
                return this.notchWidthField;
            }
            set
            {
                this.notchWidthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double StepDepth
        {
            get
            {
                return this.stepDepthField;
            }
            set
            {
                this.stepDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double HeelDepth
        {
            get
            {
                return this.heelDepthField;
            }
            set
            {
                this.heelDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double StrutHeight
        {
            get
            {
                return this.strutHeightField;
            }
            set
            {
                this.strutHeightField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape
        {
            get
            {
                return this.stepShapeField;
            }
            set
            {
                this.stepShapeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Mortise
        {
            get
            {
                return this.mortiseField;
            }
            set
            {
                this.mortiseField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double MortiseWidth
        {
            get
            {
                return this.mortiseWidthField;
            }
            set
            {
                this.mortiseWidthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double MortiseHeight
        {
            get
            {
                return this.mortiseHeightField;
            }
            set
            {
                this.mortiseHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StepJointType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double strutInclinationField;

        private bool strutInclinationFieldSpecified;

        private double stepDepthField;

        private double heelDepthField;

        private StepShapeType stepShapeField;

        private BooleanType tenonField;

        private double tenonWidthField;

        private double tenonHeightField;

        public StepJointType()
        {
            this.startXField = 0d;
            this.stepDepthField = 20d;
            this.heelDepthField = 20d;
            this.stepShapeField = StepShapeType.@double;
            this.tenonField = BooleanType.no;
            this.tenonWidthField = 40d;
            this.tenonHeightField = 40d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        public double StrutInclination
        {
            get
            {
                return this.strutInclinationField;
            }
            set
            {
                this.strutInclinationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StrutInclinationSpecified
        {
            get
            {
                return this.strutInclinationFieldSpecified;
            }
            set
            {
                this.strutInclinationFieldSpecified = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double StepDepth
        {
            get
            {
                return this.stepDepthField;
            }
            set
            {
                this.stepDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double HeelDepth
        {
            get
            {
                return this.heelDepthField;
            }
            set
            {
                this.heelDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape
        {
            get
            {
                return this.stepShapeField;
            }
            set
            {
                this.stepShapeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Tenon
        {
            get
            {
                return this.tenonField;
            }
            set
            {
                this.tenonField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double TenonWidth
        {
            get
            {
                return this.tenonWidthField;
            }
            set
            {
                this.tenonWidthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(40)]
        public double TenonHeight
        {
            get
            {
                return this.tenonHeightField;
            }
            set
            {
                this.tenonHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ScarfJointType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double inclinationField;

        private bool inclinationFieldSpecified;

        private double lapLengthField;

        private double lapDepthField;

        private double lengthField;

        private double depthOppSideField;

        private ScarfShapeType scarfShapeField;

        private sbyte numDrillHoleField;

        private double drillHoleDiam1Field;

        private double drillHoleDiam2Field;

        public ScarfJointType()
        {
            this.startXField = 0d;
            this.lapLengthField = 100d;
            this.lapDepthField = 20d;
            this.lengthField = 200d;
            this.depthOppSideField = 20d;
            this.scarfShapeField = ScarfShapeType.refside;
            this.numDrillHoleField = ((sbyte)(0));
            this.drillHoleDiam1Field = 20d;
            this.drillHoleDiam2Field = 20d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        public double Inclination
        {
            get
            {
                return this.inclinationField;
            }
            set
            {
                this.inclinationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InclinationSpecified
        {
            get
            {
                return this.inclinationFieldSpecified;
            }
            set
            {
                this.inclinationFieldSpecified = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(100)]
        public double LapLength
        {
            get
            {
                return this.lapLengthField;
            }
            set
            {
                this.lapLengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double LapDepth
        {
            get
            {
                return this.lapDepthField;
            }
            set
            {
                this.lapDepthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(200)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DepthOppSide
        {
            get
            {
                return this.depthOppSideField;
            }
            set
            {
                this.depthOppSideField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(ScarfShapeType.refside)]
        public ScarfShapeType ScarfShape
        {
            get
            {
                return this.scarfShapeField;
            }
            set
            {
                this.scarfShapeField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole
        {
            get
            {
                return this.numDrillHoleField;
            }
            set
            {
                this.numDrillHoleField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DrillHoleDiam1
        {
            get
            {
                return this.drillHoleDiam1Field;
            }
            set
            {
                this.drillHoleDiam1Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DrillHoleDiam2
        {
            get
            {
                return this.drillHoleDiam2Field;
            }
            set
            {
                this.drillHoleDiam2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SimpleScarfType : ProcessingType
    {

        private OrientationType orientationField;

        private double startXField;

        private double lengthField;

        private double depthRefSideField;

        private double depthOppSideField;

        private sbyte numDrillHoleField;

        private double drillHoleDiam1Field;

        private double drillHoleDiam2Field;

        public SimpleScarfType()
        {
            this.startXField = 0d;
            this.lengthField = 200d;
            this.depthRefSideField = 20d;
            this.depthOppSideField = 20d;
            this.numDrillHoleField = ((sbyte)(0));
            this.drillHoleDiam1Field = 20d;
            this.drillHoleDiam2Field = 20d;
        }

        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(200)]
        public double Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DepthRefSide
        {
            get
            {
                return this.depthRefSideField;
            }
            set
            {
                this.depthRefSideField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DepthOppSide
        {
            get
            {
                return this.depthOppSideField;
            }
            set
            {
                this.depthOppSideField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole
        {
            get
            {
                return this.numDrillHoleField;
            }
            set
            {
                this.numDrillHoleField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DrillHoleDiam1
        {
            get
            {
                return this.drillHoleDiam1Field;
            }
            set
            {
                this.drillHoleDiam1Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(20)]
        public double DrillHoleDiam2
        {
            get
            {
                return this.drillHoleDiam2Field;
            }
            set
            {
                this.drillHoleDiam2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TextType : ProcessingType
    {

        private double startXField;

        private double startYField;

        private double angleField;

        private AlignmentVerticalType alignmentVerticalField;

        private AlignmentHorizontalType alignmentHorizontalField;

        private AlignmentHorizontalType alignmentMultilineField;

        private BooleanType stackedMarkingField;

        private BooleanType textHeightAutoField;

        private double textHeightField;

        private System.Collections.Generic.List<string> textField;

        [XmlIgnore]
        public BtlMarkingTextYesNo TextYesNo { get; set; } = BtlMarkingTextYesNo.Yes;

        [XmlIgnore]
        public BtlMarkingVerticalPosition VerticalPosition { get; set; } = BtlMarkingVerticalPosition.Center;
        
        [XmlIgnore]
        public BtlMarkingHorizontalPosition HorizontalPosition { get; set; } = BtlMarkingHorizontalPosition.Center;

        public TextType()
        {
            this.startXField = 0d;
            this.startYField = 0d;
            this.angleField = 0d;
            this.alignmentVerticalField = AlignmentVerticalType.bottom;
            this.alignmentHorizontalField = AlignmentHorizontalType.left;
            this.alignmentMultilineField = AlignmentHorizontalType.left;
            this.stackedMarkingField = BooleanType.no;
            this.textHeightAutoField = BooleanType.yes;
            this.textHeightField = 5d;
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(AlignmentVerticalType.bottom)]
        public AlignmentVerticalType AlignmentVertical
        {
            get
            {
                return this.alignmentVerticalField;
            }
            set
            {
                this.alignmentVerticalField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentHorizontal
        {
            get
            {
                return this.alignmentHorizontalField;
            }
            set
            {
                this.alignmentHorizontalField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentMultiline
        {
            get
            {
                return this.alignmentMultilineField;
            }
            set
            {
                this.alignmentMultilineField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StackedMarking
        {
            get
            {
                return this.stackedMarkingField;
            }
            set
            {
                this.stackedMarkingField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType TextHeightAuto
        {
            get
            {
                return this.textHeightAutoField;
            }
            set
            {
                this.textHeightAutoField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(5)]
        public double TextHeight
        {
            get
            {
                return this.textHeightField;
            }
            set
            {
                this.textHeightField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Text")]
        public System.Collections.Generic.List<string> Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [XmlIgnore]
        public double QuadrangleTextHeight { get; set; }

        [XmlIgnore]
        public double ReferenceSideCrossLenght { get; set; }

        [XmlIgnore]
        public bool RotatedAsOverllaping { get; set; }
    }
}
