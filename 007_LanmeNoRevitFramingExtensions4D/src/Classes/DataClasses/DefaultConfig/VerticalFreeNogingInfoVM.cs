/*
 * View model that turns a VerticalFreeNogingInfo into the editable rule list of the configuration
 * screen and writes edits back into it. CreateRuleParameters builds the base rules and inserts the
 * sill/header split flag after the short-noggings rule. It then appends the frame-source choice, a
 * caption row, one checkbox per frame member type and the opening-side choice.
 * UpdateFromRuleParameters reads those rules back by name, so the names used in both methods must
 * match. PropertyChangedMyy keeps dependent rules read-only while the checkbox that controls them
 * is off.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class VerticalFreeNogingInfoVM : NoggingInfoVM
{
    /// <summary>
    /// Edited in place: UpdateFromRuleParameters writes every value back into this object and its
    /// Settings.
    /// </summary>
    private readonly VerticalFreeNogingInfo _noggingInfo;
    private NoggingSettings _settings;





    public VerticalFreeNogingInfoVM(VerticalFreeNogingInfo noggingInfo, TypesFilter typesFilter, ConfigurationType ct, NoggingSettings settings) : base(noggingInfo, ct, TypeOfNogging.VerticalFreeNogging, 1, typesFilter, false)
    {
        this._settings = settings;
        _noggingInfo = noggingInfo;


    }
    private bool _isCustomNoggingBlock;

    /// <summary>
    /// Base rules are created first, so ruleUseShortNoggings already exists when the split flag is
    /// positioned after it.
    /// </summary>
    public override void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache,
        ConfigurationType ct, StructuralMaterialType mt, bool isCustomNoggingBlock = false)
    {
        _isCustomNoggingBlock = isCustomNoggingBlock;
        base.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt, isCustomNoggingBlock);


        // From here on, rule edits go through PropertyChangedMyy, which also runs
        // PropertyChangedMy.
        RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMyy);



        // Prefixed to the checkbox captions so they read as nested under the caption row added
        // below.
        string indent = "    ";

        AddAddAndAllignWithFrameRule();

        // Goes through the lazy getter, so an unset flag shows the default derived from
        // AddByFrame, and Value cannot be null here.
        var sillHeaderSplitNoggingsParam = RuleParameterExtended.CreateBooleanParameter("SillHeaderSplitsNoggingsOnEndPoints", FramingLocalizationUtils.GetString("globalCaptionSillHeaderSplitsVerticalNoggingOnEndPoints"), _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints!.Value);
        // Places the flag right after ruleUseShortNoggings, the rule that controls whether it is
        // read-only.
        var index = RuleParameters.GetIndexOfParameter("ruleUseShortNoggings");
        try
        {
            RuleParameters.Insert(index + 1, sillHeaderSplitNoggingsParam);
        }
        catch
        {
            // Reached only when Insert throws; the flag then goes to the end of the list.
            RuleParameters.Add(sillHeaderSplitNoggingsParam);
        }

        // Label-typed heading row for the checkboxes below; nothing reads it back.
        AddEmptyRule(FramingLocalizationUtils.GetString("globalCaptionAddAndAllignWith") + ":", "   ");
        AddBoolRule("includeFrameEnds", indent + FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud"), _noggingInfo.Settings.FrameEnds);
        AddBoolRule("includeStuds", indent + FramingLocalizationUtils.GetString("globalCaptionVerticalStud"), _noggingInfo.Settings.Studs);
        AddBoolRule("includeTopRidges", indent + FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds"), _noggingInfo.Settings.TopRidges);
        AddBoolRule("includeBottomRidges", indent + FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds"), _noggingInfo.Settings.BottomRidges);

        AddBoolRule("includeTJoinStuds", indent + FramingLocalizationUtils.GetString("globalCaptionTConnection"), _noggingInfo.Settings.Tjoin);

        // Opening member flags live in Settings.OpeningSettings, not in Settings itself.
        AddBoolRule("includeKings", indent + FramingLocalizationUtils.GetString("globalCaptionKingStud"), _noggingInfo.Settings.OpeningSettings.King);
        AddBoolRule("includeTrimmers", indent + FramingLocalizationUtils.GetString("globalCaptionTrimmer"), _noggingInfo.Settings.OpeningSettings.Trimmer);
        AddBoolRule("includeTopTrimmers", indent + FramingLocalizationUtils.GetString("globalCaptionTopTrimmer"), _noggingInfo.Settings.OpeningSettings.TopTrimmer);
        AddBoolRule("includeBottomTrimmers", indent + FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer"), _noggingInfo.Settings.OpeningSettings.BottomTrimmer);
        AddBoolRule("includeTopCripples", indent + FramingLocalizationUtils.GetString("globalCaptionTopCripple"), _noggingInfo.Settings.OpeningSettings.TopCripple);
        AddBoolRule("includeBottomCripples", indent + FramingLocalizationUtils.GetString("globalCaptionBottomCripple"), _noggingInfo.Settings.OpeningSettings.BottomCripple);

        AddGetOpeningElementAtSideRule();

        // Runs the handler once per controlling rule with null event args, so the read-only states
        // match the loaded values before any edit; BayType has no case here and only reaches
        // PropertyChangedMy.
        PropertyChangedMyy(RuleParameters.FindParameter("insertNoggings_Rule"), null);
        // Runs after the insertNoggings_Rule call, so the lock that ruleUseShortNoggings puts on
        // the split flag is applied last.
        PropertyChangedMyy(RuleParameters.FindParameter("ruleUseShortNoggings"), null);
        PropertyChangedMyy(RuleParameters.FindParameter("BayType"), null);

    }

    /// <summary>
    /// Builds a string choice whose keys are FrameSource member names and whose shown texts are
    /// their descriptions; GetEnum parses the chosen key, so keys must stay enum names.
    /// </summary>
    private void AddAddAndAllignWithFrameRule()
    {
        var rule = new RuleParameterExtended
        {
            Name = "addAndAllignWithFrame",
            Caption = Ac.Mui.Localization.GetString("globalCaptionAddAndAllignWithFrame"),
            ValueString = Enum.GetName(typeof(FrameSource), _noggingInfo.AddByFrame)
        };


        foreach (var value in Enum.GetValues(typeof(FrameSource)))
        {
            rule.AddKeyValue(Enum.GetName(typeof(FrameSource), value), EnumHellper.GetDescription((Enum)value), "");
        }

        rule.SetDataType(typeof(string));
        RuleParameters.Add(rule);
    }

    /// <summary>
    /// Offers only the sides that IsValidOpeningSide accepts; the chosen key is an enum name that
    /// UpdateFromRuleParameters parses with Enum.Parse.
    /// </summary>
    private void AddGetOpeningElementAtSideRule()
    {
        var rule = new RuleParameterExtended
        {
            Name = "ruleGetOpeningElementsAtSide",
            Caption = Ac.Mui.Localization.GetString("globalCaptionFramingSide"),
            ValueString = Enum.GetName(typeof(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide), _noggingInfo.Settings.OpeningSettings.Side)
        };

        rule.SetDataType(typeof(string));

        foreach (LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide side in Enum.GetValues(typeof(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide)))
        {
            if (LanmeNo.Revit.FramingExtensions4D.Frame.FrameSideUtilities.IsValidOpeningSide(side))
            {
                rule.AddKeyValue(Enum.GetName(typeof(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide), side), LanmeNo.Revit.FramingExtensions4D.Frame.FrameSideUtilities.GetOpeningSideCaption(side), "");
            }
        }
        RuleParameters.Add(rule);
    }


    /// <summary>
    /// Stores the bool as its ToString text, True or False, with a bool data type; GetValueBoolean
    /// later reads it back under the same name.
    /// </summary>
    private void AddBoolRule(string name, string caption, bool value)
    {
        var rule = new RuleParameterExtended
        {
            Name = name,
            Caption = caption,
            ValueString = value.ToString()
        };
        rule.SetDataType(typeof(bool));
        RuleParameters.Add(rule);
    }


    /// <summary>
    /// Adds a label-typed row that only shows a caption and a value text; UpdateFromRuleParameters
    /// has no counterpart for it.
    /// </summary>
    protected void AddEmptyRule(string caption, string value)
    {
        var rule = new RuleParameterExtended
        {
            Name = GroupName + "ruleEmpty",
            Caption = caption
        };
        rule.SetDataType(typeof(Label));
        rule.ValueString = value;

        RuleParameters.Add(rule);
    }

    /// <summary>
    /// Copies the base rules, then every rule this class added, back into _noggingInfo in this
    /// order. The body sits in an empty catch, so an exception at any step leaves all later fields
    /// unchanged and is not reported.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc, bool updateParams = false)
    {
        try
        {
            base.UpdateFromRuleParameters(doc);

            // Keeps the current value when the frame rule is missing or holds a name that is not a
            // FrameSource member.
            _noggingInfo.AddByFrame = GetEnum(_noggingInfo.AddByFrame);

            // A missing rule reads as false here rather than keeping the current value.
            _noggingInfo.Settings.FrameEnds = GetValueBoolean("includeFrameEnds");
            _noggingInfo.Settings.Studs = GetValueBoolean("includeStuds");
            _noggingInfo.Settings.TopRidges = GetValueBoolean("includeTopRidges");
            _noggingInfo.Settings.BottomRidges = GetValueBoolean("includeBottomRidges");
            _noggingInfo.Settings.Tjoin = GetValueBoolean("includeTJoinStuds");

            // These three stud kinds have no checkbox of their own and always follow the Studs
            // choice.
            _noggingInfo.Settings.AdditionalStuds = _noggingInfo.Settings.SupportStuds = _noggingInfo.Settings.AdditionalSupportStuds = _noggingInfo.Settings.Studs;

            _noggingInfo.Settings.OpeningSettings.King = GetValueBoolean("includeKings");
            _noggingInfo.Settings.OpeningSettings.Trimmer = GetValueBoolean("includeTrimmers");
            _noggingInfo.Settings.OpeningSettings.TopTrimmer = GetValueBoolean("includeTopTrimmers");
            _noggingInfo.Settings.OpeningSettings.BottomTrimmer = GetValueBoolean("includeBottomTrimmers");
            _noggingInfo.Settings.OpeningSettings.TopCripple = GetValueBoolean("includeTopCripples");
            _noggingInfo.Settings.OpeningSettings.BottomCripple = GetValueBoolean("includeBottomCripples");

            // Enum.Parse throws on a missing or unknown side, which ends the update here and skips
            // the split flag below.
            _noggingInfo.Settings.OpeningSettings.Side = (LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide)Enum.Parse(typeof(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide), RuleParameters.FindParameter("ruleGetOpeningElementsAtSide").GetValueString());

            // Passes the current value along; the getter guarantees it is not null.
            _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints = RuleParameters.UpdateBoolean("SillHeaderSplitsNoggingsOnEndPoints", _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints!.Value);

        }
        catch { }
    }


    /// <summary>
    /// The null-conditional short-circuits the whole chain when RuleParameters is null, and
    /// Enum.Parse then throws on null. A missing rule throws on GetValueString instead. Either way
    /// the catch returns fallBackValue.
    /// </summary>
    private FrameSource GetEnum(FrameSource fallBackValue)
    {
        try
        {
            return (FrameSource)Enum.Parse(typeof(FrameSource), RuleParameters?.FindParameter("addAndAllignWithFrame")
                .GetValueString());
        }
        catch { }
        return fallBackValue;
    }

    /// <summary>
    /// Returns false when the list or the named rule is missing.
    /// </summary>
    private bool GetValueBoolean(string name)
    {
        if (RuleParameters != null)
        {
            var prm = RuleParameters.FindParameter(name);
            if (prm != null)
                return prm.GetValueBoolean();
        }
        return false;
    }

    /// <summary>
    /// Calls the base handler first, then locks the nogging-specific rules while
    /// insertNoggings_Rule is off and locks the split flag while ruleUseShortNoggings is off. For
    /// example, unticking insertNoggings_Rule calls SetReadOnly(true) and locks all fourteen rules.
    /// </summary>
    public void PropertyChangedMyy(object sender, PropertyChangedEventArgs e)
    {
        var rp = sender as RuleParameterExtended;

        PropertyChangedMy(sender, e);

        if (rp != null)
        {
            if (rp.Name == "insertNoggings_Rule")
            {
                SetReadOnly(!rp.GetValueBoolean());
            }
            else if (rp.Name == "ruleUseShortNoggings")
            {
                var insertRule = RuleParameters.FindParameter("insertNoggings_Rule");
                SetReadOnlyFlag("SillHeaderSplitsNoggingsOnEndPoints", !rp.GetValueBoolean() || (insertRule != null && !insertRule.GetValueBoolean()));
            }
        }
    }

    /// <summary>
    /// Covers every named rule this class adds; the caption row is left out.
    /// </summary>
    private void SetReadOnly(bool readOnly)
    {

        SetReadOnlyFlag("includeFrameEnds", readOnly);
        SetReadOnlyFlag("includeStuds", readOnly);
        SetReadOnlyFlag("includeKings", readOnly);
        SetReadOnlyFlag("includeTrimmers", readOnly);
        SetReadOnlyFlag("includeTopTrimmers", readOnly);
        SetReadOnlyFlag("includeBottomTrimmers", readOnly);
        SetReadOnlyFlag("includeTopCripples", readOnly);
        SetReadOnlyFlag("includeBottomCripples", readOnly);
        SetReadOnlyFlag("includeTopRidges", readOnly);
        SetReadOnlyFlag("includeBottomRidges", readOnly);
        SetReadOnlyFlag("includeTJoinStuds", readOnly);
        SetReadOnlyFlag("SillHeaderSplitsNoggingsOnEndPoints", readOnly);
        SetReadOnlyFlag("addAndAllignWithFrame", readOnly);
        SetReadOnlyFlag("ruleGetOpeningElementsAtSide", readOnly);

    }
    private void SetReadOnlyFlag(string name, bool readOnly)
    {
        RuleParameters.SetReadOnlyForParameter(name, readOnly);
    }

}
