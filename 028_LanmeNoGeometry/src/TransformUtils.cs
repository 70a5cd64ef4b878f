/*
 * Builds, compares and applies Revit transforms for points, lines, planes, curve collections and
 * whole elements, and finds the instance transform of an element's geometry. Most helpers call
 * Transform.OfPoint or OfVector and catch failures, returning null, identity or the input instead
 * of throwing. The plane-alignment family composes one rotation per axis: each step rotates the
 * remaining vectors by the earlier rotations before working out its own axis and angle. The result
 * is the later rotation multiplied by the earlier one, so the earlier rotation is applied first.
 * RotateToXYPlane and RotateToXYZPlane apply those same rotations to an element in its document
 * and regenerate after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

using LanmeNo.Utilities;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// Stateless extension and helper methods; nothing is cached between calls, so each call works
    /// only from its arguments.
    /// </summary>
    public static class TransformUtils
    {
        /// <summary>
        /// Rotates the point by angle (radians) about the axis through origin; any exception from
        /// building or applying the rotation yields null.
        /// </summary>
        public static XYZ GetPointRotated(this XYZ point, XYZ origin, XYZ axis, double angle)
        {
            try
            {
                return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(axis, angle, origin).OfPoint(point);
            }
            catch(Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Maps a local point into the transform's frame by hand: the result is X·BasisX + Y·BasisY
        /// + Z·BasisZ + Origin. For example, point (1,2,0) with BasisX (0,1,0), BasisY (-1,0,0),
        /// BasisZ (0,0,1) and Origin (10,0,0) gives x = 0 − 2 + 0 + 10 = 8, y = 1 + 0 + 0 + 0 = 1
        /// and z = 0, which is (8,1,0).
        /// </summary>
        public static XYZ GetBasis(XYZ point, Autodesk.Revit.DB.Transform transform)
        {
            double xx = point.X;
            double yy = point.Y;
            double zz = point.Z;

            double x = 0;
            double y = 0;
            double z = 0;

            XYZ basisX = transform.BasisX;
            XYZ basisY = transform.BasisY;
            XYZ basisZ = transform.BasisZ;
            XYZ origin = transform.Origin;

            x = xx * basisX.X + yy * basisY.X + zz * basisZ.X + origin.X;
            y = xx * basisX.Y + yy * basisY.Y + zz * basisZ.Y + origin.Y;
            z = xx * basisX.Z + yy * basisY.Z + zz * basisZ.Z + origin.Z;


            return new XYZ(x, y, z);
        }

        /// <summary>
        /// Transforms both end points and builds a new bound line between them; the input line is
        /// not changed, and any exception yields null.
        /// </summary>
        public static Line GetLineTransformed(Transform transform, Line line)
        {
            try
            {
                XYZ p1 = LineUtils.GetEndPoint(line, 0);
                XYZ p2 = LineUtils.GetEndPoint(line, 1);

                XYZ startPoint = transform.OfPoint(p1);
                XYZ endPoint = transform.OfPoint(p2);

                return LineUtils.NewLineBound(startPoint, endPoint);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Like GetLineTransformed, but each transformed end point is flattened to z = 0. A
        /// vertical line therefore collapses to a single point, and any exception while building
        /// the result yields null.
        /// </summary>
        public static Line GetLineTransformedResetZ(Transform transform, Line line)
        {
            try
            {
                XYZ p1 = LineUtils.GetEndPoint(line, 0);
                XYZ p2 = LineUtils.GetEndPoint(line, 1);

                XYZ startPoint = PointUtils.GetXYZWithZ(transform.OfPoint(p1), 0);
                XYZ endPoint = PointUtils.GetXYZWithZ(transform.OfPoint(p2), 0);

                return LineUtils.NewLineBound(startPoint, endPoint);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Extension form of OfPoint that returns null instead of throwing.
        /// </summary>
        public static XYZ GetPointTransformed(this Transform transform, XYZ point)
        {
            try
            {
                return transform.OfPoint(point);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Walks the element's geometry and returns the transform of the first GeometryInstance
        /// that has one, or null when none is found.
        /// </summary>
        public static Transform GetInstanceTransform(Element oElement)
        {
            GeometryElement geomElement = GeometryObjectUtils.GetGeometryElement(oElement, null, true, false, ViewDetailLevel.Fine, null);
            if(geomElement != null && geomElement != null)
            {
                foreach(GeometryObject geomObj in geomElement)
                {
                    if (geomObj != null && geomObj is GeometryInstance)
                    {
                        GeometryInstance instance = geomObj as GeometryInstance;
                        if (instance != null && instance.Transform != null)
                            return instance.Transform;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetInstanceTransform, but returns only the origin of that first instance
        /// transform, or null.
        /// </summary>
        public static XYZ GetInstanceTransformOrigin(Element oElement)
        {
            GeometryElement geomElement = GeometryObjectUtils.GetGeometryElement(oElement, null, true, false, ViewDetailLevel.Fine, null);
            if (geomElement != null && geomElement != null)
            {
                foreach (GeometryObject geomObj in geomElement)
                {
                    if (geomObj != null && geomObj is GeometryInstance)
                    {
                        GeometryInstance instance = geomObj as GeometryInstance;
                        if (instance != null && instance.Transform != null)
                            return instance.Transform.Origin;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies trans1, then trans2, then trans3 to each end point. There is no try/catch here,
        /// so a null transform or a failed line creation throws to the caller.
        /// </summary>
        public static Line TransformLine(Autodesk.Revit.ApplicationServices.Application oApplication, Line line, Transform trans1, Transform trans2, Transform trans3)
        {
            XYZ endPoint;
            XYZ p1 = LineUtils.GetEndPoint(line, 0);
            XYZ startPoint = trans3.OfPoint(trans2.OfPoint(trans1.OfPoint(p1)));

            XYZ p2 = LineUtils.GetEndPoint(line, 1);
            endPoint = trans3.OfPoint(trans2.OfPoint(trans1.OfPoint(p2)));

            return LineUtils.NewLineBound(startPoint, endPoint);
        }

        /// <summary>
        /// Two transforms are equal when all three basis vectors match under VectorUtils'
        /// comparison. Origins are compared only when includeOriginToCompare is true. A null on
        /// either side, or any exception, gives false.
        /// </summary>
        public static bool IsTwoTransformsEqual(Autodesk.Revit.DB.Transform t1, Autodesk.Revit.DB.Transform t2, bool includeOriginToCompare = false)
        {
            try
            {
                if (t1 != null && t2 != null && VectorUtils.IsVectorsEqual(t1.BasisX, t2.BasisX)
                    && VectorUtils.IsVectorsEqual(t1.BasisY, t2.BasisY)
                    && VectorUtils.IsVectorsEqual(t1.BasisZ, t2.BasisZ))
                {
                    if (!includeOriginToCompare)
                        return true;
                    else if(PointUtils.IsTwoPointsEqual(t1.Origin, t2.Origin))
                        return true;
                }
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Returns a rotation about origin (world zero when null) that carries xVector onto the
        /// world X axis. The axis is X × xVector. When that is zero (xVector parallel to X), world
        /// Z is used instead, which still turns an opposite vector through π. Example: xVector =
        /// (0,1,0) gives axis (0,0,1). AngleOnPlaneTo from Y to X about +Z is 3π/2, and rotating Y
        /// by 3π/2 about Z lands on X.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXPlane(XYZ xVector, XYZ origin = null)
        {
            if (origin == null)
                origin = XYZ.Zero;

            XYZ normalRotateAroundXPlane = XYZ.BasisX.CrossProduct(xVector);
            normalRotateAroundXPlane = normalRotateAroundXPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundXPlane, XYZ.Zero))
                normalRotateAroundXPlane = XYZ.BasisZ;

            double angleRotateToXPlane = xVector.AngleOnPlaneTo(XYZ.BasisX, normalRotateAroundXPlane);

            // Only an angle equal to 0 under DoubleUtilities' tolerance short-circuits to
            // identity; other angles build a real rotation.
            if (DoubleUtilities.IsDoublesEqual(angleRotateToXPlane, 0)) // no rotation
                return Autodesk.Revit.DB.Transform.Identity;

            return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundXPlane, angleRotateToXPlane, origin);
        }

        /// <summary>
        /// Two-step alignment: first carry xVector onto X, then carry the rotated yVector onto Y.
        /// The second axis is Y × yVector, with X as the fallback when that is zero.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXYPlane(XYZ xVector, XYZ yVector, XYZ origin = null)
        {
            if (origin == null)
                origin = XYZ.Zero;

            XYZ normalRotateAroundXPlane = XYZ.BasisX.CrossProduct(xVector);
            normalRotateAroundXPlane = normalRotateAroundXPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundXPlane, XYZ.Zero))
                normalRotateAroundXPlane = XYZ.BasisZ;

            double angleRotateToXPlane = xVector.AngleOnPlaneTo(XYZ.BasisX, normalRotateAroundXPlane);

            // Unlike GetTransformToXPlane, this step is built even when the angle is zero, so the
            // composition below always has two factors.
            var transformToXPlane = Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundXPlane, angleRotateToXPlane, origin);

            // rotate xVector and yVector to XPlane
            xVector = transformToXPlane.OfVector(xVector);
            // yVector has to be expressed after the first rotation, otherwise the second angle
            // would be measured against where it was before X was aligned.
            yVector = transformToXPlane.OfVector(yVector);

            XYZ normalRotateAroundYPlane = XYZ.BasisY.CrossProduct(yVector);
            normalRotateAroundYPlane = normalRotateAroundYPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundYPlane, XYZ.Zero))
                normalRotateAroundYPlane = XYZ.BasisX;

            // The variable name is reused, but from here it holds the angle that brings the
            // rotated yVector onto Y.
            angleRotateToXPlane = yVector.AngleOnPlaneTo(XYZ.BasisY, normalRotateAroundYPlane);

            // Transform multiplication applies the right-hand factor first, so points are rotated
            // onto the X plane and then onto the Y plane.
            return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundYPlane, angleRotateToXPlane, origin) // 2. rotate to yPlane
                    * transformToXPlane;  // 1. rotate to xPlane
        }

        /// <summary>
        /// Aligns to the world axes by delegating to the general overload with BasisX, BasisY,
        /// BasisZ and the world origin.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXYZPlane(XYZ xVector, XYZ yVector, XYZ zVector)
        {
            return GetTransformToXYZPlane(xVector, yVector, zVector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);
        }

        /// <summary>
        /// Three-step alignment of the given frame onto the model axes: X and Y through
        /// GetTransformToXYPlane, then Z. Any exception gives Identity, so a caller cannot tell a
        /// failure from an already-aligned frame.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXYZPlane(XYZ xVector, XYZ yVector, XYZ zVector,
            XYZ xVectorOfModel, XYZ yVectorOfModel, XYZ zVectorOfModel, XYZ origin)
        {
            try
            {
                var transformToXYPlane = GetTransformToXYPlane(xVector, yVector, xVectorOfModel, yVectorOfModel, zVectorOfModel, origin);
                // zVector must first be moved by the X and Y rotations, so that the final angle
                // only corrects what is left over.
                zVector = transformToXYPlane.OfVector(zVector);
                XYZ normalRotateAroundZVector = zVectorOfModel.CrossProduct(zVector);
                normalRotateAroundZVector = normalRotateAroundZVector.Normalize();
                if (VectorUtils.IsVectorsEqual(normalRotateAroundZVector, XYZ.Zero))
                    normalRotateAroundZVector = xVectorOfModel;

                // The angle comes from AngleUtils.GetAngleOnPlane rather than AngleOnPlaneTo; the
                // rotation below uses it as it is returned.
                double angleToZVector = AngleUtils.GetAngleOnPlane(zVector, zVectorOfModel, normalRotateAroundZVector, false, false, false);
                return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundZVector, angleToZVector, origin) // 3. rotate to zPlane
                    * transformToXYPlane;
            }
            catch { }
            return Autodesk.Revit.DB.Transform.Identity;
        }

        /// <summary>
        /// Aligns xVector onto X, then the rotated zVector onto Z. The first rotation is built with
        /// a null origin and so pivots at world zero, while the second pivots at origin.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXZPlane(XYZ xVector, XYZ zVector, XYZ origin = null)
        {
            if (origin == null)
                origin = XYZ.Zero;

            var transformToXPlane = GetTransformToXPlane(xVector, null);

            zVector = transformToXPlane.OfVector(zVector);

            // The Z-step axis falls back to X when zVector is already parallel to Z after the
            // first rotation.
            XYZ normalRotateAroundZPlane = XYZ.BasisZ.CrossProduct(zVector);
            normalRotateAroundZPlane = normalRotateAroundZPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundZPlane, XYZ.Zero))
                normalRotateAroundZPlane = XYZ.BasisX;

            double angleRotateToZPlane = zVector.AngleOnPlaneTo(XYZ.BasisZ, normalRotateAroundZPlane);

            return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundZPlane, angleRotateToZPlane, origin) // 2. rotate to zPlane
                    * transformToXPlane;  // 1. rotate to xPlane
        }

        /// <summary>
        /// Rotates the element itself rather than returning a transform. Since it edits the
        /// document, it has to run inside an open transaction. The X and Y steps come from
        /// RotateToXYPlane, and the Z step follows here.
        /// </summary>
        public static void RotateToXYZPlane(Element element, XYZ xVector, XYZ yVector, XYZ zVector,
            XYZ xVectorOfModel, XYZ yVectorOfModel, XYZ zVectorOfModel, XYZ origin)
        {
            var transformToXYPlane = RotateToXYPlane(element, xVector, yVector, xVectorOfModel, yVectorOfModel, zVectorOfModel, origin);
            // The transform returned by RotateToXYPlane stands for the rotations already applied
            // to the element, so zVector is tracked into that rotated state before the last angle
            // is measured.
            zVector = transformToXYPlane.OfVector(zVector);
            XYZ normalRotateAroundZVector = zVectorOfModel.CrossProduct(zVector);
            normalRotateAroundZVector = normalRotateAroundZVector.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundZVector, XYZ.Zero))
                normalRotateAroundZVector = xVectorOfModel;

            double angleToZVector = zVector.AngleOnPlaneTo(zVectorOfModel, normalRotateAroundZVector);
            // Angles of 0 or 2π under tolerance leave the element unchanged, which avoids a no-op
            // edit and a regeneration.
            if (!DoubleUtilities.IsDoublesEqual(angleToZVector, 0) && !DoubleUtilities.IsDoublesEqual(angleToZVector, Math.PI * 2))
            {
                ElementTransformUtils.RotateElement(element.Document, element.Id,
                LineUtils.NewLineUnbound(origin, normalRotateAroundZVector), angleToZVector);
                // Regenerating keeps the element's geometry and location current for any code that
                // reads them after this call.
                element.Document.Regenerate();
            }

            // Composes the full three-step rotation in the same order as GetTransformToXYZPlane.
            Autodesk.Revit.DB.Transform t3 = Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundZVector, angleToZVector, origin) // 3. rotate to zPlane
                * transformToXYPlane;
        }

        /// <summary>
        /// Rotates the element about origin so that xVector lands on xVectorOfModel, then so that
        /// the rotated yVector lands on yVectorOfModel. It returns the combined rotation of the two
        /// steps. The element is edited between the steps, so an exception in the second step
        /// leaves the first rotation applied, and the method then returns null.
        /// </summary>
        public static Autodesk.Revit.DB.Transform RotateToXYPlane(Element element, XYZ xVector, XYZ yVector, 
            XYZ xVectorOfModel, XYZ yVectorOfModel, XYZ zVectorOfModel, XYZ origin)
        {
            try
            {
                // The fallback axis is zVectorOfModel when xVector is already parallel to the
                // model X axis, including the opposite direction.
                XYZ normalRotateAroundXPlane = xVectorOfModel.CrossProduct(xVector);
                normalRotateAroundXPlane = normalRotateAroundXPlane.Normalize();
                if (VectorUtils.IsVectorsEqual(normalRotateAroundXPlane, XYZ.Zero))
                    normalRotateAroundXPlane = zVectorOfModel;

                double angleRotateToXPlane = xVector.AngleOnPlaneTo(xVectorOfModel, normalRotateAroundXPlane);
                // The element is rotated only for angles that differ from 0 and 2π. The transform
                // built below still includes the angle, which for those values is effectively no
                // rotation.
                if (!DoubleUtilities.IsDoublesEqual(angleRotateToXPlane, 0) && !DoubleUtilities.IsDoublesEqual(angleRotateToXPlane, Math.PI * 2))
                {
                    ElementTransformUtils.RotateElement(element.Document, element.Id,
                    LineUtils.NewLineUnbound(origin, normalRotateAroundXPlane), angleRotateToXPlane);
                    // Regenerating after each rotation lets the next rotation act on the updated
                    // element.
                    element.Document.Regenerate();
                }

                // This mirrors the edit just made, so that yVector can be followed into the
                // element's new orientation.
                var transformToXPlane = Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundXPlane, angleRotateToXPlane, origin);

                // rotate yVector to XPlane
                yVector = transformToXPlane.OfVector(yVector);

                // The second axis comes from the model Y axis crossed with the rotated yVector,
                // and falls back to zVectorOfModel when the two are parallel.
                XYZ normalRotateAroundYPlane = yVectorOfModel.CrossProduct(yVector);
                normalRotateAroundYPlane = normalRotateAroundYPlane.Normalize();
                if (VectorUtils.IsVectorsEqual(normalRotateAroundYPlane, XYZ.Zero))
                    normalRotateAroundYPlane = zVectorOfModel;

                angleRotateToXPlane = yVector.AngleOnPlaneTo(yVectorOfModel, normalRotateAroundYPlane);
                if (!DoubleUtilities.IsDoublesEqual(angleRotateToXPlane, 0) && !DoubleUtilities.IsDoublesEqual(angleRotateToXPlane, Math.PI * 2))
                {
                    ElementTransformUtils.RotateElement(element.Document, element.Id,
                    LineUtils.NewLineUnbound(origin, normalRotateAroundYPlane), angleRotateToXPlane);
                    element.Document.Regenerate();
                }

                // Right-hand factor first: the returned transform replays step 1 and then step 2,
                // matching the order the element was rotated.
                return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundYPlane, angleRotateToXPlane, origin) // 2. rotate to yPlane
                        * transformToXPlane;  // 1. rotate to xPlane
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same computation as RotateToXYPlane without touching any element: it aligns xVector with
        /// xVectorOfModel, then the rotated yVector with yVectorOfModel, both about origin.
        /// zVectorOfModel is only the fallback axis when a cross product is zero.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetTransformToXYPlane(XYZ xVector, XYZ yVector,
            XYZ xVectorOfModel, XYZ yVectorOfModel, XYZ zVectorOfModel, XYZ origin)
        {
            XYZ normalRotateAroundXPlane = xVectorOfModel.CrossProduct(xVector);
            normalRotateAroundXPlane = normalRotateAroundXPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundXPlane, XYZ.Zero))
                normalRotateAroundXPlane = zVectorOfModel;

            double angleRotateToXPlane = xVector.AngleOnPlaneTo(xVectorOfModel, normalRotateAroundXPlane);
            var transformToXPlane = Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundXPlane, angleRotateToXPlane, origin);

            // rotate yVector to XPlane
            yVector = transformToXPlane.OfVector(yVector);

            XYZ normalRotateAroundYPlane = yVectorOfModel.CrossProduct(yVector);
            normalRotateAroundYPlane = normalRotateAroundYPlane.Normalize();
            if (VectorUtils.IsVectorsEqual(normalRotateAroundYPlane, XYZ.Zero))
                normalRotateAroundYPlane = zVectorOfModel;

            angleRotateToXPlane = yVector.AngleOnPlaneTo(yVectorOfModel, normalRotateAroundYPlane);

            return Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normalRotateAroundYPlane, angleRotateToXPlane, origin) // 2. rotate to yPlane
                    * transformToXPlane;  // 1. rotate to xPlane
        }

        /// <summary>
        /// The normal goes through OfVector, so translation does not shift it, while the origin
        /// goes through OfPoint and picks up the translation.
        /// </summary>
        public static Plane GetPlaneTransformed(Plane p, Transform linkedTransfom)
        {
            return PlaneUtils.NewPlane(linkedTransfom.OfVector(p.Normal), linkedTransfom.OfPoint(p.Origin));
        }

        // w.r.t gizmo-transform: Y is up, z is to camera, x is to right.
        
        public static Transform FromGizmoToFrontView(Transform gizmo)
        {
            // Each gizmo view starts from a fresh identity and only the bases are reassigned, so
            // the result's origin is zero and the gizmo's origin is not carried over.
            Transform frontView = Transform.Identity;

            frontView.BasisX = gizmo.BasisX;
            frontView.BasisY = gizmo.BasisZ;
            // Front view: X is kept, the gizmo's Z becomes the new Y, and the reversed gizmo Y
            // becomes the new Z.
            frontView.BasisZ = gizmo.BasisY.Negate();   // -Y to z
            return frontView;
        }

        public static Transform FromGizmoToBackView(Transform gizmo)
        {
            Transform backView = Transform.Identity;

            // Back view mirrors the front view: X is reversed, Y is taken from the gizmo Z, and Z
            // is the gizmo Y without negation.
            backView.BasisX = gizmo.BasisX.Negate();
            backView.BasisY = gizmo.BasisZ;
            backView.BasisZ = gizmo.BasisY; // y to z
            return backView;
        }

        public static Transform FromGizmoToTopView(Transform gizmo)
        {
            Transform topView = Transform.Identity;

            // Top view copies all three gizmo bases unchanged; only the origin is reset to zero.
            topView.BasisX = gizmo.BasisX;
            topView.BasisY = gizmo.BasisY;
            topView.BasisZ = gizmo.BasisZ;  // z to z
            return topView;
        }

        public static Transform FromGizmoToBottomView(Transform gizmo)
        {
            Transform bottomView = Transform.Identity;

            bottomView.BasisX = gizmo.BasisX;
            // Negating both Y and Z keeps the frame right-handed while flipping the view
            // direction.
            bottomView.BasisY = gizmo.BasisY.Negate();
            bottomView.BasisZ = gizmo.BasisZ.Negate(); // -Z to Z
            return bottomView;
        }

        public static Transform FromGizmoToLeftView(Transform gizmo)
        {
            Transform leftView = Transform.Identity;

            // Left and right views both take Y from the gizmo Z. They differ in the sign of the X
            // and Z they take from the gizmo Y and X.
            leftView.BasisX = gizmo.BasisY.Negate();
            leftView.BasisY = gizmo.BasisZ;
            leftView.BasisZ = gizmo.BasisX.Negate();    // -X to Z
            return leftView;
        }

        public static Transform FromGizmoToRightView(Transform gizmo)
        {
            Transform rightView = Transform.Identity;

            rightView.BasisX = gizmo.BasisY;
            rightView.BasisY = gizmo.BasisZ;
            rightView.BasisZ = gizmo.BasisX;    // x to z
            return rightView;
        }

        public static Transform FromGizmoToRightFlippedView(Transform gizmo)
        {
            Transform rightView = Transform.Identity;

            // Same bases as FromGizmoToLeftView.
            rightView.BasisX = gizmo.BasisY.Negate();
            rightView.BasisY = gizmo.BasisZ;
            rightView.BasisZ = gizmo.BasisX.Negate();    // -X to z
            return rightView;
        }

        
        /// <summary>
        /// Rotates the front frame half a turn about its Y: X and Z are both reversed and Y is
        /// kept.
        /// </summary>
        public static Transform FromFrontToBackView(Transform gizmo)
        {
            Transform transform = Transform.Identity;

            transform.BasisX = gizmo.BasisX.Negate();
            transform.BasisY = gizmo.BasisY;
            transform.BasisZ = gizmo.BasisZ.Negate();    // z to -z
            return transform;
        }

        // w.r.t front view
        public static Transform FromFrontToTopView(Transform gizmo)
        {
            Transform transform = Transform.Identity;

            // The front frame's up axis (Y) becomes the view direction (Z), and the reversed Z
            // becomes the new Y.
            transform.BasisX = gizmo.BasisX;
            transform.BasisY = gizmo.BasisZ.Negate();
            transform.BasisZ = gizmo.BasisY;    // y is (up) to z
            return transform;
        }

        public static Transform FromFrontToBottomView(Transform gizmo)
        {
            Transform transform = Transform.Identity;

            // Differs from FromFrontToTopView only in the negated Z.
            transform.BasisX = gizmo.BasisX;
            transform.BasisY = gizmo.BasisZ.Negate();
            transform.BasisZ = gizmo.BasisY.Negate();    //-y, with Z is -Y to -z
            return transform;
        }

        public static Transform FromFrontToLeftView(Transform gizmo)
        {
            Transform transform = Transform.Identity;

            // The front frame's Z becomes the new X and its reversed X becomes the new Z, with Y
            // kept as up.
            transform.BasisX = gizmo.BasisZ;
            transform.BasisY = gizmo.BasisY;
            transform.BasisZ = gizmo.BasisX.Negate();    // -x to -z
            return transform;
        }

        public static Transform FromFrontToRightView(Transform gizmo)
        {
            Transform transform = Transform.Identity;

            // Opposite to FromFrontToLeftView in X and Z, with Y kept.
            transform.BasisX = gizmo.BasisZ.Negate();
            transform.BasisY = gizmo.BasisY;
            transform.BasisZ = gizmo.BasisX;    // x to z
            return transform;
        }


        /// <summary>
        /// Returns a new list in the same order as the input. allPoints must not be null, because
        /// ForEach is called on it directly.
        /// </summary>
        public static List<XYZ> GetPointsTransformed(Transform transform, List<XYZ> allPoints)
        {
            List<XYZ> transformedPoints = new List<XYZ>();
            allPoints.ForEach(p => transformedPoints.Add(transform.OfPoint(p)));
            return transformedPoints;
        }

        /// <summary>
        /// Each curve is replaced by a transformed copy from CreateTransformed, and the input
        /// curves are left as they are. Input that CollectionUtils reports as empty yields an empty
        /// list, never null.
        /// </summary>
        public static List<Curve> GetCurvesTransformed(this IList<Curve> curves, Transform t)
        {
            List<Curve> res = new List<Curve>();
            if (!CollectionUtils.IsEmptyIList(curves))
            {
                res.AddRange(curves.Select(curve => { return curve.CreateTransformed(t); }));
            }
            return res;
        }

        /// <summary>
        /// Null or empty CurveArrays are dropped rather than kept as empty entries, so the output
        /// can be shorter than the input and positions may not line up.
        /// </summary>
        public static List<CurveArray> GetCurvesTransformed(List<CurveArray> curves, Transform t)
        {
            List<CurveArray> res = new List<CurveArray>();
            if (curves?.Count > 0)
            {
                foreach (CurveArray ny in curves)
                {
                    if (ny != null && ny.Size > 0)
                        res.Add(GetCurvesTransformed(ny, t));
                }
            }
            return res;
        }

        /// <summary>
        /// A null or empty input gives a new empty CurveArray; otherwise each curve is appended in
        /// iteration order as a transformed copy.
        /// </summary>
        public static CurveArray GetCurvesTransformed(CurveArray curves, Transform t)
        {
            CurveArray newCurves = new CurveArray();
            if (curves != null && curves.Size > 0)
            {
                foreach (Curve c in curves)
                {
                    newCurves.Append(c.CreateTransformed(t));
                }
            }
            return newCurves;
        }

        /// <summary>
        /// Rotates only the three basis vectors of input through appliedTransform's OfVector. The
        /// new transform starts from an identity copy, so its origin is zero and neither input's
        /// nor appliedTransform's origin is kept. A null on either side returns input unchanged.
        /// </summary>
        public static Transform TransformTransform(Transform input, Transform appliedTransform)
        {
            if (input != null && appliedTransform != null)
            {
                return new Transform(Transform.Identity)
                {
                    BasisX = appliedTransform.OfVector(input.BasisX),
                    BasisY = appliedTransform.OfVector(input.BasisY),
                    BasisZ = appliedTransform.OfVector(input.BasisZ),
                };
            }
            return input;
        }

        public static XYZ TransformPointByProjectLocation(XYZ point, Document doc,
            bool inverseTransform)
        {
            try
            {
                // Reads the project position at the internal origin and builds survey placement
                // from it: a rotation about Z by its Angle, then a translation by EastWest,
                // NorthSouth and Elevation.
                ProjectPosition projectPosition = LocationUtils.GetProjectPositionForPoint(doc, XYZ.Zero);

                Autodesk.Revit.DB.Transform trans1 = Autodesk.Revit.DB.Transform.CreateRotationAtPoint(
                    XYZ.BasisZ, projectPosition.Angle, XYZ.Zero);
                Autodesk.Revit.DB.Transform trans2 = Autodesk.Revit.DB.Transform.CreateTranslation(
                    new XYZ(projectPosition.EastWest, projectPosition.NorthSouth, projectPosition.Elevation));

                // trans2.Multiply(trans1) rotates first and translates second. The inverse undoes
                // them in the reverse order, so inverseTransform maps shared coordinates back to
                // internal ones.
                Autodesk.Revit.DB.Transform finalTrans = trans2.Multiply(trans1);

                if (inverseTransform)
                    return finalTrans.Inverse.OfPoint(point);
                return finalTrans.OfPoint(point);
            }
            catch { }
            // On any failure the point comes back unchanged, so callers cannot tell a failure from
            // a zero offset.
            return point;
        }

        /// <summary>
        /// Returns the transform of the first GeometryInstance in the DirectShape's geometry. It
        /// returns null for a null shape, for geometry without an instance, or on any exception.
        /// </summary>
        public static Transform GetTransformForDirectShape(DirectShape ds)
        {
            try
            {
                if (ds != null)
                {
                    GeometryElement geomElement = GeometryObjectUtils.GetGeometryElement(ds, null, true, false, ViewDetailLevel.Fine, null);
                    if (geomElement != null)
                    {
                        foreach (GeometryObject geomObj in geomElement)
                        {
                            if (geomObj is GeometryInstance)
                                return (geomObj as GeometryInstance).Transform;
                        }
                    }
                }
            }
            catch 
            { }
            return null;
        }
    }
}
