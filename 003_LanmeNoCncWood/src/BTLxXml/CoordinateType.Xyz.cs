namespace BTLxXml {
    // The coordinate as a Revit point/vector, as the layer export reads a transformation's axes
    public partial class CoordinateType {
        public Autodesk.Revit.DB.XYZ GetXYZ() {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
    }
}
