/*
 * Checks whether two nogging beams touch or overlap by building a four-point box for each from its
 * location curve, face offsets and height, then comparing the boxes. GetElementBox supplies the
 * boxes, Draw places an axis-aligned bounding box of each into the document and refreshes the
 * active view, and IsElementsTouchingBySides combines the two. Any exception along the way is
 * swallowed, so a failure reads as not touching.
 */
using Autodesk.Revit.DB;
using LanmeNo.WorkshopDrawings.Dimensioning.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays {
    public class ElementAreTouchingSides {
        private readonly FrameVectorBase _fv;

        public ElementAreTouchingSides(FrameVectorBase fv) {
            _fv = fv;
        }

        /// <summary>
        /// Both boxes are drawn in the first nogging's transform. The pair counts as touching when
        /// the boxes intersect or the reported gap is 0.0001 or less.
        /// </summary>
        public bool IsElementsTouchingBySides(FamilyInstance nogging, FamilyInstance otherNogging){
            try{
                PointsAndTransform boxPoints = GetElementBox(nogging);
                PointsAndTransform boxPointsOther = GetElementBox(otherNogging);

                Draw(boxPoints, boxPoints.T, nogging.Document);
                Draw(boxPointsOther, boxPoints.T, nogging.Document);
                double distance = 0;
                const double tolerance = 0.0001;
                if ( boxPointsOther.IsIntersecting(boxPoints, out distance) || DoubleUtilities.IsLessOrEqual(distance, tolerance) ) {
                    return true;
                }
            } catch ( Exception ) { }

            return false;
        }

        /// <summary>
        /// Transforms the points, takes their minimum and maximum corners and draws that box.
        /// Errors are ignored so that drawing never stops the check.
        /// </summary>
        private void Draw(PointsAndTransform plateBox, Transform t, Document doc) {
            try {
                List<XYZ> transformedPoints = plateBox.GetTransformedPoints(t);
                Outline outline = new Outline(
                    PointUtils.GetXYZMinFromMany(transformedPoints.ToArray()),
                    PointUtils.GetXYZMaxFromMany(transformedPoints.ToArray()));
                BoundingBoxXYZ bb = new BoundingBoxXYZ() {
                    Min = outline.MinimumPoint,
                    Max = outline.MaximumPoint
                };
                DrawUtils.DrawBoundingBox(doc, bb);
                DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
            } catch ( Exception ) { }
        }

        /// <summary>
        /// Pushes the start point across the wall along FacingOrientation by the behind and
        /// in-front face offsets. Pushes the end point half the beam height each way along the
        /// cross product of curve direction and facing. The box frame uses the curve direction, the
        /// facing and the shared normal from _fv. Returns null if any step throws.
        /// </summary>
        private PointsAndTransform GetElementBox(FamilyInstance beam){
            try{
                Curve curve = LocationUtils.GetLocationCurveCurve(beam);
                XYZ vector = VectorUtils.GetVectorOfCurve(curve);
                XYZ point1 = CurveUtils.GetEndPoint(curve, 0);
                XYZ point2 = CurveUtils.GetEndPoint(curve, 1);
                double linkOffsetBehindWallSurface = 0;
                double linkOffsetInFrontOfTheWallSurface = 0;
                double beamH = 0;
                XYZ localFacing = XYZ.Zero;
                XYZ normalTest = XYZ.Zero;
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out linkOffsetBehindWallSurface, out linkOffsetInFrontOfTheWallSurface);
                beamH = FramingBeamUtils.GetH(beam);
                localFacing = beam.FacingOrientation;
                normalTest = vector.CrossProduct(localFacing);

                return new PointsAndTransform(new List<XYZ>() {
                    point1 + localFacing * linkOffsetBehindWallSurface,
                    point1 + localFacing.Negate() * linkOffsetInFrontOfTheWallSurface,
                    point2 + normalTest * beamH/2,
                    point2 + normalTest.Negate() * beamH/2 },
                    curve,
                    new FrameVectorBase(){LeftToRight = vector, BottomToTop = localFacing, Normal = _fv.Normal });
            } catch ( Exception ) { }
            return null;
        }
    }
}
