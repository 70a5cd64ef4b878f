/*
 * Helpers used while updating noggings write Revit parameters onto placed beam family instances
 * from their frame segment data. NoggingUpdaterUtils copies slopes and angles from the joined
 * elements, decides build-in-place flags by row, and writes side, rotation, FM and flange
 * settings. It also copies '#'-prefixed construction parameters from a source element.
 * ParameterCopierFromAnyStudInstanceToHorizonatalNoggings takes the first stud beam of a frame and
 * copies its values into every horizontal nogging through those same '#' parameter pairs. Several
 * methods swallow all exceptions, so a failure stops the remaining writes silently instead of
 * aborting the update.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using AutoFormulaManager = LanmeNo.Revit.FramingExtensions4D.FormulaManager.AutoFormulaManager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;

public static class NoggingUpdaterUtils
{
    /// <summary>
    /// Writes slope parameters only when copySlope is set, for the start and/or end as requested.
    /// For each end it sets the segment angle, the rim slope and the T angle. Vertical noggings
    /// take their bottom or top slope from the element joined at that end when there is one; others
    /// use the segment's angle. Any exception is swallowed, so values written before it stay in
    /// place.
    /// </summary>
    public static void CopyParametersFromJoinedElements(TotalFrame frame, FamilyInstance beam, HorizontalFrameSegment segment, FrameDatumPlane datumPlane, StudType studType, bool copySlope, bool copyStartParameters = true, bool copyEndParameters = true)
    {
        try
        {
            if (beam != null && segment != null)
            {
                if (copySlope)
                {
                    if (copyStartParameters)
                    {
                        segment.Angles?.SetStartAngle(beam, frame);
                        BeamCreator.SetStartRimSlope(beam, segment.StartRimAngleWithGround);
                        FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle_Start", segment.StartTAngle);
                        if (StudTypeUtilities.IsVerticalNogging(studType))
                        {
                            if (segment.JoinsToOnStart != null)
                            {
                                BeamCreator.SetBottomSlopeFromElementOnBottom(beam, segment.JoinsToOnStart, frame, datumPlane, true);
                            }
                            else
                            {
                                BeamCreator.SetBottomSlope(beam, segment.Angles.StartAngle);
                            }
                        }
                        else
                        {
                            BeamCreator.SetBottomSlope(beam, segment.Angles.StartAngle);
                        }
                    }
                    if (copyEndParameters)
                    {
                        segment.Angles?.SetEndAngle(beam, frame);
                        BeamCreator.SetEndRimSlope(beam, segment.EndRimAngleWithGround);
                        FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle_End", segment.EndTAngle);
                        if (StudTypeUtilities.IsVerticalNogging(studType))
                        {
                            if (segment.JoinsToOnEnd != null)
                            {
                                BeamCreator.SetTopSlopeFromElementOnTop(beam, segment.JoinsToOnEnd, frame, datumPlane, true);
                            }
                            else
                            {
                                BeamCreator.SetTopSlope(beam, segment.Angles.EndAngle);
                            }
                        }
                        else
                        {
                            BeamCreator.SetTopSlope(beam, segment.Angles.EndAngle);
                        }
                    }
                }
            }
        }
        catch
        {
            //ignored
        }
    }

    /// <summary>
    /// Copies values from joinsTo into beam, using the list
    /// FramingParameterUtils.GetParametersToCopy returns for beam. Nothing is copied when joinsTo
    /// is null or that list is empty.
    /// </summary>
    public static void CopyParameterFromJoinedElement(FamilyInstance beam, FamilyInstance joinsTo)
    {
        if (joinsTo != null)
        {
            var parametersToSkip = FramingParameterUtils.GetParametersToCopy(beam);
            if (parametersToSkip.Any())
            {
                ParameterUtilsAc.CopyParameterValues(joinsTo, beam, parametersToSkip);
            }
        }
    }

    /// <summary>
    /// Turns BuildInPlace and LinkToConnectedWall on only for the outer rows of the array. Each
    /// flag still requires its own definition flag to be set.
    /// </summary>
    public static void SetBuildInPlace(CustomJoinItemAnalyzed item, FamilyInstance beam, HorizontalFrameSegment segment, ArrayNoggings currentArray, int currentArrayMaxPlacedRowNumber)
    {
        try
        {
            var linkToConnectedWall = item.Item.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall;
            var buildInPlace = item.Item.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace;

            if (ArrayFromTopBottomUtils.IsFromBottom(currentArray.ArrayDirection))
            {
                var nbFromBottom = currentArray.BuildInPlaceSettings.NumberOfRowsFromBottom;
                // Rows are counted from the bottom here. Example: 2 rows from the bottom, 1 from
                // the top and a max placed row of 6 give nbFromTop 5, so rows 1, 2 and 6 are
                // flagged.
                var nbFromTop = currentArrayMaxPlacedRowNumber - currentArray.BuildInPlaceSettings.NumberOfRowsFromTop;
                BeamCreator.SetBuildInPlace(beam, buildInPlace && (segment.RowNumber <= nbFromBottom || segment.RowNumber > nbFromTop));
                BeamCreator.SetLinkToConnectedWall(beam, linkToConnectedWall && (segment.RowNumber <= nbFromBottom || segment.RowNumber > nbFromTop));
            }

            // Mirror case when rows are counted from the top: the top count is used directly, and
            // the bottom rows are those above the max row minus the bottom count.
            if (ArrayFromTopBottomUtils.IsFromTop(currentArray.ArrayDirection))
            {
                var nbFromTop = currentArray.BuildInPlaceSettings.NumberOfRowsFromTop;
                var nbFromBottom = currentArrayMaxPlacedRowNumber - currentArray.BuildInPlaceSettings.NumberOfRowsFromBottom;
                BeamCreator.SetBuildInPlace(beam, buildInPlace && (segment.RowNumber <= nbFromTop || segment.RowNumber > nbFromBottom));
                BeamCreator.SetLinkToConnectedWall(beam, linkToConnectedWall && (segment.RowNumber <= nbFromTop || segment.RowNumber > nbFromBottom));
            }
        }
        catch
        {
            //ignored
        }
    }

    /// <summary>
    /// Order matters here. Side flags are written first, then any rotation on a regenerated
    /// document, then FM start and end. Next comes the split-gap to flange conversion, another
    /// regeneration if flanges exist, and finally the remaining segment parameters.
    /// </summary>
    public static void SetAdditionalParameters(TotalFrame frame, HorizontalFrameSegment segment, FamilyInstance beam, bool rotate180)
    {
        if (segment.GetSetting(GLOBAL_PARAMETERS.LEFT_SIDE, out bool isLeft))
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, isLeft);
        }

        if (segment.GetSetting(GLOBAL_PARAMETERS.RIGHT_SIDE, out bool isRight))
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, isRight);
        }

        if (segment.GetSetting("RIGHT_SIDE_ROTATE_TYPE", out bool rightSideRotateType))
        {
            if (rightSideRotateType)
            {
                DocumentRefreshUtils.RegenerateDocument(beam.Document);
                // isRight and isLeft are the out values of the earlier GetSetting calls; if both
                // are true, the beam is rotated for both sides.
                if (isRight)
                {
                    CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, FrameSide.Right, rotate180);
                }

                if (isLeft)
                {
                    CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, FrameSide.Left, rotate180);
                }
            }

            //setting parameters after rotation
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, isRight);
        }

        // Looks up the plate segment of the element joined at the start. The null-conditional
        // passes a null id when nothing is joined there.
        var startAnyPlateSegment = frame.SearchAnyPlateSegmentByBeamUid(segment.JoinsToOnStart?.UniqueId);
        // An explicit FM_START setting wins. Otherwise, when an element is joined, FM start is on
        // exactly when that element belongs to a plate segment. With neither, FM start is left
        // untouched.
        if (segment.GetSetting(GLOBAL_PARAMETERS.FM_START, out bool isStartFm))
        {
            BeamCreator.SetFmStart(beam, isStartFm, frame, startAnyPlateSegment);
        }
        else if (segment.JoinsToOnStart != null)
        {
            BeamCreator.SetFmStart(beam, startAnyPlateSegment != null, frame, startAnyPlateSegment);
        }

        var endAnyPlateSegment = frame.SearchAnyPlateSegmentByBeamUid(segment.JoinsToOnEnd?.UniqueId);
        // The start number is written in every case. The end number below is written only when
        // neither FM_END nor an end join applies.
        BeamCreator.SetFmStartNumber(beam, frame, startAnyPlateSegment);

        if (segment.GetSetting(GLOBAL_PARAMETERS.FM_END, out bool isEndFm))
        {
            BeamCreator.SetFmEnd(beam, isEndFm, frame, endAnyPlateSegment);
        }
        else if (segment.JoinsToOnEnd != null)
        {
            BeamCreator.SetFmEnd(beam, endAnyPlateSegment != null, frame, endAnyPlateSegment);
        }
        else
        {
            BeamCreator.SetFmEndNumber(beam, frame, endAnyPlateSegment);
        }

        if ((segment.HasSetting(GLOBAL_PARAMETERS.SPLIT_GAP_START) ||
             segment.HasSetting(GLOBAL_PARAMETERS.SPLIT_GAP_END)))
        {
            // When the beam uses flanges for split gaps, each gap setting is replaced by a flange
            // setting of minus twice its value; for example, a gap of 5 becomes a flange of -10.
            // Removing the gap setting stops a later call from converting it again.
            if (AutoFormulaManager.UseFlangeForSplitGap(beam))
            {
                if (segment.HasSetting(GLOBAL_PARAMETERS.SPLIT_GAP_START))
                {
                    segment.GetSetting(GLOBAL_PARAMETERS.SPLIT_GAP_START, out double splitGapStart);
                    segment.RemoveSetting(GLOBAL_PARAMETERS.SPLIT_GAP_START);
                    segment.SetSetting(GLOBAL_PARAMETERS.START_FLANGE, splitGapStart * -2);
                }

                if (segment.HasSetting(GLOBAL_PARAMETERS.SPLIT_GAP_END))
                {
                    segment.GetSetting(GLOBAL_PARAMETERS.SPLIT_GAP_END, out double splitGapEnd);
                    segment.RemoveSetting(GLOBAL_PARAMETERS.SPLIT_GAP_END);
                    segment.SetSetting(GLOBAL_PARAMETERS.END_FLANGE, splitGapEnd * -2);
                }
            }
        }

        // Regenerates whenever any flange setting exists, including ones just converted, before
        // BeamCreator.SetAdditionalParameters writes the rest.
        if ((segment.HasSetting(GLOBAL_PARAMETERS.START_FLANGE) ||
             segment.HasSetting(GLOBAL_PARAMETERS.END_FLANGE)))
        {
            DocumentRefreshUtils.RegenerateDocument(beam.Document);
        }

        BeamCreator.SetAdditionalParameters(segment, beam);
    }

    /// <summary>
    /// True for horizontal siding configurations, or for vertical siding when the stud type is a
    /// horizontal nogging.
    /// </summary>
    public static bool IsHorizontalSiding(ConfigurationType ct, StudType studType)
    {
        return ConfigurationTypeUtils.IsHorizontalSidingConfiguration(ct) ||
               (ConfigurationTypeUtils.IsVerticalSiding(ct) && StudTypeUtilities.IsHorizontalNogging(studType));
    }

    /// <summary>
    /// When no pair list is given, it is built from beam's '#' construction parameters and
    /// returned, so the caller can pass it back next time and skip the lookup. Values are written
    /// through the cached parameter setter.
    /// </summary>
    public static List<Tuple<string, string>> CopyParameters(FamilySymbol verticalSymbol, List<Tuple<string, string>> parametersToCopyFromVertical,
        Element beam)
    {
        if (parametersToCopyFromVertical == null)
        {
            parametersToCopyFromVertical = GetConstructionGroupParameterWithHashtag(beam);
        }

        Action<Element, string, object> setParameter = (element, parameterName, value) =>
        {
            FramingParameterUtils.SetCachedParameterValue(element, parameterName, value);
        };
        ParameterUtilsAc.CopyParameterValues(verticalSymbol, beam, parametersToCopyFromVertical, setParameter);
        return parametersToCopyFromVertical;
    }

    public static List<Tuple<string, string>> GetConstructionGroupParameterWithHashtag(Element beam)
    {
        var parametersToCopyFromVertical = new List<Tuple<string, string>>();
        // Only Construction-group parameter names starting with '#' are kept; when none match, the
        // empty list is returned.
        var names = ParameterUtilsAc.GetParameterNamesInGroup(beam, GroupTypeId.Construction).FindAll(x => x.StartsWith("#"));
        if (names.Count > 0)
        {
            parametersToCopyFromVertical = new List<Tuple<string, string>>();
            names.ForEach(x =>
            {
                // Each pair is (name, name with every '#' removed); for example, '#Width' gives
                // ('#Width', 'Width').
                parametersToCopyFromVertical.Add(new Tuple<string, string>(x, x.Replace("#", "")));
            });
        }

        return parametersToCopyFromVertical;
    }

    /// <summary>
    /// With setLeftRightParameters, both brace insert flags are written. Otherwise the beam side is
    /// set from braceAddPossiton and the side offset is reset to 0.
    /// </summary>
    public static void SetLeftRightParameters(bool setLeftRightParameters, bool isLeft, bool isRight, FamilyInstance beam, BraceAddPossiton braceAddPossiton)
    {
        if (setLeftRightParameters)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, isRight);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, isLeft);
        }
        else
        {
            BeamCreator.SetSide(beam, braceAddPossiton);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, 0);
        }
    }

    /// <summary>
    /// Each flag is true when either the join item definition's rotated position or the analyzed
    /// item's own position is anyway external (or internal). Nothing is written when beam, item or
    /// its definition is null, so existing values stay.
    /// </summary>
    public static void SetExternalInternal(Element beam, CustomJoinItemAnalyzed? item)
    {
        if (beam != null)
        {
            if (item?.Item?.JoinItemDefinition != null)
            {
                SetIsExternal(beam, JoinItemRotatedPositionTypeUtils.IsAnywayExternal(item.Item.JoinItemDefinition.RotatedPosition)
                                    || JoinItemRotatedPositionTypeUtils.IsAnywayExternal(item.IsExternalInternal));
                SetIsInternal(beam, JoinItemRotatedPositionTypeUtils.IsAnywayInternal(item.Item.JoinItemDefinition.RotatedPosition)
                                    || JoinItemRotatedPositionTypeUtils.IsAnywayInternal(item.IsExternalInternal));
            }
        }
    }

    public static void SetIsExternal(Element beam, bool isExternal)
    {
        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.External, isExternal);
    }

    public static void SetIsInternal(Element beam, bool isInternal)
    {
        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.Internal, isInternal);
    }
}

/// <summary>
/// Holds the frame and document given at construction; Copy does nothing when either one is null.
/// </summary>
public class ParameterCopierFromAnyStudInstanceToHorizonatalNoggings
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
    }

    public void Copy()
    {
        if (_frame != null && _doc != null)
        {
            // Only the first stud beam the frame returns is used as the source for every nogging.
            // With no stud, the private Copy does nothing.
            var stud = _frame.GetStudBeams(_doc)
                .FirstOrDefault();

            var horizontalNoggings = _frame?.GetHorizontalNoggingBeams(_doc);
            Copy(horizontalNoggings, stud);
        }
    }

    private void Copy(IEnumerable<FamilyInstance> horizontalNoggings, Element stud)
    {
        // Any exception ends the copy silently, leaving later noggings unchanged.
        try
        {
            if (horizontalNoggings != null && stud != null)
            {
                // The parameter list and stud values are built once per family from its first
                // instance, then applied to all instances of that family.
                foreach (var noggingGroup in horizontalNoggings.GroupBy(x => x.Symbol.Family.Id))
                {
                    var parameters = GetParameterValues(noggingGroup.FirstOrDefault(), stud);
                    foreach (var nogging in noggingGroup)
                    {
                        foreach (var parameter in parameters)
                        {
                            FramingParameterUtils.SetParameterValue(nogging, parameter.DestinationParameterName, parameter.ParameterValue);
                        }
                    }
                }
            }
        }
        catch
        {
            //Ignored
        }
    }

    /// <summary>
    /// For each '#' pair, the stud is read under the name without '#', and the value is set on the
    /// nogging under the '#' name; for example, stud 'Width' feeds nogging '#Width'.
    /// </summary>
    private static List<ParameterValueAndDestinationParameterName> GetParameterValues(Element nogging, Element stud)
    {
        var parametersToCopyFromVertical = NoggingUpdaterUtils.GetConstructionGroupParameterWithHashtag(nogging);
        var result = new List<ParameterValueAndDestinationParameterName>();
        foreach (var pair in parametersToCopyFromVertical)
        {
            result.Add(new ParameterValueAndDestinationParameterName
            {
                SourceParameterName = pair.Item2,
                DestinationParameterName = pair.Item1,
                ParameterValue = ParameterUtilsAc.GetParameterValue(stud, pair.Item2)
            });
        }

        // Pairs whose stud parameter gave null are dropped, so the noggings keep their current
        // values for those parameters.
        result.RemoveAll(x => x.ParameterValue == null);
        return result;
    }

    /// <summary>
    /// One planned write: a value read from the stud under SourceParameterName, to be set on a
    /// nogging under DestinationParameterName.
    /// </summary>
    private class ParameterValueAndDestinationParameterName
    {
        public string SourceParameterName { get; set; }
        public string DestinationParameterName { get; set; }
        public object ParameterValue { get; set; }
    }
}
