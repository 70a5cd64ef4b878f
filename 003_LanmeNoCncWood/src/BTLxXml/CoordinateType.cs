/*
 * A point or direction held as X, Y and Z doubles, each written as an XML attribute. PointType
 * derives from it for contour points, and its other part turns it into a Revit XYZ.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CoordinateType {
        
        /// <summary>
        /// A double cannot be null, so each axis is always written, as 0 when it was never set.
        /// </summary>
        private double xField;
        
        private double yField;
        
        private double zField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
    }
}
