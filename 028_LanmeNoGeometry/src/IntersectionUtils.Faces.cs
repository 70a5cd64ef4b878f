/*
 * The points where a line crosses the faces of an element, each with its face, as the smart-details
 * hosts (008) ask when they look for the farthest face along a searching line.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>
        /// Every point where the line crosses a face of the element, in model coordinates, with the face
        /// (and the transform of the instance it lies in). Faces are read with the options given, or the
        /// default ones when null.
        /// </summary>
        public static List<FaceAndPoint> FindIntersectionsWithFaces(this Line line, Element element, Options options)
        {
            var result = new List<FaceAndPoint>();
            if (line == null || element == null)
                return result;
            var faces = options == null ? FaceUtils.GetFacesAndTransformAll(element) : element.GetFacesAll(options);
            foreach (var face in faces)
            {
                bool local = face.T != null && !face.T.IsIdentity;
                Curve searchLine = local ? line.CreateTransformed(face.T.Inverse) : line;
                foreach (XYZ point in GetIntersections(searchLine, face.Face))
                    result.Add(new FaceAndPoint(face, local ? face.T.OfPoint(point) : point));
            }
            return result;
        }
    }
}
