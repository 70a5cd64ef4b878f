/*
 * PointsAndTransform for a member's box: the box's frame is placed at the member's location curve.
 * T brings that frame onto the XY plane, with its origin at the curve's start, so that boxes of
 * several members can be compared in one member's frame (ElementAreTouchingSides).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public partial class PointsAndTransform
    {
        public PointsAndTransform(List<XYZ> points, Curve curve, FrameVectorBase fvInModel)
            : this(points, fvInModel)
        {
            T = TransformUtils.GetTransformToXYPlane(fvInModel.LeftToRight, fvInModel.BottomToTop, curve?.GetEndPoint(0));
        }
    }
}
