/*
 * Pairs a face with the transform that places it in the model, or, where no face was found, an
 * edge end point's reference with the point it came from. The face's own reference is kept for
 * dimensioning.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.DataClasses
{
    public class FaceAndReference
    {
        public FaceAndReference(Face face, Transform t)
        {
            Face = face;
            T = t;
            Reference = face?.Reference;
        }

        public FaceAndReference(Reference reference, PointAndItem point, Transform t)
        {
            Reference = reference;
            Point = point;
            T = t;
        }

        public Face Face { get; set; }

        public Transform T { get; set; }

        public Reference Reference { get; set; }

        public PointAndItem Point { get; set; }
    }
}
