namespace BTLxXml {
    
    // A contour point (start, end or on-arc point of a contour segment): its X, Y and Z as CoordinateType carries them
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PointType : CoordinateType {
    }
}
