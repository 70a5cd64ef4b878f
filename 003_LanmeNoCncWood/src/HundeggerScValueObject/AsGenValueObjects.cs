namespace HundeggerScValueObject {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourType {
        
        private ParameterWorkPlaneType parameterWorkPlaneField;
        
        private ContourPointType contourPointField;
        
        private ParameterSpeedType parameterSpeedField;
        
        private object[] itemsField;
        
        private int referenceSideField;
        
        private double crossMeas1Field;
        
        private double crossMeas2Field;
        
        private double lengthMeasField;
        
        private double angleField;
        
        private double bevelField;

        private int toolIdField;

        private HHBooleanType displayWorkingPlaneField;
        
        private bool displayWorkingPlaneFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ParameterWorkPlaneType ParameterWorkPlane {
            get {
                return this.parameterWorkPlaneField;
            }
            set {
                this.parameterWorkPlaneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ContourPointType ContourPoint {
            get {
                return this.contourPointField;
            }
            set {
                this.contourPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public ParameterSpeedType ParameterSpeed {
            get {
                return this.parameterSpeedField;
            }
            set {
                this.parameterSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ContourArcAngle", typeof(ContourArcAngleType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ContourArcEndCenterPoint", typeof(ContourArcEndCenterPointType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ContourArcEndPoint", typeof(ContourArcEndPointType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ContourArcMidPoint", typeof(ContourArcMidPointType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ContourLine", typeof(ContourLineType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ContourPoint", typeof(ContourPointType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ParameterDepth", typeof(ParameterDepthType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ParameterRadiusCorrection", typeof(ParameterRadiusCorrectionType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("ParameterSpeed", typeof(ParameterSpeedType), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas1 {
            get {
                return this.crossMeas1Field;
            }
            set {
                this.crossMeas1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas2 {
            get {
                return this.crossMeas2Field;
            }
            set {
                this.crossMeas2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthMeas {
            get {
                return this.lengthMeasField;
            }
            set {
                this.lengthMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ToolId {
            get {
                return this.toolIdField;
            }
            set {
                this.toolIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HHBooleanType DisplayWorkingPlane {
            get {
                return this.displayWorkingPlaneField;
            }
            set {
                this.displayWorkingPlaneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayWorkingPlaneSpecified {
            get {
                return this.displayWorkingPlaneFieldSpecified;
            }
            set {
                this.displayWorkingPlaneFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ParameterWorkPlaneType {
        
        private double angleField;
        
        private double bevelField;
        
        private double pointXField;
        
        private bool pointXFieldSpecified;
        
        private double pointYField;
        
        private bool pointYFieldSpecified;
        
        private double pointZField;
        
        private bool pointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointX {
            get {
                return this.pointXField;
            }
            set {
                this.pointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointXSpecified {
            get {
                return this.pointXFieldSpecified;
            }
            set {
                this.pointXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointY {
            get {
                return this.pointYField;
            }
            set {
                this.pointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointYSpecified {
            get {
                return this.pointYFieldSpecified;
            }
            set {
                this.pointYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointZ {
            get {
                return this.pointZField;
            }
            set {
                this.pointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointZSpecified {
            get {
                return this.pointZFieldSpecified;
            }
            set {
                this.pointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourPointType {
        
        private double pointXField;
        
        private double pointYField;
        
        private double pointZField;
        
        private bool pointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointX {
            get {
                return this.pointXField;
            }
            set {
                this.pointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointY {
            get {
                return this.pointYField;
            }
            set {
                this.pointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointZ {
            get {
                return this.pointZField;
            }
            set {
                this.pointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointZSpecified {
            get {
                return this.pointZFieldSpecified;
            }
            set {
                this.pointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ParameterSpeedType {
        
        private int speedField;
        
        private double pointXField;
        
        private bool pointXFieldSpecified;
        
        private double pointYField;
        
        private bool pointYFieldSpecified;
        
        private double pointZField;
        
        private bool pointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointX {
            get {
                return this.pointXField;
            }
            set {
                this.pointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointXSpecified {
            get {
                return this.pointXFieldSpecified;
            }
            set {
                this.pointXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointY {
            get {
                return this.pointYField;
            }
            set {
                this.pointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointYSpecified {
            get {
                return this.pointYFieldSpecified;
            }
            set {
                this.pointYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointZ {
            get {
                return this.pointZField;
            }
            set {
                this.pointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointZSpecified {
            get {
                return this.pointZFieldSpecified;
            }
            set {
                this.pointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourArcAngleType {
        
        private double radiusField;
        
        private double startAngleField;
        
        private double arcAngleField;
        
        private RotationEnumerationType directionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartAngle {
            get {
                return this.startAngleField;
            }
            set {
                this.startAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ArcAngle {
            get {
                return this.arcAngleField;
            }
            set {
                this.arcAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RotationEnumerationType Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourArcEndCenterPointType {
        
        private double endPointXField;
        
        private double endPointYField;
        
        private double endPointZField;
        
        private double centerXField;
        
        private double centerYField;
        
        private RotationEnumerationType directionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointX {
            get {
                return this.endPointXField;
            }
            set {
                this.endPointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointY {
            get {
                return this.endPointYField;
            }
            set {
                this.endPointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointZ {
            get {
                return this.endPointZField;
            }
            set {
                this.endPointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CenterX {
            get {
                return this.centerXField;
            }
            set {
                this.centerXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CenterY {
            get {
                return this.centerYField;
            }
            set {
                this.centerYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RotationEnumerationType Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourArcEndPointType {
        
        private double radiusField;
        
        private double xValueField;
        
        private double yValueField;
        
        private double zValueField;
        
        private bool zValueFieldSpecified;
        
        private RotationEnumerationType directionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double XValue {
            get {
                return this.xValueField;
            }
            set {
                this.xValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double YValue {
            get {
                return this.yValueField;
            }
            set {
                this.yValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZValue {
            get {
                return this.zValueField;
            }
            set {
                this.zValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZValueSpecified {
            get {
                return this.zValueFieldSpecified;
            }
            set {
                this.zValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RotationEnumerationType Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourArcMidPointType {
        
        private double centerXField;
        
        private double centerYField;
        
        private double arcAngleField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CenterX {
            get {
                return this.centerXField;
            }
            set {
                this.centerXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CenterY {
            get {
                return this.centerYField;
            }
            set {
                this.centerYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ArcAngle {
            get {
                return this.arcAngleField;
            }
            set {
                this.arcAngleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContourLineType {
        
        private double endPointXField;
        
        private double endPointYField;
        
        private double endPointZField;
        
        private bool endPointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointX {
            get {
                return this.endPointXField;
            }
            set {
                this.endPointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointY {
            get {
                return this.endPointYField;
            }
            set {
                this.endPointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPointZ {
            get {
                return this.endPointZField;
            }
            set {
                this.endPointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndPointZSpecified {
            get {
                return this.endPointZFieldSpecified;
            }
            set {
                this.endPointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ParameterDepthType {
        
        private double depthField;
        
        private double pointXField;
        
        private bool pointXFieldSpecified;
        
        private double pointYField;
        
        private bool pointYFieldSpecified;
        
        private double pointZField;
        
        private bool pointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointX {
            get {
                return this.pointXField;
            }
            set {
                this.pointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointXSpecified {
            get {
                return this.pointXFieldSpecified;
            }
            set {
                this.pointXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointY {
            get {
                return this.pointYField;
            }
            set {
                this.pointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointYSpecified {
            get {
                return this.pointYFieldSpecified;
            }
            set {
                this.pointYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointZ {
            get {
                return this.pointZField;
            }
            set {
                this.pointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointZSpecified {
            get {
                return this.pointZFieldSpecified;
            }
            set {
                this.pointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ParameterRadiusCorrectionType {
        
        private RadiusCorrectionEnumerationType radiusOffsetField;
        
        private double offsetField;
        
        private double pointXField;
        
        private bool pointXFieldSpecified;
        
        private double pointYField;
        
        private bool pointYFieldSpecified;
        
        private double pointZField;
        
        private bool pointZFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RadiusCorrectionEnumerationType RadiusOffset {
            get {
                return this.radiusOffsetField;
            }
            set {
                this.radiusOffsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointX {
            get {
                return this.pointXField;
            }
            set {
                this.pointXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointXSpecified {
            get {
                return this.pointXFieldSpecified;
            }
            set {
                this.pointXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointY {
            get {
                return this.pointYField;
            }
            set {
                this.pointYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointYSpecified {
            get {
                return this.pointYFieldSpecified;
            }
            set {
                this.pointYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PointZ {
            get {
                return this.pointZField;
            }
            set {
                this.pointZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PointZSpecified {
            get {
                return this.pointZFieldSpecified;
            }
            set {
                this.pointZFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DimOffsetReferenceType {
        
        private DimOffsetReferenceEnumerationType refYField;
        
        private DimOffsetReferenceEnumerationType refZField;
        
        private int importantSideField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DimOffsetReferenceEnumerationType RefY {
            get {
                return this.refYField;
            }
            set {
                this.refYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DimOffsetReferenceEnumerationType RefZ {
            get {
                return this.refZField;
            }
            set {
                this.refZField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ImportantSide {
            get {
                return this.importantSideField;
            }
            set {
                this.importantSideField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DimOffsetValuesType {
        
        private double dimOff1Field;
        
        private double dimOff2Field;
        
        private double dimOff3Field;
        
        private double dimOff4Field;
        
        private int importantSideField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimOff1 {
            get {
                return this.dimOff1Field;
            }
            set {
                this.dimOff1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimOff2 {
            get {
                return this.dimOff2Field;
            }
            set {
                this.dimOff2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimOff3 {
            get {
                return this.dimOff3Field;
            }
            set {
                this.dimOff3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimOff4 {
            get {
                return this.dimOff4Field;
            }
            set {
                this.dimOff4Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ImportantSide {
            get {
                return this.importantSideField;
            }
            set {
                this.importantSideField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DovetailMortiseType {
        
        private int referenceSideField;

        private LanmeNo.GeometryAnalyzer.Enums.ReferenceEnumerationType referenceEdgeField;
        
        private double lengthMeasField;
        
        private double crossMeasField;
        
        private double rotationField;
        
        private double widthField;
        
        private double coneField;
        
        private double addDepthField;
        
        private double depthField;
        
        private double middlePlaneField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LanmeNo.GeometryAnalyzer.Enums.ReferenceEnumerationType ReferenceEdge {
            get {
                return this.referenceEdgeField;
            }
            set {
                this.referenceEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthMeas {
            get {
                return this.lengthMeasField;
            }
            set {
                this.lengthMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas {
            get {
                return this.crossMeasField;
            }
            set {
                this.crossMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rotation {
            get {
                return this.rotationField;
            }
            set {
                this.rotationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cone {
            get {
                return this.coneField;
            }
            set {
                this.coneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AddDepth {
            get {
                return this.addDepthField;
            }
            set {
                this.addDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MiddlePlane {
            get {
                return this.middlePlaneField;
            }
            set {
                this.middlePlaneField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DovetailTenonType {
        
        private PartEndEnumerationType orientationField;
        
        private int referenceSideField;
        
        private double lengthMeasField;
        
        private double crossMeasField;
        
        private double angleField;
        
        private double bevelField;
        
        private double rotationField;
        
        private double offsetField;
        
        private double lengthField;
        
        private double widthField;
        
        private double coneField;
        
        private double depthField;
        
        private double middlePlaneField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PartEndEnumerationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthMeas {
            get {
                return this.lengthMeasField;
            }
            set {
                this.lengthMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas {
            get {
                return this.crossMeasField;
            }
            set {
                this.crossMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rotation {
            get {
                return this.rotationField;
            }
            set {
                this.rotationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cone {
            get {
                return this.coneField;
            }
            set {
                this.coneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MiddlePlane {
            get {
                return this.middlePlaneField;
            }
            set {
                this.middlePlaneField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DrillingType {
        
        private int referenceSideField;
        
        private double drillDiamField;
        
        private double countersinkDiamField;
        
        private double angleField;
        
        private double bevelField;
        
        private double lengthMeasField;
        
        private double crossMeas1Field;
        
        private double crossMeas2Field;
        
        private double holeDepthField;
        
        private double countersinkDepthField;
        
        private HHBooleanType splinterFreeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DrillDiam {
            get {
                return this.drillDiamField;
            }
            set {
                this.drillDiamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CountersinkDiam {
            get {
                return this.countersinkDiamField;
            }
            set {
                this.countersinkDiamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthMeas {
            get {
                return this.lengthMeasField;
            }
            set {
                this.lengthMeasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas1 {
            get {
                return this.crossMeas1Field;
            }
            set {
                this.crossMeas1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas2 {
            get {
                return this.crossMeas2Field;
            }
            set {
                this.crossMeas2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HoleDepth {
            get {
                return this.holeDepthField;
            }
            set {
                this.holeDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CountersinkDepth {
            get {
                return this.countersinkDepthField;
            }
            set {
                this.countersinkDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HHBooleanType SplinterFree {
            get {
                return this.splinterFreeField;
            }
            set {
                this.splinterFreeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HipRidgeCutType {
        
        private int referenceSideField;
        
        private double angle1Field;
        
        private double angle2Field;
        
        private double hipHeightField;
        
        private double crossMeasField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide {
            get {
                return this.referenceSideField;
            }
            set {
                this.referenceSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle1 {
            get {
                return this.angle1Field;
            }
            set {
                this.angle1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle2 {
            get {
                return this.angle2Field;
            }
            set {
                this.angle2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HipHeight {
            get {
                return this.hipHeightField;
            }
            set {
                this.hipHeightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas {
            get {
                return this.crossMeasField;
            }
            set {
                this.crossMeasField = value;
            }
        }
    }
}
