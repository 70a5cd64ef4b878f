namespace BTLxXml_11
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class BoundedPhysicsModel : X3DParticlePhysicsModelNode
    {
        
        private object _item;
        
        private string _containerField;
        
        public BoundedPhysicsModel()
        {
            this._containerField = "physics";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Arc2D", typeof(Arc2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ArcClose2D", typeof(ArcClose2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Circle2D", typeof(Circle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Disk2D", typeof(Disk2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ElevationGrid", typeof(ElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Extrusion", typeof(Extrusion), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoElevationGrid", typeof(GeoElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedQuadSet", typeof(IndexedQuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleFanSet", typeof(IndexedTriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleSet", typeof(IndexedTriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleStripSet", typeof(IndexedTriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PointSet", typeof(PointSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polyline2D", typeof(Polyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polypoint2D", typeof(Polypoint2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuadSet", typeof(QuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Rectangle2D", typeof(Rectangle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(Text), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleFanSet", typeof(TriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet", typeof(TriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet2D", typeof(TriangleSet2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleStripSet", typeof(TriangleStripSet), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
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
