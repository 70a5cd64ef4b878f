/*
 * Builds and keeps in sync one flat list of editable rule parameters for a CommonFramingSettings
 * object. The base view model handles the vertical type and a second CommonTypeInfoBaseVM handles
 * the horizontal plate type. CreateRuleParameters must run first: it fills the collection, stores
 * the Document and routes every parameter change to PropertyChangedMy, which forwards it to both
 * type view models and to an optional outside handler. UpdateFromRuleParameters later writes the
 * edited values back into the settings object. SetForAll and CopyValuesSetChanged push type,
 * material, width, depth and depth-by-core into another group's collection, set their lock state
 * and override the custom joins listed there.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

/// <summary>
/// In the shared list, vertical entries are named with the settings' GroupName as prefix and
/// horizontal entries with the literal GroupHorizontalCommonType, so most lookups below join one of
/// these prefixes with a rule name.
/// </summary>
public class CommonFramingSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    private CommonFramingSettings _base;
    /// <summary>
    /// Edits HorizontalPlatesTypeInfo of the same settings object, and its parameters live in the
    /// same collection as the vertical ones.
    /// </summary>
    public readonly CommonTypeInfoBaseVM horizontalTypeVM;
    /// <summary>
    /// Null until CreateRuleParameters runs, and every member that reads RuleParameters depends on
    /// that call.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    /// <summary>
    /// Stored by CreateRuleParameters, then passed to the base change handler and to SetValueDouble
    /// in SetForAll.
    /// </summary>
    private Document _doc;
        
    /// <summary>
    /// Optional extra listener that PropertyChangedMy calls after the base handler for every change
    /// raised by a rule parameter.
    /// </summary>
    [XmlIgnore] public PropertyChangedEventHandler PropertyChangedHandler;

    public CommonFramingSettings Base
    {
        get => _base;
        set => _base = value;
    }

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
        get => _ruleParameters;
        set => _ruleParameters = value;
    }

    private bool _isVisible = true;
    /// <summary>
    /// Stays StudType.INVALID until a caller assigns StudsType.
    /// </summary>
    private LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType _studsType = LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID;

    public CommonFramingSettingsVM(CommonFramingSettings commonFramingSettings, TypesFilter typesFilter, ConfigurationType ct) : base(commonFramingSettings, typesFilter, ct)
    {
        _base = commonFramingSettings;
        horizontalTypeVM = new CommonTypeInfoBaseVM(commonFramingSettings.HorizontalPlatesTypeInfo, typesFilter, ct);
    }

    /// <summary>
    /// Replaces the whole collection, so handlers attached to an earlier collection no longer see
    /// edits. The final order is: icon (unless NONE), configuration type, stud switch,
    /// vertical type entries, plate switch, horizontal type entries, vertical depth-by-core, siding
    /// switch, then whatever CreateTypePreviewRuleParameter adds.
    /// </summary>
    public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
    {
        _doc = doc;
        _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        // Both branches route every rule parameter change to PropertyChangedMy; the weak variant
        // also gets a callback that removes the wrapper from the collection's PropertyChanged.
        if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        {
            _ruleParameters.SetPropertyChangedEventHandler(LanmeNo.Wpf.Extensions.EventsHandlers.EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy), h => { _ruleParameters.PropertyChanged -= h; }));
        }
        else
        {
            _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
        }

        // Hidden entry whose stored value is the enum member name, so the value can be read back
        // with Enum.Parse here and in UpdateFromRuleParameters.
        RuleParameterExtended rp = new RuleParameterExtended();
        rp.IsVisible = false;
        rp.Name = "ruleConfigurationType";
        rp.Caption = "Configuration Type";
        foreach (ConfigurationType item in Enum.GetValues(typeof(ConfigurationType)))
        {
            rp.AddKeyValue(Enum.GetName(typeof(ConfigurationType), item), GetDescription(item), item.ToString());
        }

        // Orders the choices by the Value of each pair instead of by enum declaration order.
        rp.KeyValues =
            rp.KeyValues.OrderBy(x => x.Value
            ).ToList();
        rp.ValueString = Enum.GetName(typeof(ConfigurationType), _base.ConfigType);
        rp.SetDataType(typeof(string));


        _ruleParameters.Add(rp);
        // Adds the vertical type entries through the base view model, using the family filter and
        // strictness from global state for this configuration type.
        CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache,
            GLOBAL_STATE.GetFamilyFilter(doc, ct), true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false));

        // Each lookup has its own empty catch because First throws when no entry has that name,
        // and a missing entry only leaves the caption as it was.
        try
        {
            string newCaption = FramingLocalizationUtils.GetString("globalCaptionMainTypeVertical", "");

            _ruleParameters.First(x => x.Name == _base.GroupName + "ruleBeamType")
                .Caption = newCaption;
        }
        catch
        {
        }

        try
        {
            _ruleParameters.First(x => x.Name == _base.GroupName + "ruleBeamType")
                .ValueString = _ruleParameters.First(x => x.Name == _base.GroupName + "ruleBeamType")
                    .ValueString;
        }
        catch
        {
        }

        // This switch later decides, in SetForAll, whether the copied horizontal values are
        // locked.
        _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsPlate",
            Ac.Mui.Localization.GetString("globalCaptionUseForAllFramingElementsPlate"),
            _base.UseForAllFramingElementsPlate
            , true));

        // Horizontal entries go into the same collection with the GroupHorizontalCommonType
        // prefix, so the lookups below use that literal joined with the rule name.
        horizontalTypeVM.CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache,
            GLOBAL_STATE.GetFamilyFilter(doc, ct), true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false),
            "GroupHorizontalCommonType");
        try
        {
            string newCaption = FramingLocalizationUtils.GetString("globalCaptionMainTypeHorizontal", "");

            _ruleParameters.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType")
                .Caption = newCaption;
        }
        catch
        {
        }

        try
        {
            _ruleParameters.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType")
                .ValueString = _ruleParameters.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType")
                    .ValueString;
        }
        catch
        {
        }

        // Removing and re-adding moves the vertical depth-by-core entry to the end of the list as
        // it stands here, after the horizontal entries.
        try
        {
            var rp2 = _ruleParameters.First(x => x.Name == _base.GroupName + "ruleDepthByCore");
            _ruleParameters.Remove(rp2);
            _ruleParameters.Add(rp2);
        }
        catch
        {
        }

        // Index 1 places the stud switch directly after the configuration type entry, which was
        // added first.
        _ruleParameters.Insert(1,
            RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsStud",
                Ac.Mui.Localization.GetString("globalCaptionUseForAllFramingElementsStud"),
                _base.UseForAllFramingElementsStud
                , true));

        rp = new RuleParameterExtended();
        // Shown only when ZALTEZA_BUILD is set, but always created so UpdateFromRuleParameters can
        // read it.
        rp.IsVisible = GLOBAL_SETTINGS.ZALTEZA_BUILD;
        rp.Name = "horizontalFaceGenericModel_Rule";
        rp.Caption = "GenericModel Siding on Horizontal Face";
        rp.ValueString = Convert.ToString(_base.UseHorizontalFaceForGenericSiding);
        rp.SetDataType(typeof(bool));
        _ruleParameters.Add(rp);

        // Reads back the value just stored from _base.ConfigType, not the ct argument. For
        // NONE no icon is added; for any other type an icon named after the type plus
        // _CommonSettings is inserted at index 0, shifting every other entry down by one.
        var crp = _ruleParameters.FirstOrDefault(x => x.Name == "ruleConfigurationType");
        ConfigurationType ctt = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), crp.GetValueString());
        if (ctt != ConfigurationType.NONE)
        {
            RuleParameterExtended rpIcon = new RuleParameterExtended();
            rpIcon.Name = "FramingIcon";
            rpIcon.Caption = "FramingIcon";
            rpIcon.IsVisible = true;
            var name = ctt.ToString() + "_CommonSettings";
            rpIcon.ValueObject = new PreviewImageVm(name);
            _ruleParameters.Insert(0, rpIcon);
        }

        CreateTypePreviewRuleParameter(_ruleParameters, doc, ct);
    }

    private string GetDescription(ConfigurationType confType)
    {
        // Gets the localized text for one enum value through the LocalizedEnum markup extension.
        return new Forms.MarkupExtensions.LocalizedEnum(typeof(ConfigurationType)).GetMultilanguageString(confType);
    }

    public void UpdateFromRuleParameters(Document doc)
    {
        // Order of write-back: vertical type through the base class, horizontal type, the two
        // apply-to-all switches, the siding switch, then the configuration type. Call this only
        // after CreateRuleParameters.
        UpdateFromRuleParameters(_ruleParameters, doc);
        try
        {
            horizontalTypeVM.UpdateFromRuleParameters(_ruleParameters, doc, false, "GroupHorizontalCommonType");
        }
        catch
        {
        }

        _base.UseForAllFramingElementsPlate =
            _ruleParameters.UpdateBoolean("UseForAllFramingElementsPlate", _base.UseForAllFramingElementsPlate);
        _base.UseForAllFramingElementsStud =
            _ruleParameters.UpdateBoolean("UseForAllFramingElementsStud", _base.UseForAllFramingElementsStud);
        // FindParameter returning nothing ends in the catch, so the stored siding flag stays as it
        // was.
        try
        {
            _base.UseHorizontalFaceForGenericSiding =
                _ruleParameters.FindParameter("horizontalFaceGenericModel_Rule").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            // Enum.Parse throws on a name that is not a ConfigurationType member, and the catch
            // then keeps the previous ConfigType.
            _base.ConfigType = (ConfigurationType)Enum.Parse(typeof(ConfigurationType),
                _ruleParameters.FindParameter("ruleConfigurationType").GetValueString());
        }
        catch
        {
        }
    }

    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
        // Only changes raised by rule parameters are handled. The base handler always sees them
        // first, then the outside handler; only the horizontal beam type entry is also passed to
        // horizontalTypeVM with its prefix.
        if (sender is RuleParameterExtended rp)
        {
            base.PropertyChanged(rp, _doc, RuleParameters);
            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(sender, e);
            }

            try
            {
                if (rp.Name == "GroupHorizontalCommonTyperuleBeamType")
                {
                    horizontalTypeVM.PropertyChanged(rp, _doc, RuleParameters, "GroupHorizontalCommonType");
                }
            }
            catch
            {
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [XmlIgnore]
    public string TAG
    {
        // Fixed identifier; the setter discards anything assigned to it.
        get => @"CommonSettings";
        set
        {
        }
    }

    public string DisplayName { get; set; }

    public string GroupName
    {
        // Localized caption with an English fallback, and the setter discards values. This is
        // separate from _base.GroupName, which prefixes parameter names.
        get => Ac.Mui.Localization.GetString("globalCaptionConfigurationSettings", @"Configuration Settings");
        set
        {
        }
    }

    [XmlIgnore]
    public bool IsVisible
    {
        get => _isVisible;
        set => _isVisible = value;
    }

    [XmlIgnore]
    public LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType StudsType
    {
        get => _studsType;
        set => _studsType = value;
    }

    public void SetForAll(bool isHorizontal, ObservableCollectionEx<RuleParameterExtended> ruleParameters,
        string group, bool setValue, bool onlyDepthByCore = false)
    {
        // Copies values from this view model's RuleParameters into the target collection
        // ruleParameters, whose names use the group prefix, and sets their lock state. With
        // setValue false only lock states change. With onlyDepthByCore true only depth-by-core is
        // copied and no locks change. Each section has its own catch, so a missing entry stops
        // only that section.
        try
        {
            bool onlyBeamTypeVertical = true;

            // The source depth-by-core always comes from the vertical group, whatever isHorizontal
            // is.
            RuleParameterExtended rp1 = RuleParameters.FindParameter(_base.GroupName + "ruleDepthByCore");
            if (!onlyDepthByCore)
            {
                // This prefix is used for the source beam type, width and depth. Material and
                // depth-by-core always come from _base.GroupName.
                string groupName = _base.GroupName;
                if (isHorizontal)
                {
                    groupName = "GroupHorizontalCommonType";
                }

                // Starts unlocked. The plate switch then decides the lock for horizontal targets
                // and the stud switch for the others.
                bool readOnly = false;
                try
                {
                    if (isHorizontal)
                    {
                        readOnly = _ruleParameters.UpdateBoolean("UseForAllFramingElementsPlate", readOnly);
                    }
                    else
                    {
                        readOnly = _ruleParameters.UpdateBoolean("UseForAllFramingElementsStud", readOnly);
                    }
                }
                catch
                {
                }

                try
                {
                    RuleParameterExtended rp2 = ruleParameters.FindParameter(group + "ruleDepthByCore");
                    if (rp2 != null)
                    {
                        if (setValue && rp1 != null)
                        {
                            if (onlyBeamTypeVertical)
                            {
                                // Depth-by-core is only copied onto a target that is currently
                                // false. For example, a true source turns a false target true, but
                                // a target that is already true is never set back to false here.
                                if (!rp2.GetValueBoolean())
                                {
                                    rp2.ValueString = rp1.ValueString;
                                }
                            }
                            else
                            {
                                rp2.ValueString = rp1.ValueString;
                            }
                        }

                        rp2.ReadOnly = readOnly;
                    }

                    if (setValue)
                    {
                        // Custom joins in the target get the same depth-by-core override as the
                        // source value.
                        SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", rp1);
                    }

                    SetReadOnlyForCustomConnection(ruleParameters, readOnly);
                }
                catch
                {
                }

                try
                {
                    if (setValue)
                    {
                        RuleParameterExtended srcRp = RuleParameters.FindParameter(_base.GroupName + "ruleMaterial");
                        if (srcRp != null)
                        {
                            ruleParameters.SetValueStringForParameter(group + "ruleMaterial", srcRp.ValueString);
                        }
                    }

                    // When LOCK_MATERIAL is set, the material lock state is not touched here.
                    if (!GLOBAL_SETTINGS.LOCK_MATERIAL)
                    {
                        ruleParameters.SetReadOnlyForParameter(group + "ruleMaterial", readOnly);
                    }
                }
                catch
                {
                }


                try
                {
                    try
                    {
                        if (setValue)
                        {
                            RuleParameterExtended rp5 =
                                RuleParameters.FindParameter(groupName + "ruleBeamType");
                            if (rp5 != null)
                            {
                                ruleParameters.SetValueStringForParameter(group + "ruleBeamType", rp5.ValueString);
                                // After the beam type is set by name, every combo box in the
                                // target is reselected from its value string so the shown item
                                // matches the stored one.
                                ruleParameters.ForEachExt((x) =>
                                {
                                    if (x.ComboBoxRevitVMDataContext != null)
                                    {
                                        x.ComboBoxRevitVMDataContext.SetSelectedItem(x.ValueString);
                                    }
                                });
                            }

                            SetTypeForCustomConnection(ruleParameters, "ruleBeamType", rp5);
                        }

                        ruleParameters.SetReadOnlyForParameter(group + "ruleBeamType", readOnly);

                        SetReadOnlyForCustomConnection(ruleParameters, readOnly);
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (setValue)
                        {
                            RuleParameterExtended rp5 =
                                RuleParameters.FindParameter(groupName + "ruleBeamType");
                            if (rp5 != null)
                            {
                                // Writes the source type into every target entry whose name starts
                                // with the beam type name, not only the exact match.
                                foreach (RuleParameterExtended rp in ruleParameters.FindParameterStartingWith(group + "ruleBeamType"))
                                {
                                    rp.ValueString = rp5.ValueString;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }

                try
                {
                    RuleParameterExtended rp3 = ruleParameters.FindParameter(group + "ruleWidth");


                    if (rp3 != null)
                    {
                        if (setValue)
                        {
                            // First throws when the source width is missing, which skips the rest
                            // of this block, depth included.
                            RuleParameterExtended srcRp = RuleParameters.First(x => x.Name == groupName + "ruleWidth");
                            if (srcRp != null)
                            {
                                // The value is written with the target's own unit type when that
                                // is valid, and as a length otherwise.
                                var targetUnit = SpecTypeId.Length;
                                try
                                {
                                    if (LanmeNo.Revit.UnitUtilities.MyUnit.IsValidUnitType(rp3.UnitType))
                                    {
                                        targetUnit = rp3.UnitType;
                                    }
                                }
                                catch
                                {
                                }
                                rp3.SetValueDouble(_doc,targetUnit, srcRp.ValueDouble);
                            }

                            // Width is only locked here, never unlocked, and only while values are
                            // being copied.
                            if (readOnly)
                            {
                                rp3.ReadOnly = readOnly;
                            }
                        }
                    }

                    // This lookup joins the group prefix with the rule name ruleDepth.
                    RuleParameterExtended rpDepth = ruleParameters.FindParameter(group + "ruleDepth");


                    if (rpDepth != null)
                    {
                        if (setValue)
                        {
                            RuleParameterExtended srcRp =
                                RuleParameters.First(x => x.Name == groupName + "ruleDepth");
                            if (srcRp != null)
                            {
                                var targetUnit = SpecTypeId.Length;
                                try
                                {
                                    if (LanmeNo.Revit.UnitUtilities.MyUnit.IsValidUnitType(rpDepth.UnitType))
                                    {
                                        targetUnit = rpDepth.UnitType;
                                    }
                                }
                                catch
                                {
                                }

                                rpDepth.SetValueDouble(_doc, targetUnit, srcRp.ValueDouble);
                            }
                        }

                        // Depth follows the switch unless the global setting forces it to stay
                        // read-only.
                        rpDepth.ReadOnly = readOnly;
                        if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                        {
                            rpDepth.ReadOnly = true;
                        }

                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // Depth-by-core-only path: copies the flag with the same only-if-false rule
                    // and overrides the custom joins, without changing any lock state.
                    if (rp1 != null)
                    {
                    
                        RuleParameterExtended rp2 = ruleParameters.FindParameter(group + "ruleDepthByCore");
                        if (rp2 != null)
                        {
                            if (setValue)
                            {
                                if (onlyBeamTypeVertical)
                                {
                                    if (!rp2.GetValueBoolean())
                                    {
                                        rp2.ValueString = rp1.ValueString;
                                    }
                                }
                                else
                                {
                                    rp2.ValueString = rp1.ValueString;
                                }
                            }
                        }
                        if (setValue)
                        {
                            if (onlyBeamTypeVertical)
                            {
                                SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", rp1);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    internal void CopyValuesSetChanged(bool isHorizontal, ObservableCollectionEx<RuleParameterExtended> vmParametersToCopyTo, string group,
        string name)
    {
        try
        {
            // Copies one named value instead of the whole set. For example, isHorizontal with
            // ruleBeamType reads GroupHorizontalCommonTyperuleBeamType, while ruleMaterial always
            // reads the vertical group's entry.
            string groupName = _base.GroupName;
            if (isHorizontal && name.Contains("ruleBeamType"))
            {
                groupName = "GroupHorizontalCommonType";
            }

            RuleParameterExtended rp5 =
                RuleParameters.FindParameter(groupName + name);
            if (rp5 != null)
            {
                RuleParameterExtended rpMyLocal = vmParametersToCopyTo.FindParameter(group + name);
                if (rpMyLocal != null)
                {
                    rpMyLocal.ValueString = rp5.ValueString;
                }

                // Custom joins are updated whenever the source exists, even if the target has no
                // entry with that exact name.
                SetTypeForCustomConnection(vmParametersToCopyTo, name, rp5);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Sets the type for the range parameter as a CustomConnectionBase
    /// </summary>
    private static void SetTypeForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters,
        string name, RuleParameterExtended rpSource)
    {
        try
        {
            // Only beam type and depth-by-core names have overrides, and any other name does
            // nothing. Each entry whose name starts with customJoinRuleParameter and holds a
            // CustomConnectionBase gets the source's boolean or type name.
            if (name.Contains("ruleBeamType") || name.Contains("ruleDepthByCore"))
            {
                foreach (RuleParameterExtended rp in ruleParameters.FindParameterStartingWith("customJoinRuleParameter"))
                {
                    CustomConnectionBase ccb = rp?.ValueObject as CustomConnectionBase;
                    if (ccb != null)
                    {
                        if (name.Contains("ruleDepthByCore"))
                        {
                            var val = rpSource.GetValueBoolean();
                            TypesOverrideUtils.OverrideDepthByCore(ccb, val);
                        }

                        if (name.Contains("ruleBeamType"))
                        {
                            var val = rpSource.ValueString;
                            TypesOverrideUtils.OverrideType(ccb, val);
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Sets the read-only state of the overridden values of each CustomConnectionBase
    /// </summary>
    private static void SetReadOnlyForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters,
        bool readOnly)
    {
        try
        {
            // Entries whose ValueObject is not a CustomConnectionBase pass null to
            // SetReadOnlyForOverriden. The catch sits outside the loop, so one exception ends the
            // loop for the remaining entries.
            foreach (RuleParameterExtended rp in ruleParameters.FindParameterStartingWith("customJoinRuleParameter"))
            {
                CustomConnectionBase ccb = rp?.ValueObject as CustomConnectionBase;
                TypesOverrideUtils.SetReadOnlyForOverriden(ccb, readOnly);
            }
        }
        catch
        {
        }
    }
}
