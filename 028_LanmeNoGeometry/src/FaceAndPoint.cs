/*
 * Holds a wrapped face together with a point; both constructors store the same fields and differ
 * only in argument order.
 */
namespace LanmeNo.Geometry
{
    using Autodesk.Revit.DB;

    public class FaceAndPoint
    {
        public FaceAndTransfom Face;
        public XYZ Point;

        public FaceAndPoint(FaceAndTransfom face, XYZ point)
        {
            this.Face = face;
            this.Point = point;
        }

        public FaceAndPoint(XYZ point, FaceAndTransfom face)
        {
            this.Face = face;
            this.Point = point;
        }
    }
}
