/*
 * Recognises brace-shoulder details placed on a beam and turns each one into a BraceShoulder cut.
 * Calculate is the parser entry point: it checks the cutting element with IsBraceShoulderByDetail
 * and, on a match, hands it to CreateProfileContourByDetail. That method reads the detail's
 * connector location, direction and parameters and places them against the beam's planes.
 * FindBraceShoulderByDetails is a separate static filter that picks matching family instances out
 * of an element list and drops instances that share a location. Every method turns failures into
 * an empty list, null or false instead of throwing.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BraceShoulderCuts;
public class BraceShoulderByDetailHundeger : ICutParser
{
    public List<ICut> Calculate(IParsedElement beam, CutInfo? cut)
    {
        try
        {
            var result = new List<ICut>();
            // A null cut throws on this access and ends in the empty list below. A cutting element
            // that is not a FamilyInstance becomes null through the as-cast and fails the detail
            // check.
            if (cut.CuttingElement is not null && IsBraceShoulderByDetail(cut.CuttingElement as FamilyInstance))
            {
                // Only a Left cut maps to VectorDirection.Left; every other cut position,
                // including None, yields Right.
                var k = CreateProfileContourByDetail(beam, cut.CuttingElement as FamilyInstance, cut.Position == CutPosition.Left ? VectorDirection.Left : VectorDirection.Right);
                if (k is not null)
                {
                    result.Add(k);
                }
            }

            return result;
        }
        catch { }
        return new List<ICut>();
    }

    public BraceShoulder? CreateProfileContourByDetail(IParsedElement beamM, FamilyInstance? braceShoulderElement, VectorDirection orientation)
    {
        try
        {
            if (beamM is not null && braceShoulderElement is not null)
            {
                var location = braceShoulderElement.GetLocationPointByConnector();
                if (location is not null)
                {
                    // The detail's length direction is negated before use, and the beam must have
                    // a plane whose normal matches it, otherwise no cut is produced.
                    var d1 = braceShoulderElement.GetDetailLengthDirection().Negate();
                    var d2 = braceShoulderElement.GetDetailWidthDirection();
                    if (beamM.BP.FindPlaneByNormal(d1, false) is not null)
                    {
                        var position = beamM.BP.FindPositionByNormal(d1);
                        // A direction that the beam planes cannot place on a side gives
                        // CutPosition.None, and the method then returns null.
                        if (position != CutPosition.None)
                        {
                            return new BraceShoulder
                            {
                                Orientation = orientation,
                                InsertionPoint = location,
                                DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(location, beamM.BP.StartPlaneForDistance),
                                Position = position,
                                Angle = braceShoulderElement.GetParameter_InstanceOrType("Angle").GetParameterValueAsDoubleNotNullable(),
                                Depth1 = braceShoulderElement.GetParameter_InstanceOrType("Depth_p").GetParameterValueAsDoubleNotNullable(),
                                Depth2 = braceShoulderElement.GetParameter_InstanceOrType("Depth_p").GetParameterValueAsDoubleNotNullable(),
                                SplinterFree = braceShoulderElement.GetParameterValueAsBooleanNotNullableInstanceOrType("Splinter Free")
                            };
                        }
                    }
                }
            }
        }
        catch { }
        return null;
    }

    public static List<FamilyInstance> FindBraceShoulderByDetails(List<Element> elements)
    {
        var result = new List<FamilyInstance>();
        if (!CollectionUtils.IsNullOrEmptyIList(elements))
        {
            foreach (var item in elements)
            {
                if (IsBraceShoulderByDetail(item as FamilyInstance))
                {
                    // Duplicates are dropped by location: an item whose point lies within 0.0001
                    // of an instance already kept is skipped, so the first of two coincident
                    // details wins.
                    if (!result.Any(c => (LocationUtils.GetLocationPointPoint(c)).IsTwoPointsEqualByDoubleComparison(LocationUtils.GetLocationPointPoint(item), 0.0001)))
                    {
                        result.Add(item as FamilyInstance);
                    }
                }
            }
        }

        return result;
    }

    public static bool IsBraceShoulderByDetail(FamilyInstance? e)
    {
        try
        {
            if (e is not null)
            {
                // The command name is lower-cased before the comparison, so 'BraceShoulder' and
                // 'SimpleScarf' both match. Any exception while reading the name counts as no
                // match.
                return new List<string> { "simplescarf", "braceshoulder" }.Any(c => c == e.GetDetailCommandName(false, "bvx").ToLower());
            }
        }
        catch { }
        return false;
    }
}
