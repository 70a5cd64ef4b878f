/*
 * Reads and rewrites the location curves of line-based Revit elements. Two getters return the
 * location curve adjusted by category: generic models are raised by their free host offset, and
 * structural framing endpoints are recomputed through BeamUtils, either generally or to the bottom
 * face. The editing helpers copy, move or split an element by assigning new bound Lines to its
 * LocationCurve, which changes the document and so needs an open transaction. Every method catches
 * its exceptions and returns null, false or nothing instead.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    public static class LocationExtensionUtils
    {
        public static Curve GetLocationCurveCurveRecalculated(this Element element)
        {
            try
            {
                // A null element throws here and is caught by the outer handler, so the result is
                // null.
                if (element.Category is null)
                {
                    return null;
                }
                Curve curve = LocationUtils.GetLocationCurveCurve(element);
                // For generic models the result is always a straight bound Line between the two
                // endpoints raised by the offset, even if the source curve was not a Line; for
                // example, start (0,0,10) with offset 2 becomes (0,0,12).
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        double offset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                        XYZ startPoint = CurveUtils.GetEndPoint(curve, 0);
                        XYZ endPoint = CurveUtils.GetEndPoint(curve, 1);

                        return LineUtils.NewLineBound(PointUtils.GetXYZWithZ(startPoint, startPoint.Z + offset), PointUtils.GetXYZWithZ(endPoint, endPoint.Z + offset));

                    }
                    catch
                    {
                    }
                }
                // If reading the offset or building the line fails, the empty catch lets control
                // fall through to this check and then to the plain curve.
                if (element.Category.Id.IntOrLong() == GlobalConstantsCategories.StructuralFraming)
                {
                    // Each endpoint is recalculated separately by BeamUtils, and the two are
                    // joined into a new straight Line.
                    XYZ startPointNew = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 0));
                    XYZ endPointNew = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 1));
                    return LineUtils.NewLineBound(startPointNew, endPointNew);
                }
                return curve;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Follows the same flow as GetLocationCurveCurveRecalculated, but accepts a null element
        /// through the null-conditional and moves framing endpoints to the bottom face instead.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculatedToBottom(this Element element)
        {
            try
            {
                if(element?.Category is null)
                {
                    return null;
                }
                Curve curve = LocationUtils.GetLocationCurveCurve(element);
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        double offset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                        XYZ startPoint = CurveUtils.GetEndPoint(curve, 0);
                        XYZ endPoint = CurveUtils.GetEndPoint(curve, 1);

                        return LineUtils.NewLineBound(PointUtils.GetXYZWithZ(startPoint, startPoint.Z + offset), PointUtils.GetXYZWithZ(endPoint, endPoint.Z + offset));

                    }
                    catch
                    {
                    }
                    
                }          
                if (element.Category.Id.IntOrLong() == GlobalConstantsCategories.StructuralFraming)
                {
                    XYZ startPointNew = BeamUtils.RecalculateBeamPointToBottomFace(element, CurveUtils.GetEndPoint(curve, 0));
                    XYZ endPointNew = BeamUtils.RecalculateBeamPointToBottomFace(element, CurveUtils.GetEndPoint(curve, 1));

                    return LineUtils.NewLineBound(startPointNew, endPointNew);
                }

                return curve;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static Element CopyElementOfLocationLine(Element pipe, XYZ point1, XYZ point2)
        {
            try
            {
                Element copiedElement = null;
                Document doc = pipe.Document;
                // The translation moves the copy's start onto point1: original start (0,0,0) and
                // point1 (5,0,0) give (5,0,0); the copy's curve is then replaced by point1 to
                // point2 anyway.
                var translationVector = point1 - CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(pipe) as Line, 0);
                copiedElement = TransformationUtils.CopyElement(pipe, translationVector);
                if (copiedElement is not null)
                {
                    LocationCurve copyLocation = LocationUtils.GetLocationCurve(copiedElement);
                    Line copyNewLocation = LineUtils.NewLineBound(point1, point2);
                    copyLocation.Curve = copyNewLocation;
                }
                DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
                return copiedElement;
            }
            catch (Exception)
            {
            }
            return null;
        }
        public static void ChangeLocationLine(Element element, XYZ point1, XYZ point2)
        {
            try
            {
                // If the location is not a LocationCurve, the cast gives null, the assignment
                // throws, and the element stays unchanged with no signal to the caller.
                LocationCurve originalLocation = element.Location as LocationCurve;
                Line lineNewLocation = LineUtils.NewLineBound(point1, point2);
                originalLocation.Curve = lineNewLocation;
            }
            catch (Exception)
            {
            }
        }
        public static Element SplitElement(this Element element, XYZ point)
        {
            try
            {
                Element copiedElement = null;
                Document doc = element.Document;
                var line = LocationUtils.GetLocationCurveCurve(element);
                var originalPoint1 = CurveUtils.GetEndPoint(line, 0);
                var originalPoint2 = CurveUtils.GetEndPoint(line, 1);
                var projectedPoint = ProjectionUtils.GetPointProjected(line, point);
                // The point must lie on the curve within 0.001 and be more than 0.001 from both
                // ends; otherwise nothing changes and null is returned.
                if (projectedPoint.DistanceTo(point) < 0.001 && projectedPoint.DistanceTo(originalPoint1) > 0.001 && projectedPoint.DistanceTo(originalPoint2) > 0.001)
                {
                    var lineOriginal = LocationUtils.GetLocationCurveCurve(element) as Line;
                    var originalLocation = LocationUtils.GetLocationCurve(element);
                    // Only straight location lines are split; for other curves the method returns
                    // null without making edits.
                    if (lineOriginal != null)
                    {
                        // Example: a line from (0,0,0) to (10,0,0) split at (4,0,0) shortens the
                        // original to 0→4, moves the copy by (4,0,0) so it starts at 4→8, then
                        // sets the copy to 4→10.
                        Line newLineOriginalLocation = LineUtils.NewLineBound(originalPoint1, projectedPoint);
                        originalLocation.Curve = newLineOriginalLocation;
                        DocumentRefreshUtils.RegenerateDocument(doc);
                        var translationVector = LineUtils.GetEndPoint(newLineOriginalLocation, 1) - LineUtils.GetEndPoint(newLineOriginalLocation, 0);
                        // The copy is made after the regeneration above, from the already
                        // shortened element.
                        copiedElement = TransformationUtils.CopyElement(element, translationVector);
                        if (copiedElement != null)
                        {
                            LocationCurve copyLocation = LocationUtils.GetLocationCurve(copiedElement);
                            Line copyNewLocation = LineUtils.NewLineBound(projectedPoint, originalPoint2);
                            copyLocation.Curve = copyNewLocation;
                        }
                        else
                        {
                            // Without a copy the original gets its full line back, so a failed
                            // split leaves the geometry as it was.
                            originalLocation.Curve = lineOriginal;
                        }
                        DocumentRefreshUtils.RegenerateDocument(doc);
                    }
                }
                // Returns the second half as the copy, while the input element keeps the first
                // half.
                return copiedElement;
            }
            catch(Exception)
            {
            }
            return null;
        }

        public static bool CheckIfFamilyIsPointBased(Element symbol)
        {
            bool pointBased = false;
            try
            {
                // Only a FamilySymbol whose Family has hosting behavior None counts as
                // point-based; hosted families, other elements and failures give false.
                if(symbol is FamilySymbol f && f.Family is not null )
                {
                    if(HostUtils.GetFamilyHostingBehavior(f.Family) == FamilyHostingBehavior.None)
                    {
                        pointBased = true;
                    }
                }
            }
            catch
            {
            }
            return pointBased;
        }

    }
}
