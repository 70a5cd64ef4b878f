/*
 * Builds the editable rule rows for a component framed from beam types: a type picker, read-only
 * width and depth rows, a rotate-180 flag and a depth-by-core flag, each appended to the shared
 * _ruleParameters list under GroupName. The chosen type drives the dimensions in two places.
 * FillTypeDimensions copies a symbol's B and H into the stored layer, and BeamTypePropertyChanged
 * rewrites the width and depth rows whenever the type row changes. Those rows are found by name,
 * so the suffix in a width or depth rule name must equal the type row's ToolTipDescription. Most
 * lookups swallow exceptions and leave values as they were.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;

using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class ComponentWithLayeredTypesVM : ComponentWithTypeVM
    {
        public ComponentWithLayeredTypesVM(TypesFilter typesFilter, WeakFunc<string, bool> elementBelongsPredicate = null) :base( typesFilter, elementBelongsPredicate)
        {
        }

        /// <summary>
        /// Adds a boolean row holding st.Rotate180 as text; it is shown only when the global
        /// settings allow rotating, and it is locked according to ROTATE180_READONLY_WOOD.
        /// </summary>
        protected void AddBeamRotateRule(int index, string ruleCaption, SerializedType st, StructuralMaterialType mt)
        {
            var isRotate180Visible = GLOBAL_SETTINGS.IsRotate180Visible();
            var ruleRotate180 = new RuleParameterExtended
            {
                IsVisible = isRotate180Visible,
                ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                Group = GroupName,
                Name = "ruleRotate180SerializedItem" + index,
                Caption = GroupIdent + ruleCaption,
                ValueString = Convert.ToString(st.Rotate180)
            };

            ruleRotate180.SetDataType(typeof(bool));
            _ruleParameters.Add(ruleRotate180);
        }

        /// <summary>
        /// The depth row is read-only because its value follows the selected type; it starts from
        /// st.Depth in ut units and is rewritten by BeamTypePropertyChanged.
        /// </summary>
        protected RuleParameterExtended AddBeamDepthRule(SerializedType st, string ruleName, string ruleCaption, ForgeTypeId ut)
        {
            //BeamDepth

            var _ruleHeight = new RuleParameterExtended(dpi, GroupName + ruleName, GroupIdent + ruleCaption, ut, st.Depth, LengthFormat,true,false, GroupName);
            _ruleHeight.ReadOnly = true;
            _ruleParameters.Add(_ruleHeight);

            return _ruleHeight;
        }

        /// <summary>
        /// Overload that discards the created row and returns the key of its first option, or an
        /// empty string when the option list is missing or empty.
        /// </summary>
        protected string AddBeamTypeRule(string ruleName, string ruleCaption, SerializedType st, string index, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            RuleParameterExtended ruleDefaultBeamType;
            AddBeamTypeRule(ruleName, ruleCaption, st, index, mt, out ruleDefaultBeamType, typesFilter);

            string defaultTypeUid = "";
            if (ruleDefaultBeamType?.KeyValues != null && ruleDefaultBeamType.KeyValues.Any())
                defaultTypeUid = ruleDefaultBeamType.KeyValues.FirstOrDefault().Key;

            return defaultTypeUid;
        }

        /// <summary>
        /// Fills the combo box with family symbols matching the filter, material and configuration
        /// type, then selects st.TypeUID if it is among the items. Otherwise the first key of
        /// GlobalBeams.TypeUniqueIdToSymbolDataMap is selected and also written back into
        /// st.TypeUID, so the serialized layer changes as a side effect.
        /// </summary>
        protected string AddBeamTypeRule(string ruleName, string ruleCaption, SerializedType st, string index, StructuralMaterialType mt, out RuleParameterExtended ruleDefaultBeamType, TypesFilter typesFilter)
        {
            ruleDefaultBeamType = new RuleParameterExtended();

            ruleDefaultBeamType.Group = GroupName;
            ruleDefaultBeamType.Name = GroupName + ruleName;
            ruleDefaultBeamType.Caption = GroupIdent + ruleCaption;
            ruleDefaultBeamType.ValueString = st.TypeUID;
            ruleDefaultBeamType.ToolTipDescription = index;

            ruleDefaultBeamType.ComboBoxRevitVMDataContext = new LanmeNo.CommonControls.UI.ItemsSelection.ComboBoxRevitVM();

            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(dpi, typesFilter, GlobalBeams, mt, ruleDefaultBeamType, GLOBAL_STATE.GetFamilyFilter(dpi, ct, false, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct), false, false);

            ruleDefaultBeamType.ToolTipDescription = index;
            string defaultTypeUid;

            // If selection throws, the exception is swallowed and ValueString keeps the st.TypeUID
            // assigned earlier.
            try
            {
                defaultTypeUid = ruleDefaultBeamType.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == st.TypeUID) ? st.TypeUID : st.TypeUID = GlobalBeams.TypeUniqueIdToSymbolDataMap.Keys.FirstOrDefault();
                ruleDefaultBeamType.ValueString = defaultTypeUid;
                ruleDefaultBeamType.ComboBoxRevitVMDataContext.SetSelectedItem(defaultTypeUid);
            }
            catch
            {
            }
            ruleDefaultBeamType.SetDataType(typeof(string));
            _ruleParameters.Add(ruleDefaultBeamType);

            // The return value is the first KeyValues entry rather than the selected type, and is
            // empty when KeyValues is null or empty.
            string defaultTypeUid2 = "";
            if(ruleDefaultBeamType.KeyValues != null && ruleDefaultBeamType.KeyValues.Any())
                defaultTypeUid2 = ruleDefaultBeamType.KeyValues.FirstOrDefault().Key;

            return defaultTypeUid2;
        }

        /// <summary>
        /// Read-only for the same reason as the depth row; it starts from st.Width.
        /// </summary>
        protected RuleParameterExtended AddBeamWidthRule(SerializedType st, string ruleName, string ruleCaption, ForgeTypeId ut)
        {
            //BeamWidth

            var _ruleWidth = new RuleParameterExtended(dpi, GroupName + ruleName, GroupIdent + ruleCaption, ut, st.Width, LengthFormat, true, false, GroupName);
            _ruleWidth.ReadOnly = true;
            _ruleParameters.Add(_ruleWidth);

            return _ruleWidth;
        }

        /// <summary>
        /// Brings a layer's Width and Depth into line with its family symbol and returns that
        /// symbol, or null when the lookup fails or throws.
        /// </summary>
        protected FamilySymbol FillTypeDimensions(SerializedType firstLayerOfType, string defaultTypeUid)
        {
            FamilySymbol defaultType = null;
            try
            {
                // A layer with an empty TypeUID and both dimensions 0 counts as never set: it
                // takes B and H from defaultTypeUid but keeps its empty TypeUID. A layer with an
                // empty TypeUID and Width 0.15 goes to the else branch instead, where it is given
                // defaultTypeUid.
                if (string.IsNullOrWhiteSpace(firstLayerOfType.TypeUID) && firstLayerOfType.Width == 0 && firstLayerOfType.Depth == 0)
                {
                    defaultType = CollectorUtils.GetElement(dpi, defaultTypeUid) as FamilySymbol;
                    firstLayerOfType.Width = FramingBeamUtils.GetB(defaultType);
                    firstLayerOfType.Depth = FramingBeamUtils.GetH(defaultType);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(firstLayerOfType.TypeUID))
                        firstLayerOfType.TypeUID = defaultTypeUid;

                    try
                    {
                        defaultType = CollectorUtils.GetElement(dpi, firstLayerOfType.TypeUID) as FamilySymbol;
                    }
                    catch { }

                    // Dimensions are refreshed only when the symbol resolves, so an unknown
                    // TypeUID keeps its stored Width and Depth.
                    if (defaultType != null)
                    {
                        firstLayerOfType.Width = FramingBeamUtils.GetB(defaultType);
                        firstLayerOfType.Depth = FramingBeamUtils.GetH(defaultType);
                    }
                }
            }
            catch { }
            return defaultType;
        }

        /// <summary>
        /// Adds a boolean row, seeded from IsDepthDefinedByExternalSources, for taking the depth
        /// from the wall core; index keeps the row name unique per layer.
        /// </summary>
        protected RuleParameterExtended AddDepthByCoreRule(SerializedTypeByDepth st, int index)
        {
            RuleParameterExtended depthByCoreRule;
            depthByCoreRule = new RuleParameterExtended
            {
                IsVisible = true,
                Group = GroupName,
                Name = GroupName + "ruleDepthByCore" + index,
                Caption = GroupIdent + Localization.GetString("globalCaptionDepthByCore"),
                ValueString = Convert.ToString(st.IsDepthDefinedByExternalSources)
            };
            depthByCoreRule.SetDataType(typeof(bool));
            _ruleParameters.Add(depthByCoreRule);
            return depthByCoreRule;
        }

        /// <summary>
        /// This overload looks for the width and depth rows in this view model's own
        /// RuleParameters.
        /// </summary>
        protected void BeamTypePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, RuleParameters);
        }

        /// <summary>
        /// When a row whose name starts with GroupName plus ruleBeamType changes, its ValueString
        /// is resolved as an element unique id. The symbol's B and H are then converted to display
        /// strings using the unit types of the symbol's own width and depth parameters.
        /// </summary>
        protected void BeamTypePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e, ObservableCollectionEx<RuleParameterExtended> ruleParametersExternal)
        {
            try
            {
                if (sender is RuleParameterExtended ruleParameter)
                {
                    if (ruleParameter.Name.StartsWith(GroupName + "ruleBeamType"))
                    {
                        if (CollectorUtils.GetElement(dpi, ruleParameter.ValueString) is FamilySymbol fs)
                        {
                            var currentTypeBeamWidth = FramingBeamUtils.GetB(fs);
                            var currentTypeBeamDepth = FramingBeamUtils.GetH(fs);

                            //BeamWidth
                            var ruleWidthName = "ruleWidth" + ruleParameter.ToolTipDescription;

                            // Rows are matched by group and full name, and a missing row is
                            // skipped.
                            var ruleWidth = ruleParametersExternal.ToList().Find(
                                x => x != null && x.Group == GroupName &&
                                x.Name == GroupName + ruleWidthName);
                            if (ruleWidth != null)
                                ruleWidth.ValueString = MyUnit.ConvertFromApiToVisibleStringValue(currentTypeBeamWidth, dpi, FramingBeamUtils.GetBParameterUnitType(fs));
                            //BeamDepth 
                            var ruleDepthName = "ruleDepth" + ruleParameter.ToolTipDescription;


                            var ruleDepth = ruleParametersExternal.ToList().Find(
                                x => x != null && x.Group == GroupName &&
                                x.Name == GroupName + ruleDepthName);
                            if (ruleDepth != null)
                                ruleDepth.ValueString = MyUnit.ConvertFromApiToVisibleStringValue(currentTypeBeamDepth, dpi, FramingBeamUtils.GetHParameterUnitType(fs));
                        }
                    }

                    // Every change raised by a rule row, not only by type rows, is passed on to
                    // PropertyChangedHandler; exceptions thrown there are swallowed.
                    try
                    {
                        PropertyChangedHandler?.Invoke(sender, e);
                    }
                    catch { }
                }
            }
            catch
            { }
        }
    }
}
