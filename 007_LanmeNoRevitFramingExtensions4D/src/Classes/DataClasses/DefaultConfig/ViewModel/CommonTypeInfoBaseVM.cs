/*
 * Builds the editable rows for one framing member type setting and writes edited values back into
 * a CommonTypeInfoBase; the rows cover material, Revit family type, width, depth, depth by core,
 * extend ends, rotation flags and a type preview. CreateRuleParameters and the Create helpers add
 * RuleParameterExtended rows to a shared observable collection, naming each row with a group
 * prefix and tagging it with the model's group. PropertyChanged keeps dependent rows in step when
 * one is edited. The Update methods find rows by that same prefix and group, so they need the
 * explicit group name that was used when the rows were created. Most steps swallow exceptions, so
 * a failed step leaves earlier rows and fields as they were.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using Ac.Mui;
using LanmeNo.BimCore.Enumerations;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

/// <summary>
/// Wraps one CommonTypeInfoBase model and converts between its properties and rows in a rule
/// parameter collection.
/// </summary>
public class CommonTypeInfoBaseVM
{
    /// <summary>
    /// The model read when rows are built and written by the Update methods and PropertyChanged, so
    /// edits land in the instance the caller passed in.
    /// </summary>
    private readonly CommonTypeInfoBase _base;
    /// <summary>
    /// Passed unchanged to DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols to narrow the
    /// family types offered in the type combo box.
    /// </summary>
    protected TypesFilter _typesFilter;

    private readonly ConfigurationType _ct;

    /// <summary>
    /// Excluded from XML serialization and only assigned from the beamCache argument of
    /// CreateRuleParameters, so it is null before that call.
    /// </summary>
    [XmlIgnore]
    public BeamTypesCahce MaterialClassTypes { get; set; }

    public CommonTypeInfoBaseVM(CommonTypeInfoBase commonTypeInfoBase, TypesFilter typesFilter, ConfigurationType ct)
    {
        _ct = ct;
        _typesFilter = typesFilter;
        _base = commonTypeInfoBase;
    }

    /// <summary>
    /// Appends rows in a fixed order: optional rotated stud label, material, beam type, width,
    /// depth, then depth by core. Width and depth are built after the type combo is filled, so an
    /// empty model can first take its size from the first offered type. Any exception ends the
    /// method silently, and rows already added stay in the collection.
    /// </summary>
    public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, string lengthFormat, BeamTypesCahce beamCache, List<string> typeFilter, bool depthByCoreVisible = false, bool includeRotatdedStud = false, bool useTypeFilterStrict = false, string explicitGroupName = null, bool fillBeamTypes = true, bool useExplicitGroup = false, bool fillAllBeamsByMaterial = false, bool isNonRotatedStud = true, bool allowMetalAndWoodPlusFilter = false)
    {
        try
        {
            // Row names use groupName as a prefix, but each row's Group stays _base.GroupName.
            // With group "A", explicit "B" and useExplicitGroup false, the material row is named
            // "BruleMaterial" with Group "A", and no depth by core row is made.
            var explicitGroupNameIsActive = false;
            var groupName = _base.GroupName;
            // Explicitní název skupiní parametru, pokud je zadán
            if (!string.IsNullOrWhiteSpace(explicitGroupName))
            {
                groupName = explicitGroupName;
                explicitGroupNameIsActive = true;
                // With useExplicitGroup the explicit name also becomes the model's group, so names
                // and Group agree and the depth by core row is created again.
                if (useExplicitGroup)
                {
                    _base.GroupName = groupName;
                    explicitGroupNameIsActive = false;
                }
            }

            MaterialClassTypes = beamCache;

            #region RotatedStud

            // Adds a caption-only Label row ahead of the group. It is hidden when
            // depthByCoreVisible is true and reads the non-rotated caption only when both
            // useExplicitGroup and isNonRotatedStud are set.
            if (includeRotatdedStud)
            {
                var ruleStatic = new RuleParameterExtended
                {
                    IsVisible = !depthByCoreVisible,
                    Name = groupName + "ruleEmpty",
                    Caption = ""
                };
                ruleStatic.SetDataType(typeof(Label));
                ruleStatic.ValueString = "  " + FramingLocalizationUtils.GetString("globalCaptionRotatedStud", "") + ":";
                if (useExplicitGroup && isNonRotatedStud)
                    ruleStatic.ValueString = "  " + FramingLocalizationUtils.GetString("globalCaptionNonRotatedStud", "") + ":";
                ruleParametersEX.Add(ruleStatic);
            }

            #endregion

            //Material
            var ruleMaterial = new RuleParameterExtended
            {
                IsVisible = GLOBAL_SETTINGS.MATERIAL_VISIBLE,
                ReadOnly = GLOBAL_SETTINGS.LOCK_MATERIAL,
                Group = _base.GroupName,
                Name = groupName + "ruleMaterial",
                Caption = Localization.GetString("globalCaptionMaterial")
            };
            // The material choices come from the beam cache, filtered by the structural material
            // type currently held in GLOBAL_STATE.
            DefaultSettingsUtilities.FillMaterialClass(ruleMaterial, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            ruleMaterial.SetDataType(typeof(string));
            ruleParametersEX.Add(ruleMaterial);

            var ruleBeamType = new RuleParameterExtended
            {
                Group = _base.GroupName,
                Name = groupName + "ruleBeamType",
                Caption = Localization.GetString("globalCaptionType"),
                ValueString = _base.TypeUID,
                ComboBoxRevitVMDataContext = new ComboBoxRevitVM()
            };
            // Fills the combo box items and key values for the current material; the remaining
            // flags are handed on unchanged and control how strictly typeFilter and the material
            // are applied.
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc, _typesFilter, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleBeamType, typeFilter, _ct, useTypeFilterStrict, fillAllBeamsByMaterial, allowMetalAndWoodPlusFilter);
            ruleBeamType.ToolTipDescription = "RevitStyle";
            if (fillBeamTypes)
            {
                try
                {
                    // Keeps the model's TypeUID if the combo offers it, otherwise takes the first
                    // item that has a TypeUID. If no item has one, the lookup throws, the empty
                    // catch runs, and the row keeps _base.TypeUID.
                    var defaultBeamByMaterial = ruleBeamType.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == _base.TypeUID) ? _base.TypeUID : ruleBeamType.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x => x.TypeUID != null).TypeUID;
                    ruleBeamType.ValueString = defaultBeamByMaterial;
                    ruleBeamType.ComboBoxRevitVMDataContext.SetSelectedItem(defaultBeamByMaterial);
                }
                catch
                {
                }
            }

            ruleBeamType.SetDataType(typeof(string));
            ruleParametersEX.Add(ruleBeamType);

            // Runs only for an unset model (no TypeUID, zero width and zero depth). It copies B
            // and H from the first key of the beam type row into the model so the width and depth
            // rows below start with real sizes.
            if (string.IsNullOrWhiteSpace(_base.TypeUID) && _base.Width.IsZero() && _base.Depth.IsZero())
            {
                var type = CollectorUtils.GetElement(doc, ruleBeamType.KeyValues?.FirstOrDefault()?.Key) as FamilySymbol;
                if (type != null)
                {
                    _base.Width = type.GetB();
                    _base.Depth = type.GetH();
                }
            }

            var beamType = CollectorUtils.GetElement(doc, ruleBeamType.ValueString) as FamilySymbol;
            // Without a resolvable family symbol the unit types fall back to their default value
            // for the width and depth rows.
            var ut = beamType != null ? beamType.GetBParameterUnitType() : default;
            var ut2 = beamType != null ? beamType.GetHParameterUnitType() : default;

            // Width and depth are created read-only here; later steps in this method only keep
            // depth read-only, and PropertyChanged can unlock depth again.
            var ruleWidth = new RuleParameterExtended(doc, groupName + "ruleWidth", Localization.GetString("ruleWidth"), ut, _base.Width, lengthFormat, true, false, _base.GroupName);
            ruleWidth.ReadOnly = true;
            ruleParametersEX.Add(ruleWidth);
            var ruleHeight = new RuleParameterExtended(doc, groupName + "ruleDepth", Localization.GetString("ruleDepth"), ut2, _base.Depth, lengthFormat, true, false, _base.GroupName);
            ruleHeight.ReadOnly = true;
            ruleParametersEX.Add(ruleHeight);
            // The depth value is checked with Validator.ValidateDoubleValuePossitive, held through
            // a WeakFunc.
            ruleHeight.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive, false);

            // Skipped when an explicit group name was given without useExplicitGroup, so such
            // groups have no depth by core row.
            if (!explicitGroupNameIsActive)
            {
                var ruleDepthByCore = new RuleParameterExtended
                {
                    Group = _base.GroupName,
                    Name = groupName + "ruleDepthByCore",
                    Caption = Localization.GetString("globalCaptionDepthByCore"),
                    ValueString = Convert.ToString(_base.UseCoreData)
                };
                ruleDepthByCore.SetDataType(typeof(bool));
                ruleParametersEX.Add(ruleDepthByCore);

                ruleDepthByCore.IsVisible = depthByCoreVisible;

                try
                {
                    var ruleConfig = ruleParametersEX.FirstOrDefault(x => x.Name == "ruleConfigurationType");
                    if (ruleConfig != null)
                        if ((ConfigurationType)Enum.Parse(typeof(ConfigurationType), ruleConfig.GetValueString()) == ConfigurationType.Wood)
                        {
                            ruleDepthByCore.ReadOnly = false;
                        }
                }
                catch
                {
                }

                // This assignment decides the final lock: wood configurations are locked unless
                // the global DEPTH_BY_CORE_IS_NOT_READONLY_FORALL setting is on.
                ruleDepthByCore.ReadOnly = _base.IsWoodConfiguration() && !GLOBAL_SETTINGS.DEPTH_BY_CORE_IS_NOT_READONLY_FORALL;
                ruleDepthByCore.IsVisible = true;

                // Depth stays read-only while core data is used or while the global setting locks
                // beam depth.
                if (_base.UseCoreData)
                {
                    try
                    {
                        ruleHeight.ReadOnly = true;
                    }
                    catch
                    {
                    }
                }

                if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                {
                    try
                    {
                        ruleHeight.ReadOnly = true;
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The name uses the caller's groupName with the "rpExtendEnds" suffix, the same key
    /// UpdateFromRuleParameters reads when given that group name.
    /// </summary>
    public RuleParameterExtended CreateExtendEndsParameter(string groupName, bool extendEndsEnabled)
    {
        var extendsPar = RuleParameterExtended.CreateBooleanParameter(groupName + "rpExtendEnds", FramingLocalizationUtils.GetString("globalCaptionExtendEnds", ""), _base.ExtendEnds, true);
        extendsPar.IsVisible = extendEndsEnabled;
        return extendsPar;
    }

    /// <summary>
    /// Adds a preview row for the model's current type only when the global setting makes the
    /// preview visible for this configuration type.
    /// </summary>
    public void CreateTypePreviewRuleParameter(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, ConfigurationType ct)
    {
        try
        {
            if (GLOBAL_SETTINGS.IsTypePreviewVsible(ct, false))
            {
                // The row has the fixed name "ruleParG" and no group, and PropertyChanged replaces
                // its ParameterGroupVM by that name when the beam type changes.
                var ruleParGroup = new ParameterGroupVM(CollectorUtils.GetElement(doc, _base.TypeUID));
                var rule = new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsTypePreviewVsible(ct, false),
                    Name = "ruleParG",
                    Caption = "",
                    ValueString = "ruleParG"
                };
                rule.SetDataType(typeof(ParameterGroupVM));
                rule.ValueObject = ruleParGroup;
                ruleParametersEX.Add(rule);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Copies edited row values back into the model. Each field sits in its own try, so a missing
    /// or unparsable row leaves only that field unchanged.
    /// </summary>
    public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, bool updateParams = false, string explicitGroupName = null)
    {
        try
        {
            var groupName = _base.GroupName;
            if (!string.IsNullOrWhiteSpace(explicitGroupName))
            {
                groupName = explicitGroupName;
            }
            _base.ExtendEnds = ruleParametersEX.UpdateBoolean(groupName + "rpExtendEnds", _base.ExtendEnds);

            try
            {
                // Matches both the prefixed name and the model's group, the same pair
                // CreateRuleParameters assigns.
                var ruleDepthByCore = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleDepthByCore" && x.Group == _base.GroupName);
                _base.UseCoreData = Convert.ToBoolean(ruleDepthByCore.ValueString);
            }
            catch
            {
            }

            try
            {
                var ruleMaterial = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleMaterial" && x.Group == _base.GroupName);
                // Parses the enum member name stored in the row and keeps its integer value, so
                // "Steel" becomes (int)StructuralMaterialType.Steel.
                _base.MaterialClass = (int)Enum.Parse(typeof(StructuralMaterialType), ruleMaterial.ValueString);
            }
            catch
            {
            }

            try
            {
                // The type is written before width and depth are read, and the model refreshes its
                // type info from the document immediately.
                var ruleBeamType = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleBeamType" && x.Group == _base.GroupName);
                if (ruleBeamType != null)
                {
                    _base.TypeUID = ruleBeamType.ValueString;
                    _base.UpdateTypeInfo(doc);
                }
            }
            catch
            {
            }

            try
            {
                // Width and depth rows are matched by name only, not by group; the current model
                // values are passed in to the length conversion.
                _base.Width = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleWidth").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.Width);
                _base.Depth = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleDepth").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.Depth);
            }
            catch
            {
            }
            
            UpdateParameterGroup(ruleParametersEX);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Rotation rows have fixed names, so they are told apart by Group alone. Each flag is read in
    /// its own try, so a failure on one leaves it unchanged without blocking the other.
    /// </summary>
    public void UpdateFromRotateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
        var groupName = _base.GroupName;
        try
        {
            _base.Rotate90 = ruleParameters.ToList().Find(x => x.Name == "ruleRotate90" && x.Group == groupName).GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            _base.Rotate180 = ruleParameters.ToList().Find(x => x.Name == "ruleRotate180" && x.Group == groupName).GetValueBoolean();
        }
        catch
        {
        }
    }

    public static void UpdateParameterGroup(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX)
    {
        try
        {
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reacts to one edited row and updates the model or dependent rows. It acts only on the beam
    /// type, depth by core and configuration type rows, and any exception stops it silently.
    /// </summary>
    public void PropertyChanged(RuleParameterExtended rp, Document doc, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string explicitGroupName = null)
    {
        try
        {
            if (rp is not null)
            {
                var groupName = _base.GroupName;
                if (!string.IsNullOrWhiteSpace(explicitGroupName))
                {
                    groupName = explicitGroupName;
                }
                // On a type change the model takes the new TypeUID, and the width and depth rows
                // show the symbol's B and H converted to display strings in the document's units.
                if (rp.Name == groupName + "ruleBeamType")
                {
                    _base.TypeUID = rp.ValueString;
                    _base.UpdateTypeInfo(doc);

                    var type = CollectorUtils.GetElement(doc, _base.TypeUID) as FamilySymbol;
                    if (type is not null)
                    {
                        var b = type.GetB();
                        // Prefers the row with the matching group and falls back to any row with
                        // the prefixed name, which covers rows whose Group differs from the name
                        // prefix.
                        var prwidth = ruleParameters.ToList().Find(x => x is not null && x.Group == groupName && x.Name == groupName + "ruleWidth");
                        if (prwidth is null)
                        {
                            prwidth = ruleParameters.ToList().Find(x => x is not null && x.Name == groupName + "ruleWidth");
                        }

                        if (prwidth is not null)
                        {
                            prwidth.ValueString = MyUnit.ConvertFromApiToVisibleStringValue(b, doc, type.GetBParameterUnitType());
                        }

                        var h = type.GetH();
                        var prheight = ruleParameters.ToList().Find(x => x is not null && x.Group == groupName && x.Name == groupName + "ruleDepth");
                        if (prheight is null)
                        {
                            prheight = ruleParameters.ToList().Find(x => x is not null && x.Name == groupName + "ruleDepth");
                        }

                        if (prheight is not null)
                        {
                            prheight.ValueString = MyUnit.ConvertFromApiToVisibleStringValue(h, doc, type.GetHParameterUnitType());
                        }

                        try
                        {
                            // Only an existing preview row that already holds a ParameterGroupVM
                            // is replaced, with a new one built for the selected symbol.
                            var rule = ruleParameters.FirstOrDefault(x => x.Name == "ruleParG");
                            if (rule != null)
                            {
                                if (rule.ValueObject is ParameterGroupVM)
                                {
                                    var ruleParG = new ParameterGroupVM(type);
                                    ruleParameters.First(x => x.Name == "ruleParG").ValueObject = null;
                                    ruleParameters.First(x => x.Name == "ruleParG").ValueObject = ruleParG;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (rp.Name == groupName + "ruleDepthByCore")
                {
                    // When beam depth is globally locked, depth stays read-only whatever the
                    // checkbox says; otherwise it is read-only only while depth by core is
                    // checked.
                    if (!GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                    {
                        if (rp.GetValueBoolean())
                        {
                            ruleParameters.ToList().Find(x => x is not null && x.Group == groupName && x.Name == groupName + "ruleDepth").ReadOnly = true;
                        }
                        else
                        {
                            ruleParameters.ToList().Find(x => x is not null && x.Group == groupName && x.Name == groupName + "ruleDepth").ReadOnly = false;
                        }
                    }
                    else
                    {
                        ruleParameters.ToList().Find(x => x is not null && x.Group == groupName && x.Name == groupName + "ruleDepth").ReadOnly = true;
                    }
                }
                else if (rp.Name == "ruleConfigurationType")
                {
                    try
                    {
                        // Wood locks the depth by core checkbox and other configurations unlock
                        // it. Steel also forces the material row to the Steel enum name.
                        var ruleDepthByCore = ruleParameters.First(x => x.Name == groupName + "ruleDepthByCore");
                        var ct = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), rp.GetValueString());
                        if (ct == ConfigurationType.Wood)
                        {
                            ruleDepthByCore.ReadOnly = true;
                        }
                        else
                        {
                            ruleDepthByCore.ReadOnly = false;
                        }

                        var ruleMat = ruleParameters.First(x => x.Name == groupName + "ruleMaterial");
                        if (ruleMat != null && ct == ConfigurationType.Steel)
                        {
                            ruleMat.ValueString = StructuralMaterialType.Steel.ToString();
                        }
                    }
                    catch
                    {
                    }
                }

                // Runs after the branches for any row whose name ends with "ruleBeamType",
                // whatever its group, so the combo selection follows the stored value.
                if (rp.Name.EndsWith("ruleBeamType"))
                {
                    rp.ComboBoxRevitVMDataContext.SetSelectedItem(rp.ValueString);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The row is locked only when the ROTATE180_READONLY_WOOD setting is on and the configuration
    /// is not wood; its fixed name relies on Group to tell instances apart.
    /// </summary>
    public RuleParameterExtended CreateRotate90Parameter(ConfigurationType ct)
    {
        var ruleRotate90 = new RuleParameterExtended
        {
            ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood,
            Group = _base.GroupName,
            Name = "ruleRotate90",
            Caption = Localization.GetString("globalCaptionRotate90"),
            ValueString = Convert.ToString(_base.Rotate90)
        };
        ruleRotate90.SetDataType(typeof(bool));
        return ruleRotate90;
    }

    /// <summary>
    /// Visibility and the lock both come from global settings and do not depend on the
    /// configuration type.
    /// </summary>
    public RuleParameterExtended CreateRotate180Parameter()
    {
        var ruleRotate180 = new RuleParameterExtended
        {
            IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
            ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
            Group = _base.GroupName,
            Name = "ruleRotate180",
            Caption = Localization.GetString("globalCaptionRotate180"),
            ValueString = Convert.ToString(_base.Rotate180)
        };
        ruleRotate180.SetDataType(typeof(bool));
        return ruleRotate180;
    }
}
