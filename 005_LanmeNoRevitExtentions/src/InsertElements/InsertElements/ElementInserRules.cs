/*
 * Helpers for placing family instances, mostly hangers, on a related MEP element, meant to be
 * inherited by insertion commands. The protected methods adjust placement inputs by the host
 * curve's direction: they correct justification and start/end extension options, add or drop
 * calculated end points, rotate and flip the instance, project points onto faces and pick
 * width/height vectors. The public static ones copy slope, cut geometry, read rotation parameters
 * and collect the current selection into a DataTable. Nearly every method catches all exceptions
 * and then leaves its ref arguments as they were or returns a default. The methods that write to
 * the model (rotation, flipping, parameter sets, cuts) need an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Utilities;

using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Revit.Extentions.MEP.Hangers;

namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    public class ElementInserRules
    {
        public bool Modless = false;
        public DataTable _relatedElements1;
        public UIApplication _uiApp;
        /// <summary>
        /// When true, and RotateFamilyInstance is called with proceedFamilyRotated, the hanger's
        /// FamilyRotated angle is subtracted from the computed rotation so that angle is kept on
        /// the instance.
        /// </summary>
        protected bool _relatedElementsParametersChanged = false;

        /// <summary>
        /// Normalises justification and extension option so a curve drawn "backwards" in plan
        /// (start X above end X, or start Y above end Y when X is equal) is treated like a forward
        /// one. Example: start (10,0,0), end (0,0,0), Justification.Start, optSE Start gives
        /// Justification.End and optSE End. The same curve drawn from 0 to 10 gives
        /// Justification.Start with optSE unchanged.
        /// </summary>
        protected void CorrectJustification(Curve oCurve, ref Justification _justification, ref SEExtensionOption optSE)
        {
            try
            {
                XYZ StartPoint = CurveUtils.GetEndPoint(oCurve, 0);
                XYZ EndPoint = CurveUtils.GetEndPoint(oCurve, 1);

                // A curve whose ends share X and Y within 0.001 is vertical in plan and has no
                // plan direction, so both values stay as they are.
                if (Math.Abs(StartPoint.X - EndPoint.X) < 0.001 && Math.Abs(StartPoint.Y - EndPoint.Y) < 0.001)
                {
                    return;
                }

                // Start and End justification are overwritten from the curve direction, whichever
                // of the two came in.
                if (_justification == Justification.End || _justification == Justification.Start)
                {
                    // When X is equal within tolerance the line runs along Y, so Y decides the
                    // direction; in every other case X decides.
                    if (Math.Abs(StartPoint.X - EndPoint.X) < 0.001)
                    {
                        if (StartPoint.Y > EndPoint.Y)
                        {
                            _justification = Justification.End;

                            ChangeSEExtensionOption(ref optSE);
                        }
                        else
                        {
                            _justification = Justification.Start;
                        }
                    }
                    else
                    {
                        if (StartPoint.X > EndPoint.X)
                        {

                            _justification = Justification.End;

                            ChangeSEExtensionOption(ref optSE);
                        }
                        else
                        {
                            _justification = Justification.Start;
                        }
                    }
                }
                else
                {
                    // Other justifications are kept, and only the extension option is mirrored
                    // when the curve is reversed.
                    if (Math.Abs(StartPoint.X - EndPoint.X) < 0.001)
                    {
                        if (StartPoint.Y > EndPoint.Y)
                        {
                            ChangeSEExtensionOption(ref optSE);
                        }
                    }
                    else
                    {
                        if (StartPoint.X > EndPoint.X)
                        {
                            ChangeSEExtensionOption(ref optSE);
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Swaps Start and End; None and Both are symmetric, so they pass through unchanged.
        /// </summary>
        private void ChangeSEExtensionOption(ref SEExtensionOption optSE)
        {
            try
            {
                if (optSE == SEExtensionOption.Start)
                    optSE = SEExtensionOption.End;
                else
                if (optSE == SEExtensionOption.End)
                    optSE = SEExtensionOption.Start;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Makes the point list match the extension option. The start point must be present for
        /// Start or Both and absent for None or End, and the end point is handled the same way for
        /// End or Both. Points count as matching within 0.001. A required point is added only when
        /// no match exists, and existing near-duplicates are kept. An excluded point has every
        /// match removed. Example: opt End, points [A, S, S2] with S and S2 near the start point:
        /// the first loop removes S, then S2, and the second loop adds the end point if it is
        /// missing.
        /// </summary>
        protected void CorrectEndPoints(ref List<XYZ> points, XYZ startCalculatedPoint, XYZ endCalculatedPoint, SEExtensionOption opt)
        {
            try
            {
                while (true)
                {
                    // Re-queried on every pass because the list is changed inside the loop.
                    var startMatchingPoints = points.Where(item => item.DistanceTo(startCalculatedPoint) < 0.001).ToList();

                    if ((opt == SEExtensionOption.Start) || (opt == SEExtensionOption.Both))
                    {
                        if (startMatchingPoints.Count == 0)
                        {
                            points.Add(startCalculatedPoint);
                        }
                    }
                    if ((opt == SEExtensionOption.None) || (opt == SEExtensionOption.End))
                    {
                        if (startMatchingPoints.Count > 0)
                        {
                            foreach (var sp in startMatchingPoints)
                            {
                                // Only the first match is removed; continue then rebuilds the
                                // match list, until no match is left.
                                points.Remove(sp);
                                break;
                            }
                            continue;
                        }
                    }
                    break;
                }

                // Same rule for the end point, with Start acting as the exclusion option here.
                while (true)
                {
                    var endMatchingPoints = points.Where(item => item.DistanceTo(endCalculatedPoint) < 0.001).ToList();

                    if ((opt == SEExtensionOption.End) || (opt == SEExtensionOption.Both))
                    {
                        if (endMatchingPoints.Count == 0)
                        {
                            points.Add(endCalculatedPoint);
                        }
                    }
                    if ((opt == SEExtensionOption.None) || (opt == SEExtensionOption.Start))
                    {
                        if (endMatchingPoints.Count > 0)
                        {
                            foreach (var ep in endMatchingPoints)
                            {
                                points.Remove(ep);
                                break;
                            }
                            continue;
                        }
                    }
                    break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Turns the instance about an axis through its location point so its hand direction
        /// follows the plan direction of the related element's line. Nothing happens when the
        /// instance is null, when the related element's location curve is not a Line, or when the
        /// resulting angle is within 0.001 of zero.
        /// </summary>
        protected void RotateFamilyInstance(Element relatedElement, FamilyInstance familyInstance, bool proceedFamilyRotated)
        {
            try
            {
                if (familyInstance != null)
                {
                    if (LocationUtils.GetLocationCurveCurve(relatedElement) is not Line line)
                    {
                        return;
                    }


                    XYZ relatedElCurveVector = VectorUtils.GetVectorOfCurveByXY(line);
                    XYZ crosprd = VectorUtils.GetFamilyInstanceCrossProduct(familyInstance);
                    // The angle is measured from the curve vector to HandOrientation, on the plane
                    // whose normal is the instance's cross product.
                    double angleFound = relatedElCurveVector.AngleOnPlaneTo(familyInstance.HandOrientation, crosprd);

                    // A failure while reading FamilyRotated only skips the adjustment; the
                    // rotation below still runs with the unadjusted angle.
                    try
                    {
                        if (proceedFamilyRotated)
                        {
                            if (_relatedElementsParametersChanged)
                            {
                                bool tagFound1 = false;
                                var param = familyInstance.GetParameter_InstanceOrType(HangersManager.FamilyRotated_ParameterName, ref tagFound1);

                                if (param is not null)
                                {
                                    if (param.StorageType == StorageType.Double
                                        && param.Definition.GetDataType() == SpecTypeId.Angle)
                                    {
                                        // Angle parameters are stored in radians, like the
                                        // measured angle. Example: measured 1.5708 and
                                        // FamilyRotated 0.5236 leave a rotation of 1.0472.
                                        angleFound = angleFound - param.AsDouble();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }

                    if (Math.Abs(angleFound) > 0.001)
                    {
                        // The axis is the negated cross product, the opposite sense to the normal
                        // the angle was measured on, so rotating by the found angle turns the hand
                        // direction back toward the curve vector.
                        XYZ facingDiriection = crosprd * -1;
                        Line axis = LineUtils.NewLineUnbound(LocationUtils.GetLocationPointPoint(familyInstance), facingDiriection);
                        TransformationUtils.RotateElement(familyInstance, axis, angleFound, true);
                    }

                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets IsWorkPlaneFlipped to true only when the instance allows flipping its work plane
        /// and its FlipWorkPlane Yes/No parameter is on. It never sets the flag back to false, so
        /// calling it again after a flip changes nothing.
        /// </summary>
        protected void FlipFamilyInstanceWorkPlane(Element relatedElement, FamilyInstance familyInstance)
        {
            try
            {
                if (familyInstance != null)
                {
                    if (familyInstance.CanFlipWorkPlane)
                    {
                        if (IsFlipWorkPlaneNeeded(familyInstance))
                        {
                            familyInstance.IsWorkPlaneFlipped = true;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// True only when the parameter is found on the instance or its type, is an integer Yes/No
        /// parameter and holds 1. A missing parameter, a wrong type, a value of 0 or an exception
        /// gives false.
        /// </summary>
        private bool IsFlipWorkPlaneNeeded(FamilyInstance familyInstance)
        {
            try
            {
                bool tagFound = false;
                var param = familyInstance.GetParameter_InstanceOrType(HangersManager.FlipWorkPlaneParameterName, ref tagFound);

                if (param is not null)
                {
                    if (param.StorageType == StorageType.Integer
                        && param.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        if (param.AsInteger() == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Negates the DeckSlope value, for example 0.05 becomes -0.05, so two calls restore the
        /// original value. The parameter's storage type is not checked, and a failing Set is
        /// swallowed.
        /// </summary>
        public static void AfterFlip(FamilyInstance familyInstance)
        {
            try
            {
                if (familyInstance != null)
                {
                    var parameter = familyInstance.GetParameter(HangersManager.DeckSlope_ParameterName);
                    if (parameter != null)
                    {
                        double slope = parameter.AsDouble();

                        slope = -slope;

                        parameter.Set(slope);
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Returns false only when a ConnectionRotated angle parameter exists and is negative. A
        /// missing parameter, a wrong type, zero or an exception all count as positive.
        /// </summary>
        private bool isConnectionRotatedPlus(FamilyInstance familyInstance)
        {
            try
            {
                bool tagFound = false;
                var param = familyInstance.GetParameter_InstanceOrType(HangersManager.ConnectionRotated_ParameterName, ref tagFound);

                if (param is not null)
                {
                    if (param.StorageType == StorageType.Double
                        && param.Definition.GetDataType() == SpecTypeId.Angle)
                    {
                        double connectionRotated = param.AsDouble();

                        if (connectionRotated < 0)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception) { }
            return true;
        }

        /// <summary>
        /// Returns an opposite pair of directions along the facing axis (flipFacing true) or the
        /// hand axis, swapped when that axis is flipped. Example: flipFacing false and HandFlipped
        /// false give left = -Hand and right = Hand. Both outputs start as XYZ.Zero, so they stay
        /// zero if reading the orientations throws.
        /// </summary>
        private void GetLeftRightDirection(FamilyInstance familyInstance, double angleFound, bool flipFacing, out XYZ leftDirection, out XYZ rightDirection)
        {
            leftDirection = XYZ.Zero;
            rightDirection = XYZ.Zero;

            try
            {
                var hangerFlipped = IsFlipped(familyInstance, flipFacing);
                if (flipFacing)
                {
                    if (hangerFlipped)
                    {
                        leftDirection = familyInstance.FacingOrientation.Negate();
                        rightDirection = familyInstance.FacingOrientation;
                    }
                    else
                    {
                        leftDirection = familyInstance.FacingOrientation;
                        rightDirection = familyInstance.FacingOrientation.Negate();
                    }
                }
                else
                {
                    if (hangerFlipped)
                    {
                        leftDirection = familyInstance.HandOrientation;
                        rightDirection = familyInstance.HandOrientation.Negate();
                    }
                    else
                    {
                        leftDirection = familyInstance.HandOrientation.Negate();
                        rightDirection = familyInstance.HandOrientation;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reports the flip state of the same axis that flipFacing selects; an exception reads as
        /// not flipped.
        /// </summary>
        private bool IsFlipped(FamilyInstance familyInstance, bool flipFacing)
        {
            try
            {
                if (flipFacing)
                {
                    return familyInstance.FacingFlipped;
                }
                else
                {
                    return familyInstance.HandFlipped;
                }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Returns the ConnectionRotated angle in the parameter's stored units. It returns 0 when
        /// the parameter is missing, is not a double angle, or reading it fails.
        /// </summary>
        public static double GetConectionRotatedAngle(FamilyInstance familyInstance)
        {
            double angle = 0;
            try
            {
                bool tagFound = false;
                var param = familyInstance.GetParameter_InstanceOrType(HangersManager.ConnectionRotated_ParameterName, ref tagFound);

                if (param is not null)
                {
                    if (param.StorageType == StorageType.Double && param.Definition.GetDataType() == SpecTypeId.Angle)
                    {
                        angle = param.AsDouble();
                    }
                }
            }
            catch { }

            return angle;
        }

        /// <summary>
        /// Returns true for adaptive hangers and whenever FamilyRotated is missing, not an angle,
        /// or equal to 0. A non-zero FamilyRotated gives false.
        /// </summary>
        public static bool FlipFacingOrHand(FamilyInstance familyInstance)
        {
            bool flip = true;

            try
            {
                if (familyInstance.IsAdapativeHanger())
                {
                    return flip;
                }

                bool tagFound = false;
                var param = familyInstance.GetParameter_InstanceOrType(HangersManager.FamilyRotated_ParameterName, ref tagFound);

                if (param is not null)
                {
                    if (param.StorageType == StorageType.Double && param.Definition.GetDataType() == SpecTypeId.Angle)
                    {
                        if (!DoubleUtilities.IsDoublesEqual(param.AsDouble(), 0.0))
                            flip = false;
                    }
                }
            }
            catch { }
            return flip;
        }

        /// <summary>
        /// For a curve that is not horizontal, returns the curve vector crossed with the cross
        /// product of the curve vector and BasisZ, a direction at right angles to the curve. It
        /// returns null for horizontal curves or on error, and CorrectPoint treats null as straight
        /// up.
        /// </summary>
        protected XYZ GetLineVector(Curve curve, XYZ point)
        {
            try
            {
                if (!CurveUtils.IsHorizontal(curve))
                {
                    XYZ curveVector = VectorUtils.GetVectorOfCurve(curve);
                    XYZ product1 = VectorUtils.GetCrossProduct(curveVector, XYZ.BasisZ);
                    XYZ product2 = VectorUtils.GetCrossProduct(curveVector, product1);

                    return product2;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Moves the point by vectorOffset * offset and casts an unbounded line through it along
        /// lineVector (BasisZ when null). It then returns the lowest hit on the element, or the
        /// highest when top is set, but only if that hit lies on a PlanarFace; otherwise it returns
        /// the original, unshifted point. Example: point (0,0,10), vectorOffset (1,0,0), offset
        /// 0.5, planar hits at Z 8 and 9 and top true give (0.5,0,9). The offset stays in the
        /// returned point.
        /// </summary>
        protected XYZ CorrectPoint(XYZ point, Element element, XYZ vectorOffset, double offset, XYZ lineVector, bool top)
        {
            XYZ ptCalcOrigin = point;

            try
            {
                Document document = element.Document;
                if (lineVector == null)lineVector = new XYZ(0, 0, 1);
                Line bigLine = LineUtils.NewLineUnbound(point + vectorOffset * offset, lineVector);

                List<PointAndElement> selectedPointWithElements = null;

                PointAndElement.FindIntersectionsMethod(bigLine, element, ref selectedPointWithElements, true);

                // Searches a second time with the other flag only when the first search found
                // nothing. If the list is still null, the exception is caught and the original
                // point is returned.
                if (selectedPointWithElements.Count == 0)
                {
                    PointAndElement.FindIntersectionsMethod(bigLine, element, ref selectedPointWithElements, false);
                }

                // Only sorts the hits by ascending Z; no grouping takes place.
                var groups = selectedPointWithElements
                    .Select(item => new { item, z = item.Point.Z })
                    .OrderBy(a => a.z)
                    .Select(a => new { z = a.z, item = a.item })
                    .ToList();
                var first = groups.FirstOrDefault();
                if (first != null)
                {
                    var highestPointWithInfo = first.item;

                    if (top)
                    {
                        highestPointWithInfo = groups.Last().item;
                    }

                    // A hit that is not on a planar face is not used, even when another hit is,
                    // and the original point is returned.
                    if (highestPointWithInfo.AdditionalData as PlanarFace != null)
                    {
                        return highestPointWithInfo.Point;
                    }

                }

            }
            catch (Exception) { }

            return ptCalcOrigin;
        }

        /// <summary>
        /// Replaces both ref vectors with connector-based width and height vectors for rectangular
        /// ducts and cable trays. For any other element, or on error, the caller's vectors are left
        /// as they were.
        /// </summary>
        protected void CorrectHeightAndOffsetVectorsForMEPCurves(Element element, ref XYZ heightVector, ref XYZ offsetVector)
        {
            try
            {
                if (element is not null && element is MEPCurve)
                {
                    var mepCurve = element as MEPCurve;
                    if (mepCurve is not null && IfToGetWHFromConnectors(mepCurve))
                    {
                        var wh = MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(mepCurve);

                        heightVector = wh.HeigthVector;
                        offsetVector = wh.WidthVector;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same test as the method above, but returns the vector pair, or null when the element
        /// does not qualify or an error occurs.
        /// </summary>
        protected MepCurveWHVectors GetWHFromConnectors(Element element)
        {
            try
            {
                if (element is not null && element is MEPCurve)
                {
                    var mepCurve = element as MEPCurve;
                    if (mepCurve is not null && IfToGetWHFromConnectors(mepCurve))
                    {
                        return MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(mepCurve);
                    }
                }
            }
            catch { }

            return null;
        }
        /// <summary>
        /// True for a Duct with a rectangular connector profile and for any CableTray. Round or
        /// oval ducts, pipes, other curves, null and errors give false.
        /// </summary>
        public static bool IfToGetWHFromConnectors(MEPCurve mepCurve)
        {
            try
            {
                if (mepCurve is not null)
                {
                    if (mepCurve is Duct)
                    {
                        if (ConnectorUtils.GetShape(mepCurve) == ConnectorProfileType.Rectangular)
                        {
                            return true;
                        }
                    }
                    else if (mepCurve is CableTray)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Writes one computed slope value to two parameters: the one named by the localized label
        /// of the built-in pipe slope parameter, and one named "Slope". Nothing is written when
        /// hanger, relatedElement or oCurve is null.
        /// </summary>
        public static void CopySlopeFromHost(FamilyInstance hanger, Element relatedElement, Curve oCurve)
        {
            try
            {
                if (hanger is not null
                    && relatedElement is not null)
                {
                    if (oCurve is not null)
                    {
                        var paramNameForSlope = LabelUtils.GetLabelFor(BuiltInParameter.RBS_PIPE_SLOPE);
                        var slopeParameterName = "Slope";

                        var slopeValue = CalculateSlopeInPercents(oCurve);

                        hanger.SetParameterValue(paramNameForSlope, slopeValue);
                        hanger.SetParameterValue(slopeParameterName, slopeValue);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Slope is the rise divided by the plan length, rounded to 3 decimals. Example: (0,0,0) to
        /// (10,0,1) gives 1 / 10 = 0.1, positive when the end reached after the direction check is
        /// higher and negative otherwise. An exception returns 0.
        /// </summary>
        private static double CalculateSlopeInPercents(Curve oCurve)
        {
            try
            {
                XYZ crosprd = VectorUtils.GetVectorOfCurveByXY(oCurve);

                XYZ curveStartpoint = CurveUtils.GetEndPoint(oCurve, 0);
                XYZ curveEndpoint = CurveUtils.GetEndPoint(oCurve, 1);

                double height = Math.Abs(curveEndpoint.Z - curveStartpoint.Z);
                double sureTube = height / oCurve.Length;

                // The plan length comes from both end points flattened to Z = 0, so the result is
                // rise over run.
                sureTube = height / PointUtils.GetXYZWithZ(curveStartpoint, 0).DistanceTo(PointUtils.GetXYZWithZ(curveEndpoint, 0));

                // When the curve's 3D direction differs from its direction by XY, the ends are
                // swapped before the sign is chosen.
                if (!VectorUtils.GetVectorOfCurve(oCurve).IsAlmostEqualTo(crosprd))
                {
                    XYZ swap = curveStartpoint;
                    curveStartpoint = curveEndpoint;
                    curveEndpoint = swap;
                }

                if (curveEndpoint.Z > curveStartpoint.Z)
                {
                    sureTube = (sureTube);
                }
                else
                {
                    sureTube = (-sureTube);
                }

                return Math.Round(sureTube, 3);
            }
            catch { }

            return 0;

        }

        /// <summary>
        /// First tries an instance void cut between the two elements. If connectTo cannot be cut
        /// with a void, or that attempt throws, it falls back to a solid-solid cut when
        /// CanElementCutElement allows one. Any failure of the fallback is silently dropped.
        /// </summary>
        public static void CutConnected(Element connectTo, Element insertedElement)
        {
            bool tryAnotherMethod = false;

            try
            {
                var CanVoidBeBut = InstanceVoidCutUtils.CanBeCutWithVoid(connectTo);
                if (CanVoidBeBut)
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(insertedElement.Document, connectTo, insertedElement);
                }
                else
                {
                    tryAnotherMethod = true;
                }
            }
            catch
            {
                tryAnotherMethod = true;
            }

            if (tryAnotherMethod)
            {
                try
                {

                    CutFailureReason cutFailureReason;
                    var CanCut = SolidSolidCutUtils.CanElementCutElement(connectTo, insertedElement, out cutFailureReason);
                    if (CanCut)
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(insertedElement.Document, connectTo, insertedElement, false);
                    }
                }
                catch { }

            }
        }

        /// <summary>
        /// Returns a one-column table ("ElementObject", typed Element) holding the selected
        /// elements that pass both the category and the predicate tests. A null category or a null
        /// predicate skips that test. If an exception occurs, the rows added so far are kept and
        /// the table is still returned.
        /// </summary>
        public static DataTable GetSelectedElementsDataTable(UIDocument uiDoc, Predicate<Element> elementFilter, Category cat)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("ElementObject", typeof(Element));

            try
            {
                var listOfElements = ElementUtils.SelectionUtils.GetSelectionElements(uiDoc);

                foreach (Element e in listOfElements)
                {
                    // && binds tighter than ||, so this reads as cat == null || (category present
                    // && ids equal); an element without a category passes only when cat is null.
                    if (cat == null || e.Category != null && e.Category.Id == cat.Id)
                    {
                        if (elementFilter != null)
                        {
                            if (elementFilter(e))
                            {
                                dt.Rows.Add(e);
                            }
                        }
                        else
                        {
                            dt.Rows.Add(e);
                        }
                    }

                }

            }
            catch { }

            return dt;
        }

    }
}
