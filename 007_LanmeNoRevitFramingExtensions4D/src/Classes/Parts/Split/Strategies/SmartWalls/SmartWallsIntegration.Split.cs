/*
 * The split lines of the SmartWalls split tab: with the tab in use, a sheathing part is divided
 * along the frame members of its host marked with the split parameter (GLOBAL_PARAMETERS.SplitPart),
 * and, where the strategy asks for it, beside the openings by the sheathing's opening settings.
 * Written from the callers in the split strategies.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.WorkshopDrawings.Model;

public partial class SmartWallsIntegration
{
    /// <summary>True when the split tab is in use: the frame members with the split parameter divide the part.</summary>
    public bool IsGenerateDivisionsBySplitParameterByPriorityEnabled() => Settings?.IsSplitTabEnabled == true;

    /// <summary>The split lines between the bounds through the frame members marked to split the part.</summary>
    public List<SplittingCurve> SplitBySmartWallsSettings(Part part, XYZ divideStartPoint, TwoBoundingPlanes bp)
    {
        var result = new List<SplittingCurve>();
        if (Settings?.IsSplitTabEnabled != true || part == null || bp == null)
        {
            return result;
        }

        XYZ splitDirection = bp.GetLineBetweenBounds(divideStartPoint).Direction;

        foreach (TotalFrame frame in GetFrames(part))
        {
            foreach (FamilyInstance beam in frame.GetAllFrameBeams(_doc))
            {
                if (!beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.SplitPart))
                {
                    continue;
                }

                var location = (beam.Location as LocationCurve)?.Curve;
                if (location is Line line && line.Direction.AreParallel(splitDirection))
                {
                    result.Add(new SplittingCurve(bp.GetLineBetweenBounds(line.Evaluate(0.5, true)), line, "SmartWalls"));
                }
            }
        }

        return result;
    }

    /// <summary>
    ///     As above, the bounds taken from a split line at the start; with addSplitsOnOpenings the part is divided beside
    ///     each opening too, moved out by the opening's left and right offsets.
    /// </summary>
    public List<SplittingCurve> SplitBySmartWallsSettings(Part part, XYZ divideStartPoint, Line intersectionLineFromStart,
        Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOpeningOffset, bool addSplitsOnOpenings)
    {
        if (intersectionLineFromStart == null)
        {
            return new List<SplittingCurve>();
        }

        XYZ direction = intersectionLineFromStart.Direction;
        var bp = new TwoBoundingPlanes
        {
            Plane1 = PlaneUtils.NewPlane(direction, intersectionLineFromStart.GetEndPoint(0)),
            Plane2 = PlaneUtils.NewPlane(direction, intersectionLineFromStart.GetEndPoint(1)),
            Plane1IsBottomOfOriginal = true,
            Plane2IsTopOfOriginal = true
        };

        var result = SplitBySmartWallsSettings(part, divideStartPoint, bp);
        if (addSplitsOnOpenings && Settings?.IsSplitTabEnabled == true)
        {
            result.AddRange(SplitOnOpeningSides(part, bp, additionalOpeningOffset));
        }

        return result;
    }

    /// <summary>The split tab's lines when the part is split by priority rounds (the caller tags their round).</summary>
    public List<SplittingCurve> SplitBySmartWallsSettingsByPriorityMode(Part part, XYZ divideStartPoint, TwoBoundingPlanes bp)
    {
        return SplitBySmartWallsSettings(part, divideStartPoint, bp);
    }

    private List<SplittingCurve> SplitOnOpeningSides(Part part, TwoBoundingPlanes bp,
        Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOpeningOffset)
    {
        var result = new List<SplittingCurve>();

        foreach (TotalFrame frame in GetFrames(part))
        {
            var fv = frame.CommonWallFrameInfo.FrameV;
            foreach (FrameOpening opening in frame.GetSingleFrameOpenings())
            {
                var openingType = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(opening.OpeningInfo.CategoryOfOpening);
                var settings = _getOpeningSettings?.Invoke(openingType, additionalOpeningOffset, opening.OpeningInfo.Width,
                    opening.OpeningInfo.OpeningUID);
                if (settings == null)
                {
                    continue;
                }

                XYZ left = opening.OpeningInfo.GetLeftLine(fv).GetEndPoint(0) - fv.LeftToRight * settings.LeftOffset;
                XYZ right = opening.OpeningInfo.GetRightLine(fv).GetEndPoint(0) + fv.LeftToRight * settings.RightOffset;
                result.Add(new SplittingCurve(bp.GetLineBetweenBounds(left), "SplitOnOpeningSide"));
                result.Add(new SplittingCurve(bp.GetLineBetweenBounds(right), "SplitOnOpeningSide"));
            }
        }

        return result;
    }

    private static List<TotalFrame> GetFrames(Part part)
    {
        return part.GetParentHostObject()?.GetTotalFramesFromElement() ?? new List<TotalFrame>();
    }
}
