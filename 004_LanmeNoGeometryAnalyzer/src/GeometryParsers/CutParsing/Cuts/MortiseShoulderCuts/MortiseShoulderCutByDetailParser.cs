/*
 * Turns a mortise shoulder detail family instance into two housing cuts on a parsed beam.
 * Calculate checks the cut info and the element, then reads five CNC parameters. It places the
 * insertion point inside the beam and picks the beam side plane that faces the detail's depth
 * direction, along with that plane's left and right bounding planes. It then builds one housing
 * cut at the insertion point and a second one offset along a line derived from the tilted shoulder
 * edge. IsMortiseShoulderElement is the type check used by Calculate.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using AngleUtils = LanmeNo.Geometry.AngleUtils;
using PlaneUtils = LanmeNo.Geometry.PlaneUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts
{
    /// <summary>
    /// Analyzes and processes mortise shoulder cuts in CNC elements, producing two complementary housing cuts
    /// that together form a complete mortise shoulder cutting operation.
    /// </summary>
    /// <remarks>
    /// This parser handles mortise shoulder cuts by generating two HousingCut objects:
    /// 1. The primary cut at the insertion point.
    /// 2. A complementary cut that accounts for the shoulder rotation.
    ///    
    /// The parser supports only mortise shoulder cut types and requires valid CNC parameters
    /// for proper geometric calculations.
    /// </remarks>
    public class MortiseShoulderCutByDetailParser : ICutParser
    {
        /// <summary>
        /// Calculates cutting geometry for mortise shoulder type cuts.
        /// </summary>
        /// <param name="element">The parsed element containing geometric properties.</param>
        /// <param name="cutInfo">CutInfo object containing the cutting element information.</param>
        /// <returns>A list of cut information objects, each representing a planar cut on a beam face.</returns>
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            // This list is returned on every exit path, and an empty list means the element was
            // not handled.
            var cuts = new List<ICut>();

            try
            {
                var cuttingElement = cutInfo?.CuttingElement as FamilyInstance;

                // Returns early on null info, no cut faces, a cut type other than MortiseShoulder,
                // a cutting element that is not a FamilyInstance, or a family whose detail command
                // name does not match.
                if (cutInfo == null ||
                    CollectionUtils.IsNullOrEmptyIList(cutInfo.CutFaces)
                    || cutInfo.Type != CutType.MortiseShoulder
                    || cuttingElement == null
                    || !IsMortiseShoulderElement(cuttingElement))
                {
                    return cuts;
                }

                // A missing parameter becomes 0 through the null-coalescing fallback. Angle is
                // only compared with pi later, so a value of 0 leaves the length direction
                // unchanged.
                var angle = cutInfo?.CuttingElement.GetParameter_InstanceOrType("CNC Angle").GetParameterValueAsDoubleNotNullable() ?? 0;
                var length = cutInfo?.CuttingElement.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable() ?? 0;
                var width = cutInfo?.CuttingElement.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable() ?? 0;
                var depth = cutInfo?.CuttingElement.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable() ?? 0;
                var rotation = cutInfo?.CuttingElement.GetParameter_InstanceOrType("CNC Rotation").GetParameterValueAsDoubleNotNullable() ?? 0;

                // Length, width, depth and rotation must all be non-zero, because the second cut's
                // geometry depends on depth and rotation.
                if(length.IsDoublesEqual(0) || width.IsDoublesEqual(0) || depth.IsDoublesEqual(0) || rotation.IsDoublesEqual(0))
                {
                    return cuts;
                }

                // deltaY is how far the shoulder runs along the length direction over the full
                // depth. For example, depth 2 with rotation pi/4 (tan = 1) gives deltaY = 2, and
                // Abs makes the result the same for either sign of rotation.
                var deltaY = depth * Math.Tan(Math.Abs(rotation));

                var insertionPoint = cuttingElement.GetLocationPointByConnector();

                // The insertion point must lie inside the beam within the 0.017 tolerance passed
                // to IsPointInside.
                if(insertionPoint == null || !element.BP.IsPointInside(insertionPoint, true, 0.017))
                {
                    return cuts;
                }

                var cutLengthDirection = cuttingElement.GetDetailLengthDirection();
                // An angle of pi reverses the length direction, which swaps the sides on which p1
                // and p2 fall.
                if(angle.IsDoublesEqual(Math.PI))
                {
                    cutLengthDirection = cutLengthDirection.Negate();
                }

                var cutNormal = cuttingElement.GetDetailWidthDirection();
                var cutDepthDirection = cuttingElement.GetDetailNormalByPriority();

                // The chosen side plane is the face that the housing is cut into, and both cuts
                // share it.
                var position = element.BP.FindSidePlaneBySmallestAngleToDir(cutDepthDirection, element.BP.Right.Normal);

                if(position == null)
                {
                    return cuts;
                }

                var cutPosition = element.BP.FindPositionByNormal(position.Normal);

                if(cutPosition == CutPosition.None)
                {
                    return cuts;
                }

                Plane left = null;
                Plane right = null;
                // Left and right are filled by reference. Both are needed for the reference-side
                // distance and for the plane normal used in angle measurement.
                element.BP.FindLeftRightSidePlanesForCutPossition(position, ref left, ref right);

                if(left == null || right == null)
                {
                    return cuts;
                }

                // p1 and p2 are the two ends of the cut along its length, each length/2 away from
                // the insertion point.
                var p1 = insertionPoint + (cutLengthDirection * (length / 2));
                var p2 = insertionPoint + (cutLengthDirection.Negate() * (length / 2));

                // Ordering the ends along the beam's Right normal makes the first-to-second vector
                // independent of the flip above, so Angle and RotationAngle come out with a
                // consistent sign.
                var orderedPoints = new List<XYZ>() { p1, p2 }.OrderPoints(element.BP.Right.Normal);
                var firstPoint = orderedPoints[0];
                var secondPoint = orderedPoints[1];

                var housingCut1 = new HousingCut(cutInfo);

                housingCut1.Type = CutType.Housing;
                housingCut1.Position = cutPosition;
                housingCut1.CutPositionPlane = position;
                housingCut1.LeftSidePlane = left;
                housingCut1.RightSidePlane = right;
                housingCut1.CutLenght = length;
                housingCut1.InsertionPoint = insertionPoint;
                housingCut1.DepthPoint = insertionPoint;
                housingCut1.CutWidth = width;
                housingCut1.CutDepth = insertionPoint.DistanceTo(position);
                housingCut1.DistanceFromStart1 = insertionPoint.DistanceTo(element.BP.StartPlaneForDistance);
                housingCut1.DistanceFromReferenceSide = insertionPoint.DistanceTo(right);
                housingCut1.Angle = AngleUtils.GetAngleOnPlane(firstPoint.GetVector(secondPoint), left.Normal, position.Normal);
                housingCut1.Bevel = 0;
                var rotationAngle1 = AngleUtils.GetAngleOnPlane(element.BP.Right.Normal, firstPoint.GetVector(secondPoint), left.Normal);
                // Angles above pi/2 are wrapped down by a full turn; for example, 3pi/2 becomes
                // -pi/2.
                if(rotationAngle1 > Math.PI / 2) 
                { 
                    rotationAngle1 = rotationAngle1 - 2 * Math.PI; 
                }

                housingCut1.RotationAngle = rotationAngle1;

                cuts.Add(housingCut1);

                // p3 is the bottom of the shoulder at p1's end. It lies length/2 + deltaY along
                // the length direction and the full depth along the depth direction from the
                // insertion point.
                var p3 = insertionPoint + (cutLengthDirection * (length / 2 + deltaY)) + (cutDepthDirection * depth);

                var vector1 = p1.GetVector(p3);
                // Rotating the p1-to-p3 edge a quarter turn about the width direction gives a
                // direction perpendicular to the shoulder edge within the cut's plane.
                var rotationTransform = Transform.CreateRotation(cutNormal, Math.PI / 2);
                var rotatedVector = rotationTransform.OfVector(vector1);

                var line = p1.NewLine(rotatedVector);

                // The perpendicular line from p1 meets the mid-plane of the cut, which passes
                // through the insertion point with the length direction as its normal.
                var intersectPoint = PlaneUtils.NewPlane(cutLengthDirection, insertionPoint).Intersect(line);
                var newPetoint = p1.GetVector(intersectPoint);

                // The second cut's reference point is p1 moved along the p1-to-intersection
                // vector, scaled by length/2.
                var fp = p1 + newPetoint * (length / 2);

                // The second cut shares the plane, sides, length, width and angle with the first;
                // only its reference point, depth, distances and rotation differ.
                var housingCut2 = new HousingCut(cutInfo);

                housingCut2.Type = CutType.Housing;
                housingCut2.Position = cutPosition;
                housingCut2.CutPositionPlane = position;
                housingCut2.LeftSidePlane = left;
                housingCut2.RightSidePlane = right;
                housingCut2.CutLenght = length;
                housingCut2.InsertionPoint = fp;
                housingCut2.DepthPoint = fp;
                housingCut2.CutWidth = width;
                housingCut2.CutDepth = fp.DistanceTo(position);
                housingCut2.DistanceFromStart1 = fp.DistanceTo(element.BP.StartPlaneForDistance);
                housingCut2.DistanceFromReferenceSide = fp.DistanceTo(right);
                housingCut2.Angle = housingCut1.Angle;
                housingCut2.Bevel = 0;
                // The rotation is measured from the position normal to the shoulder edge vector
                // about the left normal, and it is wrapped the same way as the first cut's
                // rotation.
                var rotationAngle2 = AngleUtils.GetAngleOnPlane(position.Normal, vector1, left.Normal);
                if(rotationAngle2 > Math.PI / 2) 
                { 
                    rotationAngle2 = rotationAngle2 - 2 * Math.PI; 
                }

                housingCut2.RotationAngle = rotationAngle2;

                cuts.Add(housingCut2);
            }
            catch
            {
                // ignored
            }

            // This line is also reached after a swallowed exception, so the list may hold only the
            // first cut if the failure came later.
            return cuts;
        }

        public static bool IsMortiseShoulderElement(Element e)
        {
            try
            {
                // A null element gives a null name, which fails the comparison. ToLower makes the
                // match case-insensitive.
                var detailCommandName = e?.GetDetailCommandName()?.ToLower();

                return detailCommandName == "mortise shoulder";
            }
            catch { }

            // Any exception while reading the name is treated as not a mortise shoulder.
            return false;
        }
    }
}
