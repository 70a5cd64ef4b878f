/*
 * Holds the options for studs placed between openings and exposes them as rule parameters in the
 * settings UI. CreateRuleParameters builds three parameters from the current fields, and
 * UpdateFromRuleParameters reads them back by the same keys. AlignTypePropertyChanged locks the
 * two boolean options whenever the alignment type is None.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

public enum BetweenOpeningsStudAlignmentType
{
    None,
    AlignWithOpeningKingSides,
    AlignWithOpeningKinAxis,
    AlignWithOpeningKinAxisKeepFirstLast,
    AlignWithJackStuds
}

public static class BetweenOpeningsStudAlignmentTypeExtensions
{
    /// <summary>
    /// True only for the two king-based types; AlignWithOpeningKinAxisKeepFirstLast and
    /// AlignWithJackStuds return false.
    /// </summary>
    public static bool IsKingsDependent(this BetweenOpeningsStudAlignmentType enu)
    {
        return enu == BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxis ||
               enu == BetweenOpeningsStudAlignmentType.AlignWithOpeningKingSides;
    }
}

public class StudsBetweenOpeningOptions
{
    public bool IncludeZeroVolumeElements;
    public BetweenOpeningsStudAlignmentType AlignmentType;

    /// <summary>
    /// When false, a stud bound at an opening uses the regular stud spacing instead of the frame's
    /// first/last offset.
    /// </summary>
    public bool UseFirstLastOffsetForOpenings = true;

    /// <summary>
    /// True only when the frame exists, its alignment type is not None, and it has at least one
    /// opening.
    /// </summary>
    public static bool IsAlignByOpenings(TotalFrame frame)
    {
        // With a null frame the left comparison is null != None, which is true, so the frame !=
        // null check is what rejects it.
        if (frame?.CommonWallFrameInfo.ToolsSettings.StudsBetweenOpeningOptions.AlignmentType !=
            BetweenOpeningsStudAlignmentType.None && frame != null)

            if (frame.FrameOpenings?.Any() == true)
            {
                return true;
            }

        return false;
    }

    public void CreateRuleParameters(
        ObservableCollectionEx<RuleParameterExtended> typeParameters)
    {
        // The enum choice is stored as the member name, so UpdateEnum can parse it back; each
        // option is shown by its description.
        var rpAlign = new RuleParameterExtended
        {
            Name = "StudsBetweenOpeningOptions.AlignmentType",
            Caption = FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsAlignWith")
        };
        foreach (var val in Enum.GetValues(typeof(BetweenOpeningsStudAlignmentType)))
        {
            rpAlign.AddKeyValue(Enum.GetName(typeof(BetweenOpeningsStudAlignmentType), val),
                EnumHellper.GetDescription((Enum) val), "");
        }

        rpAlign.SetDataType(typeof(string));
        rpAlign.ValueString =
            Enum.GetName(typeof(BetweenOpeningsStudAlignmentType), AlignmentType);

        // These keys must match the ones read in UpdateFromRuleParameters and
        // AlignTypePropertyChanged, or edits are lost.
        var rpLastOffset =
            RuleParameterExtended.CreateBooleanParameter("rpUseFirstLastSpacingBetweenOpenings",
                FramingLocalizationUtils.GetString("globalCaptionUseFirstLastOffsetForOpenings"),
                UseFirstLastOffsetForOpenings);

        var rpIncludeZero = RuleParameterExtended.CreateBooleanParameter(
            "rpIncludeZeroVolumeElements",
            FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsIncludeZeroVolumeElements"),
            IncludeZeroVolumeElements, TreeNodesInfoVM.IsConcreteVisible());

        typeParameters.Add(rpAlign);
        typeParameters.Add(rpLastOffset);
        typeParameters.Add(rpIncludeZero);

        // Applies the read-only state once at creation, so the booleans start locked when the
        // alignment is None.
        AlignTypePropertyChanged(typeParameters);
    }

    public void UpdateFromRuleParameters(
        ObservableCollectionEx<RuleParameterExtended> allParameters)
    {
        // Each Update call takes the current field as a fallback, so a missing parameter leaves
        // that setting unchanged.
        UseFirstLastOffsetForOpenings =
            allParameters.UpdateBoolean("rpUseFirstLastSpacingBetweenOpenings",
                UseFirstLastOffsetForOpenings);
        IncludeZeroVolumeElements =
            allParameters.UpdateBoolean("rpIncludeZeroVolumeElements",
                IncludeZeroVolumeElements);

        AlignmentType = allParameters.UpdateEnum("StudsBetweenOpeningOptions.AlignmentType",
            AlignmentType);
    }

    public static void AlignTypePropertyChanged(
        ObservableCollectionEx<RuleParameterExtended> parameters)
    {
        try
        {
            // A missing or unreadable alignment parameter is treated as None, which locks both
            // options.
            var alignMent = parameters.UpdateEnum("StudsBetweenOpeningOptions.AlignmentType",
                BetweenOpeningsStudAlignmentType.None);
            parameters.SetReadOnlyForParameter("rpUseFirstLastSpacingBetweenOpenings",
                alignMent == BetweenOpeningsStudAlignmentType.None);
            parameters.SetReadOnlyForParameter("rpIncludeZeroVolumeElements",
                alignMent == BetweenOpeningsStudAlignmentType.None);
        }
        catch
        {
        }
    }
}
