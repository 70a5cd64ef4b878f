/*
 * Builds an ArcCut from a cutting family instance's CNC parameters and location point rather than
 * from its geometry, and decides whether a cut belongs to this parser. Calculate places the cut on
 * the beam side plane nearest the instance's location point and sets the depth point from there.
 * IsPossibleArcCutByDetail requires the ArcCut type and, through IsArcCutByDetail, a detail
 * command name of "arch cut".
 */
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;


using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;
using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutsByDetailsHelperUtils;
using static LanmeNo.Geometry.Extensions.VectorExtentions;
using static LanmeNo.Geometry.LocationUtils;
using static LanmeNo.Geometry.CurveUtils;
using static LanmeNo.Geometry.AngleUtils;
using static LanmeNo.Geometry.FaceUtils;
using static LanmeNo.Geometry.IntersectionUtils;
using static LanmeNo.Geometry.LineUtils;
using static LanmeNo.Geometry.PlaneUtils;
using static LanmeNo.Geometry.PointUtils;
using static LanmeNo.Geometry.ProjectionUtils;
using static LanmeNo.Geometry.VectorUtils;
using static LanmeNo.Utilities.CollectionUtils;
using static LanmeNo.Utilities.DoubleUtilities;
using static LanmeNo.ElementUtils.ParameterUtilsAc;



namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts
{
    public class ArcCutByDetailParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo)
        {
            try
            {
                if (cutInfo?.CuttingElement != null)
                {
                    // Each value is read from the instance or its type; all three must be
                    // positive, though only depth and length end up in the ArcCut.
                    double depth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Depth"));
                    double width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Width"));
                    double length = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Length"));
                    if (depth > 0 && width > 0 && length > 0)
                    {
                        var locationPoint = cutInfo.CuttingElement.GetLocationPointPoint();
                        if (locationPoint != null)
                        {
                            // The side plane nearest the location point fixes both the Position
                            // and the CutPositionPlane.
                            var nearestPlane = beam.BP.FindNearestSidePlaneToPoint(locationPoint);
                            if (nearestPlane != null)
                            {
                                var position = beam.BP.FindPositionByNormal(nearestPlane.Normal);
                                // DepthPoint lies depth units along the negated side normal from
                                // the insertion point; for example, a normal of (0,0,1) and a
                                // depth of 0.1 put it 0.1 below the location point.
                                var result = new ArcCut(cutInfo)
                                {
                                    Position = position,
                                    CutLenght = length,
                                    CutPositionPlane = nearestPlane,
                                    CutDepth = depth,
                                    InsertionPoint = locationPoint,
                                    DepthPoint = locationPoint + nearestPlane.Normal.Negate()*depth,
                                    DistanceFromStart1 = locationPoint.DistanceFromStart(beam.BP.StartPlaneForDistance),
                                };
                                return [result];
                            }
                        }
                    }
                }
            }

            catch (Exception ex1)
            {

            }
            // A missing element, a non-positive parameter, no location point, no nearest plane or
            // any exception all end here with an empty list.
            return [];
        }

        public static bool IsPossibleArcCutByDetail(IParsedElement beam, CutInfo? cut)
        {
            try
            {
                if (cut != null)
                {
                    // A cutting element that is not a FamilyInstance becomes null through the
                    // cast, so the name check returns false.
                    return cut.CuttingElement != null && IsArcCutByDetail(cut.CuttingElement as FamilyInstance) && cut.Type == CutType.ArcCut;
                }
            }
            catch
            {

            }
            return false;
        }

        public static bool IsArcCutByDetail(FamilyInstance? e)
        {
            try
            {
                if (e != null)
                {
                    // The comparison ignores case, so "Arch Cut" also matches; a null name throws,
                    // is caught and gives false.
                    var name = CutsByDetailsHelperUtils.GetDetailCommandName(e, false, "bvx");
                    return name.ToLower() == "arch cut";
                }
            }
            catch { }
            return false;
        }
    }
}
