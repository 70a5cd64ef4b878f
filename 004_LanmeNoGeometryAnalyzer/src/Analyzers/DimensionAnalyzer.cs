/*
 * For a search direction, gets from EdgeUtils the two points most distant along that direction
 * across the given faces, and returns one FaceAndReference for each. A point is tied to the first
 * direction-filtered planar face that contains it. If no such face is found, the point's edge
 * end-point reference is used instead. The result always holds two entries, point 1 first.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public class DimensionAnalyzer
    {
        public List<FaceAndReference> GetPriorityByDirection(Document doc, Transform t, List<Face> allFaces, List<PlanarFace> allFacesByDirection, XYZ searchDirection)
        {
            List<FaceAndReference> _resultPriorityByDirection = new List<FaceAndReference>();

            EdgeUtils.GetMostDistantPointsByDirection(doc, allFaces, searchDirection, t, out PointAndItem mostDistantPoint1, out PointAndItem mostDistantPoint2);

            // Before the face test, each point is mapped back through the inverse transform with a
            // 0.0001 tolerance, so it is compared in the faces' own coordinates. Find returns null
            // when no face matches.
            var Point1OnFace = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x, ConvertEdgeP(mostDistantPoint1.Point, t), 0.0001));
            var Point2OnFace = allFacesByDirection.Find(x => PointUtils.IsPointOnFace(x, ConvertEdgeP(mostDistantPoint2.Point, t), 0.0001));

            if (Point1OnFace != null)
                _resultPriorityByDirection.Add(new FaceAndReference(Point1OnFace, t));
            else
                _resultPriorityByDirection.Add(new FaceAndReference(mostDistantPoint1.GetEndPointReference(), mostDistantPoint1, null));
            if (Point2OnFace != null)
                _resultPriorityByDirection.Add(new FaceAndReference(Point2OnFace, t));
            else
                _resultPriorityByDirection.Add(new FaceAndReference(mostDistantPoint2.GetEndPointReference(), mostDistantPoint2, null));

            return _resultPriorityByDirection;
        }
        /// <summary>
        /// A null transform means the points are already in face space and are returned unchanged.
        /// </summary>
        public XYZ ConvertEdgeP(XYZ p, Transform t)
        {
            if (t != null)
                return t.Inverse.OfPoint(p);
            else
                return p;
        }
    }
}
