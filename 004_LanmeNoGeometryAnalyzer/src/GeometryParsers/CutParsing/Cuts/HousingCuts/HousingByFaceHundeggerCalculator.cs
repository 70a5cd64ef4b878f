/*
 * Turns one face of a beam into a HousingCut measured against the beam's bounding planes.
 * Calculate picks the side plane that best faces the given face and finds that plane's left and
 * right neighbours. It measures the face for length, width and depth, then takes the insertion
 * point, distances and angles from the face's length line. A missing side plane or any thrown
 * exception gives null instead of a cut.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Common;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    public class HousingByFaceHundeggerCalculator
    {
        public HousingCut Calculate(IParsedElement beamM, FaceInfo fi)
        {
            try
            {
                // The face normal is matched against the side planes, with the Right normal passed
                // as a reference direction; null means no side plane qualified, so no cut is
                // built.
                var pos = beamM.BP.FindSidePlaneBySmallestAngleToDir(fi.N, beamM.BP.Right.Normal);
                if (pos == null)
                {
                    return null;
                }


                var position = beamM.BP.FindPositionByNormal(pos.Normal);
                Plane leftP = null;
                Plane rightP = null;
                beamM.BP.FindLeftRightSidePlanesForCutPossition(pos, ref leftP, ref rightP);
                // Length and width come from the face outline itself, not from the beam's
                // dimensions.
                var afaDims = FaceAnalyzerForDimensions.Create(fi.F).Analyze().SwapForBiggerLength();

                HousingCut hc = new HousingCut(new CutInfo()
                {
                    CutFaces = new List<FaceInfo>() { fi },
                })
                {
                    Type = CutType.Housing,
                    Position = position,
                    CutPositionPlane = pos,
                    CenterFace = fi,
                    LeftSidePlane = leftP,
                    RightSidePlane = rightP,
                    CutLenght = afaDims.GetLength(),
                    CutWidth = afaDims.GetWidth()
                };

                XYZ depthP = null;
                // depthP is filled by the helper through ref and later stored as DepthPoint.
                hc.CutDepth = CutParsingHelperUtils.CalculateDepth(new List<FaceInfo>() { fi }, pos, ref depthP);


                Curve lengthL = afaDims.GetLengthLine();


                // Orients the length line so its start is the end nearer the beam's Left plane: a
                // start 0.3 away and an end 0.1 away gets reversed. AngleDir and both angles
                // depend on this direction.
                if (lengthL.DistanceTo(0, beamM.BP.Left) > lengthL.DistanceTo(1, beamM.BP.Left))
                {
                    lengthL = lengthL.CreateReversed();
                }

                // The midpoint is the same whichever way the line points, but the distances below
                // are measured from it.
                hc.InsertionPoint = lengthL.MiddlePoint();
                hc.DistanceFromStart1 = hc.InsertionPoint.DistanceTo(beamM.BP.StartPlaneForDistance);
                hc.DistanceFromReferenceSide = hc.InsertionPoint.DistanceTo(rightP);
                hc.DepthPoint = depthP;
                hc.AngleDir = lengthL.Direction();

                hc.Angle = AngleUtils.GetAngleOnPlane(lengthL.Direction(), leftP.Normal, pos.Normal);
                hc.Bevel = 0d;

                double detAngle = AngleUtils.GetAngleOnPlane(beamM.BP.Right.Normal, lengthL.Direction(), leftP.Normal);
                // Raw angles above π/2 are shifted down by 2π, so 3π/2 becomes −π/2.
                if (detAngle > Math.PI / 2)
                {
                    detAngle = detAngle - 2 * Math.PI;
                }
                hc.RotationAngle = detAngle;
                return hc;
            }
            catch (Exception)
            { }
            // Reached only when the try block threw.
            return null;
        }


    }
}
