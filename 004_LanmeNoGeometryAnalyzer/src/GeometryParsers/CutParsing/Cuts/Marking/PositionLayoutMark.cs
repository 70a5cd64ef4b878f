/*
 * Reads a position layout mark detail placed on a beam and turns it into a LayoutPositionMarkCut.
 * Calculate takes the mark's side from the detail's Z axis and its width from "CNC Layout Length"
 * or "##FM b". Its centre is the connector location mapped by the beam's applied transform. From
 * that centre it draws two lines across the chosen face, each running from the left to the right
 * neighbour plane, half the layout length either side along the start plane's normal.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking
{
    public class PositionLayoutMark : ICutParser
    {
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                FamilyInstance detail = cutInfo?.CuttingElement as FamilyInstance;
                if ((cutInfo != null) &&
                    (cutInfo.Type == CutType.PositionLayoutMark) &&
                    (detail != null) &&
                    (CanConstruct(detail)))
                {
                    List<ICut> res = new List<ICut>();
                    Transform trf = Transform.Identity;
                    if (element.PV.AppliedTransform != Transform.Identity)
                    {
                        trf = element.PV.AppliedTransform;
                    }
                    LayoutPositionMarkCut posM = new LayoutPositionMarkCut();
                    // The side comes from the detail's own Z axis; the applied transform is not
                    // used for it.
                    posM.Position = element.BP.FindPositionByNormal(detail.GetTransform().BasisZ);
                    posM.LayoutLength = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, new List<string>() { "CNC Layout Length", "##FM b" }));
                    XYZ p = trf.OfPoint(detail.GetLocationPointByConnector());
                    // InsertionPoint and pInv sit half the layout length on opposite sides of the
                    // centre. With length 0.2 and the centre at 1.0 along the start normal they
                    // are at 1.1 and 0.9, so the two lines are 0.2 apart.
                    posM.InsertionPoint = p + element.BP.StartPlaneForDistance.Normal * (posM.LayoutLength / 2);
                    posM.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(posM.InsertionPoint, element.BP.StartPlaneForDistance);
                    Plane leftP = null;
                    Plane rightP = null;
                    var pos = element.BP.GetBoundingPlaneByPosition(posM.Position);
                    // The bounding plane of the found position is the face the lines lie on; its
                    // left and right neighbours give each line's end points.
                    element.BP.FindLeftRightSidePlanesForCutPossition(pos, ref leftP, ref rightP);
                    XYZ lineP1 = posM.InsertionPoint.GetOnPlane(leftP);
                    XYZ lineP2 = posM.InsertionPoint.GetOnPlane(rightP);
                    XYZ pInv = p + element.BP.StartPlaneForDistance.Normal.Negate() * (posM.LayoutLength / 2);
                    XYZ lineP3 = pInv.GetOnPlane(leftP);
                    XYZ lineP4 = pInv.GetOnPlane(rightP);
                    posM.LeftLine = lineP1.NewLine(lineP2);
                    posM.RightLine = lineP3.NewLine(lineP4);
                    res.Add(posM);
                    return res;
                }
            }
            catch (Exception) { }
            // Empty when the cut info doesn't match or anything throws.
            return new List<ICut>();
        }
        /// <summary>
        /// True when the lower-cased command name is "position layout mark" and at least one of the
        /// two length parameters exists; an exception gives false.
        /// </summary>
        public static bool CanConstruct(FamilyInstance detail)
        {
            try
            {
                if ((CutsByDetailsHelperUtils.GetDetailCommandName(detail).ToLower() == "position layout mark") &&
                    ((ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Layout Length") != null) ||
                    (ParameterUtilsAc.GetParameter_InstanceOrType(detail, "##FM b") != null))
                    )
                {
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }
    }
}
