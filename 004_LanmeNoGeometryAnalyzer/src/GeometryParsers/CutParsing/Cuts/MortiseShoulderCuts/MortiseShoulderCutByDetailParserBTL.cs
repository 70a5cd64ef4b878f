/*
 * Turns a mortise-shoulder detail family instance that cuts a parsed beam into PocketBTL housing
 * cuts. Calculate and Calculate1 share the same steps. Each checks the cut info, reads the CNC
 * parameters from the cutting element, finds the side plane of the beam the detail faces, and
 * derives a main pocket from the detail's location, length and width. The two methods then differ:
 * Calculate adds one extra pocket per cut face it finds, while Calculate1 builds a single second
 * pocket from the depth and the CNC Rotation. Both return an empty or partial list rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts {
  /// <summary>
  /// Plugs into the cut parsing as an ICutParser for CutType.MortiseShoulder details.
  /// </summary>
  public class MortiseShoulderCutByDetailParserBTL : ICutParser {
    private DocumentContainer _docH;
    public  MortiseShoulderCutByDetailParserBTL (DocumentContainer docH) {
      this._docH = docH;
    }

    /// <summary>
    /// Returns the main pocket plus one extra pocket for each qualifying cut face. Returns an empty
    /// list when any precondition fails.
    /// </summary>
    public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo) {
      List<ICut> result = new List<ICut>();
      try {
        var cuttingElementFI = cutInfo?.CuttingElement as FamilyInstance;
        // Only MortiseShoulder cut infos qualify, and only when they have at least one cut face
        // and a cutting element that is a FamilyInstance accepted by
        // MortiseShoulderCutByDetailParser.IsMortiseShoulderElement.
        if (cutInfo == null || CollectionUtils.IsNullOrEmptyIList(cutInfo.CutFaces) == true ||  cutInfo.Type != CutType.MortiseShoulder || cuttingElementFI == null || MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(cuttingElementFI) == false)
          return result;  

        //Parameters
        double rotAngle = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Angle"));
        double cutLenth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Length"));
        double cutWidth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Width"));
        double cutDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Depth"));
        double cncRotation = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Rotation"));
        // A zero length, width, depth or rotation ends parsing with no cuts. CNC Angle may be
        // zero; it is only compared with PI below.
        if (DoubleUtilities.IsDoublesEqual(cutLenth, 0) || DoubleUtilities.IsDoublesEqual(cutWidth, 0) || DoubleUtilities.IsDoublesEqual(cutDepth, 0) || DoubleUtilities.IsDoublesEqual(cncRotation, 0))
          return result;

        double tanDepth = cutDepth * Math.Tan(Math.Abs(cncRotation));
        XYZ location = CutsByDetailsHelperUtils.GetLocationPointByConnector(cuttingElementFI);
        // The detail's connector point must lie inside element.BP, with a 0.017 tolerance. Every
        // corner and distance below is measured from this point.
        if (location == null || element.BP.IsPointInside(location, true, 0.017) == false)
          return result;
        XYZ detLengthDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(cuttingElementFI);
        // A CNC Angle of PI reverses the length direction. That change reaches the corner order
        // and the Angle computed later.
        if (DoubleUtilities.IsDoublesEqual(rotAngle, Math.PI))
          detLengthDir =  detLengthDir.Negate();
        XYZ detWidthDir = CutsByDetailsHelperUtils.GetDetailWidthDirection(cuttingElementFI);
        XYZ detNormal = CutsByDetailsHelperUtils.GetDetailNormalByPriority(cuttingElementFI);

        // The side plane chosen is the one whose normal is closest to the detail normal, with
        // element.BP.Right.Normal passed as the second direction. Position, depths and rotations
        // are all measured against it.
        Plane cutPositionPlane = element.BP.FindSidePlaneBySmallestAngleToDir(detNormal, element.BP.Right.Normal);
        if (cutPositionPlane == null)
          return result;

        CutPosition position = element.BP.FindPositionByNormal(cutPositionPlane.Normal);
        if (position == CutPosition.None)
          return result;

        Plane leftPlane = null, rightPlane = null;
        // Both side planes for this position are required, since later steps order points by the
        // left normal and measure the reference distance from the right plane.
        element.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, out leftPlane, out rightPlane);
        if (leftPlane == null || rightPlane == null)
          return result;

        // Worked example: location (0,0,0), length direction (1,0,0), length 2 give p1 (1,0,0) and
        // p2 (-1,0,0), the centres of the two short edges.
        XYZ p1 = location + detLengthDir.Multiply(cutLenth / 2) ;
        XYZ p2 = location + detLengthDir.Negate().Multiply(cutLenth / 2) ;

        XYZ p3 = p1 + detWidthDir.Negate().Multiply(cutWidth / 2) ;
        XYZ p4 = p1 + detWidthDir.Multiply(cutWidth  / 2) ;
        // With width 0.5 and width direction (0,1,0), p3 is (1,-0.25,0) and p4 is (1,0.25,0).
        // Ordering along the left plane normal picks the same side corner at both ends, so p1 and
        // p2 become corners on one long edge.
        List<XYZ> points = new List<XYZ>() { p3, p4 }.OrderPoints(leftPlane.Normal);
        XYZ p5 = p2 + detWidthDir.Negate().Multiply(cutWidth / 2) ;
        XYZ p6 = p2 + detWidthDir.Multiply(cutWidth / 2) ;
        List<XYZ> points2 = new List<XYZ>() { p5, p6 }.OrderPoints(leftPlane.Normal);
        p1 = points[0];
        p2 = points2[0];

        // The corner that comes first along the Right normal becomes the insertion point and the
        // other marks the far end. Depth, start distance and reference distance are all taken at
        // the insertion point.
        List<XYZ> points3 = new List<XYZ>() { p1, p2 }.OrderPoints(element.BP.Right.Normal) ;
        var insPoint = points3[0] ;
        var endPoints = points3[1] ;
        
        var housingCut = new HousingCut(cutInfo);
        housingCut.Type = CutType.PocketBTL;
        housingCut.Position = position;
        housingCut.CutPositionPlane = cutPositionPlane;
        housingCut.LeftSidePlane = leftPlane;
        housingCut.RightSidePlane = rightPlane;
        housingCut.CutLenght = cutLenth;
        housingCut.InsertionPoint = insPoint ;
        housingCut.DepthPoint = insPoint ;
        housingCut.CutWidth = cutWidth;
        housingCut.CutDepth = insPoint.DistanceTo(cutPositionPlane, true, 1, -1) ;
        housingCut.DistanceFromStart1 = insPoint.DistanceTo(element.BP.StartPlaneForDistance, true, 1, -1) ;
        housingCut.DistanceFromReferenceSide = insPoint.DistanceTo(rightPlane, true, 1, -1) ;
        // Angles above PI/2 are moved down by 2*PI, so 3*PI/2 becomes -PI/2 and 0.5 stays 0.5. The
        // same rule is applied to both rotation angles.
        housingCut.Angle = element.BP.Right.Normal.GetAngleOnPlane(detLengthDir, cutPositionPlane.Normal, false, true, true) ;
        if (housingCut.Angle > Math.PI / 2)
            housingCut.Angle -= 2 * Math.PI;
        housingCut.Bevel = 0 ;
        // The rotation is the edge direction from insertion point to end point, measured against
        // the Right normal about the left plane normal.
        double rotAngle2 = AngleUtils.GetAngleOnPlane(element.BP.Right.Normal, insPoint.GetVector(endPoints), leftPlane.Normal, false, true, false) ;
        if (rotAngle2 > Math.PI / 2)
          rotAngle2 -= 2 * Math.PI;
        housingCut.RotationAngle = rotAngle2 ;
        result.Add(housingCut);
        // Cut faces whose plane passes through the detail location are skipped, and so are faces
        // perpendicular to the position plane. Each remaining face yields one extra pocket.
        var faces = cutInfo.CutFaces.FindAll(fi => fi.P.IsOnPlane(location, 0.0001) == false && fi.CheckIfFaceIsPerpendicularToPositionPlane(cutPositionPlane) == false) ;
        if (CollectionUtils.IsNullOrEmptyIList(faces) == false) {
          FaceInfo faceUpDown = cutInfo.CutFaces.Find(fi => fi.P.IsOnPlane(location, 0.0001) == true) ;
          // The edge line is made unbounded so it can meet face planes lying beyond the two
          // corners.
          Curve line= insPoint.NewLine(endPoints, true);
          line.MakeUnbound();
          foreach (var shGroup in faces) {
            // Where the edge line meets the face plane is dropped along that plane's normal onto
            // the position plane. The two points are then ordered along the Right normal and give
            // the extra pocket's insertion point and length.
            XYZ intersection1 = line.Intersect(shGroup.P);
            XYZ intersection2 = intersection1.NewLine(shGroup.P.Normal, false).Intersect(cutPositionPlane);
            List<XYZ> points4 = new List<XYZ>() { intersection1, intersection2 }.OrderPoints(element.BP.Right.Normal);
            intersection1 = points4[0];
            intersection2 = points4[1];
            Curve curve = intersection1.NewLine(intersection2);
            // The segment is extended by 100 at both ends. The end that is not in front of the
            // position plane is then projected onto that plane, giving a point off the segment's
            // line.
            curve = curve.LenthenCurve(100, 100);
            XYZ p = curve.EndPoint(0);
            if (p.IsPointInFrontOfPlane(cutPositionPlane) == true)
              p = curve.EndPoint(1);
            XYZ p22 = p.GetOnPlane(cutPositionPlane);
            curve.MakeUnbound();
            // The vector from its foot on the unbounded segment line to the projected point feeds
            // the rotation angle about the right plane normal.
            XYZ proj = curve.GetPointProjectedPerpendicular(p22).GetVector(p22);
            
            HousingCut housingCut2 = new HousingCut(cutInfo);
            housingCut2.Type = CutType.PocketBTL;
            housingCut2.Position = position;
            housingCut2.CutPositionPlane = cutPositionPlane;
            housingCut2.LeftSidePlane = leftPlane;
            housingCut2.RightSidePlane = rightPlane;
            // This pocket's length is the distance between its two points, not the CNC Length. Its
            // width and Angle are copied from the main pocket.
            housingCut2.CutLenght = intersection1.DistanceTo(intersection2) ;
            housingCut2.InsertionPoint = intersection1 ;
            housingCut2.DepthPoint = intersection1 ;
            housingCut2.CutWidth = cutWidth;
            housingCut2.CutDepth = intersection1.DistanceTo(cutPositionPlane, true, 1, -1) ;
            housingCut2.DistanceFromStart1 = intersection1.DistanceTo(element.BP.StartPlaneForDistance, true, 1, -1);
            housingCut2.DistanceFromReferenceSide = intersection1.DistanceTo(rightPlane, true, 1, -1) ;
            housingCut2.Angle = housingCut.Angle ;
            housingCut2.Bevel = 0 ;
            double rotAngle3 = proj.GetAngleOnPlane(cutPositionPlane.Normal, rightPlane.Normal, false, true, true);
            if (rotAngle3 > Math.PI / 2)
                rotAngle3 -= 2 * Math.PI;
            housingCut2.RotationAngle = rotAngle3;
            result.Add(housingCut2);
          }
        }
      } catch {
      }
      // Any exception inside the try ends parsing silently, returning the cuts added before it was
      // thrown.
      return result;
    }

    /// <summary>
    /// Returns at most two pockets: the same main pocket as Calculate and a second one derived from
    /// CNC Depth and CNC Rotation. The cut faces are only checked for emptiness.
    /// </summary>
    public List<ICut> Calculate1 (IParsedElement element, CutInfo cutInfo) {
      List<ICut> result = new List<ICut>();  
      try {
        var cuttingElementFI = cutInfo?.CuttingElement as FamilyInstance;
        if (cutInfo == null || CollectionUtils.IsNullOrEmptyIList(cutInfo.CutFaces) == true ||  cutInfo.Type != CutType.MortiseShoulder || cuttingElementFI == null || MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(cuttingElementFI) == false)
          return result;  

        //Parameters
        double rotAngle = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Angle"));
        double cutLenth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Length"));
        double cutWidth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Width"));
        double cutDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Depth"));
        double cncRotation = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Rotation"));
        if (DoubleUtilities.IsDoublesEqual(cutLenth, 0) || DoubleUtilities.IsDoublesEqual(cutWidth, 0) || DoubleUtilities.IsDoublesEqual(cutDepth, 0) || DoubleUtilities.IsDoublesEqual(cncRotation, 0))
          return result;

        double tanDepth = cutDepth * Math.Tan(Math.Abs(cncRotation));
        XYZ location = CutsByDetailsHelperUtils.GetLocationPointByConnector(cuttingElementFI);
        if (location == null || element.BP.IsPointInside(location, true, 0.017) == false)
          return result;
        XYZ detLengthDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(cuttingElementFI);
        if (DoubleUtilities.IsDoublesEqual(rotAngle, Math.PI) == true)
          detLengthDir =  detLengthDir.Negate();
        XYZ detWidthDir = CutsByDetailsHelperUtils.GetDetailWidthDirection(cuttingElementFI);
        XYZ detNormal = CutsByDetailsHelperUtils.GetDetailNormalByPriority(cuttingElementFI);

        Plane cutPositionPlane = element.BP.FindSidePlaneBySmallestAngleToDir(detNormal, element.BP.Right.Normal);
        if (cutPositionPlane == null)
          return result;

        CutPosition position = element.BP.FindPositionByNormal(cutPositionPlane.Normal);
        if (position == CutPosition.None)
          return result;

        Plane leftPlane = null, rightPlane = null;
        element.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, out leftPlane, out rightPlane);
        if (leftPlane == null || rightPlane == null)
          return result;

        XYZ p1 = location + detLengthDir.Multiply(cutLenth / 2) ;
        XYZ p2 = location + detLengthDir.Negate().Multiply(cutLenth / 2) ;

        XYZ p3 = p1 + detWidthDir.Negate().Multiply(cutWidth / 2) ;
        XYZ p4 = p1 + detWidthDir.Multiply(cutWidth  / 2) ;
        // Unlike Calculate, the width corners are ordered along element.BP.Right.Normal rather
        // than the left plane normal, so p1 and p2 may sit on the other long edge.
        List<XYZ> points = new List<XYZ>() { p3, p4 }.OrderPoints(element.BP.Right.Normal);
        XYZ p5 = p2 + detWidthDir.Negate().Multiply(cutWidth / 2) ;
        XYZ p6 = p2 + detWidthDir.Multiply(cutWidth / 2) ;
        List<XYZ> points2 = new List<XYZ>() { p5, p6 }.OrderPoints(element.BP.Right.Normal);
        p1 = points[0];
        p2 = points2[0];

        List<XYZ> points3 = new List<XYZ>() { p1, p2 }.OrderPoints(element.BP.Right.Normal) ;
        var insPoint = points3[0] ;
        var endPoints = points3[1] ;
        
        var housingCut = new HousingCut(cutInfo);
        housingCut.Type = CutType.PocketBTL;
        housingCut.Position = position;
        housingCut.CutPositionPlane = cutPositionPlane;
        housingCut.LeftSidePlane = leftPlane;
        housingCut.RightSidePlane = rightPlane;
        housingCut.CutLenght = cutLenth;
        housingCut.InsertionPoint = insPoint ;
        housingCut.DepthPoint = insPoint ;
        housingCut.CutWidth = cutWidth;
        housingCut.CutDepth = insPoint.DistanceTo(cutPositionPlane, true, 1, -1) ;
        housingCut.DistanceFromStart1 = insPoint.DistanceTo(element.BP.StartPlaneForDistance, true, 1, -1) ;
        housingCut.DistanceFromReferenceSide = insPoint.DistanceTo(rightPlane, true, 1, -1) ;
        housingCut.Angle = element.BP.Right.Normal.GetAngleOnPlane(detLengthDir, cutPositionPlane.Normal, false, true, true) ;
        if (housingCut.Angle > Math.PI / 2)
            housingCut.Angle -= 2 * Math.PI;
        housingCut.Bevel = 0 ;
        double rotAngle2 = AngleUtils.GetAngleOnPlane(element.BP.Right.Normal, insPoint.GetVector(endPoints), leftPlane.Normal, false, true, false) ;
        if (rotAngle2 > Math.PI / 2)
            rotAngle2 -= 2 * Math.PI;
        housingCut.RotationAngle = rotAngle2 ;
        result.Add(housingCut);

        // The point lies one depth along the detail normal and half a length plus
        // depth*tan(|rotation|) along the length direction. With length 2, depth 0.5 and rotation
        // PI/4 it sits 1.5 along the length and 0.5 along the normal.
        XYZ point = location + detLengthDir.Multiply(cutLenth / 2 + tanDepth) + detNormal.Multiply(cutDepth);
        XYZ point3 = location + detLengthDir.Negate().Multiply(cutLenth / 2) + detNormal.Multiply(cutDepth);

        // The direction from corner p1 to that point is rotated 90 degrees about the width
        // direction. The line through p1 along it meets the plane through the location normal to
        // the length direction, and half a length along p1's vector to that meeting point gives
        // the second pocket's insertion point.
        XYZ centerVector = p1.GetVector(point) ;
        XYZ rotatedVector = Transform.CreateRotation(detWidthDir, Math.PI / 2).OfVector(centerVector);
        Curve pointLine = p1.NewLine(rotatedVector, false);
        XYZ intersectionPointOnLine = PlaneUtils.NewPlane(detLengthDir, location).Intersect(pointLine);
        XYZ vectorFromLine = p1.GetVector(intersectionPointOnLine);
        XYZ endPointSHGroup = p1 + vectorFromLine.Multiply(cutLenth / 2);

        HousingCut housingCut2 = new HousingCut(cutInfo);
        housingCut2.Type = CutType.PocketBTL;
        housingCut2.Position = position;
        housingCut2.CutPositionPlane = cutPositionPlane;
        housingCut2.LeftSidePlane = leftPlane;
        housingCut2.RightSidePlane = rightPlane;
        // The second pocket keeps the CNC Length and width and copies the main pocket's Angle.
        // Only its insertion point, depth, distances and rotation are new.
        housingCut2.CutLenght = cutLenth;
        housingCut2.InsertionPoint = endPointSHGroup ;
        housingCut2.DepthPoint = endPointSHGroup ;
        housingCut2.CutWidth = cutWidth;
        housingCut2.CutDepth = endPointSHGroup.DistanceTo(cutPositionPlane, true, 1, -1) ;
        housingCut2.DistanceFromStart1 = endPointSHGroup.DistanceTo(element.BP.StartPlaneForDistance, true, 1, -1) ;
        housingCut2.DistanceFromReferenceSide = endPointSHGroup.DistanceTo(rightPlane, true, 1, -1) ;
        housingCut2.Angle = housingCut.Angle ;
        housingCut2.Bevel = 0 ;
        // The rotation is the position plane normal measured against the p1-to-point vector about
        // the left plane normal, then normalized like the others.
        double rotAngle3 = cutPositionPlane.Normal.GetAngleOnPlane(centerVector, leftPlane.Normal, false, true, false);
        if (rotAngle3 > Math.PI / 2)
            rotAngle3 -= 2 * Math.PI;
        housingCut2.RotationAngle = rotAngle3 ;
        result.Add(housingCut2);
      } catch {}
      // After an exception this still holds whichever pockets were added before it.
      return result;
    }

  }
}
