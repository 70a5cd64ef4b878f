/*
 * Static checks that decide whether the trimmers between two joined openings let framing pass
 * through at sill (bottom) or header (top) level. The class also has thin wrappers that forward
 * pass-through distance queries to the joined trimmer. A trimmer permits passage only if its left,
 * centre and right custom types each permit it. A custom type permits it only if every item of its
 * left-side definition does. A null anywhere in a custom type's chain counts as not allowed, while
 * an item without a positive count is treated as allowed.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

public class OpeningOpeningJoinController
{
    internal static bool IsConfigAllowingToJoinLeftRightOnBottom(JoinedOpeningConfig joinConfig)
        => CanPassThroughBottom(joinConfig.Trimmer);

    internal static bool CanPassThroughBottom(JoinedTrimmer joinedTrimmer)
        => CanPassOnBottom(joinedTrimmer.LeftCustom)
           && CanPassOnBottom(joinedTrimmer.CenterCustom)
           && CanPassOnBottom(joinedTrimmer.RightCustom);

    /// <summary>
    /// Only CustomTypeLeft's definition is inspected. An empty item list makes All return true,
    /// while a null link makes the comparison null == true, which is false.
    /// </summary>
    public static bool CanPassOnBottom(CustomTrimmerType joinedTrimmerLayeredTypes)
    {
        return joinedTrimmerLayeredTypes?.CustomTypeLeft?.Definition?.Items?.All(IsAllowedToPassAtBottom) == true;
    }

    /// <summary>
    /// A null item, or one with Count null or 0, fails the Count &gt; 0 test and is allowed. A
    /// counted item with no trimmer data blocks passage. Otherwise the trimmer type decides.
    /// </summary>
    public static bool IsAllowedToPassAtBottom(Classes.Joins.CustomFramingJoins.Model.CustomJoinItemWithType item)
    {
        if (item?.JoinItemDefinition?.Count > 0)
        {
            var trimmerData = item.JoinItemDefinition.TrimmerData;
            if (trimmerData is null)
                return false;
            return Frame.FrameElements.Opening.TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(trimmerData.TrimmerType);
        }
        return true;
    }

    /// <summary>
    /// Forwards to the joined trimmer with the side chosen by left; one out value of the trimmer
    /// call is discarded.
    /// </summary>
    internal static bool GetPassThroughDistanceBottom(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, ToolSettings toolSettings,
                                                      JoinedOpeningConfig inBetweenJoinedOpeningConfig, Document doc, double coreLayerWidth,
                                                      bool left, out double distanceToStop, out double lengthen, out TwoElementsConnectionType connection)
        => inBetweenJoinedOpeningConfig.Trimmer.GetPassThroughDistanceBottom(
               fv, inBetween, doc, toolSettings, coreLayerWidth,
               out distanceToStop, out lengthen, out _, out connection, left: left);

    internal static bool IsConfigAllowingToJoinLeftRightOnTop(JoinedOpeningConfig joinConfig, StudType headerStudType)
        => CanPassThroughTop(joinConfig.Trimmer, headerStudType);

    /// <summary>
    /// Same all-three-sides rule as the bottom check, but the trimmer type is judged together with
    /// the header stud type.
    /// </summary>
    internal static bool CanPassThroughTop(JoinedTrimmer joinedTrimmer, StudType headerStudType)
        => CanPassOnTop(joinedTrimmer.LeftCustom, headerStudType)
           && CanPassOnTop(joinedTrimmer.CenterCustom, headerStudType)
           && CanPassOnTop(joinedTrimmer.RightCustom, headerStudType);

    public static bool CanPassOnTop(CustomTrimmerType joinedTrimmerLayeredTypes, StudType headerStudType)
    {
        return joinedTrimmerLayeredTypes?.CustomTypeLeft?.Definition?.Items?.All(item => IsAllowedToPassAtTop(item, headerStudType)) == true;
    }

    public static bool IsAllowedToPassAtTop(Classes.Joins.CustomFramingJoins.Model.CustomJoinItemWithType item, StudType headerStudType)
    {
        if (item?.JoinItemDefinition?.Count > 0)
        {
            var trimmerData = item.JoinItemDefinition.TrimmerData;
            if (trimmerData is null)
                return false;
            return Frame.FrameElements.Opening.TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(trimmerData.TrimmerType, headerStudType);
        }
        return true;
    }

    /// <summary>
    /// The out parameters are ordered differently from GetPassThroughDistanceBottom: here
    /// connection comes before the distances, and the header stud type is the last parameter.
    /// </summary>
    internal static bool GetPassThroughDistanceTop(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, ToolSettings toolSettings,
                                                   JoinedOpeningConfig inBetweenJoinedOpeningConfig, Document doc, double coreLayerWidth,
                                                   bool left, out TwoElementsConnectionType connection,
                                                   out double distanceToStop, out double lengthen, StudType headerStudType)
        => inBetweenJoinedOpeningConfig.Trimmer.GetPassThroughDistanceTop(
               fv, inBetween, doc, toolSettings, coreLayerWidth,
               out distanceToStop, out lengthen, out _, headerStudType,
               out connection, left: left);
}
