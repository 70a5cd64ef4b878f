/*
 * The nail spacing of a nailing contour, in millimetres: BtlxCutsManager sets it from the layer's
 * nailing configuration and the BTL writer reads it (0 means its default spacing).
 */
namespace BTLxXml {
    public partial class NailContourType {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValue(0D)]
        public double Spacing { get; set; }
    }
}
